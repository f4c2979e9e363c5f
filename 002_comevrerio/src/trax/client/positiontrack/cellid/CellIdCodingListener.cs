/*
 * Follows a cell-ID lookup on the server: start, success, failure with an exception or for unknown
 * cell info. It also receives radio data in GSM/WCDMA or CDMA form.
 */
using System;

namespace com.evrerio.trax.client.positiontrack.cellid
{
	public interface CellIdCodingListener
	{
		void startingToLookupLatLonOnServer();
		void successfullyLookedupLatLonFromServer();
		void problemEncounteredDuringLookup(Exception t);
		void problemEncounteredDuringLookupLatLonUnknownForGivenCellInfo();

		void GSMWCDMARadioInformationAvailable(int cid, int lac, int mcc, int mnc, int rss);
		void CDMARadioInformationAvailable(int bid, int nid, int sid, int rss);
	}

}
