/*
 * Keeps one shared ISerialisorFactory, lazily creating a SerialisorFactory on first read unless
 * another was assigned through the write-only setter.
 */
using com.evrerio.trax.shared.saps;
namespace com.evrerio.trax.shared.io
{
	public class SerialisorFactoryFactory
	{
		static public ISerialisorFactory Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new SerialisorFactory();
				}
				return instance;
			}
			
		}
		static public ISerialisorFactory ISerialisorFactory
		{
			set
			{
				// Assigning null makes the next Instance read build a fresh SerialisorFactory.
				instance = value;
			}
			
		}
		private static ISerialisorFactory instance = null;
	}
}
