using System.IO;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// The files that belong to one repository item, opened by name.
    /// </summary>
    public abstract class FileContainer
    {
        public abstract Stream OpenRead(string fileName);
    }
}
