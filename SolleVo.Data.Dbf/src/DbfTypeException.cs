/*
 * DbfException subtype with no added members; its constructors pass the message and inner
 * exception to the base unchanged.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfTypeException : DbfException
  {
    public DbfTypeException () : base ()
    {
    }

    public DbfTypeException (string message) : base (message)
    {
    }

    public DbfTypeException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
