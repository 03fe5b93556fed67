/*
 * Holds one name and one value for a node of a binary document and converts both between the
 * in-memory form and the byte layout. ParseName and ParseValue read from a shared document buffer
 * at a cursor the caller owns, and they store offsets into that buffer rather than copies.
 * WriteName and WriteValue emit the same layout to a stream. The SetName and SetValue methods
 * replace the stored data with fresh or caller-given arrays. For strings, binaries and numeric
 * names they pick the narrowest length width that fits. The typed getters read back only when the
 * stored type matches exactly, and otherwise they return a default.
 */
using System;
using System.IO;
using F3ValueUnion;

public class F3BinBase
{
    /// <summary>
    /// Header size in bytes, laid out by F3BinDocument.WriteHeader: 8 ID bytes, a zero byte,
    /// version, two single-byte fields, 4 time bytes, 12 reserved bytes and a 4-byte data length.
    /// </summary>
    public const int DOC_HEADER_LENGTH = 32;
    /// <summary>
    /// Compared byte by byte with the start of the header, each char taken as one byte.
    /// </summary>
    public const string DOC_ID = "F3BinDoc";
    /// <summary>
    /// Together with NODE_SUBNUM_MASK this splits one byte into its upper five bits and its lower
    /// three bits.
    /// </summary>
    public const byte NODE_ID_MASK = 0xF8; //11111000
    public const byte NODE_SUBNUM_MASK = 0x07; //00000111
    /// <summary>
    /// Filled by ParseName or SetName. For an inline name offsetOrName indexes into data, and for a
    /// numeric name it holds the number itself.
    /// </summary>
    public F3BinName _name;
    /// <summary>
    /// Filled by ParseValue or a SetValue method. The payload is data[offset .. offset+length),
    /// which after parsing is a slice of the whole document buffer.
    /// </summary>
    public F3BinValue _value;
    public F3BinBase()
    {
    }

    /// <summary>
    /// True when count bytes starting at p lie inside data. Because count is long, p + count is
    /// computed as long: p = 10 with a four-byte length of 0xFFFFFFFF gives a large sum that fails
    /// the check instead of wrapping negative.
    /// </summary>
    private static bool HasBytes(byte[] data, int p, long count)
    {
        return p >= 0 && count >= 0 && p + count <= data.Length;
    }

