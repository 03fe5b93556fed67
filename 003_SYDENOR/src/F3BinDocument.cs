/*
 * Owns the root node of a binary document and handles the fixed 32-byte header in front of it.
 * Parse checks the header and skips any extra bytes that its length field announces. It then hands
 * the same buffer and cursor to the root node. Write emits a header and then has the root write
 * itself. Parse refuses to run when a root already exists, and it clears the root again on
 * failure.
 */
using System;
using System.IO;
using F3ValueUnion;
using UnityEngine;

public class F3BinDocument
{
    public const byte F3BINDOC_VERSION = 0x01;
    protected F3BinNode root;
    public F3BinDocument()
    {
    }
    /// <summary>
    /// A quick test of the buffer length and the eight ID bytes. The zero byte and the version are
    /// checked only by ParseHeader.
    /// </summary>
    public static bool IsBinDocument(byte[] data)
    {
        if (data == null || data.Length < F3BinBase.DOC_HEADER_LENGTH)
            return false;
        for (int i = 0; i < F3BinBase.DOC_ID.Length; ++i)
        {
            if (data[i] != (byte)F3BinBase.DOC_ID[i])
                return false;
        }
        return true;
    }
    public bool Parse(byte[] data, bool isVoidHeader = false)
    {
        if (root != null) return false;
        int p = 0;

        if (!isVoidHeader)
        {
            if (!ParseHeader(data, ref p))
                return false;
        }

        root = new F3BinNode();
        bool result = root.Parse(data, ref p);
        if (!result)
            root = null;
        return result;
    }
    public bool Write(Stream stream, bool isVoidHeader = false)
    {
        if (root == null || stream == null)
            return false;
        if (!stream.CanWrite)
            return false;
        if (!isVoidHeader)
        {
            if (!WriteHeader(stream))
                return false;
        }

        return root.Write(stream);
    }

    public F3BinNode GetRoot()
    {
        return root;
    }
    public F3BinNode CreateRoot()
    {
        if (root == null)
            root = new F3BinNode();
        return root;
    }
    public F3BinNode CreateRoot(string name)
    {
        if (root == null)
            root = new F3BinNode();
        root.SetName(name);
        return root;
    }
    public F3BinNode CreateRoot(uint name)
    {
        if (root == null)
            root = new F3BinNode();
        root.SetName(name);
        return root;
    }

    /// <summary>
    /// The root must already exist, through Parse or CreateRoot, before sub-nodes are added.
    /// </summary>
    public void AddSubNode(F3BinNode node)
    {
        root.AddSubNode(node);
    }

    // protected function ------------------------------------
    protected bool ParseHeader(byte[] data, ref int pos)
    {
        // The buffer must be longer than the header, so a header with no node after it is refused.
        if (pos + F3BinBase.DOC_HEADER_LENGTH >= data.Length)
            return false;

        string type = F3BinBase.DOC_ID;
        int p = pos;
        for (int i = 0; i < type.Length; ++i)
        {
            if (data[p] != (byte)type[i])
                return false;
            ++p;
        }
        if (data[p] != (byte)0)
            return false;

        ++p;

        if (data[p] < F3BINDOC_VERSION)
            return false;
        ++p; //Version

        ++p; //isSubValue

        ++p; //doc type

        p += 4; //CreateTime

        p += 12; //Developer / OS-Version / Reserve

        // The last four header bytes, at offset 28, give a byte count to skip after the header,
        // and WriteHeader always writes zero there. A count above int.MaxValue turns negative in
        // the cast and is not skipped.
        uint length = BitConverter.ToUInt32(data, p);
        p += 4; //Length Of Data node

        pos += F3BinBase.DOC_HEADER_LENGTH;
        if ((int)length > 0)
        {
            if ((int)length > data.Length - pos)
                return false;
            pos += (int)length;
        }

        return true;
    }
    protected bool WriteHeader(Stream stream)
    {
        // Only the ID and the version are filled in, and every other header byte stays zero.
        int p = 0;
        byte[] buf = new byte[F3BinBase.DOC_HEADER_LENGTH];
        Array.Clear(buf, 0, buf.Length);

        string type = F3BinBase.DOC_ID;
        for (int i = 0; i < type.Length; ++i)
        {
            buf[p] = (byte)type[i];
            ++p;
        }
        buf[p] = 0;
        ++p;

        buf[p] = F3BINDOC_VERSION;
        ++p;

        buf[p] = 0;
        ++p;

        buf[p] = 0;
        ++p;

        for (int j = 0; j < 4; ++j)
        {
            buf[p + j] = 0; // Create time.
        }
        p += 4;

        for (int j = 0; j < 12; ++j)
        {
            buf[p + j] = 0; // DevelopID/OSVersion.
        }
        p += 12;

        for (int j = 0; j < 4; ++j)
        {
            buf[p + j] = 0; // Length of data.
        }
        p += 4;

        stream.Write(buf, 0, buf.Length);
        return true;
    }
}
