using System;
using System.Data.SqlClient;
using System.Data;


/// <summary>
/// Summary description for Database utilities.
/// </summary>
namespace SolleVo.Data.Utility
{
	public static class Database
	{
		#region SqlWildcard
		///***************************************************************************
		/// <summary>Converts a vb.net style wildcard string to a SQL wildcard string.</summary>
		/// <remarks>
		/// Conversion to SQL wildcards is performed in the following ways:
		/// <list type="bullet">
		///		<item>? converted to _ (question to underscore)</item>
		///		<item>* converted to % (star to percent)</item>
		///		<item>\ and next character kept in tact (backslash to escape char)</item>
		///		<item>[ converted to \[ (left square bracket to escaped left square bracket)</item>
		///		<item>] converted to \] (right square bracket to escaped right square bracket)</item>
		///		<item>% converted to \% (percent to escaped percent)</item>
		///		<item>_ converted to \_ (underscore to escaped underscore)</item>
		///		<item>all other characters remain the same</item>
		///		<item>trailing % characters will be removed</item>
		/// </list>
		/// </remarks>
		/// <param name="sWildcard">Wildcard string to be converted.</param>
		/// <param name="bImpliedEndWildcard">Removes trailing % characters.</param>
		/// <returns>Converted SQL wildcard string.</returns>
		public static string SqlWildcard(string sWildcard, bool bImpliedEndWildcard)
		{
			// Example: "ab*" becomes "ab%", or "ab" when bImpliedEndWildcard is set. "5%?" becomes
			// "5\%_" and "\*x" becomes "*x".
			string sReturn = "";
			bool bEscaped = false;

			// A null sWildcard throws here. An empty one returns "".
			foreach(char c in sWildcard)
			{
				switch(c)
				{
					// A lone backslash emits nothing by itself. It only sets bEscaped, so the
					// character after it is read literally. Two backslashes in a row emit an
					// escaped backslash, "\\", which matches one literal backslash.
					case '\\':
						// Kept until next iteration.
						if (bEscaped)
						{
							sReturn += @"\\";
							bEscaped = false;
						}
						else
							bEscaped = true;
						break;
					// An escaped "?" stays a literal "?". An unescaped one becomes the SQL
					// single-character wildcard "_".
					case '?':
						if (bEscaped)
						{
							sReturn += "?";
							bEscaped = false;
						}
						else
							sReturn += "_";
						break;
					// An escaped "*" stays a literal "*". An unescaped one becomes the SQL
					// any-length wildcard "%".
					case '*':
						if (bEscaped)
						{
							sReturn += "*";
							bEscaped = false;
						}
						else
							sReturn += "%";
						break;
					// The SQL wildcard characters "[", "]", "%" and "_" are always emitted with a
					// backslash in front, whether or not bEscaped is set. This keeps them literal
					// when the pattern is used with a backslash escape character.
					case '[':
						sReturn += @"\[";
						break;
					case ']':
						sReturn += @"\]";
						break;
					case '%':
						sReturn += @"\%";
						break;
					case '_':
						sReturn += @"\_";
						break;
					default:
						if (bEscaped)
							bEscaped = false;
						sReturn += c.ToString();
						break;
				}

				// Any character other than a backslash ends the escape. The flag therefore never
				// carries past the character that follows it.
				if (c != '\\')
					bEscaped = false;
			}

			// The trimming happens after conversion so that it sees SQL "%" characters and not the
			// "*" input.
			if (bImpliedEndWildcard)
			{
				// Only unescaped trailing "%" characters are removed. The check for "\%" stops the
				// loop at a literal percent. Example: "a**" becomes "a%%", which trims to "a",
				// while "a\%" is left unchanged.
				while(sReturn.EndsWith("%") && !sReturn.EndsWith(@"\%"))
					sReturn = sReturn.Substring(0, sReturn.Length - 1);
			}

			return sReturn;
		}
		#endregion

		#region DB stuff
		///***************************************************************************
		/// <summary>Determines if the object passed in is DBNull</summary>
		/// <param name="o">the object to test</param>
		/// <returns>True if the object is DBNull</returns>
		public static bool IsDBNull(object o)
		{
			// This is a reference comparison against the DBNull singleton. A plain null returns
			// false.
			return(o == System.DBNull.Value);
		}

		///***************************************************************************
		/// <summary>Opens the database connection.</summary>
		/// <param name="oCon"> the database connection</param>
		/// <param name="sConnectionString"> the database connection string</param>
		/// <returns>True if connection started successfully</returns>