    /// <summary>
    /// Reads a name at data[p] and, on success, advances p past it. On failure p is unchanged,
    /// because it only moves after every check. A type byte up to MaxStringLen marks an inline name
    /// whose byte count is the type value, followed by one terminator byte. A larger type byte
    /// gives the width of a numeric name as its distance above MaxStringLen.
    /// </summary>
    protected bool ParseName(byte[] data, ref int p)
    {
        if (p < 0 || p >= data.Length) return false;
        F3NameType type = (F3NameType)data[p];
        uint name = 0;
        bool offsetRead = false;

        int l;
        if (type == F3NameType.Null)
            l = 0;
        else if (type <= F3NameType.MaxStringLen)
        {
            // For an inline name the type value is the length: type 5 means five name bytes and
            // then the terminator.
            l = (int)type;
            offsetRead = true;
        }
        else
        {
            // Only widths 1, 2 and 4 are accepted. The number is read in BitConverter's host byte
            // order, starting just after the type byte.
            l = data[p] - (int)F3NameType.MaxStringLen;
            if (!HasBytes(data, p + 1, l))
                return false;
            if (l == 1)
                name = (uint)data[p + 1];
            else if (l == 2)
                name = (uint)BitConverter.ToUInt16(data, p + 1);
            else if (l == 4)
                name = BitConverter.ToUInt32(data, p + 1);
            else
                //un-allow length of name.
                return false;
        }

        if (!HasBytes(data, p + 1, (long)l + (offsetRead ? 1 : 0)))
            return false;

        p++;

        _name.type = type;
        // An inline name records where its bytes start in the shared buffer, just after the type
        // byte, instead of copying them.
        _name.offsetOrName = (type <= F3NameType.MaxStringLen) ? (uint)p : name;
        _name.length = l;
        // The whole document buffer is kept, so the name reflects any later change to that array.
        _name.data = data;

        // Skips the name bytes and, for inline names, the terminator, whose value is never
        // checked.
        p += l;
        if (offsetRead)
            p++;

        return true;
    }
    /// <summary>
    /// Reads a typed value at data[p] and advances p past it. p already moves past the type byte
    /// and any length prefix before the later checks, so after a false return it no longer points
    /// at the value's start. String and binary types carry a 1, 2 or 4-byte length prefix, sized by
    /// the type's distance above its Begin marker, then the payload and a terminator byte. Integer,
    /// unsigned and float types take their payload width from that same distance, and types above
    /// Begin_CustomType use a one-byte length.
    /// </summary>
    protected bool ParseValue(byte[] data, ref int p)
    {
        if (p < 0 || p >= data.Length) return false;
        F3ValueType type = (F3ValueType)data[p];
        bool offsetRead = false;
        p++;
        int l = 0;
        if (type == F3ValueType.Null)
            l = 0;
        else if (type > F3ValueType.Begin_StringType && type < F3ValueType.End_StringType)
        {
            // Checks that the prefix itself fits before reading it. A distance other than 1, 2 or
            // 4 can pass this check, and the switch then refuses it.
            if (!HasBytes(data, p, (int)type - (int)F3ValueType.Begin_StringType))
                return false;
            switch ((int)type - (int)F3ValueType.Begin_StringType)
            {
                case 1:
                    l = data[p];
                    p++;
                    break;
                case 2:
                    l = (int)BitConverter.ToUInt16(data, p);
                    p += 2;
                    break;
                case 4:
                    l = (int)BitConverter.ToUInt32(data, p);
                    p += 4;
                    break;
                default:
                    //un-allow length of string.
                    return false;
            }
            // Marks the terminator byte after the payload: it is counted in the bounds check and
            // skipped, but its value is not read.
            offsetRead = true;
        }
        else if (type > F3ValueType.Begin_BinaryType && type < F3ValueType.End_BinaryType)
        {
            if (!HasBytes(data, p, (int)type - (int)F3ValueType.Begin_BinaryType))
                return false;
            switch ((int)type - (int)F3ValueType.Begin_BinaryType)
            {
                case 1:
                    l = data[p];
                    p++;
                    break;
                case 2:
                    l = (int)BitConverter.ToUInt16(data, p);
                    p += 2;
                    break;
                case 4:
                    l = (int)BitConverter.ToUInt32(data, p);
                    p += 4;
                    break;
                default:
                    //un-allow length of binary.
                    return false;
            }
            offsetRead = true;
        }
        else if (type > F3ValueType.Begin_IntType && type < F3ValueType.End_IntType)
            l = (int)type - (int)F3ValueType.Begin_IntType;
        else if (type > F3ValueType.Begin_UIntType && type < F3ValueType.End_UIntType)
            l = (int)type - (int)F3ValueType.Begin_UIntType;
        else if (type > F3ValueType.Begin_FloatType && type < F3ValueType.End_FloatType)
            l = (int)type - (int)F3ValueType.Begin_FloatType;
        else if (type > F3ValueType.Begin_CustomType)
        {
            // A single length byte limits a custom payload to 255 bytes.
            if (!HasBytes(data, p, 1))
                return false;
            l = data[p];
            p++;
        }
        else
            return false;

        // The check covers the payload and, for strings and binaries, the terminator byte. A
        // four-byte length above int.MaxValue reads as negative and is refused.
        if (l < 0 || !HasBytes(data, p, (long)l + (offsetRead ? 1 : 0)))
            return false;

        _value.type = type;
        // offset points into the caller's buffer, so the value aliases it. GetValueBinary copies
        // bytes out, while the other getters read in place.
        _value.offset = (uint)p;
        _value.length = l;
        _value.data = data;
        p += l;
        if (offsetRead)
            p++;
        return true;
    }

