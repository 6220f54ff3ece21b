/*
 * Defines three exception types for the delimited-data library, each with the usual parameterless,
 * message, and message-plus-inner-exception constructors that pass their arguments straight to
 * Exception.
 */
using System;

namespace SolleVo.Data.Delim
{
    public class DelimException :  Exception
    {
        public DelimException()
        {
        }

        public DelimException(string message)
            : base(message)
        {
        }

        public DelimException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Derives from Exception rather than DelimException, so a catch block for DelimException does
    /// not catch this type.
    /// </summary>
    public class DelimMaxFieldsException : Exception
    {
        public DelimMaxFieldsException()
        {
        }

        public DelimMaxFieldsException(string message)
            : base(message)
        {
        }

        public DelimMaxFieldsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Also derives directly from Exception, so it is unrelated to the other two types here.
    /// </summary>
    public class DelimFieldNotFoundException : Exception
    {
        public DelimFieldNotFoundException()
        {
        }

        public DelimFieldNotFoundException(string message)
            : base(message)
        {
        }

        public DelimFieldNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
