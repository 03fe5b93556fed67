/*
 * Exercises three parts of the F3 code through xUnit: an XML reader with typed data nodes, a
 * binary document that writes a node tree and parses it back, and 2D matrix transforms with quad
 * clipping. Each test builds its own data. The only state the tests share is the thread's current
 * culture, which the constructor sets to invariant before every test. The XML test parses one
 * document and reads it both directly and through F3XmlHelper. The binary test round-trips a tree
 * in both header modes and then feeds the parser corrupted bytes. The geometry test checks
 * transformed points and clipped triangles against hand-worked numbers.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class F3DocumentTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts on the invariant culture
    /// even though the XML test switches to de-DE partway through.
    /// </summary>
    public F3DocumentTests() { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

    /// <summary>
    /// Packs bytes with zlib framing and returns them as base64 text, the form the test's
    /// compressed binary data node carries. ToArray is read only after the using block has disposed
    /// the ZLibStream, which flushes the last compressed block; a MemoryStream still allows ToArray
    /// once closed.
    /// </summary>
    static string Zlib(byte[] data)
    {
        var ms = new MemoryStream();
        using (var z = new ZLibStream(ms, CompressionLevel.Optimal)) z.Write(data);
        return Convert.ToBase64String(ms.ToArray());
    }

    [Fact]
    public void ParsesXmlAndReadsTypedDataNodes()
    {
        // The 64 bytes cycle 0,1,2,3,4 and so on, so the data repeats and compresses.
        byte[] packed = Enumerable.Range(0, 64).Select(i => (byte)(i % 5)).ToArray();
        // One document covers the XML declaration, a comment, both quote styles, entity escapes in
        // text and attributes, each typed data node kind, and text after the closing root tag,
        // which the parser accepts.
        string xml = "<?xml version=\"1.0\" encoding=\"euc-kr\"?>\n<!-- made by a test -->\n" +
            "<Root a=\"1\" b='two'>\n  <Child name=\"x &amp; y\">text &lt;here&gt;</Child>\n" +
            "  <_data_i Type=\"integer\" Value=\"42\"/><_data_d Type=\"double\" Value=\"2.5\"/>\n" +
            "  <_data_s Type=\"string\">hello</_data_s>\n" +
            "  <_data_raw Type=\"binary\" Size=\"3\">AQID</_data_raw>\n" +
            "  <_data_zip Type=\"binary\" Size=\"64\" Compressed=\"1\" CompressedSize=\"9\">" + Zlib(packed) + "</_data_zip>\n" +
            "  <_data_p Type=\"POINT\" x=\"1\" y=\"2\"/><_data_r Type=\"RECT\" left=\"1\" top=\"2\" right=\"3\" bottom=\"4\"/>\n" +
            "  <_data_v2 Type=\"Vec2\" x=\"1.5\" y=\"-2\"/><_data_v3 Type=\"Vec3\" x=\"1\" y=\"2\" z=\"3\"/>\n" +
            "  <_data_f Type=\"F3Rect\" org_x=\"1\" org_y=\"2\" size_w=\"3\" size_h=\"4\"/>\n</Root> trailing";
        var doc = new F3XmlDocument(xml);
        // The declaration's attributes come back as name and value pairs in document order.
        Assert.Equal(new[] { "version=1.0", "encoding=euc-kr" }, doc.Declarations.Select(a => a.Name + "=" + a.Value));
        F3XmlNode root = doc.RootNode;
        Assert.Equal(("Root", 1, "two"), (root.Name, F3XmlHelper.AttributeInt(root, "a"), F3XmlHelper.AttributeString(root, "b")));
        // An element's Value has its entities unescaped, so "&lt;" and "&gt;" read back as the
        // angle brackets.
        Assert.Equal("text <here>", root["Child"].Value);
        Assert.Equal("x & y", F3XmlHelper.AttributeStringUnescaped(root["Child"], "name"));
        // The whitespace between Child and _data_i does not count as a sibling node.
        Assert.Equal("_data_i", root["Child"].NextSibling.Name);
        Assert.Null(root["Nothing"]);

        var helper = new F3XmlHelper(root);
        // Data nodes are asked for without their "_data_" prefix: "i" finds _data_i, and the out
        // parameter's type chooses how the Value attribute is read.
        helper.ReadDataNode("i", out int i);
        helper.ReadDataNode("d", out double d);
        Assert.Equal((42, 2.5, "hello"), (i, d, helper.ReadDataNode("s")));
        byte[] raw = null;
        // The ref array is filled from the node's base64 text; the expected length passed in is 3,
        // the same as the node's Size attribute.
        Assert.NotNull(helper.ReadDataNode("raw", ref raw, 3));
        Assert.Equal(new byte[] { 1, 2, 3 }, raw);
        // The two sizes come from the Size and CompressedSize attributes as written. The test
        // never checks 9 against the real length of the compressed text.
        Assert.True(helper.GetBinaryDataSize("zip", out int size, out int compressed));
        Assert.Equal((64, 9), (size, compressed));
        byte[] unzipped = null;
        // A node marked Compressed="1" is inflated back to the 64 original bytes.
        Assert.NotNull(helper.ReadDataNode("zip", ref unzipped, 64));
        Assert.Equal(packed, unzipped);
        helper.ReadDataNode("p", out WIN_POINT p);
        helper.ReadDataNode("r", out WIN_RECT r);
        helper.ReadDataNode("v2", out Vec2 v2);
        helper.ReadDataNode("v3", out Vector3 v3);
        helper.ReadDataNode("f", out F3Rect f);
        Assert.Equal((1, 2, 1, 2, 3, 4), (p.x, p.y, r.left, r.top, r.right, r.bottom));
        Assert.Equal((1.5f, -2f, 1f, 2f, 3f), (v2.x, v2.y, v3.x, v3.y, v3.z));
        Assert.Equal((1f, 2f, 3f, 4f), (f.origin.x, f.origin.y, f.size.width, f.size.height));
        // Asking for a string from a node whose Type is integer gives null rather than converting
        // the number.
        Assert.Null(helper.ReadDataNode("i", out string _));
        // Data keeps its '.' decimals under a culture that writes a comma.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        helper.ReadDataNode("d", out double dComma);
        helper.ReadDataNode("v2", out Vec2 v2Comma);
        // The culture is restored before asserting, so a failed assert does not leave this thread
        // on de-DE.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal((2.5, 1.5f), (dComma, v2Comma.x));

        // Three malformed inputs each throw F3XmlException: text before the root element, an
        // unquoted attribute value, and elements that are never closed.
        Assert.Throws<F3XmlException>(() => new F3XmlDocument("text<Root/>"));
        Assert.Throws<F3XmlException>(() => new F3XmlDocument("<Root a=1/>"));
        Assert.Throws<F3XmlException>(() => new F3XmlDocument("<Root><Child>"));
    }

    [Fact]
    public void WritesAndParsesBinaryDocumentsWithEveryValueType()
    {
        // The tree mixes string names with numeric (uint) names on both nodes and attributes, and
        // gives each value type its own attribute so a single write covers them all.
        var doc = new F3BinDocument();
        F3BinNode root = doc.CreateRoot("Root");
        root.SetValueString("rootText");
        F3BinNode child = root.AddSubNode(new F3BinNode("child"));
        child.SetValueBinary(new byte[] { 9, 8, 7 });
        // AddAttribute and AddSubNode return what they added, which lets the setter be chained on
        // the same line.
        child.AddAttribute(new F3BinAttrib(300u)).SetValueInt16(-300);
        root.AddSubNode(new F3BinNode(7u)).SetValueInt32(7);
        root.AddSubNode(new F3BinNode("last"));
        root.AddAttribute(new F3BinAttrib("b")).SetValueBool(true);
        root.AddAttribute(new F3BinAttrib(9u)).SetValueInt32(9);
        root.AddAttribute(new F3BinAttrib("i8")).SetValueInt8(-8);
        root.AddAttribute(new F3BinAttrib("i32")).SetValueInt32(-70000);
        root.AddAttribute(new F3BinAttrib("i64")).SetValueInt64(-1L << 40);
        root.AddAttribute(new F3BinAttrib("u16")).SetValueUInt16(65000);
        root.AddAttribute(new F3BinAttrib("u32")).SetValueUInt32(4000000000);
        root.AddAttribute(new F3BinAttrib("u64")).SetValueUInt64(1UL << 63);
        root.AddAttribute(new F3BinAttrib("f")).SetValueFloat(1.25f);
        root.AddAttribute(new F3BinAttrib("d")).SetValueDouble(-2.5);
        root.AddAttribute(new F3BinAttrib("v2")).SetValueVec2(new Vec2 { x = 1, y = 2 });
        root.AddAttribute(new F3BinAttrib("v3")).SetValueVec3(new Vector3(1, 2, 3));
        root.AddAttribute(new F3BinAttrib("rc")).SetValueRECT(new WIN_RECT { left = 1, top = 2, right = 3, bottom = 4 });
        root.AddAttribute(new F3BinAttrib("fr")).SetValueF3Rect(new F3Rect(1, 2, 3, 4));
        root.AddAttribute(new F3BinAttrib("c")).SetValueF3ColorB(new F3ColorB { r = 1, g = 2, b = 3, a = 4 });

        // The same document is written once with its header and once without. The headerless form
        // must also be parsed with headerless set, since IsBinDocument recognizes only the header.
        foreach (bool headerless in new[] { false, true })
        {
            var ms = new MemoryStream();
            Assert.True(doc.Write(ms, headerless));
            byte[] bytes = ms.ToArray();
            Assert.Equal(!headerless, F3BinDocument.IsBinDocument(bytes));
            var back = new F3BinDocument();
            Assert.True(back.Parse(bytes, headerless));
            F3BinNode r = back.GetRoot();
            Assert.True(r.IsEqualName("Root"));
            // A parsed document, numeric names included, writes back as it was read.
            var again = new MemoryStream();
            Assert.True(back.Write(again, headerless));
            Assert.Equal(bytes, again.ToArray());
            // The same name asked for twice in a row is found both times.
            foreach (Func<F3BinBase> ask in new Func<F3BinBase>[] { () => r.GetSubNode("child"), () => r.GetSubNode(7u), () => r.GetAttribute("b"), () => r.GetAttribute(9u) })
            {
                F3BinBase found = ask();
                Assert.NotNull(found);
                Assert.Same(found, ask());
            }
            Assert.Equal("rootText", r.GetValueString());
            Assert.Equal(new byte[] { 9, 8, 7 }, F3BinHelper.SubNode(r, "child").GetValueBinary());
            Assert.Equal(-300, F3BinHelper.Attribute(F3BinHelper.SubNode(r, "child"), 300u).GetValueInt16());
            Assert.True(F3BinHelper.Attribute(r, "b").GetValueBool());
            Assert.Equal(-8, F3BinHelper.Attribute(r, "i8").GetValueInt8());
            Assert.Equal(-70000, F3BinHelper.Attribute(r, "i32").GetValueInt32());
            Assert.Equal(-1L << 40, F3BinHelper.Attribute(r, "i64").GetValueInt64());
            Assert.Equal(65000, F3BinHelper.Attribute(r, "u16").GetValueUInt16());
            Assert.Equal(4000000000, F3BinHelper.Attribute(r, "u32").GetValueUInt32());
            Assert.Equal(1UL << 63, F3BinHelper.Attribute(r, "u64").GetValueUInt64());
            Assert.Equal((1.25f, -2.5), (F3BinHelper.Attribute(r, "f").GetValueFloat(), F3BinHelper.Attribute(r, "d").GetValueDouble()));
            Vec2 v2 = F3BinHelper.Attribute(r, "v2").GetValueVec2();
            Vector3 v3 = F3BinHelper.Attribute(r, "v3").GetValueVec3();
            WIN_RECT rc = F3BinHelper.Attribute(r, "rc").GetValueRECT();
            F3Rect fr = F3BinHelper.Attribute(r, "fr").GetValueF3Rect();
            Color32 c = F3BinHelper.Attribute(r, "c").GetValueF3ColorB();
            Assert.Equal((1f, 2f, 1f, 2f, 3f), (v2.x, v2.y, v3.x, v3.y, v3.z));
            Assert.Equal((1, 2, 3, 4, 3f, 4f), (rc.left, rc.top, rc.right, rc.bottom, fr.size.width, fr.size.height));
            Assert.Equal((1, 2, 3, 4), (c.r, c.g, c.b, c.a));

            // A missing node or attribute, or a value of another type, gives the caller's default.
            Assert.Equal(7, F3BinHelper.SubNode(F3BinHelper.SubNode(r, "none"), "deeper").GetValueInt32(7));
            // "i32" holds an Int32, so reading it as a float gives the default 1.5 rather than a
            // converted -70000.
            Assert.Equal(1.5f, F3BinHelper.Attribute(r, "i32").GetValueFloat(1.5f));
            Assert.Equal("dflt", F3BinHelper.Attribute(null, "b").GetValueString("dflt"));
        }

        var wrong = new MemoryStream();
        // Written with the header; the following cases corrupt copies of these bytes.
        doc.Write(wrong);
        byte[] badId = wrong.ToArray();
        // Changing the first byte breaks the identifier, so both IsBinDocument and Parse reject
        // the bytes.
        badId[0] = (byte)'X';
        Assert.False(F3BinDocument.IsBinDocument(badId));
        Assert.False(new F3BinDocument().Parse(badId));
        byte[] badVersion = wrong.ToArray();
        // Setting byte 8 to 1 makes Parse fail even though the identifier is intact.
        badVersion[8] = 1;
        Assert.False(new F3BinDocument().Parse(badVersion));
        // Only the first 40 bytes are kept; Parse must return false on the truncated data rather
        // than throw.
        Assert.False(new F3BinDocument().Parse(wrong.ToArray().Take(40).ToArray()));
        // A four-byte string length with every bit set is refused, not read as -1.
        var big = new F3BinDocument();
        // 70000 characters is more than 65535, so this string needs the four-byte length form the
        // search below looks for.
        big.CreateRoot("Root").SetValueString(new string('s', 70000));
        var bigStream = new MemoryStream();
        big.Write(bigStream);
        byte[] bigBytes = bigStream.ToArray();
        // Finds the first byte 14 followed by an Int32 of 70000. BitConverter reads in machine
        // byte order, so the match relies on the host being little-endian, as common hosts are.
        int at = Enumerable.Range(0, bigBytes.Length - 4).First(k => bigBytes[k] == 14 && BitConverter.ToInt32(bigBytes, k + 1) == 70000);
        for (int k = 1; k <= 4; k++) bigBytes[at + k] = 0xFF;
        Assert.False(new F3BinDocument().Parse(bigBytes));
    }

    [Fact]
    public void TransformsThroughMat3AndClipsTexturedQuadsAgainstARotatedClipQuad()
    {
        var m = new Mat3();
        // Trace for (1,1): scaling by (2,3) gives (2,3), turning 90 degrees gives (-3,2), and
        // moving by (10,20) gives (7,22), which the asserts below write as -3 + 10 and 2 + 20.
        m.MakeTransform(new Vec2(10, 20), Mathf.PI / 2, new Vec2(2, 3));
        var v = new Vec2(1, 1);
        v.Transform(m);
        Assert.Equal(-3 + 10, v.x, 4);
        Assert.Equal(2 + 20, v.y, 4);
        // Applying the inverse returns the point to (1,1); rounding to four places absorbs float
        // error from the sine and cosine of PI / 2.
        v.Transform(m.Inversed());
        Assert.Equal((1f, 1f), ((float)Math.Round(v.x, 4), (float)Math.Round(v.y, 4)));
        var q = new F3Quad2D { vecLT = new Vec2(0, 1), vecRT = new Vec2(1, 1), vecLB = new Vec2(0, 0), vecRB = new Vec2(1, 0) };
        var t = new Mat3();
        t.MakeTranslate(5, 6);
        // In this product the translation acts first and the scale second. The corner (0,0)
        // becomes (5,6) and then (10,12); the corner (1,1) becomes (6,7) and then (12,14).
        q.Transform(t * new Mat3().MakeScale(2, 2));
        Assert.Equal((10f, 12f, 12f, 14f), (q.vecLB.x, q.vecLB.y, q.vecRT.x, q.vecRT.y));

        // A 10x10 square turned 45 degrees: a diamond reaching 7.07 along each axis.
        var stack = new F3ClipperStack();
        var clip = new F3Quad2D { vecLT = new Vec2(-5, 5), vecRT = new Vec2(5, 5), vecLB = new Vec2(-5, -5), vecRB = new Vec2(5, -5) };
        // Turned 45 degrees, each corner of the square lies 5 times the square root of 2, about
        // 7.07, from the centre along an axis. A point is inside when |x| + |y| is at most 7.07.
        stack.PushClipper(clip, new Mat3().MakeRotate(Mathf.PI / 4));
        F3Clipper2D clipper = stack.GetClipper();
        Vec2[] Quad(float x0, float y0, float x1, float y1) => new[] { new Vec2(x0, y0), new Vec2(x1, y0), new Vec2(x0, y1), new Vec2(x1, y1) };
        // From these asserts, TestClipPoint4 gives 0 for a quad fully inside, 1 for one fully
        // outside, and 3 for one that crosses an edge.
        Assert.Equal(0, clipper.TestClipPoint4(Quad(-1, -1, 1, 1)));
        Assert.Equal(1, clipper.TestClipPoint4(Quad(20, 20, 22, 22)));
        // The quad from (5,5) to (6,6) touches the corner of the unturned square, but |x| + |y| is
        // 10 there, well past 7.07, so the whole quad is outside.
        Assert.Equal(1, clipper.TestClipPoint4(Quad(5, 5, 6, 6)));
        // Swapping the axes mirrors with zero diagonal terms; the clip lines still face inward.
        var swapped = new F3ClipperStack();
        swapped.PushClipper(clip, new Mat3(0, 1, 0, 1, 0, 0, 0, 0, 1));
        Assert.Equal(0, swapped.GetClipper().TestClipPoint4(Quad(-1, -1, 1, 1)));

        // The strip runs from x = 0 to 10 and from y = -1 to 1, so it passes the diamond's right
        // tip at 7.07 and must be cut.
        Vec2[] crossing = Quad(0, -1, 10, 1);
        Assert.Equal(3, clipper.TestClipPoint4(crossing));
        var tri = new F3List<Vec2>();
        var tex = new F3List<Vec2>();
        // The return value is the triangle count. tri receives three positions per triangle, and
        // tex receives the matching texture coordinates, interpolated from the unit quad given for
        // the strip's corners.
        int count = clipper.ClipStripPoint4(crossing, Quad(0, 0, 1, 1), tri, tex);
        Assert.True(count >= 2);
        Assert.Equal(count * 3, tri.size);
        float area = 0;
        for (int k = 0; k < tri.size; k++)
        {
            // Every clipped vertex must lie inside the diamond, with a small tolerance for float
            // error.
            Assert.True(Math.Abs(tri[k].x) + Math.Abs(tri[k].y) <= 7.0711f + 1e-3f);
            // The strip maps to texture space as u = x / 10 and v = (y + 1) / 2, so every clipped
            // vertex must keep that mapping.
            Assert.Equal(tri[k].x / 10, tex[k].x, 3);
            Assert.Equal((tri[k].y + 1) / 2, tex[k].y, 3);
        }
        // Each triangle adds half the absolute cross product of its two edge vectors. Worked: 2
        // times 7.07 is 14.14, and each cut corner is a right triangle with legs of 1 and area
        // 0.5, which leaves 13.14.
        for (int k = 0; k < tri.size; k += 3)
            area += Math.Abs((tri[k + 1].x - tri[k].x) * (tri[k + 2].y - tri[k].y) - (tri[k + 2].x - tri[k].x) * (tri[k + 1].y - tri[k].y)) / 2;
        // The part of the 10x2 strip inside the diamond: x from 0 to 7.07 less the two cut corners.
        Assert.Equal(2 * 7.0711f - 1f, area, 2);
        // Popping the only clipper empties the stack, so GetClipper then gives null.
        stack.PopClipper();
        Assert.Null(stack.GetClipper());
    }
}
