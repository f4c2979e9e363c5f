using Condition = com.evrerio.trax.shared.test.interfaces.Condition;
using Event = com.evrerio.trax.shared.test.interfaces.Event;

namespace com.evrerio.trax.shared.test.conditions
{
	/// <summary>
	/// Base of the conditions that check the values of the events bearing their identifier.
	/// </summary>
	public abstract class ConditionLeafBase : ConditionBase, Condition
	{
		virtual public System.String Identifier
		{
			get
			{
				return identifier;
			}
		}
		
		/// <summary> The value expected.
		/// </summary>
		protected internal abstract object TestValue
		{
			get;
		}
		
		/// <summary> The value of the last event checked, or null.
		/// </summary>
		protected internal abstract object LastValue
		{
			get;
		}
		
		private System.String identifier;
		
		public ConditionLeafBase(System.String identifier)
		{
			this.identifier = identifier;
		}
		
		/// <returns> true if the event is meant for this condition, i.e. has its identifier
		/// </returns>
		public virtual bool checkEvent(Event e)
		{
			return e != null && identifier != null && identifier.Equals(e.Identifier);
		}
		
		public override System.String ToString()
		{
			return base.ToString() + " #" + identifier + ": should be [" + TestValue + "], last was [" + LastValue + "]";
		}
	}
}
