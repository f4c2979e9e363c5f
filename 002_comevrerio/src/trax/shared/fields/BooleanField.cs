/*
 * Holds one bool under a field key and reads and writes it through a Serialisor, with the base
 * field data coming first. It compares, copies and clones the bool as a value, and false orders
 * before true.
 */
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields {
	/// Field holding a Boolean value.
	public class BooleanField : Field {

		virtual public bool Value
		{
			get
			{
				return value;
			}
			
			set
			{
				this.value = value;
			}
			
		}
		public override sbyte FieldType
		{
			get
			{
				return FieldType_Fields.BOOLEAN;
			}
			
		}
		public override string StringRepresentation
		{
			get
			{
				if (!value)
				{
					return "false";
				}
				return "true";
			}
			
		}
		private bool value;

        public BooleanField()
        {
        }

        public BooleanField(short key, bool value) :
			base(key)
		{
			this.value = value;

        }

        /// <summary>
        /// The base part is read before the value, in the same order serialize writes them;
        /// changing the order on one side only would misalign the stream.
        /// </summary>
        public override void deserialize(Serialisor s)
        {
            base.deserialize(s);
            s.readBooleanField(this);
        }

        public override void serialize(com.evrerio.trax.shared.io.Serialisor s)
        {
            base.serialize(s);
            s.writeBooleanField(this);
        }

        public override void v1SkipAware()
        {
            //nothing to do for Boolean
        }

		public override bool valueEquals(Field other)
		{
			// Because && short-circuits, the cast runs only after typeEquals has returned true.
			return typeEquals(other) && ((BooleanField) other).value == value;
		}
		
		/// <summary>
		/// The cast throws InvalidCastException for any Field that is not a BooleanField. Only the
		/// value is copied; the key stays unchanged.
		/// </summary>
		public override void  copyFrom(Field other)
		{
			value = ((BooleanField) other).value;
		}
		
		/// <summary>
		/// Returns 0 when both are equal, -1 when this is false and other is true, and 1 when this
		/// is true and other is false.
		/// </summary>
		public override int valueCompareTo(Field other)
		{
			bool otherBool = ((BooleanField) other).value;
			if (value == otherBool)
			{
				return 0;
			}
			if (!value)
			{
				return - 1;
			}
			return 1;
		}
		
		public override Field cloneField()
		{
			return new BooleanField(Key, value);
		}
		
		public override bool visit(FieldValueVisitor visitor)
		{
			return visitor.visitBoolean(Value);
		}
	}
}
