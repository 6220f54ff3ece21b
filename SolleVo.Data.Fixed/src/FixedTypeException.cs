namespace SolleVo.Data.Fixed
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Main Fixed Class.Exception
    /// </summary>
    [Serializable]
    internal class FixedTypeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedTypeException"/> class.
        /// </summary>
        public FixedTypeException()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedTypeException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public FixedTypeException(string message) : base(message)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedTypeException"/> class
        /// a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException"> Reference to an inner exception.</param>
        public FixedTypeException(string message, Exception innerException)
            : base(message, innerException)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedTypeException"/> class.
        /// </summary>
        /// <param name="info"><see cref="SerializationInfo"/></param>
        /// <param name="context"><see cref="StreamingContext"/></param>
        protected FixedTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
