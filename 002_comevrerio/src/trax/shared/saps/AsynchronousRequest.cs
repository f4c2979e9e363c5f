using Serialisable = com.evrerio.trax.shared.io.Serialisable;
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// A request that stays registered under its handle id and job id, and is answered by
	/// AsynchronousResponses until it is removed.
	/// </summary>
	public abstract class AsynchronousRequest : Request, Serialisable, AppIdIntegrator, ResolvableNames
	{
		abstract public sbyte RequestType
		{
			get;
		}
		/// <summary>
		/// The job id, unique within the handle.
		/// </summary>
		virtual public System.String Id
		{
			get
			{
				return id;
			}
			
			set
			{
				this.id = value;
			}
			
		}
		/// <summary>
		/// The id of the TraXHandle whose App receives the responses.
		/// </summary>
		virtual public System.String HandleId
		{
			get
			{
				return handleId;
			}
			
			set
			{
				this.handleId = value;
			}
			
		}
		
		private System.String id;
		private System.String handleId;
		
		public AsynchronousRequest(System.String id, System.String handleId)
		{
			this.id = id;
			this.handleId = handleId;
		}
		
		/// <summary>
		/// For deserialisation; the ids are set afterwards.
		/// </summary>
		public AsynchronousRequest()
		{
		}
		
		public abstract void  serialize(Serialisor s);
		
		public abstract void  deserialize(Serialisor s);
		
		public abstract void  v1SkipAware();
		
		public abstract void  integrateAppId(System.String appId);
		
		public abstract void  resolveNames(NameResolver nr);
		
		/// <summary>
		/// Calls the visit method of visitable that matches this request's type.
		/// </summary>
		public abstract void  visitRequest(BasicAsynchronousRequestVisitable visitable);
	}
}