		public static bool OpenDatabase(ref SqlConnection oCon, string sConnectionString)
		{
			// A null oCon throws before any check is made.
			bool bStatus = false;

			// A connection string is only assigned while the connection is Closed, since
			// SqlConnection allows it to be set only then. Any other state that is not Open, such
			// as Connecting or Broken, returns false without touching the connection.
			if(oCon.State == ConnectionState.Closed)
			{
				try
				{
					oCon.ConnectionString = sConnectionString;
					oCon.Open();
					bStatus = true;
				}
				catch
				{
					bStatus = false;
				}
			}
			else if (oCon.State == ConnectionState.Open)
			{
				bStatus = true;
			}

			return bStatus;
		}

		///***************************************************************************
		/// <summary>Initialize the SQL command with a set timeout parameter (90 seconds).</summary>
		/// <param name="oCom"> the SQL command</param>
		/// <param name="oCon"> the database connection</param>

		public static void CmdInit(ref SqlCommand oCom, ref SqlConnection oCon)
		{
			// The default command timeout is 90 seconds.
			CmdInit(ref oCom, ref oCon, 90);
		}

		///***************************************************************************
		/// <summary>Initialize the SQL command with the given timeout parameter.</summary>
		/// <param name="oCom"> the SQL command</param>
		/// <param name="oCon"> the database connection</param>
		/// <param name="iCommandTimeout">timeout in seconds</param>

		public static void CmdInit(ref SqlCommand oCom, ref SqlConnection oCon, int iCommandTimeout)
		{
			oCom.Connection = oCon;
			// The parameters are cleared so that a reused command does not keep those of an
			// earlier call. Parameters must be added after this call, not before.
			oCom.Parameters.Clear();
			// Every command set up here runs as a stored procedure. CommandText must be the
			// procedure name.
			oCom.CommandType = CommandType.StoredProcedure;
			oCom.CommandTimeout = iCommandTimeout;
		}

		///***************************************************************************
		/// <summary>Closes the database connection and releases its resources.</summary>
		/// <param name="oCon">The database connection</param>

		public static void CleanUpDB(ref SqlConnection oCon)
		{
			if( oCon.State == ConnectionState.Open)
			{
				try
				{
					oCon.Close();
				}
				catch
				{

				}
			}

			// This second close covers states other than Open and Closed, such as Broken, that the
			// first check skips.
			if( oCon.State != ConnectionState.Closed)
			{
				try
				{
					oCon.Close();
				}
				catch
				{

				}
			}

			// Dispose is always attempted, and every error during cleanup is swallowed. The method
			// never throws unless oCon itself is null.
			try
			{
				oCon.Dispose();
			}
			catch
			{

			}

		}

		///***************************************************************************
		/// <summary>Determines if a table has rows in it.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <returns>True if there are rows in the table, false otherwise. </returns>

		public static bool TableHasRows(ref DataSet dsData, string strTable )
		{
			bool bHasRows = false;

			 if(!IsDSNull(ref dsData))
			 {
				// A table that is missing, like a null dataset, counts as having no rows.
				if(dsData.Tables.Contains(strTable))
				{
					if(dsData.Tables[strTable].Rows.Count > 0)
					{
						bHasRows = true;

					}
				}
			}

			return bHasRows;
		}

		///***************************************************************************
		/// <summary>Determines if a table has rows in it.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="intTableIndex">The index to the table in the dataset.</param>
		/// <returns>True if there are rows in the table, false otherwise. </returns>

		public static bool TableHasRows(ref DataSet dsData, int intTableIndex )
		{
			bool bHasRows = false;

			if(!IsDSNull(ref dsData))
			{
				// The Count check guards only the upper end. The index must not be negative.
				if(dsData.Tables.Count > intTableIndex)
				{
					if(dsData.Tables[intTableIndex].Rows.Count > 0)
					{
						bHasRows = true;
					}
				}
			}

			return bHasRows;
		}

		///***************************************************************************
		/// <summary>Determines if a dataset is null.</summary>
		/// <param name="dsData">The dataset in question</param>
		/// <returns>True if the dataset is null, false otherwise. </returns>

		public static bool IsDSNull(ref DataSet dsData)
		{
			bool bReturn = false;

			if(dsData == null)
			{
				bReturn = true;
			}
			return bReturn;
		}

