#region

using System.Collections.Generic;
using System.IO;

#endregion

namespace SolleVo.Utility.Configuration
{
    /// <summary>
    /// Reads a configuration text file of "key = value" lines into items, in file order. Blank
    /// lines and lines starting with '#' are skipped.
    /// </summary>
    public class ConfigFileReader
    {
        public ConfigFileReader(string configFilePath)
        {
            foreach (string sLine in File.ReadAllLines(configFilePath))
            {
                string sTrimmed = sLine.Trim();
                if (sTrimmed.Length == 0 || sTrimmed.StartsWith("#"))
                    continue;
                ConfigItems.Add(new ConfigFileItem(sTrimmed));
            }
        }

        public List<ConfigFileItem> ConfigItems { get; } = new List<ConfigFileItem>();
    }
}
