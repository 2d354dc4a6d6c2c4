using System;

namespace ESRI.ArcGIS.esriBA.BACommon.BAAlgorithms
{

    /// <summary>Used by MetadataValues.cs.</summary>
    public enum esriXmlSetPropertyAction
    {
        esriXSPAAddOrReplace,
        esriXSPAReplaceIfExists,
    }
    /// <summary>Used by MetadataValues.cs.</summary>
    public interface IXmlPropertySet2
    {
        void GetAttribute(string name, string name2, out object value);
        string GetXml(string name);
        void SetAttribute(string name, string name2, string name3, esriXmlSetPropertyAction esriXmlSetPropertyAction);
    }
}
