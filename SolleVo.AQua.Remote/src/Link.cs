using System.Collections.Generic;
using System.Drawing;

namespace SolleVo.AQua.Remote {
	/// <summary>
	/// Class for holding links from WS5 service responses
	/// </summary>
	public class Link {
		/// <summary>
		/// Link identifier
		/// </summary>
		public string ID;
		/// <summary>
		/// Text of link
		/// </summary>
		public string LinkText;
		/// <summary>
		/// URL for link
		/// </summary>
		public string URL;
		/// <summary>
		/// Start position of link in text
		/// </summary>
		public int StartPosition;
		/// <summary>
		/// Link areas
		/// </summary>
		public List<Rectangle> LinkArea = new List<Rectangle>();
	}
}
