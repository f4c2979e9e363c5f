using System;
namespace com.evrerio.trax.shared.saps.asynch
{
	
	/// <summary>an UnnamedStatusRequest asks the remote for the notName, private number and state.
	/// 
	/// this is used for the CallConnector.isAlive function
	/// 
	/// the answer to this request is an UnnamedStatusResponse
	/// </summary>
	public class UnnamedStatusRequest:AsynchronousRequest
	{
		override public sbyte RequestType
		{
			get
			{
				return 16;
			}
			
		}
		/// <summary>app id used for question asked
		/// 
		/// </summary>
		virtual public System.String AppId
		{
			get
			{
				return this.appId;
			}
			
			set
			{
				this.appId = value;
			}
			
		}
		/// <returns> true if an app id exists
		/// 
		/// </returns>
		virtual public bool AppIdSpecific
		{
			get
			{
				// Only a null appId counts as absent; any non-null value makes the request app
				// specific.
				return !(System.Object.Equals(this.appId, null));
			}
			
		}
		/// <summary>app id used for question asked</summary>
		private string appId;
		
		/// <summary>
		/// Chains to the two-argument constructor first, so appId is set after the base fields.
		/// </summary>
		public UnnamedStatusRequest(string id, string handleId, string appId) : this(id, handleId)
		{
			this.appId = appId;
		}
		
		public UnnamedStatusRequest(string id, string handleId):base(id, handleId)
		{
		}
		
		/// <summary>without id and handleId, so use this only if not quering the result (immediately)
		/// for usage in serialisation and deserialisation only 
		/// 
		/// </summary>
		public UnnamedStatusRequest()
		{
		}
		
		/// <summary>
		/// Replaces any appId given to the constructor.
		/// </summary>
		public override void  integrateAppId(System.String appId)
		{
			this.appId = appId;
		}
		
		public override void  visitRequest(BasicAsynchronousRequestVisitable visitable)
		{
			visitable.visitUnnamedStatusRequest(this);
		}
		
		public override void  serialize(io.Serialisor s)
		{
			// The empty short-length block must follow the request fields; deserialize skips it at
			// the same position.
			s.writeUnnamedStatusRequest(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(io.Serialisor s)
		{
			// Mirrors serialize: read the fields first, then skip the short-length block written
			// after them.
			s.readUnnamedStatusRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override void  resolveNames(NameResolver nr)
		{
		}
	}
}
