using SolleVo.Usps.PostalCode;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Represents one item in the Advanced Pallets Selection table for AQua Remote, LCS and GCS.
    /// </summary>
    public struct AQPresortPalletAdvancedItem
    {
        /// <summary>
        /// Available is a long like the default, range and warning values below, while SortOrder
        /// is text like the *Field members.
        /// </summary>
        public long Available;
        public string SortOrder;
        public string PalletId;
        public string Label;
        public string CreateField;
        public string MinWeightField;
        public string MaxWeightField;
        public string MinLayersField;
        public string MaxLayersField;
        /// <summary>
        /// Each minimum weight has a default, an allowed low/high range and separate low/high
        /// warning levels, so a value can be accepted yet still warned about; the maximum and layer
        /// settings carry only a default and a range.
        /// </summary>
        public long MinWeightDefault;
        public long MinWeightRangeLow;
        public long MinWeightLowWarning;
        public long MinWeightRangeHigh;
        public long MinWeightHighWarning;
        public long MaxWeightDefault;
        public long MaxWeightRangeLow;
        public long MaxWeightRangeHigh;
        public long MinLayersDefault;
        public long MinLayersRangeLow;
        public long MinLayersRangeHigh;
        public long MaxLayersDefault;
        public long MaxLayersRangeLow;
        public long MaxLayersRangeHigh;
    }
}
