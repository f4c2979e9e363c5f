/*
 * Client core exposing its single CPU thread, a shutdown flag and the platform handler; UserIds
 * supplies the own user ID.
 */
using System;

namespace com.evrerio.trax.client
{
	using SingleCPUThread = com.evrerio.trax.shared.threadpool.SingleCPUThread;

	public interface ITraXClient
	{
		SingleCPUThread SingleCPUThread{get;}

	bool Shutdown{get;}


		IPlatformHandler getPlatformHandler();

	}


	public interface UserIds
	{
		String OwnId{get;}
	}

}
