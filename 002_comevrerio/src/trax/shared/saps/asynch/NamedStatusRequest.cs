/*
 * Asynchronous multi-target request with one extra flag saying whether the initial status should
 * be reported, identified by a fixed request type code. It dispatches to the visitor's
 * named-status handler. It serializes with a short-length trailer block rather than the int-length
 * one used by the other classes here, and the read side skips that block in the same position.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.saps.asynch
{
	
	public class NamedStatusRequest:AsynchronousMultiTargetRequest
	{
		override public sbyte RequestType
		{
			get
			{
				return 15;
			}
			
		}
		virtual public bool ReportInitialStatus
		{
			get
			{
				return reportInitialStatus;
			}
			
			set
			{
				this.reportInitialStatus = value;
			}
			
		}
		
		
		/// <summary>
		/// Defaults to true, which the parameterless constructor keeps until deserialize or the
		/// setter changes it.
		/// </summary>
		private bool reportInitialStatus = true;
		
		public NamedStatusRequest(System.String id, System.String handleId, System.String[] MTs, bool reportInitialStatus):base(id, handleId, MTs)
		{
			this.reportInitialStatus = reportInitialStatus;
		}
		public NamedStatusRequest()
		{
		}
		
		public override void  visitRequest(BasicAsynchronousRequestVisitable visitable)
		{
			visitable.visitNamedStatusRequest(this);
		}
		
		public override void serialize(Serialisor s)
		{
			s.writeNamedStatusRequest(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void deserialize(Serialisor s)
		{
			s.readNamedStatusRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		
		public override void v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			return base.ToString() + " reportInitialStatus=" + reportInitialStatus;
		}
		
		/// <summary>
		/// Returns a new request with the same Id, HandleId and flag but the given target list;
		/// this instance is left unchanged.
		/// </summary>
		public override MultiTarget copyFlat(System.String[] newMTs)
		{
			return new NamedStatusRequest(Id, HandleId, newMTs, reportInitialStatus);
		}
	}
}
