namespace SolleVo.AQua.Remote {
    /// <summary>
    /// Class for holding information about resource file requests from WS5 service responses
    /// </summary>
	internal class ResourceFileRequest {
		/// <summary>
		/// Identifier for resource file
		/// </summary>
        public string RequestKey {
            // Joined with "/" and no escaping, so empty parts still leave their separators, e.g.
            // "dir/name///".
            get { return ResourceFilePath + "/" + ResourceName + "/" + ResourceVersion + "/" + ResourceHash; }
        }
		/// <summary>
		/// Path of resource file
		/// </summary>
        public string ResourceFilePath = "";
		/// <summary>
		/// Name of resource file
		/// </summary>
        public string ResourceName = "";
		/// <summary>
		/// Resource file version
		/// </summary>
        public string ResourceVersion = "";
		/// <summary>
		/// Resource file hash
		/// </summary>
        public string ResourceHash = "";
		/// <summary>
		/// Resource file download token
		/// </summary>
        public string ResourceToken = "";
		/// <summary>
		/// Whether file location is server assigned
		/// </summary>
        public bool ServerAssignedFileName;
    }
}
