using System;
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.ids;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;

namespace com.evrerio.trax.shared.api.saps.asynch
{
	/// <summary>
	/// Nearest-neighbour request over the target list MTs. MT and k are kept here, outside the base
	/// class's target list.
	/// </summary>
	public class KNNRequest : com.evrerio.trax.shared.saps.asynch.AsynchronousMultiTargetRequest
	{
		private string MT;

		private int k;

		/// <summary>
		/// This member holds the tolerance in seconds to handle potentially equidistant targets (borderline case). </summary>
		private int borderlineTolerance;

		public virtual int BorderlineTolerance
		{
			get
			{
				return borderlineTolerance;
			}
			set
			{
				borderlineTolerance = value;
			}
		}

		public KNNRequest()
		{
		}

		/// <param name="borderlineTolerance"> Time in seconds to handle the borderline case. </param>
		/// <seealso cref= com.evrerio.trax.shared.saps.AsynchronousMultiTargetRequest#Request(java.lang.String, java.lang.String, java.lang.String[]) </seealso>
		public KNNRequest(string id, string handleId, string MT, string[] MTs, int k, int borderlineTolerance) : base(id, handleId, MTs)
		{
			this.MT = MT;
			this.k = k;
			this.borderlineTolerance = borderlineTolerance;
		}

		/// <param name="borderlineTolerance"> Time in seconds to handle the borderline case. </param>
		/// <seealso cref= com.evrerio.trax.shared.saps.AsynchronousMultiTargetRequest#Request(java.lang.String[]) </seealso>
		public KNNRequest(string MT, string[] MTs, int k, int borderlineTolerance) : this(null, null, MT, MTs, k, borderlineTolerance)
		{
		}

		public override sbyte RequestType
		{
			get
			{
				// Fixed request type code for this class.
				return 6;
			}
		}

		public virtual int K
		{
			get
			{
				return k;
			}
			set
			{
				k = value;
			}
		}

		//--------------------------------------------------
		// AppIdStripper
		//--------------------------------------------------

		/// <seealso cref= com.evrerio.trax.shared.saps.AppIdIntegrator#integrateAppId(java.lang.String) </seealso>
		/// <seealso cref= Request#integrateAppId(java.lang.String) </seealso>
		public override void integrateAppId(string appId)
		{
			// The base class composes appId into its own target list. MT lives outside that list,
			// so it needs its own composition or it keeps the bare id.
			base.integrateAppId(appId);
			MT = UserId.composeUserId(appId, MT);
		}

		//--------------------------------------------------
		// Getter and Setter
		//--------------------------------------------------

		public virtual string getMT()
		{
			return MT;
		}

		public virtual void setMT(string MT)
		{
			this.MT = MT;
		}

		//--------------------------------------------------
		// Serialisable
		//--------------------------------------------------

		public override void serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeKNNRequest(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public override void deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readKNNRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		//--------------------------------------------------
		// Visitable
		//--------------------------------------------------

		public override void visitRequest(BasicAsynchronousRequestVisitable visitable)
		{
			((AsynchronousRequestVisitable) visitable).visitKNNRequest(this);
		}

		//--------------------------------------------------
		// MultiTarget
		//--------------------------------------------------

		/// <seealso cref= com.evrerio.trax.shared.saps.MultiTarget#copyFlat(java.lang.String[]) </seealso>
		public override MultiTarget copyFlat(string[] newMTs)
		{
			// Copies every field except the targets. Any field added to this class must also be
			// passed here, or copies will silently lose it.
			return new KNNRequest(Id, HandleId, MT, newMTs, k, borderlineTolerance);
		}
	}
}
