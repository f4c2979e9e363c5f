using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content.personal
{
	
	/// <summary>
	/// The list of personal services the user is subscribed to.
	/// </summary>
	public class PersonalServices:Serialisable
	{
		virtual public PersonalService[] Services
		{
			get
			{
				return services;
			}
			
			set
			{
				this.services = value;
			}
			
		}
		private PersonalService[] services;
		
		public PersonalServices()
		{
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readPersonalServices(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		/// <summary>
		/// Services must be set: the serialisor writes them without a null check.
		/// </summary>
		public virtual void  serialize(Serialisor s)
		{
			s.writePersonalServices(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}
