using SolleVo.Utility.Xml;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SolleVo
{
    //// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://ws.sollevo.example/A-Qua/Schema/SingleRecordZ4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://ws.sollevo.example/A-Qua/Schema/SingleRecordZ4", IsNullable = false)]
    public class Z4Result
    {
        #region (host variable) fields

        #region Z4 base parsing

        private XmlNode xnZ4Child;

        private XmlNodeList xnlZ4Child;

        private const string cstrZ4NameSpace = "z4ns";

        private const string cstrZ4URI = "http://ws.sollevo.example/A-Qua/Schema/SingleRecordZ4";

        private const string cstrZ4XPathTop = "/z4ns:";

        private string GetZ4ResultNodeVal(XmlNode xnZ4Result, string sXPath)
        {
            if (XmlUtil.IsNode(xnZ4Result, Z4Result.cstrZ4NameSpace, Z4Result.cstrZ4URI, sXPath, true, ref xnZ4Child))
            {
                return XmlUtil.NodeStringVal(xnZ4Child);
            }
            else
                return "";
        }

        private void ReadFromXML(XmlNode xnResult)
        {
            string sXPath = Z4Result.cstrZ4XPathTop;

            return_code = GetZ4ResultNodeVal(xnResult, sXPath + "return_code");
            return_message = GetZ4ResultNodeVal(xnResult, sXPath + "return_message");
            usps_seed_report = GetZ4ResultNodeVal(xnResult, sXPath + "usps_seed_report");
            usps_seed_report_type = GetZ4ResultNodeVal(xnResult, sXPath + "usps_seed_report_type");

            if (XmlUtil.IsNode(xnResult, Z4Result.cstrZ4NameSpace, Z4Result.cstrZ4URI, "/z4ns:std", true, ref xnZ4Child))
            {
                this.std = new Z4ResultStd();

                sXPath = "/z4ns:std/z4ns:";
                this.std.address = GetZ4ResultNodeVal(xnResult, sXPath + "address");
                this.std.address2 = GetZ4ResultNodeVal(xnResult, sXPath + "address2");
                this.std.address3 = GetZ4ResultNodeVal(xnResult, sXPath + "address3");
                this.std.suite = GetZ4ResultNodeVal(xnResult, sXPath + "suite");
                this.std.pmb = GetZ4ResultNodeVal(xnResult, sXPath + "pmb");
                this.std.urban = GetZ4ResultNodeVal(xnResult, sXPath + "urban");
                this.std.city = GetZ4ResultNodeVal(xnResult, sXPath + "city");
                this.std.city13 = GetZ4ResultNodeVal(xnResult, sXPath + "city13");
                this.std.state = GetZ4ResultNodeVal(xnResult, sXPath + "state");
                this.std.zip = GetZ4ResultNodeVal(xnResult, sXPath + "zip");
                this.std.zip4 = GetZ4ResultNodeVal(xnResult, sXPath + "zip4");
                this.std.dlvpnt = GetZ4ResultNodeVal(xnResult, sXPath + "dlvpnt");
                this.std.crrt = GetZ4ResultNodeVal(xnResult, sXPath + "crrt");
                this.std.lotno = GetZ4ResultNodeVal(xnResult, sXPath + "lotno");
                this.std.lotord = GetZ4ResultNodeVal(xnResult, sXPath + "lotord");
                this.std.county = GetZ4ResultNodeVal(xnResult, sXPath + "county");
                this.std.country = GetZ4ResultNodeVal(xnResult, sXPath + "country");
                this.std.csz = GetZ4ResultNodeVal(xnResult, sXPath + "csz");
                this.std.company = GetZ4ResultNodeVal(xnResult, sXPath + "company");
                this.std.extra = GetZ4ResultNodeVal(xnResult, sXPath + "extra");
                this.std.dpv_flag = GetZ4ResultNodeVal(xnResult, sXPath + "dpv_flag");
                this.std.dpv_vacant = GetZ4ResultNodeVal(xnResult, sXPath + "dpv_vacant");
                this.std.dpv_cmra = GetZ4ResultNodeVal(xnResult, sXPath + "dpv_cmra");
                this.std.dpv_ftnts = GetZ4ResultNodeVal(xnResult, sXPath + "dpv_ftnts");
                this.std.lac_flag = GetZ4ResultNodeVal(xnResult, sXPath + "lac_flag");
                this.std.lac_rtncod = GetZ4ResultNodeVal(xnResult, sXPath + "lac_rtncod");
                this.std.ste_rtncod = GetZ4ResultNodeVal(xnResult, sXPath + "ste_rtncod");
            }
            if (XmlUtil.IsNodeList(xnResult, Z4Result.cstrZ4NameSpace, Z4Result.cstrZ4URI, "/z4ns:suggestions", true, ref xnlZ4Child))
            {
                this.suggestions = new Z4ResultSuggestions[xnlZ4Child.Count];

                sXPath = "./z4ns:";

                for (int i = 0; i < xnlZ4Child.Count; i++)
                {
                    this.suggestions[i] = new Z4ResultSuggestions();

                    this.suggestions[i].address = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "address");
                    this.suggestions[i].address2 = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "address2");
                    this.suggestions[i].address3 = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "address3");
                    this.suggestions[i].suite = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "suite");
                    this.suggestions[i].pmb = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "pmb");
                    this.suggestions[i].urban = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "urban");
                    this.suggestions[i].city = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "city");
                    this.suggestions[i].state = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "state");
                    this.suggestions[i].zip = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "zip");
                    this.suggestions[i].zip4 = "";
                    this.suggestions[i].csz = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "csz");
                    this.suggestions[i].country = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "country");
                    this.suggestions[i].company = GetZ4ResultNodeVal(xnlZ4Child[i], sXPath + "company");
                }
            }
        }

        #endregion (host variable) fields

        public Z4Result()
        {
            return_code = "";
            return_message = "";
        }

        public Z4Result(XmlNode xnResult)
        {
            ReadFromXML(xnResult);
        }
        #endregion Z4 base parsing
        private Z4ResultStd stdField;

        private Z4ResultSuggestions[] suggestionsField;

        private string return_codeField;

        private string return_messageField;

        private string usps_seed_reportField;

        private string usps_seed_report_typeField;

        /// <remarks/>
        public Z4ResultStd std
        {
            get
            {
                return this.stdField;
            }
            set
            {
                this.stdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("suggestions")]
        public Z4ResultSuggestions[] suggestions
        {
            get
            {
                return this.suggestionsField;
            }
            set
            {
                this.suggestionsField = value;
            }
        }

        /// <remarks/>
        public string return_code
        {
            get
            {
                return this.return_codeField;
            }
            set
            {
                this.return_codeField = value;
            }
        }

        /// <remarks/>
        public string return_message
        {
            get
            {
                return this.return_messageField;
            }
            set
            {
                this.return_messageField = value;
            }
        }

        /// <remarks/>
        public string usps_seed_report
        {
            get
            {
                return this.usps_seed_reportField;
            }
            set
            {
                this.usps_seed_reportField = value;
            }
        }

        /// <remarks/>
        public string usps_seed_report_type
        {
            get
            {
                return this.usps_seed_report_typeField;
            }
            set
            {
                this.usps_seed_report_typeField = value;
            }
        }
    }

    public struct Z4ResultSuggestionRange
    {
        public enum Parity { Both, Odd, Even }
        public string RangeSubstring;
        public string RangeLow;
        public string RangeHigh;
        public Parity RangeParity;

        public Z4ResultSuggestionRange(string range, string low, string high, string parity)
        {
            this.RangeSubstring = range;
            this.RangeLow = low;
            this.RangeHigh = high;
            switch (parity)
            {
                case "ODD":
                case "Odd":
                case "odd":
                case "O":
                case "o":
                    this.RangeParity = Parity.Odd;
                    break;
                case "EVEN":
                case "Even":
                case "even":
                case "E":
                case "e":
                    this.RangeParity = Parity.Even;
                    break;
                default:
                    this.RangeParity = Parity.Both;
                    break;
            }

        }

        public Z4ResultSuggestionRange(string range, string low, string high, Parity parity)
        {
            this.RangeSubstring = range;
            this.RangeLow = low;
            this.RangeHigh = high;
            this.RangeParity = parity;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://ws.sollevo.example/A-Qua/Schema/SingleRecordZ4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Z4ResultSuggestions
    {
        private string addressField;
        private string address2Field;
        private string address3Field;
        private string suiteField;
        private string pmbField;
        private string urbanField;
        private string cityField;
        private string stateField;
        private string zipField;
        private string zip4Field;
        private string cszField;
        private string countryField;
        private string companyField;

        public override String ToString()
        {
            string sReturn = "";

            if (string.IsNullOrWhiteSpace(company) == false)
            {
                sReturn = sReturn + company.Trim() + " ";
            }
            if (string.IsNullOrWhiteSpace(address) == false)
            {
                sReturn = sReturn + address.Trim() + " ";
            }
            if (string.IsNullOrWhiteSpace(address2) == false)
            {
                sReturn = sReturn + address2.Trim() + " ";
            }
            if (string.IsNullOrWhiteSpace(address3) == false)
            {
                sReturn = sReturn + address3.Trim() + " ";
            }
            if (string.IsNullOrWhiteSpace(urban) == false)
            {
                sReturn = sReturn + urban.Trim() + " ";
            }
            if (string.IsNullOrWhiteSpace(csz) == false)
            {
                sReturn = sReturn + csz.Trim() + " ";
            }

            return sReturn.Trim();
        }

        public Z4ResultSuggestionRange getRange()
        {
            Z4ResultSuggestionRange rrReturn;

            rrReturn = getRange(this.address);
            if (string.IsNullOrWhiteSpace(rrReturn.RangeSubstring))
            {
                rrReturn = getRange(this.address2);
            }
            if (string.IsNullOrWhiteSpace(rrReturn.RangeSubstring))
            {
                rrReturn = getRange(this.address3);
            }

            return rrReturn;
        }

        private Z4ResultSuggestionRange getRange(string Line)
        {
            string sReturn;
            string sKey;
            string sParity;
            string sLow;
            string sHigh;

            if (string.IsNullOrWhiteSpace(Line))
            {
                return new Z4ResultSuggestionRange();
            }

            if ((Line.ToUpper().Contains("(EVEN & ODD)") == true))
            {
                sParity = "B";
                sKey = "(EVEN & ODD)";
            }
            else if ((Line.ToUpper().Contains("(ODD ONLY)") == true))
            {
                sParity = "O";
                sKey = "(ODD ONLY)";
            }
            else if ((Line.ToUpper().Contains("(EVEN ONLY)") == true))
            {
                sParity = "E";
                sKey = "(EVEN ONLY)";
            }
            else
            {
                sKey = "";
                sParity = "";
            }

            if (string.IsNullOrEmpty(sKey) == false)
            {
                sReturn = Line.Substring(Line.ToUpper().IndexOf(sKey)
                    , sKey.Length);
                string strRemain = Line.Substring(0, Line.IndexOf(sReturn));
                if ((strRemain.Contains("-") == false)
                    || (strRemain.Trim().EndsWith("-")))
                {
                    return new Z4ResultSuggestionRange();
                }
                else
                {
                    sHigh = strRemain.Substring(strRemain.LastIndexOf('-'));
                    sReturn = sHigh + sReturn;
                    strRemain = strRemain.Substring(0, strRemain.LastIndexOf('-'));

                    if (string.IsNullOrWhiteSpace(strRemain))
                    {
                        return new Z4ResultSuggestionRange();
                    }
                    else if (strRemain.TrimEnd().EndsWith("-"))
                    {
                        return new Z4ResultSuggestionRange();
                    }
                    else
                    {
                        sLow = strRemain.Substring(strRemain.TrimEnd().LastIndexOfAny("# ".ToCharArray()) + 1)
                            .TrimStart();
                        if (sLow.StartsWith("#"))
                        {
                            sLow = sLow.Substring(1);
                        }
                        sReturn = sLow + sReturn;

                        if (sLow.LastIndexOf('-') != sLow.IndexOf('-'))
                        {
                            sHigh = sLow.Substring(sLow.LastIndexOf('-')) + sHigh;
                            sLow = sLow.Substring(0, sLow.LastIndexOf('-'));
                        }
                        if (sHigh.StartsWith("-"))
                        {
                            sHigh = sHigh.Substring(1);
                        }
                    }
                }
            }
            else
            {
                sReturn = "";
                sLow = "";
                sHigh = "";
            }

            return new Z4ResultSuggestionRange(sReturn.Trim(), sLow.Trim(), sHigh.Trim(), sParity);
        }

        /// <remarks/>
        public string address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        public string address2
        {
            get
            {
                return this.address2Field;
            }
            set
            {
                this.address2Field = value;
            }
        }

        /// <remarks/>
        public string address3
        {
            get
            {
                return this.address3Field;
            }
            set
            {
                this.address3Field = value;
            }
        }

        /// <remarks/>
        public string suite
        {
            get
            {
                return this.suiteField;
            }
            set
            {
                this.suiteField = value;
            }
        }

        /// <remarks/>
        public string pmb
        {
            get
            {
                return this.pmbField;
            }
            set
            {
                this.pmbField = value;
            }
        }

        /// <remarks/>
        public string urban
        {
            get
            {
                return this.urbanField;
            }
            set
            {
                this.urbanField = value;
            }
        }

        /// <remarks/>
        public string city
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }

        /// <remarks/>
        public string state
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        /// <remarks/>
        public string zip
        {
            get
            {
                return this.zipField;
            }
            set
            {
                this.zipField = value;
            }
        }

        /// <remarks/>
        public string zip4
        {
            get
            {
                return this.zip4Field;
            }
            set
            {
                this.zip4Field = value;
            }
        }

        /// <remarks/>
        public string csz
        {
            get
            {
                return this.cszField;
            }
            set
            {
                this.cszField = value;
            }
        }

        /// <remarks/>
        public string country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        /// <remarks/>
        public string company
        {
            get
            {
                return this.companyField;
            }
            set
            {
                this.companyField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://ws.sollevo.example/A-Qua/Schema/SingleRecordZ4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Z4ResultStd
    {

        private string addressField;

        private string address2Field;

        private string address3Field;

        private string suiteField;

        private string pmbField;

        private string urbanField;

        private string cityField;

        private string city13Field;

        private string stateField;

        private string zipField;

        private string zip4Field;

        private string dlvpntField;

        private string crrtField;

        private string lotnoField;

        private string lotordField;

        private string countyField;

        private string countryField;

        private string cszField;

        private string companyField;

        private string extraField;

        private string dpv_flagField;

        private string dpv_vacantField;

        private string dpv_cmraField;

        private string dpv_ftntsField;

        private string lac_flagField;

        private string lac_rtncodField;

        private string ste_rtncodField;

        /// <remarks/>
        public string address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        public string address2
        {
            get
            {
                return this.address2Field;
            }
            set
            {
                this.address2Field = value;
            }
        }

        /// <remarks/>
        public string address3
        {
            get
            {
                return this.address3Field;
            }
            set
            {
                this.address3Field = value;
            }
        }

        /// <remarks/>
        public string suite
        {
            get
            {
                return this.suiteField;
            }
            set
            {
                this.suiteField = value;
            }
        }

        /// <remarks/>
        public string pmb
        {
            get
            {
                return this.pmbField;
            }
            set
            {
                this.pmbField = value;
            }
        }

        /// <remarks/>
        public string urban
        {
            get
            {
                return this.urbanField;
            }
            set
            {
                this.urbanField = value;
            }
        }

        /// <remarks/>
        public string city
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }

        /// <remarks/>
        public string city13
        {
            get
            {
                return this.city13Field;
            }
            set
            {
                this.city13Field = value;
            }
        }

        /// <remarks/>
        public string state
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        /// <remarks/>
        public string zip
        {
            get
            {
                return this.zipField;
            }
            set
            {
                this.zipField = value;
            }
        }

        /// <remarks/>
        public string zip4
        {
            get
            {
                return this.zip4Field;
            }
            set
            {
                this.zip4Field = value;
            }
        }

        /// <remarks/>
        public string dlvpnt
        {
            get
            {
                return this.dlvpntField;
            }
            set
            {
                this.dlvpntField = value;
            }
        }

        /// <remarks/>
        public string crrt
        {
            get
            {
                return this.crrtField;
            }
            set
            {
                this.crrtField = value;
            }
        }

        /// <remarks/>
        public string lotno
        {
            get
            {
                return this.lotnoField;
            }
            set
            {
                this.lotnoField = value;
            }
        }

        /// <remarks/>
        public string lotord
        {
            get
            {
                return this.lotordField;
            }
            set
            {
                this.lotordField = value;
            }
        }

        /// <remarks/>
        public string county
        {
            get
            {
                return this.countyField;
            }
            set
            {
                this.countyField = value;
            }
        }

        /// <remarks/>
        public string country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        /// <remarks/>
        public string csz
        {
            get
            {
                return this.cszField;
            }
            set
            {
                this.cszField = value;
            }
        }

        /// <remarks/>
        public string company
        {
            get
            {
                return this.companyField;
            }
            set
            {
                this.companyField = value;
            }
        }

        /// <remarks/>
        public string extra
        {
            get
            {
                return this.extraField;
            }
            set
            {
                this.extraField = value;
            }
        }

        /// <remarks/>
        public string dpv_flag
        {
            get
            {
                return this.dpv_flagField;
            }
            set
            {
                this.dpv_flagField = value;
            }
        }

        /// <remarks/>
        public string dpv_vacant
        {
            get
            {
                return this.dpv_vacantField;
            }
            set
            {
                this.dpv_vacantField = value;
            }
        }

        /// <remarks/>
        public string dpv_cmra
        {
            get
            {
                return this.dpv_cmraField;
            }
            set
            {
                this.dpv_cmraField = value;
            }
        }

        /// <remarks/>
        public string dpv_ftnts
        {
            get
            {
                return this.dpv_ftntsField;
            }
            set
            {
                this.dpv_ftntsField = value;
            }
        }

        /// <remarks/>
        public string lac_flag
        {
            get
            {
                return this.lac_flagField;
            }
            set
            {
                this.lac_flagField = value;
            }
        }

        /// <remarks/>
        public string lac_rtncod
        {
            get
            {
                return this.lac_rtncodField;
            }
            set
            {
                this.lac_rtncodField = value;
            }
        }

        /// <remarks/>
        public string ste_rtncod
        {
            get
            {
                return this.ste_rtncodField;
            }
            set
            {
                this.ste_rtncodField = value;
            }
        }
    }

}
