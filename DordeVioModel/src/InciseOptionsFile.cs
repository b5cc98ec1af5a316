/*
 * Holds the incise option values: the RGB colour, thickness and distance values, collar smoothing
 * settings and tool compensation settings, plus the raw options as an XElement. The typed
 * properties are not read from or written to that element by this class. VerticalOffsetDistance
 * and MarginThickness can only be set from inside this assembly.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Linq;

namespace DordeVio.Model
{
	/// <summary>
	/// Being a struct, copies of it are independent values.
	/// </summary>
	public struct CollarSmoothingParams
	{
		public bool IsActive { get; set; }
		public int Iterations { get; set; }
		public int Expansion { get; set; }
		public int ExpansionDepth { get; set; }
	};

    public class InciseOptionsFile
	{
		//-- Global parameter variables-----
		private int		m_RedColor;
		private int		m_GreenColor;
		private int		m_BlueColor;
		private float	m_extraThickness;
		private float	m_margin_include_dist;
		private float	m_smooth_dist;
		private float	m_balloon_include_dist;
		/// <summary>
		/// Starts at 10 subdivisions unless it is set.
		/// </summary>
		private int		m_nNumOfSubDivisionsForCollar = 10;

		/// <summary>
		/// This is a public field rather than a property, so callers can change the struct's
		/// members in place on this object.
		/// </summary>
		public CollarSmoothingParams
			CollarSmoothingParameters = new CollarSmoothingParams();
		public int RedColor { get { return m_RedColor; } set { m_RedColor = value; } }
		public int GreenColor { get { return m_GreenColor; } set { m_GreenColor = value; } }
		public int BlueColor { get { return m_BlueColor; } set { m_BlueColor = value; } }
		public bool AutoLocalThickeningValue { get; set; }
		
		public float ExtraThickness { get { return m_extraThickness; } set { m_extraThickness = value; } }
		public float MarginIncludeDistance { get { return m_margin_include_dist; } set { m_margin_include_dist = value; } }
		public float SmoothDistance { get { return m_smooth_dist; } set { m_smooth_dist = value; } }
		public float BaloonIncludeDistance { get { return m_balloon_include_dist; } set { m_balloon_include_dist = value; } }
		
		//--------------------------------------------
		// Misc section
		//--------------------------------------------
		public bool IsDialViewVisible { get; set; }
		
		private System.Xml.Linq.XElement m_XmlOptions;
		public System.Xml.Linq.XElement InciseOptionsXML { get { return m_XmlOptions; } set { m_XmlOptions = value; } }
		public float VerticalOffsetDistance { get; internal set; }
		public float MarginThickness { get; internal set; }
		public bool ToolCompensationPreference { get; set; }
		public float ToolCompensationLength { get; set; }
		public int NumOfSubDivisionsForCollar { get { return m_nNumOfSubDivisionsForCollar; } set { m_nNumOfSubDivisionsForCollar = value; } }
	};
}
