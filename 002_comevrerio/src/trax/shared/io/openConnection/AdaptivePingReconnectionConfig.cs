using System;

namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Reconnection config whose ping period adapts: AdaptivePingReconnectionStatus moves
	/// CurrentBin up while the line stays idle between pings and down when the connection is lost.
	/// The weights of the bins around CurrentBin are kept here so they survive across statuses.
	/// </summary>
	public class AdaptivePingReconnectionConfig:ReconnectionConfig
	{
		virtual public double MinWeight
		{
			get
			{
				return minWeight;
			}
			set
			{
				this.minWeight = value;
			}
			
		}
		virtual public double MaxWeight
		{
			get
			{
				return maxWeight;
			}
			set
			{
				this.maxWeight = value;
			}
			
		}
		virtual public double InitialWeight
		{
			get
			{
				return initialWeight;
			}
			set
			{
				this.initialWeight = value;
			}
			
		}
		virtual public double WeightScale
		{
			get
			{
				return weightScale;
			}
			set
			{
				this.weightScale = value;
			}
			
		}
		/// <summary>
		/// The ping period of bin n is the configured period times (n + 1) to this power.
		/// </summary>
		virtual public double GrowthExponent
		{
			get
			{
				return growthExponent;
			}
			set
			{
				this.growthExponent = value;
			}
			
		}
		virtual public int CurrentBin
		{
			get
			{
				return currentBin;
			}
			set
			{
				this.currentBin = value;
			}
			
		}
		/// <summary>
		/// One weight per bin of the window, the current bin at WINDOW_CENTER.
		/// </summary>
		virtual public double[] Weights
		{
			get
			{
				return weights;
			}
			set
			{
				this.weights = value;
			}
			
		}
		public const int WINDOW_CENTER = 5;
		/// <summary>
		/// Bins on each side of the centre.
		/// </summary>
		public const int WINDOW_WIDTH = 5;
		
		private double minWeight = 0.1;
		private double maxWeight = 0.9;
		private double initialWeight = 0.5;
		private double weightScale = 2;
		private double growthExponent = 1;
		private int currentBin;
		private double[] weights;
		
		public AdaptivePingReconnectionConfig()
		{
		}
		
		public AdaptivePingReconnectionConfig(int reconnectionTimeoutMinMillis, int reconnectionTimeoutMaxMillis, int problemsToReachMax, int pingPeriodMillis, int timeToWaitForPingResponseMillis):base(reconnectionTimeoutMinMillis, reconnectionTimeoutMaxMillis, problemsToReachMax, pingPeriodMillis, timeToWaitForPingResponseMillis)
		{
		}
		
		/// <summary>
		/// The period of the current bin; setPingPeriodMillis sets the period of bin 0.
		/// </summary>
		public override int getPingPeriodMillis()
		{
			double period = base.getPingPeriodMillis() * System.Math.Pow(currentBin + 1, growthExponent);
			return period >= System.Int32.MaxValue?System.Int32.MaxValue:(int) period;
		}
		
		public override string ToString()
		{
			return base.ToString() + ", currentBin=" + currentBin + ", growthExponent=" + growthExponent;
		}
	}
}
