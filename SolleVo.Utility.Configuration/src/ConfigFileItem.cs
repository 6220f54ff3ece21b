#region

using System.Collections.Generic;
using System.Globalization;

#endregion

namespace SolleVo.Utility.Configuration
{
    /// <summary>
    /// One setting of a configuration file: a "key = value" line. A value written in braces,
    /// "key = {Name: value; Name: value; }", is compound and holds one item per "Name: value" pair.
    /// </summary>
    public class ConfigFileItem
    {
        #region Constructors

        /// <summary>
        /// Reads a "key = value" line. A line without '=', or with nothing after it (the way
        /// JobConfig.BuildConfig writes an unset value), gives a key with a null value.
        /// </summary>
        public ConfigFileItem(string line)
        {
            line = line ?? "";
            int iEquals = line.IndexOf('=');
            if (iEquals < 0)
            {
                KeyName = line.Trim();
                return;
            }
            KeyName = line.Substring(0, iEquals).Trim();
            string sValue = line.Substring(iEquals + 1).Trim();
            if (sValue.Length == 0)
                return;
            Value = sValue;
            ReadCompound();
        }

        private ConfigFileItem(string keyName, string value)
        {
            KeyName = keyName;
            Value = value;
        }

        #endregion

        #region Public Properties

        public string KeyName { get; }

        /// <summary>
        /// The text after '=', trimmed; for a compound item the whole braced text.
        /// </summary>
        public string Value { get; }

        public string StringValue => Value ?? "";

        public bool IsCompound => CompoundItems != null;

        /// <summary>
        /// The "Name: value" pairs of a compound value, in file order; null for a plain value.
        /// </summary>
        public List<ConfigFileItem> CompoundItems { get; private set; }

        /// <summary>
        /// True for true, yes, y, on or 1 and false for false, no, n, off, 0 or an empty value, in
        /// any case.
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                switch (StringValue.ToLowerInvariant())
                {
                    case "true":
                    case "yes":
                    case "y":
                    case "on":
                    case "1":
                        return true;
                    case "false":
                    case "no":
                    case "n":
                    case "off":
                    case "0":
                    case "":
                        return false;
                    default:
                        throw new ConfigValueException($"{KeyName} is not a yes/no value: {Value}");
                }
            }
        }

        public int IntValue
        {
            get
            {
                if (!int.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int iValue))
                    throw new ConfigValueException($"{KeyName} is not an integer: {Value}");
                return iValue;
            }
        }

        public decimal DecimalValue
        {
            get
            {
                if (!decimal.TryParse(StringValue, NumberStyles.Float, CultureInfo.CurrentCulture, out decimal dValue))
                    throw new ConfigValueException($"{KeyName} is not a number: {Value}");
                return dValue;
            }
        }

        #endregion

        #region Private Methods

        private void ReadCompound()
        {
            if (Value.Length < 2 || !Value.StartsWith("{") || !Value.EndsWith("}"))
                return;

            CompoundItems = new List<ConfigFileItem>();
            foreach (string sPart in Value.Substring(1, Value.Length - 2).Split(';'))
            {
                if (sPart.Trim().Length == 0)
                    continue;
                int iColon = sPart.IndexOf(':');
                if (iColon < 0)
                    CompoundItems.Add(new ConfigFileItem(sPart.Trim(), null));
                else
                    CompoundItems.Add(new ConfigFileItem(sPart.Substring(0, iColon).Trim(), sPart.Substring(iColon + 1).Trim()));
            }
        }

        #endregion
    }
}
