/*
 * Carries an optional meta-channel update and an optional dashboard update as one Delivery, and
 * serialises by handing the whole object to a Serialisor. An instance can be cleared with reset
 * and filled again, and hasData tells whether either update is present.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
    public class GeneralContentDelivery:Delivery
    {
        public virtual DashboardTransaction DashboardUpdate
        {
            get
            {
                return dashboardUpdate;
            }
            set
            {
                this.dashboardUpdate = value;
            }
        }


        /// <summary> The update result of the meta channel.
        /// </summary>
        public virtual ChannelTransaction MetaChannelUpdate
        {
            get
            {
                return metaChannelUpdate;
            }

            set
            {
                this.metaChannelUpdate = value;
            }
        }


        /// <summary>
        /// Either field may be null, which means that part of the delivery carries nothing.
        /// </summary>
        private ChannelTransaction metaChannelUpdate;
        private DashboardTransaction dashboardUpdate;


        public GeneralContentDelivery(ChannelTransaction metaChannelUpdate, DashboardTransaction dashboardUpdate)
        {
            this.metaChannelUpdate = metaChannelUpdate;
            this.dashboardUpdate = dashboardUpdate;
        }

        public GeneralContentDelivery()
        {
        }


        /// <summary>
        /// A null field is concatenated as empty text, so a cleared delivery prints
        /// "metaChannelUpdate=, dashboardUpdate=".
        /// </summary>
        public override System.String ToString()
        {
            return "metaChannelUpdate=" + metaChannelUpdate + ", dashboardUpdate=" + dashboardUpdate;
        }


        /// <summary>
        /// Clearing both fields makes hasData return false until one of them is set again.
        /// </summary>
        public override void reset()
        {
            dashboardUpdate = null;
            metaChannelUpdate = null;
        }


        /// <returns>true if there is some delivery data, false if not
        /// </returns>
        public virtual bool hasData()
        {
            return dashboardUpdate != null || metaChannelUpdate != null;
        }

        #region Serialisable implementation
        
        /// <summary>
        /// The read must be followed by skipping the length-prefixed trailer, because serialize
        /// writes a zero-length block after the data; bytes a newer version appends there are
        /// consumed here instead of being misread as the next object.
        /// </summary>
        public override void deserialize(Serialisor s)
        {
            s.readGeneralContentDelivery(this);
            s.skipIntLenBytesOfNewerVersion();
        }

        public override void serialize(Serialisor s)
        {
            s.writeGeneralContentDelivery(this);
            s.writeZeroIntLenBytesForNewerVersion();
        }

        #endregion

        public override void v1SkipAware()
        {
        }

    }
}
