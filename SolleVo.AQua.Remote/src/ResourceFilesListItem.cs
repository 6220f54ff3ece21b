using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Lazy view over one ResourceFilesList node; every property queries the XML again with the
    /// list's namespace, so it depends on AQuaResourceFilesList's prefix and URI staying in step
    /// with the reply schema.
    /// </summary>
    public class ResourceFilesListItem
	{
        private XmlNode mxnGetResourceFilesList;
        /// <summary>
        /// Initializes an instance of the ResourceFilesListItem class
        /// </summary>
        /// <param name="xnResourceFilesListItem"> 
        ///     Xml node containing a SolleVo A-Qua GetResourceFilesList result
        /// </param>
        public ResourceFilesListItem(XmlNode xnResourceFilesListItem)
        {
            mxnGetResourceFilesList = xnResourceFilesListItem;
        }
        /// <summary>
        /// Gets the name of the resource file
        /// </summary>
        public string ResourceName
        {
            get
            {
                // The ".//" path is relative to this item's node, so a nested duplicate element is
                // found before a later sibling's.
                return XmlUtil.NodeStringVal(mxnGetResourceFilesList, 
                    AQuaResourceFilesList.gsNsPrefix, 
                    AQuaResourceFilesList.gsNsURI, 
                    ".//" + AQuaResourceFilesList.gsNsPrefix + ":resource_name");
            }
        }
        /// <summary>
        /// Gets the version of the resource file
        /// </summary>
        public string ResourceVersion
        {
            get
            {
                return XmlUtil.NodeStringVal(mxnGetResourceFilesList, 
                    AQuaResourceFilesList.gsNsPrefix, 
                    AQuaResourceFilesList.gsNsURI, 
                    ".//" + AQuaResourceFilesList.gsNsPrefix + ":resource_version");
            }
        }
        /// <summary>
        /// Gets the hash of the resource file
        /// </summary>
        public string ResourceHash
        {
            get
            {
                // Hashes come back as text exactly as sent; no comparison or decoding happens
                // here.
                return XmlUtil.NodeStringVal(mxnGetResourceFilesList, 
                    AQuaResourceFilesList.gsNsPrefix, 
                    AQuaResourceFilesList.gsNsURI, 
                    ".//" + AQuaResourceFilesList.gsNsPrefix + ":resource_hash");
            }
        }
        /// <summary>
        /// Gets the hash of the compressed resource file
        /// </summary>
        public string CompressedHash
        {
            get
            {
                return XmlUtil.NodeStringVal(mxnGetResourceFilesList, 
                    AQuaResourceFilesList.gsNsPrefix, 
                    AQuaResourceFilesList.gsNsURI, 
                    ".//" + AQuaResourceFilesList.gsNsPrefix + ":compressed_hash");
            }
        }
        /// <summary>
        /// Gets authentication required for this file?
        /// </summary>
        public bool AuthRequired
        {
            get
            {
                // No try/catch here, so any failure in NodeBoolVal reaches the caller, unlike in
                // UploadProgress.
                return XmlUtil.NodeBoolVal(mxnGetResourceFilesList, 
                    AQuaResourceFilesList.gsNsPrefix, 
                    AQuaResourceFilesList.gsNsURI, 
                    ".//" + AQuaResourceFilesList.gsNsPrefix + ":auth_required");
            }
        }
    }
}
