/*
 * Copies between streams, turns a string into a readable stream, and builds a path under the local
 * application-data folder.
 */
using System.IO;
using System;
using App.Text;

namespace ZenvoNia.Utils
{
    public static class IOUtils
    {
        /// <summary>
        /// Reads 4096-byte chunks until Read returns 0 and writes each chunk to target, returning
        /// the total byte count; neither stream is closed or rewound.
        /// </summary>
        public static long CopyStream(Stream source, Stream target)
        {
            const int bufSize = 0x1000;
            byte[] buf = new byte[bufSize];

            long totalBytes = 0;
            int bytesRead;

            while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
            {
                target.Write(buf, 0, bytesRead);
                totalBytes = totalBytes + bytesRead;
            }

            return totalBytes;
        }

        public static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            // The writer is flushed but not disposed, because disposing it would also close the
            // returned stream.
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinds so the caller reads the text from the first byte.
            stream.Position = 0;
            return stream;
        }

        public static string GetLocalAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + StringDecoder.DecodedString1207();
        }
    }

}
