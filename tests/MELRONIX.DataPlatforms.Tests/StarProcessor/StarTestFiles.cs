using System.IO.Compression;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace MELRONIX.DataPlatforms.Tests.StarProcessor;

/// <summary>
/// Writes a small CFG and its PGV in the layout the 013 serialisers read. The CFG holds one
/// measured parameter (vCarSpeed, rational conversion CONV_SPEED: eng = raw * 0.5 - 10) in its
/// parameter details and one virtual parameter (vDoubleSpeed = vCarSpeed * 2) in its virtual
/// parameter section; the PGV holds the same measured parameter and conversion, and one event, in its body.
/// </summary>
public static class StarTestFiles
{
    public const uint ConfigId = 0x0A0B0C0D;
    public const ushort ProgramId = 0x1234;
    public const ushort AppId = 0x0042;
    /// <summary>
    /// 0x1234 &lt;&lt; 16 | 1 = 0x12340001.
    /// </summary>
    public const uint ProgramVersionId = (uint)ProgramId << 16 | 1;
    public const string AppName = "ENGINE";
    public const string MeasuredParameter = "vCarSpeed";
    public const string VirtualParameter = "vDoubleSpeed";
    public const string VirtualExpression = "vCarSpeed*2";
    public const string ConversionName = "CONV_SPEED";
    /// <summary>The PGV's one event (high priority, default conversions) and the RDA owner in its header.</summary>
    public const ushort EventId = 0x21;
    public const string EventName = "PitIn";
    public const ushort OwnerId = 7;
    public const string Units = "km/h";
    /// <summary>Where the measured parameter sits in the ECU (its KpTagSm data blob).</summary>
    public const ushort MeasuredAddress = 0x0042;
    public const byte ControllerId = 3;
    /// <summary>Rational coefficients a..f; with a = d = e = 0 and b = 1, eng = raw * f - c.</summary>
    public static readonly double[] Coefficients = [0, 1, 10, 0, 0, 0.5];
    /// <summary>The placeholder key of encryption id 0 in PgvDecompressorService, used as the test's own key.</summary>
    public const string EncryptionKey = "<encryption-key-0>";

    /// <summary>
    /// Lower-case hex of the ids: "0a0b0c0d.cfg" and "1234.pgv".
    /// </summary>
    public static string CfgFileName => $"{ConfigId:x8}.cfg";
    public static string PgvFileName => $"{ProgramId:x4}.pgv";

    /// <summary>Writes the CFG and the PGV (plain gzip, or behind the crypto header) into the folder; returns their paths.</summary>
    public static (string CfgPath, string PgvPath) Write(string folder, bool encryptPgv = false)
    {
        Directory.CreateDirectory(folder);
        var cfgPath = Path.Combine(folder, CfgFileName);
        var pgvPath = Path.Combine(folder, PgvFileName);
        File.WriteAllBytes(cfgPath, CfgBytes());
        File.WriteAllBytes(pgvPath, encryptPgv ? EncryptedPgvBytes() : PgvBytes());
        return (cfgPath, pgvPath);
    }

