/*
 * Small stream helpers plus the path of the per-user local app data folder.
 */
using System.IO;
using System.Runtime.InteropServices;
using System;
using Ionic.Zlib;

namespace ZenvoNia.Utils
{
    [ComVisible(true)]
    public static class IOUtils
    {
        private const int BufferSize = 4096;

        public static long CopyStream(Stream source, Stream target)
        {
            byte[] buf = new byte[BufferSize];
            long totalBytes = 0;
            int bytesRead = 0;
            // Reads in 4096-byte chunks until Read returns 0; a 10000-byte source takes writes of
            // 4096, 4096 and 1808 and returns 10000.
            while ((bytesRead = source.Read(buf, 0, BufferSize)) > 0)
            {
                target.Write(buf, 0, bytesRead);
                totalBytes += bytesRead;
            }

            return totalBytes;
        }

        public static Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is not disposed because that would close the stream returned to the
            // caller; its default encoding is UTF-8.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinding lets the caller read from the first byte.
            stream.Position = 0;
            return stream;
        }

        public static string GetLocalAppDataFolder()
        {
            // The trailing backslash lets callers append a file name directly.
            return System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\";
        }

    }
}
