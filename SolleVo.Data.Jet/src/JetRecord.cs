using System;
using System.Runtime.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace SolleVo.Data.Jet
{
    /// <summary>
    /// A record defines the values for each field (column) in a dataset (table).
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(DBNull))]
    public class JetRecord
    {
        /// <summary>
        /// Collection of all field definitions for the current datasource (table)
        /// </summary>
        [DataMember]
        private JetFieldsCollection mFields;

        /// <summary>
        /// Array containing the values of the current record
        /// </summary>
        [DataMember]
        internal object[] mCell;

        /// <summary>
        /// Number of fields in current datasource
        /// </summary>
        [DataMember]
        private int miColumnCount;

        /// <summary>
        /// Controls whether or not the value set in each field conforms to the datatype (default false)
        /// </summary>
        [DataMember]
        private bool mbEnforceFieldType;

        /// <summary>
        /// Number of fields in the current datasource (table)
        /// </summary>
        public int ColumnCount { get { return miColumnCount; } }

        /// <summary>
        /// Determines if the data typing is enforced on value assignment
        /// </summary>
        public bool EnforceFieldType
        {
            get { return mbEnforceFieldType; }
            set { mbEnforceFieldType = value; }
        }

        /// <summary>
        /// By default, all source provider datetime values are stored as UTC date/times by Jet,
        /// but may be specified with any other valid DateTimeStringFormat.
        /// The return value of any datetime value when read from this object, is dependent on
        /// the source provider as to whether or not a value of DateTime.Min is returned asis, as an
        /// empty string, or some other value. This is explained in more detail in the 
        /// <see cref="SolleVo.Data.Jet.JetRecord.DateTimeValue(int)">DateTimeValue()</see> 
        /// and 
        /// <see cref="SolleVo.Data.Jet.JetRecord.DateValue(int)">DateValue()</see>
        /// function notes, and only applies to the <see cref="SolleVo.Data.Jet.JetDataReader">JetDataReader</see>.
        /// </summary>
        [DataMember]
        private DateTimeStringFormat miDateTimeFormat = DateTimeStringFormat.UTCAsLocalTimeISO;
        public DateTimeStringFormat DateTimeFormat
        {
            get { return miDateTimeFormat; }
            set { miDateTimeFormat = value; }
        }
        private DateTime dtNull = new DateTime(1800, 1, 1);

        /// <summary>
        /// Constructor. Creates an empty object[] array containing the record data
        /// </summary>
        /// <param name="Header">Header object containing the field definitions for this record</param>
        /// <param name="Initialize">Indicate whether you wish to set the default
        /// initial record value (true) or leave the fields empty (false, the default.)</param>
        public JetRecord(JetHeader Header, bool Initialize = false)
        {
            // The record shares the header's field collection, and the column count is fixed at
            // construction. Every index check in this class compares against miColumnCount.
            mFields = Header.Fields;
            miColumnCount = mFields.Count;
            // 255 matches JetLimits.MaxFieldsPerRecord. The check runs before allocation, so no
            // record is built for a wider header.
            if (miColumnCount > (int)JetLimits.MaxFieldsPerRecord) throw new JetMaxFieldsException();
            mCell = new object[miColumnCount];
            if (Initialize)
            {
                for (int i = 0; i < mFields.Count; i++)
                {
                    mCell[i] = mFields[i].FieldType.NullVal();
                }
            }
        }

        /// <summary>
        /// Constructor. Creates an array of parameters loaded with the initial values. Any
        /// parameters not initialized will contain a null value or if the Header parameter overrun
        /// occurs, a <see cref="SolleVo.Data.Jet.JetHeaderException"></see> exception will occur.
        /// </summary>
        /// <param name="Header">Header object containing the field definitions for this record</param>
        /// <param name="Cells">An object array containing the initial field values for this record</param>
        public JetRecord(JetHeader Header, object[] Cells)
        {
            mFields = Header.Fields;

            // This runs before any assignment to the flag, so it sees the flag's initial value.
            // EnforceFieldType can only be switched on after construction.
            if (mbEnforceFieldType)
                for (int i = 0; i < Cells.Length && i < mFields.Count; i++)
                    if (!mFields[i].FieldType.isTypeFor(Cells[i]))
                        throw new JetTypeException("Type mismatch error.");

            // This check must come before CopyTo. Passing more cells than there are fields throws
            // here instead of overrunning the new array.
            if (mFields.Count < Cells.Length) throw new JetHeaderException();
            miColumnCount = mFields.Count;
            // This applies the same 255-column ceiling as the other constructor.
            if (miColumnCount > (int)JetLimits.MaxFieldsPerRecord) throw new JetMaxFieldsException();

            mCell = new object[miColumnCount];
            // Cells fills positions from 0 upward. A shorter array leaves the trailing positions
            // for the loop below.
            Cells.CopyTo(mCell, 0);

            // Fields with no supplied value take the null value of their own type. For example, 3
            // cells for 5 fields fills positions 3 and 4.
            for(int i=Cells.Length; i<mFields.Count; i++)
            {
                mCell[i] = mFields[i].FieldType.NullVal();
            }
        }

        /// <summary>
        /// Sets the value for a field by the field's name
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <param name="value">Value to store in the field</param>
        public void SetValue(string fieldname, object value)
        {
            // A negative index from the collection means the name was not found. Every name-based
            // overload maps that to JetFieldNotFoundException before delegating.
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            SetValue(fieldIndex, value);
        }

        /// <summary>
        /// Sets the value for a field by the field's order
        /// </summary>
        /// <param name="fieldIndex">Index (or order) of field</param>
        /// <param name="value">Value to store in the field</param>
        public void SetValue(int fieldIndex, object value)
        {
            // The valid range is 0 to ColumnCount - 1. An index outside it is reported as
            // JetMaxFieldsException, not as an array exception.
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");

            // Type checking happens only when EnforceFieldType is set. Otherwise any object,
            // including null, is stored as given.
            if (mbEnforceFieldType)
                if (!mFields[fieldIndex].FieldType.isTypeFor(value))
                    throw new JetTypeException("Type mismatch error.");

            mCell[fieldIndex] = value;
        }

        /// <summary>
        /// Returns the capability to obtain the value of a field using the name of the field
        /// when it is not known whether the field actually contains data. This allows you to use
        /// the JetRecord as though it was untyped (passed "as" a generic object) since the property
        /// value is passed as an object you can test against
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns>The value in the field</returns>
        public object GetValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return GetValue(fieldIndex);
        }

        /// <summary>
        /// Returns the capability to obtain the value of a field using the ordinal (fieldIndex) of the field within the record
        /// when it is not known whether the field actually contains data. This allows you to use
        /// the JetRecord as though it was untyped (passed "as" a generic object) since the property
        /// value is passed as an object you can test against
        /// </summary>
        /// <param name="fieldIndex">Sequence of field within the dataset.</param>
        /// <returns>The value in the field</returns>
        public object GetValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // If the cell array is shorter than the field list, a position still inside the field
            // list reads as that field type's null value.
            if (fieldIndex >= mCell.Length && fieldIndex < mFields.Count) return mFields[fieldIndex].FieldType.NullVal();
            if (fieldIndex >= mCell.Length) throw new JetFieldNotFoundException("Field not found");
            
            // With enforcement on, a stored value of the wrong type is reported on read as well as
            // on write.
            if (mbEnforceFieldType)
                if (!mFields[fieldIndex].FieldType.isTypeFor(mCell[fieldIndex]))
                    throw new JetTypeException("Type mismatch error.");

            return mCell[fieldIndex];
        }

        /// <summary>
        /// Returns the JetFieldType of the field
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns></returns>
        public JetFieldType JetType(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return JetType(fieldIndex);
        }

        /// <summary>
        /// Returns the JetFieldType of the field
        /// </summary>
        /// <param name="fieldIndex">Index (order) of field</param>
        /// <returns>JetFieldType</returns>
        public JetFieldType JetType(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            return mFields[fieldIndex].FieldType;
        }

        /// <summary>
        /// Determines whether or not the field is DBNull (null)
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns></returns>
        public bool IsDBNull(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return IsDBNull(fieldIndex);
        }

        /// <summary>
        /// Determines whether or not the field is DBNull (null)
        /// </summary>
        /// <param name="fieldIndex">Index (order) of field</param>
        /// <returns></returns>
        public bool IsDBNull(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // Only DBNull counts here. A cell holding a plain null returns false.
            return (Convert.DBNull.Equals(mCell[fieldIndex]));
        }

        /// <summary>
        /// Determines whether or not the field is Null or empty
        /// </summary>
        /// <param name="fieldname">Name of the field</param>
        /// <returns></returns>
        public bool IsNullOrWhitespace(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return IsNullOrWhitespace(fieldIndex);
        }

        /// <summary>
        /// <para>Determines whether or not the field is Null or empty. Null values</para>
        /// <para>include:- null, DBNull or a datetime value [fieldname] &lt;= dtNulldate</para>
        /// <para>This function examines the specified field first checking the JetFieldType,</para>
        /// <para>depending on the JetFieldType, it will conduct an IsNullOrWhiteSpace test</para>
        /// <para>or a date range test.</para>
        /// </summary>
        /// <param name="fieldIndex">Field index (order)</param>
        /// <returns></returns>
        public bool IsNullOrWhitespace(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // DBNull is tested before the type switch, so it counts as empty for every field type.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return true;

            switch (mFields[fieldIndex].FieldType)
            {
                case JetFieldType.Character:
                case JetFieldType.Blob:
                    // For character and memo fields, null, an empty string and whitespace are all
                    // treated as empty.
                    if (mCell[fieldIndex] == null) return true;
                    return (string.IsNullOrWhiteSpace(mCell[fieldIndex].ToString()));
                case JetFieldType.DateTime:
                    try
                    {
                        // Dates at or before the dtNull cutoff count as empty. Unboxing a null or
                        // non-DateTime cell throws, and the catch then reports the field as empty.
                        return ((DateTime)mCell[fieldIndex] <= dtNull);
                    }
                    catch
                    {
                        return true;
                    }
            }
            // Numeric, integer, boolean, GUID and other types are never empty here unless they
            // hold DBNull.
            return false;
        }

        /// <summary>
        /// <para>Determines whether or not the field is Null or empty. Null or empty means:-</para>
        /// <para>
        /// null</para>
        /// <para>
        /// DBNull</para>
        /// <para>
        /// empty string</para>
        /// <para>
        /// datetime [fieldname] &lt;= dtNulldate</para>
        /// <para>
        /// boolean false</para>
        /// <para>
        /// This function examines the specified field first checking the JetFieldType,</para>
        /// <para>
        /// depending on the JetFieldType, it will conduct an IsNullOrWhiteSpace test,</para>
        /// <para>
        /// a date range test, a boolean test or a special case to detect if boolean false</para>
        /// <para>
        /// should be interpreted as null/empty as well.</para>
        /// </summary>
        /// <param name="fieldIndex">Field index (order)</param>
        /// <param name="falseAsEmpty">
        /// <para>Boolean false is interpreted as empty/null</para>
        /// <para>
        /// <see langword="True"/>
        /// : boolean false is empty/null</para>
        /// <para>
        /// <see langword="False"/> : boolean false is not empty/null</para>
        /// </param>
        /// <returns></returns>
        public bool IsNullOrWhitespace(int fieldIndex, bool falseAsEmpty)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // This is the same DBNull-first rule as the single-argument overload.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return true;

            switch (mFields[fieldIndex].FieldType)
            {
                case JetFieldType.Character:
                case JetFieldType.Blob:
                    if (mCell[fieldIndex] == null) return true;
                    return (string.IsNullOrWhiteSpace(mCell[fieldIndex].ToString()));
                case JetFieldType.Boolean:
                    try
                    {
                        // A null or non-bool cell fails the unboxing and is reported as empty
                        // whatever falseAsEmpty is.
                        bool bVal = (bool)mCell[fieldIndex];
                        // With falseAsEmpty, a false value counts as empty and true does not.
                        // Without it, booleans are never empty.
                        if (falseAsEmpty)
                            return (!bVal);
                        else
                            return false;
                    }
                    catch
                    {
                        return true;
                    }
                case JetFieldType.DateTime:
                    try
                    {
                        return ((DateTime)mCell[fieldIndex] <= dtNull);
                    }
                    catch
                    {
                        return true;
                    }
            }
            // Types with no case in the switch report not empty.
            return false;
        }

        /// <summary>
        /// Gets a string containing the value for the named fieldname. Raises
        /// a <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of the field to get the string value from.</param>
        /// <returns>The value of the requested field as a System.String object</returns>
        public string StringValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return StringValue(fieldIndex);
        }

        /// <summary>
        /// Gets a string containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Character"></see>.  
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a System.String object</returns>
        public string StringValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // Only Character fields are accepted. Memo fields must go through BLOBValue, even
            // though both return strings.
            if (mFields[fieldIndex].FieldType != JetFieldType.Character) throw new JetTypeException("Type mismatch error.");
            // Null and DBNull both map to the Character null value, so callers never receive a
            // null reference from this path.
            if (mCell[fieldIndex] == null || Convert.DBNull.Equals(mCell[fieldIndex])) return (string)JetFieldType.Character.NullVal();
            return mCell[fieldIndex].ToString();
        }

        /// <summary>
        /// Gets a decimal number containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of field (column) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a decimal</returns>
        public decimal DecimalValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return DecimalValue(fieldIndex);
        }

        /// <summary>
        /// Gets a decimal number containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Numeric"></see>.
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a decimal</returns>
        public decimal DecimalValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Numeric) throw new JetTypeException("Type mismatch error.");
            // Only DBNull is replaced by the type's null value.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (decimal)JetFieldType.Numeric.NullVal();

            try
            {
                // Unboxing does not convert, so the cell must hold exactly a decimal. A boxed
                // double or int throws InvalidCastException.
                return (decimal)mCell[fieldIndex];
            }
            catch (OverflowException oex)
            {
                throw oex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a boolean containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of field (column) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a boolean</returns>
        public bool BooleanValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return BooleanValue(fieldIndex);
        }

        /// <summary>
        /// Gets a boolean containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Boolean"></see>.
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a boolean</returns>
        public bool BooleanValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Boolean) throw new JetTypeException("Type mismatch error.");
            // DBNull yields the Boolean type's null value instead of throwing.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (bool)JetFieldType.Boolean.NullVal();

            try
            {
                // The cell must hold exactly a bool. A boxed int 0 or 1 is not accepted.
                return (bool)mCell[fieldIndex];
            }
            catch (FormatException)
            {
                throw new BooleanFormatException();
            }
            catch (OverflowException oex)
            {
                throw oex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a integer containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of field (column) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a Int32</returns>
        public int IntegerValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return IntegerValue(fieldIndex);
        }

        /// <summary>
        /// Gets a integer containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Integer"></see>.
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a Int32</returns>
        public int IntegerValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Integer) throw new JetTypeException("Type mismatch error.");
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (int)JetFieldType.Integer.NullVal();
            
            try
            {
                // The cell must hold exactly an Int32. A boxed short or long fails the unboxing.
                return (int)mCell[fieldIndex];
            }
            catch (FormatException)
            {
                throw new IntegerFormatException(); 
            }
            catch (OverflowException)
            {
                throw new IntegerOverflowException();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a double containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of field (column) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a double</returns>
        public double CurrencyValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return CurrencyValue(fieldIndex);
        }

        /// <summary>
        /// Gets a double containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Currency"></see>.
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a double</returns>
        public double CurrencyValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Currency) throw new JetTypeException("Type mismatch error.");
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (double)JetFieldType.Currency.NullVal();

            try
            {
                // Currency cells are unboxed as double, so a cell holding a decimal currency value
                // fails here.
                return (double)mCell[fieldIndex];
            }
            catch (FormatException)
            {
                throw new DoubleCurrencyFormatException();
            }
            catch (OverflowException)
            {
                throw new DoubleCurrencyOverflowException();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a double containing the value for the named fieldname. 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of field (column) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a double</returns>
        public double DoubleValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return DoubleValue(fieldIndex);
        }

        /// <summary>
        /// Gets a double containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Double"></see>.
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a double</returns>
        public double DoubleValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Double) throw new JetTypeException("Type mismatch error.");
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (double)JetFieldType.Double.NullVal();

            try
            {
                // The cell must hold exactly a double. A boxed float fails the unboxing.
                return (double)mCell[fieldIndex];
            }
            catch (FormatException)
            {
                throw new DoubleFormatException();
            }
            catch (OverflowException)
            {
                throw new DoubleOverflowException();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a DateTime containing the value for the named fieldname. The valid return value for this
        /// function depends on the Jet.OleDb source provider, and can return DateTime.Min, an empty string or
        /// a time where the hours, minutes and seconds are assigned 00:00:00.
        /// <para>
        /// Raises a <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.
        /// </para>  
        /// </summary>
        /// <param name="fieldname">Name of field (column) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a DateTime</returns>
        public DateTime DateTimeValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return DateTimeValue(fieldIndex);
        }

        /// <summary>
        /// Gets a DateTime containing the value for the referenced column (ordinal). The valid return value for this
        /// function depends on the Jet.OleDb source provider, and can return DateTime.Min, an empty string or
        /// a time where the hours, minutes and seconds are assigned 00:00:00.
        /// <para>Raises a <see cref="SolleVo.Data.Jet.DateTimeFormatException"></see> exception if the data type</para>
        /// <para> of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.DateTime"></see>.</para>
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a DateTime</returns>
        public DateTime DateTimeValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // A wrong field type raises DateTimeFormatException here, not JetTypeException as the
            // other typed getters do.
            if (mFields[fieldIndex].FieldType != JetFieldType.DateTime) throw new DateTimeFormatException();
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (DateTime)JetFieldType.DateTime.NullVal();

            try
            {
                return (DateTime)mCell[fieldIndex];
            }
            catch (FormatException)
            {
                throw new DateTimeFormatException();
            }
            catch (OverflowException)
            {
                throw new DateTimeOverflowException();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a string containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of the field to get the string value from.</param>
        /// <returns>The value of the requested field as a System.String object</returns>
        public string BLOBValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return BLOBValue(fieldIndex);
        }

        /// <summary>
        /// Gets a string containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Blob"></see>.  
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a System.String object</returns>
        public string BLOBValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Blob) throw new JetTypeException("Type mismatch error.");
            // Memo values come back as strings through ToString. Null and DBNull give the
            // Character null value.
            if (mCell[fieldIndex] == null || Convert.DBNull.Equals(mCell[fieldIndex])) return (string)JetFieldType.Character.NullVal();
            return mCell[fieldIndex].ToString();
        }

        /// <summary>
        /// Gets a byte containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of the field to get the byte value from.</param>
        /// <returns>The value of the requested field as a byte</returns>
        public byte ByteValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return ByteValue(fieldIndex);
        }

        /// <summary>
        /// Gets a byte containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Byte"></see>.  
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a byte</returns>
        public byte ByteValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Byte) throw new JetTypeException("Type mismatch error.");
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (byte)JetFieldType.Byte.NullVal();
            
            try
            {
                // The cell must hold exactly a byte.
                return (byte)mCell[fieldIndex];
            }
            catch(FormatException fex)
            {
                throw fex;
            }
            catch (OverflowException oex)
            {
                throw oex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
  
        /// <summary>
        /// Gets a short containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of the field to get the short value from.</param>
        /// <returns>The value of the requested field as a short</returns>
        public short ShortValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return ShortValue(fieldIndex);
        }

        /// <summary>
        /// Gets a short containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Short"></see>.  
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a short</returns>
        public short ShortValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Short) throw new JetTypeException("Type mismatch error.");
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (short)JetFieldType.Short.NullVal();

            try
            {
                // The cell must hold exactly an Int16.
                return (short)mCell[fieldIndex];
            }
            catch (FormatException)
            {
                throw new IntegerFormatException();
            }
            catch (OverflowException oex)
            {
                throw oex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a float containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of the field to get the single value from.</param>
        /// <returns>The value of the requested field as a single</returns>
        public float SingleValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return SingleValue(fieldIndex);
        }

        /// <summary>
        /// Gets a float containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.Single"></see>.  
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a single</returns>
        public float SingleValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.Single) throw new JetTypeException("Type mismatch error.");
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (float)JetFieldType.Single.NullVal();

            try
            {
                // The cell must hold exactly a float.
                return (float)mCell[fieldIndex];
            }
            catch (FormatException fex)
            {
                throw fex;
            }
            catch (OverflowException oex)
            {
                throw oex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a Guid containing the value for the named fieldname. Raises a 
        /// <see cref="SolleVo.Data.Jet.JetFieldNotFoundException"></see> exception if the field could not be found.  
        /// </summary>
        /// <param name="fieldname">Name of the field to get the value from.</param>
        /// <returns>The value of the requested field as a Guid</returns>
        public Guid GUIDValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return GUIDValue(fieldIndex);
        }

        /// <summary>
        /// Gets a Guid containing the value for the referenced column (ordinal). Raises a 
        /// <see cref="SolleVo.Data.Jet.JetTypeException"></see> exception if the data type
        /// of the field is not <see cref="SolleVo.Data.Jet.JetFieldType.GUID"></see>.  
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>The value of the requested field as a Guid</returns>
        public Guid GUIDValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            if (mFields[fieldIndex].FieldType != JetFieldType.GUID) throw new JetTypeException("Type mismatch error.");
            // Unlike most getters, a plain null is handled here as well as DBNull.
            if (mCell[fieldIndex] == null || Convert.DBNull.Equals(mCell[fieldIndex])) return Guid.Empty;

            try
            {
                // The cell must hold a boxed Guid.
                return (Guid)mCell[fieldIndex];
            }
            catch (FormatException fex)
            {
                throw fex;
            }
            catch (OverflowException oex)
            {
                throw oex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// *** EXPERIMENTAL *** Returns the capability to obtain any numeric field as a long without converting
        /// the sometimes unwieldy double type, that can sometimes prove difficult to deal with.
        /// For any non-numeric field, the function attempts to convert, and in the case of the
        /// JetFieldType.Boolean, returns 0 for false and 1 for true, however for date, Guid and other
        /// non-convertible values this method will throw a
        /// <see cref="SolleVo.Data.Jet.LongIntegerFormatException"></see> exception.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns>A long containing the whole numeric portion of the value in the requested field</returns>
        public long WholeNumberValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return WholeNumberValue(fieldIndex);
        }

        /// <summary>
        /// *** EXPERIMENTAL *** Returns the capability to obtain any numeric field as a long without converting
        /// the sometimes unwieldy double type, that can sometimes prove difficult to deal with.
        /// For any non-numeric field, the function attempts to convert, and in the case of the
        /// JetFieldType.Boolean, returns 0 for false and 1 for true, however for date, Guid and other
        /// non-convertible values this method will throw a
        /// <see cref="SolleVo.Data.Jet.LongIntegerFormatException"></see> exception.
        /// </summary>
        /// <param name="fieldIndex">Column number (ordinal) for which the value is to be returned.</param>
        /// <returns>A long containing the whole numeric portion of the value in the requested field</returns>
        public long WholeNumberValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");

            // DBNull in any field type returns the Integer null value converted to long.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (int)JetFieldType.Integer.NullVal();
            
            long retval;
            JetFieldType jft = mFields[fieldIndex].FieldType;

            switch (jft)
            {
                case JetFieldType.Boolean:
                    // false maps to 0 and true to 1.
                    return ((bool)mCell[fieldIndex] == false) ? 0 : 1;

                case JetFieldType.Byte:
                    return (byte)mCell[fieldIndex];

                case JetFieldType.Short:
                    return (short)mCell[fieldIndex];

                case JetFieldType.Integer:
                    return (int)mCell[fieldIndex];

                case JetFieldType.Single:
                    // The float is widened to double first so that it shares the double-to-long
                    // conversion with Currency and Double.
                    return DataTypeConversion.ToInt64((double)(float)mCell[fieldIndex]);

                case JetFieldType.Currency:
                case JetFieldType.Double:
                    return DataTypeConversion.ToInt64((double)mCell[fieldIndex]);

                case JetFieldType.Numeric:
                    try
                    {
                        // Math.Round on decimal uses round-half-to-even before truncating to long.
                        // For example, 2.5 gives 2, 3.5 gives 4, and 2.6 gives 3.
                        retval = (long)Math.Round((decimal)mCell[fieldIndex]);
                    }
                    catch (FormatException)
                    {
                        throw new DoubleFormatException();
                    }
                    catch (OverflowException)
                    {
                        throw new DoubleOverflowException();
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    break;

                case JetFieldType.Character:
                case JetFieldType.Blob:
                    try
                    {
                        // long.Parse uses the current culture and accepts only whole numbers. For
                        // example, "42" gives 42, while "42.0" fails and becomes
                        // LongIntegerFormatException.
                        retval = long.Parse(mCell[fieldIndex].ToString());
                    }
                    catch (FormatException)
                    {
                        throw new LongIntegerFormatException();
                    }
                    catch (OverflowException)
                    {
                        throw new LongIntegerOverflowException();
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    break;

                case JetFieldType.DateTime:
                case JetFieldType.GUID:
                    // Dates and GUIDs have no numeric form, so they always throw.
                    throw new LongIntegerFormatException();

                default:
                    // Undefined and any other unlisted type yield the Integer null value instead
                    // of throwing.
                    return (int)JetFieldType.Integer.NullVal();
            }
            return retval;
        }

        /// <summary>
        /// *** EXPERIMENTAL *** Returns the capability to obtain any numeric field as a double,
        /// using the name of the field. For any non-numeric field, the function attempts to convert, and
        /// in the case of the JetFieldType.Boolean, returns 0 for false and 1 for true, however for date,
        /// Guid and other non-convertible values this method will throw a
        /// <see cref="SolleVo.Data.Jet.DoubleFormatException"></see> exception.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns>A double containing the numeric value in the requested field</returns>
        public double NumberValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return NumberValue(fieldIndex);
        }

        /// <summary>
        /// *** EXPERIMENTAL *** Returns the capability to obtain any numeric field as a double,
        /// using the sequence (ordinal) of the field within the record. For any non-numeric field,
        /// the function attempts to convert, and in the case of the JetFieldType.Boolean, returns 0 for
        /// false and 1 for true, however for date, Guid and other non-convertible values this method
        /// will throw a <see cref="SolleVo.Data.Jet.DoubleFormatException"></see> exception.
        /// </summary>
        /// <param name="fieldIndex">Sequence of fieldname within the row</param>
        /// <returns>A double containing the numeric value in the requested field</returns>
        public double NumberValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");

            // DBNull in any field type returns the Double null value.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (double)JetFieldType.Double.NullVal();
            
            double retval;
            JetFieldType jft = mFields[fieldIndex].FieldType;

            switch (jft)
            {
                case JetFieldType.Numeric:
                    try
                    {
                        // Decimal to double may lose precision beyond about 15 significant digits.
                        retval = Convert.ToDouble((decimal)mCell[fieldIndex]);
                    }
                    catch (FormatException)
                    {
                        throw new DoubleFormatException();
                    }
                    catch (OverflowException)
                    {
                        throw new DoubleOverflowException();
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    break;

                case JetFieldType.Boolean:
                    // false maps to 0 and true to 1.
                    return (((bool)mCell[fieldIndex] == false) ? 0 : 1);

                case JetFieldType.Byte:
                    return (byte)mCell[fieldIndex];

                case JetFieldType.Short:
                    return (short)mCell[fieldIndex];

                case JetFieldType.Integer:
                    return (int)mCell[fieldIndex];

                case JetFieldType.Single:
                    return (float)mCell[fieldIndex];

                case JetFieldType.Currency:
                case JetFieldType.Double:
                    return (double)mCell[fieldIndex];

                case JetFieldType.Character:
                case JetFieldType.Blob:
                    try
                    {
                        // double.Parse uses the current culture, so the decimal separator depends
                        // on the thread culture.
                        retval = double.Parse(mCell[fieldIndex].ToString());
                    }
                    catch (FormatException)
                    {
                        throw new DoubleFormatException();
                    }
                    catch (OverflowException)
                    {
                        throw new DoubleOverflowException();
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    break;

                case JetFieldType.DateTime:
                case JetFieldType.GUID:
                    // Dates and GUIDs always throw DoubleFormatException.
                    throw new DoubleFormatException();

                default:
                    // Undefined and any other unlisted type yield the Double null value.
                    return (double)JetFieldType.Double.NullVal();
            }
            return retval;
        }

        /// <summary>
        /// *** EXPERIMENTAL *** Returns the capability to obtain a DateTime value
        /// stored in the named field, despite the field type of the named field, for use
        /// in situations where you aren't fully aware of what the datafield might contain.
        /// <see cref="SolleVo.Data.Jet.DateTimeFormatException"></see> exception.
        /// </summary>
        /// <param name="fieldname">Name of field to return</param>
        /// <returns>A DateTime value containing the numeric value in the requested field</returns>
        public DateTime DateValue(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return DateValue(fieldIndex);
        }

        /// <summary>
        /// *** EXPERIMENTAL *** Returns the capability to obtain a DateTime value
        /// stored in the named field, despite the field type of the selected field, for use
        /// in situations where you aren't fully aware of what the datafield might containing,
        /// within the record. <see cref="SolleVo.Data.Jet.DateTimeFormatException"></see> exception.
        /// </summary>
        /// <param name="fieldIndex">position of the field to return</param>
        /// <returns>A DateTime value containing the value from  the requested field</returns>
        public DateTime DateValue(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // This method ignores the declared field type and tests the runtime type of the stored
            // value instead.
            object f = mCell[fieldIndex];
            if (Convert.DBNull.Equals(f)) return (DateTime)JetFieldType.DateTime.NullVal();
            // The order of tests matters: DateTime is returned as is, and a DateTimeOffset gives
            // its clock time with the offset dropped.
            if (f is DateTime) return (DateTime)f;
            if (f is DateTimeOffset) return ((DateTimeOffset)f).DateTime;
            // Strings and chars are parsed through ToDateTimeOffset, and only its DateTime part is
            // kept. Any other runtime type, including null, throws.
            if (f is string || f is char) return DataTypeConversion.ToDateTimeOffset(f.ToString()).DateTime;
            throw new DateTimeFormatException();
        }

        /// <summary>
        /// Returns the capability to obtain the string representation of the value of any
        /// field, within the record, using the fieldname of the selected field. This method allows you to use
        /// the JetRecord as though it was untyped (passed "as" a generic object) since the property
        /// value is passed as an object you can test against. If the field is null or DBNull, will
        /// always return an empty string.
        /// For output of DateTimes, please refer to the 
        /// <see cref="SolleVo.Data.Jet.JetRecord.DateTimeFormat">DateTimeFormat</see> property
        /// of the JetRecord. If the porperty has not been changed, a UTC datetime is returned as a
        /// local time ISO formatted date time string.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns>A string representation of the value in the requested field</returns>
        public string Value(string fieldname)
        {
            int fieldIndex = mFields.Index(fieldname);
            if (fieldIndex < 0) throw new JetFieldNotFoundException("Field not found");
            return Value(fieldIndex);
        }

        /// <summary>
        /// Returns the capability to obtain the string representation of the value of any
        /// field, within the record, using the ordinal (fieldIndex) of the field within the record
        /// when it is not known whether the field actually contains data. This method allows you to use
        /// the JetRecord as though it was untyped (passed "as" a generic object) since the property
        /// value is passed as an object you can test against. If the field is null or DBNull, will
        /// always return an empty string.
        /// For output of DateTimes, please refer to the 
        /// <see cref="SolleVo.Data.Jet.JetRecord.DateTimeFormat">DateTimeFormat</see> property
        /// of the JetRecord. If the porperty has not been changed, a UTC datetime is returned as a
        /// local time ISO formatted date time string.
        /// </summary>
        /// <param name="fieldIndex">Sequence of field within the dataset.</param>
        /// <returns>A string representation of the value in the requested field</returns>
        public string Value(int fieldIndex)
        {
            if (fieldIndex < 0 || fieldIndex >= miColumnCount) throw new JetMaxFieldsException("index is out of range");
            // DBNull in any field type renders as the Character null value.
            if (Convert.DBNull.Equals(mCell[fieldIndex])) return (string)JetFieldType.Character.NullVal();
            switch (mFields[fieldIndex].FieldType)
            {
                case JetFieldType.Character:
                    return StringValue(fieldIndex);

                case JetFieldType.Numeric:
                    // The decimal is formatted first, then padded to the field's declared scale.
                    string retval = DataTypeConversion.ToString(DecimalValue(fieldIndex));
                    if (mFields[fieldIndex].DecimalScale > 0)
                    {
                        // With no decimal point, a point and DecimalScale zeros are appended. For
                        // example, scale 2 turns "5" into "5.00".
                        if (!retval.Contains('.'))
                            retval += ".".PadRight(mFields[fieldIndex].DecimalScale + 1, '0');
                        else if ((retval.Length - retval.LastIndexOf('.') - 1) < mFields[fieldIndex].DecimalScale)
                            retval += "".PadRight(mFields[fieldIndex].DecimalScale - (retval.Length - retval.LastIndexOf('.') - 1), '0');
                    }
                    return retval;

                case JetFieldType.DateTime:
                    DateTime dt = DateValue(fieldIndex);
                    // Zero ticks is DateTime.MinValue, which renders as an empty string instead of
                    // a formatted date.
                    if (dt.Ticks == (long)0) return "";
                    // Formatting follows DateTimeFormat, which is a record-level setting, not a
                    // per-call one.
                    return DataTypeConversion.ToString(dt, miDateTimeFormat);

                case JetFieldType.Boolean:
                    return DataTypeConversion.ToString(BooleanValue(fieldIndex));
            }
            // Other types fall back to ToString. A plain null cell here throws
            // NullReferenceException from the language itself.
            return mCell[fieldIndex].ToString();
        }
    }
}
