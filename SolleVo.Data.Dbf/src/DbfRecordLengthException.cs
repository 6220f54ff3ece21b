/*
 * Sibling of DbfFieldLengthException under DbfException; neither derives from the other, so each
 * needs its own catch clause.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfRecordLengthException : DbfException
  {
    public DbfRecordLengthException () : base ()
    {
    }

    public DbfRecordLengthException (string message) : base (message)
    {
    }

    public DbfRecordLengthException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
