namespace SolleVo.AQua.Remote {
    /// <summary>
    /// Options for calling WS5 system
    /// </summary>
    public class ServiceOptions {
		/// <summary>
		/// Whether file transfer should use chunked transfer
		/// </summary>
        public bool FileTransferChunked { get; set; }
		/// <summary>
		/// Timeout in seconds for file transfer
		/// </summary>
        public int FileTransferTimeout { get; set; } = 3600;
		/// <summary>
		/// Number of times a file download should retry in case of error
		/// </summary>
        public int DownloadRetries { get; set; } = 10;
		/// <summary>
		/// Interval in seconds before retry of a file download in case of error
		/// </summary>
        public int DownloadRetryInterval { get; set; } = 30;
		/// <summary>
		/// Primary URL for web service access
		/// </summary>
        public string ServicePrimaryUrl { get; set; } = "https://ws1.remote-service.example/A-Qua/Remote.asmx";
		/// <summary>
		/// Secondary URL for web service access
		/// </summary>
        public string ServiceSecondaryUrl { get; set; } = "https://ws2.remote-service.example/A-Qua/Remote.asmx";
		/// <summary>
		/// Timeout of web service calls in seconds
		/// </summary>
        public int ServiceTimeout { get; set; } = 90;
		/// <summary>
		/// Proxy URL to use instead of default system proxy
		/// </summary>
        public string ProxyUri { get; set; } = "";
		/// <summary>
		/// Proxy username
		/// </summary>
        public string ProxyUsername { get; set; } = "";
		/// <summary>
		/// Proxy password
		/// </summary>
        public string ProxyPassword { get; set; } = "";
		/// <summary>
		/// Proxy domain
		/// </summary>
        public string ProxyDomain { get; set; } = "";
    }
}
