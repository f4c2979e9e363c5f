/*
 * Lazily creates one shared factory whose calls wrap a reader and writer pair in a new
 * ApiSerialisor, behind the general serialisor factory interface.
 */
using System.IO;

namespace com.evrerio.trax.shared.api.io
{
	public class ApiSerialisorFactory : com.evrerio.trax.shared.io.ISerialisorFactory
	{
		private static ApiSerialisorFactory instance;
		public static ApiSerialisorFactory Instance
		{
			get
			{
				// The first read creates the factory, and later reads return that same object.
				if(instance == null)
				{
					instance = new ApiSerialisorFactory();
				}
				return instance;
			}
		}

		/// <summary>
		/// Each call builds a fresh serialisor over the streams it is given.
		/// </summary>
		public virtual com.evrerio.trax.shared.io.Serialisor createInstance(BinaryReader in_Renamed, BinaryWriter out_Renamed)
		{
			return new ApiSerialisor(in_Renamed, out_Renamed);
		}

	}
}
