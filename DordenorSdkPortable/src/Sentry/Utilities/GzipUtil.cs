/*
 * Encodes a JSON string as UTF-8 and writes it gzip-compressed into the given stream, either
 * synchronously or asynchronously.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Sentry.Utilities
{
    internal class GzipUtil
    {
        public static void Write(string json, Stream stream)
        {
            var jsonBytes = Encoding.UTF8.GetBytes(json);
            // Disposing the GZipStream writes the gzip footer. Because leaveOpen is not set, it
            // also closes the target stream, so the caller cannot write to it afterwards.
            using (var gzip = new GZipStream(stream, CompressionMode.Compress))
            {
                gzip.Write(jsonBytes, 0, jsonBytes.Length);
            }
        }

        public static async Task WriteAsync(string json, Stream stream)
        {
            var jsonBytes = Encoding.UTF8.GetBytes(json);
            using (var gzip = new GZipStream(stream, CompressionMode.Compress))
            {
                await gzip.WriteAsync(jsonBytes, 0, jsonBytes.Length).ConfigureAwait(false);
            }
        }
    }
}