    /// <summary>
    /// Matches only inline names. The stored byte count must equal the string's char count, and
    /// each stored byte is compared with the numeric value of the char at the same index. A name
    /// whose UTF-8 form has more bytes than chars therefore never matches.
    /// </summary>
    public bool IsEqualName(string name)
    {
        if (_name.type == F3NameType.Null || _name.type > F3NameType.MaxStringLen)
            return false;
        if (_name.length != name.Length)
            return false;
        // The start index in data: a position in the document buffer after parsing, or zero after
        // SetName(string).
        int p = (int)_name.offsetOrName;
        for (int i = 0; i < _name.length; ++i)
        {
            if (_name.data[p] != name[i])
                return false;
            ++p;
        }
        return true;
    }
    /// <summary>
    /// Matches only numeric names, whose value sits directly in offsetOrName.
    /// </summary>
    public bool IsEqualName(uint name)
    {
        if (_name.type <= F3NameType.MaxStringLen)
            return false;
        if (_name.offsetOrName != name)
            return false;
        return true;
    }

    public bool IsValueType(F3ValueType type)
    {
        return _value.type == type;
    }
    public bool IsValueNull()
    {
        return _value.type == F3ValueType.Null;
    }
    public bool IsValueString()
    {
        return _value.type > F3ValueType.Begin_StringType && _value.type < F3ValueType.End_StringType;
    }
    public bool IsValueBinary()
    {
        return _value.type > F3ValueType.Begin_BinaryType && _value.type < F3ValueType.End_BinaryType;
    }

