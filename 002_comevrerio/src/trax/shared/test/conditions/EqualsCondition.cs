/*
 * Test condition like ChannelTransactionCondition but for any value. After the base check it
 * compares the event value with the expected one using the expected object's Equals and records
 * the value. It then either marks itself satisfied or reports the mismatch.
 */
using Event = com.evrerio.trax.shared.test.interfaces.Event;

namespace com.evrerio.trax.shared.test.conditions
{
	public class EqualsCondition : ConditionLeafBase
	{
		protected internal override object TestValue
		{
			get
			{
				return testValue;
			}
		}
		protected internal override object LastValue
		{
			get
			{
				return lastValue;
			}
		}

		protected internal object testValue;
		protected internal object lastValue;

		public EqualsCondition(string identifier, object value_Renamed) : base(identifier)
		{
			testValue = value_Renamed;
		}

		public override bool checkEvent(Event e)
		{
			bool matches = base.checkEvent(e);
			lastValue = null;
			if (matches)
			{
				object value_Renamed = e.Value;
				// A null event value leaves lastValue null and returns false with no report line.
				if (value_Renamed != null)
				{
					lastValue = value_Renamed;
					// Needs a non-null expected value; once set, the satisfied flag is not cleared
					// by later calls.
					if (testValue.Equals(value_Renamed))
					{
						isSatisfied_Renamed_Field = true;
						return true;
					}
					else
					{
						ConditionWalker.addToReport(">>> condition #" + Identifier + " failed, should have been: [" + testValue + "] but was [" + value_Renamed + "].");
					}
				}
			}
			return false;
		}
	}
}