    public static byte[] CfgBytes()
    {
        var channel = Bytes(w => { w.U16(1); w.U16(0); w.U16(8); w.U16(0); w.U16(0); w.U16(0); w.U16(0); w.U16(0); w.U16(1); w.Raw(Encoding.ASCII.GetBytes("Chan1\0\0\0")); });
        var dataLab = Bytes(w => { w.U16(1); w.U16(0); w.U16(0); w.U16(0); w.U16(0); w.U16(0); w.U16(AppId); w.U16(0); w.U16(0); });
        // The details and virtual archives are zlib-wrapped by Elcb.
        var details = Elcb(Bytes(w =>
        {
            w.Raw(Encoding.ASCII.GetBytes("PaRaM")); w.U16(10); w.Byte(0); w.U32(10000); w.F64(1e-6); w.Byte(1);
            w.U16(3); w.U16(1); w.U16(0); w.U16(0x8001);
            EcuParam(w);
            RationalConv(w);
            w.U16(2); w.U16(1); w.U16(AppId); w.CStr("COMMS1");
            w.U16(0);
            w.NewClass(1, "CTAppSet"); w.NewClass(2, "CTAppSet"); AppSet(w);
            w.U16(0);
        }));
        var virtuals = Elcb(Bytes(w =>
        {
            w.Byte(1); w.U16(1);
            w.NewClass(1, "CTVirtualParam"); w.NewClass(1, "CTVirtualParam");
            w.U32(280); w.U32(276); IdObject(w, VirtualParameter, 0);
            // 4 | 16 | 128 = 148.
            w.U32(2); w.Sized(o => { o.U32(4 | 16 | 128); o.Sized(p => { p.CStr(VirtualParameter); p.Byte(6); IdObject(p, ConversionName, 0); }); });
            w.NewClass(1, "CTValueFunc"); w.U16(2); w.CStr(VirtualExpression); w.CStr(Units);
            w.U16(1); RationalConv(w);
            w.U16(0);
        }));
        var rest = Bytes(w =>
        {
            Section(w, 3, 1, channel);
            Section(w, 4, 0x10, dataLab);
            Section(w, 7, 1, details);
            Section(w, 21, 1, virtuals);
            w.U16(0); w.U16(0); w.U16(0); w.U16(0); w.U16(0);
        });
        // Five header words plus eight fields, 2 bytes each: 10 + 16 = 26.
        const int globalLength = 26;
        // The whole file size, stored as high and low 16-bit words in the fields below.
        var size = globalLength + rest.Length;
        ushort configChecksum = 0;
        // Sums the little-endian 16-bit words of "rest"; a trailing odd byte is left out. Negating
        // makes those words plus the checksum add up to zero modulo 65536.
        for (var i = 0; i + 1 < rest.Length; i += 2) configChecksum += BitConverter.ToUInt16(rest, i);
        configChecksum = (ushort)-configChecksum;
        // The cast of a constant that overflows 16 bits needs unchecked to compile; it keeps the
        // low word 0x0C0D.
        ushort[] fields = [0x4757, (ushort)(size >> 16), (ushort)size, 0, configChecksum, (ushort)(ConfigId >> 16), unchecked((ushort)ConfigId), 1];
        // globalLength + 1 is the sum of the nonzero header words written below (0, 26, 1, 0).
        // With the fields added and the sum negated, header, fields and checksum add up to zero
        // modulo 65536.
        ushort sectionChecksum = (ushort)(globalLength + 1);
        foreach (var field in fields) sectionChecksum += field;
        return Bytes(w =>
        {
            w.U16(0); w.U16(globalLength); w.U16(1); w.U16(0); w.U16((ushort)-sectionChecksum);
            foreach (var field in fields) w.U16(field);
            w.Raw(rest);
        });
    }

