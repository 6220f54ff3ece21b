using SolleVo.Utility.TypeExtensions;

namespace SolleVo.Utility
{
    /// <summary>
    /// Plain helpers called by name from the service client.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// True when the text is an optional leading '-' and digits only (see StringExtensions.IsInteger).
        /// </summary>
        internal static bool IsInteger(string value)
        {
            return value.IsInteger();
        }
    }
}
