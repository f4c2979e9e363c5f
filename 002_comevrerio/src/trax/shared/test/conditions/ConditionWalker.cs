namespace com.evrerio.trax.shared.test.conditions
{
	/// <summary>
	/// Collects the report lines the conditions write while they check events.
	/// </summary>
	public static class ConditionWalker
	{
		private static readonly System.Text.StringBuilder report = new System.Text.StringBuilder();
		
		public static void  addToReport(System.String line)
		{
			lock (report)
			{
				report.Append(line).Append('\n');
			}
		}
	}
}
