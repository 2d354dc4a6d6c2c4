/*
 * Serializes map geometries and their attributes into Esri-style JSON feature text, using a small
 * JsonWriter that tracks nesting to place commas and can URL-encode every content character.
 * BoundariesBuilder can open a RecordSet wrapper in its constructor. The Append overloads then
 * write features, each with its geometry projected to WGS 1984 and, for the attribute overloads,
 * attributes built by getAttributes. BuildJson closes the wrapper and returns the text, after
 * which BuildJson and the attribute-writing Append calls throw. Polygons pass through generalize,
 * which searches for a tolerance that brings the vertex count under a requested limit, and the oid
 * counter and settings object are shared across all calls on one builder.
 */
using System;
using System.Collections.Generic;
using esriBA.BADataAccessInterfaces.Enums;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using esriSystem = ESRI.ArcGIS.esriSystem;
using esriBA.BAShared;
using System.Text;
using esriBA.BABusinessObjects.ValueObjects;
using esriBA.BAShared.Resources;
using esriBA.BADataAccessInterfaces.ValueObjects.Reports.Mapping;
using esriBA.BADatasetsManager;
using System.Globalization;

namespace dalraRa.BAOClient
{
    public class BoundariesBuilder
    {

        /// <summary>
        /// Name/value pair for one output attribute; IsString decides whether writeFeature quotes
        /// the value.
        /// </summary>
        private struct FeatureAttribute
        {
            public FeatureAttribute(string name, object value)
            {
                // Assigning a default instance first lets the constructor set the auto-properties,
                // which a struct constructor may not touch before all of its fields are assigned.
                this = new FeatureAttribute();
                Name = name;
                Value = value;
                // Taken from the value's runtime type; instances built with an object initializer
                // keep IsString false, so their value is written unquoted.
                IsString = value is string;
            }

            public string Name { get; set; }
            public object Value { get; set; }
            public bool IsString { get; set; }
        }

        private const string oidFieldName = "OID";
        /// <summary>
        /// jsonFields is the settings object handed back by BuildJson, and Append clears its
        /// optional field names when the layer lacks those columns; json is the output buffer that
        /// writer fills.
        /// </summary>
        private BoundariesSettings jsonFields; StringBuilder json; JsonWriter writer;
        /// <summary>
        /// oid numbers features from 0 across the attribute-writing Append calls and caps the layer
        /// Append at BaoReports.FeatureLimit; sr is the WGS 1984 output coordinate system.
        /// </summary>
        int oid = 0; ISpatialReference sr;
        /// <summary>
        /// System that polygons with curves are generalized in; may be null, in which case
        /// generalize uses the polygon's own system.
        /// </summary>
        ISpatialReference mapSpatialReference;

        /// <summary>
        /// Set by BuildJson so the closing text is written only once.
        /// </summary>
        bool done = false;
        /// <summary>
        /// These flags make BuildJson drop the area id and store id names from the returned
        /// settings when a layer had no such column.
        /// </summary>
        bool excludeAreaId;
        bool excludeStoreId = false;
        bool recordSetRequired;
        GeneralizationOptions generalizationOptions;

        /// <summary>
        /// Initializes BoundariesBuilder providing collection of boundary attributes which will be added to polygons.
        /// </summary>
        /// <param name="jsonFields">Must not be null. Defines field names to be used in Json</param>
        /// <param name="recordSetRequired">Specifies if RecordSet element and container are required. Usually it is.</param>
        public BoundariesBuilder(BoundariesSettings jsonFields, ISpatialReference mapSpatialReference, bool recordSetRequired, GeneralizationOptions generalizationOptions = null)
        {
            this.jsonFields = jsonFields;
            this.mapSpatialReference = mapSpatialReference;
            this.recordSetRequired = recordSetRequired;
            this.generalizationOptions = generalizationOptions;

            // The writer appends straight into json, so the buffer grows as features are written
            // and BuildJson only has to call ToString.
            json = new StringBuilder();
            writer = new JsonWriter(json);
            // WGS 1984 code, written as the RecordSet wkid; every feature geometry is projected
            // into the same system.
            int wkid = (int)esriSRGeoCSType.esriSRGeoCS_WGS1984;

            ISpatialReferenceFactory srFactory = new SpatialReferenceEnvironmentClass();
            sr = srFactory.CreateGeographicCoordinateSystem(wkid);

            // From here on every content character, including names and numbers, is URL-encoded;
            // structural characters such as braces, brackets, quotes and commas are not.
            writer.EncodeForUrl = true;

            // Opens {"RecordSet":{..., "features":[ and leaves the array open for features;
            // BuildJson writes the three matching closers in reverse order.
            if (recordSetRequired)
            {
                writer.WriteStartObject();
                writer.WriteName("RecordSet");
                writer.WriteStartObject();
                writer.WriteName("geometryType");
                writer.WriteString("esriGeometryPolygon");
                writeSpatialReference(writer, wkid.ToString());
                writer.WriteName("features");
                writer.WriteStartArray();
            }
        }
     
