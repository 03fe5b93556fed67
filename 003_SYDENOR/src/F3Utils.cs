using System;
using System.IO;
using System.IO.Compression;

namespace F3ValueUnion
{
}

public static class F3Utils
{
    public static byte[] CombineArray(byte[] first, byte[] second)
    {
        byte[] result = new byte[first.Length + second.Length];
        Buffer.BlockCopy(first, 0, result, 0, first.Length);
        Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
        return result;
    }
}

public static class F3Base64
{
    /// <summary>
    /// The bytes of a Base64 text, or null when the text is not Base64.
    /// </summary>
    public static byte[] Decoding(string text)
    {
        try {
            return Convert.FromBase64String(text);
        } catch (FormatException) {
            return null;
        }
    }
}

/// <summary>
/// zlib data of the documents' compressed binary values.
/// </summary>
public static class F3ZipUtil
{
    /// <summary>
    /// Inflates src into dst and returns the byte count written. Data without a zlib header is read
    /// as raw deflate.
    /// </summary>
    public static int Inflate(byte[] src, byte[] dst)
    {
        MemoryStream input = new MemoryStream(src);
        using (Stream zip = src.Length > 0 && src[0] == 0x78 ? new ZLibStream(input, CompressionMode.Decompress) : new DeflateStream(input, CompressionMode.Decompress)) {
            int total = 0, read;
            while (total < dst.Length && (read = zip.Read(dst, total, dst.Length - total)) > 0)
                total += read;
            return total;
        }
    }

    public static byte[] Deflate(byte[] src, int offset, int count)
    {
        MemoryStream output = new MemoryStream();
        using (ZLibStream zip = new ZLibStream(output, CompressionLevel.Optimal))
            zip.Write(src, offset, count);
        return output.ToArray();
    }
}
