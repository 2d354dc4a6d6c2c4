/*
 * Holds the data classes that the geoenrichment service's JSON responses are deserialized into:
 * data collections, countries and their hierarchies, variables, enrichment feature sets, standard
 * geography queries, error shapes and service limits. A few classes also turn that data into
 * ArcObjects values. Envelope and polygon JSON become IEnvelope and IGeometry, and service limit
 * entries become unit codes or integer limits. CountryInfo and ServiceLimits read shared state
 * held by the static Geoenrichment class, so their results depend on what that class currently
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using dalraRa.Common.GEClient;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// Field names match the response's JSON keys. The string initializers give empty strings
    /// rather than null until a value is assigned.
    /// </summary>
    public class JSONDataCollection
    {        
        public JSONDataCollectionMetadata metadata;
        public JSONDataCollectionData[] data;
        public string dataCollectionID = string.Empty;

        public class JSONDataCollectionMetadata
        {
            public string title = string.Empty;
            public string shortDescription = string.Empty;
            public string longDescription = string.Empty;
        }


        public class JSONDataCollectionData
        {
            public string id = string.Empty;
            public string alias = string.Empty;
            public string type = string.Empty;
            public string units = string.Empty;
            /// <summary>
            /// Nullable numbers keep a missing value apart from zero. The two nullable flags below
            /// start as false rather than null, so they read false unless the response sets them.
            /// </summary>
            public int? precision = null;
            public int? length = null;
            public double? indexBase = null;
            public bool? derivative = false;
            public bool? hideInDataBrowser = false;
            public string averageBase;
            public string percentBase;
        }

    }

    public class JSONGetDataCollectionsResults
    {
        public JSONDataCollection[] DataCollections;
    }

    public class JSONDataCollectionsResults
    {        
        public JSONDataCollection[] DataCollections;

    }

    /// <summary>
    /// represents information that is returned by the ‘countries’ method of the service
    /// </summary>
    public class CountryInfo
    {
        public string id;
        public string name;
        public string defaultDatasetID;
        public string[] datasets;
        public string currencySymbol;
        public string currencyFormat;

        // hierarchies
        public List<GEHierarchy> hierarchies;

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// returns a list of Ids of hierarchies into which data collections can be organized within a country
        /// </summary>
        public IEnumerable<string> HierarchyNames
        {
            get
            {
                // A null list yields an empty sequence, so callers can enumerate without checking
                // for null. The query is deferred and reflects the list's contents at the time it
                // is enumerated.
                if (hierarchies == null)
                    return Enumerable.Empty<string>();

                return from a in hierarchies select a.id;
            }
        }

        public IEnumerable<GEHierarchy> Hierarchies
        {
            get
            {
                // Same null guard as HierarchyNames. Otherwise the live list itself is returned,
                // not a copy.
                if (hierarchies == null)
                    return Enumerable.Empty<GEHierarchy>();

                return hierarchies;
            }
        }

        /// <summary>
        /// retrieves list of datasets for a given category and country
        /// </summary>
        public IEnumerable<string> GetHierarchyDatasets(string hierarchyName)
        {
            // Both sides are lowercased, so "UserACS" finds a hierarchy with id "useracs". If ids
            // repeat, the first match wins. An unknown name gives an empty sequence.
            var hierarchy = Hierarchies.FirstOrDefault((a) => a.id.ToLower() == hierarchyName.ToLower());
            if (hierarchy == null)
                return Enumerable.Empty<string>();

            return hierarchy.datasets;
        }

        /// <summary>
        /// this property determines if we can call the method 'countryConcepts'.
        /// concept classification in locationinfo box is possible only if 'isGlobal' is set to 'true'
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                // Delegates the decision to Geoenrichment.IsGlobal, passing this country.
                return Geoenrichment.IsGlobal(this);
            }
        }

        /// <summary>
        /// Cache pair: the set of level ids and the exact sequence instance it was built from.
        /// </summary>
        private IEnumerable<Geoenrichment.GeoLevelDescription> usableLevelsEnum;
        private HashSet<string> usableLevelIDs;
        public HashSet<string> UsableLevelIDs
        {
            get
            {
                string countryCode;
                // Each read asks Geoenrichment for the current usable levels of this country's id.
                // The returned country code is discarded.
                var usableLevels = Geoenrichment.GetUsableLevels(out countryCode, this.id, null);
                // A null result gives a fresh empty set and leaves the cache as it was.
                if (usableLevels == null)
                    return new HashSet<string>();
                // The set is rebuilt only when it is missing or when Geoenrichment returns a
                // different sequence object, compared by reference. Callers receive the cached set
                // itself, so changes they make to it last until the next rebuild.
                if (usableLevelIDs == null || usableLevels != usableLevelsEnum)
                {
                    usableLevelIDs = new HashSet<string>(usableLevels.Select(lvl => lvl.Id));
                    usableLevelsEnum = usableLevels;
                }
                return usableLevelIDs;
            }
        }
    }

    /// <summary>
    /// describes a particular hierarchy and the datasets contained into that hierarchy
    /// </summary>
    public class GEHierarchy
    {
        public string id;
        public List<string> datasets;

        /// <summary>
        /// retrieves a hierarchy Id in a Title case form (for instance: 'useracs' becomes 'UserAcs')
        /// </summary>
        public string Caption
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                    return string.Empty;

                // Uses the current UI culture's casing rules. Each word gets an upper-case first
                // letter and lower-case remaining letters, so "useracs" becomes "Useracs". A word
                // already in all capitals, such as "ACS", stays unchanged.
                return System.Globalization.CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(id);
            }
        }
    }


    class JSONCountries
    {
        public CountryInfo[] countries;
    }



    class JSONGetVariables
    {
        /// <summary>
        /// Each result carries an array of variables together with its parameter name and data
        /// type. Messages are left untyped.
        /// </summary>
        public JSONGetVariablesResult[] results;
        public object[] messages;

        public class JSONGetVariablesResult
        {
            public GEVariable[] value;
            public string paramName = string.Empty;
            public string dataType = string.Empty;
        }
    }


    class JSONSummarizations
    {
        public JSONSummarizationsResults[] results;
        public class JSONSummarizationsResults
        {
            public Variable[] value;
        }
    }

    /// <summary>
    /// Enrichment output is nested as results, then value, then a FeatureSet array, and each set
    /// holds its features and spatial reference.
    /// </summary>
    class JSONEnrich
    {
        public JSONEnrichResults[] results;
        public class JSONEnrichResults
        {
            public JSONFeatureSets value;
            public class JSONFeatureSets
            {
                public JSONFeatureSet[] FeatureSet;
                public class JSONFeatureSet
                {
                    public JSONFeature[] features;
                    public JSONSpatialReference spatialReference;
                }
            }
        }
    }

    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JSONSpatialReference
    {
        /// <summary>
        /// Stays 0 when the response gives no wkid.
        /// </summary>
        public int wkid = 0;
    }

    public class JSONFeature
    {
        /// <summary>
        /// Attribute values are untyped and keyed by field name.
        /// </summary>
        public Dictionary<string, object> attributes;
        public JSONPolygonGeometry geometry;
    }


    public class JSONStdGeoQueryResponse
    {
        public JSONRecordSet[] results;
        public class JSONRecordSet
        {
            public JSONRecordSetValue value;
            public class JSONRecordSetValue
            {
                public JSONFeature[] features;
            }
        }
    }

    class JSONErrorResponse
    {
        public JSONError error;
        public class JSONError
        {
            /// <summary>
            /// A value of -1 shows that the response gave no code or subcode.
            /// </summary>
            public int code = -1;
            public int subcode = -1;
            public string message = string.Empty;
        }
    }
    class JSONErrorResponse2
    {
        //// sometimes error is returned as string
        public string error = string.Empty;
    }
    class JSONErrorResponse3
    {
        //"Messages": [{"ID": "", "Type": "Error", "Description": "Error submitting request.  Exception Name: esriba.batoolshared.BAException"}]}
        public List<JSONErrorMessage> Messages;
    }

    class JSONErrorMessage
    {
        public string id;
        public string type;
        public string description;

    }
    public class ServiceLimit
    {
        /// <summary>
        /// ESRIUnits returns these three values for drive-time strings in place of an esriUnits
        /// member.
        /// </summary>
        private const int DriveTimeUnitsSeconds = 14;
        private const int DriveTimeUnitsMinutes = 15;
        private const int DriveTimeUnitsHours = 16;

        public string paramName = string.Empty;
        public string paramDescription = string.Empty;
        public string dataType = string.Empty;
        public object value;

        public int ESRIUnits
        {
            get
            {
                // Matching is exact and case-sensitive. Any other string, including the empty
                // default, gives esriUnknownUnits.
                switch (dataType)
                {
                    case "esriFeet":
                        return (int)esriUnits.esriFeet;

                    case "esriYards":
                        return (int)esriUnits.esriYards;

                    case "esriMiles":
                        return (int)esriUnits.esriMiles;

                    case "esriNauticalMiles":
                        return (int)esriUnits.esriNauticalMiles;

                    case "esriMillimeters":
                        return (int)esriUnits.esriMillimeters;

                    case "esriCentimeters":
                        return (int)esriUnits.esriCentimeters;

                    case "esriMeters":
                        return (int)esriUnits.esriMeters;

                    case "esriKilometers":
                        return (int)esriUnits.esriKilometers;

                    case "esriDecimalDegrees":
                        return (int)esriUnits.esriDecimalDegrees;

                    case "esriDecimeters":
                        return (int)esriUnits.esriDecimeters;

                    case "esriDriveTimeUnitsMinutes":
                        return DriveTimeUnitsMinutes;
                    case "esriDriveTimeUnitsSeconds":
                        return DriveTimeUnitsSeconds;
                    case "esriDriveTimeUnitsHours":
                        return DriveTimeUnitsHours;


                    default: return (int)esriUnits.esriUnknownUnits;
                }
            }
        }
    }
    public class JSONServiceLimits
    {
        public ServiceLimits serviceLimits;
    }

    public class JSONGeoenrichmentParameters
    {
        public string[] capabilities;
    }

    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JSONEnvelopeGeometry
    {
        public double xmin = 0, ymin = 0, xmax = 0, ymax = 0;
        public JSONSpatialReference spatialReference = new JSONSpatialReference();

        public static IEnvelope CreateEnvelope(JSONEnvelopeGeometry jsonEnvelope)
        {
            ISpatialReferenceFactory2 srFactory = new SpatialReferenceEnvironmentClass();
            // The spatial reference comes from the JSON wkid, so a missing wkid passes 0 to the
            // factory. The coordinates below are copied as given, without checking that min is
            // less than max.
            var sr = srFactory.CreateSpatialReference(jsonEnvelope.spatialReference.wkid);
            IEnvelope env = new EnvelopeClass { SpatialReference = sr };
            env.XMin = jsonEnvelope.xmin;
            env.YMin = jsonEnvelope.ymin;
            env.XMax = jsonEnvelope.xmax;
            env.YMax = jsonEnvelope.ymax;
            return env;
        }
    }

    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JSONPolygonGeometry
    {

        public double[][][] rings;
        public JSONSpatialReference spatialReference = new JSONSpatialReference();

        /// <summary>
        /// The spatial reference is taken from the wkid argument, not from the object's own
        /// spatialReference field.
        /// </summary>
        public static IGeometry CreateIGeometry(JSONPolygonGeometry jsonGeometry, int wkid)
        {
            ISpatialReferenceFactory2 srFactory = new SpatialReferenceEnvironmentClass();
            object missing = System.Type.Missing;

            var sr = srFactory.CreateSpatialReference(wkid);

            IGeometryCollection polygon = new PolygonClass { SpatialReference = sr };
            // Each JSON ring becomes a RingClass added to the polygon in input order.
            foreach (double[][] ring in jsonGeometry.rings)
            {
                IPointCollection ringCollection = new RingClass();
                foreach (double[] pt in ring)
                {
                    // Only indices 0 and 1 are read as X and Y. Any further values in a point
                    // array are ignored.
                    var x = pt[0];
                    var y = pt[1];
                    IPoint p = new PointClass { X = x, Y = y };
                    // Passing Type.Missing for both before and after appends the point to the end
                    // of the ring, which keeps the input order.
                    ringCollection.AddPoint(p, ref missing, ref missing);
                }
                polygon.AddGeometry(ringCollection as IGeometry, ref missing, ref missing);
            }

            return polygon as IGeometry;
        }
    }

    public class ServiceLimits
    {
        public ServiceLimit[] value;
        public ServiceLimit FindServiceLimit(string limitName)
        {
            // Returns the first limit whose paramName matches exactly, or null if none does.
            return value.FirstOrDefault(x => x.paramName == limitName);
        }

        private int GetValue(string serviceLimitName)
        {
            try
            {
                // Although this is an instance method, the static properties below call it on
                // Geoenrichment.ServiceLimits, so lookups read that shared instance.
                var serviceLimit = Geoenrichment.ServiceLimits.FindServiceLimit(serviceLimitName);
                // The unboxing cast only succeeds when the value is a boxed int. Any exception,
                // such as a null shared instance or a value of another type, is caught and yields
                // -1, the same as a missing limit.
                return serviceLimit != null ? (int)serviceLimit.value : -1;
            }
            catch { }
            return -1;
        }

        /// <summary>
        /// Each access repeats the lookup, with no caching. Callers should read -1 as "limit
        /// unknown".
        /// </summary>
        public static int MaxStdGeosNumberInRequest { get { return Geoenrichment.ServiceLimits.GetValue("maximumStdGeographyIDsNumber"); } }
        public static int MaxStudyAreasNumberInRequest { get { return Geoenrichment.ServiceLimits.GetValue("maximumStudyAreasNumber"); } }
        public static int OptimalStudyAreasNumberInRequest { get { return Geoenrichment.ServiceLimits.GetValue("optimalBatchStudyAreasNumber"); } }
    }
}
