using System;

namespace com.evrerio.trax.shared.io.logging
{
	/// <summary>
	/// Writes each message to the console as YEAR_MONTH_DAY-HOUR:MINUTE:SECOND.MSECONDS|MSG.
	/// </summary>
	public class CommandLineLogListener : LogListener
	{
		public virtual void  newLogMessage(String msg)
		{
			Console.WriteLine(DateTime.Now.ToString("yyyy_MM_dd-HH:mm:ss.fff") + "|" + msg);
		}
		
		public virtual void  newLogMessage(String msg, Exception t)
		{
			newLogMessage(msg + " " + t);
		}
	}
}
