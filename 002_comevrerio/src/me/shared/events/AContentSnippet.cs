/*
 * Base for content snippets that are written and read through a PBSerialisor, report a type code,
 * and are copied by each subclass through Clone.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public abstract class AContentSnippet : PBSerialisable, System.ICloneable {

		/*
		 *  abstract methods
		 */
		public abstract sbyte ContentSnippetType { get; }
		public abstract void deserialize(PBSerialisor s);		
		public abstract void serialize(PBSerialisor s);
		
		public abstract void v1SkipAware();
		

		/*
		 *  copy constructor
		 */
		public abstract object Clone();
		
	}
}
