using System;

namespace com.evrerio.trax.shared.io.logging
{
	/// <summary>
	/// Receives the messages TraXLog lets through.
	/// </summary>
	public interface LogListener
	{
		void  newLogMessage(String msg);
		
		void  newLogMessage(String msg, Exception t);
	}
}
