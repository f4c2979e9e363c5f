using System;

namespace com.evrerio.trax.shared.io.openConnection
{
	/// <summary>
	/// Adds the reconnection back-off: the timeout grows linearly from the minimum with each
	/// failed attempt and reaches the maximum after ProblemsToReachMax failures. A successful
	/// attempt resets it.
	/// </summary>
	public class ReconnectionStatus:ConnectionStatus
	{
		virtual public int NextReconnectionTimeout
		{
			get
			{
				int min = reconnectionConfig.ReconnectionTimeoutMinMillis;
				int max = reconnectionConfig.ReconnectionTimeoutMaxMillis;
				int toMax = reconnectionConfig.ProblemsToReachMax;
				if (problems <= 0)
				{
					return min;
				}
				if (problems >= toMax)
				{
					return max;
				}
				return (int) (min + ((long) max - min) * problems / toMax);
			}
			
		}
		private ReconnectionConfig reconnectionConfig;
		private int problems;
		
		public ReconnectionStatus(ReconnectionConfig reconnectionConfig):base(reconnectionConfig)
		{
			this.reconnectionConfig = reconnectionConfig;
		}
		
		public virtual void  addProblem()
		{
			if (problems < System.Int32.MaxValue)
			{
				problems++;
			}
		}
		
		public virtual void  addSuccess()
		{
			problems = 0;
		}
	}
}
