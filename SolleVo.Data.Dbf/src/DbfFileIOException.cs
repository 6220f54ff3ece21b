/*
 * Derives from DbfException, not System.IO.IOException, so IOException handlers do not catch it
 * but DbfException handlers do.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfFileIOException : DbfException
  {
    public DbfFileIOException () : base ()
    {
    }

    public DbfFileIOException (string message) : base (message)
    {
    }

    public DbfFileIOException (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
