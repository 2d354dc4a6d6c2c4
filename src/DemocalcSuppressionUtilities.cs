/*
 * Defines XML-serializable records of per-feature suppression counts, each holding a list of
 * per-field entries, and writes a sequence of them to a fixed-name file placed next to the data.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace dalraRa.Common
{
    public abstract class DemocalcSuppressionUtilities
    {
        #region serializing
        public class FieldSuppressionInfo
        {
            [XmlAttribute]
            public string SumName { get; set; }

            [XmlAttribute]
            public int SuppressedNumber { get; set; }
        }

        public class FeatureSuppressionInfo
        {
            /// <summary>
            /// The list starts empty rather than null, so callers can add field entries without a
            /// null check.
            /// </summary>
            public FeatureSuppressionInfo()
            {
                FieldsSuppressionInfo = new List<FieldSuppressionInfo>();
            }

            [XmlAttribute]
            public int TotalNumber { get; set; }
            [XmlAttribute]
            public int OID { get; set; }

            public List<FieldSuppressionInfo> FieldsSuppressionInfo { get; set; }
        }

        public static void SerializeToXML(IEnumerable<FeatureSuppressionInfo> info, string directory)
        {
            string extension = Path.GetExtension(directory).ToLower();
            // When the path names an existing .mdb file or an existing .gdb folder, its parent
            // folder is used instead; the extension is compared case-insensitively. For example,
            // data\site.gdb becomes data, and the output is written to data\SuppressionInfo.xml.
            if (extension == ".mdb" && File.Exists(directory) || extension == ".gdb" && Directory.Exists(directory))
                directory = Path.GetDirectoryName(directory);
            string path = Path.Combine(directory, "SuppressionInfo.xml");
            XMLUtilities.SerializeToFile(info, path);
        }
        #endregion
    }
}
