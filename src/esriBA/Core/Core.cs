using System;
using System.Xml.Serialization;

namespace esriBA.Core
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public enum esriBAExtType
    {
    }
}
