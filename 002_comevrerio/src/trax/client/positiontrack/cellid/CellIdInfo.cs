/*
 * Stores one cell-id lookup result: an optional coverage circle and a Unix-millisecond timestamp.
 * Valid judges freshness from that timestamp, and a missing circle allows less time than a known
 * one. The public before/after fields let instances be chained to neighbours.
 */
using System;
using com.evrerio.trax.shared.shape;

namespace com.evrerio.trax.client.positiontrack.cellid
{
	public class CellIdInfo
	{
		private Circle coord;

		private CellIdEntry cie;

		public CellIdInfo before;

		public CellIdInfo after;

		private long timeStamp;

		public virtual CellIdEntry CellIdEntry
		{
			get
			{
				return cie;
			}
			set
			{
				cie = value;
			}
		}


		public virtual long TimeStamp
		{
			get
			{
				return timeStamp;
			}
		}

		public virtual Circle Coord
		{
			get
			{
				return coord;
			}
		}

		public virtual bool Unknown
		{
			get
			{
				return coord == null;
			}
		}

		public virtual bool Valid
		{
			get
			{
				// Age in ms: subtracting 621355968000000000 (the ticks at 1970-01-01) and dividing
				// by 10000 gives Unix ms, matching timeStamp.
				long age = (DateTime.Now.Ticks - 621355968000000000L) / 10000L - timeStamp;
	
				if (Unknown)
				{
					// An unknown cell stays valid for 86400000 ms (24 h); a known one stays valid
					// for 432000000 ms (5 days).
					return age <= 86400000L;
				}
				else
				{
					return age <= 432000000L;
				}
			}
		}

		public CellIdInfo(Circle coord, long timeStamp)
		{
			this.coord = coord;
			this.timeStamp = timeStamp;
		}

		public override string ToString()
		{
			// Reverses the Valid conversion and prints the time in RFC1123 form.
			return "coord=" + coord + ", timeStamp=" + new DateTime(621355968000000000L + timeStamp * 10000L).ToString("r");
		}
	}
}
