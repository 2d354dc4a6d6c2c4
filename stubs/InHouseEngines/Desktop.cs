// Stand-ins for parts of sibling libraries that live in the host's desktop: territory-design
// layer info, the host search's indexing configuration, and the JSON record-set converter,
// which can't be had here.
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using Interop.TerritoryDesign;

namespace BABusinessObjectsLib
{
    /// <summary>
    /// Territory design is not installed here, so no layer is a territory layer.
    /// </summary>
    public class BATDLayerInfoClass : IBATDLayerInfo
    {
        public ILayer Layer { get; set; }

        public bool IsTerritoryLayer
        {
            get { return false; }
        }

        public string Datasource
        {
            get { return null; }
        }

        public ITDLayer TerritoryExtension
        {
            get { return null; }
        }

        public void Save()
        {
            throw new InvalidOperationException("The layer is not a territory layer.");
        }
    }

    /// <summary>
    /// The folders the host's search indexes; there is no host search here, so the list starts
    /// empty and is kept for the session only.
    /// </summary>
    public class IndexingConfigurationClass : IIndexingConfiguration2
    {
        public IList<string> Paths { get; } = new List<string>();

        public void LoadConfigFile()
        {
        }

        public void ResetConfigFile()
        {
        }
    }
}

namespace BAOLib.Network
{
    /// <summary>
    /// Parses JSON text and keeps the parsed value.
    /// </summary>
    public class JSONObjectClass : IJSONObject
    {
        public object Value { get; private set; }

        public void ParseString(string json)
        {
            Value = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.DeserializeObject(json);
        }
    }

    /// <summary>
    /// Building a record set is the host geodatabase's work; this refuses, and callers go on
    /// without the table.
    /// </summary>
    public class JSONConverterGdbClass : IJSONConverterGdb
    {
        public void ToRecordSet(IJSONObject json, object spatialReference, object fieldMap, out IRecordSet recordSet, out IPropertySet statistics)
        {
            throw new NotSupportedException("Record sets are built by the host geodatabase.");
        }
    }
}
