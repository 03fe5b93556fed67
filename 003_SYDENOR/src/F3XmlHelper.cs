/*
 * Reads typed values stored as child elements of one wrapped node. Each typed read prefixes the
 * requested name with "_data_", finds that child through the node's indexer, checks its Type
 * attribute against a fixed tag such as "integer" or "POINT", and then converts the Value text or
 * named attributes with the static Attribute helpers. A lookup that misses or has the wrong Type
 * returns null (or false) and leaves the out value zeroed or empty. Binary data is Base64 text
 * that may be compressed; GetBinaryDataSize reports the sizes a caller needs before the buffer
 * read.
 */
using System;
using UnityEngine;

/// @class	F3XmlHelper
/// @brief  XML辅助类
public class F3XmlHelper
{
    public F3XmlHelper(F3XmlNode node)
    {
        m_Node = node;
    }

    /// @brief  读取数值类型的数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out int pout)
    {
        // The out value is set first so the caller sees 0 on every null return; the Type text must
        // equal "integer" exactly, case included.
        pout = 0;
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "integer") != 0)
        {
            return null;
        }

        pout = AttributeInt(node, "Value");
        return node;
    }

    /// @brief  读取布尔类型的数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out bool pout)
    {
        pout = false;
        int value;
        // Reuses the integer read: any nonzero Value, e.g. "2", gives true, while a missing or
        // non-integer node gives false with a null result.
        F3XmlNode node = ReadDataNode(name, out value);
        if (value != 0)
        {
            pout = true;
        }

        return node;
    }

    /// @brief  读取双精度类型的数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out double pout)
    {
        pout = 0;
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "double") != 0)
        {
            return null;
        }

        pout = AttributeDouble(node, "Value");
        return node;
    }

    /// @brief  读取单精度类型的数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out float pout)
    {
        double value;
        F3XmlNode node = ReadDataNode(name, out value);
        // Reads as double and narrows, so a missing or non-"double" node yields 0 and null; the
        // cast keeps only about seven significant digits.
        pout = (float)value;
        return node;
    }

    /// @brief  读取字符串类型的数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out string pout)
    {
        pout = String.Empty;
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "string") != 0)
        {
            return null;
        }

        pout = node.Value;
        return node;
    }

    /// @brief  读取字符串类型的数据
    /// @param  name    节点名
    public string ReadDataNode(string name)
    {
        string ret = String.Empty;
        // An empty result can mean missing, wrongly typed or an empty Value; use the out
        // overload's node result to tell these apart.
        ReadDataNode(name, out ret);
        return ret;
    }


    /// @brief  读取二进制类型存储的数据(获取buffer需要的长度)
    /// @param  name    [In, String]  节点名
    /// @param  bufferSize  [Out, int]  buffer的长度
    public bool GetBinaryDataSize(string name, out int bufferSize, out int compressedSize)
    {
        bufferSize = 0;
        compressedSize = 0;
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "binary") != 0)
        {
            return false;
        }

        // Zero or negative Size means no usable data. Example: Size=100, Compressed=1,
        // CompressedSize=40 gives bufferSize 100 and compressedSize 40; with Compressed=0
        // compressedSize stays 0.
        bufferSize = AttributeInt(node, "Size");
        if (bufferSize <= 0)
        {
            return false;
        }

        bool bCompressed = AttributeBool(node, "Compressed");
        if (bCompressed)
        {
            compressedSize = AttributeInt(node, "CompressedSize");
        }

        return true;
    }

    /// @brief  读取二进制类型存储的数据
    /// @param  name    [In, String]  节点名
    /// @param  pBuffer [Out, byte*]  存储数据的缓冲区
    /// @param  bufferSize  [In, int] 缓冲区的长度
    /// @param  bAutoUncompress  是否自动解压,如果置false，则不解压，直接返回压缩的信息
    public F3XmlNode ReadDataNode(string name, ref byte[] pBuffer, int bufferSize, bool bAutoUncompress = true)
    {
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "binary") != 0)
        {
            return null;
        }

        // Size must be positive even for uncompressed data, though below it is used only as the
        // length of the inflate buffer.
        int oriSize = AttributeInt(node, "Size");
        if (oriSize <= 0)
        {
            return null;
        }

        String valueString = node.Value;
        if (valueString == null || valueString.Length == 0)
        {
            return null;
        }

        // The Value text is Base64; the decoded bytes are still compressed when the node is marked
        // compressed.
        byte[] valueBytes = F3Base64.Decoding(valueString);
        if (valueBytes == null || valueBytes.Length == 0)
        {
            return null;
        }
        int valueLength = valueBytes.Length;

        if (bAutoUncompress)
		{
			int compressedSize = 0;
			bool bCompressed = AttributeBool(node, "Compressed");
			if (bCompressed)
			{
				compressedSize = AttributeInt(node, "CompressedSize");
			}			

			// Decompression needs Compressed nonzero and CompressedSize above zero; CompressedSize
			// acts only as this flag, not as a length check. Then a fresh array of Size bytes
			// replaces pBuffer and bufferSize is ignored, e.g. Size=100 gives a 100-byte array.
			if (bCompressed && compressedSize > 0)
			{
                pBuffer = new byte[oriSize]; 
				// uncompress it...
				F3ZipUtil.Inflate(valueBytes, pBuffer);
                return node;
			}
		}

		// Otherwise the decoded bytes are returned as they are, still compressed when
		// bAutoUncompress is false; bufferSize must be at least their length, e.g. 40 decoded
		// bytes need bufferSize >= 40.
		if (bufferSize < valueLength)
		{
			return null;
		}

        // pBuffer is replaced by the decoded array rather than filled, so its length is the
        // decoded length, not bufferSize.
        pBuffer = valueBytes; 
        return node;
    }



    /// @brief  读取结构体数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out WIN_POINT pout)
    {
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "POINT") != 0)
        {
            // Every field must be assigned before returning because pout is an out struct; the
            // Type tag here is "POINT".
            pout.x = pout.y = 0;
            return null;
        }

        pout.x = AttributeInt(node, "x");
        pout.y = AttributeInt(node, "y");
        return node;
    }

    /// @brief  读取结构体数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out WIN_RECT pout)
    {
        F3XmlNode node = _GetDataNode(name);
        // Tag is "RECT"; each edge comes from its own int attribute, and a missing one reads as 0.
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "RECT") != 0)
        {
            pout.left = pout.top = pout.right = pout.bottom = 0;
            return null;
        }

        pout.left   = AttributeInt(node, "left");
        pout.right  = AttributeInt(node, "right");
        pout.top    = AttributeInt(node, "top");
        pout.bottom = AttributeInt(node, "bottom");
        return node;
    }

    /// @brief  读取结构体数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out Vec2 pout)
    {
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "Vec2") != 0)
        {
            pout.x = pout.y = 0;
            return null;
        }

        // Vec2 fields are read as floats with invariant culture.
        pout.x = AttributeFloat(node, "x");
        pout.y = AttributeFloat(node, "y");
        return node;
    }

    /// @brief  读取结构体数据
    /// @param  name    节点名
    public F3XmlNode ReadDataNode(string name, out Vector3 pout)
    {
        // The Vector3 value is tagged "Vec3" in the data, not "Vector3".
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "Vec3") != 0)
        {
            pout.x = pout.y = pout.z = 0;
            return null;
        }

        pout.x = AttributeFloat(node, "x");
        pout.y = AttributeFloat(node, "y");
        pout.z = AttributeFloat(node, "z");
        return node;
    }

    public F3XmlNode ReadDataNode(string name, out F3Rect pout)
    {
        F3XmlNode node = _GetDataNode(name);
        if (node == null || String.Compare(node.GetAttribute("Type").Value, "F3Rect") != 0)
        {
            pout.origin.x = pout.origin.y = pout.size.width = pout.size.height = 0;
            return null;
        }

        // Tag "F3Rect"; the int attributes org_x, org_y, size_w and size_h fill origin and size.
        pout.origin.x = AttributeInt(node, "org_x");
        pout.origin.y = AttributeInt(node, "org_y");
        pout.size.width = AttributeInt(node, "size_w");
        pout.size.height = AttributeInt(node, "size_h");
        return node;
    }

    /// @brief  判断是否存在数据节点
    /// @param  name    节点名
    public bool IsDataNode(string name)
    {
        // Only presence is tested; the Type attribute is not checked, so a node that every typed
        // read rejects still counts.
        F3XmlNode node = _GetDataNode(name);
        if (node == null)
        {
            return false;
        }

        return true;
    }

    /// @brief  Data节点会自动加上"_data_"前缀
    /// @param  name    节点名
    private F3XmlNode _GetDataNode(string name)
    {
        // E.g. name "Speed" looks up the child "_data_Speed"; callers treat a null result as
        // absent.
        string tagName = "_data_" + name;
        return m_Node[tagName];
    }


    /// @brief  辅助函数 : 获得元素文本
    public static string GetText(F3XmlNode elem)
    {

        // A null element gives an empty string rather than an exception.
        if ( elem == null)
        {
            return String.Empty;
        }

        return elem.Value;
    }

    /// @brief  辅助函数 : 获得整数属性
    public static int AttributeInt(F3XmlNode elem, string name)
    {
        // A missing attribute reads as 0; present text goes through Convert.ToInt32, which throws
        // on non-numeric text or values outside int range.
        F3XmlAttribute att = elem.GetAttribute(name);
        if (att == null)
        {
            return 0;
        }

        return Convert.ToInt32(att.Value);
    }

    public static uint AttributeUnsigned(F3XmlNode elem, string name)
    {
        // Missing gives 0; values above the uint range wrap in the default unchecked context, e.g.
        // "4294967296" gives 0.
        F3XmlAttribute att = elem.GetAttribute(name);
        if (att == null)
        {
            return 0;
        }

        // The text is parsed as a long and then cast, so "-1" becomes 4294967295 and
        // "4294967295" reads as itself.
        return (uint)Convert.ToInt64(att.Value);
    }

    /// @brief  辅助函数 : 获得布尔属性
    public static bool AttributeBool(F3XmlNode elem, string name)
    {
        F3XmlAttribute att = elem.GetAttribute(name);
        if (att == null)
        {
            return false;
        }

        // The text must be an integer: "1" or "2" give true, "0" gives false, and "true" throws a
        // FormatException.
        return Convert.ToInt32(att.Value) == 0 ? false : true;
    }

    /// @brief  辅助函数 : 获得浮点属性
    public static float AttributeFloat(F3XmlNode elem, string name)
    {
        F3XmlAttribute att = elem.GetAttribute(name);
        if (att == null)
        {
            return 0;
        }

        // Data files write a '.' decimal separator whatever the device's culture.
        return Convert.ToSingle(att.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// @brief  辅助函数 : 获得浮点属性
    public static double AttributeDouble(F3XmlNode elem, string name)
    {
        F3XmlAttribute att = elem.GetAttribute(name);
        if (att == null)
        {
            return 0;
        }

        // Invariant culture makes "1.5" read as 1.5 on every device, matching AttributeFloat.
        return Convert.ToDouble(att.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// @brief  辅助函数 : 获得字符串属性
    public static string AttributeString(F3XmlNode elem, string name)
    {
        // Returns the raw text; a missing attribute and an empty one both give String.Empty.
        F3XmlAttribute att = elem.GetAttribute(name);
        if (att == null)
        {
            return String.Empty;
        }

        return att.Value;
    }

	/// @brief  辅助函数 : 获得字符串属性
	public static string AttributeStringUnescaped(F3XmlNode elem, string name)
	{
		F3XmlAttribute att = elem.GetAttribute(name);
		if (att == null)
		{
			return String.Empty;
		}
		
		// Same lookup as AttributeString, but the text goes through ValueUnescaped.
		return att.ValueUnescaped;
	}

    #region member variables
    /// <summary>
    /// The node whose children every data read searches; set once by the constructor and not
    /// checked for null there.
    /// </summary>
    private F3XmlNode   m_Node;
    #endregion
}
