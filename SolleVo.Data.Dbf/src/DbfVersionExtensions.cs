namespace SolleVo.Data.Dbf
{
    public static class DbfVersionExtensions
    {
        /// <summary>
        /// returns true if this dbf version is a Visual Foxpro type version.
        /// </summary>
        public static bool IsVFP(this DbfVersion t)
        {
            // VFP9 counts as VFP here, even though DbfWriter refuses to write it.
            return t == DbfVersion.VFP || t == DbfVersion.VFPAutoIncrement || t == DbfVersion.VFP9;
        }
    }
}
