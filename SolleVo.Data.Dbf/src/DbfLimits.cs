namespace SolleVo.Data.Dbf
{
    /// <summary>
    /// These are documented limits of Dbf files in general.
    /// Some are maximums that may not be safe to use in all software packages.
    /// </summary>
    public enum DbfLimits
    {
        NameLength = 11,
        MaxFieldLength = 254,
        MaxFieldLengthNumeric = 20,
        MaxFieldPrecision = 18,
        /// <summary>
        /// The record length limit is well under 65535, so a record length always fits in the
        /// 16-bit header field.
        /// </summary>
        MaxRecordLength = 65500,
        MaxFieldsPerRecord = 255,
        /// <summary>
        /// The file size limit is int.MaxValue, which matches the int casts used for record counts.
        /// </summary>
        MaxFileSize = int.MaxValue, //2147483647 (documented 2GB limit)
        MaxRecords = 1000000000,
        MinAutoIncrementNext = int.MinValue, //-2147483648
        MaxAutoIncrementNext = int.MaxValue, //2147483647
        MinAutoIncrementStep = 1,
        MaxAutoIncrementStep = 255
    }
}
