// Stand-ins for parts of sibling libraries that live in the host's desktop: territory-design
// layer info, the host search's indexing configuration, and the JSON record-set converter
// (built here on the host stand-in's in-memory geodatabase), which can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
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
    /// Builds a record set from a parsed JSON record set (fields, geometry type, spatial reference,
    /// features) as a table of a new workspace of the host's in-memory geodatabase: a feature
    /// class when it names a geometry type. Rows get their object IDs in feature order. Point and
    /// polygon shapes are built; the host stand-in has no polyline class, so line features keep
    /// their attributes without a shape.
    /// </summary>
    public class JSONConverterGdbClass : IJSONConverterGdb
    {
        public void ToRecordSet(IJSONObject json, object spatialReference, object fieldMap, out IRecordSet recordSet, out IPropertySet statistics)
        {
            var set = (Dictionary<string, object>)((JSONObjectClass)json).Value;
            object geometryType, wkid = 0;
            set.TryGetValue("geometryType", out geometryType);
            if (set.ContainsKey("spatialReference") && set["spatialReference"] is Dictionary<string, object>)
                ((Dictionary<string, object>)set["spatialReference"]).TryGetValue("wkid", out wkid);
            ISpatialReference sr = new SpatialReferenceEnvironmentClass().CreateSpatialReference(Convert.ToInt32(wkid));

            var fields = new FieldsClass();
            foreach (Dictionary<string, object> field in (object[])(set.ContainsKey("fields") ? set["fields"] : new object[0]))
                fields.AddField(new FieldClass { Name = (string)field["name"], Type = (esriFieldType)Enum.Parse(typeof(esriFieldType), (string)field["type"]) });
            if (fields.FindField("OBJECTID") < 0 && !Enumerable.Range(0, fields.FieldCount).Any(i => fields.get_Field(i).Type == esriFieldType.esriFieldTypeOID))
                fields.AddField(new FieldClass { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID });
            bool spatial = !string.IsNullOrEmpty(geometryType as string);
            if (spatial)
                fields.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry, GeometryDef = new GeometryDefClass { GeometryType_2 = (esriGeometryType)Enum.Parse(typeof(esriGeometryType), (string)geometryType), SpatialReference = sr } });

            var workspace = (IFeatureWorkspace)((IName)new InMemoryWorkspaceFactoryClass().Create("", "recordset", null, 0)).Open();
            ITable table = spatial ? (ITable)workspace.CreateFeatureClass("records", fields, null, null, esriFeatureType.esriFTSimple, "Shape", "") : workspace.CreateTable("records", fields, null, null, "");
            ICursor insert = table.Insert(true);
            foreach (Dictionary<string, object> feature in (object[])(set.ContainsKey("features") ? set["features"] : new object[0]))
            {
                IRowBuffer row = table.CreateRowBuffer();
                object attributes, geometry;
                feature.TryGetValue("attributes", out attributes);
                foreach (var value in (attributes as Dictionary<string, object>) ?? new Dictionary<string, object>())
                {
                    int index = table.FindField(value.Key);
                    if (index >= 0 && table.Fields.get_Field(index).Type != esriFieldType.esriFieldTypeOID)
                        row.set_Value(index, value.Value);
                }
                if (spatial && feature.TryGetValue("geometry", out geometry) && geometry is Dictionary<string, object>)
                    ((IFeatureBuffer)row).Shape = Shape((Dictionary<string, object>)geometry, sr);
                insert.InsertRow(row);
            }
            recordSet = new RecordSet { Table = table };
            statistics = null;
        }

        private static IGeometry Shape(Dictionary<string, object> geometry, ISpatialReference sr)
        {
            if (geometry.ContainsKey("x"))
                return new PointClass { X = Convert.ToDouble(geometry["x"]), Y = Convert.ToDouble(geometry["y"]), SpatialReference = sr };
            if (!geometry.ContainsKey("rings"))
                return null;
            object missing = Type.Missing;
            IGeometryCollection polygon = new PolygonClass { SpatialReference = sr };
            foreach (object[] ring in (object[])geometry["rings"])
            {
                IPointCollection points = new RingClass();
                foreach (object[] xy in ring)
                    points.AddPoint(new PointClass { X = Convert.ToDouble(xy[0]), Y = Convert.ToDouble(xy[1]) }, ref missing, ref missing);
                polygon.AddGeometry((IGeometry)points, ref missing, ref missing);
            }
            return (IGeometry)polygon;
        }

        private sealed class RecordSet : IRecordSet
        {
            public ITable Table { get; set; }
        }
    }
}
