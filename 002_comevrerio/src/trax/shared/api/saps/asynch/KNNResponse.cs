/*
 * An asynchronous response with type code 6. For each entry of MTs it reports the last measured
 * distance and the current minimum and maximum distances, held in four arrays matched by index.
 * The arrays are passed to the constructor or set one by one. They are encoded through
 * ApiSerialisor with a trailer of short length for newer versions and handed to visitors by
 * visitResponse.
 */
using System;

using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.ids;
namespace com.evrerio.trax.shared.api.saps.asynch
{	
		
		
		[Serializable]
	public class KNNResponse:AsynchronousResponse
	{

		virtual public sbyte ResponseType
		{
			get
			{
				return 6;
			}
			
		}
		virtual public int[] CurrentMaxDistances
		{
			get
			{
				return currentMaxDistances;
			}
			
			set
			{
				this.currentMaxDistances = value;
			}
			
		}
		virtual public int[] CurrentMinDistances
		{
			get
			{
				return currentMinDistances;
			}
			
			set
			{
				this.currentMinDistances = value;
			}
			
		}
		virtual public int[] LastMeasuredDistances
		{
			get
			{
				return lastMeasuredDistances;
			}
			
			set
			{
				this.lastMeasuredDistances = value;
			}
			
		}
		
		
		/// <summary>
		/// Index i here belongs to index i of each distance array; ToString reads all four arrays
		/// at the same index.
		/// </summary>
		private System.String[] MTs;
		private int[] lastMeasuredDistances;
		private int[] currentMinDistances;
		private int[] currentMaxDistances;
		
		public KNNResponse(System.String[] MTs, int[] lastMeasuredDistances, int[] currentMinDistances, int[] currentMaxDistances)
		{
			this.MTs = MTs;
			this.lastMeasuredDistances = lastMeasuredDistances;
			this.currentMinDistances = currentMinDistances;
			this.currentMaxDistances = currentMaxDistances;
		}
		
		public KNNResponse()
		{
		}
		
		/// <summary>
		/// The Serialisor passed in must be an ApiSerialisor, because the cast fails otherwise;
		/// deserialize has the same requirement.
		/// </summary>
		public  virtual void  serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeKNNResponse(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public  virtual void  deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readKNNResponse(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		/// <summary>Not needed for this class.</summary>
		public  virtual void  v1SkipAware()
		{
		}
		
		public  virtual System.String[] getMTs()
		{
			return MTs;
		}
		
		public  virtual void  setMTs(System.String[] ts)
		{
			MTs = ts;
		}
		
		/// <summary>
		/// Rewrites MTs in place, replacing each entry with UserId.decomposeUserId applied to appId
		/// and that entry; the distance arrays are left unchanged.
		/// </summary>
		public  virtual void  stripOffAppId(System.String appId)
		{
			for (int i = 0; i < MTs.Length; i++)
			{
				MTs[i] = UserId.decomposeUserId(appId, MTs[i]);
			}
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append("new KNN Set calculated: ");

			for (int i = 0; i < MTs.Length; i++)
			{
				if (i > 0)
				{
					str.Append(", ");
				}
				// For example, MTs {"a"} with min 10, max 50 and last 20 appends "distances to a:
				// min=10, max=50, last=20" after the base text.
				str.Append("distances to " + MTs[i] + ": min=" + currentMinDistances[i] + ", max=" + currentMaxDistances[i] + ", last=" + lastMeasuredDistances[i]);
			}

			return base.ToString() + str;
		}

		public  virtual void  visitResponse(BasicAsynchronousResponseVisitable visitable)
		{
			((AsynchronousResponseVisitable) visitable).visitKNNResponse(this);
		}
	}
}