    public static byte[] PgvBytes()
    {
        var document = Bytes(w =>
        {
            w.NewClass(12, "CTEmbeddedProgram"); w.U32(3); w.U32(1); w.CStr("tests"); w.U32(0); w.F64(45000); w.CStr("test pgv"); w.CStr("");
            w.NewClass(2, "CTAppSet"); AppSet(w); w.U16(OwnerId);
            w.CStr("ECU1");
            w.NewClass(1, "CTBinaryBuffer"); w.U16(0);
            w.CStr(PgvFileName);
            // Eleven empty strings.
            w.NewClass(4, "CTSourceDescription"); for (var i = 0; i < 11; i++) w.CStr("");
            // Must equal the number of body sections that follow: six, four empty ones, then the
            // row data, making 11.
            w.U32(11);
            BodySection(w, b => b.U32(1));
            BodySection(w, b => b.U32(7));
            BodySection(w, b => { b.NewClass(1, "CTControllerList"); b.U16(0); b.U16(0); b.U32(0); b.U16(0); });
            BodySection(w, b => b.NewClass(1, "CTBinaryBuffer"));
            BodySection(w, b => { b.NewClass(1, "CTBinaryBuffer"); b.U16(0); b.NewClass(1, "CTBinaryBuffer"); });
            BodySection(w, b =>
            {
                // Four nested sections follow, matching this count.
                b.NewClass(6, "CTEcuParameterDescriptions"); b.U32(4);
                BodySection(b, s =>
                {
                    s.U16(256); s.CStr("test params"); s.U32(0); s.U32(0); s.U32(0);
                    s.U16(1); s.CStr(ConversionName); RationalConv(s);
                    s.U16(1); s.CStr(MeasuredParameter); EcuParam(s);
                    s.U16(0); s.U32(0);
                });
                BodySection(b, s => { for (var i = 0; i < 8; i++) s.U16(0); });
                BodySection(b, s => s.U16(0));
                BodySection(b, s =>
                {
                    s.NewClass(1, "CTEventDescription"); s.U16(1);
                    s.CStr(EventName); s.NewClass(1, "CTEcuEvent"); s.NewClass(4, "CTEcuEvent"); IdObject(s, $"{EventId:X}", (uint)AppId << 16);
                    s.CStr(EventName); s.U32(0); s.F64(45000); s.U32(0); s.CStr(""); IdObject(s, "", 0); IdObject(s, "", 0); IdObject(s, "", 0);
                    s.U32(1); s.U16(0);
                });
            });
            for (var i = 7; i <= 10; i++) BodySection(w, _ => { });
            // Row data: one little-endian row of 0x100 bytes from address 0 on the controller.
            BodySection(w, b => { b.U16(1); b.U32(0); b.U32(ControllerId); b.U32(1); b.U32(0); b.U32(0x100); b.U32(0); });
        });
        using var output = new MemoryStream();
        // The gzip stream is disposed before ToArray so its trailer is written; leaveOpen keeps
        // the output stream usable.
        using (var gzip = new GZipStream(output, CompressionLevel.Optimal, leaveOpen: true)) gzip.Write(document);
        return output.ToArray();
    }

    /// <summary>The gzip PGV behind the 12-byte crypto header, its whole 8-byte blocks Blowfish-encrypted with key id 0.</summary>
    public static byte[] EncryptedPgvBytes()
    {
        var gzip = PgvBytes();
        var engine = new BlowfishEngine();
        engine.Init(true, new KeyParameter(Encoding.ASCII.GetBytes(EncryptionKey)));
        var encrypted = (byte[])gzip.Clone();
        // Each 8-byte block is encrypted on its own. A final partial block stays as plain bytes,
        // because "encrypted" starts as a copy of the input.
        for (var offset = 0; offset + 8 <= encrypted.Length; offset += 8) engine.ProcessBlock(gzip, offset, encrypted, offset);
        // Four fixed bytes, a zero U32 and the plain gzip length make the 12-byte header.
        return Bytes(w => { w.Raw([0xCA, 0xEE, 0xEC, 0]); w.U32(0); w.U32((uint)gzip.Length); w.Raw(encrypted); });
    }

    private static void AppSet(Writer w) => w.Sized(o =>
    {
        o.U16(1); o.NewClass(1, "CTProgramVersionID"); o.NewClass(1, "CTProgramVersionID"); o.U32(ProgramVersionId);
        o.U16(1); o.U16(AppId);
        o.U16(1); o.CStr(AppName);
        o.U16(1); o.NewClass(1, "CTCodeIdMap"); o.NewClass(1, "CTCodeIdMap"); o.U16(0);
    }, flags: 3);

