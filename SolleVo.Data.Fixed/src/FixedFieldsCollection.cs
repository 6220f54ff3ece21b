namespace SolleVo.Data.Fixed
{
    using System.Collections.Generic;

    /// <summary>
    /// Main Fixed Class.FixedField
    /// </summary>
    public class FixedFieldsCollection : FieldsCollectionBase<FixedField>, IFieldsCollection
    {
        /// <summary>
        /// Total length of a record in bytes
        /// </summary>
        public int RecordLength;

        /// <summary>
        /// Initializes a new instance of <see cref="FixedFieldsCollection"/> class.
        /// </summary>
        public FixedFieldsCollection()
        { }
        /// <summary>
        /// Initializes a new instance of <see cref="FixedFieldsCollection"/> class.
        /// </summary>
        /// <param name="list">Fields to add to the collection</param>
        public FixedFieldsCollection(IList<FixedField> list) : base(list)
        { }

        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="fieldname">The key of the value to get or set.</param>
        /// <returns>value associate with the spectified key.</returns>
        public FixedField this[string fieldname]
        {
            get
            {
                // Returns null for an unknown name instead of throwing;
                // FixedReader.GetIndexMatches relies on this to raise its own exception.
                return ContainsField(fieldname) ? this[FieldIndexOf(fieldname)] : null;
            }
        }
        /// <summary>
        /// Updates the offsets of the fields in the header
        /// </summary>
        public override void ApplyFieldChanges()
        {
            // Offsets and RecordLength must be set before the base class applies its changes.
            RecalculateRecordLength();
            base.ApplyFieldChanges();
        }
        private void RecalculateRecordLength()
        {
            RecordLength = 0;
            // Offsets are assigned in collection order, each field starting where the previous
            // ended: lengths 10, 5, 8 give offsets 0, 10, 15 and RecordLength 23.
            foreach (var field in this)
            {
                field.FieldOffset = RecordLength;
                RecordLength += field.FieldLength;
            }
        }
    }
}
