using System.IO;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// The files of an item kept in one folder on disk.
    /// </summary>
    public class FileBasedFileContainer : FileContainer
    {
        public FileBasedFileContainer(string directory)
        {
            Directory = directory;
        }

        public string Directory { get; private set; }

        public override Stream OpenRead(string fileName)
        {
            return File.OpenRead(Path.Combine(Directory, fileName));
        }
    }
}
