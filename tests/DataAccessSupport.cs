using System;
using System.Collections.Generic;
using System.IO;
using BADatasetsManagerLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common.Tests
{
    /// <summary>A folder of its own under the temp folder, deleted on Dispose.</summary>
    sealed class TempDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "g2-" + Guid.NewGuid().ToString("N"));

        public TempDir() { Directory.CreateDirectory(Path); }

        public string this[string name] { get { return System.IO.Path.Combine(Path, name); } }

        public void Dispose() { Directory.Delete(Path, true); }
    }

    /// <summary>
    /// A dataset the dataset manager lists, with this folder registered as its data folder, made
    /// the current dataset; Dispose takes it all back.
    /// </summary>
    sealed class DatasetScope : IDisposable
    {
        public readonly TempDir Dir = new TempDir();
        public readonly DSDataset Dataset = new DSDataset { ID = "g2-" + Guid.NewGuid().ToString("N") };
        readonly string oldID = GlobalProperties.DatasetID;

        public DatasetScope()
        {
            DSManagerFactoryClass.Datasets.Add(Dataset);
            BARegistryUtilities.SetDatasetProperty(Dataset.ID, "DemographyDataDir1", Dir.Path);
            GlobalProperties.DatasetID = Dataset.ID;
            Reset();
        }

        public DSLayer AddLayer(string id, string workspaceType, string fileToFind)
        {
            var layer = new DSLayer { ID = id, LayerName = id + " layer", WorkspaceType = workspaceType, PathType = "" };
            layer.WorkspaceProperties.Add("FileToFind", fileToFind);
            Dataset.Layers.Add(layer);
            return layer;
        }

        public DSTask AddTask(string id, string type = "")
        {
            var task = new DSTask { ID = id, Type = type };
            Dataset.Tasks.Add(task);
            return task;
        }

        static void Reset()
        {
            DatasetUtilities.bDatasetNotAvailable = false;
            LicenseCheckerForRequiredLayers.ResultOfDefaultCheck = LicenseCheckerForRequiredLayers.CheckResult.NotChecked;
        }

        public void Dispose()
        {
            DSManagerFactoryClass.Datasets.Remove(Dataset);
            BARegistryUtilities.DeleteDatasetsSubKey(Dataset.ID);
            GlobalProperties.DatasetID = oldID;
            Reset();
            Dir.Dispose();
        }
    }

    static class Data
    {
        public static DSComplexProperty Complex(string name, params string[] namesAndValues)
        {
            var property = new DSComplexProperty { Name = name };
            for (int i = 0; i < namesAndValues.Length; i += 2)
                property.SimpleProperties.Add(namesAndValues[i], namesAndValues[i + 1]);
            return property;
        }

        public static DSArrayProperty Array(string name, params DSComplexProperty[] items)
        {
            var array = new DSArrayProperty { Name = name };
            array.AddRange(items);
            return array;
        }

        /// <summary>A shape field for points and the given double fields, after an OID field if asked.</summary>
        public static IFieldsEdit PointFields(bool withOID, params string[] doubleFields)
        {
            IFieldsEdit fields = new FieldsClass();
            if (withOID)
                fields.AddField(new FieldClass { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID });
            var shapeDef = new GeometryDefClass { GeometryType_2 = esriGeometryType.esriGeometryPoint };
            fields.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry, GeometryDef = shapeDef });
            foreach (string field in doubleFields)
                fields.AddField(new FieldClass { Name = field, Type = esriFieldType.esriFieldTypeDouble });
            return fields;
        }

        /// <summary>A point feature class with an OID field, a shape field and the given double fields.</summary>
        public static IFeatureClass PointClass(IWorkspace workspace, string name, params string[] doubleFields)
        {
            return ((IFeatureWorkspace)workspace).CreateFeatureClass(name, PointFields(true, doubleFields), null, null, esriFeatureType.esriFTSimple, "Shape", "");
        }

        /// <summary>A point class of the workspace with POP 10, 20 and 30 at x = 1, 2 and 3.</summary>
        public static IFeatureClass Points(IWorkspace workspace, string name)
        {
            IFeatureClass fc = PointClass(workspace, name, "POP");
            for (int i = 1; i <= 3; i++)
                Add(fc, i, i * 10);
            return fc;
        }

        /// <summary>Points "t" in a file geodatabase of the folder.</summary>
        public static IFeatureClass Points(TempDir dir)
        {
            return Points(new ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass().OpenFromFile(dir["a.gdb"], 0), "t");
        }

        /// <summary>Points "tracts" of a data-set (.bds) file in the folder with the summarization POP2 = POP * 2.</summary>
        public static IFeatureClass Tracts(TempDir dir)
        {
            IFeatureClass tracts = Points(new BDSLib.BDSWorkspaceFactoryClass().OpenFromFile(dir.Path, 0), "tracts");
            var bds = new BDSLib.BDSReader();
            bds.Summarizations.Add(new BDSLib.BDSSummarization { Name = "POP2", Alias = "Twice POP", UsedFields = "POP", SummarizationScript = "POP * 2" });
            bds.Save(dir["tracts.bds"]);
            return tracts;
        }

        /// <summary>Every row of the class as its values after the shape field, with the shape's X first.</summary>
        public static double[][] Rows(IFeatureClass fc)
        {
            var rows = new List<double[]>();
            IFeatureCursor cursor = fc.Search(null, false);
            int shape = fc.FindField(fc.ShapeFieldName);
            for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
            {
                var row = new List<double> { ((IPoint)f.Shape).X };
                for (int i = shape + 1; i < f.Fields.FieldCount; i++)
                    row.Add(Convert.ToDouble(f.get_Value(i)));
                rows.Add(row.ToArray());
            }
            return rows.ToArray();
        }

        /// <summary>Adds a feature at (x, 0) with the given values of the fields after the shape.</summary>
        public static void Add(IFeatureClass fc, double x, params object[] values)
        {
            IFeature feature = fc.CreateFeature();
            var point = new PointClass();
            point.PutCoords(x, 0);
            feature.Shape = point;
            for (int i = 0; i < values.Length; i++)
                feature.set_Value(fc.FindField(fc.ShapeFieldName) + 1 + i, values[i]);
            feature.Store();
        }
    }

    /// <summary>The host's part: the environments a tool runs in, by name.</summary>
    sealed class ToolEnvironments : Dictionary<string, IGPValue>, IGPEnvironmentManager
    {
        public IGPEnvironmentManager Parent { get { return null; } }
        public IArray GetEnvironments() { return new ArrayClass(); }
        public IArray GetLocalEnvironments() { return new ArrayClass(); }

        public IGPEnvironment FindEnvironment(string name)
        {
            IGPValue value;
            return TryGetValue(name, out value) ? new Environment { Name = name, Value = value } : null;
        }

        sealed class Environment : IGPEnvironment
        {
            public string Name { get; set; }
            public IGPValue Value { get; set; }
        }
    }

    sealed class GPEnvelope : IGPEnvelope
    {
        public IEnvelope Extent { get; set; }
        public string GetAsText() { return ""; }
        public IGPMessage SetAsText(string text) { return null; }
        public bool IsEmpty() { return Extent == null; }
    }
}
