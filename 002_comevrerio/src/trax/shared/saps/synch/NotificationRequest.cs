/*
 * Carries a notification message and an acknowledgement flag to several targets as synchronous
 * request type 7. Reading and writing are delegated to the Serialisor's notification calls, each
 * followed by a call for data of newer versions. Visitors are dispatched to
 * visitNotificationRequest.
 */
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.ids;

namespace com.evrerio.trax.shared.saps.synch
{
	public class NotificationRequest:SynchronousMultiTargetRequest
	{
        private SingleTargetNotificationRequest msg = null;

		private sbyte ackFlag = 0;
		
		public NotificationRequest() : base()
		{
		}

        public NotificationRequest(string[] MTs, SingleTargetNotificationRequest msg, sbyte ackFlag)
			: base(MTs)
		{
			this.ackFlag = ackFlag;
            this.msg = msg;
		}
		
		/// <summary>
		/// Builds a request for another target array that shares this request's msg and ack flag.
		/// </summary>
		public override MultiTarget copyFlat(string[] MTs)
		{
			return new NotificationRequest(MTs, msg, ackFlag);
		}
		
		public override void  deserialize(Serialisor s)
		{
			// The skip call must follow the read, mirroring the order in which serialize writes
			// the payload and then the newer-version trailer.
			s.readNotificationRequest(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		public override void  serialize(Serialisor s)
		{
			s.writeNotificationRequest(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}

		/// <returns> the msg</returns>
		public virtual SingleTargetNotificationRequest Msg
		{
			get { return msg; }
			set { msg = value; }
		}
		
		override public sbyte RequestType
		{
			get { return 7; }
		}
		
		/// <returns> the ackFlag
		/// </returns>
		public virtual sbyte AckFlag
		{
			get { return this.ackFlag; }
            set { this.ackFlag = value; }
		}

		public override string[] getMTs()
		{
			return mts;
		}

		public override void  setMTs(string[] mts)
		{
			this.mts = mts;
		}
		
		public override void visitRequest(BasicSynchronousRequestVisitable visitable)
		{
			visitable.visitNotificationRequest(this);
		}
	}
}
