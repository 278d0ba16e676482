// Part of the stand-in replacement of the add-in's remote collaboration service (not the real
// service): the definition documents it answers (services.xml, navigation.xml, update.xml). A file in the data
// folder wins over the one the server ships beside its exe, so later features add entries there.
using System.IO;

namespace GarlatorServer
{
    public class DefinitionsStore
    {
        private readonly string _dataFolder;
        private readonly string _shippedFolder;

        public DefinitionsStore(string dataFolder, string shippedFolder)
        {
            _dataFolder = dataFolder;
            _shippedFolder = shippedFolder;
        }

        /// <summary>
        /// The bytes of the named document, or null when neither folder has it.
        /// </summary>
        public byte[] Read(string fileName)
        {
            foreach (string folder in new[] { _dataFolder, _shippedFolder })
            {
                string path = Path.Combine(folder, fileName);
                if (File.Exists(path))
                {
                    return File.ReadAllBytes(path);
                }
            }
            return null;
        }
    }
}
