/*
 * Sibling of the other DbfException subtypes, not their parent, so catching it does not catch
 * field, header or record exceptions.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfNotValidException : DbfException
  {
    public DbfNotValidException () : base ()
    {
    }

    public DbfNotValidException (string message) : base (message)
    {
    }

    public DbfNotValidException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
