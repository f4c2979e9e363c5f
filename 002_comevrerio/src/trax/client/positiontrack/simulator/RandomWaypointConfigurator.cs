namespace com.evrerio.trax.client.positiontrack.simulator
{
	
	/// <summary>
	/// Holds the bounding box and timing for a random waypoint simulation; values are stored as
	/// given and not checked for order or range.
	/// </summary>
	public class RandomWaypointConfigurator
	{
		/// <summary>
		/// Latitude and longitude bounds are in degrees and default to 0, so the default
		/// constructor leaves a zero-size box at 0,0.
		/// </summary>
		internal double minLat;
		internal double maxLat;
		
		/// <summary> Gets the maximum latitude where movement is possible.</summary>
		/// <returns> The maximum value for the simulated latitude.
		/// </returns>
		/// <summary> Configures the maximum latitude a simulation may result in.</summary>
		/// <param name="maxLat">The highest value for the simulated latitude.
		/// </param>
		virtual public double MaxLat
		{
			get
			{
				return maxLat;
			}
			
			set
			{
				this.maxLat = value;
			}
			
		}
		/// <summary> Gets the maximum longitude where movement is possible.</summary>
		/// <returns> The maximum value for the simulated longitude.
		/// </returns>
		/// <summary> Configures the maximum longitude a simulation may result in.</summary>
		/// <param name="maxLng">The highest value for the simulated longitude.
		/// </param>
		virtual public double MaxLng
		{
			get
			{
				return maxLng;
			}
			
			set
			{
				this.maxLng = value;
			}
			
		}
		internal double minLng;
		
		/// <summary> Gets the maximum sleep time between simulated positions.</summary>
		/// <returns> The maximum sleep time.
		/// </returns>
		/// <summary> Configures the maximum sleep time between two simulated pictures.</summary>
		/// <param name="maxSleepMillis">The highest value for the simulated sleep time.
		/// </param>
		virtual public int MaxSleepMillis
		{
			get
			{
				return maxSleepMillis;
			}
			
			set
			{
				this.maxSleepMillis = value;
			}
			
		}
		/// <summary> Gets the minimum latitude where movement is possible.</summary>
		/// <returns> The minimum value for the simulated latitude.
		/// </returns>
		/// <summary> Configures the minimum latitude a simulation may result in.</summary>
		/// <param name="minLat">The lowest value for the simulated latitude.
		/// </param>
		virtual public double MinLat
		{
			get
			{
				return minLat;
			}
			
			set
			{
				this.minLat = value;
			}
			
		}
		/// <summary> Gets the minimum longitude where movement is possible.</summary>
		/// <returns> The minimum value for the simulated longitude.
		/// </returns>
		/// <summary> Configures the minimum longitude a simulation may result in.</summary>
		/// <param name="minLng">The lowest value for the simulated longitude.
		/// </param>
		virtual public double MinLng
		{
			get
			{
				return minLng;
			}
			
			set
			{
				this.minLng = value;
			}
			
		}
		/// <summary> Gets the minimum sleep time between simulated positions.</summary>
		/// <returns> The minimum sleep time.
		/// </returns>
		/// <summary> Configures the minimum sleep time between two simulated pictures.</summary>
		/// <param name="minSleepMillis">The lowest value for the simulated sleep time.
		/// </param>
		virtual public int MinSleepMillis
		{
			get
			{
				return minSleepMillis;
			}
			
			set
			{
				this.minSleepMillis = value;
			}
			
		}
		/// <summary> Returns the millis for a step for the micro-steps. Here only at one place instead of reading from the
		/// provider.
		/// 
		/// </summary>
		virtual public int Sl
		{
			get
			{
				return sl;
			}
			
			set
			{
				this.sl = value;
			}
			
		}
		/// <summary> Returns the number of micro-steps in which the target moves before pausing.</summary>
		/// <returns> Number of micro-steps.
		/// </returns>
		/// <summary> Sets the number of possible position fixes that are generated per step.</summary>
		/// <param name="steps">The number of position fixes.
		/// </param>
		virtual public int Steps
		{
			get
			{
				return steps;
			}
			
			set
			{
				this.steps = value;
			}
			
		}
		internal double maxLng;
		/// <summary>
		/// Defaults: 100 micro-steps per leg, a fixed 2000 ms pause, and 1000 ms per step, so one
		/// leg takes about 100 s.
		/// </summary>
		internal int steps = 100;
		
		internal int minSleepMillis = 2000;
		internal int maxSleepMillis = 2000;
		/// <summary>
		/// Same default as the simulated provider's period, kept here so the simulation reads one
		/// value.
		/// </summary>
		internal int sl = 1000;
		
		/// <summary> Creates a configurator with the given border, steps per fix, and timings.</summary>
		public RandomWaypointConfigurator(double minLat, double maxLat, double minLng, double maxLng, int steps, int millisPerStep, int minSleepMillis, int maxSleepMillis)
		{
			
			this.maxLat = maxLat;
			this.maxLng = maxLng;
			this.minLat = minLat;
			this.minLng = minLng;
			
			this.steps = steps;
			this.maxSleepMillis = maxSleepMillis;
			this.minSleepMillis = minSleepMillis;
			// millisPerStep is stored as sl, the interval between two micro-step fixes.
			sl = millisPerStep;
		}
		
		/// <summary> All default parameters except simulated position latitude and longitude.</summary>
		public RandomWaypointConfigurator()
		{
		}
		
		/// <summary> Allows to configure the complex simulation parameters: border, steps per fix, and timings.</summary>
		/// <param name="minLat">Bottom border for the simulated latitude.
		/// </param>
		/// <param name="maxLat">Upper border for the simulated latitude.
		/// </param>
		/// <param name="minLng">Bottom border for the simulated longitude.
		/// </param>
		/// <param name="maxLng">Upper border for the simulated longitude.
		/// </param>
		/// <param name="steps">Alloweds steps before the target may change motion.
		/// </param>
		/// <param name="millisPerStep">The interval between two position fixes.
		/// </param>
		/// <param name="minSleepMillis">Minimum time for sleep between two motion updates.
		/// </param>
		/// <param name="maxSleepMillis">Maximum time for sleep between two motion updates.
		/// </param>
		public virtual void  configure(double minLat, double maxLat, double minLng, double maxLng, int steps, int millisPerStep, int minSleepMillis, int maxSleepMillis)
		{
			
			// Overwrites every parameter; there is no partial update, and min values larger than
			// max are accepted.
			this.maxLat = maxLat;
			this.maxLng = maxLng;
			this.minLat = minLat;
			this.minLng = minLng;
			
			this.steps = steps;
			this.maxSleepMillis = maxSleepMillis;
			this.minSleepMillis = minSleepMillis;
			sl = millisPerStep;
		}
	}
}