        /// <summary>
        /// Leaves jsonFields, mapSpatialReference and generalizationOptions unset and writes no
        /// wrapper, so the caller frames the output with BeginArray, Append(IGeometry) and
        /// EndArray; generalize substitutes the polygon's own system and default options for the
        /// two nulls.
        /// </summary>
        public BoundariesBuilder() {
            json = new StringBuilder();
            writer = new JsonWriter(json);
            int wkid = (int)esriSRGeoCSType.esriSRGeoCS_WGS1984;

            ISpatialReferenceFactory srFactory = new SpatialReferenceEnvironmentClass();
            sr = srFactory.CreateGeographicCoordinateSystem(wkid);

            writer.EncodeForUrl = true;


        }
        /// <summary>
        /// Writes "spatialReference":{"wkid":code}; the code goes through WriteValue, so it appears
        /// unquoted.
        /// </summary>
        private static void writeSpatialReference(JsonWriter writer, string spatialReference)
        {
            writer.WriteName("spatialReference");
            writer.WriteStartObject();
            writer.WriteName("wkid");
            writer.WriteValue(spatialReference);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the layer's features through one cursor and writes each with attributes, stopping
        /// once the shared oid counter reaches BaoReports.FeatureLimit.
        /// </summary>
        public void Append(IFeatureLayer layer, BoundariesSettings fields)
        {
            CheckDone();

            IFeatureCursor cursor = BaoReports.CreateFeatureCursor(layer, fields);

            // Maps each configured field name to its column position in the cursor so the lookup
            // delegate can read values by name; names absent from the layer never enter the map
            // and read as null.
            SortedList<string, int> indices = new SortedList<string, int>();

            // A null name is passed to FindField as an empty string; a negative result means the
            // column is missing.
            int idx = cursor.FindField(fields.AreaIdField ?? "");

            // A missing area id column is tolerated: unless the output uses OID as the area id,
            // BuildJson later drops the area id name from the returned settings.
            if (idx < 0 && jsonFields.AreaIdField != oidFieldName)
            {
                excludeAreaId = true;
            }
            else
            {
                indices[fields.AreaIdField] = idx;
            }

            idx = cursor.FindField(fields.AreaDescField ?? "");
            if (idx >= 0) { indices[fields.AreaDescField] = idx; }

            idx = cursor.FindField(fields.StoreIdField ?? "");
            if (idx < 0)
            {
                excludeStoreId = true;
            }
            else
            {
                indices[fields.StoreIdField] = idx;
            }

            idx = cursor.FindField(fields.StoreAddressField ?? "");
            // Clearing the name in jsonFields affects only the settings BuildJson returns;
            // getAttributes reads the names from the fields argument.
            if (idx < 0) { jsonFields.StoreAddressField = null; }
            else { indices[fields.StoreAddressField] = idx; }

            idx = cursor.FindField(fields.LatitudeField ?? "");
            if (idx < 0) { jsonFields.LatitudeField = null; }
            else { indices[fields.LatitudeField] = idx; }

            idx = cursor.FindField(fields.LongitudeField ?? "");
            if (idx < 0) { jsonFields.LongitudeField = null; }
            else { indices[fields.LongitudeField] = idx; }


            IFeature feature;
            Func<string, object> getValue = null;

            while ((feature = cursor.NextFeature()) != null)
            {
                // Checked before each write, so earlier Append calls count toward the limit and
                // the remaining cursor rows are not read.
                if (oid >= BaoReports.FeatureLimit)
                {
                    return;
                }
                // Created once but reads the feature variable at call time, so each call sees the
                // current row; unknown names return null.
                if (getValue == null) getValue = fieldName => { int i; return indices.TryGetValue(fieldName, out i) ? feature.Value[i] : null; };
                IEnumerable<FeatureAttribute> attributes = getAttributes(fields, getValue);
                writeFeature(writer, feature.Shape, sr, attributes);
            }
        }

        /// <summary>
        /// Writes an optional name followed by [, usable inside an object or at the top level;
        /// EndArray closes it.
        /// </summary>
        public void BeginArray(string arrayName)
        {
            if (!string.IsNullOrEmpty(arrayName))
            {
                writer.WriteName(arrayName);
            }
            writer.WriteStartArray();
        }

        /// <summary>
        /// Writes geometry only, with no attributes, no oid and no done check.
        /// </summary>
        public void Append(IGeometry shape)
        {
            writeFeature(writer, shape, sr, null);
        }

        public void EndArray()
        {
            writer.WriteEndArray();
        }

        /// <summary>
        /// Writes one feature whose attribute values come from a string dictionary keyed by the
        /// source field names in fields; a null dictionary yields null for every field.
        /// </summary>
        public void Append(IGeometry shape, IDictionary<string, string> shapeAttributes, BoundariesSettings fields)
        {
            CheckDone();

            Func<string, string> getValue = (string fieldName) =>
            {
                string value; return shapeAttributes != null && shapeAttributes.TryGetValue(fieldName, out value) ? value : null;
            };

            // The string-returning delegate is accepted where Func<string, object> is expected
            // because delegate return types are covariant for reference types.
            List<FeatureAttribute> attributes = getAttributes(fields, getValue);
            writeFeature(writer, shape, sr, attributes);

        }

        /// <summary>
        /// Builds the ordered attribute list for one feature and advances oid. Source names come
        /// from settings, while the area id name written is the one in jsonFields. Optional
        /// attributes are added only when their source name is set.
        /// </summary>
        private List<FeatureAttribute> getAttributes(BoundariesSettings settings, Func<string, object> getValue)
        {
            List<FeatureAttribute> list = new List<FeatureAttribute>(4);

            // Built with an initializer, so IsString stays false and the number is written
            // unquoted.
            list.Add(new FeatureAttribute { Name = oidFieldName, Value = oid.ToString() });
            oid++;

            string storeId = null;
            // When OID is the area id, the oid attribute above already carries it and storeId
            // stays null.
            if (jsonFields.AreaIdField != oidFieldName && !string.IsNullOrEmpty(jsonFields.AreaIdField))
            {
                storeId = Convert.ToString(getValue(settings.AreaIdField));
                list.Add(new FeatureAttribute(jsonFields.AreaIdField, storeId));
            }

            string storeName = Convert.ToString(getValue(settings.AreaDescField));
            string storeAddress = null;

            if (!string.IsNullOrEmpty(settings.StoreAddressField))
            {
                storeAddress = Convert.ToString(getValue(settings.StoreAddressField));
                list.Add(new FeatureAttribute("STORE_ADDR", storeAddress));
            }

            // With both a name and an address, the description is the name alone; otherwise the
            // area id and name are combined, e.g. id "12" and name "Main" give "12 - Main", id
            // only gives "12", name only gives "Main".
            if (!string.IsNullOrWhiteSpace(storeName) && !string.IsNullOrWhiteSpace(storeAddress))
            {
                list.Add(new FeatureAttribute(settings.AreaDescField, storeName));
            }
            else if (!string.IsNullOrWhiteSpace(storeId) || !string.IsNullOrWhiteSpace(storeName))
            {

                /* Build Store Description  */
                string strFormat;
                if ((!string.IsNullOrEmpty(storeId)) && (!string.IsNullOrEmpty(storeName)))
                {
                    strFormat = "{0} - {1}";
                }
                else if (!string.IsNullOrEmpty(storeId))
                {

                    strFormat = "{0}";
                }
                else if (!string.IsNullOrEmpty(storeName))
                {
                    // {1} selects the second format argument, so the absent area id is skipped.
                    strFormat = "{1}";
                }
                else
                {
                    strFormat = string.Empty;
                }

                string areaDesc = string.Format(strFormat, storeId, storeName);

                list.Add(new FeatureAttribute(settings.AreaDescField, areaDesc));

            }

            // Always added under AREA_DESC with the raw name, alongside any composed description
            // written above.
            list.Add(new FeatureAttribute("AREA_DESC", storeName));

            if (!string.IsNullOrEmpty(settings.StoreIdField))
            {
                object value = getValue(settings.StoreIdField);
                list.Add(new FeatureAttribute("STORE_ID", value));
            }

            if (!string.IsNullOrEmpty(settings.LatitudeField))
            {
                object value = getValue(settings.LatitudeField);
                list.Add(new FeatureAttribute(settings.LatitudeField, value));
            }

            if (!string.IsNullOrEmpty(settings.LongitudeField))
            {
                object value = getValue(settings.LongitudeField);
                list.Add(new FeatureAttribute(settings.LongitudeField, value));
            }

            // SiteName is a literal value from the settings rather than a field name to look up.
            if (!string.IsNullOrWhiteSpace(settings.SiteName))
            {
                list.Add(new FeatureAttribute("SITE_NAME", settings.SiteName));
            }

            return list;
        }

        //Returns the shape of the geoemetry as a piecewise polygon in JSON format
        public static void WritePolygons(JsonWriter writer, IGeometry compoundPolygon, ISpatialReference jsonSR, ISpatialReference generalizationSR, GeneralizationOptions generalizationOptions)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (compoundPolygon == null)
            {
                throw new ArgumentNullException("compoundPolygon");
            }

            // Generalization runs in generalizationSR when curves are present, otherwise in the
            // polygon's own system, and the result is projected to jsonSR only afterwards. When
            // generalize needs no change it returns the caller's own polygon, so Project then
            // alters the caller's geometry in place.
            IGeometry generalized = generalize((IPolycurve)compoundPolygon, generalizationSR, generalizationOptions);

            generalized.Project(jsonSR);

            compoundPolygon = generalized;

            writer.WriteName("rings");
            writer.WriteStartArray();

            // Each part of the polygon becomes one ring, an array of [x, y] pairs written with
            // invariant culture so a decimal point is never a comma.
            for (int i = 0, geometryCount = ((IGeometryCollection)compoundPolygon).GeometryCount; i < geometryCount; i++)
            {
                IGeometry subPolygon = ((IGeometryCollection)compoundPolygon).get_Geometry(i);
                writer.WriteStartArray();

                IPointCollection pointCollection = (IPointCollection)subPolygon;

                for (int j = 0; j < pointCollection.PointCount; j++)
                {
                    IPoint point = pointCollection.get_Point(j);

                    writer.WriteStartArray();

                    writer.WriteValue(point.X.ToString(NumberFormatInfo.InvariantInfo));
                    writer.WriteValue(point.Y.ToString(NumberFormatInfo.InvariantInfo));

                    writer.WriteEndArray();
                }

                writer.WriteEndArray();
            }

            writer.WriteEndArray();
        }

