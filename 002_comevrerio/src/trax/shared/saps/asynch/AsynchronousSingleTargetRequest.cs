using UserId = com.evrerio.trax.shared.ids.UserId;

namespace com.evrerio.trax.shared.saps.asynch
{
	/// <summary>
	/// An asynchronous request about one target, keeping the name as first given next to the
	/// resolved one.
	/// </summary>
	public abstract class AsynchronousSingleTargetRequest : AsynchronousRequest, SingleTarget
	{
		private System.String MT;
		private System.String originalName;
		
		public AsynchronousSingleTargetRequest(System.String id, System.String handleId, System.String MT) : base(id, handleId)
		{
			this.MT = MT;
		}
		
		protected internal AsynchronousSingleTargetRequest()
		{
			// for serialisation
		}
		
		public virtual System.String getMT()
		{
			return MT;
		}
		
		public virtual void  setMT(System.String mt)
		{
			this.MT = mt;
		}
		
		public override void  integrateAppId(System.String appId)
		{
			MT = UserId.composeUserId(appId, MT);
		}
		
		/// <summary>
		/// The name as first given is kept on the first call, so later calls resolve from it again.
		/// </summary>
		public override void  resolveNames(NameResolver nr)
		{
			if (originalName == null)
				originalName = MT;
			MT = nr.getResolvedName(originalName);
		}
		
		public override System.String ToString()
		{
			return "id=" + Id + ", handleId=" + HandleId + ", MT=" + MT;
		}
	}
}
