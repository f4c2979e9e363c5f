/*
 * Holds a satisfied flag, false by default, which subclasses set. ToString reports SUCCEEDED or
 * FAILED through Satisfied, so it follows any override of Satisfied.
 */
namespace com.evrerio.trax.shared.test
{
	
	using com.evrerio.trax.shared.test.interfaces;
	
	public class ConditionBase
	{
		virtual public bool Satisfied
		{
			get
			{
				return isSatisfied_Renamed_Field;
			}
			
		}
		protected internal bool isSatisfied_Renamed_Field = false;
		
		public override System.String ToString()
		{
			if (Satisfied)
				return "SUCCEEDED";
			return "FAILED";
		}
	}
}
