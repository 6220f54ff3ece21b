namespace SolleVo.Data.Fixed
{
    using System;

    /// <summary>
    /// Main Fixed Class.Header
    /// </summary>
    public class FixedHeader : HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>, IHeader
    {
        /// <summary>
        /// Contains record length
        /// </summary>
        public int RecordLength => Fields.RecordLength;

        /// <summary>
        /// If true, exceptions will be thrown for any parsing errors.
        /// </summary>
        public bool ThrowExceptions { get; set; }

        /// <summary>
        /// Class constructor
        /// </summary>
        public FixedHeader() : this(false) { }

        /// <summary>
        /// Reserved for future use
        /// </summary>
        public readonly string ErrMsg = "";
        /// <summary>
        /// Reserved for future use
        /// </summary>
        public readonly int ErrNo = 0;
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="throwExceptions">If true, exceptions will be thrown for any parsing errors.</param>
        public FixedHeader(bool throwExceptions)
        {
            StructureLocked = false;
            ThrowExceptions = throwExceptions;
        }

        /// <summary>
        /// Adds a new <see cref="FixedField"/> to this header's Fields collection
        /// </summary>
        public override void AddField(string name, FieldType fieldType, int length, int precision)
        {
            // The name is trimmed so lookups by name do not depend on surrounding spaces.
            name = name.Trim();
            // Precision above 15 is rejected before any field is built, so a failed call leaves
            // Fields unchanged.
            if (precision > 15)
            {
                throw new Exception("Decimal precision is too great.");
            }
            // A DummyFiller field is always stored as "EOR" with precision 0, and its length
            // becomes EorLength; the reader finds the filler by that type or name.
            if (fieldType == FieldType.DummyFiller)
            {
                EorLength = length;
                name = "EOR";
                precision = 0;
            }
            AddField(new FixedField(name, fieldType, length, precision));
        }
        /// <summary>
        /// Adds a <see cref="FixedField"/> to this header's Fields collection
        /// </summary>
        /// <param name="item"><see cref="IField"/></param>
        public override void AddField(IField item)
        {
            // The passed item is not stored; its values go through the overload above so trimming
            // and the filler rules apply.
            AddField(item.FieldName, item.FieldType, item.FieldLength, item.FieldPrecision);
        }
        /// <summary>
        /// Adds a new <see cref="FixedField"/> to this header's Fields collection
        /// </summary>
        /// <param name="item"><see cref="FixedField"/></param>
        public override void AddField(FixedField item)
        {
            // No field may be added once the structure is locked.
            if (StructureLocked)
            {
                throw new Exception("Header structure is locked, cannot add a new field.");
            }
            // The offset is the sum of the lengths already present, so fields lie in the order
            // added with no gaps.
            var size = 0;
            foreach (var field in Fields)
            {
                size = size + field.FieldLength;
            }
            // A copy is stored, so later changes to the caller's item do not reach the header.
            var f = new FixedField(item.FieldName, item.FieldType, item.FieldLength, item.FieldPrecision)
            {
                FieldOffset = size
            };
            Fields.Add(f);
        }

        /// <summary>
        /// Returns a new record.
        /// </summary>
        /// <returns><see cref="FixedRecord"/></returns>
        public override FixedRecord NewRecord()
        {
            return new FixedRecord(this);
        }

    }
}
