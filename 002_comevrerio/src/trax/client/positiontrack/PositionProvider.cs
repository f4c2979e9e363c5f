using System;

namespace com.evrerio.trax.client.positiontrack
{
	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;


	/// <summary>
	/// One position source, such as GPS or cell data, run by a periodic task.
	/// </summary>
	public interface PositionProvider : PositionProviderEfficiencyControl
	{
		PositionListener PositionListener{set;}

		/// <summary>
		/// main work cycle, disconnected, only PositionListener visible from outside.
		/// Announces safe state, in /PositionTracker/.
		/// </summary>
		IThreadRunnable PeriodicTask{get;}

		/// <summary>
		/// Interval at which PeriodicTask runs.
		/// </summary>
		int Periodicity{get;}

		sbyte Type{get;}

		bool Available{get;}

		/// <summary>
		/// maxAge is the largest age the last fix may have to count as hot.
		/// </summary>
		bool isHot(int maxAge);

		/// <summary>
		/// Turns the sensor on or off.
		/// </summary>
		void startTrying();
		void stopTrying();

		/// <summary>
		/// acknowledge has to be sent after return </summary>
		void reReportLastFix();
		/// <summary>
		/// Stops or resumes passing fixes to the PositionListener while the sensor keeps working.
		/// </summary>
		void stopReporting();
		void startReporting();

		/// <summary>
		/// may be called via hot listener api asynchroneously after stopReporting, THN after waking up, and again resending old fixes
		/// </summary>
		PositionProviderHotListener HotListener{set;}


	}
}
