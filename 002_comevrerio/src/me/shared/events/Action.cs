/*
 * Base for actions serialised through a PBSerialisor. Each subclass supplies its type code and its
 * read and write logic, while this class holds the icon code, label and source event that all
 * actions carry.
 */
using com.evrerio.me.shared.io;

namespace com.evrerio.me.shared.events
{
	public abstract class Action : PBSerialisable {

		/// <summary>
		/// Zero by default, so an action without a custom icon carries code 0.
		/// </summary>
		private sbyte customIcon = (sbyte)0;
		private UserEvent sourceEvent;
		private string customLabel;

		/*
		 *  abstract methods 
		 */
		public abstract sbyte ActionType {get;}
		public abstract void deserialize(PBSerialisor s);
		public abstract void serialize(PBSerialisor s);
		
		public abstract void v1SkipAware();


		/*
		 *  getters/setter
		 */
		public virtual sbyte CustomIcon {
			get { return customIcon; }
			set { customIcon = value; }
		}
	
		public virtual UserEvent SourceEvent {
			get { return sourceEvent; }
			set { sourceEvent = value; }
		}

		public virtual string CustomLabel {
			get { return customLabel; }
			set { customLabel = value; }
		}

		public override bool Equals(object obj)
		{
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
