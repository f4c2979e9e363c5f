namespace com.evrerio.trax.client.content
{
	/// <summary>
	/// What the content delivery client may ask of the content delivery manager.
	/// </summary>
	public interface IContentDeliveryManager
	{
		/// <summary>
		/// Lets personal services count as synched from the cache while no position is known.
		/// </summary>
		bool SynchFromCacheIfNoPosition
		{
			set;
		}

		/// <summary>
		/// scales runs parallel to the ids. Returns the ids that were not required before.
		/// </summary>
		long[] setRequiredPersonalServices(long[] requiredPersonalserviceIDs, sbyte[] scales);
	}
}
