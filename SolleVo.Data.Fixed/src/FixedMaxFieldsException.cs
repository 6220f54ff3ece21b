namespace SolleVo.Data.Fixed
{
    using System;

    /// <summary>
    /// Main Fixed Class.Exception
    /// </summary>
    public class FixedMaxFieldsException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedMaxFieldsException"/> class.
        /// </summary>
        public FixedMaxFieldsException()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedMaxFieldsException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public FixedMaxFieldsException(string message) : base(message)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedMaxFieldsException"/> class
        /// a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException"> Reference to an inner exception.</param>
        public FixedMaxFieldsException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
