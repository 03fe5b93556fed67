using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One element: its name, attributes, text and child elements. The constructor starts just after
/// the element's '&lt;' and ends just past its closing '&gt;'.
/// </summary>
public class F3XmlNode : F3XmlBase
{
	private string name;
	private string value = String.Empty;
	private List<F3XmlAttribute> attributes = new List<F3XmlAttribute>();
	private List<F3XmlNode> children = new List<F3XmlNode>();
	private F3XmlNode nextSibling;

	public F3XmlNode(string xmlString, ref int index)
	{
		int start = index;
		while (!Char.IsWhiteSpace(xmlString[index]) && xmlString[index] != '>' && xmlString[index] != '/')
		{
			index++;
		}
		name = xmlString.Substring(start, index - start);

		ParseAttributes(xmlString, ref index, attributes, '>', '/');
		if (xmlString[index] == '/')
		{
			index += 2;	// skip '/>'
			return;
		}
		index++;	// skip '>'

		StringBuilder text = new StringBuilder();
		while (true)
		{
			int tag = xmlString.IndexOf('<', index);
			if (tag < 0)
			{
				throw new F3XmlException("Missing end tag of " + name);
			}
			text.Append(xmlString, index, tag - index);
			index = tag + 1;

			if (xmlString[index] == '/')
			{
				index = xmlString.IndexOf('>', index) + 1;	// skip '</name>'
				break;
			}
			if (String.CompareOrdinal(xmlString, index, "![CDATA[", 0, 8) == 0)
			{
				int end = xmlString.IndexOf("]]>", index, StringComparison.Ordinal);
				text.Append(xmlString, index + 8, end - index - 8);
				index = end + 3;
			}
			else if (xmlString[index] == '!' || xmlString[index] == '?')
			{
				int end = xmlString.IndexOf(xmlString[index] == '?' ? "?>" : (String.CompareOrdinal(xmlString, index, "!--", 0, 3) == 0 ? "-->" : ">"), index, StringComparison.Ordinal);
				index = xmlString.IndexOf('>', end) + 1;
			}
			else
			{
				F3XmlNode child = new F3XmlNode(xmlString, ref index);
				if (children.Count > 0)
				{
					children[children.Count - 1].nextSibling = child;
				}
				children.Add(child);
			}
		}
		value = UnescapeString(text.ToString());
	}

	public string Name
	{
		get { return name; }
	}

	/// <summary>
	/// The element's own text with entities decoded, never null.
	/// </summary>
	public string Value
	{
		get { return value; }
	}

	/// <summary>
	/// The next element under the same parent, whatever its name.
	/// </summary>
	public F3XmlNode NextSibling
	{
		get { return nextSibling; }
	}

	/// <summary>
	/// The first child element with this name, or null.
	/// </summary>
	public F3XmlNode this[string childName]
	{
		get
		{
			foreach (F3XmlNode child in children)
			{
				if (String.CompareOrdinal(child.name, childName) == 0)
				{
					return child;
				}
			}
			return null;
		}
	}

	public F3XmlAttribute GetAttribute(string attributeName)
	{
		foreach (F3XmlAttribute attribute in attributes)
		{
			if (String.CompareOrdinal(attribute.Name, attributeName) == 0)
			{
				return attribute;
			}
		}
		return null;
	}
}
