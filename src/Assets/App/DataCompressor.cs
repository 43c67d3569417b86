/*
 * Compresses save data to the GZip format and restores it, each in one call on whole byte arrays
 * held in memory.
 */
using System.IO;
using System.IO.Compression;

namespace App
{
    // GZip compression of save data.
    internal static class DataCompressor
    {
        internal static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                // The GZip stream is disposed first, so its last block and footer are in output
                // before the copy.
                return output.ToArray();
            }
        }

        internal static byte[] Decompress(byte[] data)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                // Input that is not GZip data makes the stream throw.
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
