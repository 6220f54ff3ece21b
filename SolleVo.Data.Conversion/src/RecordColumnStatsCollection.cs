using System.Collections.ObjectModel; // need for a collection framework

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// A collection class of RecordColumnStats to access column information simply.
    /// The data structure is a dynamic array (Collection) of RecordColumnStats objects.
    /// </summary>
    public class RecordColumnStatsCollection : Collection<RecordColumnStats>, IRecordColumnStatsCollection
    {
        /// <summary>
        /// The number of columns in the input file.
        /// </summary>
        /// <returns>An integer to indicate the number of columns in an input file.</returns>
        /// <seealso cref="SolleVo.Data.Conversion.RecordColumnStats"/>
        public int OriginalColumnCount()
        {
            int iCount=0;

            // Appended columns are expected to come after all original columns. Counting stops at
            // the first appended column, so an original column placed after it is not counted.
            for (iCount = 0; iCount < Count ; iCount++ )
            {
                if (this[iCount].Appended)
                    break;
            }
            return iCount;
        }

        /// <summary>
        /// The number of nonempty columns in an input file.
        /// </summary>
        /// <returns>An integer with a positive value.</returns>
        public int OriginalNonemptyColumns()
        {
            int iCount=0;
            int iCount2=0;

            for (iCount = 0; iCount < Count ; iCount++ )
            {
                if (this[iCount].Appended)
                    break;

                if (this[iCount].Width > 0)
                    iCount2++;
            }
            return iCount2;
        }

        /// <summary>
        /// This sums the widths of the original columns, stopping at the first appended column as
        /// the other counts do.
        /// </summary>
        public int OriginalRecordLengthFound()
        {
            int iCount=0;
            int iLen = 0;

            for (iCount = 0; iCount < Count; iCount++)
            {
                if (this[iCount].Appended)
                    break;
                iLen += this[iCount].Width;
            }
            return iLen;
        }
    }
}
