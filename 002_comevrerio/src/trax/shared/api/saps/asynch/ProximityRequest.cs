/*
 * Carries a batch of proximity observations as one asynchronous request. Its handling is passed on
 * to the observations. App-id integration and name resolution are applied to each observation in
 * turn. Serialisation is delegated to ApiSerialisor. Visitors are routed to visitProximityRequest,
 * which gives them the concrete type.
 */
using System.Text;
using com.evrerio.trax.shared.api.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;

namespace com.evrerio.trax.shared.api.saps.asynch
{
	public class ProximityRequest : AsynchronousRequest
	{
		private ProximityObservation[] observations;

		public ProximityRequest()
		{
		}

		public ProximityRequest(string id, string handleId, ProximityObservation[] observations) : base(id, handleId)
		{
			this.observations = observations;
		}

		/// <summary>
		/// Passes null id and handleId to the base, so ToString then shows "null" for both.
		/// </summary>
		public ProximityRequest(ProximityObservation[] observations) : this(null, null, observations)
		{
		}

		public override sbyte RequestType
		{
			get
			{
				// Type code 0 tells this request apart from others, for example KNNRequest, which
				// returns 6.
				return 0;
			}
		}


		public virtual ProximityObservation[] Observations
		{
			get
			{
				return observations;
			}
			set
			{
				observations = value;
			}
		}


		//--------------------------------------------------
		// Serialisable
		//--------------------------------------------------

		public override void serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeProximityRequest(this);
			// After the fields, an empty extension trailer is written. deserialize skips this
			// trailer after reading, so the two methods must keep the same order.
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public override void deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readProximityRequest(this);
			s.skipShortLenBytesOfNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		//--------------------------------------------------
		// AppIdStripper
		//--------------------------------------------------

		/// <seealso cref= com.evrerio.trax.shared.saps.AppIdIntegrator#integrateAppId(java.lang.String) </seealso>
		/// <seealso cref= Request#integrateAppId(java.lang.String) </seealso>
		public override void integrateAppId(string appId)
		{
			// Observations must be set before this call; a null array throws
			// NullReferenceException, and an empty array leaves nothing to change.
			for (int i = 0; i < observations.Length; i++)
			{
				observations[i].integrateAppId(appId);
			}
		}

		//--------------------------------------------------
		// NameResolver
		//--------------------------------------------------

		public override void resolveNames(NameResolver nr)
		{
			// Each observation resolves its own names with the same resolver; the same null rule
			// applies as for integrateAppId.
			for (int i = 0; i < observations.Length; i++)
			{
				observations[i].resolveNames(nr);
			}
		}

		//--------------------------------------------------
		// Object overrides
		//--------------------------------------------------

		/// <seealso cref= Object#toString() </seealso>
		public override string ToString()
		{
			// With handle "h", id "1" and two observations, this yields "ProximityRequest (h / 1).
			// Observations: A; B".
			StringBuilder sb = new StringBuilder("ProximityRequest (" + HandleId + " / " + Id + "). Observations: ");
			for (int i = 0; i < observations.Length; i++)
			{
				if (i > 0)
				{
					sb.Append("; ");
				}
				sb.Append(observations[i].ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Method that allows <seealso cref="AsynchronousRequestVisitor"/>s to obtain <U> more </U> type information before bringing up
		/// <seealso cref="AsynchronousRequestVisitor#visit(AsynchronousRequest, BasicResponseReceiver)"/> or
		/// <seealso cref="AsynchronousRequestVisitor#visit(AsynchronousRequest, NameCallback)"/>
		/// 
		/// Clients should implement this method <b>always</b> as:
		/// <seealso cref="AsynchronousRequestVisitable#visitProximityRequest(ProximityRequest)"/>
		/// </summary>
		public override void visitRequest(BasicAsynchronousRequestVisitable visitable)
		{
			((AsynchronousRequestVisitable) visitable).visitProximityRequest(this);
		}
	}
}
