using System.IO;
using System.Xml.Serialization;

namespace esriBA.Core
{
    /// <summary>
    /// The kinds of extra items a report carries.
    /// </summary>
    public enum esriBAExtType
    {
    }

    /// <summary>
    /// The metadata file of a project folder: the project's information and its times.
    /// </summary>
    [XmlRoot("ProjectMetadata")]
    public class ProjectMetadata
    {
        public const string DEFAULT_METADATA_FILENAME = "metadata.xml";

        /// <summary>
        /// The project's information.
        /// </summary>
        public class ProjectInfo
        {
            /// <summary>
            /// The dataset a project made or read now takes when its file names none.
            /// </summary>
            public static string DefaultDatasetName { get; set; }

            public string Name { get; set; }

            public string DatasetName { get; set; } = DefaultDatasetName;
        }

        public ProjectInfo Info { get; set; } = new ProjectInfo();

        public string CreationTime { get; set; } = "";

        public string LastModificationTime { get; set; } = "";

        [XmlIgnore]
        public string FolderPath { get; set; }

        /// <summary>
        /// Writes the metadata file into the folder, made if missing, with the modification time
        /// (and the creation time, on the first save) set to the given time.
        /// </summary>
        public void Serialize(XmlSerializer serializer, string folderPath, string currentTime)
        {
            LastModificationTime = currentTime;
            if (string.IsNullOrEmpty(CreationTime))
                CreationTime = currentTime;
            Directory.CreateDirectory(folderPath);
            using (TextWriter writer = new StreamWriter(Path.Combine(folderPath, DEFAULT_METADATA_FILENAME)))
            {
                serializer.Serialize(writer, this);
            }
            FolderPath = folderPath;
        }
    }
}
