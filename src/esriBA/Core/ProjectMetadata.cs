using System.IO;
using System.Xml.Serialization;

namespace esriBA.Core
{
    /// <summary>
    /// The metadata file (metadata.xml) of a project folder. Read and written through
    /// dalraRa.Common.ProjectMetadataSerialization with the pre-generated serializer.
    /// </summary>
    [XmlRoot("ProjectMetadata")]
    public class ProjectMetadata
    {
        private const string MetadataFileName = "metadata.xml";

        /// <summary>What the project works on.</summary>
        public class ProjectInfo
        {
            /// <summary>Dataset of a project whose file names none; set before reading a file.</summary>
            public static string DefaultDatasetName;

            public ProjectInfo()
            {
                DatasetName = DefaultDatasetName;
            }

            [XmlAttribute("dataset")]
            public string DatasetName { get; set; }
        }

        [XmlElement("ProjectInfo")]
        public ProjectInfo Info { get; set; } = new ProjectInfo();

        [XmlElement("CreationTime")]
        public string CreationTime { get; set; } = "";

        [XmlElement("LastModificationTime")]
        public string LastModificationTime { get; set; } = "";

        /// <summary>Folder the metadata was read from or written to.</summary>
        [XmlIgnore]
        public string FolderPath { get; set; }

        /// <summary>
        /// Stamps the save time (and the creation time on the first save) and writes metadata.xml
        /// into the folder with the given serializer.
        /// </summary>
        public void Serialize(XmlSerializer serializer, string folderPath, string currentTime)
        {
            LastModificationTime = currentTime;
            if (string.IsNullOrEmpty(CreationTime))
                CreationTime = currentTime;

            Directory.CreateDirectory(folderPath);
            using (TextWriter writer = new StreamWriter(Path.Combine(folderPath, MetadataFileName)))
            {
                serializer.Serialize(writer, this);
            }
            FolderPath = folderPath;
        }
    }
}
