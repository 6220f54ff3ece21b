/*
 * Subclass of DbfException with no data beyond the message, so any count or limit must be written
 * into the message text.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfMaxRecordsException : DbfException
  {
    public DbfMaxRecordsException () : base ()
    {
    }

    public DbfMaxRecordsException (string message) : base (message)
    {
    }

    public DbfMaxRecordsException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
