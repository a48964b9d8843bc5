using System;
using System.Xml;

/// <summary>
/// Small helpers: the time now and the reading of server answers.
/// </summary>
public static class Help
{
	public static int GetUnixTimeNow()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// The attribute's value, or an empty string when the node has no such attribute.
	/// </summary>
	public static string GetAttrValue(this XmlNode node, string name)
	{
		XmlAttribute attr = node.Attributes[name];
		return attr == null ? string.Empty : attr.Value;
	}

	/// <summary>
	/// The number in the text, or 0 when it holds none.
	/// </summary>
	public static int ToInt(this string text)
	{
		int value;
		return int.TryParse(text, out value) ? value : 0;
	}
}
