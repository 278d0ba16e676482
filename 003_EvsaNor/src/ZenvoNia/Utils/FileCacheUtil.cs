using System;
using System.IO;

namespace ZenvoNia.Utils
{
    /// <summary>
    /// Keeps copies of the service's answers: the cache lasts across sessions (the product's
    /// application-data folder), the temp copies only for the running session (the temp folder).
    /// Loading a copy that does not exist throws, and callers fall back on the service.
    /// </summary>
    public static class FileCacheUtil
    {
        private static readonly string CacheFolder = Path.Combine(IOUtils.GetLocalAppDataFolder(), "Cache");
        private static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "EvsaNor");

        public static void SaveToCache(string name, Stream stream)
        {
            Save(CacheFolder, name, stream);
        }

        public static Stream LoadFromCache(string name)
        {
            return Load(CacheFolder, name);
        }

        public static void SaveToTemp(string name, Stream stream)
        {
            Save(TempFolder, name, stream);
        }

        public static Stream LoadFromTemp(string name)
        {
            return Load(TempFolder, name);
        }

        private static void Save(string folder, string name, Stream stream)
        {
            Directory.CreateDirectory(folder);
            using (FileStream file = File.Create(Path.Combine(folder, name)))
            {
                IOUtils.CopyStream(stream, file);
            }
        }

        private static Stream Load(string folder, string name)
        {
            return new MemoryStream(File.ReadAllBytes(Path.Combine(folder, name)));
        }
    }
}
