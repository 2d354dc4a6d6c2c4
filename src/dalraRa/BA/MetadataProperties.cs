using System;
using dalraRa.BAInterfaces;

namespace dalraRa.BA
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public class MetadataProperties
    {
        public string GetPropertyValueByName(string name) { throw new NotImplementedException(); }
    }
}
