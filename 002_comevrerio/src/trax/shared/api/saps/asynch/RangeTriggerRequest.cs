/*
 * Asynchronous request carrying a ZoneJob, identified by request type 13. An ApiSerialisor reads
 * and writes it, and an AsynchronousRequestVisitable dispatches it.
 */
using System;
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;

namespace com.evrerio.trax.shared.api.saps.asynch
{
    public class RangeTriggerRequest : AsynchronousRequest
    {
        private ZoneJob job;
        private String appId;

        public override sbyte RequestType
        {
            get { return 13; }
        }

        public virtual ZoneJob Job
        {
            get { return job; }
            set { this.job = value; }
        }

        /// <summary>
        /// AppId is set only through integrateAppId; neither constructor fills it.
        /// </summary>
        public virtual String AppId
        {
            get { return appId; }
        }

        public RangeTriggerRequest(String id, String handleId, ZoneJob job)
            : base(id, handleId)
        {
            this.job = job;
        }

        /// <summary>
        /// Leaves job null until deserialize or the Job setter supplies it.
        /// </summary>
        public RangeTriggerRequest()
        {
        }

        /// <summary>
        /// The label says ZoneTriggerRequest, and AppId is not included.
        /// </summary>
        public override String ToString()
        {
            return "ZoneTriggerRequest, id=" + Id + ", handleId=" + HandleId +
                   ", job=" + Job;
        }

        /// <summary>
        /// s must be an ApiSerialisor or the cast throws InvalidCastException; deserialize reads in
        /// the same order this writes.
        /// </summary>
        public override void serialize(Serialisor s)
        {
            ((ApiSerialisor) s).writeRangeTriggerRequest(this);
            s.writeZeroShortLenBytesForNewerVersion();
        }

        public override void deserialize(Serialisor s)
        {
            ((ApiSerialisor) s).readRangeTriggerRequest(this);
            s.skipShortLenBytesOfNewerVersion();
        }

        public override void v1SkipAware()
        {
        }

        public override void integrateAppId(String appId)
        {
            this.appId = appId;
        }

        /// <summary>
        /// Like serialize, this casts, so visitable must be an AsynchronousRequestVisitable.
        /// </summary>
        public override void visitRequest(BasicAsynchronousRequestVisitable visitable)
        {
            ((AsynchronousRequestVisitable) visitable).visitRangeTriggerRequest(this);
        }

        public override void resolveNames(NameResolver nr)
        {
        }
    }
}
