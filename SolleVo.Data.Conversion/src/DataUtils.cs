/*
 * Static helpers that test and read ADO.NET DataSet, DataTable and DataRow contents. The
 * TableHasRows overloads return false instead of throwing when the set is null, the table is
 * absent or it has no rows. IsColNull reports whether a cell holds DBNull.Value. ColVal returns
 * the raw cell, and its default-taking overloads call IsColNull first and substitute the default
 * for DBNull. ColStringVal, ColIntVal and ColDateTimeVal pass their default through ColVal and
 * convert whatever comes back. No method assigns to its ref parameters, so ref only forces callers
 * to pass variables.
 */
using System;
using System.Linq;
using System.Data;

namespace SolleVo.Data.Conversion
{
    public static class DataUtils
    {
        internal static bool TableHasRows(ref DataSet dsData, string strTable)
        {
            bool blnTableHasRows = false;

            // Contains is checked before the name lookup, so a missing table yields false rather
            // than an exception.
            if (IsDSNull(ref dsData) == false  &&  dsData.Tables.Contains(strTable)  &&  dsData.Tables[strTable].Rows.Count > 0)
            {
                blnTableHasRows = true;
            }

            return blnTableHasRows;
        }

        internal static bool TableHasRows(ref DataSet dsData, int intTableIndex)
        {
            bool blnTableHasRows = false;
            
            // Comparing Tables.Count with the index keeps the lookup in range for indexes past the
            // end; a set with 2 tables and index 2 returns false.
            if (IsDSNull(ref dsData) == false && dsData.Tables.Count > intTableIndex && dsData.Tables[intTableIndex].Rows.Count > 0)
            {
                blnTableHasRows = true;
            }

            return blnTableHasRows;
        }

        internal static bool TableHasRows(ref DataTable dtData)
        {
            bool blnTableHasRows = false;

            if (dtData != null  && dtData.Rows.Count > 0)
            {
                blnTableHasRows = true;
            }

            return blnTableHasRows;
        }

        /// <summary>
        /// Only tests for a null reference; a DataSet with no tables still counts as non-null.
        /// </summary>
        internal static bool IsDSNull(ref DataSet dsData)
        {
            bool blnIsDSNull = false;

            if (dsData == null)
            {
                blnIsDSNull = true;
            }

            return blnIsDSNull;
        }

