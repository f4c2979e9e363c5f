/*
 * Holds client status flags and position-source information behind plain properties. The
 * constructor sets the current source to 50, which PositionAvailable treats as meaning no
 * position.
 */
namespace com.evrerio.trax.client.saps
{
	
	public class TraXStatus
	{
		virtual public bool ShutDown
		{
			set
			{
				this.shutDown = value;
			}
			
			get
			{
				return shutDown;
			}
			
		}
		virtual public bool Connected
		{
			set
			{
				this.connected = value;
			}
			
			get
			{
				return connected;
			}
			
		}
		virtual public bool Roaming
		{
			set
			{
				this.roaming = value;
			}
			
			get
			{
				return roaming;
			}
			
		}
		virtual public bool PositionAvailable
		{
			get
			{
				// It is true for any current source other than 50, including 50 passed later
				// through setPositionSources.
				return currentPositionSource != 50;
			}
			
		}
		virtual public sbyte CurrentPositionSource
		{
			get
			{
				return currentPositionSource;
			}
			
		}
		virtual public sbyte[] AvailablePositionSources
		{
			get
			{
				return availablePositionSources;
			}
			
		}
		virtual public bool AuthenticationError
		{
			set
			{
				authenticationError = value;
			}
			
			get
			{
				return authenticationError;
			}
			
		}
		private bool connected;
		private bool shutDown;
		private bool roaming;
		private bool authenticationError;
		private sbyte currentPositionSource;
		private sbyte[] availablePositionSources = new sbyte[0];
		public TraXStatus()
		{
			InitBlock();
		}
		private void  InitBlock()
		{
			currentPositionSource = 50;
		}
		/// <summary>
		/// Both values are replaced together. The array is stored as given, not copied.
		/// </summary>
		public virtual void  setPositionSources(sbyte currentPositionSource, sbyte[] availablePositionSources)
		{
			this.currentPositionSource = currentPositionSource;
			this.availablePositionSources = availablePositionSources;
		}
		
		public  override string ToString()
		{
			// The list of available sources is left out.
			return "connected= " + connected + ", shutDown=" + shutDown + ", authenticationError=" + authenticationError + ", roaming=" + roaming + ", currentPositionSource=" + currentPositionSource;
		}
	}
}
