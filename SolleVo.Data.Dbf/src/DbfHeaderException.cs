/*
 * Another DbfException subtype that only forwards the message and inner exception to the base,
 * with no fields of its own.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfHeaderException : DbfException
  {
    public DbfHeaderException () : base ()
    {
    }

    public DbfHeaderException (string message) : base (message)
    {
    }

    public DbfHeaderException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
