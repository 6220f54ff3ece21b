#region

using System;

#endregion

namespace SolleVo.Utility.Configuration
{
    /// <summary>
    /// Raised when a configuration file value cannot be read as the type asked for, or names a
    /// setting that is not known.
    /// </summary>
    public class ConfigValueException : Exception
    {
        public ConfigValueException() { }

        public ConfigValueException(string message) : base(message) { }
    }
}
