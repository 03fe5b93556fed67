using UnityEngine;

/// <summary>
/// 8-bit RGBA colour of the F3 documents. Its only fields are r, g, b and a, since callers fill it
/// field by field.
/// </summary>
[System.Serializable]
public struct F3ColorB
{
    public byte r, g, b, a;

    public static readonly F3ColorB WHITE = new F3ColorB { r = 255, g = 255, b = 255, a = 255 };

    public void SetColor(byte cr, byte cg, byte cb, byte ca) { r = cr; g = cg; b = cb; a = ca; }

    /// <summary>
    /// Unpacks a colour stored as one 0xAARRGGBB value, so -1 (0xFFFFFFFF) is opaque white.
    /// </summary>
    public void SetColordw(uint dw)
    {
        a = (byte)(dw >> 24); r = (byte)(dw >> 16); g = (byte)(dw >> 8); b = (byte)dw;
    }

    public static implicit operator Color32(F3ColorB c) { return new Color32(c.r, c.g, c.b, c.a); }
    public static implicit operator F3ColorB(Color32 c) { return new F3ColorB { r = c.r, g = c.g, b = c.b, a = c.a }; }
}
