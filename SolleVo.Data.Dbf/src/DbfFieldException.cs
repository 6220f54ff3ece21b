/*
 * Adds no members to DbfException, so a handler catching DbfException also catches this type; its
 * constructors only forward their arguments.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfFieldException : DbfException
  {
    public DbfFieldException () : base ()
    {
    }

    public DbfFieldException (string message) : base (message)
    {
    }

    public DbfFieldException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
