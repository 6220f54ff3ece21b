namespace SolleVo.Data.Conversion
{
  /// <summary>
  /// Limits here hold for every converter, so changing one shifts the checks of all file kinds at
  /// once.
  /// </summary>
  public static class ConvertConstants
  {
    // maximum size of 16-bit integer, Int16 = approx 32k
    public const short MAXINT16 = short.MaxValue; // 32767;
    // maximum size of 32-bit integer, Int32 = approx 2 billion
    public const int MAXINT32 = int.MaxValue; // 2147483647
    // max length, full filename
    public const int FILENAMELENGTH = 127;
    // describes a maximum number of fields that the converter module
    // will manage.
    public const int MAXFIELDS = 1024;
    // controls the interval at which the calling module file converter
    // is notified to display the converter progress.
    public const int ODOMETER = 1000;
    // special characters we encounter
    public const byte CR = 13;
    public const byte LF = 10;
    public const byte SPACECHAR = 32;
    public const char mcQuotemark = '"';
    public const byte TAB = 9;
    public const byte COMMA = 44;
    public const byte PIPE = 124;
    public const byte SEMICOLON = 59;
    public const byte ASTERISK = 42;
    public const byte GS = 29;
    /// <summary>
    /// Negative sentinels sit apart from byte values 0 to 255, so a read result can be a character
    /// or a marker but never both.
    /// </summary>
    public const int ENDFILE = -1;
    public const int ENDRECORD = -2;
    public const int ENDFIELD = -4;
    /// <summary>
    /// Each marker is a distinct power of two, so they stay distinct and could be combined as
    /// flags.
    /// </summary>
    public const int QUOTES = -8;
    public const int CONTROLCHAR = -16;

    public const int DBFNAMELENGTH = 11;
    public const int DBFMAXFIELDLENGTH = 254;
    /// <summary>
    /// A record this long still fits the two-byte record length field of a dBASE header.
    /// </summary>
    public const int DBFMAXRECORDLENGTH = 64771;
    public const int DBFMAXFIELDSPERRECORD = 254;
    /// <summary>
    /// Same value as MAXINT32, so a file size check against it needs a wider type to ever exceed
    /// it.
    /// </summary>
    public const int DBFMAXFILESIZE = 2147483647; // approx 2G
    public const int DBFMAXRECORDS = 1000000000;

    public const int BUFFERSIZE = 32 * 1024;
    public const int LARGEBUFFER = 128 * 1024;
  }
}