    private static void EcuParam(Writer w)
    {
        w.NewClass(1, "CTEcuParam");
        w.NewClass(3, "CTEcuParam"); w.U32(280); w.U32(276); IdObject(w, MeasuredParameter, (uint)AppId << 16);
        w.U32(2 | 32); w.Sized(o => { o.U32(4 | 16 | 128); o.Sized(p => { p.CStr(MeasuredParameter); p.Byte(2); IdObject(p, ConversionName, (uint)AppId << 16); }); });
        w.U16(1); w.NewClass(1, "CTIfDataBlobKpTagSm"); w.U32(256); w.NewClass(259, "CTIfDataBlobKpTagSm");
        w.Sized(o => { o.U16(MeasuredAddress); o.U16(0); o.Byte(ControllerId); o.U32(0); }, flags: 6);
    }

    private static void RationalConv(Writer w)
    {
        w.NewClass(1, "CTRationalConv"); w.NewClass(273, "CTRationalConv"); w.U32(273); w.U32(274);
        w.Sized(o => { IdObject(o, ConversionName, (uint)AppId << 16); o.CStr("speed"); o.CStr("%5.1f"); o.CStr(Units); o.CStr(""); }, flags: 3);
        w.Sized(o => { foreach (var c in Coefficients) o.F64(c); });
    }

    private static void IdObject(Writer w, string identifier, uint location)
    {
        // The identifier is length-prefixed ASCII. For PGV items the location is AppId << 16 =
        // 0x00420000; 0 is used elsewhere.
        w.U32(273); w.U32((uint)identifier.Length); w.Raw(Encoding.ASCII.GetBytes(identifier)); w.U32(0); w.U32(0); w.U32(location);
    }

    private static void Section(Writer w, ushort id, ushort version, byte[] content)
    {
        var length = content.Length + 8;
        // The length includes the 8-byte header of four U16s and is split into high and low words.
        w.U16((ushort)(length >> 16)); w.U16((ushort)length); w.U16(id); w.U16(version); w.Raw(content);
    }

    private static void BodySection(Writer w, Action<Writer> content)
    {
        var bytes = Bytes(content);
        // The length includes its own 4-byte prefix.
        w.U32((uint)bytes.Length + 4); w.Raw(bytes);
    }

    private static byte[] Elcb(byte[] archive)
    {
        using var compressed = new MemoryStream();
        using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true)) zlib.Write(archive);
        // Writes the 0xFFFF marker, then the compressed and uncompressed lengths. The zlib stream
        // has been disposed by this point, so the compressed length is final.
        return Bytes(w => { w.U16(0xFFFF); w.U32((uint)compressed.Length); w.U32((uint)archive.Length); w.Raw(compressed.ToArray()); });
    }

    private static byte[] Bytes(Action<Writer> write)
    {
        using var stream = new MemoryStream();
        write(new Writer(new BinaryWriter(stream)));
        return stream.ToArray();
    }

    private sealed class Writer(BinaryWriter writer)
    {
        public void Byte(byte value) => writer.Write(value);
        public void U16(ushort value) => writer.Write(value);
        /// <summary>
        /// Truncates to 16 bits; used for lengths and for values given as int.
        /// </summary>
        public void U16(int value) => writer.Write((ushort)value);
        public void U32(uint value) => writer.Write(value);
        public void F64(double value) => writer.Write(value);
        public void Raw(byte[] bytes) => writer.Write(bytes);
        /// <summary>
        /// The length is a single byte, so the text must stay under 256 ASCII characters.
        /// </summary>
        public void CStr(string text) { writer.Write((byte)text.Length); writer.Write(Encoding.ASCII.GetBytes(text)); }
        /// <summary>
        /// A 0xFFFF marker, then schema, name length and ASCII name.
        /// </summary>
        public void NewClass(ushort schema, string name) { U16(0xFFFF); U16(schema); U16(name.Length); Raw(Encoding.ASCII.GetBytes(name)); }

        /// <summary>Writes option flags (when given), then the options size and the options.</summary>
        public void Sized(Action<Writer> content, ushort? flags = null)
        {
            if (flags.HasValue) U16(flags.Value);
            var bytes = Bytes(content);
            // The size is written as a U16, so the content must stay under 65536 bytes.
            U16(bytes.Length); Raw(bytes);
        }
    }
}
