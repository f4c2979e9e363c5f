/*
 * Creates a new Serialisor bound to the given reader and writer on each call.
 */
using System.IO;

using com.evrerio.me.shared.events;
using com.evrerio.me.client_modules.shared.gui;

namespace com.evrerio.trax.shared.io
{
	public class SerialisorFactory : ISerialisorFactory
	{

		public virtual Serialisor createInstance(BinaryReader in_Renamed, BinaryWriter out_Renamed)
		{
			return new Serialisor(in_Renamed, out_Renamed);
		}
	}
}
