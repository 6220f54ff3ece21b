namespace SolleVo.Data.Conversion
{
  public static class FileType
  {
    // Values that return when delimiter is analyzed
    public enum FileTypeCodes
    {
      /// <summary>
      /// Only negative member, so any positive code means a kind was found; Excel onward count up
      /// from 1.
      /// </summary>
      Undetermined = -1,
      Delimited = 1,
      Excel,
      DBF,
      Fixed,
      VFP,
      Jet,
      SQLite
    }
  }
}
