/*
 * Holds one attribute's name and raw text, fixed at construction, and offers the text passed
 * through F3XmlBase.UnescapeString on each read.
 */
using System;

public class F3XmlAttribute
{
	private String name;
	private String value;

	internal F3XmlAttribute(String name, String value)
	{
		this.name = name;
		this.value = value;
	}

	public String Name
	{
		get { return name; }
	}

	public String Value
	{
		get { return value; }
	}

	public String ValueUnescaped
	{
		get { return F3XmlBase.UnescapeString(value); }
	}
}
