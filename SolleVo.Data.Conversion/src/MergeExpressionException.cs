/*
 * Declares a plain exception type that carries a message and, optionally, the exception that
 * caused it.
 */
using System;

namespace SolleVo.Data.Conversion
{
    public class MergeExpressionException : Exception
    {
        public MergeExpressionException(string message) : base(message) { }
        public MergeExpressionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
