using System;
using System.Collections.Generic;

namespace SolleVo.Presort.Utility
{
    /// <summary>
    /// A dictionary that returns the default value if requested key isn't there.
    /// </summary>
    /// <typeparam name="TKey">Type of key</typeparam>
    /// <typeparam name="TValue">Type of value</typeparam>
    [Serializable]
    public class DefaultDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// The value returned when the indexer is used and the requested key doesn't exist in this dictionary.
        /// </summary>
        public TValue DefaultValue { get; set; }

        /// <summary>
        /// Returned value's treatment when DefaultValue is a reference type.
        /// Used only when TValue is a reference type (a class or interface).
        /// </summary>
        public enum DefaultValueReferenceMode
        {
            ReturnReferenceToDefault, // default
            ReturnNewDefaultObject // use this very carefully because there is no way to specify constructor or initializer.
        }
        public DefaultValueReferenceMode ReferenceTypeAction { get; set; }

        /// <summary>
        /// Without a default value, missing keys yield default(TValue), which is null for reference
        /// types and zero for numeric types.
        /// </summary>
        public DefaultDictionary()
            : base()
        { }
        public DefaultDictionary(TValue defaultValue)
            : base()
        {
            DefaultValue = defaultValue;
        }
        public DefaultDictionary(TValue defaultValue, DefaultValueReferenceMode referenceTypeAction)
            : base()
        {
            DefaultValue = defaultValue;
            ReferenceTypeAction = referenceTypeAction;
        }

        /// <summary>
        /// Returns the value for a key, or the default if the key doesn't exist.
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>The value, or the default if the key doesn't exist.</returns>
        public new TValue this[TKey key]
        {
            // Only lookups through this type's indexer get the fallback. A reference typed as
            // Dictionary uses the base indexer and still throws. A missing key is never added by a
            // read, so ContainsKey and Count are unchanged.
            get
            {
                try
                {
                    return base[key];
                }
                catch (KeyNotFoundException)
                {
                    // first determine if the default given was null, which is equivalent to not
                    // given a default at all; then fall back on the declared type.
                    var defaultType = (DefaultValue == null ? typeof(TValue) : DefaultValue.GetType());
                    // Value types are returned as a copy, so ReferenceTypeAction does not apply to
                    // them.
                    if (defaultType.IsValueType)
                    {
                        // DefaultValue is a value type, such as int, DateTime, decimal, etc. Nothing to do here.
                    }
                    else
                    {
                        // DefaultValue is a reference (class or interface) such as a string, byte[], or myClass.
                        // There's treatment options available.
                        switch (ReferenceTypeAction)
                        {
                            case DefaultValueReferenceMode.ReturnReferenceToDefault:
                                // this is the default
                                return DefaultValue;

                            // The new object is built from the runtime type of DefaultValue, or
                            // from TValue when DefaultValue is null. Its fields are left as that
                            // constructor sets them and are not copied from DefaultValue.
                            case DefaultValueReferenceMode.ReturnNewDefaultObject:
                                // Limitation: Classes must have a default (argumentless) constructor
                                var ctorDefault = defaultType.GetConstructor(Type.EmptyTypes);
                                // This is reported as KeyNotFoundException, so callers catching
                                // the base indexer's exception still see the same type.
                                if (ctorDefault == null)
                                    throw new KeyNotFoundException("No default constructor exists for type " + defaultType.FullName);

                                try
                                {
                                    return (TValue)(ctorDefault.Invoke(new object[] { }));
                                }
                                catch (Exception ex)
                                {
                                    // Any constructor failure is wrapped in KeyNotFoundException,
                                    // with the original kept as the inner exception.
                                    throw new KeyNotFoundException("Failed to construct a new " + defaultType.FullName, ex );
                                }
                        }
                    }
                    // This is reached for value types and for any ReferenceTypeAction value
                    // outside the two named cases.
                    return DefaultValue;
                }
            }
            set { base[key] = value; }
        }

    }
}
