using System.Xml.Serialization;
using esriBA.Core;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
    /// <summary>
    /// Pre-generated serializer of project metadata, in the form such generated serializers take:
    /// an XmlSerializer for ProjectMetadata.
    /// </summary>
    public sealed class ProjectMetadataSerializer : XmlSerializer
    {
        public ProjectMetadataSerializer()
            : base(typeof(ProjectMetadata))
        {
        }
    }
}
