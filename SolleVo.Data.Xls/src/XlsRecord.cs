using System;
using System.Linq;

using Syncfusion.XlsIO;

namespace SolleVo.Data.Xls
{
   /// <summary>
   /// One row of cell values kept against a header's field list. Cells past the header's fields are
   /// allowed; their type is then inferred from the stored value rather than taken from the header.
   /// </summary>
   public class XlsRecord
    {

      /// <summary>
      /// Replaced by the header's own limit in every constructor; this initial value only matters
      /// if a constructor is added that does not set it.
      /// </summary>
      private int miMaxCols = XlsVersion.Unsupported.MaxCols();
      private XlsFieldsCollection mFields;
      private bool mbDate1904;
      private object[] mCell;
      private bool[] mFormula;

      private int miColumnCount;
      public int ColumnCount => miColumnCount;

      private bool mbEnforceFieldType;
      public bool EnforceFieldType
      {
         get { return mbEnforceFieldType; }
         set { mbEnforceFieldType = value; }
      }

      private DateTimeStringFormat miDateTimeFormat = DateTimeStringFormat.yyyyMMdd_hhmmss_fff;
      public DateTimeStringFormat DateTimeFormat { get => miDateTimeFormat; set => miDateTimeFormat = value; }

      #region Read Only Constructor
      /// <summary>
      /// Constructor used by iterator.
      /// </summary>
      /// <param name="Header">An XLS Header object.</param>
      public XlsRecord( XlsHeader Header )
      {
         mFields = Header.Fields;
         miMaxCols = Header.Version.MaxCols();
         miColumnCount = mFields.Count;
         // mCell and mFormula are always created at the same length, and SetValue grows both.
         mCell = new object[miColumnCount];
         mFormula = new bool[miColumnCount];
         for( int i = 0; i < mFields.Count; i++ )
         {
            // Each cell starts as its field type's null value, so typed getters never see an
            // uninitialised entry.
            mCell[i]  = mFields[i].FieldType.NullVal();
         }
         mbDate1904 = Header.Date1904;
      }

      #region Constructors
      /// <summary>
      /// Insert a record given an array of cell values as .Net system types.
      /// 
      /// Cell values include: String, Double, Int, Long, Decimal, Boolean
      /// </summary>
      /// <param name="Header">An XLS Header object.</param>
      /// <param name="Cells">An array of cell values.</param>
      public XlsRecord( XlsHeader Header, object[] Cells )
      {

         // Set class scope variables
         mFields = Header.Fields;
         miMaxCols = Header.Version.MaxCols();
         mbDate1904 = Header.Date1904;

         // mbEnforceFieldType is still at its default of false inside a constructor, so this check
         // only runs if the field is set before this point.
         if( mbEnforceFieldType )
         {
            for( int i = 0; i<Cells.Length && i<mFields.Count; i++ )
            {
               if( !mFields[i].FieldType.isTypeFor( Cells[i] ) )
               {
                  throw new XlsTypeException( "Type mismatch error." );
               }
            }
         }

         // When fewer values than fields are given, the row is padded to the field count; when
         // more are given, the extra values are kept and widen the row.
         if( mFields.Count >= Cells.Length )
         {
            miColumnCount = mFields.Count;
            mCell = new object[miColumnCount];
            mFormula = new bool[miColumnCount];
            // CopyTo copies only the references in Cells, so the row shares any reference-type
            // values with the caller's array.
            Cells.CopyTo( mCell, 0 );

            // Make sure any 'null' entries get the correct 'null' type
            for( int i = Cells.Length; i < mFields.Count; i++ )
            {
               mCell[i] = mFields[i].FieldType.NullVal();
            }

         }
         else
         {
            // More values than fields: the row length follows the given array, and the extra
            // columns have no header type.
            mCell = ( object[] ) Cells.Clone();
            mFormula = new bool[(mCell).Length];

            miColumnCount = mCell.Length;
         }
      }

