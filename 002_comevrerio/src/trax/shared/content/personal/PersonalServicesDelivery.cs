/*
 * Carries an array of PersonalServiceTransaction as a Delivery and serialises it through
 * Serialisor, followed by an int-length block that readers skip.
 */
namespace com.evrerio.trax.shared.content.personal
{
	public class PersonalServicesDelivery:Delivery
	{
		virtual public PersonalServiceTransaction[] Services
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
		private PersonalServiceTransaction[] services;
		
		public PersonalServicesDelivery(PersonalServiceTransaction[] services)
		{
			this.services = services;
		}
		public PersonalServicesDelivery()
		{
		}
		/// <summary>
		/// Sets the array to null rather than to an empty array, so Services must be null-checked
		/// after a reset.
		/// </summary>
		public override void  reset()
		{
			services = null;
		}
		
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.readPersonalServicesDelivery(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.writePersonalServicesDelivery(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
			// no backward-compatible fields
		}
	}
}
