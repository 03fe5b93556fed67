using UnityEngine;

//---------------------------------------------------------------------------------
/// <summary>
/// The raw pixel bits of an atlas image, as stored in the sprite file (row 0 first), possibly
/// still zlib-compressed.
/// </summary>
public class F3RawImage
{
	public byte[] m_pBits;

	F3_PIXELFORMAT m_PixelFormat;
	uint m_Width;
	uint m_Height;
	bool m_bCompressed;
	uint m_CompressedSize;

	public static uint GetBytesPerPixel(F3_PIXELFORMAT format)
	{
		switch (format) {
		case F3_PIXELFORMAT.RGBA8888: return 4;
		case F3_PIXELFORMAT.RGB888: return 3;
		default: return 2;
		}
	}

	/// <summary>
	/// Sets format and size; the bits are handed in later through m_pBits. A compressedSize above
	/// zero means those bits will stay compressed, and is their byte count until they are handed
	/// in.
	/// </summary>
	public void CreateEmptyDataNoAlloc(F3_PIXELFORMAT format, uint width, uint height, int pitch, uint compressedSize)
	{
		m_PixelFormat = format;
		m_Width = width;
		m_Height = height;
		m_bCompressed = compressedSize > 0;
		m_CompressedSize = compressedSize;
		m_pBits = null;
	}

	public void Destroy()
	{
		m_pBits = null;
		m_Width = m_Height = 0;
		m_bCompressed = false;
	}

	public uint GetWidth() { return m_Width; }
	public uint GetHeight() { return m_Height; }
	public F3_PIXELFORMAT GetPixelFormat() { return m_PixelFormat; }
	public byte[] GetBits() { return m_pBits; }
	public bool IsCompressedData() { return m_bCompressed; }

	/// <summary>
	/// The byte count of the uncompressed image.
	/// </summary>
	public uint GetOriginSize()
	{
		return m_Width * m_Height * GetBytesPerPixel(m_PixelFormat);
	}

	/// <summary>
	/// The byte count of the bits held, or before any are, of the compressed bits to come or else
	/// of the uncompressed image.
	/// </summary>
	public uint GetBitsSize()
	{
		if (m_pBits != null) {
			return (uint)m_pBits.Length;
		}
		return m_bCompressed ? m_CompressedSize : GetOriginSize();
	}

	/// <summary>
	/// The bits held, inflated to a new buffer when they are compressed.
	/// </summary>
	public byte[] GetUncompressedBits()
	{
		if (!m_bCompressed || m_pBits == null) {
			return m_pBits;
		}
		byte[] bits = new byte[GetOriginSize()];
		F3ZipUtil.Inflate(m_pBits, bits);
		return bits;
	}

	public void UncompressData()
	{
		m_pBits = GetUncompressedBits();
		m_bCompressed = false;
	}

	public void CompressData()
	{
		if (m_bCompressed || m_pBits == null) {
			return;
		}
		m_pBits = F3ZipUtil.Deflate(m_pBits, 0, m_pBits.Length);
		m_bCompressed = true;
	}
}

//---------------------------------------------------------------------------------
/// <summary>
/// An atlas texture: the raw bits uploaded to a Texture2D of the image's size, rows as stored, so
/// row 0 lies at v = 0.
/// </summary>
public class F3Texture
{
	Texture2D m_Texture;

	/// <summary>
	/// Every caller passes false for the three options; none is implemented.
	/// </summary>
	public bool CreateFromRawImage(F3RawImage image, bool bOption1, bool bOption2, bool bOption3)
	{
		if (image == null || image.GetBits() == null || image.GetWidth() == 0 || image.GetHeight() == 0) {
			return false;
		}
		byte[] bits = image.GetUncompressedBits();

		int count = (int)(image.GetWidth() * image.GetHeight());
		uint bpp = F3RawImage.GetBytesPerPixel(image.GetPixelFormat());
		if (bits.Length < count * bpp) {
			return false;
		}
		Color32[] pixels = new Color32[count];
		for (int i = 0; i < count; ++i) {
			pixels[i] = ReadPixel(image.GetPixelFormat(), bits, (int)(i * bpp));
		}

		Destroy();
		m_Texture = new Texture2D((int)image.GetWidth(), (int)image.GetHeight(), TextureFormat.RGBA32, false);
		m_Texture.hideFlags = HideFlags.HideAndDontSave;
		m_Texture.SetPixels32(pixels);
		m_Texture.Apply();
		return true;
	}

	static byte Expand(int value, int bits)
	{
		return (byte)(value * 255 / ((1 << bits) - 1));
	}

	static Color32 ReadPixel(F3_PIXELFORMAT format, byte[] bits, int p)
	{
		int v = p + 1 < bits.Length ? bits[p] | (bits[p + 1] << 8) : 0;
		switch (format) {
		case F3_PIXELFORMAT.RGBA8888:
			return new Color32(bits[p], bits[p + 1], bits[p + 2], bits[p + 3]);
		case F3_PIXELFORMAT.RGB888:
			return new Color32(bits[p], bits[p + 1], bits[p + 2], 255);
		case F3_PIXELFORMAT.RGBA4444:
			return new Color32(Expand(v >> 12 & 15, 4), Expand(v >> 8 & 15, 4), Expand(v >> 4 & 15, 4), Expand(v & 15, 4));
		case F3_PIXELFORMAT.RGB565:
			return new Color32(Expand(v >> 11 & 31, 5), Expand(v >> 5 & 63, 6), Expand(v & 31, 5), 255);
		case F3_PIXELFORMAT.RGBA5551:
			return new Color32(Expand(v >> 11 & 31, 5), Expand(v >> 6 & 31, 5), Expand(v >> 1 & 31, 5), (byte)((v & 1) * 255));
		default:
			return new Color32(Expand(v >> 10 & 31, 5), Expand(v >> 5 & 31, 5), Expand(v & 31, 5), 255);
		}
	}

	public Texture2D GetTexture2D()
	{
		return m_Texture;
	}

	public void BindTexture(Material material)
	{
		material.mainTexture = m_Texture;
	}

	/// <summary>
	/// The engine keeps textures across a lost device, so there is nothing to rebuild.
	/// </summary>
	public void DeviceLost()
	{
	}

	public void Destroy()
	{
		F3Tools.DestroyImmediate(m_Texture);
		m_Texture = null;
	}
}
