namespace com.evrerio.trax.shared.saps
{
	/// <summary>
	/// An object aimed at one target (user id).
	/// </summary>
	public interface SingleTarget
	{
		System.String getMT();
		
		void  setMT(System.String mt);
	}
}
