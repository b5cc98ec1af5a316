/*
 * Maps scan unit types and their named settings to XML through XmlSerializer attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class SSetting
{
	[XmlAttribute]
	public string Name;
	public string Value;
}

public class SScanUnitType
{
	[XmlAttribute]
	public string Name;

	/// <summary>
	/// Each list item serializes as a repeated sibling Setting element, with no wrapping container
	/// element.
	/// </summary>
	[XmlElement("Setting")]
	public List<SSetting> Settings;
}