      public XlsRecord( XlsHeader Header, IRange[] Cells, bool EvaluateFormulas )
      {

         // Set class scope variables
         mFields = Header.Fields;
         miMaxCols = Header.Version.MaxCols();
         mbDate1904 = Header.Date1904;

         // Columns past the header are kept only up to the last non-blank cell. For example, with
         // 3 fields and 6 cells where cell 5 (index 4) is the last filled one, the count becomes
         // 5.
         miColumnCount = mFields.Count;
         if( Cells.Length > miColumnCount )
         {
            // The scan runs right to left and keeps overwriting, so the final value is the lowest
            // non-blank position above the field count. Trailing blanks beyond that position are
            // dropped.
            for( int i = Cells.Length; i > miColumnCount; i-- )
            {
               if( !Cells[i - 1].IsBlank )
               {
                  miColumnCount = i;
               }
            }
         }

         mCell = new object[miColumnCount];
         mFormula = new bool[miColumnCount];

         // The order of these checks matters: errors and, when formulas are not evaluated, formula
         // placeholders are tested before any value, and dates are tested before numbers so that a
         // date cell is not read as its serial number.
         for( int i = Math.Min( miColumnCount, Cells.Length ) - 1; i > -1; i-- )
         {
            if( Cells[i].IsError )
            {
               mCell[i] = "#ERROR";
            }
            else if( !EvaluateFormulas && Cells[i].HasFormula )
            {
               mCell[i] = "#FORMULA";
               mFormula[i] = true;
            }
            else if( Cells[i].HasFormulaErrorValue )
            {
               mCell[i] = "#ERROR";
               mFormula[i] = true;
            }
            else if( Cells[i].HasDateTime )
            {
               mCell[i] = Cells[i].DateTime;
            }
            else if( Cells[i].HasFormulaDateTime )
            {
               mCell[i] = Cells[i].FormulaDateTime;
               mFormula[i] = true;
            }
            else if( Cells[i].IsBoolean )
            {
               mCell[i] = Cells[i].Boolean;
            }
            else if( Cells[i].HasFormulaBoolValue )
            {
               mCell[i] = Cells[i].FormulaBoolValue;
               mFormula[i] = true;
            }
            else if( Cells[i].HasNumber )
            {
               mCell[i] = Cells[i].Number;
            }
            else if( Cells[i].HasFormulaNumberValue )
            {
               mCell[i] = Cells[i].FormulaNumberValue;
               mFormula[i] = true;
            }
            else if( Cells[i].HasString )
            {
               // Plain string content is taken from Value2, not Text, so the stored value is not
               // the displayed formatting.
               mCell[i] = Cells[i].Value2;   // string
            }
            else if( Cells[i].HasFormulaStringValue )
            {
               mCell[i] = Cells[i].FormulaStringValue;
               mFormula[i] = true;
            }
            else
            {
               // A blank cell gets its field's null value, as a missing trailing cell does below.
               mCell[i] = Cells[i].IsBlank && i < mFields.Count ? mFields[i].FieldType.NullVal() : Cells[i].Value2;
               // For a cell that matches none of the above, the formula flag is copied from the
               // cell itself.
               mFormula[i] = Cells[i].HasFormula;
            }
         }
         // Only reached when there are fewer workbook cells than header fields; the missing
         // trailing cells get their field's null value.
         if( Cells.Length < miColumnCount )
         {
            for( int i = Cells.Length; i < miColumnCount; i++ )
            {
               mCell[i] = mFields[i].FieldType.NullVal();
            }
         }
      }

      #endregion

      #endregion Read Only Constructors

      /// <summary>
      /// Set the value of a cell.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <param name="value">New value.</param>
      public void SetValue( string fieldname, Object value )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            // Field names match without regard to case, and the first match wins if names repeat.
            // The same lookup is used by every name-based overload below.
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               SetValue( i, value );
               return;
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of SetValue( string fieldname, Object value )

      /// <summary>
      /// Set the value of a cell.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <param name="value">New value.</param>
      public void SetValue( int fieldIndex, Object value )
      {
         // The index limit is the version's maximum column count, not the current row length, so a
         // valid index may lie past the stored cells.
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }

         // Writing past the end grows the row. Cells in between become null, not their field's
         // null value.
         if( fieldIndex >= mCell.Length )
         {
            Array.Resize<object>( ref mCell, fieldIndex + 1 );
            Array.Resize<bool>( ref mFormula, fieldIndex + 1 );
            miColumnCount = fieldIndex + 1;
         }

         // Under enforcement only header fields are checked; an index past the header's fields has
         // no field type to check against.
         if( mbEnforceFieldType && fieldIndex < mFields.Count && !mFields[fieldIndex].FieldType.isTypeFor( value ) )
         {
            throw new XlsTypeException( "Type mismatch error." );
         }

         mCell[fieldIndex] = value;

      } // END of SetValue( int fieldIndex, Object value )

      /// <summary>
      /// Get the value of a cell.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>Value of the cell.</returns>
      public Object GetValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return GetValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of GetValue( string fieldname )

      /// <summary>
      /// Get the value of a cell.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>Value of the cell.</returns>
      public Object GetValue( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }

