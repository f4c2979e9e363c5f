using System;

using com.evrerio.trax.client.io;
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.threadpool;
using com.evrerio.trax.shared.threadpool;

namespace com.evrerio.trax.client.positiontrack.cellid
{
	/// <summary> Position provider that reads the cell id information of the platform
	/// and has it decoded by a <code>CellIdCoder</code>
	///
	/// gsm: Country Code, Network Code, Location Code, Cell Code
	///
	/// cdma: SID, NID, BID
	/// </summary>
	public class CellIdPositionProvider : GenericPositionProvider, CellIdPositionListener, PositionListener, IThreadRunnable
	{
        private int sl;
        private CellIdCodingListener cellIdCodingListener;
	    private CellIdCoder coder;
        private bool isCoding;
        private ThreadExecutor newThreads;
        private ThreadExecutor singleThread;

	    private IPlatformHandler platformHandler;

        ///<summary> Constructs the <code>CellIdPositionProvider</code>.</summary>
        ///<param name="platformHandler">The <code>PlatformHandler</code> encapsulating the
        ///platform level handling of counters</param>
        ///<param name="tc">The <code>ThreadExecutor</code> used for decoding the cell ids</param>
        ///<param name="singleThread">The <code>ThreadExecutor</code> used for informing the
        ///position listener</param>
        ///<param name="sleepInterval">The time between two runs (in milli seconds)</param>
        ///<param name="cellIdCodingListener">The cell id decoding listener; can be null</param>
        ///<param name="storageHandler">The <code>StorageHandler</code> that handles the
        ///storing of cell ids</param>
        ///<param name="req">The <code>HttpRequestor</code> handling queries for decoding</param>
        ///<param name="blankTokenServletURL">The URL of the <code>BlankTokenServlet</code></param>
        public CellIdPositionProvider(IPlatformHandler platformHandler, ThreadExecutor tc,
		    ThreadExecutor singleThread,
		    int sleepInterval, CellIdCodingListener cellIdCodingListener,
            IStorageHandler storageHandler, IHttpRequestor req,
            String blankTokenServletURL)
            : base()
		{
		    this.cellIdCodingListener = cellIdCodingListener;
		    coder = new CellIdCoder(storageHandler, cellIdCodingListener, req,
		                            blankTokenServletURL);

            sl = sleepInterval;
            this.platformHandler = platformHandler;
            newThreads = tc;
            this.singleThread = singleThread;
        }

        public virtual CellIdCoder Coder
        {
            get { return coder; }
        }

        public override IThreadRunnable PeriodicTask
        {
            get { return this; }
        }

        public override int Periodicity
        {
            get { return sl; }
        }

        public override sbyte Type
        {
            get { return 2; }
        }

        public override bool Sleeping
        {
            get { return false; }
        }

        public override bool Available
        {
            get { return platformHandler.RadioInfoAvailable; }
        }

        public override PositionListener PositionListener
        {
            set
            {
                // The listener is wrapped so fixes are delivered through the single-thread
                // executor rather than on the decoding thread.
                base.PositionListener = new com.evrerio.trax.client.threadpool.NewPositionFixInvoker(value,
                        singleThread);
            }
        }

        ///<summary> Starts the resource provider.
        ///It will read the counter values and the imei from the
        ///<code>PlatformHandler</code> and process the cell id
        ///through a <code>CellIdCoder</code> </summary>
        protected internal override void doStartTrying()
        {
            // Starting runs one cycle at once instead of waiting for the first period.
            Run();
        }

        ///<summary> Stops the provider (and all underlying processes) and terminate all
        ///doings; so must call it in order to shut down a provider correctly</summary>
        protected internal override void doStopTrying()
        {
            platformHandler.stop();
        }

        ///<summary> this does nothing ATM</summary>
        ///<param name="maxDistance"></param>
        ///<param name="maxTime"></param>
        public override void sleep(int maxDistance, long maxTime)
        {
        }

        /// <summary>this does nothing ATM</summary>
        public override void wakeup()
        {
        }

        /// <summary>
        /// Start values match the defaults Run uses when no rss or imei is reported, so the first
        /// cycle compares against them.
        /// </summary>
        private int Lcid, Llac, Lmcc, Lmnc, Lrss = -60;
        private String Limei = "0";
	    private sbyte LnetworkType;

