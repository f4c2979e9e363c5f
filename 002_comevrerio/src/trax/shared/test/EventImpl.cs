/*
 * An event made of an arbitrary value and a string identifier, both read-only after construction.
 */
using System;
namespace com.evrerio.trax.shared.test
{
	public class EventImpl : com.evrerio.trax.shared.test.interfaces.Event
	{
		virtual public object Value
		{
			get
			{
				return value_Renamed;
			}
			
		}
		virtual public System.String Identifier
		{
			get
			{
				return identifier;
			}
			
		}
		protected internal System.Object value_Renamed;
		protected internal System.String identifier;
		public EventImpl(System.Object value_Renamed, System.String identifier)
		{
			this.value_Renamed = value_Renamed;
			this.identifier = identifier;
		}
		
		/// <summary>
		/// Uses an empty identifier when none is given.
		/// </summary>
		public EventImpl(System.Object value_Renamed):this(value_Renamed, "")
		{
		}
    }
}
