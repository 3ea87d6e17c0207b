/*
 * Bundles an open stream with the file name and content type that describe it.
 */
using System.IO;

namespace Melvovan.Models.Common
{
    public class FileStreamInfo
    {
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public Stream FileStream { get; set; }
    }
}
