/*
 * Holds the settings for reading or writing delimited text: a one-byte field delimiter, a record
 * delimiter of one or more bytes, and quoting and column-count switches. The label properties turn
 * the delimiter bytes into display names, and RecordDelimiterStringVal turns the record delimiter
 * back into the string it stands for. Assigning RecordDelimiter also sets EolLen to the
 * delimiter's byte count, and EolLen's default of 2 matches the default CR LF.
 */
using System;
using System.Data;
using System.Text;
using SolleVo.Data.Dbf;

namespace SolleVo.Data.Conversion
{
    public class DelimOptions
    {
        #region Properties
 
        public byte FieldDelimiter { get; set; } = Convert.ToByte(',');   //44 = comma , 124 = pipe | , 59 = semi-colon ; , 42 = asterisk*, 29=GS, 0=NULL
        
        /// <summary>
        /// Names the common delimiter bytes for display; it is not the delimiter text itself.
        /// </summary>
        public string FieldDelimiterString 
        {
            get { 
                switch (this.FieldDelimiter)
                {
					case 9:
						return "Tab";
					case 44:
						return "Comma";
					case 124:
						return "Pipe";
					case 59:
						return "Semicolon";
					case 42:
                        return "Asterisk";
                    case 29:
                        return "GS";
                    case 0:
                        return "NULL";
                    default:
                        return "0x" + this.FieldDelimiter.ToString();
                }
            }
        } 

        private byte[] _recordDelimiter = new byte[] { 13, 10 }; //(13 = carriage return, 10 = line feed), 30=RS, 29=GS, 12=FF

        public byte[] RecordDelimiter
        {
            get
            {
                return _recordDelimiter;
            }
            // A null or empty array falls back to CR LF, so the getter never returns null or an
            // empty array. The array itself is stored and returned, so changing its elements later
            // changes the delimiter without passing through this setter.
            set
            {
                _recordDelimiter = value;
                if (_recordDelimiter == null || _recordDelimiter.Length < 1) {_recordDelimiter = new byte[]{13,10};}
                EolLen = _recordDelimiter.Length;
            }
        }

        public string RecordDelimiterString
        {
            get
            {
                // Only the two-byte CR LF pair is recognised as a whole; every other delimiter is
                // named by its first byte, so { 13, 0 } reads as CR.
                if ((RecordDelimiter.Length == 2) && (RecordDelimiter[0] == 13) && (RecordDelimiter[1] == 10)) { return "CRLF"; }

                switch (RecordDelimiter[0])
                {
                    case 13:
                        return "CR";
                    case 10:
                        return "LF";
                    case 30:
                        return "RS";
                    case 12:
                        return "FF";
                    case 0:
                        return "NULL";
                    default:
                        return "0x" + RecordDelimiter[0].ToString();
                }
            }
        }

        internal string RecordDelimiterStringVal
        {
            get
            {
                // Follows the same first-byte rule as RecordDelimiterString; bytes without a case
                // are decoded one byte at a time with Encoding.Default.
                if ((RecordDelimiter.Length == 2) && (RecordDelimiter[0] == 13) && (RecordDelimiter[1] == 10)) { return "\r\n"; }

                switch (RecordDelimiter[0])
                {
                    case 13:
                        return "\r";
                    case 10:
                        return "\n";
                    case 12:
                        return "\f";
                    case 0:
                        return "\0";
                    default:
                        return  System.Text.Encoding.Default.GetString(new byte[] { RecordDelimiter[0] });
                }
            }
        }

        public bool ControlNormal { get; set; }

        public SolleVo.Data.Delim.DelimQuoteText DelimQuote { get; set; } = SolleVo.Data.Delim.DelimQuoteText.QuoteIfNeeded;

        public bool QuotesNormal { get; set; }

        public bool NonRfcCompliantDelim { get; set; }

        public int NumColsOverride
        {
            get { return _numColsOverride; }

            set
            {
                // Negative values are stored as 0.
                if (value < 0)
                {
                    _numColsOverride = 0;
                }
                else
                {
                    _numColsOverride = value;
                }
            }
        }

        private int _numColsOverride;

        public bool ErrOnFieldCntNotEqual { get; set; } = true;

        public int EolLen { get; internal set; } = 2;

        #endregion

    }
}
