/*
 * Position monitor extending both TraX app interfaces. It registers a listener for the next fix
 * with a wait limit in milliseconds, returns the current fix under a maximum age, waits for a
 * first fix, and removes registrations by handle ID.
 */
using System;

namespace com.evrerio.trax.client
{
	using NonBlockingAsynchTraXAPI_SAP_App = com.evrerio.trax.shared.saps.NonBlockingAsynchTraXAPI_SAP_App;
	using TraXAPI_SAP_App = com.evrerio.trax.shared.saps.TraXAPI_SAP_App;

	using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;
	using Coord = com.evrerio.trax.shared.shape.Coord;

	public interface IPositionMonitor : TraXAPI_SAP_App, NonBlockingAsynchTraXAPI_SAP_App
	{
		void registerForNextFix(int maxWaitForHotMillis, com.evrerio.trax.client.positiontrack.PositionListener listener);

		PositionUpdate getCurrentFix(int maxHotAgeMillis);

	   Coord waitForFirstFix();

		void removeAll(String handleId);
	}


}
