using System;

namespace com.evrerio.trax.shared.io
{
	/// <summary>
	/// An object that writes itself to and reads itself from a Serialisor.
	/// </summary>
	public interface Serialisable
	{
		void  serialize(Serialisor s);
		
		void  deserialize(Serialisor s);
		
		/// <summary>
		/// Marks that the class skips the bytes a newer version appends.
		/// </summary>
		void  v1SkipAware();
	}
}