    /// <summary>
    /// The returned value's data is the same array this node holds, not a copy.
    /// </summary>
    public F3BinValue GetValue()
    {
        return _value;
    }
    /// <summary>
    /// Decodes length bytes from offset as UTF-8, a range that excludes the terminator. A
    /// non-string type or a zero length gives defaultValue, or the empty string when defaultValue
    /// is null.
    /// </summary>
    public string GetValueString(string defaultValue = null)
    {
        if (_value.type <= F3ValueType.Begin_StringType || _value.type >= F3ValueType.End_StringType)
            return defaultValue ?? string.Empty;
        if (_value.length == 0 || _value.data == null)
            return defaultValue ?? string.Empty;
        return System.Text.Encoding.UTF8.GetString(_value.data, (int)_value.offset, _value.length);
    }
    /// <summary>
    /// Returns a fresh copy of the payload that the caller may modify. A non-binary type or a zero
    /// length gives null.
    /// </summary>
    public byte[] GetValueBinary()
    {
        if (_value.type <= F3ValueType.Begin_BinaryType || _value.type >= F3ValueType.End_BinaryType)
            return null;
        if (_value.length == 0 || _value.data == null)
            return null;
        byte[] data = new byte[_value.length];
        Buffer.BlockCopy(_value.data, (int)_value.offset, data, 0, _value.length);
        return data;
    }
    /// <summary>
    /// A bool is stored as UInt8, so any nonzero byte reads as true. The default passes through as
    /// 1 or 0, so a non-UInt8 value yields defaultValue.
    /// </summary>
    public bool GetValueBool(bool defaultValue = false)
    {
        return GetValueUInt8(defaultValue ? (byte)1 : (byte)0) == 0 ? false : true;
    }
    /// <summary>
    /// Like every scalar getter, this reads in BitConverter's host byte order only when the type
    /// matches exactly. A value stored as Int16, for example, read through GetValueInt32 returns
    /// the default.
    /// </summary>
    public sbyte GetValueInt8(sbyte defaultValue = 0)
    {
        if (_value.type != F3ValueType.Int8 || _value.data == null)
            return defaultValue;
        return (sbyte)_value.data[_value.offset];
    }
    public short GetValueInt16(short defaultValue = 0)
    {
        if (_value.type != F3ValueType.Int16 || _value.data == null)
            return defaultValue;
        return BitConverter.ToInt16(_value.data, (int)_value.offset);
    }
    public int GetValueInt32(int defaultValue = 0)
    {
        if (_value.type != F3ValueType.Int32 || _value.data == null)
            return defaultValue;
        return BitConverter.ToInt32(_value.data, (int)_value.offset);
    }
    public long GetValueInt64(long defaultValue = 0)
    {
        if (_value.type != F3ValueType.Int64 || _value.data == null)
            return defaultValue;
        return BitConverter.ToInt64(_value.data, (int)_value.offset);
    }
    public byte GetValueUInt8(byte defaultValue = 0)
    {
        if (_value.type != F3ValueType.UInt8 || _value.data == null)
            return defaultValue;
        return _value.data[_value.offset];
    }
    public ushort GetValueUInt16(ushort defaultValue = 0)
    {
        if (_value.type != F3ValueType.UInt16 || _value.data == null)
            return defaultValue;
        return BitConverter.ToUInt16(_value.data, (int)_value.offset);
    }
    public uint GetValueUInt32(uint defaultValue = 0)
    {
        if (_value.type != F3ValueType.UInt32 || _value.data == null)
            return defaultValue;
        return BitConverter.ToUInt32(_value.data, (int)_value.offset);
    }
    public ulong GetValueUInt64(ulong defaultValue = 0)
    {
        if (_value.type != F3ValueType.UInt64 || _value.data == null)
            return defaultValue;
        return BitConverter.ToUInt64(_value.data, (int)_value.offset);
    }
    public float GetValueFloat(float defaultValue = 0)
    {
        if (_value.type != F3ValueType.Float || _value.data == null)
            return defaultValue;
        return BitConverter.ToSingle(_value.data, (int)_value.offset);
    }
    public double GetValueDouble(double defaultValue = 0)
    {
        if (_value.type != F3ValueType.Double || _value.data == null)
            return defaultValue;
        return BitConverter.ToDouble(_value.data, (int)_value.offset);
    }
    /// <summary>
    /// Reads two floats at offset and offset + 4, after checking that the payload has at least 8
    /// bytes.
    /// </summary>
    public Vec2 GetValueVec2(Vec2 defaultValue = default(Vec2))
    {
        if (_value.type != F3ValueType.Vec2 || _value.data == null || _value.length < 8)
            return defaultValue;
        Vec2 outVal;
        outVal.x = BitConverter.ToSingle(_value.data, (int)_value.offset);
        outVal.y = BitConverter.ToSingle(_value.data, (int)_value.offset + 4);
        return outVal;
    }
    /// <summary>
    /// Reads three floats at payload offsets 0, 4 and 8, and requires 12 bytes.
    /// </summary>
    public UnityEngine.Vector3 GetValueVec3(UnityEngine.Vector3 defaultValue = default(UnityEngine.Vector3))
    {
        if (_value.type != F3ValueType.Vec3 || _value.data == null || _value.length < 12)
            return defaultValue;
        UnityEngine.Vector3 outVal;
        outVal.x = BitConverter.ToSingle(_value.data, (int)_value.offset);
        outVal.y = BitConverter.ToSingle(_value.data, (int)_value.offset + 4);
        outVal.z = BitConverter.ToSingle(_value.data, (int)_value.offset + 8);
        return outVal;
    }
    /// <summary>
    /// Reads four Int32 fields in the order left, top, right, bottom, the order SetValueRECT writes
    /// them.
    /// </summary>
    public WIN_RECT GetValueRECT(WIN_RECT defaultValue = default(WIN_RECT))
    {
        if (_value.type != F3ValueType.RECT || _value.data == null || _value.length < 16)
            return defaultValue;
        WIN_RECT outVal;
        outVal.left = BitConverter.ToInt32(_value.data, (int)_value.offset);
        outVal.top = BitConverter.ToInt32(_value.data, (int)_value.offset + 4);
        outVal.right = BitConverter.ToInt32(_value.data, (int)_value.offset + 8);
        outVal.bottom = BitConverter.ToInt32(_value.data, (int)_value.offset + 12);
        return outVal;
    }
    /// <summary>
    /// Reads origin x and y, then width and height, as floats from 16 payload bytes.
    /// </summary>
    public F3Rect GetValueF3Rect(F3Rect defaultValue = default(F3Rect))
    {
        F3Rect outVal = new F3Rect();
        if (_value.type != F3ValueType.F3Rect || _value.data == null || _value.length < 16)
            return defaultValue;
        outVal.origin.x = BitConverter.ToSingle(_value.data, (int)_value.offset);
        outVal.origin.y = BitConverter.ToSingle(_value.data, (int)_value.offset + 4);
        outVal.size.width = BitConverter.ToSingle(_value.data, (int)_value.offset + 8);
        outVal.size.height = BitConverter.ToSingle(_value.data, (int)_value.offset + 12);
        return outVal;
    }
    /// <summary>
    /// Reads one byte per channel in r, g, b, a order.
    /// </summary>
    public F3ColorB GetValueF3ColorB(F3ColorB defaultValue = default(F3ColorB))
    {
        if (_value.type != F3ValueType.F3ColorB || _value.data == null || _value.length < 4)
            return defaultValue;
        F3ColorB outVal;
        outVal.r = _value.data[_value.offset];
        outVal.g = _value.data[_value.offset + 1];
        outVal.b = _value.data[_value.offset + 2];
        outVal.a = _value.data[_value.offset + 3];
        return outVal;
    }

