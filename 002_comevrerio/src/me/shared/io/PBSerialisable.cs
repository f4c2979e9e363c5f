namespace com.evrerio.me.shared.io
{
	/// <summary>
	/// Binary serialization shared between client and server.
	/// </summary>
	public interface PBSerialisable
	{

		void serialize(PBSerialisor s);

		void deserialize(PBSerialisor s);


		/// <summary>
		/// To be called instead of skipUnknownFields() if support for transparent repacking of
		/// new server protocol in applications using older client protocol versions
		/// is wanted.
		/// 
		/// Skip all fields which are no longer supported which are made up of a bitfield describing
		/// the types of the fields and then the following values themselves.
		/// </summary>
		void v1SkipAware();

	}

	/// <summary>
	/// Version 2 variant; its skipped fields carry no type bitfield.
	/// </summary>
	public interface PBSerialisableV2 : PBSerialisable
	{

		/// <summary>
		/// Skip all fields which are no longer supported - V2 av in V2 does not contain types!!!
		/// </summary>
		void v2SkipAware();
	}

}