        //Writes the geometry as JSON, with attributes as gathered from the supplied Fields object
        private void writeFeature(JsonWriter writer, IGeometry shape, ISpatialReference sr, IEnumerable<FeatureAttribute> attributes)
        {
            writer.WriteStartObject();

            writer.WriteName("geometry");
            writer.WriteStartObject();

            // Polygons are generalized and projected by WritePolygons, while points and polylines
            // are projected in place to sr, changing the caller's geometry. Any other geometry
            // type gets an object holding only the spatial reference.
            if (shape is IPolygon)
            {
                WritePolygons(writer, shape, sr, mapSpatialReference, generalizationOptions);
            }
            else if (shape is IPoint)
            {
                IPoint point = (IPoint)shape;
                point.Project(sr);

                writer.WriteName("x");
                writer.WriteValue(point.X.ToString(NumberFormatInfo.InvariantInfo));
                writer.WriteName("y");
                writer.WriteValue(point.Y.ToString(NumberFormatInfo.InvariantInfo));
            }
            else if (shape is IPolyline)
            {
                writer.WriteName("paths");
                writer.WriteStartArray();

                shape.Project(sr);
                IGeometryCollection polyLine = (IGeometryCollection)shape;

                for (int i = 0, geometryCount = polyLine.GeometryCount; i < geometryCount; i++)
                {
                    writer.WriteStartArray();
                    IPointCollection points = (IPointCollection)polyLine.get_Geometry(i);
                    for (int j = 0; j < points.PointCount; j++)
                    {
                        IPoint point = points.get_Point(j);

                        writer.WriteStartArray();
                        writer.WriteValue(point.X.ToString(NumberFormatInfo.InvariantInfo));
                        writer.WriteValue(point.Y.ToString(NumberFormatInfo.InvariantInfo));
                        writer.WriteEndArray();
                    }
                    writer.WriteEndArray();
                }
                writer.WriteEndArray();
            }

            // The wkid written per feature is the factory code of sr, 4326 for the builder's WGS
            // 1984 system.
            writeSpatialReference(writer, sr.FactoryCode.ToString());

            writer.WriteEndObject();

            if (attributes != null)
            {
                //Next write attributes converting field names if necessary
                writer.WriteName("attributes");

                writer.WriteStartObject();
                foreach (FeatureAttribute attribute in attributes)
                {
                    string name;

                    // Names listed in FieldNamesMap are renamed on output, e.g. STORE_ADDR is
                    // written as address; other names pass through.
                    if (!(FieldNamesMap.TryGetValue(attribute.Name, out name)))
                    {
                        name = attribute.Name;
                    }

                    writer.WriteName(name);

                    object value = attribute.Value;

                    // A null or database-null value is written as an empty string. Non-string values
                    // are written unquoted in their invariant-culture text form.
                    if (value == null || value is DBNull)
                    {
                        writer.WriteString("");
                    }
                    else if (attribute.IsString)
                    {
                        writer.WriteString(attribute.Value.ToString());
                    }
                    else
                    {
                        writer.WriteValue(attribute.Value);
                    }
                }
                writer.WriteEndObject();
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Returns the polycurve unchanged when it has only straight segments and at most 10000
        /// vertices; otherwise returns a generalized copy, aiming for at most
        /// RequestedMaxPointCount vertices by bisecting over tolerance. Throws
        /// NotSupportedException for geometry that is not a point collection or cannot be cloned.
        /// </summary>
        public static IPolycurve generalize(IPolycurve polycurve, ISpatialReference mapSpatialReference, GeneralizationOptions generalizationOptions = null)
        {
            IPointCollection pointCollection = polycurve as IPointCollection;
            if (pointCollection == null)
            {
                throw new NotSupportedException();
            }

            if (generalizationOptions == null)
            {
                generalizationOptions = GeneralizationOptions.Default;
            }

            // In order to avoid generalizing everything by 100 meters, which was original approach, we should
            // check if there are any curve segments in polygon. If not - we don't have to do anything.
            bool hasCurveSegments = false;
            // The scan stops at the first non-line segment; Next returns a null segment once the
            // enumeration is exhausted.
            IEnumSegment segments = ((ISegmentCollection)polycurve).EnumSegments;
            int partIndex = 0, segmentIndex = 0;
            ISegment segment;
            while (true)
            {
                segments.Next(out segment, ref partIndex, ref segmentIndex);
                if (segment == null)
                {
                    break;
                }
                if (segment.GeometryType != esriGeometryType.esriGeometryLine)
                {
                    hasCurveSegments = true;
                    break;
                }
            }

            if (!hasCurveSegments && pointCollection.PointCount <= 10000)
            {
                return polycurve;
            }

            IClone clone = polycurve as IClone;
            if (clone == null)
            {
                throw new NotSupportedException();
            }

            // GetMetersPerUnit() extension method uses esriUnits.esriMeters case to return 1.0
            // therefore it seemed reasonable to avoid using it here:
            double unitsPerMeter;
            // unitsPerMeter holds coordinate units per metre, so minTolerance and
            // maxTolerance end up in the units the polygon is generalized in. For a projected system
            // in feet this gives about 3.28. For a geographic system it is the degree equivalent of
            // one metre.
            IProjectedCoordinateSystem jsonProjectedSr = (hasCurveSegments && mapSpatialReference != null ? mapSpatialReference : polycurve.SpatialReference) as IProjectedCoordinateSystem;
            // Curved shapes are measured in the map system they will be projected into below,
            // straight-line shapes in their own system; a non-projected system falls through to
            // the degree conversion.
            if (jsonProjectedSr != null)
            {
                unitsPerMeter = 1.0 / jsonProjectedSr.CoordinateUnit.MetersPerUnit;
            }
            else
            {
                esriSystem.IUnitConverter unitConverter = new esriSystem.UnitConverterClass();
                unitsPerMeter = unitConverter.ConvertUnits(1.0, esriSystem.esriUnits.esriMeters, esriSystem.esriUnits.esriDecimalDegrees);
            }
            // Search range is 1 m to 1,000,000 m, expressed in coordinate units.
            double minTolerance = 1.0 * unitsPerMeter;
            double maxTolerance = 1000000 * unitsPerMeter;
            IPolycurve bestGeneralized = null;
            IPolycurve generalized = null;
            // Eight bisection steps on a log scale, each tolerance being the geometric mean of the
            // bounds. The first try is sqrt(1 × 1,000,000) = 1000 m; if it meets the limit the
            // next is about 31.6 m, otherwise about 31,623 m. A fitting try lowers the upper
            // bound, so bestGeneralized ends as the fitting copy with the smallest tolerance
            // tried.
            for (int i = 0; i < 8; i++)
            {
                double tolerance = Math.Sqrt(minTolerance * maxTolerance);

                // Each try starts from a fresh clone because Generalize and Project change the
                // geometry in place.
                generalized = (IPolycurve)clone.Clone();
                if (hasCurveSegments && mapSpatialReference != null)
                {
                    generalized.Project(mapSpatialReference);
                }
                generalized.Generalize(tolerance);
                int pointCount = ((IPointCollection)generalized).PointCount;
                if (pointCount <= generalizationOptions.RequestedMaxPointCount)
                {
                    bestGeneralized = generalized;
                    maxTolerance = tolerance;
                }
                else
                {
                    minTolerance = tolerance;
                }
            }
            // When no tolerance met the limit, the copy from the last and largest try is returned
            // only if the options allow it.
            if (bestGeneralized == null && !generalizationOptions.UseMaxGeneralizedGeometryEvenIfPointCountExceedsRequestedLimit)
            {
                throw new ApplicationException("Polygon generalization failed");
            }
            return bestGeneralized ?? generalized;
        }

        /// <summary>
        /// Closes the RecordSet wrapper when one was opened, strips the area id and store id names
        /// a layer lacked, and hands out the text and settings; marking the builder done lets this
        /// run once.
        /// </summary>
        internal void BuildJson(out string json, out BoundariesSettings jsonFields)
        {
            CheckDone();
            done = true;

            if (recordSetRequired)
            {
                writer.WriteEndArray();   //features
                writer.WriteEndObject(); //RecordSet
                writer.WriteEndObject(); //root
            }

            if (excludeAreaId)
            {
                this.jsonFields.AreaIdField = null;
            }

            if (excludeStoreId)
            {
                this.jsonFields.StoreIdField = null;
            }

            json = this.json.ToString();
            jsonFields = this.jsonFields;
        }

        public Boundaries BuildBoundaries()
        {
            string json;
            // Writes the returned settings back into the jsonFields field before pairing them with
            // the text.
            BuildJson(out json, out jsonFields);
            return new Boundaries(jsonFields, json);
        }

        private void CheckDone()
        {
            if (done)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Shared by all builders; maps internal attribute names to output keys, and unlisted names
        /// are written as they are.
        /// </summary>
        public static Dictionary<string, string> FieldNamesMap = new Dictionary<string, string>
        {
            {"STORE_LAT","latitude"},
            {"STORE_LONG","longitude"},
            {"AREA_DESC2","areadesc2"},
            {"STORE_ADDR","address"}
        };

    }

    /// <summary>
    /// Minimal streaming JSON text writer. Two parallel stacks track open containers: elementStack
    /// holds each one's opening bracket, and hasChildren records whether it already has a member,
    /// which decides if the next member needs a leading comma. Callers must pair every start with
    /// an end and write a name before each value inside an object.
    /// </summary>
    public class JsonWriter
    {

        public bool EncodeForUrl { get; set; }
        private StringBuilder sb;
        private List<bool> hasChildren = new List<bool>();
        private List<string> elementStack = new List<string>();

        /// <summary>
        /// Characters that receive a backslash escape; any other character below space is escaped
        /// as well.
        /// </summary>
        HashSet<char> invalidChars = new HashSet<char>(new[] { '"', '\\', '/', '\b', '\f', '\n', '\r', '\t' });

        public JsonWriter(StringBuilder sb)
        {
            this.sb = sb;
        }

        public void WriteStartObject()
        {
            writeStart("{");
        }

        public void WriteEndObject()
        {
            writeEnd("}");
        }

        public void WriteStartArray()
        {
            writeStart("[");
        }

        public void WriteEndArray()
        {
            writeEnd("]");
        }

        /// <summary>
        /// Writes the comma for the preceding member but leaves hasChildren alone; the value that
        /// follows marks the container.
        /// </summary>
        public void WriteName(string name)
        {
            writeComma();
            write('"');
            writeEscaped(name);
            write("\":");
        }

        /// <summary>
        /// Inside an array the value itself needs the separator; inside an object WriteName has
        /// already written it.
        /// </summary>
        public void WriteValue(object value)
        {
            int count = elementStack.Count;
            int lastIdx = count - 1;

            if (lastIdx >= 0 && elementStack[lastIdx] == "[")
            {
                writeComma();
            }

            // Written without quotes, so the caller decides whether the text is a JSON string or a
            // bare number.
            writeEscaped(value);

            hasChildren[lastIdx] = true;
        }

        private void writeEscaped(object value)
        {
            if (value == null)
            {
                return;
            }

            string s = Convert.ToString(value, CultureInfo.InvariantCulture);

            char c;
            foreach (char c1 in s)
            {
                c = c1;
                if (invalidChars.Contains(c) || c < ' ')
                {
                    if (EncodeForUrl)
                    {
                        write("%5c"); // back slash
                    }
                    else
                    {
                        write('\\');
                    }

                    switch (c)
                    {
                        case '\b': c = 'b'; break;
                        case '\f': c = 'f'; break;
                        case '\n': c = 'n'; break;
                        case '\r': c = 'r'; break;
                        case '\t': c = 't'; break;
                    }

                    // Only control characters without a short letter form reach here; they are
                    // written as u plus four lowercase hex digits and skip the URL step.
                    if (c < ' ')
                    {
                        write("u" + ((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        continue;
                    }
                }

                if (EncodeForUrl)
                {
                    // HttpUtility.UrlEncode turns a space into + and other reserved characters
                    // into %XX sequences.
                    write(System.Web.HttpUtility.UrlEncode(new string(c, 1)));
                }
                else
                {
                    write(c);
                }
            }
        }

        /// <summary>
        /// The quotes are written raw, so under EncodeForUrl they stay literal while the content
        /// between them is encoded.
        /// </summary>
        public void WriteString(string value)
        {
            write('"');
            WriteValue(value);
            write('"');
        }

        /// <summary>
        /// Opens a container; inside an array it is preceded by a comma when needed, while inside
        /// an object the preceding WriteName has handled that.
        /// </summary>
        private void writeStart(string s)
        {
            int count = elementStack.Count;
            int lastIdx = count - 1;

            if (lastIdx >= 0 && elementStack[lastIdx] == "[")
            {
                writeComma();
            }

            hasChildren.Add(false);
            elementStack.Add(s);

            write(s);
        }

        /// <summary>
        /// Closes the innermost container and marks its parent as having a member so the next
        /// sibling gets a comma; the closer written is the one passed, without comparison to the
        /// stack.
        /// </summary>
        private void writeEnd(string s)
        {
            write(s);

            int lastIdx = hasChildren.Count - 1;
            hasChildren.RemoveAt(lastIdx);
            elementStack.RemoveAt(lastIdx);

            if (lastIdx > 0)
            {
                hasChildren[hasChildren.Count - 1] = true;
            }
        }

        /// <summary>
        /// No comma is written at the top level or before the first member of a container.
        /// </summary>
        private void writeComma()
        {
            int idx = hasChildren.Count - 1;

            if (idx < 0)
            {
                return;
            }

            if (hasChildren[idx])
            {
                write(',');
            }
        }

        private void write(string s)
        {
            sb.Append(s);
        }

        private void write(char c)
        {
            sb.Append(c);
        }
    }
}
