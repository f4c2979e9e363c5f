/*
 * Field subtype that carries only its key and no value.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.fields
{
    /// <summary>
    /// A field without any value.
    /// </summary>
    public class NullField : Field
    {
        public NullField()
        {
        }

        public NullField(short key) : base(key)
        {
        }

        public override sbyte FieldType
        {
            get { return FieldType_Fields.NULL; }
        }

        public override void deserialize(Serialisor s)
        {
            // Base state is handled before this type's part, and serialize keeps the same order,
            // so both sides stay aligned.
            base.deserialize(s);

            s.readNullField(this);
        }

        public override void serialize(Serialisor s)
        {
            base.serialize(s);

            s.writeNullField(this);
        }

        public override void v1SkipAware()
        {
        }

        public override System.String StringRepresentation
        {
            // Always null, so callers must cope with a null string.
            get { return null; }
        }

        /// <summary>
        /// Any two NullFields compare equal, because equality rests only on typeEquals.
        /// </summary>
        public override bool valueEquals(Field other)
        {
            return typeEquals(other);
        }

        public override void copyFrom(Field other)
        {
            // Nothing to do
        }

        /// <summary>
        /// Returns 0 for any other field, without inspecting it.
        /// </summary>
        public override int valueCompareTo(Field other)
        {
            return 0;
        }

        /// <summary>
        /// The clone keeps only the key, which is all a NullField holds.
        /// </summary>
        public override Field cloneField()
        {
            return new NullField(Key);
        }

        public override bool visit(FieldValueVisitor visitor)
        {
            return visitor.visitNull();
        }
    }
}
