using System;
using System.Collections;
using System.Collections.Generic;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// An array comparer class that is used when sorting data into ascending order.
    /// </summary>
    /// <remarks> The ArrayList object provides this feature by passing the result of this
    /// to its Sort method.
    /// 
    /// Define an object of this type by stating:
    /// 
    /// <code>ArrayComparer ObjectName = new ArrayComparer(FieldBeingSortedIndex);
    /// </code>
    /// </remarks>
    public class ArrayComparer : IComparer
    {
        private int ix;

        /// <summary>
        /// Stores an integer value so that the class can sort on a particular column
        /// of an input file.
        /// </summary>
        /// <param name="iSortFieldIndex">An integer giving a column number (most often this
        /// is done for column number 1, or allow the sort to be user selectable).</param>
        public ArrayComparer(int iSortFieldIndex)
        {
            // This index is used directly as an array index, so each compared row must have more
            // than ix elements.
            ix = iSortFieldIndex;
        }


        /// <summary>
        /// This method is called by the conversion class to determine the order of
        /// fields as they are being sorted in ascending order.
        /// </summary>
        /// <param name="x">An array containing a string of output characters, one character at
        /// a time, that will be compared to a new array.</param>
        /// <param name="y">An array containing a string of output characters, one character at
        /// a time, that will be compared to the other array.</param>
        /// <returns>An integer: positive if x&gt;y, neative if x&lt;y, and zero if x==y.</returns>
        public int Compare(Object x, Object y)
        {
            // The elements must implement IComparable and be of types that compare with each
            // other. A null element at position x throws.
            IComparable xElement = (IComparable)((Array)x).GetValue(ix);
            IComparable yElement = (IComparable)((Array)y).GetValue(ix);

            return xElement.CompareTo(yElement);
        }
    }
}
