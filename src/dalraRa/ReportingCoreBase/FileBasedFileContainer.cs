using System;

namespace dalraRa.ReportingCoreBase
{

    /// <summary>Used by DataAccess/FolderItem.cs, ReportTemplateMetadata.cs.</summary>
    public class FileBasedFileContainer
    {
        public FileBasedFileContainer(string name) { }
        public string Directory { get; set; }
        public dynamic OpenRead(string name) { throw new NotImplementedException(); }
    }
}
