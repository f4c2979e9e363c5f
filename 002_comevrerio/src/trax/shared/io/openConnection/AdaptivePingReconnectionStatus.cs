/*
 * Decides when to ping an open connection and adapts an 11-slot weight window that is kept on the
 * config object, so it outlives this status. A ping with no traffic since the last one raises the
 * lower weights and may step the bin up. A lost connection lowers the upper weights and may step
 * the bin down. An upward step is only recorded in nextBin; the window shifts when pingSent later
 * finds that nextBin differs from CurrentBin.
 */
using System;
using com.evrerio.trax.shared.io.logging;

namespace com.evrerio.trax.shared.io.openConnection
{
	
	public class AdaptivePingReconnectionStatus:ReconnectionStatus
	{
		private AdaptivePingReconnectionConfig ac;
		
		private System.Random random = new System.Random((System.Int32) ((DateTime.Now.Ticks - 621355968000000000) / 10000));
		private int nextBin;
		
		public AdaptivePingReconnectionStatus(AdaptivePingReconnectionConfig reconnectionConfig):base(reconnectionConfig)
		{
			this.ac = reconnectionConfig;
			
			if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINE))
				TraXLog.log(TraXLog.LOG_LEVEL_FINE, "[AdaptivePingReconnectionStatus] INIT Adaptive ping " + ac.GrowthExponent + "\t" + ac.getPingPeriodMillis());
			// A missing or wrongly sized weight array is rebuilt with InitialWeight in every slot,
			// and the bin is reset to 0.
			if (weights() == null || weights().Length != windowSize())
			{
				ac.Weights = new double[windowSize()];
				for (int i = 0; i < weights().Length; i++)
				{
					weights()[i] = ac.InitialWeight;
				}
				
				ac.CurrentBin = 0;
			}
			nextBin = ac.CurrentBin;
		}
		
		private int windowSize()
		{
			return 11;
		}
		
		private double[] weights()
		{
			return ac.Weights;
		}
		
		public override bool ping()
		{
			if (waitingForPingResponse())
			{
				// No new ping is sent while one is still unanswered.
				return false;
			}
			long lastAction = LastAction;
			long now = ConnectionStatus.currentTimeMillis();
			
			bool noMessageSinceLastPing = false;
			
			if (connectionWasLost_Renamed_Field)
			{
				connectionWasLost_Renamed_Field = false;
				scaleDown();
			}
			else if (lastMessageReceived < lastPingSent && lastMessageSent < lastPingSent)
			{
				// nothing happened on the connection since last ping
				noMessageSinceLastPing = true;
			}
			
			long pingBarrier = lastAction + ac.getPingPeriodMillis();
			// A lastAction of 0 means no activity yet. E.g. with lastAction 10000 and a period of
			// 30000, a ping is sent only once now passes 40000.
			bool doSendPing = (lastAction > 0) && (now > pingBarrier);
			
			if (doSendPing)
			{
				if (noMessageSinceLastPing)
				{
					scaleUp();
				}
			}
			
			return doSendPing;
		}
		
		public override void pingSent()
		{
			base.pingSent();
			
			// Shifts the weights one slot left, refills the last slot with InitialWeight, then
			// adopts nextBin.
			if (nextBin != ac.CurrentBin)
			{
				// cyclic move of the window
				for (int i = 1; i < windowSize(); i++)
				{
					weights()[i - 1] = weights()[i];
				}
				
				weights()[windowSize() - 1] = ac.InitialWeight;
				ac.CurrentBin = nextBin;
			}
		}
		
		private void  scaleUp()
		{
			for (int i = 0; i <= windowCenter(); i++)
			{
				weights()[i] = weights()[i] * ac.WeightScale;
				// E.g. a weight of 0.3 with scale 2 becomes 0.6, capped at MaxWeight.
				weights()[i] = System.Math.Min(ac.MaxWeight, weights()[i]);
			}
			
			if (ac.CurrentBin < (System.Int32.MaxValue - windowSize()))
			{
				// check if window should move
				double prob = random.NextDouble();
				double mirroredWeight = weights()[windowCenter() + 1];
				
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINE))
					TraXLog.log(TraXLog.LOG_LEVEL_FINE, "[AdaptivePingReconnectionStatus] scaleUp " + random + "\t" + mirroredWeight);
				// The weight just above the center serves as the probability of moving up one bin.
				if (prob < mirroredWeight)
				{
					nextBin++;
				}
			}
		}
		
		private int windowCenter()
		{
			return AdaptivePingReconnectionConfig.WINDOW_CENTER;
		}
		
		private int windowWidth()
		{
			return AdaptivePingReconnectionConfig.WINDOW_WIDTH;
		}
		
		private void  scaleDown()
		{
			for (int i = windowCenter(); i < windowSize(); i++)
			{
				// Pulls the weight toward 1; e.g. 0.4 with scale 2 gives 1 - 0.6*0.5 = 0.7,
				// floored at MinWeight.
				weights()[i] = 1 - ((1 - weights()[i]) * (1 / ac.WeightScale));
				weights()[i] = System.Math.Max(ac.MinWeight, weights()[i]);
			}
			
			if (ac.CurrentBin > 0)
			{
				// check if window should move
				double prob = random.NextDouble();
				double mirroredWeight = 1 - weights()[windowCenter() - 1];
				
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINE))
					TraXLog.log(TraXLog.LOG_LEVEL_FINE, "[AdaptivePingReconnectionStatus] scaleDown " + random + "\t" + mirroredWeight);
				// A downward move takes effect at once: the bin drops by one and the weights shift
				// one slot right, with slot 0 keeping its value.
				if (prob < mirroredWeight)
				{
					ac.CurrentBin = ac.CurrentBin - 1;
					nextBin = ac.CurrentBin;
					for (int i = windowSize() - 1; i > 0; i--)
					{
						weights()[i] = weights()[i - 1];
					}
					ac.CurrentBin = nextBin;
				}
			}
		}
	}
}
