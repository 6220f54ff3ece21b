/*
 * Unlike its sibling DbfException subtypes, this one is marked Serializable; its three
 * constructors forward to DbfException and it adds no fields.
 */
using System;

namespace SolleVo.Data.Dbf
{

  [Serializable]
  public class DbfRecordNotFoundException : DbfException
  {
    public DbfRecordNotFoundException () : base ()
    {
    }

    public DbfRecordNotFoundException (string message) : base (message)
    {
    }

    public DbfRecordNotFoundException (string message, Exception innerException) : base (message, innerException)
    {
    }
  }
}
