namespace SolleVo.Data.Fixed
{
    using System;

    /// <summary>
    /// Main Fixed Class.Exception
    /// </summary>
    [Serializable]
    internal class FixedRecordNotFoundException : FixedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedRecordNotFoundException"/> class.
        /// </summary>
        public FixedRecordNotFoundException()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedRecordNotFoundException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public FixedRecordNotFoundException(string message) : base(message)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedRecordNotFoundException"/> class
        /// a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException"> Reference to an inner exception.</param>
        public FixedRecordNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
