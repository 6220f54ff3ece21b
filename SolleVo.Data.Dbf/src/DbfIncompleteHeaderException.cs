/*
 * Derives directly from DbfException, as DbfHeaderException does, so a handler catching either one
 * does not catch the other.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfIncompleteHeaderException : DbfException
  {
    public DbfIncompleteHeaderException () : base ()
    {
    }

    public DbfIncompleteHeaderException (string message) : base (message)
    {
    }

    public DbfIncompleteHeaderException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
