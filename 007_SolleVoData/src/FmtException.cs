using System;

namespace SolleVo.Data
{
  /// <summary>
  /// Thrown by ReadFmt for malformed layout lines or unknown type codes.
  /// </summary>
  [Serializable()]
  public class FmtException:Exception
  {
    public FmtException()
      : base()
    {
    }

    public FmtException(string message)
      : base(message)
    {
    }
  }
}
