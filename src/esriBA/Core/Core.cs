using System;
using System.Xml.Serialization;

namespace esriBA.Core
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public enum esriBAExtType
    {
        /// <summary>The type of a sub-item none was set on; written to the report metadata XML.</summary>
        esriBAExtTypeUnknown = 0,
    }
}