         // Reading past the stored cells returns a null value instead of throwing: the field
         // type's null value inside the header, and the Character null value beyond it.
         if( fieldIndex >= mCell.Length && fieldIndex < mFields.Count )
         {
            return mFields[fieldIndex].FieldType.NullVal(); // Field beyond data record's cells, use Header's field type.
         }
         else if( fieldIndex >= mCell.Length )
         {
            return XlsFieldType.Character.NullVal();
         }

         if( mbEnforceFieldType && fieldIndex < mFields.Count && !mFields[fieldIndex].FieldType.isTypeFor( mCell[fieldIndex] ) )
         {
            throw new XlsTypeException( "Type mismatch error." );
         }

         return mCell[fieldIndex];

      } // END of GetValue( int fieldIndex )

      /// <summary>
      /// XlsType function. Returns the .Net data type for a cell.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>XlsFieldType for field.</returns>
      public XlsFieldType XlsType( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return XlsType( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of XlsType( string fieldname )

      /// <summary>
      /// XlsType function. Returns the .Net data type for a cell.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>XlsFieldType for field.</returns>
      public XlsFieldType XlsType( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols  || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }

         // A header field's declared type takes priority over the actual value; only columns past
         // the header are typed by inspecting the stored value.
         if( fieldIndex < mFields.Count )
         {
            return mFields[fieldIndex].FieldType;
         }
         if( fieldIndex >= miColumnCount )
         {
            return XlsFieldType.Undefined;
         }

         // Beyond the header, every .NET numeric type counts as Numeric and char counts as
         // Character.
         object val = mCell[fieldIndex];
         if( val is DateTime )
         {
            return XlsFieldType.DateTime;
         }
         if( val is bool )
         {
            return XlsFieldType.Boolean;
         }
         if( val is string || val is char )
         {
            return XlsFieldType.Character;
         }
         if( val is byte || val is short || val is int || val is long || val is float || val is double || val is decimal )
         {
            return XlsFieldType.Numeric;
         }
         return XlsFieldType.Undefined;

      } // XlsType( int fieldIndex )

      /// <summary>
      /// Indicates if field is a field with a formula.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>True if the field is a formula field. False if not a forumla field.</returns>
      public bool HasFormula( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return HasFormula( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of HasFormula( string fieldname )

      /// <summary>
      /// Indicates if field is a field with a formula.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>True if the field is a formula field. False if not a forumla field.</returns>
      public bool HasFormula( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         if( fieldIndex >= mCell.Length )
         {
            return false;
         }
         return mFormula[fieldIndex];
      } // END of HasFormula( int fieldIndex )

      /// <summary>
      /// Get the value of a Character cell.
      /// Uses the fieldname to find the field index.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>String value of the cell.</returns>
      public string StringValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return StringValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of StringValue( string fieldname )

      /// <summary>
      /// Get the value of a Character cell.
      /// This is a direct call using the field index.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>String value of the cell.</returns>
      public string StringValue( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         // Header fields must be declared Character; extra columns must hold a string or char, so
         // the conversions below mostly apply to Character fields holding other types.
         if( fieldIndex < mFields.Count && mFields[fieldIndex].FieldType != XlsFieldType.Character )
         {
            throw new XlsTypeException( "Type mismatch error." );
         }

         if( fieldIndex >= mFields.Count && fieldIndex < mCell.Length && XlsType( fieldIndex ) != XlsFieldType.Character )
         {
            throw new XlsTypeException( "Type mismatch error." );
         }
         // Attempt to get StringValue for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length && fieldIndex < mFields.Count )
         {
            return ( string ) XlsFieldType.Character.NullVal();
         }

         // Attempt to get StringValue for a field but beyond the fields described in the dbf file.
         if( fieldIndex >= mCell.Length )
         {
            return ( string ) XlsFieldType.Character.NullVal();
         }

         // Attempt to get StringValue for DBNull.Value or a null cell in the record.
         if( mCell[fieldIndex] == null || Convert.DBNull.Equals( mCell[fieldIndex] ) )
         {
            return ( string ) XlsFieldType.Character.NullVal();
         }

         // Return a string.

         if( mCell[fieldIndex] is string || mCell[fieldIndex] is char )
         {
            // Trailing spaces are removed from text values; leading spaces are kept.
            return mCell[fieldIndex].ToString().TrimEnd();
         }

         if( mCell[fieldIndex] is bool )
         {
            return DataTypeConversion.ToString( ( bool ) mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is byte || mCell[fieldIndex] is short || mCell[fieldIndex] is int )
         {
            return DataTypeConversion.ToString( Convert.ToInt32( mCell[fieldIndex] ) );
         }
         if( mCell[fieldIndex] is long )
         {
            return DataTypeConversion.ToString( ( long ) mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is float || mCell[fieldIndex] is double )
         {
            return DataTypeConversion.ToString( Convert.ToDouble( mCell[fieldIndex] ) );
         }
         if( mCell[fieldIndex] is decimal )
         {
            return (( decimal ) mCell[fieldIndex]).ToString();
         }
         if( mCell[fieldIndex] is DateTime) 
         {
            // DateTime values always use the fixed yyyyMMdd_hhmmss_fff format; only DateTimeOffset
            // values follow the DateTimeFormat property.
            return DataTypeConversion.ToString( ( DateTime ) mCell[fieldIndex], DateTimeStringFormat.yyyyMMdd_hhmmss_fff );
         }
         if( mCell[fieldIndex] is DateTimeOffset )
         {
            return DataTypeConversion.ToString( ( DateTimeOffset ) mCell[fieldIndex], miDateTimeFormat );
         }
         return mCell[fieldIndex].ToString().TrimEnd();

      } // END of StringValue( int fieldIndex )

      /// <summary>
      /// Get the value of a Date cell.
      /// Uses the fieldname to find the field index.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>Date value of the cell.</returns>
      public DateTime DateValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return DateValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of DateValue( string fieldname )

      /// <summary>
      /// Get the value of a Date cell.
      /// This is a direct call using the field index.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>Date value of the cell.</returns>
      public DateTime DateValue( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         // Both the Date and DateTime field types are accepted here.
         if( fieldIndex < mFields.Count && mFields[fieldIndex].FieldType != XlsFieldType.DateTime && mFields[fieldIndex].FieldType != XlsFieldType.Date )
         {
            throw new DateTimeFormatException();
         }

         if( fieldIndex >= mFields.Count && fieldIndex < mCell.Length && XlsType( fieldIndex ) != XlsFieldType.DateTime &&
            XlsType( fieldIndex ) != XlsFieldType.Date )
         {
            throw new DateTimeFormatException();
         }
         // Attempt to get DateValue for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length )
         {
            return ( DateTime ) XlsFieldType.DateTime.NullVal(); // Field beyond data record's cells, use Header's field type.
         }

         Object myObject = mCell[fieldIndex];
         // Attempt to get DateValue for DBNull.Value in the record.
         if( Convert.DBNull.Equals( myObject ) )
         {
            return ( DateTime ) XlsFieldType.DateTime.NullVal();
         }

         // Return a DateTime.

         if( myObject is DateTime)
         {
            return ( DateTime ) myObject;
         }

         if( myObject is DateTimeOffset )
         {
            return ( ( DateTimeOffset ) myObject ).DateTime;
         }

         if( myObject is string || myObject is char )
         {
            return DataTypeConversion.ToDateTimeOffset( myObject.ToString() ).DateTime;
         }

         if( myObject is long || myObject is short || myObject is byte || myObject is int )
         {
            long myValue = Convert.ToInt64( myObject );

            DateTime baseDate;
            double days;

            // Integer day serials must lie in the range [1, 2958466) in the 1900 system and [0,
            // 2957004) in the 1904 system; anything outside throws.
            if( myValue < ( mbDate1904 ? ( long ) 0 : ( long ) 1 ) || myValue >= ( mbDate1904 ? 2957004 : 2958466 ))
            {
               throw new DateTimeOverflowException();
            }

            days = Math.Truncate( ( double ) myValue );

            if( mbDate1904 )
            {
               baseDate = new DateTime( 1904, 1, 1);
               return baseDate.AddDays( days );
            }
            else
            {
               // The 1900 system counts a day 60 (29 Feb 1900) that did not exist, so serials
               // above 60 are shifted one extra day. For example, serial 61 becomes 1 Jan 1900
               // plus 59 days, which is 1 Mar 1900, and serial 1 becomes 1 Jan 1900.
               if( days > 60 )
               {
                  baseDate = new DateTime( 1900, 1, 1);
                  return baseDate.AddDays( days - 2);
               }
               else
               {
                  baseDate = new DateTime( 1900, 1, 1);
                  return baseDate.AddDays( days - 1 );
               }
            }
         }
         if( myObject is double || myObject is float)
         {
            double myValue = Convert.ToDouble( myObject );

            DateTime baseDate;
            double days;
            double millisec;

            if( myValue < ( mbDate1904 ? ( double ) 0 : ( double ) 1 ) || myValue >= ( mbDate1904 ? 2957003.9999999 : 2958465.9999999) )
            {
               throw new DateTimeOverflowException();
            }

            days = Math.Truncate( myValue );
            // The fractional part of the serial is the time of day: 0.5 × 86,400,000 ms gives
            // 12:00.
            millisec = 8.64E+07 * ( myValue - days );

            if( mbDate1904 )
            {
               baseDate = new DateTime( 1904, 1, 1);
               baseDate = baseDate.AddDays( days );
               return baseDate.AddMilliseconds( millisec );
            }
            else
            {
               if( days > 60 )
               {
                  baseDate = new DateTime( 1900, 1, 1);
                  baseDate = baseDate.AddDays( days - 2);
                  return baseDate.AddMilliseconds( millisec );
               }
               else
               {
                  baseDate = new DateTime( 1900, 1, 1);
                  baseDate = baseDate.AddDays( days - 1 );
                  return baseDate.AddMilliseconds( millisec );
               }
            }
         }
         if( myObject is decimal )
         {
            decimal myValue = ( decimal ) myObject;

            DateTime baseDate;
            double days;
            double millisec;

            // Unlike the integer and double branches, the upper bound here is inclusive.
            if( myValue < ( mbDate1904 ? ( decimal ) 0 : ( decimal ) 1 ) || myValue > ( mbDate1904 ? 2957003.9999999M : 2958465.9999999M ))
            {
               throw new DateTimeOverflowException();
            }

            days = Math.Truncate( ( double ) myValue );
            millisec = 8.64E+07 * ( ( double )myValue - days );

            if( mbDate1904 )
            {
               baseDate = new DateTime( 1904, 1, 1);
               baseDate = baseDate.AddDays( days );
               return baseDate.AddMilliseconds( millisec );
            }
            else
            {
               if( days > 60 )
               {
                  baseDate = new DateTime( 1900, 1, 1);
                  baseDate = baseDate.AddDays( days - 2);
                  return baseDate.AddMilliseconds( millisec );
               }
               else
               {
                  baseDate = new DateTime( 1900, 1, 1);
                  baseDate = baseDate.AddDays( days - 1 );
                  return baseDate.AddMilliseconds( millisec );
               }
            }
         }
         throw new DateTimeFormatException(); // Data type is not convertible to a date.

      } // END of DateValue( int fieldIndex )

      /// <summary>
      /// Get the value of a Number cell.
      /// Uses the fieldname to find the field index.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>Double float value of the cell.</returns>
      public double NumberValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return NumberValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of NumberValue( string fieldname )

      /// <summary>
      /// Get the value of a Number cell.
      /// This is a direct call using the field index.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>Double float value of the cell.</returns>
      public double NumberValue( int fieldIndex )
      {

         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         if( fieldIndex < mFields.Count && mFields[fieldIndex].FieldType != XlsFieldType.Numeric )
         {
            throw new DoubleFormatException();
         }

         if( fieldIndex >= mFields.Count && fieldIndex < mCell.Length && XlsType( fieldIndex ) != XlsFieldType.Numeric )
         {
            throw new DoubleFormatException();
         }

         // Attempt to get NumberValue for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length )
         {
            return Convert.ToDouble( XlsFieldType.Numeric.NullVal() );
         }

         // Attempt to get NumberValue for DBNull.Value in the record.
         if( Convert.DBNull.Equals( mCell[fieldIndex] ) )
         {
            return Convert.ToDouble( XlsFieldType.Numeric.NullVal() );
         }

         if( mCell[fieldIndex] is double || mCell[fieldIndex] is float )
         {
            return Convert.ToDouble( mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is short || mCell[fieldIndex] is byte || mCell[fieldIndex] is int )
         {
            return DataTypeConversion.ToDouble( Convert.ToInt32( mCell[fieldIndex] ) );
         }
         if( mCell[fieldIndex] is long )
         {
            return DataTypeConversion.ToDouble((long) mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is decimal )
         {
            try
            {
               return Convert.ToDouble( ( decimal ) mCell[fieldIndex] );
            }
            catch( System.OverflowException )
            {
               throw new IntegerOverflowException();
            }
         }
         if( mCell[fieldIndex] is string || mCell[fieldIndex] is char )
         {
            return DataTypeConversion.ToDouble( mCell[fieldIndex].ToString() );
         }
         if( mCell[fieldIndex] is bool )
         {
            return DataTypeConversion.ToInt32((bool) mCell[fieldIndex] );
         }
         // The reverse of DateValue's serial conversion. Dates before the system's base date fall
         // through to the type-mismatch throw.
         if( mCell[fieldIndex] is DateTime && 
            ( DateTime ) mCell[fieldIndex] >= new DateTime(mbDate1904 ? 1904 : 1900, 1,1) && 
            ( DateTime ) mCell[fieldIndex] <= DateTime.MaxValue )
         {
            if(mbDate1904)
            {
               TimeSpan baseDate = (( DateTime ) mCell[fieldIndex]) - new DateTime( 1904, 1,1);
               return baseDate.Days + ( ( baseDate.Hours * 3600000 ) + ( baseDate.Minutes * 60000 ) + ( baseDate.Seconds * 1000 ) + baseDate.Milliseconds ) / 8.64E+07;
            }
            else
            {
               TimeSpan baseDate = (( DateTime ) mCell[fieldIndex]) - new DateTime( 1900, 1,1);
               // From 1 Mar 1900 (59 days after the base date) onward, 2 is added to skip the
               // nonexistent 29 Feb. For example, 1 Mar 1900 gives 59 + 2 = 61, matching
               // DateValue.
               if( baseDate.Days >= 59 )
               {
                  return baseDate.Days + 2 + ( ( baseDate.Hours * 3600000 ) + ( baseDate.Minutes * 60000 ) + ( baseDate.Seconds * 1000 ) + baseDate.Milliseconds ) / 8.64E+07;
               }
               else
               {
                  return baseDate.Days + 1 + ( ( baseDate.Hours * 3600000 ) + ( baseDate.Minutes * 60000 ) + ( baseDate.Seconds * 1000 ) + baseDate.Milliseconds ) / 8.64E+07;
               }
            }
         }
         throw new XlsTypeException( "Type mismatch error." ); // Data type is not convertible to a number.

      } // END of NumberValue( int fieldIndex )

      /// <summary>
      /// Get the value of a Number cell.
      /// Uses the fieldname to find the field index.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>Int32 value of the cell.</returns>
      public int IntegerValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return IntegerValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of IntegerValue( string fieldname )

      /// <summary>
      /// Get the value of a Number cell.
      /// This is a direct call using the field index.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>Int32 value of the cell.</returns>
      public int IntegerValue( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         if( fieldIndex < mFields.Count && mFields[fieldIndex].FieldType != XlsFieldType.Numeric )
         {
            throw new IntegerFormatException();
         }

         if( fieldIndex >= mFields.Count && fieldIndex < mCell.Length && XlsType( fieldIndex ) != XlsFieldType.Numeric )
         {
            throw new IntegerFormatException();
         }
         // Attempt to get IntegerValue for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length )
         {
            return ( int )XlsFieldType.Numeric.NullVal();
         }

         // Attempt to get IntegerValue for DBNull.Value in the record.
         if( Convert.DBNull.Equals( mCell[fieldIndex] ) )
         {
            return ( int )XlsFieldType.Numeric.NullVal();
         }

         if( mCell[fieldIndex] is short || mCell[fieldIndex] is byte || mCell[fieldIndex] is int )
         {
            return Convert.ToInt32( mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is long )
         {
            // Make sure long will fit into 32 bit Integer
            if( ( long ) mCell[fieldIndex] < int.MinValue || ( long ) mCell[fieldIndex] > int.MaxValue )
            {
               throw new IntegerOverflowException();
            }
            return ( int )( long ) mCell[fieldIndex];
         }
         if( mCell[fieldIndex] is double || mCell[fieldIndex] is float )
         {
            // Doubles are passed to DataTypeConversion, while decimals below are rounded with
            // Math.Round, which uses banker's rounding (2.5 becomes 2).
            return DataTypeConversion.ToInt32( Convert.ToDouble( mCell[fieldIndex] ) );
         }
         if( mCell[fieldIndex] is decimal )
         {
            try
            {
               return ( int ) Math.Round( ( decimal ) mCell[fieldIndex] );
            }
            catch( System.OverflowException )
            {
               throw new IntegerOverflowException();
            }
         }
         if( mCell[fieldIndex] is string || mCell[fieldIndex] is char )
         {
            return DataTypeConversion.ToInt32( mCell[fieldIndex].ToString() );
         }
         if( mCell[fieldIndex] is bool )
         {
            return DataTypeConversion.ToInt32((bool) mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is DateTime &&
            ( DateTime ) mCell[fieldIndex] >= new DateTime(mbDate1904 ? 1904 : 1900,1,1) && 
            ( DateTime ) mCell[fieldIndex] <= DateTime.MaxValue )
         {
            if(mbDate1904)
            {
               TimeSpan baseDate = (( DateTime ) mCell[fieldIndex]) - new DateTime( 1904, 1,1);
               // Only whole days are returned; the time of day is dropped.
               return baseDate.Days;
            }
            else
            {
               TimeSpan baseDate = (( DateTime ) mCell[fieldIndex]) - new DateTime( 1900, 1,1);
               if( baseDate.Days >= 59 )
               {
                  return baseDate.Days + 2;
               }
               else
               {
                  return baseDate.Days + 1;
               }
            }
         }
         throw new IntegerFormatException(); // Data type is not convertible to a 32 bit integer.

      } // END of IntegerValue( int fieldIndex )

      /// <summary>
      /// Get the value of a Number cell.
      /// Uses the fieldname to find the field index.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>Int64 value of the cell.</returns>
      public long LongValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return LongValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of LongValue( string fieldname )

      /// <summary>
      /// Get the value of a Number cell.
      /// This is a direct call using the field index.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>Int64 value of the cell.</returns>
      public long LongValue( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         if( fieldIndex < mFields.Count && mFields[fieldIndex].FieldType != XlsFieldType.Numeric )
         {
            throw new LongIntegerFormatException();
         }

         if( fieldIndex >= mFields.Count && fieldIndex < mCell.Length && XlsType( fieldIndex ) != XlsFieldType.Numeric )
         {
            throw new LongIntegerFormatException();
         }
         // Attempt to get LongValue for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length )
         {
            return Convert.ToInt64( XlsFieldType.Numeric.NullVal() );
         }

         // Attempt to get LongValue for DBNull.Value in the record.
         if( Convert.DBNull.Equals( mCell[fieldIndex] ) )
         {
            return Convert.ToInt64( XlsFieldType.Numeric.NullVal() );
         }

         if( mCell[fieldIndex] is short || mCell[fieldIndex] is byte || mCell[fieldIndex] is int || mCell[fieldIndex] is long )
         {
            return Convert.ToInt64( mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is double || mCell[fieldIndex] is float )
         {
            return DataTypeConversion.ToInt64( Convert.ToDouble( mCell[fieldIndex] ) );
         }
         if( mCell[fieldIndex] is decimal )
         {
            try
            {
               return ( long ) Math.Round( ( decimal ) mCell[fieldIndex] );
            }
            catch( System.OverflowException )
            {
               throw new IntegerOverflowException();
            }
         }
         if( mCell[fieldIndex] is string || mCell[fieldIndex] is char )
         {
            return DataTypeConversion.ToInt64( mCell[fieldIndex].ToString() );
         }
         if( mCell[fieldIndex] is bool )
         {
            return DataTypeConversion.ToInt64((bool) mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is DateTime &&
            ( DateTime ) mCell[fieldIndex] >= new DateTime(mbDate1904 ? 1904 : 1900,1,1) && 
            ( DateTime ) mCell[fieldIndex] <= DateTime.MaxValue )
         {
            if(mbDate1904)
            {
               TimeSpan baseDate = (( DateTime ) mCell[fieldIndex]) - new DateTime( 1904, 1,1);
               return baseDate.Days;
            }
            else
            {
               TimeSpan baseDate = (( DateTime ) mCell[fieldIndex]) - new DateTime( 1900, 1,1);
               if( baseDate.Days >= 59 )
               {
                  return baseDate.Days + 2;
               }
               else
               {
                  return baseDate.Days + 1;
               }
            }
         }
         throw new LongIntegerFormatException(); // Data type is not convertible to a 64 bit integer.

      } // END of LongValue( int fieldIndex )

      /// <summary>
      /// Get the value of a Boolean cell.
      /// Uses the fieldname to find the field index.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>Boolean value of the cell.</returns>
      public bool BooleanValue( string fieldname )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return BooleanValue( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of BooleanValue( string fieldname )

      /// <summary>
      /// Get the value of a Boolean cell.
      /// This is a direct call using the field index.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>Boolean value of the cell.</returns>
      public bool BooleanValue( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols  || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         if( fieldIndex < mFields.Count && mFields[fieldIndex].FieldType != XlsFieldType.Boolean )
         {
            throw new BooleanFormatException();
         }

         if( fieldIndex >= mFields.Count && fieldIndex < mCell.Length && XlsType( fieldIndex ) != XlsFieldType.Boolean )
         {
            throw new BooleanFormatException();
         }
         // Attempt to get BooleanValue for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length )
         {
            return ( bool ) XlsFieldType.Boolean.NullVal();
         }

         // Attempt to get BooleanValue for DBNull.Value in the record.
         if( Convert.DBNull.Equals( mCell[fieldIndex] ) )
         {
            return ( bool ) XlsFieldType.Boolean.NullVal();
         }

         if( mCell[fieldIndex] is bool )
         {
            return ( bool ) mCell[fieldIndex];
         }
         if( mCell[fieldIndex] is string || mCell[fieldIndex] is char )
         {
            return DataTypeConversion.ToBoolean( mCell[fieldIndex].ToString() );
         }
         if( mCell[fieldIndex] is short || mCell[fieldIndex] is byte || mCell[fieldIndex] is int )
         {
            return DataTypeConversion.ToBoolean( Convert.ToInt32( mCell[fieldIndex] ) );
         }
         if( mCell[fieldIndex] is long )
         {
            return DataTypeConversion.ToBoolean((long) mCell[fieldIndex] );
         }
         if( mCell[fieldIndex] is double || mCell[fieldIndex] is float )
         {
            // Any nonzero number counts as true.
            return Convert.ToDouble( mCell[fieldIndex] ) != 0;
         }
         if( mCell[fieldIndex] is decimal )
         {
            return ( decimal ) mCell[fieldIndex] != 0;
         }
         throw new BooleanFormatException(); // Data type is not convertible to a boolean.

      } // END of BooleanValue( int fieldIndex )

      /// <summary>
      /// Xml encoding method
      /// 
      /// Get the value of a cell as a string.
      /// </summary>
      /// <param name="fieldname">Field name.</param>
      /// <returns>String representaion of value of the cell.</returns>
      public String Value( string fieldname  )
      {
         for( int i = 0; i < mFields.Count; i++ )
         {
            if( mFields[i].FieldName.ToUpper() == fieldname.ToUpper() )
            {
               return Value( i );
            }
         }
         throw new XlsFieldNotFoundException( "Field not found" );
      } // END of Value( string fieldname )

      /// <summary>
      /// Xml encoding method
      /// Get the value of a cell as a string.
      /// </summary>
      /// <param name="fieldIndex">Field index.</param>
      /// <returns>String representaion of value of the cell.</returns>
      public String Value( int fieldIndex )
      {
         if( fieldIndex >= miMaxCols || fieldIndex < 0 )
         {
            throw new XlsMaxFieldsException( "index is out of range" );
         }
         // Attempt to get value for a field and data type from the dbf file.
         // Nothing to convert. Return the NULL representation for the field type.
         if( fieldIndex >= mCell.Length )
         {
            return ( string ) XlsFieldType.Character.NullVal(); // Field beyond data record's cells, use Header's field type.
         }

         if( mCell[fieldIndex] == null || Convert.DBNull.Equals( mCell[fieldIndex] ) )
         {
            return ( string ) XlsFieldType.Character.NullVal();
         }

         // A column past the header's fields that lies within mCell has no field type and takes
         // the default case.
         switch( fieldIndex < mFields.Count ? mFields[fieldIndex].FieldType : XlsFieldType.Undefined )
         {
            case XlsFieldType.Character:
               return StringValue( fieldIndex ); // Field type is string/character.

            case XlsFieldType.Date:
               {
                  DateTime tempDate = DateValue( fieldIndex );
                  // A zero-tick date (DateTime.MinValue) is shown as an empty string.
                  if( tempDate.Ticks == 0 ) return "";
                  return tempDate.ToShortDateString();
               } // END Date fieldtype

            case XlsFieldType.DateTime:
               {
                  DateTime tempDate = DateValue( fieldIndex );
                  if( tempDate.Ticks == 0 ) return "";
                  return DataTypeConversion.ToString( tempDate, miDateTimeFormat );
               }

            case XlsFieldType.Boolean:
               return DataTypeConversion.ToString( BooleanValue( fieldIndex ));

            case XlsFieldType.Numeric:
               {
                  string numNumericString = DataTypeConversion.ToString( NumberValue( fieldIndex ) );
                  // The fraction is padded with zeros up to FieldPrecision; it is never cut short.
                  // For example, with precision 2, "3" becomes "3.00" and "3.5" becomes "3.50".
                  if( mFields[fieldIndex].FieldPrecision > 0 )
                  {
                     if( !numNumericString.Contains( '.' ) )
                     {
                        numNumericString += ".".PadRight( mFields[fieldIndex].FieldPrecision + 1, '0' );
                     }
                     else if( ( numNumericString.Length - numNumericString.LastIndexOf( '.' ) - 1 ) < mFields[fieldIndex].FieldPrecision )
                     {
                        numNumericString += new string( '0', mFields[fieldIndex].FieldPrecision - ( numNumericString.Length - numNumericString.LastIndexOf( '.' ) - 1 ) );
                     }

                  }
                  return numNumericString;
               } // END Numeric fieldtype

            default:
               return mCell[fieldIndex].ToString();
         }
      }

   }
}
