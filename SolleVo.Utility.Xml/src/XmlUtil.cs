using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Schema;

namespace SolleVo.Utility.Xml
{
    /// <summary>
    /// XmlUtil utility functions
    /// </summary>
    public class XmlUtil
    {
        /// <summary>
        /// Node value as string. Raises general exception on error.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(xn) // raise exceptions</example>
        public static string NodeStringVal(XmlNode xn)
        {
            return (NodeStringVal(xn, true));
        }
        /// <summary>
        /// Node value as string. Raises general exception on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(xd, xPath) // raise exceptions</example>
        public static string NodeStringVal(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeStringVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as string. Raises general exception on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(sXML, xPath) // raise exceptions</example>
        public static string NodeStringVal(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeStringVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as string. Raises general exception on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(sXML, xPath) // raise exceptions</example>
        public static string NodeStringVal(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeStringVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as string.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(xn, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static string NodeStringVal(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (null);
            }
            return (NodeStringVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as string.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(xd, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static string NodeStringVal(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (null);
            }
            return (NodeStringVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as string.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a string.</returns>
        /// <example>NodeStringVal(xn, raiseExceptions)</example>
        public static string NodeStringVal(XmlNode xn, bool raiseExceptions)
        {
            if (IsNodeNull(xn, raiseExceptions) == true)
            {
                return (null);
            }
            // Elements with element children have no single value and yield null rather than
            // concatenated text.
            if (HasRealChildNodes(xn, raiseExceptions) == true)
            {
                return (null);
            }
            if (xn.NodeType == XmlNodeType.Element)
            {
                // Elements return InnerText; other node kinds, such as attributes or text nodes,
                // return Value.
                return (Convert.ToString(xn.InnerText));
            }
            else
            {
                return (Convert.ToString(xn.Value));
            }
        }
        /// <summary>
        /// Node value as a boolean. Raises general exception on error.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeStringVal(sXML, xPath) // raise exceptions</example>
        public static bool NodeBoolVal(XmlNode xn)
        {
            return (NodeBoolVal(xn, true));
        }
        /// <summary>
        /// Node value as a boolean.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeStringVal(xn, raiseExceptions)</example>
        public static bool NodeBoolVal(XmlNode xn, bool raiseExceptions)
        {
            // Convert.ToBoolean accepts "true"/"false" in any case but throws on "1" or "0". A
            // null string, for a missing or non-leaf node, gives false.
            return (Convert.ToBoolean(NodeStringVal(xn, raiseExceptions)));
        }
        /// <summary>
        /// Node value as boolean. Raises general exception on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeBoolVal(xd, nsPrefix, nsURI, xPath) // raise exceptions</example>
        public static bool NodeBoolVal(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeBoolVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as boolean. Raises general exception on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeBoolVal(sXML) // raise exceptions</example>
        public static bool NodeBoolVal(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeBoolVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as boolean. Raises general exception on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeBoolVal(sXML) // raise exceptions</example>
        public static bool NodeBoolVal(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeBoolVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as boolean.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeBoolVal(xn, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static bool NodeBoolVal(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (false);
            }
            return (NodeBoolVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as boolean.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a boolean.</returns>
        /// <example>NodeBoolVal(xd, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static bool NodeBoolVal(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (false);
            }
            return (NodeBoolVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as integer. Raises exceptions on error.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(xn) // raise exceptions</example>
        public static int NodeIntVal(XmlNode xn)
        {
            return (NodeIntVal(xn, true));
        }
        /// <summary>
        /// Node value as integer.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(xn, raiseExceptions)</example>
        public static int NodeIntVal(XmlNode xn, bool raiseExceptions)
        {
            // A null string converts to 0. Text such as "12.5" throws FormatException, and values
            // beyond the Int32 range throw OverflowException.
            return (Convert.ToInt32(NodeStringVal(xn, raiseExceptions)));
        }
        /// <summary>
        /// Node value as integer. Raises exceptions on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(xd, nsPrefix, nsURI, xPath) // raise exceptions</example>
        public static int NodeIntVal(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeIntVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as integer. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(sXML, xPath) // raise exceptions</example>
        public static int NodeIntVal(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeIntVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as integer. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(sXML, xPath) // raise exceptions</example>
        public static int NodeIntVal(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeIntVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as integer.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(sXML, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static int NodeIntVal(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (0);
            }
            return (NodeIntVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as integer.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as an integer.</returns>
        /// <example>NodeIntVal(sXML, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static int NodeIntVal(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (0);
            }
            return (NodeIntVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as DateTime. Raises exceptions on error.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(xn) // raise exceptions</example>
        public static DateTime NodeDateVal(XmlNode xn)
        {
            return (NodeDateVal(xn, true));
        }
        /// <summary>
        /// Node value as DateTime.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(xn, raiseExceptions)</example>
        public static DateTime NodeDateVal(XmlNode xn, bool raiseExceptions)
        {
            // A null string gives DateTime.MinValue, which differs from the 1/1/1899 returned when
            // the XPath finds nothing. Parsing follows the current culture.
            return (Convert.ToDateTime(NodeStringVal(xn, raiseExceptions)));
        }
        /// <summary>
        /// Node value as DateTime. Raises exceptions on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(xd, nsPrefix, nsURI, xPath) // raise exceptions</example>
        public static DateTime NodeDateVal(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeDateVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as DateTime. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML string.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(sXML, xPath) // raise exceptions</example>
        public static DateTime NodeDateVal(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeDateVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as DateTime. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML string.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(sXML, xPath) // raise exceptions</example>
        public static DateTime NodeDateVal(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeDateVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as DateTime.
        /// </summary>
        /// <param name="xn">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(xn, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static DateTime NodeDateVal(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                // Day and month are both 1, so this fallback date reads the same under day-first
                // and month-first cultures.
                return (Convert.ToDateTime("1/1/1899"));
            }
            return (NodeDateVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as DateTime.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a DateTime value.</returns>
        /// <example>NodeDateVal(xd, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static DateTime NodeDateVal(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (Convert.ToDateTime("1/1/1899"));
            }
            return (NodeDateVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as decimal. Raises exceptions on error.
        /// </summary>
        /// <param name="xn">Input document.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(xn) // raise exceptions</example>
        public static decimal NodeDecimalVal(XmlNode xn)
        {
            return (NodeDecimalVal(xn, true));
        }
        /// <summary>
        /// Node value as decimal.
        /// </summary>
        /// <param name="xn">Input document.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(xn, raiseExceptions)</example>
        public static decimal NodeDecimalVal(XmlNode xn, bool raiseExceptions)
        {
            // A null string gives 0; parsing follows the current culture's decimal separator.
            return (Convert.ToDecimal(NodeStringVal(xn, raiseExceptions)));
        }
        /// <summary>
        /// Node value as decimal. Raises exceptions on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(xd, nsPrefix, nsURI, xPath) // raise exceptions</example>
        public static decimal NodeDecimalVal(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeDecimalVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as decimal. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(sXML, xPath) // raise exceptions</example>
        public static decimal NodeDecimalVal(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeDecimalVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as decimal. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(sXML, xPath) // raise exceptions</example>
        public static decimal NodeDecimalVal(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeDecimalVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as decimal.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(xn, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static decimal NodeDecimalVal(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (new decimal(0));
            }
            return (NodeDecimalVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as decimal.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a decimal.</returns>
        /// <example>NodeDecimalVal(xd, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static decimal NodeDecimalVal(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (new decimal(0));
            }
            return (NodeDecimalVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as byte. Raises exceptions on error.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(xn) // raise exceptions</example>
        public static byte NodeByteVal(XmlNode xn)
        {
            return (NodeByteVal(xn, true));
        }
        /// <summary>
        /// Node value as byte.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(xn, raiseExceptions)</example>
        public static byte NodeByteVal(XmlNode xn, bool raiseExceptions)
        {
            // A null string gives 0; values above 255 throw OverflowException.
            return (Convert.ToByte(NodeStringVal(xn, raiseExceptions)));
        }
        /// <summary>
        /// Node value as byte. Raises exceptions on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(xd, nsPrefix, nsURI, xPath) // raise exceptions</example>
        public static byte NodeByteVal(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeByteVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as byte. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(sXML, xPath) // raise exceptions</example>
        public static byte NodeByteVal(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeByteVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as byte. Raises exceptions on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(sXML, xPath) // raise exceptions</example>
        public static byte NodeByteVal(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeByteVal(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Node value as byte.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(xn, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static byte NodeByteVal(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (0);
            }
            return (NodeByteVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Node value as byte.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>Node value as a byte.</returns>
        /// <example>NodeByteVal(xd, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static byte NodeByteVal(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNode xnEnd = null;
            // look for node at node
            if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnEnd) == false)
            {
                return (0);
            }
            return (NodeByteVal(xnEnd, raiseExceptions));
        }
        /// <summary>
        /// Number of nodes in a node list. Raises general exception on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>A node list.</returns>
        /// <example>NodeLists(xd, nsPrefix, nsURI, xPath) // raise exceptions</example>
        public static XmlNodeList NodeLists(XmlNode xd, string nsPrefix, string nsURI, string xPath)
        {
            return (NodeLists(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Number of nodes in a node list. Raises general exception on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>A node list.</returns>
        /// <example>NodeLists(sXML, xPath) // raise exceptions</example>
        public static XmlNodeList NodeLists(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            return (NodeLists((XmlNode)xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Number of nodes in a node list. Raises general exception on error.
        /// </summary>
        /// <param name="sXML">Input XML.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>A node list.</returns>
        /// <example>NodeLists(sXML, xPath) // raise exceptions</example>
        public static XmlNodeList NodeLists(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            return (NodeLists(xd, nsPrefix, nsURI, xPath, true));
        }
        /// <summary>
        /// Number of nodes in a node list. Raises general exception on error.
        /// </summary>
        /// <param name="xd">Input document.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <returns>A node list.</returns>
        /// <example>NodeLists(xd, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static XmlNodeList NodeLists(XmlDocument xd, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNodeList xn = null;
            // look for node at node
            if (IsNodeList(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xn) == false)
            {
                return (null);
            }
            return (xn);
        }
        /// <summary>
        /// Number of nodes in a node list.
        /// </summary>
        /// <param name="xn">Input node.</param>
        /// <param name="nsPrefix">Namespace prefix of Xpath.</param>
        /// <param name="nsURI">Namespace URI of Xpath.</param>
        /// <param name="xPath">Xpath of node to inspect.</param>
        /// <param name="raiseExceptions">Raise exceptions flag.</param>
        /// <returns>A node list.</returns>
        /// <example>NodeLists(xn, nsPrefix, nsURI, xPath, raiseExceptions)</example>
        public static XmlNodeList NodeLists(XmlNode xn, string nsPrefix, string nsURI, string xPath, bool raiseExceptions)
        {
            XmlNodeList xnl = null;
            // look for node list at node
            if (IsNodeList(xn, nsPrefix, nsURI, xPath, raiseExceptions, ref xnl) == false)
            {
                return (null);
            }
            return (xnl);
        }
        /// <summary>
        /// Create a new node. 
        /// Will return the element node, or if an attribute, the attribute node.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <returns>A node.</returns>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType)
        {
            // The node is built in a throwaway document. Callers must import it, as InsertNode
            // does, before adding it to another document.
            XmlDocument xd = new XmlDocument();
            if (nodeType == XmlNodeType.Element)
            {
                // A null prefix or an empty URI gives a node in no namespace, and the prefix is
                // ignored.
                if ((nsPrefix == null) || (nsURI == null) || (nsURI.Length < 1))
                {
                    xd.InsertAfter(xd.CreateElement(localName), null);
                }
                else
                {
                    xd.InsertAfter(xd.CreateElement(nsPrefix, localName, nsURI), null);
                }
            }
            if (nodeType == XmlNodeType.Attribute)
            {
                // An attribute cannot be a child of a document, so it is returned as created.
                if ((nsPrefix == null) || (nsURI == null) || (nsURI.Length < 1))
                {
                    return (xd.CreateAttribute(localName));
                }
                else
                {
                    return (xd.CreateAttribute(nsPrefix, localName, nsURI));
                }
            }
            // For node types other than element or attribute, nothing is added and null is
            // returned.
            if (xd.ChildNodes.Count > 0)
            {
                return (xd.ChildNodes.Item(0));
            }
            else
            {
                return (null);
            }
        }
        /// <summary>
        /// Create a new string node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, string val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            // Creation passes destroyChildren true, so a brand-new node never trips the children
            // check.
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Create a new integer node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, int val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Create a new integer node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, long val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Create a new bool node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, bool val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Create a new decimal node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, decimal val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Create a new integer node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, DateTime val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Create a new byte node and set its value.
        /// </summary>
        /// <param name="localName">The local name of the node.</param>
        /// <param name="nsPrefix">Namespace prefix.</param>
        /// <param name="nsURI">Namespace URI.</param>
        /// <param name="nodeType">The XmlNodeType.</param>
        /// <param name="val">The desired text value.</param>
        /// <example>NewNode(localName, nsPrefix, nsURI, nodeType, val)</example>
        public static XmlNode NewNode(string localName, string nsPrefix, string nsURI, XmlNodeType nodeType, byte val)
        {
            XmlNode xn = NewNode(localName, nsPrefix, nsURI, nodeType);
            SetNodeVal(val, ref xn, true);
            return (xn);
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(bool val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(bool val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            // When the value may replace children, a null node still throws here.
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                // Setting InnerXml replaces every child, which is how children are destroyed.
                // Booleans are lowercased to the xs:boolean form "true"/"false".
                xn.InnerXml = val.ToString().ToLower();
            }
            else
            {
                xn.Value = val.ToString().ToLower();
            }
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(string val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(string val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                // InnerText escapes markup characters, so a value like "a<b" is stored as text and
                // not parsed. The numeric overloads use InnerXml because their text holds no
                // markup.
                xn.InnerText = val;
            }
            else
            {
                xn.Value = val;
            }
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(int val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(int val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                xn.InnerXml = val.ToString();
            }
            else
            {
                xn.Value = val.ToString();
            }
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(long val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(long val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                xn.InnerXml = val.ToString();
            }
            else
            {
                xn.Value = val.ToString();
            }
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(decimal val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(decimal val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                xn.InnerXml = val.ToString();
            }
            else
            {
                xn.Value = val.ToString();
            }
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(DateTime val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="formatString">The DateTime format string.</param>
        /// <example>SetNodeVal(val, ref xn, formatString)</example>
        public static void SetNodeVal(DateTime val, ref XmlNode xn, string formatString)
        {
            SetNodeVal(val, ref xn, false, formatString);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(DateTime val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                // The fixed layout gives seven fractional digits and the UTC offset, for example
                // 13:05:09.1234567+02:00 after the date part, matching what DS2XML writes.
                xn.InnerXml = val.ToString("yyyy-MM-dd\\THH:mm:ss\\.fffffffzzz");
            }
            else
            {
                xn.Value = val.ToString("yyyy-MM-dd\\THH:mm:ss\\.fffffffzzz");
            }
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <param name="formatString">The DateTime format string.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren, formatString)</example>
        public static void SetNodeVal(DateTime val, ref XmlNode xn, bool destroyChildren, string formatString)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                // The caller's format string is used unchecked. Output that is not well-formed
                // markup makes the InnerXml assignment throw.
                xn.InnerXml = val.ToString(formatString);
            }
            else
            {
                xn.Value = val.ToString(formatString);
            }
        }
        /// <summary>
        /// Set the node value. This function checks for values in child nodes
        /// and will raise an exception if found.
        /// The node value is always set as a "string", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <example>SetNodeVal(val, ref xn)</example>
        public static void SetNodeVal(byte val, ref XmlNode xn)
        {
            SetNodeVal(val, ref xn, false);
        }
        /// <summary>
        /// Set the node value.
        /// The node value is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="val">The value to set.</param>
        /// <param name="xn">The node.</param>
        /// <param name="destroyChildren">Flag - if true, any child nodes will be destroyed.</param>
        /// <example>SetNodeVal(val, ref xn, destroyChildren)</example>
        public static void SetNodeVal(byte val, ref XmlNode xn, bool destroyChildren)
        {
            // if children may not be destroyed, raise exception
            if ((XmlUtil.HasRealChildNodes(xn, false) == true) && (destroyChildren == false))
            {
                throw new ldXMLNodeHasChildrenException("XmlNode has children.");
            }
            IsNodeNull(xn, true);
            if (xn.NodeType == XmlNodeType.Element)
            {
                xn.InnerXml = val.ToString();
            }
            else
            {
                xn.Value = val.ToString();
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        string val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    // The value is written into the example document's own node before it is
                    // copied, so the example document is changed by this call. If the node is in
                    // neither document, nothing happens and no error is raised.
                    XmlUtil.SetNodeVal(val, ref xn);
                    // InsertNode gets the unmodified path and works out the target and example
                    // prefixes itself.
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        int val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        byte val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        bool val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        long val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        decimal val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        DateTime val)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Set the node value. If the node does not exist, it is created
        /// in the exact same location in which it exists in the example document
        /// and inserted in the target document.
        /// The node is always set as a "String", the XmlNode schema
        /// handles the typecasting.
        /// Children are copied, attribute nodes and their children are copied.
        /// This function will raise matching exceptions for failures.
        /// </summary>
        /// <param name="xd">The target XmlDocument.</param>
        /// <param name="sNodePath">The XPath of the node to set/insert.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xdExample">The example XmlDocument.</param>
        /// <param name="nsExPrefix">The example XPath namespace prefix.</param>
        /// <param name="nsExURI">The example XPath namespace URI.</param>
        /// <param name="val">The value to set.</param>
        /// <param name="formatString">The DateTime format string.</param>
        /// <example>SetOrInsertNode(ref xd, sNodePath, nsPrefix, nsURI, xdExample, nsExPrefix, nsExURI, val, formatString)</example>
        public static void SetOrInsertNode(ref XmlDocument xd,
                        string sNodePath,
                        string nsPrefix,
                        string nsURI,
                        XmlDocument xdExample,
                        string nsExPrefix,
                        string nsExURI,
                        DateTime val,
                        string formatString)
        {
            XmlNode xn = null;
            // look for node at node
            if (XmlUtil.IsNode(xd, nsPrefix, nsURI, sNodePath, true, ref xn) == true)
            {
                XmlUtil.SetNodeVal(val, ref xn, formatString);
            }
            else
            {
                // sNodePath header with a new prefix
                string sNodePath2 = XmlUtil.XPathReplacePrefix(sNodePath, nsExPrefix);
                // look for node in default example doc at node (ignore filters)
                if (XmlUtil.IsNode(xdExample, nsExPrefix, nsExURI, sNodePath2, false, ref xn, true) == true)
                {
                    XmlUtil.SetNodeVal(val, ref xn, formatString);
                    XmlUtil.InsertNode(ref xd, xdExample, sNodePath, xn);
                }
            }
        }
        /// <summary>
        /// Obtain the namespace info for an xmldocument.
        /// Calling procedure should dim nsPrefix and nsURI as strings.
        /// </summary>
        /// <param name="xd">The XmlDocument.</param>
        /// <param name="nsPrefix">The namespace prefix.</param>
        /// <param name="nsURI">The namespace URI.</param>
        /// <remarks>GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI)</remarks>
        public static void GetNameSpaceInfo(XmlDocument xd, ref string nsPrefix, ref string nsURI)
        {
            // The first top-level element is taken, because attributes and CDATA cannot be direct
            // children of a document; the declaration and comments are skipped. If there is no
            // element, both refs keep their incoming values.
            if ((xd == null) || (xd.ChildNodes.Count < 1))
            {
                throw new ldXMLEmptyDocumentException("XmlDocument is null, or contains no nodes");
            }
            // namespace of the first significant node
            foreach (XmlNode nd in xd.ChildNodes)
            {
                if (SignificantNode(nd))
                {
                    // Prefix and URI are those of the root element only. Nested elements in other
                    // namespaces are not seen.
                    nsPrefix = nd.Prefix;
                    nsURI = nd.NamespaceURI;
                    break;
                }
            }
        }
        /// <summary>
        /// Determine whether an XPath node test is a qualified name.
        /// </summary>
        /// <param name="nodeTest">An XPath node test (string).</param>
        /// <returns>Boolean - whether XPath node test is a qualified name.</returns>
        /// <remarks>IsXPathNodeQName(nodeTest)</remarks>
        public static bool IsXPathNodeQName(string nodeTest)
        {
            bool result = false;
            // At least three characters are needed for "p:n". For example, "ns:item" is true,
            // while ":a", "a:" and "ab" are false. Only the first colon is checked.
            if (nodeTest.Length > 2)
            {
                int iPositionOfColon = nodeTest.IndexOf(":");
                // colon at some other place, not at the beginning or end
                if ((iPositionOfColon > -1) &&
                    (iPositionOfColon != 0) &&
                    (iPositionOfColon != (nodeTest.Length - 1)))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Replaces the namespace prefix portion of an XPath node test (string).
        /// </summary>
        /// <param name="nodeTest">An XPath node test (string).</param>
        /// <param name="newPrefix">The new namespace prefix for the node test.</param>
        /// <returns>New XPath node test with new namespace prefix.</returns>
        /// <remarks>ReplaceXPathPrefix(nodeTest, newPrefix)</remarks>
        public static string ReplaceXPathPrefix(string nodeTest, string newPrefix)
        {
            if (newPrefix == null) { newPrefix = ""; }
            // Node-type tests such as text() and comment() carry no name, so they are never given
            // a prefix.
            if (nodeTest.EndsWith("()"))
            {
                // these are something like comment(), text()
                return (nodeTest);
            }
            if (IsXPathNodeQName(nodeTest) == true)
            {
                int iPositionOfColon = nodeTest.IndexOf(":");
                if (newPrefix.Length > 0)
                {
                    // For example, ("ns:item", "x") gives "x:item", ("ns:item", "") gives "item",
                    // and ("item", "x") gives "x:item"; a wildcard "*" becomes "x:*".
                    nodeTest = newPrefix + ":" + nodeTest.Substring(iPositionOfColon + 1);
                }
                else
                {
                    nodeTest = nodeTest.Substring(iPositionOfColon + 1);
                }
            }
            else
            {
                if (newPrefix.Length > 0)
                {
                    nodeTest = newPrefix + ":" + nodeTest;
                }
            }
            return (nodeTest);
        }
        /// <summary>
        /// Expand abbreviated and/or abbreviated XPath axes.
        /// </summary>
        /// <param name="xpath">An XPath string.</param>
        /// <returns>Expanded XPath.</returns>
        /// <remarks>ExpandXPathAxis(xpath)</remarks>
        /// <example>
        /// abbreviated XPath:
        /// a/child::b   -->   a/b
        /// a/descendant-or-self::node()/child::b   -->   a//b
        /// ./a   -->   self::node()/a
        /// ../a   -->   parent::node()/a
        /// @a   -->   attribute::a
        /// </example>
        public static string ExpandXPathAxis(string xpath)
        {
            xpath = xpath.Replace("//", "/descendant-or-self::node()/");
            // The order of these replacements matters. "//" is expanded first so its slashes are
            // not read as two steps. ".." is replaced before "." because otherwise ".." would
            // become "self::node()self::node()". For example, "a//b" becomes
            // "a/descendant-or-self::node()/b" and "../@c" becomes "parent::node()/attribute::c".
            xpath = xpath.Replace("..", "parent::node()");
            xpath = xpath.Replace(".", "self::node()");
            xpath = xpath.Replace("@", "attribute::");
            return (xpath);
        }
        /// <summary>
        /// Dissect an location path, returning an array of Xpath location steps.
        /// </summary>
        /// <param name="xpath">An xpath string.</param>
        /// <returns>Array of XPath location steps.</returns>
        /// <remarks>GetXPathLocSteps(xpath)</remarks>
        /// <example>
        /// child::para[position()=last()]/descendant-or-self::node()[position()=position()-5]
        /// returns an array with 2 position()s, one is child::para[position()=last()], the other is
        /// descendant-or-self::node()[position()=position()-5]
        /// 
        /// Inspired by http://blogs.msdn.com/xmlteam/archive/2008/02/19/the-mess-that-is-xslt.aspx
        /// </example>
        public static XPathLocStep[] GetXPathLocSteps(string xpath)
        {
            XPathLocStep[] locPath;
            xpath = XmlUtil.ExpandXPathAxis(xpath);
            // Split on / not in between brackets.
            // http://stackoverflow.com/questions/1936185/split-with-regular-expressions-on-operators
            string[] steps = Regex.Split(xpath, @"\/(?=(?:[^[]*\[[^\]]*])*[^]]*$)");
            if (steps.Length != 0)
            {
                if (steps[0].Length == 0)
                {
                    // A leading empty piece means the path began with "/". It takes no slot of its
                    // own, so the array is one shorter and later steps shift down one index.
                    locPath = new XPathLocStep[steps.Length - 1];
                }
                else
                {
                    locPath = new XPathLocStep[steps.Length];
                }
            }
            else
            {
                // 0 length array
                locPath = new XPathLocStep[steps.Length];
            }
            int currentLeadingSlash = 0;
            for (int i = 0; i <= steps.Length - 1; i++)
            {
                if (steps[i] == "")
                {
                    // Array elements of a struct type are written in place here, so setting a
                    // field on locPath[i] changes the stored step rather than a copy. The first
                    // step keeps leadingSlash true when its stepPath is assigned next.
                    locPath[i].leadingSlash = true;
                    currentLeadingSlash = 1;
                }
                else
                {
                    // Once a leading slash has been seen, every later piece lands one index lower.
                    // For example, piece 1 ("a") fills slot 0, which already carries the leading
                    // slash.
                    locPath[i - currentLeadingSlash].stepPath = steps[i];
                }
            }
            return locPath;
        }
        /// <summary>
        /// Expand, replace namespace prefix in all node tests in an XPath string.
        /// </summary>
        /// <param name="xPath">An xpath string.</param>
        /// <param name="newPrefix">The replacement namespace prefix.</param>
        /// <returns>New XPath replaced with new prefix.</returns>
        /// <remarks>XPathReplacePrefix(xPath, newPrefix)</remarks>
        public static string XPathReplacePrefix(string xPath, string newPrefix)
        {
            return XPathReplacePrefix(xPath, newPrefix, false);
        }
        /// <summary>
        /// Expand, replace namespace prefix in all node tests in an XPath string.
        /// </summary>
        /// <param name="xPath">An xpath string.</param>
        /// <param name="newPrefix">The replacement namespace prefix.</param>
        /// <param name="dropLastStep">Flag for dropping last step.</param>
        /// <returns>New XPath replaced with new prefix.</returns>
        /// <remarks>XPathReplacePrefix(xPath, newPrefix, dropLastStep)</remarks>
        public static string XPathReplacePrefix(string xPath, string newPrefix, bool dropLastStep)
        {
            string xPathResult = "";
            XPathLocStep[] locSteps = XmlUtil.GetXPathLocSteps(xPath);
            int iNumStepsToKeep = locSteps.Length;
            if (dropLastStep)
            {
                // Dropping the last step gives the parent path. For example, "/ns:a/ns:b" with "t"
                // gives "/t:a", and a one-step path gives "".
                iNumStepsToKeep--;
            }
            if (iNumStepsToKeep > 0)
            {
                for (int i = 0; i < iNumStepsToKeep; i++)
                {
                    locSteps[i].ReplaceNodeTestPrefix(newPrefix);
                    if (xPathResult.Length > 0)
                    {
                        // Steps are joined with "/" only between them. An absolute path keeps its
                        // leading "/" through the first step's stepPath.
                        xPathResult = xPathResult + "/" + locSteps[i].stepPath;
                    }
                    else
                    {
                        xPathResult = locSteps[i].stepPath;
                    }
                }
            }
            return (xPathResult);
        }
        /// <summary>
        /// Check that an XML string meets schema string and produce a message
        /// if it does not.
        /// </summary>
        /// <param name="sSchema">A schema string.</param>
        /// <param name="sXML">An xml string.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <param name="sMessage">The exception message.</param>
        /// <returns>Boolean - validity of xml against schema.</returns>
        /// <remarks>SchemaValidDocument(sSchema, sXML, raiseExceptions, ref sMessage)</remarks>
        public static bool SchemaValidDocument(string sSchema, string sXML, bool raiseExceptions, ref string sMessage)
        {
            StringReader sr = new StringReader(sSchema);
            XmlTextReader tr = new XmlTextReader(new StringReader(sXML));
            // Clearing the resolver means external DTDs and entities in the data are not fetched
            // while reading.
            tr.XmlResolver = null;
            // A malformed schema throws here, outside the try, whatever raiseExceptions says.
            XmlSchema xSchema = XmlSchema.Read(sr, null);
            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.Schemas.Add(xSchema);
            xrs.ValidationType = ValidationType.Schema;
            XmlReader xr = XmlReader.Create(tr, xrs);
            try
            {
                // Reading to the end drives validation. With no validation handler attached, the
                // first schema error surfaces as an exception and ends the loop.
                do { } while (xr.Read());
            }
            catch (Exception e)
            {
                if (raiseExceptions)
                {
                    throw e;
                }
                // sMessage is set only when validation fails; on success it keeps the caller's
                // value.
                sMessage = e.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Insert a node in a target XmlDocument, and where it is located
        /// by XPath in the target doc. The node is inserted following its
        /// position in the source doc (example doc).
        /// </summary>
        /// <param name="xd">Target XmlDocument.</param>
        /// <param name="xPath">Xpath location of xml node.</param>
        /// <param name="xdExample">Source XmlDocument.</param>
        /// <param name="xn">The new node.</param>
        /// <remarks>InsertNode(ref xd, xdExample, xPath, xn)</remarks>
        public static void InsertNode(ref XmlDocument xd, XmlDocument xdExample,
                                        string xPath, XmlNode xn)
        {
            if (XmlUtil.IsNodeNull(xn) == false)
            {
                XmlNode xnPredecessor = null;
                XmlNode xnOther = null;
                string nsExamplePrefix = null;
                string nsExampleURI = null;
                XmlUtil.GetNameSpaceInfo(xdExample, ref nsExamplePrefix, ref nsExampleURI);
                string nsTargetPrefix = null;
                string nsTargetURI = null;
                XmlUtil.GetNameSpaceInfo(xd, ref nsTargetPrefix, ref nsTargetURI);
                string xPath2 = xPath;
                // get parent in target document
                XmlNode xnPar = null;
                // Dropping the last step gives the parent path in the target prefix. For example,
                // "/ns:a/ns:b" with prefix "t" becomes "/t:a".
                xPath2 = XmlUtil.XPathReplacePrefix(xPath2, nsTargetPrefix, true);
                if (XmlUtil.IsNode(xd, nsTargetPrefix, nsTargetURI, xPath2, false, ref xnPar) == false)
                {
                    throw new ldXMLNullNodeException("Parent node derived from XPath does not exist.");
                }
                // The same path is looked up in the example document with filters ignored. That
                // node's earlier siblings give the order the new node must keep.
                if (XmlUtil.IsNode(xdExample, nsExamplePrefix, nsExampleURI, xPath, false, ref xnPredecessor, true) == true)
                {
                    bool bFound = false;
                    // loop through predecessors, from example in reverse order, to find preceeding node.
                    while ((bFound == false) && (XmlUtil.IsNodeNull(xnPredecessor) == false))
                    {
                        // Previous siblings are walked nearest first, so the node lands after the
                        // closest preceding sibling that also exists in the target.
                        xnPredecessor = xnPredecessor.PreviousSibling;
                        if (xnPredecessor == null) { break; }
                        string xPath3 = xPath;
                        xPath3 = XmlUtil.XPathReplacePrefix(xPath3, nsTargetPrefix, true);
                        if ((nsTargetPrefix != null) && (nsTargetPrefix.Length > 0))
                        {
                            // The example sibling's local name is re-qualified with the target
                            // prefix, because the example's prefix may not be bound in the target
                            // lookup.
                            xPath3 = xPath3 + "/" + nsTargetPrefix + ":" + xnPredecessor.LocalName;
                        }
                        else
                        {
                            // With no target prefix, the sibling's full name is used. A text or
                            // whitespace sibling gives a name like "#text", which makes an invalid
                            // XPath; that lookup is swallowed because exceptions are off, and the
                            // walk continues.
                            xPath3 = xPath3 + "/" + xnPredecessor.Name;
                        }
                        // SelectSingleNode returns the first match in document order, so with
                        // several same-named siblings in the target the node goes after the first
                        // of them.
                        if (XmlUtil.IsNode(xd, nsTargetPrefix, nsTargetURI, xPath3, false, ref xnOther, false) == true)
                        {
                            bFound = true;
                        }
                    }
                    // The walk ran out of siblings without a match in the target. InsertAfter with
                    // a null reference node places the new node as the first child of the parent.
                    if (XmlUtil.IsNodeNull(xnPredecessor))
                    {
                        // insert before first child node of parent
                        xn = xd.ImportNode(xn, true);
                        xnPar.InsertAfter(xn, null);
                    }
                    else
                    {
                        // insert after
                        xn = xd.ImportNode(xn, true);
                        xnPar.InsertAfter(xn, xnOther);
                    }
                }
                else
                {
                    throw new ldXMLNullNodeException("XPath returns no node.");
                }
            }
        }
        /// <summary>
        /// Insert a node in a target XmlDocument, and where it is located
        /// by XPath in the target doc. The node is inserted following its
        /// position in the source doc (example doc).
        /// </summary>
        /// <param name="xd">Target XmlDocument.</param>
        /// <param name="xdExample">Source XmlDocument.</param>
        /// <param name="xPath">Xpath location of xml node.</param>
        /// <param name="bAfterLastPredecessor">Toggle to insert node after last predecessor.</param>
        /// <param name="xn">The new node.</param>
        /// <remarks>InsertNode(xd, xdExample, xPath, bAfterLastPredecessor, xn)</remarks>
        public static void InsertNode(ref XmlDocument xd, XmlDocument xdExample,
                                        string xPath, bool bAfterLastPredecessor, XmlNode xn)
        {
            if (XmlUtil.IsNodeNull(xn) == false)
            {
                XmlNode xnPredecessor = null;
                XmlNode xnOther = null;
                XmlNodeList xnlOther = null;
                string nsExamplePrefix = null;
                string nsExampleURI = null;
                XmlUtil.GetNameSpaceInfo(xdExample, ref nsExamplePrefix, ref nsExampleURI);
                string nsTargetPrefix = null;
                string nsTargetURI = null;
                XmlUtil.GetNameSpaceInfo(xd, ref nsTargetPrefix, ref nsTargetURI);
                string xPath2 = xPath;
                // get parent in target document
                XmlNode xnPar = null;
                xPath2 = XmlUtil.XPathReplacePrefix(xPath2, nsTargetPrefix, true);
                if (XmlUtil.IsNode(xd, nsTargetPrefix, nsTargetURI, xPath2, false, ref xnPar) == false)
                {
                    throw new ldXMLNullNodeException("Parent node derived from XPath does not exist.");
                }
                if (XmlUtil.IsNode(xdExample, nsExamplePrefix, nsExampleURI, xPath, false, ref xnPredecessor, true) == true)
                {
                    bool bFound = false;
                    // loop through predecessors, from example in reverse order, to find preceeding node.
                    while ((bFound == false) && (XmlUtil.IsNodeNull(xnPredecessor) == false))
                    {
                        xnPredecessor = xnPredecessor.PreviousSibling;
                        if (xnPredecessor == null) { break; }
                        string xPath3 = xPath;
                        xPath3 = XmlUtil.XPathReplacePrefix(xPath3, nsTargetPrefix, true);
                        if ((nsTargetPrefix != null) && (nsTargetPrefix.Length > 0))
                        {
                            xPath3 = xPath3 + "/" + nsTargetPrefix + ":" + xnPredecessor.LocalName;
                        }
                        else
                        {
                            xPath3 = xPath3 + "/" + xnPredecessor.Name;
                        }
                        if (XmlUtil.IsNodeList(xd, nsTargetPrefix, nsTargetURI, xPath3, false, ref xnlOther) == true)
                        {
                            if (bAfterLastPredecessor)
                            {
                                // After-last mode places the new node behind the last of several
                                // same-named predecessors. For example, with children b, b, c and
                                // a predecessor named b, it goes after the second b. Otherwise it
                                // goes after the first b.
                                xnOther = xnlOther.Item(xnlOther.Count - 1);
                            }
                            else
                            {
                                xnOther = xnlOther.Item(0);
                            }
                            bFound = true;
                        }
                    }
                    if (XmlUtil.IsNodeNull(xnPredecessor))
                    {
                        // insert before first child node of parent
                        xn = xd.ImportNode(xn, true);
                        xnPar.InsertAfter(xn, null);
                    }
                    else
                    {
                        // insert after
                        xn = xd.ImportNode(xn, true);
                        xnPar.InsertAfter(xn, xnOther);
                    }
                }
                else
                {
                    throw new ldXMLNullNodeException("XPath returns no node.");
                }
            }
        }
        /// <summary>
        /// Insert a node in a target XmlDocument, and where it is located
        /// by XPath in the target doc. The node is inserted following its
        /// position in the source doc (example doc).
        /// </summary>
        /// <param name="xd">Target XmlDocument.</param>
        /// <param name="xdExample">Source XmlDocument.</param>
        /// <param name="xPath">Xpath location of xml node.</param>
        /// <param name="xPathParent">XPath for parent. If different than parent of the child XPath.</param>
        /// <param name="bAfterLastPredecessor">Toggle to insert node after last predecessor.</param>
        /// <param name="xn">The new node.</param>
        /// <remarks>InsertNode(xd, xdExample, xPath, xPathParent, bAfterLastPredecessor, xn)</remarks>
        public static void InsertNode(ref XmlDocument xd, XmlDocument xdExample,
                                        string xPath, string xPathParent, bool bAfterLastPredecessor, XmlNode xn)
        {
            if (XmlUtil.IsNodeNull(xn) == false)
            {
                XmlNode xnPredecessor = null;
                XmlNode xnOther = null;
                XmlNodeList xnlOther = null;
                string nsExamplePrefix = null;
                string nsExampleURI = null;
                XmlUtil.GetNameSpaceInfo(xdExample, ref nsExamplePrefix, ref nsExampleURI);
                string nsTargetPrefix = null;
                string nsTargetURI = null;
                XmlUtil.GetNameSpaceInfo(xd, ref nsTargetPrefix, ref nsTargetURI);
                // get parent in target document
                XmlNode xnPar = null;
                // Here the parent path is given by the caller and used whole; it is not derived by
                // dropping the last step.
                xPathParent = XmlUtil.XPathReplacePrefix(xPathParent, nsTargetPrefix, false);
                if (XmlUtil.IsNode(xd, nsTargetPrefix, nsTargetURI, xPathParent, false, ref xnPar) == false)
                {
                    throw new ldXMLNullNodeException("Parent node derived from XPath does not exist.");
                }
                if (XmlUtil.IsNode(xdExample, nsExamplePrefix, nsExampleURI, xPath, false, ref xnPredecessor, true) == true)
                {
                    bool bFound = false;
                    // loop through predecessors, from example in reverse order, to find preceeding node.
                    while ((bFound == false) && (XmlUtil.IsNodeNull(xnPredecessor) == false))
                    {
                        xnPredecessor = xnPredecessor.PreviousSibling;
                        if (xnPredecessor == null) { break; }
                        string xPath3 = xPath;
                        xPath3 = XmlUtil.XPathReplacePrefix(xPath3, nsTargetPrefix, true);
                        if ((nsTargetPrefix != null) && (nsTargetPrefix.Length > 0))
                        {
                            xPath3 = xPath3 + "/" + nsTargetPrefix + ":" + xnPredecessor.LocalName;
                        }
                        else
                        {
                            xPath3 = xPath3 + "/" + xnPredecessor.Name;
                        }
                        if (XmlUtil.IsNodeList(xd, nsTargetPrefix, nsTargetURI, xPath3, false, ref xnlOther) == true)
                        {
                            if (bAfterLastPredecessor)
                            {
                                // last node in list
                                xnOther = xnlOther.Item(xnlOther.Count - 1);
                                // In after-last mode, nodes already matching xPath itself take
                                // precedence, so a repeated element is appended after its last
                                // existing copy rather than straight after the predecessor.
                                if (XmlUtil.IsNodeList(xd, nsTargetPrefix, nsTargetURI, xPath, false, ref xnlOther) == true)
                                {
                                    // last node in list
                                    xnOther = xnlOther.Item(xnlOther.Count - 1);
                                }
                            }
                            else
                            {
                                // last node in list
                                xnOther = xnlOther.Item(xnlOther.Count - 1);
                            }
                            bFound = true;
                        }
                    }
                    if (XmlUtil.IsNodeNull(xnPredecessor))
                    {
                        // if parent is between, insert after last matching child
                        if (bAfterLastPredecessor)
                        {
                            // Even with no predecessor found, after-last mode still appends behind
                            // existing matches of xPath. Only when there are none does the node
                            // become the first child.
                            if (XmlUtil.IsNodeList(xd, nsTargetPrefix, nsTargetURI, xPath, false, ref xnlOther) == true)
                            {
                                // last node in list
                                xnOther = xnlOther.Item(xnlOther.Count - 1);
                            }
                        }
                        if (xnOther != null)
                        {
                            xn = xd.ImportNode(xn, true);
                            xnPar.InsertAfter(xn, xnOther);
                        }
                        else // insert before first child node of parent
                        {
                            xn = xd.ImportNode(xn, true);
                            xnPar.InsertAfter(xn, null);
                        }
                    }
                    else
                    {
                        // insert after
                        xn = xd.ImportNode(xn, true);
                        xnPar.InsertAfter(xn, xnOther);
                    }
                }
                else
                {
                    throw new ldXMLNullNodeException("XPath returns no node.");
                }
            }
        }
        /// <summary>
        /// Check if node has children.
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <returns>Boolean - node has children.</returns>
        /// <remarks>if (HasRealChildNodes(xn) == true) { }</remarks>
        public static bool HasRealChildNodes(XmlNode xn)
        {
            return (HasRealChildNodes(xn, false));
        }
        /// <summary>
        /// Check if node has children.
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <returns>Boolean - node has children.</returns>
        /// <remarks>if (HasRealChildNodes(xn, raiseExceptions) == true) { }</remarks>
        public static bool HasRealChildNodes(XmlNode xn, bool raiseExceptions)
        {
            if (xn.HasChildNodes == true)
            {
                if (xn.ChildNodes.Count >= 1)
                {
                    // Children that are only text, whitespace or comments do not count, so an
                    // element holding plain text is treated as a leaf.
                    if (InSignificantChildNode(xn) == true)
                    {
                        return false;
                    }
                }
                if (raiseExceptions == true)
                {
                    // In raise mode, having real children throws instead of returning true.
                    throw new ldXMLNodeHasChildrenException("XmlNode has children");
                }
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// Is XmlNode null.
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <returns>Boolean - node is null.</returns>
        /// <remarks>if (IsNodeNull(xn) == true) { }</remarks>
        public static bool IsNodeNull(XmlNode xn)
        {
            return (IsNodeNull(xn, false));
        }
        /// <summary>
        /// Is XmlNode null.
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <returns>Boolean - node is null.</returns>
        /// <remarks>if (IsNodeNull(xn) == true) { }</remarks>
        public static bool IsNodeNull(XmlNode xn, bool raiseExceptions)
        {
            if (xn == null)
            {
                if (raiseExceptions)
                {
                    throw new ldXMLNullNodeException("XmlNode is null");
                }
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// Is XmlNodeList null.
        /// </summary>
        /// <param name="xnl">An XmlNodeList.</param>
        /// <returns>Boolean - node list is null.</returns>
        /// <remarks>if (IsNodeListNull(xnl) == true) { }</remarks>
        public static bool IsNodeListNull(XmlNodeList xnl)
        {
            return (IsNodeListNull(xnl, false));
        }
        /// <summary>
        /// Is XmlNodeList null.
        /// </summary>
        /// <param name="xnl">An XmlNodeList.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <returns>Boolean - node list is null.</returns>
        /// <remarks>if (IsNodeListNull(xnl) == true) { }</remarks>
        public static bool IsNodeListNull(XmlNodeList xnl, bool raiseExceptions)
        {
            if (xnl == null)
            {
                if (raiseExceptions)
                {
                    throw new ldXMLNullNodeException("XmlNodeList is null");
                }
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// Is node significant (Element, Attribute or CDATA).
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <returns>Boolean - node is significant.</returns>
        /// <remarks>if (SignificantNode(xn) == true) { }</remarks>
        public static bool SignificantNode(XmlNode xn)
        {
            // CDATA counts as significant while text does not, so GetNameSpaceInfo and similar
            // checks skip text but not CDATA.
            if ((xn.NodeType == XmlNodeType.Attribute) ||
                (xn.NodeType == XmlNodeType.Element) ||
                (xn.NodeType == XmlNodeType.CDATA))
            {
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// Determine if an XmlNode has children of type Text and are Whitespace,
        /// SignificantWhitespace, Text, or Comment.
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <returns>Boolean - node has non significant children.</returns>
        /// <remarks>if (InSignificantChildNode(xn) == true) { }</remarks>
        public static bool InSignificantChildNode(XmlNode xn)
        {
            bool bHas = false;
            foreach (XmlNode xnChild in xn.ChildNodes)
            {
                // This is true only when there is at least one child and all of them are comments,
                // text or whitespace. A CDATA or element child makes it false, and no children at
                // all gives false.
                if ((xnChild.NodeType == XmlNodeType.Comment) ||
                    (xnChild.NodeType == XmlNodeType.Text) ||
                    (xnChild.NodeType == XmlNodeType.SignificantWhitespace) ||
                    (xnChild.NodeType == XmlNodeType.Whitespace))
                {
                    bHas = true;
                }
                else
                {
                    return (false);
                }
            }
            return (bHas);
        }
        /// <summary>
        /// Is there an XmlNode at the XPath? Easier and quicker wrapper for the XmlNode version.
        /// </summary>
        /// <param name="sXML">An XML string.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNode(sXML, nsPrefix, nsURI, xPath) == true) { }</remarks>
        public static bool IsNode(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            XmlNode xn = null; // blank dim for placeholding
            return (IsNode(xd, nsPrefix, nsURI, xPath, true, ref xn, false));
        }
        /// <summary>
        /// Is there an XmlNode at the XPath? Easier and quicker wrapper for the XmlNode version.
        /// </summary>
        /// <param name="sXML">An XML string.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNode(sXML, xPath) == true) { }</remarks>
        public static bool IsNode(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            XmlNode xn = null; // blank dim for placeholding
            return (IsNode(xd, nsPrefix, nsURI, xPath, true, ref xn, false));
        }
        /// <summary>
        /// Is there an XmlNode at the XPath?
        /// </summary>
        /// <param name="xd">An XmlDocument.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions) == true) { }</remarks>
        public static bool IsNode(XmlNode xd, string nsPrefix,
                                    string nsURI, string xPath, bool raiseExceptions, ref XmlNode xn)
        {
            return (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xn, false));
        }
        /// <summary>
        /// Is there an XmlNode at the XPath?
        /// </summary>
        /// <param name="xd">An XmlDocument.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <param name="bIgnoreFilters">Toggles ignoring filters.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNode(xd, nsPrefix, nsURI, xPath, raiseExceptions) == true) { }</remarks>
        public static bool IsNode(XmlNode xd, string nsPrefix,
                                    string nsURI, string xPath, bool raiseExceptions, ref XmlNode xn,
                                    bool bIgnoreFilters)
        {
            if (raiseExceptions)
            {
                // In raise mode, a context node with no children is rejected. A leaf element
                // therefore cannot be used as the starting node unless exceptions are off.
                if ((xd == null) || (xd.ChildNodes.Count < 1))
                {
                    throw new ldXMLEmptyDocumentException("XmlDocument is null, or contains no nodes");
                }
            }
            try
            {
                if (bIgnoreFilters)
                {
                    // Filter stripping removes "=value" up to the closing bracket but keeps the
                    // tested name. For example, "item[@id='5']" becomes "item[@id]", so any node
                    // that has the attribute matches, whatever its value.
                    string sRegEx = "=[^]]+(?=\\])";
                    xPath = System.Text.RegularExpressions.Regex.Replace(xPath, sRegEx, "");
                }
                // A fresh name table is used for each call. Only the one given prefix is bound, so
                // the XPath may use no other prefixes.
                XmlNamespaceManager xNSMan = new XmlNamespaceManager(new NameTable());
                xn = null;
                if ((nsPrefix != null) && (nsPrefix.Length > 0))
                {
                    xNSMan.AddNamespace(nsPrefix, nsURI);
                    xn = xd.SelectSingleNode(xPath, xNSMan);
                }
                else
                {
                    // Under XPath 1.0, unprefixed names match only elements in no namespace. For a
                    // namespaced document the caller has to pass its prefix, which is why the
                    // wrappers read it from the document first.
                    xn = xd.SelectSingleNode(xPath);
                }
            }
            catch (Exception e)
            {
                // When exceptions are off, an invalid XPath or unbound prefix is swallowed and the
                // method simply reports that no node was found.
                if (raiseExceptions)
                {
                    throw e;
                }
            }
            return (!IsNodeNull(xn));
        }
        /// <summary>
        /// Is there an XmlNode at the XPath? Easier and quicker wrapper for the XmlNode version.
        /// </summary>
        /// <param name="sXML">An XML string.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNodeList(sXML, nsPrefix, nsURI, xPath) == true) { }</remarks>
        public static bool IsNodeList(string sXML, string nsPrefix, string nsURI, string xPath)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            XmlNodeList xnl = null; // blank dim for placeholding
            return (IsNodeList(xd, nsPrefix, nsURI, xPath, true, ref xnl));
        }
        /// <summary>
        /// Is there an XmlNode at the XPath? Easier and quicker wrapper for the XmlNode version.
        /// </summary>
        /// <param name="sXML">An XML string.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNodeList(sXML, xPath) == true) { }</remarks>
        public static bool IsNodeList(string sXML, string xPath)
        {
            string nsPrefix = "";
            string nsURI = "";
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sXML);
            GetNameSpaceInfo(xd, ref nsPrefix, ref nsURI);
            XmlNodeList xnl = null; // blank dim for placeholding
            return (IsNodeList(xd, nsPrefix, nsURI, xPath, true, ref xnl));
        }
        /// <summary>
        /// Is there an XmlNodeList at the XPath?
        /// </summary>
        /// <param name="xd">An XmlDocument.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <returns>Boolean - there is an xmlnode at the XPath.</returns>
        /// <remarks>if (IsNodeList(xd, nsPrefix, nsURI, xPath, raiseExceptions) == true) { }</remarks>
        public static bool IsNodeList(XmlDocument xd, string nsPrefix,
                                        string nsURI, string xPath, bool raiseExceptions,
                                        ref XmlNodeList xnl)
        {
            return (IsNodeList((XmlNode)xd, nsPrefix, nsURI, xPath, raiseExceptions, ref xnl));
        }
        /// <summary>
        /// Is there an XmlNodeList at the XPath?
        /// </summary>
        /// <param name="xn">An XmlNode.</param>
        /// <param name="nsPrefix">The XPath namespace prefix.</param>
        /// <param name="nsURI">The XPath namespace URI.</param>
        /// <param name="xPath">The XPath of the node to set/insert.</param>
        /// <param name="raiseExceptions">Toggles raising exceptions.</param>
        /// <returns>Boolean - there is an xmlnodelist at the XPath.</returns>
        /// <remarks>if (IsNodeList(xn, nsPrefix, nsURI, xPath, raiseExceptions) == true) { }</remarks>
        public static bool IsNodeList(XmlNode xn, string nsPrefix,
                                        string nsURI, string xPath, bool raiseExceptions,
                                        ref XmlNodeList xnl)
        {
            if (raiseExceptions)
            {
                // The same rule as in IsNode applies: in raise mode, a context node without
                // children throws before any lookup.
                if ((xn == null) || (xn.ChildNodes.Count < 1))
                {
                    throw new ldXMLEmptyDocumentException("XmlNode is null, or contains no nodes");
                }
            }
            try
            {
                XmlNamespaceManager xNSMan = new XmlNamespaceManager(new NameTable());
                xnl = null;
                if ((nsPrefix != null) && (nsPrefix.Length > 0))
                {
                    xNSMan.AddNamespace(nsPrefix, nsURI);
                    xnl = xn.SelectNodes(xPath, xNSMan);
                }
                else
                {
                    xnl = xn.SelectNodes(xPath);
                }
            }
            catch (Exception e)
            {
                if (raiseExceptions)
                {
                    throw e;
                }
            }
            bool bReturn;
            bReturn = !IsNodeListNull(xnl);
            if (bReturn)
            {
                // SelectNodes returns an empty list rather than null when nothing matches, so an
                // empty list is also reported as no node.
                if (xnl.Count < 1)
                {
                    bReturn = false;
                }
            }
            return bReturn;
        }
        /// <summary>
        /// Take a raw xml string and a schema that applies to it, and
        /// marshal the results into a dataset.
        /// 
        /// We use diffegrams to store any DataRow.RowState changes.
        /// This function will read raw xml/schema, but also diffegrams.
        /// </summary>
        /// <param name="strData">Raw xml, or diffegram.</param>
        /// <param name="strSchema">The schema.</param>
        /// <returns>Any kind of XML into a proper ADO.Net dataset.</returns>
        /// <remarks>XML2DS(strData, strSchema)</remarks>
        public static DataSet XML2DS(string strData, string strSchema)
        {
            DataSet resultFinal = new DataSet();
            DataSet result;
            string col_haschanges = "hasChanges";
            try
            {
                if ((strSchema != null) && (strSchema.Length > 0))
                {
                    StringReader sr = new StringReader(strSchema);
                    resultFinal.ReadXmlSchema(sr);
                    StringReader srf = new StringReader(strData);
                    // With a schema, any inline schema in the data is ignored, and elements the
                    // schema does not describe are dropped rather than added as new tables or
                    // columns.
                    resultFinal.ReadXml(srf, XmlReadMode.IgnoreSchema);
                }
                else // create data table dynamically
                {
                    StringReader srf = new StringReader(strData);
                    // Without a schema, tables and columns are inferred. If the data is a
                    // diffgram, ReadXml in auto mode restores row states from it.
                    resultFinal.ReadXml(srf, XmlReadMode.Auto);
                }
                if (resultFinal != null)
                {
                    DataTable dt = null;
                    for (int i = 0; i < resultFinal.Tables.Count; i++)
                    {
                        dt = resultFinal.Tables[i];
                        if (dt.Columns.Contains(col_haschanges) == true)
                        {
                            DataRow dr = null;
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                dr = dt.Rows[j];
                                // A row with no hasChanges value is treated as unchanged.
                                // Accepting changes turns the Added state that ReadXml gives every
                                // loaded row into Unchanged.
                                if ((dr[col_haschanges] == null) || (dr[col_haschanges] == System.DBNull.Value))
                                {
                                    dr.AcceptChanges();
                                }
                                else
                                {
                                    // The cast assumes a string column, which is what inferred
                                    // attribute columns are. Matching is case-insensitive, and the
                                    // numbers 0, 1 and 2 stand for none, modified and deleted.
                                    string sChange = (string)dr[col_haschanges];
                                    if ((sChange.ToLower() == "modified") || (sChange.ToLower() == "1"))
                                    {
                                        // Accepting first and then writing a value is what leaves
                                        // the row in the Modified state. Writing without accepting
                                        // first would leave it Added.
                                        dr.AcceptChanges();
                                        dr[col_haschanges] = "modified";
                                    }
                                    else if ((sChange.ToLower() == "deleted") || (sChange.ToLower() == "2"))
                                    {
                                        // Accepting before Delete keeps the row in the table as
                                        // Deleted instead of removing it outright, which is what
                                        // happens when an Added row is deleted.
                                        dr.AcceptChanges();
                                        dr.Delete();
                                    }
                                    else if ((sChange.ToLower() == "none") || (sChange.ToLower() == "unchanged") || (sChange.ToLower() == "0"))
                                    {
                                        // Any other value, such as "added", falls through and
                                        // leaves the row in its loaded Added state.
                                        dr.AcceptChanges();
                                    }
                                }
                            }
                            // remove the column (not very useful later)
                            dt.Columns.Remove(col_haschanges);
                        }
                    }

                }
                // Clone copies only the schema and constraints. Merging with preserveChanges true
                // brings the rows across with their row states intact.
                result = resultFinal.Clone();//copy's schema and constraints
                result.Merge(resultFinal, true, MissingSchemaAction.Ignore);
                resultFinal.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// Convert a dataset to xml, based on parameters in the
        /// schema.
        /// </summary>
        /// <param name="dsData">The dataset.</param>
        /// <param name="strSchema">The schema.</param>
        /// <param name="bFormatting">Format indented = true.</param>
        /// <returns>An xml string.</returns>
        /// <remarks>DS2XML(dsData, strSchema, true)</remarks>
        public static string DS2XML(DataSet dsData, string strSchema, bool bFormatting)
        {
            StringWriter stringWriter = new StringWriter();
            DataSet dsSchema = null;
            bool bSchema = false;
            XmlQualifiedName[] namespaces = null;
            string targetNamespace = "";
            string rootPrefix = "";
            bool qualifyRoot = false;
            bool qualifyChild = false;
            string col_haschanges = "hasChanges";
            bool bHasChanges = true;
            if ((strSchema != null) && (strSchema.Length > 0))
            {
                StringReader srs = new StringReader(strSchema);
                dsSchema = new DataSet();
                dsSchema.ReadXmlSchema(srs);
                bSchema = true;
                srs = new StringReader(strSchema);
                XmlSchema schema = XmlSchema.Read(srs, null);
                // check hasChanges in schema
                if (strSchema.IndexOf("attribute name=\"" + col_haschanges + "\"") < 1)
                {
                    bHasChanges = false;
                }
                if ((schema.TargetNamespace != null) && (schema.TargetNamespace.Length > 0))
                {
                    targetNamespace = schema.TargetNamespace;
                }
                if (schema.Namespaces.Count > 0)
                {
                    foreach (XmlQualifiedName item in schema.Namespaces.ToArray())
                    {
                        bool bXMLNSorD = false;
                        // Declarations of the W3C XML Schema namespace (the xs prefix) are left
                        // out so they are not written into the data document.
                        if (item.Namespace.ToLower().StartsWith("http://www.w3.org/"))
                        {
                            if ((item.Namespace.ToLower().EndsWith("xmlschema"))
                                || (item.Namespace.ToLower().EndsWith("xmlschema/")))
                            {
                                bXMLNSorD = true;
                            }
                        }
                        if (bXMLNSorD == false)
                        {
                            // A declaration without a prefix is the default namespace. It becomes
                            // the target namespace only when the schema set no targetNamespace.
                            if ((item.Name.Length < 1) && (item.Namespace.Length > 0))
                            {
                                if (targetNamespace.Length < 1)
                                {
                                    // schema namespace defined with no alias
                                    targetNamespace = item.Namespace;
                                }
                            }
                            else
                            {
                                if (namespaces == null)
                                {
                                    namespaces = new XmlQualifiedName[1];
                                }
                                else
                                {
                                    // The array grows by one slot for each kept declaration, and
                                    // the new item goes in the last slot.
                                    XmlQualifiedName[] xQualArray = new XmlQualifiedName[namespaces.Length + 1];
                                    Array.Copy(namespaces, xQualArray, namespaces.Length);
                                    namespaces = new XmlQualifiedName[xQualArray.Length];
                                    Array.Copy(xQualArray, namespaces, xQualArray.Length);
                                }
                                namespaces[namespaces.Length - 1] = item;
                            }
                        }
                    }
                    if (namespaces != null)
                    {
                        foreach (XmlQualifiedName item in namespaces)
                        {
                            if (item.Namespace == targetNamespace)
                            {
                                // The root prefix is whichever declared prefix is bound to the
                                // target namespace. With several such prefixes, the last one wins.
                                rootPrefix = item.Name;
                            }
                        }
                    }
                }
                if (schema.ElementFormDefault == XmlSchemaForm.Qualified)
                {
                    qualifyRoot = true;
                }
                if (schema.AttributeFormDefault == XmlSchemaForm.Qualified)
                {
                    qualifyChild = true;
                }
            }
            if (dsData != null)
            {
                XmlTextWriter writer = new XmlTextWriter(stringWriter);
                // set the xml formatting: None, Indented
                if (bFormatting == true)
                {
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 2;
                }
                if (qualifyRoot)
                {
                    writer.WriteStartElement(rootPrefix, dsData.DataSetName, targetNamespace);
                }
                else
                {
                    writer.WriteStartElement(dsData.DataSetName);
                }
                // A default namespace declaration is always written; it is empty when no target
                // namespace was found.
                writer.WriteAttributeString("xmlns", targetNamespace);
                if (namespaces != null)
                {
                    foreach (XmlQualifiedName namespaceUri in namespaces)
                    {
                        writer.WriteAttributeString("xmlns", namespaceUri.Name, null, namespaceUri.Namespace);
                    }
                }

                // In schema mode, tables and columns are written in schema order. Tables or
                // columns missing from the data are skipped, and DBNull values produce no element.
                if (bSchema == true)
                {
                    foreach (DataTable dt in dsSchema.Tables)
                    {
                        bool bIsHere = true;
                        if (dsData.Tables.Contains(dt.TableName) == false)
                        {
                            bIsHere = false;
                        }
                        if (bIsHere == true)
                        {
                            foreach (DataRow dr in dsData.Tables[dt.TableName].Rows)
                            {
                                // A deleted row has only its original values.
                                DataRowVersion version = (dr.RowState == DataRowState.Deleted) ? DataRowVersion.Original : DataRowVersion.Default;
                                if (qualifyRoot)
                                {
                                    writer.WriteStartElement(rootPrefix, dt.TableName, targetNamespace);
                                }
                                else
                                {
                                    writer.WriteStartElement(dt.TableName);
                                }
                                if (bHasChanges == true)
                                {
                                    if (qualifyChild)
                                    {
                                        // note: schema should define a hasChanges attribute defining target namespace
                                        if (dr.RowState == DataRowState.Added)
                                        {
                                            // With a qualified attribute form, the change marker
                                            // is put in the target namespace to match the schema
                                            // declaration.
                                            writer.WriteAttributeString(col_haschanges, targetNamespace, "added");
                                        }
                                        else if (dr.RowState == DataRowState.Deleted)
                                        {
                                            writer.WriteAttributeString(col_haschanges, targetNamespace, "deleted");
                                        }
                                        else if (dr.RowState == DataRowState.Modified)
                                        {
                                            writer.WriteAttributeString(col_haschanges, targetNamespace, "modified");
                                        }
                                        else
                                        {
                                            writer.WriteAttributeString(col_haschanges, targetNamespace, "none");
                                        }
                                    }
                                    // by definition attributes of an element are unqualified
                                    else
                                    {
                                        if (dr.RowState == DataRowState.Added)
                                        {
                                            writer.WriteAttributeString(col_haschanges, "added");
                                        }
                                        else if (dr.RowState == DataRowState.Deleted)
                                        {
                                            writer.WriteAttributeString(col_haschanges, "deleted");
                                        }
                                        else if (dr.RowState == DataRowState.Modified)
                                        {
                                            writer.WriteAttributeString(col_haschanges, "modified");
                                        }
                                        else
                                        {
                                            writer.WriteAttributeString(col_haschanges, "none");
                                        }
                                    }
                                }
                                foreach (DataColumn dc in dsSchema.Tables[dt.TableName].Columns)
                                {
                                    bool bIsHere2 = true;
                                    if (dsData.Tables[dt.TableName].Columns.Contains(dc.ColumnName) == false)
                                    {
                                        bIsHere2 = false;
                                    }
                                    if ((bIsHere2 == true) && (dr[dc.ColumnName, version] != System.DBNull.Value))
                                    {
                                        // Boolean values are lowercased to "true"/"false", the
                                        // xs:boolean form; DataSet writes them as "True"/"False".
                                        if (Convert.ToString(dc.DataType).ToLower() == "system.boolean")
                                        {
                                            if (qualifyRoot)
                                            {
                                                writer.WriteElementString(dc.ColumnName, targetNamespace, Convert.ToString(dr[dc.ColumnName, version]).ToLower());
                                            }
                                            else
                                            {
                                                writer.WriteElementString(dc.ColumnName, Convert.ToString(dr[dc.ColumnName, version]).ToLower());
                                            }
                                        }
                                        else if (Convert.ToString(dc.DataType).ToLower() == "system.datetime")
                                        {
                                            if (qualifyRoot)
                                            {
                                                // DateTime values use a fixed round-trip layout:
                                                // seven fractional digits and a UTC offset, for
                                                // example 13:05:09.1234567+02:00 after the date
                                                // part.
                                                writer.WriteElementString(dc.ColumnName, targetNamespace, Convert.ToDateTime(dr[dc.ColumnName, version]).ToString("yyyy-MM-dd\\THH:mm:ss\\.fffffffzzz"));
                                            }
                                            else
                                            {
                                                writer.WriteElementString(dc.ColumnName, Convert.ToDateTime(dr[dc.ColumnName, version]).ToString("yyyy-MM-dd\\THH:mm:ss\\.fffffffzzz"));
                                            }
                                        }
                                        else
                                        {
                                            if (qualifyRoot)
                                            {
                                                writer.WriteElementString(dc.ColumnName, targetNamespace, Convert.ToString(dr[dc.ColumnName, version]));
                                            }
                                            else
                                            {
                                                writer.WriteElementString(dc.ColumnName, Convert.ToString(dr[dc.ColumnName, version]));
                                            }
                                        }
                                    }
                                }
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
                else
                {
                    // Without a schema, every table and every column of the data is written, in
                    // the data set's own order. DBNull values produce no element, as with a schema.
                    foreach (DataTable dt in dsData.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // A deleted row has only its original values.
                            DataRowVersion version = (dr.RowState == DataRowState.Deleted) ? DataRowVersion.Original : DataRowVersion.Default;
                            if (qualifyRoot)
                            {
                                writer.WriteStartElement(rootPrefix, dt.TableName, targetNamespace);
                            }
                            else
                            {
                                writer.WriteStartElement(dt.TableName);
                            }
                            if (bHasChanges == true)
                            {
                                if (qualifyChild)
                                {
                                    // note: schema should define a hasChanges attribute defining target namespace
                                    if (dr.RowState == DataRowState.Added)
                                    {
                                        writer.WriteAttributeString(col_haschanges, targetNamespace, "added");
                                    }
                                    else if (dr.RowState == DataRowState.Deleted)
                                    {
                                        writer.WriteAttributeString(col_haschanges, targetNamespace, "deleted");
                                    }
                                    else if (dr.RowState == DataRowState.Modified)
                                    {
                                        writer.WriteAttributeString(col_haschanges, targetNamespace, "modified");
                                    }
                                    else
                                    {
                                        writer.WriteAttributeString(col_haschanges, targetNamespace, "none");
                                    }
                                }
                                // by definition attributes of an element are unqualified
                                else
                                {
                                    if (dr.RowState == DataRowState.Added)
                                    {
                                        writer.WriteAttributeString(col_haschanges, "added");
                                    }
                                    else if (dr.RowState == DataRowState.Deleted)
                                    {
                                        writer.WriteAttributeString(col_haschanges, "deleted");
                                    }
                                    else if (dr.RowState == DataRowState.Modified)
                                    {
                                        writer.WriteAttributeString(col_haschanges, "modified");
                                    }
                                    else
                                    {
                                        writer.WriteAttributeString(col_haschanges, "none");
                                    }
                                }
                            }
                            foreach (DataColumn dc in dt.Columns)
                            {
                                if (dr[dc, version] != System.DBNull.Value)
                                {
                                    if (Convert.ToString(dc.DataType).ToLower() == "system.boolean")
                                    {
                                        if (qualifyRoot)
                                        {
                                            writer.WriteElementString(dc.ColumnName, targetNamespace, Convert.ToString(dr[dc, version]).ToLower());
                                        }
                                        else
                                        {
                                            writer.WriteElementString(dc.ColumnName, Convert.ToString(dr[dc, version]).ToLower());
                                        }
                                    }
                                    else if (Convert.ToString(dc.DataType).ToLower() == "system.datetime")
                                    {
                                        if (qualifyRoot)
                                        {
                                            writer.WriteElementString(dc.ColumnName, targetNamespace, Convert.ToDateTime(dr[dc, version]).ToString("yyyy-MM-dd\\THH:mm:ss\\.fffffffzzz"));
                                        }
                                        else
                                        {
                                            writer.WriteElementString(dc.ColumnName, Convert.ToDateTime(dr[dc, version]).ToString("yyyy-MM-dd\\THH:mm:ss\\.fffffffzzz"));
                                        }
                                    }
                                    else
                                    {
                                        if (qualifyRoot)
                                        {
                                            writer.WriteElementString(dc.ColumnName, targetNamespace, Convert.ToString(dr[dc, version]));
                                        }
                                        else
                                        {
                                            writer.WriteElementString(dc.ColumnName, Convert.ToString(dr[dc, version]));
                                        }
                                    }
                                }
                            }
                            writer.WriteEndElement();
                        }
                    }

                }
                writer.WriteEndElement();
            }
            // If dsData is null, nothing is written and an empty string is returned.
            return (stringWriter.ToString());
        }
        /// <summary>
        /// Xpath location step struct
        /// </summary>
        /// <example>XPathLocStep locStep = new XPathLocStep("child::a");</example>
        public struct XPathLocStep
        {
            /// <summary>
            /// An xpath axis e.g. "child::"
            /// </summary>
            public string axis;
            /// <summary>
            /// An xpath node test (may include node tests to the left of / or pure node test)
            /// </summary>
            public string nodeTest;
            /// <summary>
            /// An xpath location path predicate
            /// </summary>
            public string predicate;
            /// <summary>
            /// A leading slash is stored in a boolean.
            /// </summary>
            public bool leadingSlash;
            /// <summary>
            /// Constructor with newStepPath
            /// </summary>
            /// <param name="newStepPath">A loc step path</param>
            public XPathLocStep(string newStepPath)
            {
                axis = "";
                nodeTest = "";
                predicate = "";
                leadingSlash = false;
                // A struct constructor must assign every field before calling a member, so all
                // fields are set before the stepPath setter runs.
                stepPath = newStepPath;
            }
            /// <summary>
            /// Axis path
            /// </summary>
            public string axisPath
            {
                get
                {
                    string axisPath = null;
                    if (leadingSlash == true)
                    {
                        axisPath = "/";
                    }
                    // Fields of a default struct are null; the null check keeps the axis out of
                    // the path in that case.
                    if (axis != null)
                    {
                        axisPath += this.axis;
                    }
                    return (axisPath);
                }
            }
            /// <summary>
            /// A full step path, including leading slash, axis, nodetest and predicate.
            /// </summary>
            public string stepPath
            {
                get
                {
                    string stepPath = null;
                    stepPath = this.axisPath + this.nodeTest;
                    if ((predicate != null) && (predicate.Length > 0))
                    {
                        stepPath = stepPath + "[" + this.predicate + "]";
                    }
                    return (stepPath);
                }
                set
                {
                    // parse out leading /
                    if (value.Substring(0, 1) == "/")
                    {
                        leadingSlash = true;
                        value = value.Substring(1);
                    }
                    int iAxis = value.IndexOf("::");
                    int iPred = value.IndexOf("[");
                    if (iPred > -1)
                    {
                        if ((iAxis > -1) && (iAxis < iPred))
                        {
                            // For example, "child::a[@x=1]" gives axis "child::", node test "a"
                            // and predicate "@x=1". The closing "]" is assumed to be the last
                            // character.
                            this.axis = value.Substring(0, iAxis + 2);
                            // length between axis and [
                            this.nodeTest = value.Substring(iAxis + 2, iPred - (iAxis + 2));
                            // predicate
                            this.predicate = value.Substring(iPred + 1, value.Length - iPred - 2);
                        }
                        else
                        {
                            // length up to [
                            this.nodeTest = value.Substring(0, iPred);
                            // predicate
                            this.predicate = value.Substring(iPred + 1, value.Length - iPred - 2);
                        }
                    }
                    else
                    {
                        if (iAxis > -1)
                        {
                            this.axis = value.Substring(0, iAxis + 2);
                            this.nodeTest = value.Substring(iAxis + 2);
                        }
                        else
                        {
                            this.nodeTest = value;
                        }
                    }
                }
            }
            /// <summary>
            /// Replace node test prefix (namespace prefix)
            /// </summary>
            /// <param name="newPrefix">New prefix</param>
            public void ReplaceNodeTestPrefix(string newPrefix)
            {
                // Only the node test is re-prefixed; the axis and the predicate are left
                // unchanged.
                nodeTest = XmlUtil.ReplaceXPathPrefix(nodeTest, newPrefix);
            }
        }
        /*
        xPath		Description
        node	Selects all nodes with the name "node"
        /	Selects from the root node
        //	Selects nodes in the document from the current node that match the selection no matter where they are
        .	Selects the current node
        ..	Selects the parent of the current node
        @	Selects attributes
        nodename[last()]	Selects all elements "nodename" that are the last child of their parent element
        nodename[last()-1]	Selects all elements "nodename" that are the second-to-last child of their parent element
        nodename[position()=1]	Selects all elements "nodename" that are the first child of their parent element
        nodename[position()<3]	Selects the first two elements "nodename" that are children of their parent element
        nodename[@lang]	Selects all elements "nodename" that contain an attribute named "lang"
        nodename[@lang="english"]	Selects all elements "nodename" that contain an attribute named "lang" whose value is "english"
        . : Selects current node (useful in predicates, for example: [@name=.])
        */
    }
}
