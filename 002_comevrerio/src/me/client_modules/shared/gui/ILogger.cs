/*
 * Logging sink taking a level as sbyte and a message.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{
	public interface ILogger
	{
		void log(sbyte logLevel, String logMessage);
	}
}
