using System;

namespace com.evrerio.trax.shared.threadpool
{
	/// <summary>
	/// A ThreadExecutor that can name the thread or set its priority.
	/// </summary>
	public interface NamedThreadExecutor
	{
	}
}
