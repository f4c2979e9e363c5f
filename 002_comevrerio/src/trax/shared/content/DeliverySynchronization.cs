/*
 * Base for delivery synchronizations, with a factory that creates an empty subclass from a type
 * byte so it can then be deserialized.
 */
using System;
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
	public abstract class DeliverySynchronization:Serialisable
	{
		public abstract sbyte DeliveryType
		{
			get;
			
		}
		
		public abstract void  deserialize(Serialisor param1);
		
		public abstract void  serialize(Serialisor param1);
		
		
		
		public abstract void  v1SkipAware();
		
		/// <summary>
		/// Type 0 gives general content, 1 gives channel and 2 gives personal services. Any other
		/// byte throws SystemException.
		/// </summary>
		public static DeliverySynchronization getCleanDeliverySynchronization(sbyte type)
		{
			switch (type)
			{
				
				case 0: 
					return new GeneralContentDeliverySynchronization();
				
				case 1: 
					return new ChannelDeliverySynchronization();
				
				case 2: 
					return new PersonalServicesDeliverySynchronization();
				
				
				default: 
					throw new System.SystemException("unknown delivery synchronization type: " + type);
				
			}
		}
	}
}
