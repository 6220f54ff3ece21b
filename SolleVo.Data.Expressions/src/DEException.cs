/*
 * Declares two exception types that add no members of their own, only passing a message and
 * optional inner exception to Exception, so callers can catch each kind separately.
 */
using System;

namespace SolleVo.Data.Expressions
{
  public class ExprSyntaxException : Exception
  {
    public ExprSyntaxException(string message) : base(message)
    { }
    public ExprSyntaxException(string message, Exception innerException)
      : base(message, innerException)
    { }
  }

  public class ExprInvalidOperator : Exception
  {
    /// <summary>
    /// With no message given, Exception supplies its own default text.
    /// </summary>
    public ExprInvalidOperator()
    {
    }

    public ExprInvalidOperator(string message)
      : base(message)
    {
    }

    public ExprInvalidOperator(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
