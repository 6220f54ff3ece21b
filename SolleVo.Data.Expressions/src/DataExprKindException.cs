namespace SolleVo.Data.Expressions
{
    using System;

    /// <summary>
    /// This exception is thrown by the expression module for errors
    /// concerning the kind of data in an expression.
    /// </summary>
    public class DataExprKindException : Exception
    {
        /// <summary>
        /// Creates the exception with the given message.
        /// </summary>
        public DataExprKindException(string message) : base(message)
        {
        }
    }
}
