/*
 * Reports fmt text that ReadFmt cannot parse. ReadFmt throws it directly and also wraps other
 * failures in it together with the failing line, and the protected constructor supports
 * serialization.
 */
using System;

namespace SolleVo.Data
{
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

    public FmtException(string message, Exception innerException) : base(message, innerException) { }
    protected FmtException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
  }
}
