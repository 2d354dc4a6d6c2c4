/*
 * Turns ArcGIS geometries into boundary JSON, and also holds the related settings, options, result
 * and exception types. Boundaries hands each geometry to a BoundariesBuilder, which takes a copy
 * of the current BoundariesSettings and returns updated settings from BuildJson. Those returned
 * settings replace the instance's own, so each later build starts from the settings the earlier
 * one produced.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using System;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.BAOClient
{
    public class BaoException : ApplicationException
    {
        public BaoException() : this(null, null) { }
        public BaoException(string message) : this(message, null) { }
        public BaoException(string message, Exception innerException) : base(message, innerException) { }
    }


    public struct BoundariesSettings
    {
        public string AreaIdField { get; set; }
        public string AreaDescField { get; set; }
        public bool SelectedFeaturesOnly { get; set; }
        public string StoreIdField { get; set; }
        public string SiteName { get; set; }
        public string StoreAddressField { get; set; }
        public string LatitudeField { get; set; }
        public string LongitudeField { get; set; }
    }

    public class ReportResult
    {
        public DateTime CreationDateTime { get; set; }
        public ReportFormats Format { get; set; }
        public string Subtitle { get; set; }
        public string TemplateName { get; set; }
        public string TemplateTitle { get; set; }
        public string Url { get; set; }
        public DatasetInfo Dataset { get; set; }
    }

    /// <summary>Options when generating a server Boundary from geometry</summary>
    public class GeneralizationOptions
    {
        public GeneralizationOptions(int requestedMaxPointCount, bool useMaxGeneralizedGeometryEvenIfPointCountExceedsRequestedLimit)
        {
            RequestedMaxPointCount = requestedMaxPointCount;
            UseMaxGeneralizedGeometryEvenIfPointCountExceedsRequestedLimit = useMaxGeneralizedGeometryEvenIfPointCountExceedsRequestedLimit;
        }
        /// <summary>GeneralizationOptions with default values: RequestedMaxPointCount=10000 and UseMaxGeneralizedGeometryEvenIfPointCountExceedsRequestedLimit=false</summary>
        public static GeneralizationOptions Default { get; private set; }
        /// <summary>
        /// Default is one shared instance, and RequestedMaxPointCount is a public field, so a
        /// caller that changes Default.RequestedMaxPointCount changes it for every later user of
        /// Default.
        /// </summary>
        static GeneralizationOptions() 
        {
            Default = new GeneralizationOptions(10000, false);
        }

        /// <summary>Generalized geometry with this number of vertices is returned regardless of number of vertices in original geometry.</summary>
        public int RequestedMaxPointCount;
        /// <summary>If true, generalized geometry with more vertices from Esri Service may be used (e.g. if max generalized geometry has maxPointCount=10000 which is greater than RequestedMaxPointCount).</summary>
        public bool UseMaxGeneralizedGeometryEvenIfPointCountExceedsRequestedLimit { get; private set; }
    }

    /// <summary>Class used for BAO Boundary data.</summary>
    public class Boundaries
    {
        internal const string SiteNameField = "SITE_NAME";
        internal const string AreaTitleField = "AREA_TITLE";
        internal const string StandardAreaIdField = "AREA_ID";
        internal const string StandardAreaDescField = "AREA_DESC";
        internal const string StandardStoreIdField = "STORE_ID";

        private BoundariesSettings settings;

        /// <summary>
        /// At this point settings is still default(BoundariesSettings), so its strings are null and
        /// SelectedFeaturesOnly is false. No generalization options are passed to the builder.
        /// </summary>
        public Boundaries(IGeometry shape, bool recordsetRequired = false)
        {
            var boundariesBuilder = new BoundariesBuilder(settings, null, recordsetRequired, null);

            boundariesBuilder.Append(shape, null, settings);

            string json;
            // BuildJson overwrites the settings field with the builder's output, which is what the
            // wrapping properties below then report.
            boundariesBuilder.BuildJson(out json, out settings);
            Json = json;
        }

        /// <summary>
        /// Each geometry gets its own builder, and the resulting JSON pieces are joined into one
        /// array. Two geometries give "[a,b]", and an empty sequence gives "[]". String.Join
        /// enumerates the Select right away, so the builds run in order before the constructor
        /// returns.
        /// </summary>
        public Boundaries(IEnumerable<IGeometry> geoms, bool recordsetRequired = false, GeneralizationOptions generalizationOptions = null)
        {
            Json = "[" + String.Join(",",
                geoms.Select(geom =>
                {
                    var boundariesBuilder = new BoundariesBuilder(settings, null, recordsetRequired, generalizationOptions);
                    boundariesBuilder.Append(geom, null, settings);
                    string json;
                    // The settings written here feed the next geometry's builder, so the field
                    // ends up holding the settings from the last build.
                    boundariesBuilder.BuildJson(out json, out settings);
                    return json;
                })
                ) + "]";
        }

        /// <summary>
        /// Leaves Json null and settings at their defaults, so derived classes can fill them
        /// through the protected setters.
        /// </summary>
        protected Boundaries() { }

        /// <summary>
        /// Wraps JSON that has already been built, without running a builder.
        /// </summary>
        internal Boundaries(BoundariesSettings settings, string json)
        {
            this.settings = settings;
            this.Json = json;
        }

        /// <summary>
        /// These properties read and write fields of the settings struct, so changes through the
        /// protected setters show up in Settings.
        /// </summary>
        public string AreaIdField { get { return settings.AreaIdField; } protected set { settings.AreaIdField = value; } }
        public esriFieldType AreaIdFieldType { get; private set; }
        public string Json { get; protected set; }
        public string LayerName { get; set; }
        public bool SelectedFeaturesOnly { get { return settings.SelectedFeaturesOnly; } protected set { settings.SelectedFeaturesOnly = value; } }
        public string StoreIdField { get { return settings.StoreIdField; } protected set { settings.StoreIdField = value; } }
        /// <summary>
        /// BoundariesSettings is a struct, so this returns a copy, and changing the returned value
        /// does not change this instance.
        /// </summary>
        public BoundariesSettings Settings { get { return settings; } }
    }
}
