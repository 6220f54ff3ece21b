/*
 * Subclass of DbfException with no extra state; each of its three constructors forwards the
 * message and inner exception to the base.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfFieldLengthException : DbfException
  {
    public DbfFieldLengthException () : base ()
    {
    }

    public DbfFieldLengthException (string message) : base (message)
    {
    }

    public DbfFieldLengthException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
