/*
 * Simulates movement between random waypoints inside a latitude/longitude box. Each fix moves the
 * position by one fixed increment toward the current target. After the configured number of steps
 * a new target is chosen, and the position then holds still for a random pause.
 */
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.shape;
using System;

namespace com.evrerio.trax.client.positiontrack.simulator
{
	/// <summary>* Created on 26.06.2006
	/// </summary>
	public class RandomWaypointPositionProvider:SimulatedPositionProvider
	{
		private double minLat;

		private double maxLat;

		private double minLng;

		private double maxLng;

		private Coord cur;
		public virtual Coord CurrentPosition
		{
			get
			{
				return this.cur;
			}
			
		}

		private Coord trg;

		private double latD;

		private double lngD;

		private int curStep;

		private int steps;

		private int minSleepMillis;

		private int maxSleepMillis;

		/// <summary>
		/// Millisecond time until which fixes return the current position unchanged; -1 means no
		/// pause is pending.
		/// </summary>
		private long walkTime = - 1;

		private System.Random random;
		public RandomWaypointPositionProvider(double minLat, double maxLat, double minLng, double maxLng, Coord start, int steps, int minSleepMillis, int maxSleepMillis, System.Random random) : base()
		{
			this.random = random;
			this.maxLat = maxLat;
			this.maxLng = maxLng;
			this.minLat = minLat;
			this.minLng = minLng;
			if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
			{
				TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[RandomWaypointPositionProvider] starting random movement at: " + start);
			}
			this.cur = start;
			this.steps = steps;
			this.maxSleepMillis = maxSleepMillis;
			this.minSleepMillis = minSleepMillis;
			this.calcTarget();
		}

		/// <summary>
		/// Recomputes the increments from the current position to a fresh target, so the walk in
		/// progress is dropped; a pause already set still applies.
		/// </summary>
		public virtual void  updateConfiguration(double minLat, double maxLat, double minLng, double maxLng, int steps, int minSleepMillis, int maxSleepMillis)
		{
			this.maxLat = maxLat;
			this.maxLng = maxLng;
			this.minLat = minLat;
			this.minLng = minLng;
			this.steps = steps;
			this.maxSleepMillis = maxSleepMillis;
			this.minSleepMillis = minSleepMillis;
			this.calcTarget();
		}

		/// <summary>
		/// The call after the target is reached picks a new target and still takes one step toward
		/// it; the calls after that return the same position until the pause ends.
		/// </summary>
		protected internal override Coord calculatePositionFix()
		{
			if (this.waiting())
			{
				return this.cur;
			}
			this.checkTargetReached();
			this.calcCur();
			return this.cur;
		}

		private bool waiting()
		{
			return walkTime > (System.DateTime.UtcNow.Ticks - 621355968000000000) / 10000;
		}

		private void  calcCur()
		{
			// X carries latitude and Y longitude, the same as in calcTarget.
			this.cur = new Coord(this.cur.X + this.latD, this.cur.Y + this.lngD, 0.0f);
			this.curStep += 1;
		}

		private void  calcTarget()
		{
			int rlat = this.random.Next(100);
			int rlng = this.random.Next(100);
			// The target lies on a 100-point grid; for example, minLat 47.0, maxLat 48.0 and rlat
			// 25 give 47.25. Next(100) yields 0 to 99, so the max edge itself is never picked.
			double tlat = this.minLat + (this.maxLat - this.minLat) / 100 * rlat;
			double tlng = this.minLng + (this.maxLng - this.minLng) / 100 * rlng;
			this.trg = new Coord(tlat, tlng, 0.0f);
			this.latD = (this.trg.X - this.cur.X) / this.steps;
			this.lngD = (this.trg.Y - this.cur.Y) / this.steps;
			this.curStep = 0;
		}

		private void  checkTargetReached()
		{
			if (this.curStep >= this.steps)
			{
				this.calcTarget();
				// The pause is minSleepMillis plus 0 to |max - min| ms; for example, 1000 and 3000
				// give 1000 to 3000 ms.
				this.walkTime = (System.DateTime.UtcNow.Ticks - 621355968000000000) / 10000 + this.minSleepMillis + this.random.Next(System.Math.Abs(this.maxSleepMillis - this.minSleepMillis) + 1);
			}
		}
	}
}
