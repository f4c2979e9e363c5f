/*
 * Builds typed field objects from a short key and a value, after asking the shared
 * FieldConstantProvider whether the key is allowed for that field's type code. Each getter passes
 * its own fixed code (0 for strings, 1 for ints, up to 11 for short arrays) to doesKeyFitToType.
 * On a mismatch, an ArgumentException is thrown whose message lists the key's default, meta and
 * dashboard types as the provider reports them. Null fields skip the check, so any key yields one.
 */
namespace com.evrerio.trax.shared.fields
{
    using System;

    public class FieldFactory
    {
        /// <summary>
        /// Set once by the constructor; every key check and error lookup goes through it, so it
        /// must not be null.
        /// </summary>
        protected internal FieldConstantProvider constants;

        public FieldFactory(FieldConstantProvider constants)
        {
            this.constants = constants;
        }

        public virtual BooleanField getBooleanField(short key, bool value)
        {
            if (doesKeyFitToType(key, 9))
            {
                return new BooleanField(key, value);
            }
            return null;
        }

        public virtual ByteField getByteField(short key, sbyte value)
        {
            if (doesKeyFitToType(key, 5))
            {
                return new ByteField(key, value);
            }
            return null;
        }

        public virtual ByteArrayField getByteArrayField(short key, sbyte[] value)
        {
            if (doesKeyFitToType(key, 4))
            {
                return new ByteArrayField(key, value);
            }
            return null;
        }

        public virtual ShortArrayField getShortArrayField(short key, short[] value)
        {
            if (doesKeyFitToType(key, 11))
            {
                return new ShortArrayField(key, value);
            }
            return null;
        }

        /// <summary>
        /// The value is passed by ref only so it can be forwarded to the DateField constructor's
        /// ref parameter.
        /// </summary>
        public virtual DateField getDateField(short key, ref DateTime value)
        {
            if (doesKeyFitToType(key, 3))
            {
                return new DateField(key, ref value);
            }
            return null;
        }

        public virtual DoubleField getDoubleField(short key, double value)
        {
            if (doesKeyFitToType(key, 2))
            {
                return new DoubleField(key, value);
            }
            return null;
        }

        public virtual FloatField getFloatField(short key, float value)
        {
            if (doesKeyFitToType(key, 8))
            {
                return new FloatField(key, value);
            }
            return null;
        }

        public virtual IntField getIntField(short key, int value)
        {
            if (doesKeyFitToType(key, 1))
            {
                return new IntField(key, value);
            }
            return null;
        }
        public virtual LongField getLongField(short key, long value)
        {
            if (doesKeyFitToType(key, 7))
            {
                return new LongField(key, value);
            }
            return null;
        }

        /// <summary>
        /// There is no key check here, so a null field can be made for any key.
        /// </summary>
        public virtual NullField getNullField(short key)
        {
            return new NullField(key);
        }

        public virtual ShortField getShortField(short key, short value)
        {
            if (doesKeyFitToType(key, 6))
            {
                return new ShortField(key, value);
            }
            return null;
        }

        public virtual StringField getStringField(short key, string value)
        {
            if (doesKeyFitToType(key, 0))
            {
                return new StringField(key, value);
            }
            return null;
        }

        /// <summary>
        /// Returns true when the provider accepts the key; otherwise throwWrongKeyTypeError throws.
        /// False, and with it a null from the getters, comes back only if an override of that
        /// method returns normally.
        /// </summary>
        protected internal virtual bool doesKeyFitToType(short key, sbyte type)
        {
            if (this.constants.doesKeyFitToType(key, type))
            {
                return true;
            }
            throwWrongKeyTypeError(key, type);
            return false;
        }

        protected internal virtual void throwWrongKeyTypeError(short key, sbyte shouldBe)
        {
            // A -1 stays in the message for each lookup the provider rejects with
            // IndexOutOfRangeException; other exceptions from the provider propagate.
            short type = -1;
            short metaType = -1;
            short dashboardType = -1;
            // Each lookup has its own try, so one failed lookup does not stop the others from
            // being reported.
            try
            {
                type = this.constants.getType(key);
            }
            catch (System.IndexOutOfRangeException)
            {
            }
            try
            {
                metaType = this.constants.getMetaType(key);
            }
            catch (System.IndexOutOfRangeException)
            {
            }
            try
            {
                dashboardType = this.constants.getDashboardType(key);
            }
            catch (System.IndexOutOfRangeException)
            {
            }
            // For example, asking for an int field (code 1) with a key the provider types as 0,
            // whose meta and dashboard lookups throw, gives "Got type 1 ... 0 if (default) type,
            // -1 if metaType, or -1 if dashboardType".
            string errorMessage = "Wrong key type given. Got type " + shouldBe + " but should be one of these: " + type + " if (default) type, " + metaType + " if metaType, or " + dashboardType + " if dashboardType. (-1 means not possible)";
            throw new System.ArgumentException(errorMessage);
        }
    }
}
