/*
 * Converts between the code-page byte in a DBF header, the DbfCodePage enum, Windows code-page
 * numbers and Encoding objects. FromCodePageByte maps a byte to an enum value, then gets the
 * encoding through ToEncoding, which goes through ToCodePage and DbfHeader.GetEncoding.
 * ToDbfCodePage maps an Encoding back to the enum.
 */
using System.Text;

namespace SolleVo.Data.Dbf
{
    public static class DbfCodePageExtensions
    {
        /// <summary>
        /// Get DBF code page and corresponding encoding from an associated byte read from a header.
        /// </summary>
        /// <returns></returns>
        public static (DbfCodePage codePage, Encoding defaultEncoding) FromCodePageByte(byte codePage, Encoding defaultEncoding)
        {
            DbfCodePage dbf = DbfCodePage.Undefined;

            switch (codePage)
            {
                // A zero byte keeps the caller's encoding instead of looking one up.
                case 0x00:
                    //unspecified by documentation, usually set by app
                    return (DbfCodePage.Undefined, defaultEncoding);
                // Both 0x01 and 0x1B map to DosUsa.
                case 0x01:
                case 0x1B:
                    dbf = DbfCodePage.DosUsa;
                    break;
                case 0x02:
                    dbf = DbfCodePage.DosMultilingual;
                    break;
                case 0x03:
                    dbf = DbfCodePage.WindowsAnsi;
                    break;
                case 0x04:
                    dbf = DbfCodePage.MacintoshStandard;
                    break;
                // Any other byte, such as 0x05, yields (Unsupported, defaultEncoding).
                default:
                    return (DbfCodePage.Unsupported, defaultEncoding);
            }
            
            // For example, 0x02 becomes DosMultilingual, then 850, then that code page's encoding.
            return (dbf, ToEncoding(dbf));
        }

        public static int ToCodePage(this DbfCodePage dbfCodePage)
        {
            switch (dbfCodePage)
            {
                case DbfCodePage.DosUsa: return 437;
                case DbfCodePage.DosMultilingual: return 850;
                case DbfCodePage.WindowsAnsi: return 1252;
                case DbfCodePage.MacintoshStandard: return 10000;
                // Undefined and Unsupported both resolve to 1252, so their encoding matches
                // WindowsAnsi.
                default: return 1252; //Sensible default, most likely to be used by anyone new, default Latin 1
            }
        }

        public static Encoding ToEncoding(this DbfCodePage dbfCodePage)
        {
            return DbfHeader.GetEncoding(dbfCodePage.ToCodePage());
        }

        public static DbfCodePage ToDbfCodePage(this Encoding encoding)
        {
            if (encoding == null)
            {
                return DbfCodePage.Undefined;
            }
            // Only four code pages are recognised. Any other returns Undefined, the same result as
            // null.
            switch (encoding.CodePage)
            {
                case 437: return DbfCodePage.DosUsa;
                case 850: return DbfCodePage.DosMultilingual;
                case 1252: return DbfCodePage.WindowsAnsi;
                case 10000: return DbfCodePage.MacintoshStandard;
                default: return DbfCodePage.Undefined;
            }
        }
    }
}
