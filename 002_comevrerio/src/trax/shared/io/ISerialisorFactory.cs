using System.IO;

namespace com.evrerio.trax.shared.io
{
	/// <summary>
	/// Makes the Serialisor (or a subclass) for a pair of streams.
	/// </summary>
	public interface ISerialisorFactory
	{
		Serialisor createInstance(BinaryReader in_Renamed, BinaryWriter out_Renamed);
	}
}
