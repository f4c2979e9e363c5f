using RadioManager;
using StandIns;

namespace com.evrerio.trax.client.wm
{
    /// <summary>
    /// The phone's identity and its GSM cell, read from the radio interface layer. The cell values
    /// come from one reading, taken when RadioInfoAvailable is asked, so a caller that checks it
    /// first reads a consistent cell.
    /// </summary>
    public class WMPlatformHandler : IPlatformHandler
    {
        /// <summary>
        /// Network type of a GSM/WCDMA cell, as the cell-id provider reads it.
        /// </summary>
        private const sbyte NETWORK_GSM = 1;

        private readonly object sync = new object();

        /// <summary>
        /// The last reading: mcc, mnc, lac, cid, rss; null before the first one, after stop and
        /// without a serving cell.
        /// </summary>
        private int[] cell;

        private bool read;

        public WMPlatformHandler()
        {
        }

        public virtual string DeviceIdentification
        {
            get { return Ril.GetIMEI(); }
        }

        public virtual string PlatformIdentification
        {
            get { return "wm"; }
        }

        public virtual int CID
        {
            get { return value(3); }
        }

        public virtual int LAC
        {
            get { return value(2); }
        }

        public virtual int MCC
        {
            get { return value(0); }
        }

        public virtual int MNC
        {
            get { return value(1); }
        }

        /// <summary>
        /// CDMA values; this phone is a GSM phone.
        /// </summary>
        public virtual int BID
        {
            get { return 0; }
        }

        public virtual int NID
        {
            get { return 0; }
        }

        public virtual int SID
        {
            get { return 0; }
        }

        public virtual sbyte NetworkType
        {
            get { return NETWORK_GSM; }
        }

        /// <summary>
        /// Signal strength in dBm.
        /// </summary>
        public virtual int RSS
        {
            get { return value(4); }
        }

        public virtual string IMEI
        {
            get { return Ril.GetIMEI(); }
        }

        public virtual bool RSSInfoAvailable
        {
            get { return current() != null; }
        }

        /// <summary>
        /// Takes a new reading of the cell.
        /// </summary>
        public virtual bool RadioInfoAvailable
        {
            get { return refresh() != null; }
        }

        public virtual bool MCCInfoAvailable
        {
            get { return current() != null; }
        }

        public virtual bool MNCInfoAvailable
        {
            get { return current() != null; }
        }

        public virtual bool IMEIInfoAvailable
        {
            get { return Ril.GetIMEI() != null; }
        }

        /// <summary>
        /// Registered in a cell, or on Wi-Fi.
        /// </summary>
        public virtual bool MobileNetworkAccessAvailable
        {
            get { return current() != null || new RadioDeviceManager().WiFiDevice.Status == Status.On; }
        }

        /// <summary>
        /// Drops the reading; the next use reads the radio again.
        /// </summary>
        public virtual void stop()
        {
            lock (sync)
            {
                cell = null;
                read = false;
            }
        }

        private int value(int i)
        {
            int[] c = current();
            return c == null ? 0 : c[i];
        }

        private int[] current()
        {
            lock (sync)
            {
                return read ? cell : refresh();
            }
        }

        private int[] refresh()
        {
            lock (sync)
            {
                int mcc, mnc, lac, cid, rss;
                cell = Ril.GetCellTowerInfo(out mcc, out mnc, out lac, out cid, out rss) ? new int[] { mcc, mnc, lac, cid, rss } : null;
                read = true;
                return cell;
            }
        }
    }
}
