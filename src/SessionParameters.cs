using System.Xml.Serialization;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common
{
    /// <summary>
    /// Base of the metadata files (reports, templates, studies, territories, Huff models): when
    /// they were created and last saved, a comment, and the parameters of the current session.
    /// </summary>
    public class SessionParameters
    {
        private string m_creationTime = "";
        private string m_lastModificationTime = "";
        private string m_comments = "";
        private readonly IPropertySet m_parameters = (IPropertySet)new PropertySetClass();

        /// <summary>Set on the first save; empty until then.</summary>
        [XmlElement("CreationTime")]
        public string CreationTime
        {
            get { return m_creationTime; }
            set { m_creationTime = value ?? ""; }
        }

        [XmlElement("LastModificationTime")]
        public string LastModificationTime
        {
            get { return m_lastModificationTime; }
            set { m_lastModificationTime = value ?? ""; }
        }

        [XmlElement("Comments")]
        public string Comments
        {
            get { return m_comments; }
            set { m_comments = value ?? ""; }
        }

        /// <summary>Parameters of this session; they are not written with the metadata.</summary>
        [XmlIgnore]
        public IPropertySet Parameters
        {
            get { return m_parameters; }
        }
    }
}
