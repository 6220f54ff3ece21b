/*
 * Holds statistics about a delimited file; only FailedRowsLimit has logic.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace SolleVo.Data.Conversion
{
    public class DelimStats
    {
        #region Properties

        public System.Text.Encoding Encoding { get; internal set; } = System.Text.Encoding.GetEncoding(1252);

        public bool FieldCntNotEqual { get; internal set; }

        public ArrayList ECFail { get; internal set; } = new ArrayList();

        public int FailedRowsLimit
        {
            // Caps the limit at the number of recorded failures, and a stored -1, set by any
            // negative assignment, means no cap: limit 10 with 3 failures gives 3, with 25 gives
            // 10.
            get
            {
                if (_failedRowsLimit < 0) {return this.ECFail.Count;}
                else
                if (_failedRowsLimit >= this.ECFail.Count) { return this.ECFail.Count; }
                return _failedRowsLimit;
            }

            set
            {
                if (value < 0)
                {
                    _failedRowsLimit = -1;
                }
                else
                {
                    _failedRowsLimit = value;
                }
            }
        }

        private int _failedRowsLimit = 10;

        public int ProbableColCnt { get; internal set; }

        #endregion

    }
}
