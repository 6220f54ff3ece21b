namespace SolleVo.Data.Xls
{
    /// <summary>
    /// One column definition. The number format is worked out again whenever the type or the
    /// precision changes, so it always matches the latest pair.
    /// </summary>
    public class XlsField
    {
        private string msFieldName = "";
        private int miFieldLength = 0;
        private int miFieldPrecision = 0;
        /// <summary>
        /// This default holds only until the constructors set FieldType, which recomputes the
        /// format.
        /// </summary>
        private string msNumberFormat = "0";
        private XlsFieldType moFieldType = XlsFieldType.Character;


        /// <summary>
        /// Returns the name of the field
        /// </summary>
        public string FieldName
        {
            get { return msFieldName; }
            // Null is stored as an empty string, so later calls such as ToLower on FieldName never
            // meet a null.
            set { msFieldName = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// Returns the length of the field
        /// </summary>
        public int FieldLength
        {
            get { return miFieldLength; }
            set { miFieldLength = value; }
        }

        /// <summary>
        /// Returns the precision of the field
        /// </summary>
        public int FieldPrecision
        {
            get { return miFieldPrecision; }
            set
            {
                miFieldPrecision = value;
                // The format depends on both type and precision, so setting either one rebuilds
                // it.
                msNumberFormat = XlsFieldTypeExtensions.numberFormat(moFieldType, miFieldPrecision);
            }
        }

        /// <summary>
        /// Read-only. Set FieldType or FieldPrecision to change it.
        /// </summary>
        public string NumberFormat
        {
            get { return msNumberFormat; }
        }


        /// <summary>
        /// Returns the type of the field.
        /// </summary>
        public XlsFieldType FieldType
        {
            get { return moFieldType; }
            set {
                moFieldType = value;
                // Constructors set the type before the precision, and each setter uses the other
                // field's current value, so the last setter to run fixes the final format.
                msNumberFormat = XlsFieldTypeExtensions.numberFormat(moFieldType, miFieldPrecision);
            }
        }

        /// <summary>
        /// Initializes new instance of the XlsField class
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldType"></param>
        /// <param name="fieldLength"></param>
        public XlsField(string fieldName, XlsFieldType fieldType, int fieldLength)
        {
            this.FieldName = fieldName;
            this.FieldType = fieldType;
            // FieldLength has no effect on the format. It is used only when the writer sizes
            // columns.
            this.FieldLength = fieldLength;
        }

        /// <summary>
        /// Initializes new instance of the XlsField class
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldType"></param>
        /// <param name="fieldLength"></param>
        public XlsField(string fieldName, FieldType fieldType, int fieldLength)
        {
            this.FieldName = fieldName;
            this.FieldType = fieldType.toXlsFieldType();
            this.FieldLength = fieldLength;
        }

        /// <summary>
        /// Initializes new instance of the XlsField class
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldType"></param>
        /// <param name="fieldLength"></param>
        public XlsField(string fieldName, XlsFieldType fieldType, int fieldLength, int fieldPrecision)
        {
            this.FieldName = fieldName;
            this.FieldType = fieldType;
            this.FieldLength = fieldLength;
            this.FieldPrecision = fieldPrecision;
        }

        /// <summary>
        /// Initializes new instance of the XlsField class
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldType"></param>
        /// <param name="fieldLength"></param>
        public XlsField(string fieldName, FieldType fieldType, int fieldLength, int fieldPrecision)
        {
            this.FieldName = fieldName;
            this.FieldType = fieldType.toXlsFieldType();
            this.FieldLength = fieldLength;
            this.FieldPrecision = fieldPrecision;
        }
    }
}
