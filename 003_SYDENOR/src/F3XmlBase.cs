using System;
using System.Collections.Generic;
using System.Net;

/// <summary>
/// Scanning helpers shared by F3XmlDocument and F3XmlNode. Each works on the whole text and moves
/// the caller's index.
/// </summary>
public class F3XmlBase
{
	public static void SkipSpaces(string str, ref int index)
	{
		while (index < str.Length && Char.IsWhiteSpace(str[index]))
		{
			index++;
		}
	}

	/// <summary>
	/// Reads name="value" and name='value' pairs up to endChar or endChar2, leaving index on that
	/// character. A bare word, such as the "xml" of a declaration, is passed over.
	/// </summary>
	public static void ParseAttributes(string str, ref int index, List<F3XmlAttribute> attributes, char endChar, char endChar2)
	{
		while (true)
		{
			SkipSpaces(str, ref index);
			if (str[index] == endChar || str[index] == endChar2)
			{
				return;
			}

			int start = index;
			while (!Char.IsWhiteSpace(str[index]) && str[index] != '=' && str[index] != endChar && str[index] != endChar2)
			{
				index++;
			}
			string name = str.Substring(start, index - start);

			SkipSpaces(str, ref index);
			if (str[index] != '=')
			{
				continue;
			}
			index++;
			SkipSpaces(str, ref index);

			char quote = str[index];
			if (quote != '"' && quote != '\'')
			{
				throw new F3XmlException("Unexpected token after " + name);
			}
			index++;
			int end = str.IndexOf(quote, index);
			if (end < 0)
			{
				throw new F3XmlException("Unterminated value of " + name);
			}
			attributes.Add(new F3XmlAttribute(name, str.Substring(index, end - index)));
			index = end + 1;
		}
	}

	public static string UnescapeString(string str)
	{
		return WebUtility.HtmlDecode(str);
	}
}