        /// <summary>
        /// Unlike TableHasRows, this overload does not check that the table, row or column exists,
        /// so a bad name or index throws from the collection or row indexers.
        /// </summary>
        internal static bool IsColNull(ref DataSet dsData, string strTable, int intRow, string strColName)
        {
            bool blnRet = true;

            if (dsData.Tables[strTable].Rows[intRow][strColName] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        /// <summary>
        /// With bTestColExists true, a missing column counts as null and returns true; with it
        /// false this behaves like the four-argument overload.
        /// </summary>
        internal static bool IsColNull(ref DataSet dsData, string strTable, int intRow, string strColName, bool bTestColExists)
        {
            bool blnRet = true;

            if (bTestColExists && !dsData.Tables[strTable].Columns.Contains(strColName)) 
            {
                blnRet = true;
                return blnRet;
            }

            if (dsData.Tables[strTable].Rows[intRow][strColName] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        internal static bool IsColNull(ref DataSet dsData, int intTableIndex, int intRow, int intColIndex)
        {
            bool blnRet = true;

            if (dsData.Tables[intTableIndex].Rows[intRow][intColIndex] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        internal static bool IsColNull(ref DataRow drRow, string strColName)
        {
            bool blnRet = true;

            if (drRow[strColName] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        /// <summary>
        /// The version picks which copy of the value is tested, e.g. Original after an edit; asking
        /// for a version the row lacks throws from the DataRow indexer.
        /// </summary>
        internal static bool IsColNull(ref DataRow drRow, string strColName, DataRowVersion drvVersion)
        {
            bool blnRet = true;

            if (drRow[strColName, drvVersion] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        internal static bool IsColNull(ref DataRow drRow, int intColIndex)
        {
            bool blnRet = true;

            if (drRow[intColIndex] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        internal static bool IsColNull(ref DataSet dsData, string strTable, int intRow, string strColName, DataRowVersion drvVersion)
        {
            bool blnRet = true;

            if (dsData.Tables[strTable].Rows[intRow][strColName, drvVersion] != System.DBNull.Value)
            {
                blnRet = false;
            }

            return blnRet;
        }

        internal static System.Object ColVal(ref DataSet dsData, string strTable, int intRow, string strColName, DataRowVersion drvVersion)
        {
            return dsData.Tables[strTable].Rows[intRow][strColName, drvVersion];
        }

        internal static System.Object ColVal(ref DataSet dsData, string strTable, int intRow, string strColName)
        {
            return dsData.Tables[strTable].Rows[intRow][strColName];
        }

        internal static System.Object ColVal(ref DataSet dsData, int intTableIndex, int intRow, int intColIndex)
        {
            return dsData.Tables[intTableIndex].Rows[intRow][intColIndex];
        }

        internal static System.Object ColVal(ref DataRow drRow, string strColName)
        {
            return drRow[strColName];
        }

        internal static System.Object ColVal(ref DataRow drRow, int intColIndex)
        {
            return drRow[intColIndex];
        }

        /// <summary>
        /// Returns oDefaultVal only for DBNull.Value; any other stored value, even an empty string,
        /// is returned unchanged.
        /// </summary>
        internal static System.Object ColVal(ref DataSet dsData, string strTable, int intRow, string strColName, object oDefaultVal)
        {
            if (IsColNull(ref dsData, strTable, intRow, strColName) == false)
            {
                return dsData.Tables[strTable].Rows[intRow][strColName];
            }
            else
            {
                return oDefaultVal;
            }
        }

        internal static System.Object ColVal(ref DataSet dsData, int intTableIndex, int intRow, int intColIndex, object oDefaultVal)
        {
            if (IsColNull(ref dsData, intTableIndex, intRow, intColIndex) == false)
            {
                return dsData.Tables[intTableIndex].Rows[intRow][intColIndex];
            }
            else
            {
                return oDefaultVal;
            }
        }

        internal static System.Object ColVal(ref DataRow drRow, string strColName, object oDefaultVal)
        {
            if (IsColNull(ref drRow, strColName) == false)
            {
                return drRow[strColName];
            }
            else
            {
                return oDefaultVal;
            }
        }

        internal static System.Object ColVal(ref DataRow drRow, int intColIndex, object oDefaultVal)
        {
            if (IsColNull(ref drRow, intColIndex) == false)
            {
                return drRow[intColIndex];
            }
            else
            {
                return oDefaultVal;
            }
        }

        /// <summary>
        /// The default is boxed so it can pass through ColVal and come back unchanged;
        /// Convert.ToString then turns either it or the cell value into text.
        /// </summary>
        internal static string ColStringVal(ref DataSet dsData, string strTable, int intRow, string strColName, string sDefault)
        {
            System.Object oDefault = sDefault;
            return System.Convert.ToString(ColVal(ref dsData, strTable, intRow, strColName, oDefault));
        }

        internal static string ColStringVal(ref DataRow drRow, string strColName, string sDefault)
        {
            return System.Convert.ToString(ColVal(ref drRow, strColName, (object)sDefault));
        }

        /// <summary>
        /// The default replaces only DBNull; a stored "12" becomes 12, but a value Convert.ToInt32
        /// cannot handle, such as "abc", throws FormatException and does not fall back.
        /// </summary>
        internal static int ColIntVal(ref DataSet dsData, string strTable, int intRow, string strColName, int iDefault)
        {
            System.Object oDefault = iDefault;
            return System.Convert.ToInt32(ColVal(ref dsData, strTable, intRow, strColName, oDefault));
        }

        /// <summary>
        /// Same rule as ColIntVal: DBNull yields dtDefault, while an unparseable value throws from
        /// Convert.ToDateTime.
        /// </summary>
        internal static DateTime ColDateTimeVal(ref DataSet dsData, string strTable, int intRow, string strColName, DateTime dtDefault)
        {
            System.Object oDefault = dtDefault;
            return System.Convert.ToDateTime(ColVal(ref dsData, strTable, intRow, strColName, oDefault));
        }

    }
}
