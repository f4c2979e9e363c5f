using System;

namespace com.evrerio.trax.shared.threadpool
{
	/// <summary>
	/// Runs tasks later or periodically.
	/// </summary>
	public interface ThreadScheduler
	{
	}
}
