/*
 * Returns the result of a range query as an array of items. Response type 8 identifies it. Before
 * the response goes back to the caller, stripOffAppId is applied to every item. Serialisation goes
 * through ApiSerialisor with an empty extension trailer.
 */
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;

namespace com.evrerio.trax.shared.api.saps.synch
{
	public class RangeResponse : SynchronousResponse, Serialisable, AppIdStripper
	{
		private RangeResponseItem[] pu;

		public RangeResponse(RangeResponseItem[] pu)
		{
			this.pu = pu;
		}

		public RangeResponse()
		{
		}

		/// <seealso cref= com.evrerio.trax.shared.saps.BasicResponse#getResponseType() </seealso>
		public virtual sbyte ResponseType
		{
			get
			{
				// Code 8 identifies this response kind.
				return 8;
			}
		}

		/// <returns> Returns the items. </returns>
		public virtual RangeResponseItem[] Items
		{
			get
			{
				return pu;
			}
			set
			{
				pu = value;
			}
		}
			


		//--------------------------------------------------
		// Serialisable
		//--------------------------------------------------

		public virtual void serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeRangeResponse(this);
			// The empty trailer written here must match the skip in deserialize, in the same
			// position after the fields.
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readRangeResponse(this);
			s.skipShortLenBytesOfNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}

		//--------------------------------------------------
		// AppIdStripper
		//--------------------------------------------------

		/// <seealso cref= com.evrerio.trax.shared.saps.AppIdStripper#stripOffAppId(java.lang.String) </seealso>
		public virtual void stripOffAppId(string appId)
		{
			// Items must be set first; a response made with the no-argument constructor and never
			// filled throws here.
			for (int i = 0; i < pu.Length; i++)
			{
				pu[i].stripOffAppId(appId);
			}
		}
	}
}
