/*
 * Describes one tracked user in a range result: the user id, whether the position is current or
 * last known, the PositionUpdate and a distance. ApiSerialisor reads and writes it. stripOffAppId
 * rewrites the user id for the given app. Requests such as KNNRequest apply UserId.composeUserId
 * to their MT when they integrate an app id.
 */
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.ids;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;

namespace com.evrerio.trax.shared.api.saps.synch
{
	public class RangeResponseItem : Serialisable, AppIdStripper
	{
		/// <summary>
		/// Contains CURRENT position
		/// </summary>
		public const sbyte CURRENT = 0;

		/// <summary>
		/// Contains LAST known position
		/// </summary>
		public const sbyte LAST = 1;

		/// <summary>
		/// Meant to hold CURRENT or LAST, but any sbyte is accepted unchecked; PositionType exposes
		/// it.
		/// </summary>
		private sbyte hasPosition;

		private PositionUpdate position;

		private string MT;

		private int distance;

		/// <summary>
		/// MT comes first in the arguments, although field assignment follows another order.
		/// </summary>
		public RangeResponseItem(string MT, sbyte hasPosition, PositionUpdate position, int distance)
		{
			this.hasPosition = hasPosition;
			this.position = position;
			this.MT = MT;
			this.distance = distance;
		}

		public RangeResponseItem()
		{
		}


		public virtual sbyte PositionType
		{
			get
			{
				return hasPosition;
			}
			set
			{
				hasPosition = value;
			}
		}


		public virtual PositionUpdate Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}


		public virtual int Distance
		{
			get
			{
				return distance;
			}
			set
			{
				distance = value;
			}
		}


		//--------------------------------------------------
		// Serialisable
		//--------------------------------------------------

		public virtual void deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readRangeResponseItem(this);
			// The trailer is skipped only after readRangeResponseItem has consumed the fields,
			// matching serialize.
			s.skipShortLenBytesOfNewerVersion();
		}

		public virtual void serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeRangeResponseItem(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		/// <seealso cref= AppIdStripper#stripOffAppId(String) </seealso>
		public virtual void stripOffAppId(string appId)
		{
			// The MT is replaced with the result of UserId.decomposeUserId for this appId. Calling
			// this twice applies the decomposition twice.
			MT = UserId.decomposeUserId(appId, MT);
		}

		//--------------------------------------------------
		// Getter and Setter
		//--------------------------------------------------

		public virtual string getMT()
		{
			return MT;
		}

		public virtual void setMT(string mt)
		{
			MT = mt;
		}
	}
}
