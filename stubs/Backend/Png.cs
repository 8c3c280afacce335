// Stand-in for the game's servers (ads backend, leaderboard server, Facebook's picture host): blank PNG pictures.
using System.IO;
using System.IO.Compression;

namespace Backend
{
    public static class Png
    {
        // A fully transparent width x height 8-bit RGBA image.
        public static byte[] Blank(int width, int height)
        {
            MemoryStream data = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + 4 * width]; // filter byte 0, then zero pixels
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            byte[] header = new byte[13];
            WriteUInt32(header, 0, (uint)width);
            WriteUInt32(header, 4, (uint)height);
            header[8] = 8; // bit depth
            header[9] = 6; // color type RGBA
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", data.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream output, string type, byte[] body)
        {
            byte[] chunk = new byte[12 + body.Length];
            WriteUInt32(chunk, 0, (uint)body.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            body.CopyTo(chunk, 8);
            WriteUInt32(chunk, 8 + body.Length, Crc32(chunk, 4, 4 + body.Length));
            output.Write(chunk, 0, chunk.Length);
        }

        private static uint Crc32(byte[] bytes, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }

        private static void WriteUInt32(byte[] bytes, int offset, uint value)
        {
            bytes[offset] = (byte)(value >> 24);
            bytes[offset + 1] = (byte)(value >> 16);
            bytes[offset + 2] = (byte)(value >> 8);
            bytes[offset + 3] = (byte)value;
        }
    }
}
