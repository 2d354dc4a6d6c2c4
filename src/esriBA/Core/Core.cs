using System;
using System.Xml.Serialization;

namespace esriBA.Core
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public enum esriBAExtType
    {
    }
    /// <summary>Used by ProjectMetadata.cs.</summary>
    public class ProjectMetadata
    {
        public string FolderPath { get; set; }
        public static dynamic ProjectInfo { get; set; }
        public void Serialize(XmlSerializer xmlSerializer, string name, object value) { throw new NotImplementedException(); }
    }
}