		#region IsColNull
		///***************************************************************************
		/// <summary>Determines if a column in a dataset is null.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look int (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataSet dsData, string strTable, int intRow, string strColName)
		{
			// There is no null check on the dataset. A missing table or column, or a row number
			// out of range, throws instead of returning true.
			bool bReturn = true;

			if(dsData.Tables[strTable].Rows[intRow][strColName] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}

		///***************************************************************************
		/// <summary>Determines if a column in a dataset is null.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="bTestColExists">If true, then check if the column exists before doing anything else.</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataSet dsData, string strTable, int intRow, string strColName, bool bTestColExists)
		{
			bool bReturn = true;

			// When bTestColExists is set, a missing column reports true, so callers treat it the
			// same as a null value. The table must still exist, or this line throws.
			if(bTestColExists && (dsData.Tables[strTable].Columns.Contains(strColName) == false))
			{
				bReturn = true;
				return bReturn;
			}
			if(dsData.Tables[strTable].Rows[intRow][strColName] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}

		///***************************************************************************
		/// <summary>Determines if a column is null.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="intTableIndex">The index to the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="intColIndex">The index to the column name to look in (zero based).</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataSet dsData, int intTableIndex, int intRow, int intColIndex)
		{
			bool bReturn = true;

			if(dsData.Tables[intTableIndex].Rows[intRow][intColIndex] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}

		///***************************************************************************
		/// <summary>Determines if a column in a datarow is null.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataRow drRow, string strColName )
		{
			bool bReturn = true;

			if(drRow[strColName] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}

		///***************************************************************************
		/// <summary>Determines if a column in a datarow is null.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="drvVersion">The version of the data you want to see.</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataRow drRow, string strColName, DataRowVersion drvVersion )
		{
			bool bReturn = true;

			// For the DataRowVersion overloads, asking for a version the row does not have throws.
			// An example is Original on an added row.
			if(drRow[strColName, drvVersion ] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}

		///***************************************************************************
		/// <summary>Determines if a column in a datarow is null.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="intColIndex">The index to the column name to look in (zero based).</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataRow drRow, int intColIndex )
		{
			bool bReturn = true;

			if(drRow[intColIndex] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}

		///***************************************************************************
		/// <summary>Determines if a column is null.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="drvVersion">The version of the data you want to see.</param>
		/// <returns>True if the column is null, false otherwise. </returns>

		public static bool IsColNull(ref DataSet dsData, string strTable, int intRow, string strColName, DataRowVersion drvVersion)
		{
			bool bReturn = true;

			if(dsData.Tables[strTable].Rows[intRow][strColName,drvVersion] != System.DBNull.Value)
			{
				bReturn = false;
			}

			return bReturn;
		}
		#endregion IsColNull

		#region ColVal
		///***************************************************************************
		/// <summary>Returns the value of a column.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="drvVersion">The version of the data you want to see.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataSet dsData,  string strTable, int intRow, string strColName, DataRowVersion drvVersion)
		{
			return(dsData.Tables[strTable].Rows[intRow][strColName,drvVersion]);
		}

		///***************************************************************************
		/// <summary>Returns the value of a column.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataSet dsData, string strTable, int intRow, string strColName)
		{
			return(dsData.Tables[strTable].Rows[intRow][strColName]);
		}

		///***************************************************************************
		/// <summary>Returns the value of a column.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="intTableIndex">The index to the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="intColIndex">The index to the column name to look in (zero based).</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataSet dsData, int intTableIndex, int intRow, int intColIndex)
		{
			return (dsData.Tables[intTableIndex].Rows[intRow][intColIndex] );
		}

		///***************************************************************************
		/// <summary>Returns the value of a column.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">the column name of interest.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataRow drRow, string strColName )
		{
			return(drRow[strColName]);
		}

		///***************************************************************************
		/// <summary>Returns the value of a column.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="intColIndex">the column index of interest.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataRow drRow, int intColIndex )
		{
			return(drRow[intColIndex]);
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="oDefaultVal"> the value to return if the value in the dataset is null.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataSet dsData, string strTable, int intRow, string strColName, object oDefaultVal)
		{

			// The default is returned only for DBNull. Any other value, including an empty string
			// or zero, is returned as stored. The cell is looked up twice, once for the test and
			// once for the value.
			if(IsColNull(ref dsData, strTable, intRow, strColName) == false)
			{
				return(dsData.Tables[strTable].Rows[intRow][strColName]);
			}
			else
			{
				return(oDefaultVal);
			}
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="intTableIndex">The index to the table in the dataset.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="intColIndex">The index to the column name to look in (zero based).</param>
		/// <param name="oDefaultVal"> the value to return if the value in the dataset is null.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataSet dsData, int intTableIndex, int intRow, int intColIndex, object oDefaultVal)
		{

			if(IsColNull(ref dsData, intTableIndex, intRow, intColIndex ) == false)
			{
				return (dsData.Tables[intTableIndex].Rows[intRow][intColIndex] );
			}
			else
			{
				return (oDefaultVal);
			}
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">the column name of interest.</param>
		/// <param name="oDefaultVal"> the value to return if the value in the datarow is null.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataRow drRow, string strColName, object oDefaultVal)
		{

			if(IsColNull(ref drRow, strColName ) == false)
			{
				return(drRow[strColName]);
			}
			else
			{
				return(oDefaultVal);
			}
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="intColIndex">the column index of interest.</param>
		/// <param name="oDefaultVal"> the value to return if the value in the datarow is null.</param>
		/// <returns>The value of the column</returns>

		public static object ColVal(ref DataRow drRow, int intColIndex, object oDefaultVal)
		{

			if(IsColNull(ref drRow, intColIndex ) == false)
			{
				return(drRow[intColIndex]);
			}
			else
			{
				return(oDefaultVal);
			}
		}
		#endregion ColVal

		#region ColStringVal
		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="sDefault"> the value to return if the value in the dataset is null.</param>
		/// <returns>The value of the column</returns>

		public static string ColStringVal(ref DataSet dsData, string strTable, int intRow, string strColName,string sDefault)
		{
			// If sDefault is null and the column is DBNull, Convert.ToString gives "", not null.
			return( Convert.ToString(ColVal(ref dsData, strTable, intRow, strColName, (object)sDefault) ));
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">the column name of interest.</param>
		/// <param name="sDefault"> the value to return if the value in the datarow is null.</param>
		/// <returns>The value of the column</returns>

		public static string ColStringVal(ref DataRow drRow, string strColName, string sDefault)
		{
			return( Convert.ToString(ColVal(ref drRow, strColName, (object)sDefault) ));
		}
		#endregion ColStringVal

		#region ColIntVal
		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="iDefault"> the value to return if the value in the dataset is null.</param>
		/// <returns>The value of the column</returns>

		public static int ColIntVal(ref DataSet dsData, string strTable, int intRow, string strColName,int iDefault)
		{
			// Convert.ToInt32 parses string values and rounds fractional ones to the nearest even
			// integer. Example: 2.5 gives 2 and 3.5 gives 4. Text that is not numeric throws a
			// FormatException, and values beyond the int range throw an OverflowException.
			return( Convert.ToInt32(ColVal(ref dsData, strTable, intRow, strColName, (object)iDefault) ));
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">the column name of interest.</param>
		/// <param name="iDefault"> the value to return if the value in the datarow is null.</param>
		/// <returns>The value of the column</returns>

		public static int ColIntVal(ref DataRow drRow, string strColName,int iDefault)
		{
			return( Convert.ToInt32(ColVal(ref drRow, strColName, (object)iDefault) ));
		}
		#endregion ColIntVal

		#region ColDateTimeVal
		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="dtDefault"> the value to return if the value in the dataset is null.</param>
		/// <returns>The value of the column</returns>

		public static DateTime ColDateTimeVal(ref DataSet dsData, string strTable, int intRow, string strColName,DateTime dtDefault)
		{
			// A string value is parsed with the current culture. Text that is not a date throws a
			// FormatException.
			return( Convert.ToDateTime(ColVal(ref dsData, strTable, intRow, strColName, (object)dtDefault) ));
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">the column name of interest.</param>
		/// <param name="dtDefault"> the value to return if the value in the datarow is null.</param>
		/// <returns>The value of the column</returns>

		public static DateTime ColDateTimeVal(ref DataRow drRow, string strColName,DateTime dtDefault)
		{
			return( Convert.ToDateTime(ColVal(ref drRow, strColName, (object)dtDefault) ));
		}
		#endregion ColDateTimeVal

		#region ColBoolVal
		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="dsData">The dataset that contains the data.</param>
		/// <param name="strTable">The name of the table.</param>
		/// <param name="intRow">The row number to look in (zero based).</param>
		/// <param name="strColName">The column name to look in.</param>
		/// <param name="bDefault"> the value to return if the value in the dataset is null.</param>
		/// <returns>The value of the column</returns>

		public static bool ColBoolVal(ref DataSet dsData, string strTable, int intRow, string strColName,bool bDefault)
		{
			// Numeric values convert as nonzero giving true. Strings must be "True" or "False",
			// ignoring case, or a FormatException is thrown.
			return( Convert.ToBoolean(ColVal(ref dsData, strTable, intRow, strColName, (object)bDefault) ));
		}

		///***************************************************************************
		/// <summary>Returns the value of a column after checking if it's null.  If the value
		/// is null, returns the default value passed in.</summary>
		/// <param name="drRow">The datarow that contains the data.</param>
		/// <param name="strColName">the column name of interest.</param>
		/// <param name="bDefault"> the value to return if the value in the datarow is null.</param>
		/// <returns>The value of the column</returns>

		public static bool ColBoolVal(ref DataRow drRow, string strColName,bool bDefault)
		{
			return( Convert.ToBoolean(ColVal(ref drRow, strColName, (object)bDefault) ));
		}
		#endregion ColBoolVal

		#endregion DB stuff
	}
}
