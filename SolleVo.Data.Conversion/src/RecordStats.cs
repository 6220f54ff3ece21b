/*
 * Keeps per-column statistics in three lists: input columns in input order, output columns in
 * output order, and columns moved out of the output. AddColumn puts a clone in the input list and
 * the original in the output list, both with the same InputPosition, so FindInputColumn can later
 * match an output column back to its input column even after output columns are inserted or
 * removed. The length and count totals are plain fields that callers fill in.
 */
using System.Collections.Generic;

namespace SolleVo.Data.Conversion
{
  public class RecordStats : IRecordStats
    {
        /// <summary>
        /// Set by OutputStats.CalculateStatistics to either the truncated or the found length, plus
        /// one per blank original column unless blank columns are omitted.
        /// </summary>
        private int iRecordLength;
        //Gets or sets the record length with the field length
        //reduced to conform to hard-coded limits.
        private int iRecordLengthTruncated;
        //Gets or sets the record length including longer fields.
        private int iRecordLengthFound;
        //Gets or sets the number of nonempty columns included in an output file.
        private int iNonemptyColumns;

        /// <summary>
        /// Output order; entries may be inserted, removed or moved to the ignore list, so an index
        /// here need not equal an input position.
        /// </summary>
        private RecordColumnStatsCollection oColumnStats;
        private RecordColumnStatsCollection oInputColumnStats;
        private RecordColumnStatsCollection oIgnoreColumnStats;

        #region Properties
        public int RecordLength
        {
            get { return this.iRecordLength; }
            set { this.iRecordLength = value; }
        }

        public int RecordLengthTruncated
        {
            get { return this.iRecordLengthTruncated; }
            set { this.iRecordLengthTruncated = value; }
        }

        public int RecordLengthFound
        {
            get { return this.iRecordLengthFound; }
            set { this.iRecordLengthFound = value; }
        }

        public int NonemptyColumns
        {
            get { return this.iNonemptyColumns; }
            set { this.iNonemptyColumns = value; }
        }

        public RecordColumnStatsCollection OutputColumnStats
        {
            get { return this.oColumnStats; }
            set { this.oColumnStats = value; }
        }

        public RecordColumnStatsCollection InputColumnStats
        {
            get { return this.oInputColumnStats; }
            set { this.oInputColumnStats = value; }
        }

        public RecordColumnStatsCollection IgnoreColumnStats
        {
            get { return this.oIgnoreColumnStats; }
            set { this.oIgnoreColumnStats = value; }
        }

        #endregion

        public RecordColumnStats FindInputColumn(RecordColumnStats OutputColumnStat)
        {
            int iInputPosition = OutputColumnStat.InputPosition;

            // A negative InputPosition (the default of -1) means the column has no input
            // counterpart, so null is returned.
            if (iInputPosition >= 0)
            {
      
                // AddColumn gives each input entry an InputPosition equal to its index, so the
                // direct lookup normally hits; the scan below covers lists built some other way.
                if (InputColumnStats.Count > iInputPosition && InputColumnStats[iInputPosition] != null && InputColumnStats[iInputPosition].InputPosition == iInputPosition)
                    return InputColumnStats[iInputPosition];

                foreach (RecordColumnStats InputColumn in InputColumnStats)
                    if (InputColumn != null && InputColumn.InputPosition == iInputPosition)
                        return InputColumn;

                return null;
            }
            else
                return null;
        }

        public RecordStats()
        {
            this.RecordLength = 0;
            this.RecordLengthTruncated = 0;
            this.RecordLengthFound = 0;
            this.NonemptyColumns = 0;

            this.OutputColumnStats = new RecordColumnStatsCollection();
            this.InputColumnStats = new RecordColumnStatsCollection();
            this.IgnoreColumnStats = new RecordColumnStatsCollection();

        }

        public RecordStats(int iNumColumns)
        {
            this.RecordLength = 0;
            this.RecordLengthTruncated = 0;
            this.RecordLengthFound = 0;
            this.NonemptyColumns = 0;

            this.OutputColumnStats = new RecordColumnStatsCollection();
            this.InputColumnStats = new RecordColumnStatsCollection();
            this.IgnoreColumnStats = new RecordColumnStatsCollection();

            // Counts from 1 up to iNumColumns inclusive; zero or a negative count leaves all three
            // lists empty.
            for (int iCount = 1; iNumColumns >= iCount; iCount++)
                this.AddColumn();
        }

        public void AddColumn()
        {
            // The same new object goes to the output list and a clone goes to the input list, so
            // later updates to output stats leave the input entry unchanged.
            RecordColumnStats oColumnStat = new RecordColumnStats();
            oColumnStat.InputPosition = this.InputColumnStats.Count;
            this.InputColumnStats.Add(oColumnStat.Clone());
            this.OutputColumnStats.Add(oColumnStat);
        }

        public void AddColumn(RecordColumnStats oColumnStats, bool bAddToInputColumnStats)
        {
            // Cloning first means later changes by the caller don't reach the stored entry;
            // without bAddToInputColumnStats the clone keeps whatever InputPosition the caller
            // set.
            oColumnStats = oColumnStats.Clone();
            if (bAddToInputColumnStats)
            {
                oColumnStats.InputPosition = this.InputColumnStats.Count;
                this.InputColumnStats.Add(oColumnStats.Clone());
            }
            this.OutputColumnStats.Add(oColumnStats);
        }

        public void InsertColumn(int iColumnPosition, RecordColumnStats oColumnStats)
        {
            // Only the output list changes; the clone keeps the argument's InputPosition for
            // FindInputColumn.
            this.OutputColumnStats.Insert(iColumnPosition, oColumnStats.Clone());
        }

        public void IgnoreColumn(int iInputPosition)
        {
            for (int iCount = 0; iCount < OutputColumnStats.Count; iCount++)
            {
                if (OutputColumnStats[iCount].InputPosition == iInputPosition)
                {
                    // The same object moves to the ignore list, not a clone, so it keeps the stats
                    // gathered so far.
                    this.IgnoreColumnStats.Add(OutputColumnStats[iCount]);
                    OutputColumnStats.RemoveAt(iCount);
                }
            }
        }

        public void RemoveColumn(RecordColumnStats oColumnStats)
        {
            // Collection.Remove matches by default equality, which is reference equality here, so
            // pass the object taken from OutputColumnStats, not a clone; the input list is
            // untouched.
            this.OutputColumnStats.Remove(oColumnStats);
        }
    }
}
