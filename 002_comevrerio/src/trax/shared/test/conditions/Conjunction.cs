/*
 * Logical AND condition: it starts from true and combines two values so the result is true only
 * when both are true.
 */
using com.evrerio.trax.shared.test.interfaces;
namespace com.evrerio.trax.shared.test.conditions
{
	public class Conjunction:JunctionBase, Condition
	{
		protected internal override bool InitialValue
		{
			get
			{
				return true;
			}
			
		}
		
		public override bool makeLogicConnection(bool first, bool second)
		{
			if (first)
			{
				return second;
			}
			else
			{
				return false;
			}
		}
	}
}
