namespace SolleVo.Data.Fixed
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Main Fixed Class.FixedField
    /// </summary>
    public class FixedField : IField
    {
        /// <summary>
        /// Gets or sets the field name
        /// </summary>
        public string FieldName { get; set; } = "";
        /// <summary>
        /// Gets or sets the field type dervived from the <see cref="FieldType"/> enum
        /// </summary>
        public FieldType FieldType { get; set; }
        /// <summary>
        /// Gets or sets the field offset
        /// </summary>
        public int FieldOffset { get; set; }
        /// <summary>
        /// Gets or sets the field length
        /// </summary>
        public int FieldLength { get; set; }
        /// <summary>
        /// Gets or sets the field precision
        /// </summary>
        public int FieldPrecision { get; set; }
        /// <summary>
        /// Gets the character that indicates the type of field
        /// </summary>
        public char FieldTypeChar => FieldType.ToChar();
        /// <summary>
        /// Built only for fields that are neither whole-number Number nor Integer64; stays null
        /// until InitializeIndex runs, so AddToIndex(string) before that throws.
        /// </summary>
        internal Dictionary<string, List<int>> KeyStringIndex; // index for string and number fields
        /// <summary>
        /// Built only for Number fields with precision 0 and for Integer64 fields; the two indexes
        /// are never both created by InitializeIndex.
        /// </summary>
        internal Dictionary<long, List<int>> KeyLongIndex; // index for int64 and whole number fields
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="fieldName">Field Name</param>
        /// <param name="fieldType">Field Type <see cref="FieldType"/></param>
        /// <param name="fieldLength">Total length of the field in bytes</param>
        /// <param name="fieldPrecision">Decimal precision of the field</param>
        public FixedField(string fieldName, FieldType fieldType, int fieldLength, int fieldPrecision)
        {
            FieldName = fieldName;
            FieldType = fieldType;
            FieldLength = fieldLength;
            FieldPrecision = fieldPrecision;
        }

        /// <summary>
        /// Must run before any AddToIndex call; calling it again replaces the index with an empty
        /// one, so a rebuilt index holds no stale positions.
        /// </summary>
        internal void InitializeIndex(bool caseSensitive = true)
        {
            // This type test must match the one in GetIndexMatches and the branches in
            // FixedReader.CreateIndex, or lookups go to a null dictionary.
            if ((FieldType == FieldType.Number && FieldPrecision == 0) || FieldType == FieldType.Integer64)
            {
                KeyLongIndex = new Dictionary<long, List<int>>();
                return;
            }
            // Case-insensitive mode folds keys such as "abc" and "ABC" into one entry whose list
            // holds the positions of both.
            KeyStringIndex = caseSensitive ?
                             new Dictionary<string, List<int>>(StringComparer.InvariantCulture)
                             : new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);
        }


        internal void AddToIndex(string key, int recordPosition)
        {

            try
            {
                // The existence check keeps Add from throwing on a repeated key; the catch below
                // only swallows an ArgumentException, such as one from a null key.
                if (!KeyStringIndex.ContainsKey(key))
                {
                    KeyStringIndex.Add(key, new List<int> { recordPosition });
                }
                else
                {
                    // we need a list here to accommodate duplicates
                    KeyStringIndex[key].Add(recordPosition);
                }
            }
            catch (ArgumentException)
            {
                // throw away duplicates
            }
        }

        /// <summary>
        /// Same rule as the string overload, for the long index: each key maps to every record
        /// position holding it, in read order.
        /// </summary>
        internal void AddToIndex(long key, int recordPosition)
        {
            try
            {
                if (!KeyLongIndex.ContainsKey(key))
                {
                    KeyLongIndex.Add(key, new List<int> { recordPosition });
                }
                else
                {
                    // we need a list here to accommodate duplicates
                    KeyLongIndex[key].Add(recordPosition);
                }
            }
            catch (ArgumentException)
            {
                // throw away duplicates
            }
        }
        /// <summary>
        /// returns matches for the lookup value
        /// </summary>
        /// <param name="value">Value to look up in the index</param>
        /// <returns>Positions of the matching records</returns>
        internal List<int> GetIndexMatches(object value)
        {

            // The value is converted to the index's key type, so 42, "42" and 42.0 all find key 42
            // here; a value that cannot convert throws from Convert.
            if ((FieldType == FieldType.Number && FieldPrecision == 0) || FieldType == FieldType.Integer64)
            {
                if (KeyLongIndex.TryGetValue(Convert.ToInt64(value), out var posListLong))
                {
                    return posListLong;
                }
            }
            else
            {
                // Convert.ToString gives "" for null, so a null lookup matches records whose
                // string value is "".
                if (KeyStringIndex.TryGetValue(Convert.ToString(value), out var posListString))
                {
                    return posListString;
                }
            }

            // A miss returns a new empty list rather than null, so callers can enumerate without a
            // check.
            return new List<int>();
        }
    }
}
