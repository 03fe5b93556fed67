/*
 * Exception carrying only a message; the document parser throws it on unexpected tokens.
 */
using System;

public class F3XmlException : Exception
{
	public F3XmlException(string message) : base(message)
	{
	}
}
