/*
 * A DbfException subtype carrying only a message and an optional inner exception, so callers can
 * catch this case apart from other kinds.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfFieldNotFoundException : DbfException
  {
    public DbfFieldNotFoundException () : base ()
    {
    }

    public DbfFieldNotFoundException (string message) : base (message)
    {
    }

    public DbfFieldNotFoundException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
