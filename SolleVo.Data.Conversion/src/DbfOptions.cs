/*
 * Holds two boolean DBF settings; both stay false until set.
 */
namespace SolleVo.Data.Conversion
{
    public class DbfOptions
    {
        #region Properties

        public bool DbfDoNotErrorOnUnsupportedFieldType { get; set; }

        public bool TruncateData { get; set; }

        #endregion
    }
}
