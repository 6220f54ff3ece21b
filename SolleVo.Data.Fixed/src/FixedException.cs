namespace SolleVo.Data.Fixed
{
    using System;
    /// <summary>
    /// Main Fixed Class.Exception
    /// </summary>
    public class FixedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedException"/> class.
        /// </summary>
        public FixedException()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public FixedException(string message) : base(message)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedException"/> class
        /// a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException"> Reference to an inner exception.</param>
        public FixedException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
