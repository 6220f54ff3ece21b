using System;

namespace SolleVo.Utility.FileSystem
{
    /// <summary>
    /// Result to be used as a delegate result to return an exception and error message. Success if true if 
    /// there is no exception or error message.
    /// </summary>
    public class ErrorResult
    {
        /// <summary>
        /// Set only inside this library; callers read the outcome but cannot change it.
        /// </summary>
        public bool Success { get; internal set; }

        public string ErrorMessage { get; internal set; }

        public Exception Exception { get; internal set; }
    }
}
