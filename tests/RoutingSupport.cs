/*
 * Helpers for routing tests. RegisteredComponent writes a per-user COM class registration for a
 * .NET type into a component category and deletes it on Dispose. RoutingData builds points,
 * multipoints and a point feature layer with a POP weight, and reads field values back from a
 * feature class. Points and Layer both place their points at y = 0 through Point, so all geometry
 * gets a spatial reference from the same WKID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Microsoft.Win32;

namespace dalraRa.Common.Tests
{
    /// <summary>
    /// A class registered for the user as .NET component registration does it (InprocServer32
    /// Class and Assembly) in a component category; the registration is removed on dispose.
    /// </summary>
    sealed class RegisteredComponent : IDisposable
    {
        readonly string m_key;

        public RegisteredComponent(Type type, string categoryId)
        {
            // The key sits under HKCU Software\Classes\CLSID, named by the type's GUID in braces.
            // Dispose deletes this whole tree, including the InprocServer32 and category sub-keys.
            m_key = @"Software\Classes\CLSID\{" + type.GUID + "}";
            using (RegistryKey server = Registry.CurrentUser.CreateSubKey(m_key + @"\InprocServer32"))
            {
                server.SetValue("Class", type.FullName);
                server.SetValue("Assembly", type.Assembly.FullName);
            }
            // The category key is created empty and closed at once, because only its presence
            // matters.
            Registry.CurrentUser.CreateSubKey(m_key + @"\Implemented Categories\" + categoryId).Close();
        }

        public void Dispose()
        {
            // Passing false means no exception is thrown if the key is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(m_key, false);
        }
    }

    static class RoutingData
    {
        public const int WebMercator = 3857;

        public static IPoint Point(double x, double y, int wkid = WebMercator)
        {
            // Each call builds a new spatial reference from the WKID, which defaults to 3857.
            return new PointClass { X = x, Y = y, SpatialReference = new SpatialReferenceEnvironmentClass().CreateSpatialReference(wkid) };
        }

        public static IPointCollection Points(params double[] xs)
        {
            IPointCollection points = new MultipointClass { SpatialReference = Point(0, 0).SpatialReference };
            // Passing Type.Missing for both the before and after arguments appends each point at
            // the end.
            object missing = Type.Missing;
            foreach (double x in xs)
                points.AddPoint(Point(x, 0), ref missing, ref missing);
            return points;
        }

        /// <summary>A layer of points on the x axis (Web Mercator metres), each with a POP weight of 1.</summary>
        public static IFeatureLayer Layer(params double[] xs)
        {
            var fields = new FieldsClass();
            fields.AddField(new FieldClass { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID });
            fields.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry, GeometryDef = new GeometryDefClass { GeometryType_2 = esriGeometryType.esriGeometryPoint } });
            fields.AddField(new FieldClass { Name = "POP", Type = esriFieldType.esriFieldTypeDouble });
            IFeatureClass fc = MappingData.NewWorkspace().CreateFeatureClass("points", fields, new UIDClass(), null, esriFeatureType.esriFTSimple, "Shape", "");
            foreach (double x in xs)
            {
                IFeature feature = fc.CreateFeature();
                feature.Shape = Point(x, 0);
                // Index 2 is the POP field, which was added third above.
                feature.set_Value(2, 1.0);
                feature.Store();
            }
            return new FeatureLayerClass { FeatureClass = fc };
        }

        /// <summary>The values of the fields of every row, in object ID order.</summary>
        public static List<object[]> Rows(IFeatureClass fc, params string[] fields)
        {
            var rows = new List<object[]>();
            IFeatureCursor cursor = fc.Search(null, false);
            for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
                rows.Add(fields.Select(name => f.get_Value(fc.FindField(name))).ToArray());
            return rows;
        }
    }
}
