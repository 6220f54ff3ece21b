using System;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	/// Wraps one UploadProgress reply node and reads each value on every property access, so the
	/// node must stay alive and unchanged for the wrapper's lifetime.
	/// </summary>
	public class UploadProgress
	{
        /// <summary>
        /// Null until the constructor runs; a null node here makes every getter fall back to its
        /// default.
        /// </summary>
        private XmlNode mxnUploadProgress = null;
        
        /// <summary>
        /// Initializes an instance of the UploadProgress class
        /// </summary>
        /// <param name="xnUploadProgress"> Xml node containing a SolleVo A-Qua UploadProgress </param>
        public UploadProgress(XmlNode xnUploadProgress)
        {
            mxnUploadProgress = xnUploadProgress;
        }
        /// <summary>
        /// Get a float value indicating the percent done
        /// </summary>
        public float PercentDone
        {
            get
            {
                try
                {
                    // The "//" path searches the whole owner document, not just this node, so a
                    // document holding several progress nodes always yields the first match.
                    return Convert.ToSingle(XmlUtil.NodeStringVal(mxnUploadProgress, "", "", "//percentdone"));
                }
                catch (Exception)
                {
                    // Any parse or lookup failure reads as 0 percent, which cannot be told apart
                    // from a genuine zero.
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get a string value containing the status
        /// </summary>
        public string StatusCode
        {
            get
            {
                try
                {
                    return XmlUtil.NodeStringVal(mxnUploadProgress, "", "", "//status");
                }
                catch (Exception)
                {
                    // Failure yields an empty string instead of null, so callers can compare
                    // without a null check.
                    return "";
                }
            }
        }
        /// <summary>
        /// Get a int value containing the status ID
        /// </summary>
        public int StatusID
        {
            get
            {
                try
                {
                    return XmlUtil.NodeIntVal(mxnUploadProgress, "", "", "//statusid");
                }
                catch (Exception)
                {
                    // -1 marks a failed read here, unlike PercentDone, which falls back to 0.
                    return -1;
                }
            }
        }
        /// <summary>
        /// Get a float value indicating the KB sent
        /// </summary>
        public float KBSent
        {
            get
            {
                try
                {
                    // The element read is kbread, not kbsent; the property name and the XML name
                    // differ.
                    return Convert.ToSingle(XmlUtil.NodeStringVal(mxnUploadProgress, "", "", "//kbread"));
                }
                catch (Exception)
                {
                    // -1 flags a read failure, since a real byte count is never negative.
                    return -1;
                }
            }
        }
        /// <summary>
        /// Get a float value indicating the KB total
        /// </summary>
        public float KBTotal
        {
            get
            {
                try
                {
                    return Convert.ToSingle(XmlUtil.NodeStringVal(mxnUploadProgress, "", "", "//kbtotal"));
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Get a float value indicating the KB per Second
        /// </summary>
        public float KBps
        {
            get
            {
                try
                {
                    return Convert.ToSingle(XmlUtil.NodeStringVal(mxnUploadProgress, "", "", "//kbps"));
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Get a string indicating the time remaining
        /// </summary>
        public string TimeRemaining
        {
            get
            {
                try
                {
                    // Returned as raw text with no parsing, so the format is whatever the reply
                    // holds.
                    return XmlUtil.NodeStringVal(mxnUploadProgress, "", "", "//timeremain");
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
    }
}
