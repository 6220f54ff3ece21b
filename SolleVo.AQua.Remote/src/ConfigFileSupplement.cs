/*
 * Holds an input file's list and PDoc ids, its format, header flag and layout. It checks that
 * these settings fit together. InputFormatId converts numeric format ids to the InputFormat names,
 * and reads them back through AQuaJobSpec.ToOutFormatId. ValidateInputFormat takes the raw format,
 * header and layout strings and checks their combinations in order. Errors go into one
 * AQuaValidationResult, and the method stops early once the rest cannot apply. It ends by calling
 * ValidInputLayout, which parses the layout's column definitions.
 */
using SolleVo.Utility.Xml;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SolleVo.AQua.Remote
{
    public class ConfigFileSupplement
    {
        public int ListId { get; set; }
        public int PDocId { get; set; }

        /// <summary>
        /// Starts as "" rather than null.
        /// </summary>
        public string InputFormat { get; set; } = "";

        public string FieldDef { get; set; }

        public int InputFormatId
        {
            get { return AQuaJobSpec.ToOutFormatId(InputFormat); }
            // Ids 1000 to 1006 and 1102 to 1104 map to names, and any other id clears the format
            // to "". Id 1005 ("OTHER") is set here but is not among the ids that
            // ValidateInputFormat accepts.
            set
            {
                switch (value)
                {
                    case 1000:
                        InputFormat = "DBF";
                        break;

                    case 1001:
                        InputFormat = "FIXED";
                        break;

                    case 1002:
                        InputFormat = "TAB";
                        break;

                    case 1003:
                        InputFormat = "COMMA";
                        break;

                    case 1004:
                        InputFormat = "PIPE";
                        break;

                    case 1005:
                        InputFormat = "OTHER";
                        break;

                    case 1006:
                        InputFormat = "EXCEL";
                        break;

                    case 1102:
                        InputFormat = "TABLF";
                        break;

                    case 1103:
                        InputFormat = "COMMALF";
                        break;

                    case 1104:
                        InputFormat = "PIPELF";
                        break;

                    default:
                        InputFormat = "";
                        break;
                }
            }
        }

#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Kept as text; ValidateInputFormat parses it with bool.TryParse, which accepts "true" or
        /// "false" in any case.
        /// </summary>
        public string InputHasHeader { get; set; } = "";
#pragma warning restore IDE1006 // Naming Styles

        public string InputLayout { get; set; }

        public static AQuaValidationResult ValidateInputFormat(string inputFormat, string inputHasHeader, string inputLayout)
        {
            AQuaValidationResult r = new AQuaValidationResult();

            // -1 stands for "no usable format" in every check below. It stays -1 when the lookup
            // throws.
            int formatId = -1;
            try
            {
                formatId = AQuaJobSpec.ToOutFormatId(inputFormat);
            }
            catch (ArgumentException)
            {
                r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Invalid Input Format specified.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputFormatId });
            }

            // Stays null when the text is blank and also when it fails to parse; the failure is
            // recorded as an error.
            bool? hasHeader = null;
            if (!string.IsNullOrWhiteSpace(inputHasHeader))
            {
                if (bool.TryParse(inputHasHeader, out bool colNameBool))
                    hasHeader = colNameBool;
                else
                    r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Invalid Input Has Header specified.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputHasHeader });
            }

            // When nothing was supplied there is nothing more to check. Errors already added by
            // the two parse steps are still returned.
            if (formatId < 0 && !hasHeader.HasValue && string.IsNullOrWhiteSpace(inputLayout))
                return r;
            
            if (formatId > -1 && !new[] { 1000, 1001, 1002, 1003, 1004, 1006, 1102, 1103, 1104 }.Contains(formatId))
                r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Invalid Input Format ID specified.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputFormatId });

            // A format with no header flag and no layout needs no further checks.
            if (!hasHeader.HasValue && string.IsNullOrWhiteSpace(inputLayout))
                return r;

            // Header flag or layout given without a format: the message names whichever of the two
            // was supplied.
            if (formatId <= -1 && (hasHeader.HasValue || !string.IsNullOrWhiteSpace(inputLayout)))
            {
                if (!hasHeader.HasValue)
                    r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Cannot specify Input Layout unless the Input Format ID is also specified.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputFormatId, AQuaValidationLocation.JobFile_InputLayout });
                else if (string.IsNullOrWhiteSpace(inputLayout))
                    r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Cannot specify Input Has Header unless the Input Format ID is also specified.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputFormatId, AQuaValidationLocation.JobFile_InputHasHeader });
                else
                    r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Cannot specify Input Has Header or Input Layout unless the Input Format ID is also specified.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputFormatId, AQuaValidationLocation.JobFile_InputHasHeader, AQuaValidationLocation.JobFile_InputLayout });
            }

            switch (formatId)
            {
                case 1002:
                case 1102:
                case 1003:
                case 1103:
                case 1004:
                case 1104:
                case 1006:
                    // A missing header flag counts as true here. For example, format 1003 with a
                    // blank header and layout "A,B" is rejected, and only an explicit "false"
                    // allows a layout.
                    if (!string.IsNullOrWhiteSpace(inputLayout) && (hasHeader ?? true))
                        r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Cannot specify Input Layout on a Delimited or Excel file unless Input Has Header is false.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputFormatId, AQuaValidationLocation.JobFile_InputHasHeader, AQuaValidationLocation.JobFile_InputLayout });
                    break;
            }

            if (!ValidInputLayout(inputLayout, formatId))
                r.AddValidation(AQuaValidationStatus.Error, 0, AQRemote.ciGenericErrorCode, "Input Layout is malformed.", new AQuaValidationLocation[] { AQuaValidationLocation.JobFile_InputLayout });

            return r;
        }

        /// <summary>
        /// Each column is written as name[:type[(length[,offset])]] with defaults C, 1 and 0.
        /// "ZIP:c(5,2)" parses to name ZIP, type C, length 5, offset 2. The delimiter is a comma
        /// unless the layout contains a tab (formats 1002, 1102 and 1006) or a pipe (1004 and
        /// 1104). A blank layout is accepted.
        /// </summary>
        internal static bool ValidInputLayout(string layout, int formatId)
        {
            if (string.IsNullOrWhiteSpace(layout))
                return true;

            char delim = ',';

            if (formatId == 1002 || formatId == 1102)
                if (layout.Contains("\t"))
                    delim = '\t';

            if (formatId == 1004 || formatId == 1104)
                if (layout.Contains("|"))
                    delim = '|';

            if (formatId == 1006)
                if (layout.Contains("\t"))
                    delim = '\t';

            // A separator inside "(...)" belongs to the length/offset pair, so it does not split columns.
            foreach (string col in Regex.Split(layout, Regex.Escape(delim.ToString()) + @"(?![^(]*\))"))
            {
                string colName = col.Trim();
                string colType = "C";
                string colLength = "1";
                string colOffset = "0";

                if (colName.Contains(":"))
                {
                    colType = colName.Substring(colName.IndexOf(':') + 1).Trim().ToUpperInvariant();
                    colName = colName.Substring(0, colName.IndexOf(':')).Trim();

                    if (colType.Contains("("))
                    {
                        colLength = colType.Substring(colType.IndexOf('(') + 1).Trim();
                        colType = colType.Substring(0, colType.IndexOf('(')).Trim();

                        // An opening parenthesis without a closing one, as in "Amt:N(10", fails
                        // the whole layout.
                        if (!colLength.EndsWith(")"))
                            return false;

                        colLength = colLength.Substring(0, colLength.Length - 1).Trim();

                        if (colLength.Contains(","))
                        {
                            colOffset = colLength.Substring(colLength.IndexOf(',') + 1).Trim();
                            colLength = colLength.Substring(0, colLength.IndexOf(',')).Trim();
                        }
                    }
                }

                // Names must be non-empty, contain only letters, digits and underscores, and not
                // start with a digit. "1st" fails, and so does the empty column produced by a
                // trailing delimiter.
                if (string.IsNullOrWhiteSpace(colName) || !colName.All((char c) => c == '_' || char.IsLetterOrDigit(c)) || char.IsDigit(colName[0]))
                    return false;

                // Only these eight type letters pass; "Name:" with nothing after the colon gives
                // an empty type and fails.
                if (colType != "C" && colType != "N" && colType != "L" && colType != "D" && colType != "I" && colType != "Y" && colType != "B" && colType != "T")
                    return false;

                if (int.TryParse(colLength, out int length))
                {
                    if (length < 1)
                        return false;
                }
                else
                    return false;

                if (int.TryParse(colOffset, out int offset))
                {
                    // The offset must lie between 0 and the length inclusive, so "C(5,5)" passes
                    // and "C(5,6)" fails.
                    if (offset < 0 || length < offset)
                        return false;
                }
                else
                    return false;
            }

            // Reached only when every column passed every check.
            return true;
        }
    }
}
