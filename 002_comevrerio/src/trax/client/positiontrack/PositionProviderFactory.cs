namespace com.evrerio.trax.client.positiontrack
{
	public interface PositionProviderFactory
	{
		/// <summary>
		/// create an instance of a general sensor used to create position updates. </summary>
		PositionProvider createInstance();
	}

}
