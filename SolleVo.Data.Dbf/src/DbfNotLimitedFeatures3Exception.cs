/*
 * Plain DbfException subtype whose constructors mirror the base's three and add nothing, so it
 * differs from its siblings only by type.
 */
using System;

namespace SolleVo.Data.Dbf
{

  public class DbfNotLimitedFeatures3Exception : DbfException
  {
    public DbfNotLimitedFeatures3Exception () : base ()
    {
    }

    public DbfNotLimitedFeatures3Exception (string message) : base (message)
    {
    }

    public DbfNotLimitedFeatures3Exception (string message, Exception innerException)
      : base (message, innerException)
    {
    }
  }
}
