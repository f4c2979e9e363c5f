using System;
using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;

namespace com.evrerio.trax.client.positiontrack.cellid
{
	/// <summary>
	/// Job that decodes one cell id reading and tells the listener the outcome: the fix, or that
	/// no position was found.
	/// </summary>
	public class CellIdCoderRun : IThreadRunnable
	{
		private CellIdCoder coder;
		private CellIdPositionListener listener;
		private int cid, lac, mcc, mnc, rss;
		private String imei;
		private sbyte networkType;

		public CellIdCoderRun(CellIdCoder coder, CellIdPositionListener listener, int cid, int lac, int mcc, int mnc, String imei, sbyte networkType, int rss)
		{
			this.coder = coder;
			this.listener = listener;
			this.cid = cid;
			this.lac = lac;
			this.mcc = mcc;
			this.mnc = mnc;
			this.imei = imei;
			this.networkType = networkType;
			this.rss = rss;
		}

		/// <summary>
		/// The listener hears of the outcome even when decoding throws, so the provider never stays
		/// marked as coding.
		/// </summary>
		public virtual void Run()
		{
			PositionUpdate pu = null;
			try
			{
				pu = coder.geocodeCellId(cid, lac, mcc, mnc, imei, networkType, rss);
			}
			finally
			{
				if (pu == null)
				{
					listener.cellIdCodingUnSuccessful();
				}
				else
				{
					listener.newPositionFix(pu);
				}
			}
		}
	}
}
