/*
 * Reads named values from the application's appSettings section and returns them as strings,
 * integers, booleans or doubles, falling back to a caller-supplied default. Each getter looks the
 * key up through ConfigurationManager.AppSettings. A missing key gives the default, and any
 * exception during lookup or conversion is caught and also gives the default, so callers never see
 * an exception. KeyExists uses the same lookup to report whether a key is present.
 */
#region

using System;
using System.Configuration;

#endregion

namespace SolleVo.Utility.Configuration
{
    /// <summary>
    /// Class for handling Configuration
    /// </summary>
    public static class Config
    {
        #region Public Methods

        /// <summary>
        /// Gets a setting from web.Config
        /// </summary>
        public static string GetSettingString(string sKey, string sDefault)
        {
            string sVal = sDefault;
            try
            {
                // The null-coalesce handles a missing key, and the catch handles lookup failures
                // such as an unreadable configuration file.
                sVal = ConfigurationManager.AppSettings[sKey] ?? sDefault;
            }
            catch
            {
                sVal = sDefault;
            }
            return sVal;
        }

        /// <summary>
        /// Gets a setting from web.Config
        /// </summary>
        public static int GetSettingInt(string sKey, int iDefault)
        {
            int iVal = iDefault;
            try
            {
                object sVal = ConfigurationManager.AppSettings[sKey];
                if (sVal == null)
                    return iDefault;
                // Parsing uses the current culture. A value such as "abc" or "3000000000" throws,
                // and the catch returns iDefault.
                iVal = Convert.ToInt32(sVal);
            }
            catch
            {

                iVal = iDefault;
            }
            return iVal;
        }

        /// <summary>
        /// Gets a setting from web.Config
        /// </summary>
        public static bool GetSettingBool(string sKey, bool bDefault)
        {
            bool bVal = bDefault;
            try
            {
                object sVal = ConfigurationManager.AppSettings[sKey];
                if (sVal == null)
                    return bDefault;
                // Only "true" or "false" in any letter case converts. A value such as "1" or "yes"
                // throws, so bDefault is returned.
                bVal = Convert.ToBoolean(sVal);
            }
            catch
            {
                bVal = bDefault;
            }
            return bVal;
        }

        /// <summary>
        /// Gets a setting from web.Config
        /// </summary>
        public static double GetSettingDouble(string sKey, double dDefault)
        {
            double dVal = dDefault;
            try
            {
                object sVal = ConfigurationManager.AppSettings[sKey];
                if (sVal == null)
                    return dDefault;
                // Parsing follows the current culture's decimal separator, so the same text can
                // give a different number or the default on machines with different settings.
                dVal = Convert.ToDouble(sVal);
            }
            catch
            {
                dVal = dDefault;
            }
            return dVal;
        }

        /// <summary>
        /// Checks whether a key exists.
        /// </summary>
        public static bool KeyExists(string sKey)
        {
            try
            {
                // A lookup failure is reported as a missing key instead of being thrown.
                if (ConfigurationManager.AppSettings[sKey] == null)
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
