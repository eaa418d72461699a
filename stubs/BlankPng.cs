// Stand-in helper: makes the blank PNG placeholders that the stand-ins hand out for missing art
// (the image server's pictures, the plugin's QR code). Not part of any outside SDK.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Stubs
{
    public static class BlankPng
    {
        /// <summary>A white, opaque PNG of the given size.</summary>
        public static byte[] Make(int width, int height)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width * 3; x++) raw.WriteByte(255);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8; // bit depth
            header[9] = 2; // RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(head, 4, data));
            s.Write(crc);
        }

        static uint Crc(byte[] head, int from, byte[] data)
        {
            uint c = 0xFFFFFFFF;
            for (int i = from; i < head.Length + data.Length; i++)
            {
                c ^= i < head.Length ? head[i] : data[i - head.Length];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
