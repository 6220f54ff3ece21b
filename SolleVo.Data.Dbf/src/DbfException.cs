/*
 * Base exception type for the namespace; its three constructors pass their arguments unchanged to
 * System.Exception and add no state.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfException : Exception
  {
    public DbfException () : base ()
    {
    }

    public DbfException (string message) : base (message)
    {
    }

    public DbfException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
