using System;
using System.Xml.Serialization;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{

    /// <summary>Used by ProjectMetadata.cs.</summary>
    public class ProjectMetadataSerializer
    {
    }
}
