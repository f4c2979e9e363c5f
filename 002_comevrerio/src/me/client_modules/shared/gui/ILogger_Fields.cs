using System;
namespace com.evrerio.me.client_modules.shared.gui
{
	/// <summary>
	/// Log levels passed to ILogger.log, in rising severity.
	/// </summary>
	public struct ILogger_Fields
	{
		public static readonly sbyte DEBUG = 0;
		public static readonly sbyte INFO = 1;
		public static readonly sbyte ERROR = 2;
	}
}
