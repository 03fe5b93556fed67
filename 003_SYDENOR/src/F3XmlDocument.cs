using System.Collections.Generic;


public class F3XmlDocument : F3XmlBase
{
	private F3XmlNode rootNode;
	private List<F3XmlAttribute> declarations = new List<F3XmlAttribute>();

	public F3XmlDocument(string xmlString)
	{
		// Skips leading declarations and "<!" sections, then parses the first element as the root.
		// Any content after the root is never read.
		int index = 0;

		while (true)
		{
			F3XmlBase.SkipSpaces(xmlString, ref index);

			// Text other than markup before the root is rejected. Running past the end raises an
			// index exception, not F3XmlException.
			if (xmlString[index] != '<')
			{
				throw new F3XmlException("Unexpected token");
			}
			index++;

			if (xmlString[index] == '?')
			{
				index++;	// skip '<?'

				// Read attributes.
				F3XmlBase.ParseAttributes(xmlString, ref index, declarations, '?', '>');
		
				index++;
				index++;	// skip '?>'
			}
			else if (xmlString[index] == '!')
			{	
				// If the next character is a bang we assume a comment. A comment runs to "-->", so
				// a '>' inside it does not end it.
				if (string.CompareOrdinal(xmlString, index, "!--", 0, 3) == 0)
					while (string.CompareOrdinal(xmlString, index, "-->", 0, 3) != 0)
						index++;
				while (xmlString[index] != '>')
				{
					index++;
				}
				index++;	// skip '>'
			}
			else
			{
				rootNode = new F3XmlNode(xmlString, ref index);
				break;
			}
		}
	}

	public F3XmlNode RootNode
	{
		get { return rootNode; }
	}

	public IEnumerable<F3XmlAttribute> Declarations
	{
		get { return declarations; }
	}
}