        ///<summary> decides if the given parameters are different from those from the last run</summary>
        ///<param name="cid"></param>
        ///<param name="lac"></param>
        ///<param name="mcc"></param>
        ///<param name="mnc"></param>
	    ///<param name="rss"></param>
        ///<param name="imei"></param>
        ///<param name="networkType"></param>
        /// <returns> true if information has changed</returns>
        private bool anythingChanged(int cid, int lac, int mcc, int mnc, int rss, String imei, sbyte networkType)
        {
            // The imei is compared by reference with ==, as both are declared String; the first
            // reading differs from the defaults unless all counters are zero, rss is -60, the imei
            // is "0" and the network type is zero.
            if (cid == Lcid && lac == Llac && mcc == Lmcc && mnc == Lmnc && rss == Lrss && imei == Limei && networkType == LnetworkType)
            {
                return false;
            }
            Lcid = cid;
            Llac = lac;
            Lmcc = mcc;
            Lmnc = mnc;
            Lrss = rss;
            Limei = imei;
            LnetworkType = networkType;
            return true;
        }

	    ///<summary> Runs one cycle: reads the counters, handles imei and sends the data to
        ///the <code>CellIdCoder</code> for decoding. </summary>
	    public virtual void Run()
	    {
		    // Skips the cycle while a decode is running or the radio cannot be read; nothing is
		    // reported to the listener in that case.
		    if (isCoding || !Available)
		    {
			    return;
		    }

            int cid = 0, lac = 0, mcc = 0, mnc = 0;
		    // Used when the platform reports no signal strength; it must equal the start value of
		    // Lrss for the change check to line up.
		    int rss = -60;
		    String imei = "0";
            
		    if (platformHandler.RSSInfoAvailable)
		    {
			    rss = this.platformHandler.RSS;
		    }

		    if (this.platformHandler.IMEIInfoAvailable)
		    {
			    imei = platformHandler.IMEI;
		    }

		    sbyte networkType = platformHandler.NetworkType;
		    
		    // Network type 1 is GSM/WCDMA; 2 and 3 are both read as CDMA.
		    if (networkType == 1)
		    {
			    cid = this.platformHandler.CID;
			    lac = platformHandler.LAC;
			    mnc = platformHandler.MNC;
			    mcc = platformHandler.MCC;

			    if (cellIdCodingListener != null)
			    {
				    cellIdCodingListener.GSMWCDMARadioInformationAvailable(cid, lac, mcc, mnc, rss);
			    }
		    }
		    else if (networkType == 2 || networkType == 3)
		    {
                // CDMA values go into the GSM slots: BID as cell, NID as area, SID as network
                // code, and mcc is zero, so the change check and the coder use one layout for both
                // kinds.
                cid = platformHandler.BID;
			    lac = platformHandler.NID;
			    mnc = platformHandler.SID;
			    mcc = 0;

			    if (cellIdCodingListener != null)
			    {
				    cellIdCodingListener.CDMARadioInformationAvailable(cid, lac, mnc, rss);
			    }
		    }
		    else
		    {
			    // Any other network type ends the cycle with an exception before the change check,
			    // so the cached values stay as they were.
			    throw new System.SystemException("cannot handle network type " + networkType);
		    }

		    // Only a reading that differs from the last one starts a decode; equal readings are
		    // skipped so a stationary phone does not query the coder every period. The cached
		    // values are updated inside the check, so a reading counts as changed once only.
		    if (anythingChanged(cid, lac, mcc, mnc, rss, imei, networkType))
		    {
			    // Set before the decode is handed off, so a Run that fires while the worker is
			    // busy returns at once. Only cellIdCodingUnSuccessful and newPositionFix clear it
			    // again; if the coder reports neither, no further cycle decodes anything.
			    isCoding = true;
			    newThreads.execute(new CellIdCoderRun(coder, this, cid, lac, mcc, mnc, imei,
                                    networkType, rss));
		    }
	    }

	    /// <summary>Will be called whenever the cell id cannot be coded because no more
	    /// tokens are available</summary>
	    public virtual void cellIdCodingUnSuccessful()
	    {
            isCoding = false;
	    }

	    public override void newPositionFix(com.evrerio.trax.shared.positiontrack.PositionUpdate pu)
	    {
            // A fix from the coder ends the decode, so the next periodic Run may start another.
            isCoding = false;
            base.newPositionFix(pu);
	    }
	}
}
