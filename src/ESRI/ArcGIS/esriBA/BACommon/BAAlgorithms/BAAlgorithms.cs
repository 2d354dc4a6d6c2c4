namespace ESRI.ArcGIS.esriBA.BACommon.BAAlgorithms
{
    public enum esriXmlSetPropertyAction
    {
        esriXSPAAddOrReplace,
        esriXSPAReplaceIfExists,
    }

    /// <summary>
    /// Attributes of the elements of an XML metadata property set, by element path.
    /// </summary>
    public interface IXmlPropertySet2
    {
        void SetAttribute(string elementPath, string attributeName, string value, esriXmlSetPropertyAction action);

        /// <summary>
        /// Gives the attribute's values as an object array, one per matching element, or null.
        /// </summary>
        void GetAttribute(string elementPath, string attributeName, out object values);

        string GetXml(string elementPath);
    }
}
