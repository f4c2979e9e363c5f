/*
 * Creates RandomWaypointPositionProvider instances whose start point is picked on a 100-by-100
 * grid over the configured latitude and longitude box. Every provider made by one factory shares
 * its Random, bounds, step count, sleep range and per-step interval.
 */
using com.evrerio.trax.shared.shape;
using System;
namespace com.evrerio.trax.client.positiontrack.simulator {

	/// <summary> Generator for RandomWayPointPositionProviders.
	/// </summary>
	public class RandomWaypointFactory : PositionProviderFactory {
	
	    private double minLat;
	    private double maxLat;
	    private double minLng;
	    private double maxLng;
	    private int steps;
	    /// <summary>
	    /// The constructor overwrites this with millisPerStep, and createInstance applies it to
	    /// each provider through SleepInterval.
	    /// </summary>
	    private int sl = 1000;
	    private int minSleepMillis;
	    private int maxSleepMillis;

	    private System.Random random = new System.Random();
	    
	    public RandomWaypointFactory(double minLat, double maxLat, double minLng, double maxLng, int steps, int millisPerStep, int minSleepMillis, int maxSleepMillis) {
	        this.maxLat = maxLat;
	        this.maxLng = maxLng;
	        this.minLat = minLat;
	        this.minLng = minLng;
	        this.steps = steps;
	        this.maxSleepMillis = maxSleepMillis;
	        this.minSleepMillis = minSleepMillis;
	        this.sl = millisPerStep;
	    }
	    
	    public virtual PositionProvider createInstance() {
	        int currentAngle = random.Next(100);
	        int currentVelocity = random.Next(100);
	        // Each draw is in 0..99, so a start value runs from the minimum up to 99% of the span.
	        // For example, minLat 10, maxLat 20 and a draw of 50 give 10 + 10/100*50 = 15.
	        double lat = minLat+(maxLat-minLat)/100*currentAngle;
	        double lng = minLng+(maxLng-minLng)/100*currentVelocity;
	        RandomWaypointPositionProvider tmp = new RandomWaypointPositionProvider(minLat, maxLat, minLng, maxLng, new Coord(lat, lng,0), steps, minSleepMillis, maxSleepMillis, random);
	        tmp.SleepInterval=sl;
	        return tmp;
	    }
	    
	}
}
