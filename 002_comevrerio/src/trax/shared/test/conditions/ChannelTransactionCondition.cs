/*
 * Test condition that matches when an event's value is a ChannelTransaction equal to the expected
 * one. checkEvent first applies the base check and records the value it sees in lastValue. It then
 * marks the condition satisfied on a match, or adds a failure line to the ConditionWalker report
 * on a mismatch.
 */
using ChannelTransaction = com.evrerio.trax.shared.content.ChannelTransaction;
using Event = com.evrerio.trax.shared.test.interfaces.Event;

namespace com.evrerio.trax.shared.test.conditions
{
	public class ChannelTransactionCondition : ConditionLeafBase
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

		protected internal ChannelTransaction testValue;
		private ChannelTransaction lastValue;

		public ChannelTransactionCondition(string identifier, ChannelTransaction value_Renamed) : base(identifier)
		{
			testValue = value_Renamed;
		}

		public override bool checkEvent(Event e)
		{
			bool matches = base.checkEvent(e);
			// Cleared on every call, so after a non-matching event, or a value of another type,
			// LastValue is null.
			lastValue = null;
			if (matches)
			{
				// Values of any other type fail silently, with no report line.
				if (e.Value != null && e.Value is ChannelTransaction)
				{
					ChannelTransaction value_Renamed = (ChannelTransaction) e.Value;
					lastValue = value_Renamed;
					// Needs a non-null expected value. A match sets the satisfied flag, which this
					// method never clears again.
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
