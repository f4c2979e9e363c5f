/*
 * Delivery synchronization for personal services, carrying the current position and one
 * synchronization entry per service, and reporting a fixed delivery type code. Its serialization
 * reads and writes all of its state through the Serialisor's dedicated methods without calling the
 * base class. It then writes an empty trailer block, which the read side skips.
 */
using System;
using System.Text;
using Coord = com.evrerio.trax.shared.shape.Coord;
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.content.personal
{
	
	public class PersonalServicesDeliverySynchronization:DeliverySynchronization
	{
		override public sbyte DeliveryType
		{
			get
			{
				return 2;
			}
			
		}
		virtual public PersonalServiceSynchronization[] Services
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
		virtual public Coord CurrentPosition
		{
			get
			{
				return currentPosition;
			}
			
			set
			{
				this.currentPosition = value;
			}
			
		}
		
		private PersonalServiceSynchronization[] services;
		private Coord currentPosition;
		
		/// <summary>
		/// Requires Services to be non-null. Example: a position P and two services A and B give
		/// "pos: P, [A], [B]".
		/// </summary>
		public override System.String ToString()
		{
			{
				StringBuilder out_Renamed = new StringBuilder();
				out_Renamed.Append("pos: " + currentPosition);
				for (int i = 0, imax = services.Length; i < imax; i++)
				{
					out_Renamed.Append(", [" + services[i] + "]");
				}
				return out_Renamed.ToString();
			}
		}
		
		public PersonalServicesDeliverySynchronization(Coord currentPosition, PersonalServiceSynchronization[] services)
		{
			this.services = services;
			this.currentPosition = currentPosition;
		}
		
		/// <summary>
		/// Leaves both fields null, so Services must be set or read in before ToString is called.
		/// </summary>
		public PersonalServicesDeliverySynchronization()
		{
		}
		
		public override void  deserialize(Serialisor s)
		{
			s.readPersonalServicesDeliverySynchronization(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		public override void  serialize(Serialisor s)
		{
			s.writePersonalServicesDeliverySynchronization(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		
		public override void v1SkipAware()
		{
		}
	}
}
