/*
 * Names DBF header version bytes. Unsupported is -1, which no header byte can hold.
 */
namespace SolleVo.Data.Dbf
{
    public enum DbfVersion
    {
        Fox2x = 0x03,
        VFP = 0x30,
        VFPAutoIncrement = 0x31,
        VFP9 = 0x32,
        dBASEIIIMemo = 0x83,
        Fox2xMemo = 0xF5,
        Unsupported = -1
    }
}