    /// <summary>
    /// Writes the type byte. An inline name is followed by its bytes from offsetOrName and a zero
    /// terminator. A numeric name is written from its value in offsetOrName, because a parsed
    /// name's data is the whole document buffer.
    /// </summary>
    public bool WriteName(Stream stream)
    {
        // The type byte also encodes an inline name's length, so no separate length is written.
        stream.WriteByte((byte)_name.type);
        if (_name.type != F3NameType.Null)
        {
            if (_name.length > 0)
            {
                if (_name.data == null) return false;
                bool offsetPass = false;
                int offset = 0;
                byte[] nameData = _name.data;
                if (_name.type <= F3NameType.MaxStringLen)
                {
                    offset = (int)_name.offsetOrName;
                    offsetPass = true;
                }
                else
                    nameData = BitConverter.GetBytes(_name.offsetOrName);
                // Only the first length bytes of the four-byte form are written. Name 300 with
                // length 2 writes the first two bytes of GetBytes(300u), which on a little-endian
                // host are 0x2C 0x01, and ParseName's ToUInt16 reads them back as 300.
                stream.Write(nameData, offset, _name.length);
                if (offsetPass)
                    stream.WriteByte(0);
            }
        }
        return true;
    }
    /// <summary>
    /// Writes the layout ParseValue reads. That is the type byte, a length prefix for strings,
    /// binaries and custom types, the payload, and a zero terminator for strings and binaries.
    /// Integer, unsigned and float types get no prefix, since the reader derives their width from
    /// the type.
    /// </summary>
    public bool WriteValue(Stream stream)
    {
        F3ValueType type = _value.type;
        byte[] outData;

        stream.WriteByte((byte)type);

        bool offsetPass = false;
        if (type > F3ValueType.Begin_StringType && type < F3ValueType.End_StringType)
        {
            outData = null;
            switch (type)
            {
                case F3ValueType.String1:
                    // The prefix width follows the type, not the length. A length over 255 cast to
                    // byte keeps only its low byte, which is why the setters choose the type from
                    // the length.
                    stream.WriteByte((byte)_value.length);
                    break;
                case F3ValueType.String2:
                    outData = BitConverter.GetBytes((ushort)_value.length);
                    stream.Write(outData, 0, outData.Length);
                    break;
                case F3ValueType.String4:
                    outData = BitConverter.GetBytes((uint)_value.length);
                    stream.Write(outData, 0, outData.Length);
                    break;
                default:
                    return false;
            }

            offsetPass = true;
        }
        else if (type > F3ValueType.Begin_BinaryType && type < F3ValueType.End_BinaryType)
        {
            outData = null;
            switch (type)
            {
                case F3ValueType.Binary1:
                    stream.WriteByte((byte)_value.length);
                    break;
                case F3ValueType.Binary2:
                    outData = BitConverter.GetBytes((ushort)_value.length);
                    stream.Write(outData, 0, outData.Length);
                    break;
                case F3ValueType.Binary4:
                    outData = BitConverter.GetBytes((uint)_value.length);
                    stream.Write(outData, 0, outData.Length);
                    break;
                default:
                    return false;
            }

            offsetPass = true;
        }
        else if (type > F3ValueType.Begin_CustomType)
        {
            // Custom types carry one length byte, as ParseValue expects.
            stream.WriteByte((byte)_value.length);
        }

        if (_value.length > 0)
        {
            // The payload range must lie inside data before it is written.
            if (_value.data == null || _value.offset + _value.length > _value.data.Length)
                return false;
            stream.Write(_value.data, (int)_value.offset, _value.length);
        }

        // The terminator written is always zero, whatever byte was there when the value was
        // parsed.
        if (offsetPass)
            stream.WriteByte(0);
        return true;
    }

