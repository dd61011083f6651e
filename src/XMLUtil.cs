using System.Xml;

public static class XMLUtil {
	/// <summary>
	/// The attribute's value, or pDefault when the node has no such attribute.
	/// </summary>
	public static string GetAttribute(XmlNode pNode, string pName, string pDefault = null) {
		XmlAttribute attribute = pNode.Attributes == null ? null : pNode.Attributes[pName];
		return attribute == null ? pDefault : attribute.Value;
	}
}
