using System.IO;
using System.Xml.Serialization;

namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// Metadata of a segmentation item folder (metadata.xml in the folder): the segmentation
    /// system its data comes from.
    /// </summary>
    public abstract class SegmentationItemMetadata
    {
        public const string DEFAULT_METADATA_FILENAME = "metadata.xml";

        public string SegmentationSystem { get; set; }

        protected static T Load<T>(string folderPath) where T : SegmentationItemMetadata
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StreamReader(Path.Combine(folderPath, DEFAULT_METADATA_FILENAME)))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }

    /// <summary>
    /// Metadata of a segmentation profile folder.
    /// </summary>
    [XmlRoot("SegProfileMetadata")]
    public class SegProfileMetadataClass : SegmentationItemMetadata
    {
        public static SegProfileMetadataClass Deserialize(string folderPath)
        {
            return Load<SegProfileMetadataClass>(folderPath);
        }
    }

    /// <summary>
    /// Metadata of a target group folder.
    /// </summary>
    [XmlRoot("TargetGroupMetadata")]
    public class TargetGroupMetadataClass : SegmentationItemMetadata
    {
        public static TargetGroupMetadataClass Deserialize(string folderPath)
        {
            return Load<TargetGroupMetadataClass>(folderPath);
        }
    }
}
