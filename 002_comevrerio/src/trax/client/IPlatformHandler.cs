namespace com.evrerio.trax.client
{
	/// <summary>
	/// Device and radio-cell data for positioning and identification.
	/// </summary>
	public interface IPlatformHandler
	{
		string DeviceIdentification{get;}
		string PlatformIdentification{get;}
		/// <summary>
		/// Check RadioInfoAvailable first; the cell values mean nothing without radio info.
		/// </summary>
		int CID{get;}
		int LAC{get;}
		int MCC{get;}
		int MNC{get;}
		/// <summary>
		/// BID, NID and SID are the CDMA cell identifiers.
		/// </summary>
		int BID{get;}
		int NID{get;}
		int SID{get;}
		sbyte NetworkType{get;}
		/// <summary>
		/// Check RSSInfoAvailable before using RSS.
		/// </summary>
		int RSS{get;}

		string IMEI{get;}

		bool RSSInfoAvailable{get;}
		bool RadioInfoAvailable{get;}
		bool MCCInfoAvailable{get;}
		bool MNCInfoAvailable{get;}
		bool IMEIInfoAvailable{get;}

		void stop();

		/// <summary>
		/// This boolean is not as ugly as it may seem:
		/// used to detect WLAN connections on BlackBerry. It reflects the outcome of some
		/// services being available on the network, which is not true in case of non-registered
		/// IAP subscriptions on carriers such as BSNL. BB opens a browser session onto the
		/// registration/subscription web site if such services are attempted to use.
		/// Of course in such cases, subscription to IAP using it must not be attempted
		/// </summary>
		bool MobileNetworkAccessAvailable {get;}
	}
}