    /// <summary>
    /// Stores the UTF-8 bytes as an inline name whose type value is the byte count, matching
    /// ParseName. A name longer than MaxStringLen bytes leaves the current name untouched, with no
    /// error.
    /// </summary>
    public void SetName(string name)
    {
        byte[] buf = System.Text.Encoding.UTF8.GetBytes(name);
        int count = buf.Length;
        if (count > (int)F3NameType.MaxStringLen)
        {
            return;
        }

        _name.type = (F3NameType)count;
        // Zero because buf holds only the name, so IsEqualName and WriteName index from its start.
        _name.offsetOrName = 0;
        _name.length = count;
        _name.data = buf;
    }
    /// <summary>
    /// Picks the narrowest width that holds the value. 0 becomes a Null name with no bytes, values
    /// up to 255 take one byte, up to 65535 take two, and larger values take four; 300, for
    /// example, gives UInt16 with length 2.
    /// </summary>
    public void SetName(uint name)
    {
        // Name type.
        if (name == 0)
        {
            _name.type = F3NameType.Null;

            _name.length = 0;
            _name.data = null;
        }
        else if (name > 65535)
        {
            _name.type = F3NameType.UInt32;

            _name.length = 4;
            _name.data = BitConverter.GetBytes(name);
        }
        else if (name > 255)
        {
            _name.type = F3NameType.UInt16;

            _name.length = 2;
            _name.data = BitConverter.GetBytes((ushort)(name));
        }
        else
        {
            _name.type = F3NameType.Byte;

            _name.length = 1;
            _name.data = new byte[1];
            _name.data[0] = (byte)name;
        }

        // The number itself is kept here, and WriteName and IsEqualName read it from this field
        // rather than from data.
        _name.offsetOrName = name;
    }
    /// <summary>
    /// A null string is stored as an empty String1. The prefix width follows the UTF-8 byte count,
    /// not the char count: 300 bytes select String2 and 70000 bytes select String4.
    /// </summary>
    public void SetValueString(string value)
    {
        if (value == null)
            value = string.Empty;
        byte[] buf = System.Text.Encoding.UTF8.GetBytes(value);
        uint length = (uint)buf.Length;

        // String type.
        if (length > 65535)
            _value.type = F3ValueType.String4;
        else if (length > 255)
            _value.type = F3ValueType.String2;
        else
            _value.type = F3ValueType.String1;

        _value.offset = 0;
        _value.length = (int)length;
        _value.data = buf;
    }
    /// <summary>
    /// Keeps a reference to the caller's array, so later changes to it show up in this value and in
    /// what WriteValue emits.
    /// </summary>
    public void SetValueBinary(byte[] value)
    {
        uint length = (uint)value.Length;

        // Binary type.
        if (length > 65535)
            _value.type = F3ValueType.Binary4;
        else if (length > 255)
            _value.type = F3ValueType.Binary2;
        else
            _value.type = F3ValueType.Binary1;

        _value.offset = 0;
        _value.length = (int)length;
        _value.data = value;
    }
    /// <summary>
    /// Refers to buf[offset .. offset+count) without copying. The offset is kept so that getters
    /// and WriteValue start reading there.
    /// </summary>
    public void SetValueBinary(byte[] buf, int offset, int count)
    {
        uint length = (uint)count;

        // Binary type.
        if (length > 65535)
            _value.type = F3ValueType.Binary4;
        else if (length > 255)
            _value.type = F3ValueType.Binary2;
        else
            _value.type = F3ValueType.Binary1;

        _value.offset = (uint)offset;
        _value.length = (int)length;
        _value.data = buf;
    }
    /// <summary>
    /// Copies the bytes into a new array, so the caller may reuse its buffer afterwards.
    /// </summary>
    public void SetValueBinaryByCopy(byte[] value)
    {
        uint length = (uint)value.Length;

        // Binary type.
        if (length > 65535)
            _value.type = F3ValueType.Binary4;
        else if (length > 255)
            _value.type = F3ValueType.Binary2;
        else
            _value.type = F3ValueType.Binary1;

        _value.offset = 0;
        _value.length = (int)length;
        _value.data = new byte[length];
        Buffer.BlockCopy(value, 0, _value.data, 0, (int)length);
    }
    /// <summary>
    /// Copies count bytes starting at offset into a new array whose payload starts at zero.
    /// </summary>
    public void SetValueBinaryByCopy(byte[] buf, int offset, int count)
    {
        uint length = (uint)count;

        // Binary type.
        if (length > 65535)
            _value.type = F3ValueType.Binary4;
        else if (length > 255)
            _value.type = F3ValueType.Binary2;
        else
            _value.type = F3ValueType.Binary1;

        _value.offset = 0;
        _value.length = (int)length;
        _value.data = new byte[length];
        Buffer.BlockCopy(buf, offset, _value.data, 0, (int)length);
    }
    /// <summary>
    /// Stored as a UInt8 of 1 or 0, which GetValueBool reads back.
    /// </summary>
    public void SetValueBool(bool value)
    {
        SetValueUInt8(value ? (byte)1 : (byte)0);
    }
    public void SetValueInt8(sbyte value)
    {
        _value.type = F3ValueType.Int8;
        _value.offset = 0;
        _value.length = 1;
        _value.data = new byte[1];
        _value.data[0] = (byte)value;
    }
    /// <summary>
    /// BitConverter.GetBytes uses the host byte order, the same order the getters read with.
    /// </summary>
    public void SetValueInt16(short value)
    {
        _value.type = F3ValueType.Int16;
        _value.offset = 0;
        _value.length = 2;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueInt32(int value)
    {
        _value.type = F3ValueType.Int32;
        _value.offset = 0;
        _value.length = 4;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueInt64(long value)
    {
        _value.type = F3ValueType.Int64;
        _value.offset = 0;
        _value.length = 8;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueUInt8(byte value)
    {
        _value.type = F3ValueType.UInt8;
        _value.offset = 0;
        _value.length = 1;
        _value.data = new byte[1];
        _value.data[0] = (byte)value;
    }
    public void SetValueUInt16(ushort value)
    {
        _value.type = F3ValueType.UInt16;
        _value.offset = 0;
        _value.length = 2;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueUInt32(uint value)
    {
        _value.type = F3ValueType.UInt32;
        _value.offset = 0;
        _value.length = 4;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueUInt64(ulong value)
    {
        _value.type = F3ValueType.UInt64;
        _value.offset = 0;
        _value.length = 8;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueFloat(float value)
    {
        _value.type = F3ValueType.Float;
        _value.offset = 0;
        _value.length = 4;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueDouble(double value)
    {
        _value.type = F3ValueType.Double;
        _value.offset = 0;
        _value.length = 8;
        _value.data = BitConverter.GetBytes(value);
    }
    public void SetValueVec2(Vec2 value)
    {
        _value.type = F3ValueType.Vec2;
        _value.offset = 0;
        // The length 8 matches GetValueVec2's check, and the data is built from the bytes of x
        // followed by those of y.
        _value.length = 8;
        _value.data = F3Utils.CombineArray(BitConverter.GetBytes(value.x), BitConverter.GetBytes(value.y));
    }
    public void SetValueVec3(UnityEngine.Vector3 value)
    {
        _value.type = F3ValueType.Vec3;
        _value.offset = 0;
        _value.length = 12;
        // The bytes of x and y are combined first and then combined with those of z, giving the x,
        // y, z order that GetValueVec3 reads.
        _value.data = F3Utils.CombineArray(BitConverter.GetBytes(value.x), BitConverter.GetBytes(value.y));
        _value.data = F3Utils.CombineArray(_value.data, BitConverter.GetBytes(value.z));
    }
    public void SetValueRECT(WIN_RECT value)
    {
        // A MemoryStream over a fixed 16-byte array lays out four Int32 values in sequence. The
        // stream cannot grow, and buf still holds the bytes after Close.
        byte[] buf = new byte[16];
        MemoryStream stream = new MemoryStream(buf);
        byte[] tmp = BitConverter.GetBytes(value.left);
        stream.Write(tmp, 0, tmp.Length);
        tmp = BitConverter.GetBytes(value.top);
        stream.Write(tmp, 0, tmp.Length);
        tmp = BitConverter.GetBytes(value.right);
        stream.Write(tmp, 0, tmp.Length);
        tmp = BitConverter.GetBytes(value.bottom);
        stream.Write(tmp, 0, tmp.Length);
        stream.Close();
        _value.type = F3ValueType.RECT;
        _value.offset = 0;
        _value.length = 16;
        _value.data = buf;
    }
    /// <summary>
    /// Uses the same layout as SetValueRECT, with origin x and y and size width and height written
    /// as floats.
    /// </summary>
    public void SetValueF3Rect(F3Rect value)
    {
        byte[] buf = new byte[16];
        MemoryStream stream = new MemoryStream(buf);
        byte[] tmp = BitConverter.GetBytes(value.origin.x);
        stream.Write(tmp, 0, tmp.Length);
        tmp = BitConverter.GetBytes(value.origin.y);
        stream.Write(tmp, 0, tmp.Length);
        tmp = BitConverter.GetBytes(value.size.width);
        stream.Write(tmp, 0, tmp.Length);
        tmp = BitConverter.GetBytes(value.size.height);
        stream.Write(tmp, 0, tmp.Length);
        stream.Close();
        _value.type = F3ValueType.F3Rect;
        _value.offset = 0;
        _value.length = 16;
        _value.data = buf;
    }
    public void SetValueF3ColorB(F3ColorB value)
    {
        // Four bytes in r, g, b, a order, read back by GetValueF3ColorB.
        byte[] buf = new byte[4];
        buf[0] = value.r;
        buf[1] = value.g;
        buf[2] = value.b;
        buf[3] = value.a;
        _value.type = F3ValueType.F3ColorB;
        _value.offset = 0;
        _value.length = 4;
        _value.data = buf;
    }
}
