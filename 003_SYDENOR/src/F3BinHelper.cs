/// <summary>
/// Null-safe access to binary document nodes: SubNode and Attribute never return null, so a
/// chained GetValueXxx(default) gives the caller's default for whatever is missing. Also reads and
/// writes the image data node, whose Size, Compressed and CompressedSize attributes mirror the
/// XML data node's.
/// </summary>
public static class F3BinHelper {
    static readonly F3BinNode s_emptyNode = new F3BinNode();
    static readonly F3BinAttrib s_emptyAttrib = new F3BinAttrib();

    public static F3BinNode SubNode(F3BinNode node, string name) {
        F3BinNode found = node == null ? null : node.GetSubNode(name);
        return found ?? s_emptyNode;
    }

    public static F3BinAttrib Attribute(F3BinNode node, string name) {
        F3BinAttrib found = node == null ? null : node.GetAttribute(name);
        return found ?? s_emptyAttrib;
    }

    public static F3BinAttrib Attribute(F3BinNode node, uint name) {
        F3BinAttrib found = node == null ? null : node.GetAttribute(name);
        return found ?? s_emptyAttrib;
    }

    public static bool IsNullOrEmpty(F3BinNode node) {
        return node == null || node.GetValue().length == 0;
    }

    /// <summary>
    /// The data node's attributes are found by a plain scan: F3BinNode.GetAttribute steps on from
    /// its previous hit, and these helpers read the same names more than once.
    /// </summary>
    static F3BinAttrib DataAttribute(F3BinNode node, string name) {
        if (node.attributes != null) {
            foreach (F3BinAttrib attr in node.attributes) {
                if (attr.IsEqualName(name)) return attr;
            }
        }
        return s_emptyAttrib;
    }

    /// <summary>
    /// imgSize is the uncompressed Size (0 on failure); orgSize is CompressedSize when the data is
    /// compressed, else 0.
    /// </summary>
    public static bool GetBinaryDataSize(F3BinNode node, out int imgSize, out int orgSize) {
        imgSize = 0;
        orgSize = 0;
        if (IsNullOrEmpty(node)) return false;
        imgSize = DataAttribute(node, "Size").GetValueInt32(0);
        if (imgSize <= 0) {
            imgSize = 0;
            return false;
        }
        if (DataAttribute(node, "Compressed").GetValueBool(false)) {
            orgSize = DataAttribute(node, "CompressedSize").GetValueInt32(0);
        }
        return true;
    }

    /// <summary>
    /// Hands back the stored bytes, inflated into a new buffer of Size bytes when they are
    /// compressed and autoUncompress is set.
    /// </summary>
    public static bool ReadBinaryDataNode(F3BinNode node, ref byte[] buf, bool autoUncompress) {
        if (node == null) return false;
        byte[] bytes = node.GetValueBinary();
        if (bytes == null) return false;
        if (autoUncompress && DataAttribute(node, "Compressed").GetValueBool(false)) {
            buf = new byte[DataAttribute(node, "Size").GetValueInt32(0)];
            F3ZipUtil.Inflate(bytes, buf);
            return true;
        }
        buf = bytes;
        return true;
    }

    /// <summary>
    /// Stores count bytes of buf. An orgSize other than count (the uncompressed size) means they
    /// are compressed already; otherwise they are deflated when compress is set.
    /// </summary>
    public static bool MakeBinaryDataNode(F3BinNode node, byte[] buf, int offset, int count, bool compress, int orgSize) {
        if (node == null || buf == null || count <= 0) return false;
        bool compressed = orgSize != count;
        if (compress && !compressed) {
            byte[] zipped = F3ZipUtil.Deflate(buf, offset, count);
            orgSize = count;
            compressed = true;
            node.SetValueBinaryByCopy(zipped);
            count = zipped.Length;
        } else {
            node.SetValueBinaryByCopy(buf, offset, count);
        }
        node.AddAttribute(new F3BinAttrib("Size")).SetValueInt32(compressed ? orgSize : count);
        node.AddAttribute(new F3BinAttrib("Compressed")).SetValueBool(compressed);
        node.AddAttribute(new F3BinAttrib("CompressedSize")).SetValueInt32(compressed ? count : 0);
        return true;
    }
}
