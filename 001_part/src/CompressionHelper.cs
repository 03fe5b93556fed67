using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Decodes the compressedText cells of a sheet: the stored string is Base64 of GZip-compressed
/// UTF-8 text.
/// </summary>
public static class CompressionHelper
{
    public static string DecompressString(string compressedText)
    {
        byte[] gzBuffer = Convert.FromBase64String(compressedText);
        using (MemoryStream ms = new MemoryStream(gzBuffer))
        using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
}
