/*
 * An internal exception type with message, inner-exception and serialization constructors, each
 * passing its arguments straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace SolleVo.AQua.Remote
{
    [Serializable]
    internal class AQDownloadException : Exception
    {
        public AQDownloadException()
        {
        }

        public AQDownloadException(string message) : base(message)
        {
        }

        public AQDownloadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which the [Serializable] attribute needs in
        /// order to round-trip through runtime serialization.
        /// </summary>
        protected AQDownloadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
