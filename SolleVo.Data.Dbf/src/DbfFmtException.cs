/*
 * Internal, serializable exception that derives straight from Exception rather than DbfException,
 * so DbfException handlers do not catch it.
 */
using System;
using System.Runtime.Serialization;

namespace SolleVo.Data.Dbf
{

  [Serializable]
  class DbfFmtException : Exception
  {
    public DbfFmtException ()
    {
    }

    public DbfFmtException (string message) : base (message)
    {
    }

    public DbfFmtException (string message, Exception innerException) : base (message, innerException)
    {
    }

    /// <summary>
    /// Lets the serializer rebuild the exception from SerializationInfo and StreamingContext.
    /// </summary>
    protected DbfFmtException (SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }
  }
}
