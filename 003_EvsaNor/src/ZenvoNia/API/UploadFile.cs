using System.IO;

namespace ZenvoNia.API
{
    /// <summary>
    /// One file of a multipart upload: the form field, the file name and its content.
    /// </summary>
    public class UploadFile
    {
        public UploadFile()
        {
            ContentType = "application/octet-stream";
        }

        public string Name { get; set; }

        public string Filename { get; set; }

        public string ContentType { get; set; }

        public Stream Stream { get; set; }
    }
}
