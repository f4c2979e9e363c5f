/*
 * Carries a position update and the MT string as an asynchronous response aimed at a single
 * target. The stream form is produced by casting the given Serialisor to ApiSerialisor and calling
 * its range-trigger read or write, followed by the shared newer-version padding. Visiting
 * dispatches through a cast to AsynchronousResponseVisitable. stripOffAppId rewrites MT in place
 * using the supplied app id.
 */
namespace com.evrerio.trax.shared.api.saps.asynch
{
	using ApiSerialisor = com.evrerio.trax.shared.api.io.ApiSerialisor;
	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;
	using BasicAsynchronousResponseVisitable = com.evrerio.trax.shared.saps.BasicAsynchronousResponseVisitable;
	using AsynchronousResponse = com.evrerio.trax.shared.saps.AsynchronousResponse;
	using Response = com.evrerio.trax.shared.saps.Response;
	using AppIdStripper = com.evrerio.trax.shared.saps.AppIdStripper;
	using SingleTarget = com.evrerio.trax.shared.saps.SingleTarget;
	using UserId = com.evrerio.trax.shared.ids.UserId;
	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	/// <summary>
	/// Asynchronous response for the case where a GeoZone has been entered/left. 
	/// Intended to be sent to a particular console.
	/// </summary>
	public class RangeTriggerResponse : AsynchronousResponse, Response, Serialisable, AppIdStripper, SingleTarget
	{
		private PositionUpdate pu;
		private string MT;

		public virtual sbyte ResponseType
		{
			get
			{
				return 13;
			}
		}

		public virtual PositionUpdate PositionUpdate
		{
			get
			{
				return pu;
			}
			set
			{
				this.pu = value;
			}
		}


		/// <summary>
		/// Argument order is MT first, then the update; the parameterless constructor leaves both
		/// null so deserialize can fill them.
		/// </summary>
		public RangeTriggerResponse(string MT, PositionUpdate pu)
		{
			this.pu = pu;
			this.MT = MT;
		}

		public RangeTriggerResponse()
		{
		}


		/// <summary>
		/// The cast to ApiSerialisor throws InvalidCastException for any other Serialisor, so this
		/// type can only be written or read through an ApiSerialisor.
		/// </summary>
		public virtual void serialize(Serialisor s)
		{
			((ApiSerialisor) s).writeRangeTriggerResponse(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}


		public virtual void deserialize(Serialisor s)
		{
			((ApiSerialisor) s).readRangeTriggerResponse(this);
			s.skipShortLenBytesOfNewerVersion();
		}


		public virtual void v1SkipAware()
		{
		}

		public virtual void stripOffAppId(string appId)
		{
			// MT is replaced by whatever UserId.decomposeUserId returns for this app id, so a
			// second call works on the already-rewritten value.
			this.MT = UserId.decomposeUserId(appId, this.MT);
		}


		public override string ToString()
		{
			return "ZoneTriggerResponse: PU= " + pu + ", MT=" + MT;
		}

		public virtual string getMT()
		{
			return MT;
		}

		public virtual void setMT(string mt)
		{
			this.MT = mt;
		}

		public virtual void visitResponse(BasicAsynchronousResponseVisitable visitable)
		{
			((AsynchronousResponseVisitable) visitable).visitRangeTriggerResponse(this);
		}
	}

} // namespace com.evrerio.trax.shared.api.saps.asynch
