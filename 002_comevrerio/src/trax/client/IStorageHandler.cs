/*
 * Byte-array storage by string key; store reports success as a Boolean.
 */
using System;

namespace com.evrerio.trax.client
{
	public interface IStorageHandler
	{

		Boolean store(String key, sbyte[] data);

		sbyte[] read(String key);

		void reset();
	}
}
