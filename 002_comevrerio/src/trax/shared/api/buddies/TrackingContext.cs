/*
 * Pairs a buddy name with a TrackingConfig, both of which can be replaced after construction.
 */
namespace com.evrerio.trax.shared.api.buddies
{
	
	public class TrackingContext
	{
		virtual public string Buddy
		{
			set
			{
				this.buddy = value;
			}
			
			get
			{
				return buddy;
			}
			
		}
		virtual public TrackingConfig CurrentConfig
		{
			set
			{
				this.currentConfig = value;
			}
			
			get
			{
				return currentConfig;
			}
			
		}
		private string buddy;
		private TrackingConfig currentConfig;
		
		public TrackingContext(string buddy, TrackingConfig currentConfig)
		{
			this.buddy = buddy;
			this.currentConfig = currentConfig;
		}
	}
}
