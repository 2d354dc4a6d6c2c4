/*
 * Computes drive-time or drive-distance service areas by sending facilities, break values, travel
 * settings and barriers to the ArcGIS Online service area REST service, then turning the returned
 * polygons into geometries. Callers set Facilities, Radii, CalcMethod, Donut, NetworkBarriers,
 * TravelMode and the road settings. Solve then checks credentials, builds a form-style request in
 * CreateParameters, posts it to solveServiceArea, sorts the returned features and stores them
 * through CreateServiceAreas for ResultServiceAreas. The service description and the travel mode
 * list are fetched lazily and cached, and both caches compare against and update the single
 * m_agoUser field. Nested and sibling JSON classes mirror the request and response shapes, and
 * AgoServiceAreaAlgorithm advertises the solver by its SOLVERID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using BABusinessObjectsLib;
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using dalraRa.BAOClient;
using dalraRa.Common.res;
using Microsoft.Win32;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// The fixed Guid becomes the class CLSID, which RegisterFunction and UnregisterFunction read
    /// through t.GUID to find the class's registry key.
    /// </summary>
    [ComVisible(true)]
    [Guid("66847581-12F7-412B-8BFA-DBED31F047B2")]
    public class AGOServiceAreaSolver : IServiceAreaSolver2, IServiceAreaSolver, IServiceAreaSolverInfo, INetworkBarriersManager, ITravelModesManager, IDriveTimeRoadsSettings, ISupportsTimeOfDay
    {
        /// <summary>
        /// AgoServiceAreaAlgorithm.SolverID returns this same value, which ties the algorithm entry
        /// to this solver.
        /// </summary>
        public static string SOLVERID = "ArcGisOnlineDriveTimeEngine";

        /// <summary>
        /// Holds the user name that was signed in when a cache was last filled. When
        /// AGOUtilities.AGOUserName no longer matches it, LoadRoutingServiceProperties and
        /// LoadTravelModes fetch their data again.
        /// </summary>
        private string m_agoUser = "";
        /// <summary>
        /// Stays null until LoadRoutingServiceProperties first runs. Only impedance and
        /// networkDataset.networkAttributes are read from it.
        /// </summary>
        private JSONRoutingServiceProperties m_routingServiceProperties;

        /// <summary>
        /// Maps a restriction name to its enabled flag, and a repeated name keeps the last value
        /// set. In this class only CopyTo reads it back.
        /// </summary>
        private Dictionary<string,bool> m_restrictions = new Dictionary<string, bool>();

        #region Serialization classes

        [ComVisible(false)]
        public class JSONRoutingServiceProperties
        {
            public string layerName = string.Empty;
            public string layerType = string.Empty;
            public double? currentVersion;
            public string impedance = string.Empty;
            public string[] restrictions;
            public double? snapTolerance;
            public string snapToleranceUnits = string.Empty;
            public double? maxSnapTolerance;
            public bool? ignoreInvalidLocations;
            public string restrictUTurns = string.Empty;
            public string[] accumulateAttributeNames;
            public JSONNetworkAttributeValue[] attributeParameterValues;
            public JSONSpatialReference outputSpatialReference;
            public bool? useHierarchy;
            public string hierarchyAttributeName;
            public int? hierarchyLevelCount;
            public int[] hierarchyMaxValues;
            public int[] hierarchyNumTransitions;

            public class JSONNetworkClass
            {
                public class JSONNetworkClassField
                {
                    public string fieldName = string.Empty;
                    public string[] candidateFields;

                    public object defaultValue;
                }

                public string className = string.Empty;

                public JSONNetworkClassField[] fields;
            }

            public JSONNetworkClass[] networkClasses;

            public class JSONNetworkDataset
            {
                public string name = string.Empty;

                public JSONNetworkAttribute[] networkAttributes;
            }

            public JSONNetworkDataset networkDataset;

            public string outputPolygons = string.Empty;
            public string outputLines = string.Empty;

            public bool? hasM;
            public bool? hasZ;

            public double[] defaultBreaks;
            public bool? splitPolygonsAtBreaks;
            public bool? mergeSimilarPolygonRanges;
            public object excludeSourcesFromPolygons;
            public bool? splitLinesAtBreaks;
            public bool? overlapLines;
            public bool? includeSourceInformationOnLines;
            public bool? overlapPolygons;
            public bool? trimOuterPolygon;
            public double? trimPolygonDistance;
            public string trimPolygonDistanceUnits = string.Empty;

            public string travelDirection = string.Empty;        // esriNATravelDirectionToFacility
            public object timeOfDay;                // milliseconds since Jan 1, 1970 (see https://developers.arcgis.com/en/rest-api-headers/index.html?uJSON=date)
            public string timeOfDayUsage = string.Empty; // { "esriNATODNotUsed" | "esriNATODStartTime" | "esriNATODEndTime" }
        }

        /// <summary>
        /// Only saPolygons is read from the solve response. Its features are sorted in Solve and
        /// converted in CreateServiceAreas.
        /// </summary>
        [ComVisible(false)]
        private class JSONResultServiceAreas
        {
            public JSONRecordSet<JSONPolygonGeometry> saPolygons;
        }

        #endregion

        /// <summary>
        /// FindImpedanceAttribute compares this against a network attribute's units string. The
        /// CalcMethod setter replaces it for distance or time and leaves it unchanged for the
        /// travel mode method.
        /// </summary>
        private string m_distanceUnit = "esriMiles";

        public bool BuildNonOverlappedAreas { set { /* not supported */ } }

        public bool BuildTraversedStreets { set { /* not supported */ } }
        /// <summary>
        /// The getter is private and is used only by CreateParameters. For example, setting
        /// esriBAServiceAreaByTime stores "esriNAUMinutes", so FindImpedanceAttribute then looks
        /// for a cost attribute measured in minutes.
        /// </summary>
        public int CalcMethod
        {
            private get
            {
                return (int)m_calcMethod;
            }

            set
            {
                m_calcMethod = (esriBAServiceAreaCalcMethod)value;
                if (m_calcMethod == esriBAServiceAreaCalcMethod.esriBAServiceAreaByDistance)
                {
                    m_distanceUnit = "esriNAUMiles";
                }
                else if (m_calcMethod == esriBAServiceAreaCalcMethod.esriBAServiceAreaByTime)
                {
                    m_distanceUnit = "esriNAUMinutes";
                }
            }
        }

        private List<IPoint> m_facilities = new List<IPoint>();

        public string CostFieldName { get { throw new NotSupportedException(); } }
        public bool CreateDetailedBorder
        {
            set { throw new NotSupportedException(); }
        }

        public bool Donut { set { m_donut = value; } }

        /// <summary>
        /// Expects an object[]. The list is cleared first, so each assignment replaces the earlier
        /// facilities, and entries that are not IPoint are skipped. A facility's position in this
        /// list becomes its Name attribute in the request.
        /// </summary>
        public object Facilities
        {
            set
            {
                m_facilities.Clear();
                foreach (object facility in (object[])value)
                {
                    IPoint p = facility as IPoint;
                    if (p != null)
                    {
                        m_facilities.Add(p);
                    }
                }
            }
        }

        public object FacilitiesIDs { set { /* not supported */ } }

        public bool IsSupportedDatasetType(esriNetworkDatasetType eDsType)
        {
            return false;
        }

        public bool JoinTraversedStreetsAttributes { set { /* not supported */ } }

        /// <summary>
        /// Expects a double[] of break values, sent in order as defaultBreaks. CreateParameters
        /// reads element 0 unconditionally, so at least one break must be set before Solve.
        /// </summary>
        public object Radii
        {
            set
            {
                double[] val = (double[])value;
                m_radii = new double[val.Length];
                for (int i = 0; i < val.Length; i++)
                {
                    m_radii = val;
                }
            }
        }

        /// <summary>
        /// Null until the first Solve completes. After that it holds one geometry per returned
        /// polygon, ordered by facility and then by break.
        /// </summary>
        public object ResultServiceAreas
        {
            get { return m_resultServiceAreas; }
        }

        public IFields TraversedStreetsFields
        {
            get { return null; }
        }

        public object ResultTraversedStreets
        {
            get { return null; }
        }

        #region Data elements

        /// <summary>
        /// Downloads the service description at most once per signed-in user. It then resolves the
        /// default impedance attribute by matching its name against impedance, and that attribute
        /// stays null when no name matches.
        /// </summary>
        private void LoadRoutingServiceProperties()
        {
            if ((m_routingServiceProperties == null) || (m_agoUser != AGOUtilities.AGOUserName))
            {
                string url = ArcGISOnline.PortalDescription.helperServices.serviceArea.URL;
                string response = ArcGISOnline.getResponse(url, "f=pjson", null, true);
                m_routingServiceProperties = Json.Deserialize<JSONRoutingServiceProperties>(response);
                m_defaultImpedanceAttribute = m_routingServiceProperties.networkDataset.networkAttributes.FirstOrDefault(x => x.name == m_routingServiceProperties.impedance);
                m_agoUser = AGOUtilities.AGOUserName;
            }
        }

        private JSONNetworkAttribute m_defaultImpedanceAttribute;

        #endregion

        private object m_barriers;
        private object m_categories;
        private object m_speeds;
        private esriBAServiceAreaCalcMethod m_calcMethod;
        private bool m_donut;
        private double[] m_radii;
        private IGeometry[] m_resultServiceAreas;
        private IBATravelMode[] m_travelModes;
        private Dictionary<string, AgoTravelMode> m_name2TravelMode;
        private JSONTravelModeResults m_jsonTravelModes;

        /// <summary>
        /// Facilities and Radii must be set before this call. For the travel mode method,
        /// TravelMode must also be set, and the travel mode list must already be loaded, because
        /// m_name2TravelMode is filled only by LoadTravelModes.
        /// </summary>
        public void Solve()
        {
            AGOUtilities.CheckCredentials();

            string url = ArcGISOnline.PortalDescription.helperServices.serviceArea.URL;

            string request = CreateParameters();

            string response = ArcGISOnline.getResponse(url + "/solveServiceArea", request, null, true);

            JSONResultServiceAreas resultAreas = Json.Deserialize<JSONResultServiceAreas>(response);

            // features need to be sorted in a particular order for BA code to draw them correctly.
            // this goes counter to how the arcgis 'dissolve with multipart' functionality will work
            // which would be to draw inside polygons only over the previous polygons.
            // BA wants to have the inside polygon completely above the previously drawn on polygon.
            Array.Sort(resultAreas.saPolygons.features, new FeatureComparerClass());

            // Replaces any earlier results with the geometries from this response.
            CreateServiceAreas(resultAreas);
        }

        public bool SupportAdditionalTraversedAttributes { get { return false; } }

        public bool SupportDetailedBorders { get { return false; } }

        public bool SupportDonuts { get { return true; } }

        public bool SupportNonOverlappedAreas { get { return false; } }

        public bool SupportTraversedStreets { get { return false; } }

        public string Name { get { return RMW.GetStr("IDS_AGOSERVICEAREASOLVERDESCRIPTION", this); } }

        public string SolverID
        {
            get { return SOLVERID; }
        }

        /// <summary>
        /// CreateParameters casts the value to object[] and each element to IFeatureClass.
        /// </summary>
        public object NetworkBarriers { set { m_barriers = value; }}

        /// <summary>
        /// Both values are kept only so CopyTo can pass them on, since CreateParameters does not
        /// send them.
        /// </summary>
        void IDriveTimeRoadsSettings.SetRoadSpeeds(object strCategories, object dblSpeeds)
        {
            m_categories = strCategories;
            m_speeds = dblSpeeds;
        }

        void IDriveTimeRoadsSettings.EnableRestriction(string restrictionName, bool enable)
        {
            m_restrictions[restrictionName] = enable;
        }

        /// <summary>
        /// The cast to the interface is needed because these properties are explicit
        /// implementations. Road speeds are copied only when both arrays have been set.
        /// </summary>
        void IDriveTimeRoadsSettings.CopyTo(IDriveTimeRoadsSettings pOther)
        {
            var other = (IDriveTimeRoadsSettings)this;
            pOther.TimeOfDay = other.TimeOfDay;
            pOther.UseTimeOfDay = other.UseTimeOfDay;
            pOther.DirectionTowardsFacility = other.DirectionTowardsFacility;

            if (m_categories != null && m_speeds != null)
            {
                pOther.SetRoadSpeeds(m_categories, m_speeds);
            }

            foreach (var restriction in m_restrictions)
            {
                pOther.EnableRestriction(restriction.Key, restriction.Value);
            }
        }

        /// <summary>
        /// Chooses whether CreateParameters sends esriNATravelDirectionToFacility or
        /// esriNATravelDirectionFromFacility.
        /// </summary>
        bool IDriveTimeRoadsSettings.DirectionTowardsFacility { get; set; }

        /// <summary>
        /// When true, CreateParameters adds timeOfDay, built from TimeOfDay.
        /// </summary>
        bool IDriveTimeRoadsSettings.UseTimeOfDay { get; set; }

        DateTime IDriveTimeRoadsSettings.TimeOfDay { get; set; }

        /// <summary>
        /// Reloads when no default name is known, when nothing is cached yet, or when the user has
        /// changed. If the default ID matches no parsed mode, m_defaultTravelMode stays empty, so
        /// the next access requests the list again.
        /// </summary>
        private void LoadTravelModes()
        {
            if (string.IsNullOrEmpty(m_defaultTravelMode) || (m_jsonTravelModes == null) || (m_agoUser != AGOUtilities.AGOUserName))
            {
                AGOUtilities.CheckCredentials();

                string url = ArcGISOnline.PortalDescription.helperServices.routingUtilities.URL;
                string response = ArcGISOnline.getResponse(url + "/GetTravelModes/execute", "f=json", null, true);
                m_jsonTravelModes = Json.Deserialize<JSONTravelModeResults>(response);

                // Response gives back travel modes as recordset with all travel modes as TEXT serialized(!) as JSON, each row per travel mode.
                // each travel mode has the same structure (impedancy, name, id, restrictions, useHierarchy, attributeParameterValues...)
                string defaultTravelModeID = string.Empty;
                foreach (JSONTravelModeResult result in m_jsonTravelModes.results)
                {
                    if (result.paramName == "supportedTravelModes")
                    {
                        m_travelModes = ParseTravelModes(result);
                    }
                    else if (result.paramName == "defaultTravelMode")
                    {
                        defaultTravelModeID = (string)result.value;
                    }
                }
                if (m_travelModes != null)
                {
                    IBATravelMode defaultTravelMode = m_travelModes.FirstOrDefault(x => x.ID == defaultTravelModeID);
                    if (defaultTravelMode != null)
                    {
                        m_defaultTravelMode = defaultTravelMode.Name;
                    }
                }
                m_agoUser = AGOUtilities.AGOUserName;
            }
        }

        /// <summary>
        /// Each feature's attributes carry TravelModeId, Name and TravelMode, where TravelMode is
        /// JSON text. That text is parsed only to find the impedance attribute's units, and the raw
        /// text is kept so CreateParameters can send it back unchanged. When two modes share a
        /// name, the later one wins in m_name2TravelMode. The returned array is sorted by name, so
        /// GetTravelMode indexes follow alphabetical order rather than response order.
        /// </summary>
        private AgoTravelMode[] ParseTravelModes(JSONTravelModeResult result)
        {
            Dictionary<string,object> res = result.value as Dictionary<string, object>;
            object[] features = res["features"] as object[];
            AgoTravelMode[] travMode = new AgoTravelMode[features.Length];
            m_name2TravelMode = new Dictionary<string, AgoTravelMode>();
            for (int i = 0; i < features.Length; ++i)
            {
                object feature = features[i];
                Dictionary<string,object> f = feature as Dictionary<string, object>;
                Dictionary<string, object> attributes = f["attributes"] as Dictionary<string, object>;

                string TravelMode = (string)attributes["TravelMode"];
                JSONTravelModeMetadata metadata = Json.Deserialize<JSONTravelModeMetadata>(TravelMode);

                travMode[i] = new AgoTravelMode
                {
                    ID = (string)attributes["TravelModeId"],
                    Name = (string)attributes["Name"],
                    Units = GetImpedanceAttributeUnits(metadata.impedanceAttributeName),
                    TravelMode = TravelMode,
                };

                m_name2TravelMode[travMode[i].Name] = travMode[i];
            }

            return travMode.OrderBy(x => x.Name).ToArray();            
        }

        /// <summary>
        /// Loads the service description first, because the units come from the network attribute
        /// whose name matches. Any unit string not listed below maps to esriNAUUnknown.
        /// </summary>
        private int GetImpedanceAttributeUnits(string impedanceAttributeName)
        {
            LoadRoutingServiceProperties();
            JSONNetworkAttribute attribute = m_routingServiceProperties.networkDataset.networkAttributes.FirstOrDefault(x => x.name == impedanceAttributeName);
            switch (attribute.units)
            {
                case ("esriNAUInches"):
                    return (int)esriNetworkAttributeUnits.esriNAUInches;                        
                case "esriNAUPoints":
                    return (int)esriNetworkAttributeUnits.esriNAUPoints;
                case "esriNAUFeet":
                    return (int)esriNetworkAttributeUnits.esriNAUFeet;
                case "esriNAUYards":
                    return (int)esriNetworkAttributeUnits.esriNAUYards;
                case "esriNAUMiles":
                    return (int)esriNetworkAttributeUnits.esriNAUMiles;
                case "esriNAUNauticalMiles":
                    return (int)esriNetworkAttributeUnits.esriNAUNauticalMiles;
                case "esriNAUMillimeters":
                    return (int)esriNetworkAttributeUnits.esriNAUMillimeters;
                case "esriNAUCentimeters":
                    return (int)esriNetworkAttributeUnits.esriNAUCentimeters;
                case "esriNAUMeters":
                    return (int)esriNetworkAttributeUnits.esriNAUMeters;
                case "esriNAUKilometers":
                    return (int)esriNetworkAttributeUnits.esriNAUKilometers;
                case "esriNAUDecimalDegrees":
                    return (int)esriNetworkAttributeUnits.esriNAUDecimalDegrees;
                case "esriNAUDecimeters":
                    return (int)esriNetworkAttributeUnits.esriNAUDecimeters;
                case "esriNAUSeconds":
                    return (int)esriNetworkAttributeUnits.esriNAUSeconds;
                case "esriNAUMinutes":
                    return (int)esriNetworkAttributeUnits.esriNAUMinutes;
                case "esriNAUHours":
                    return (int)esriNetworkAttributeUnits.esriNAUHours;
                default:
                    return (int)esriNetworkAttributeUnits.esriNAUUnknown;
            }
        }

        /// <summary>
        /// Reading this property triggers LoadTravelModes, so it may make a network request.
        /// </summary>
        public string DefaultTravelMode
        {
            get
            {
                LoadTravelModes();
                return m_defaultTravelMode;
            }
        }

        /// <summary>
        /// Returns 0 when the response contained no supportedTravelModes result.
        /// </summary>
        public int TravelModeCount
        {
            get
            {
                LoadTravelModes();
                if (m_travelModes == null)
                {
                    return 0;
                }
                return m_travelModes.Length; 
            }
        }

        /// <summary>
        /// Idx indexes the name-sorted array, and a value outside 0 to TravelModeCount-1 throws.
        /// </summary>
        public IBATravelMode GetTravelMode(int Idx)
        {
            LoadTravelModes();
            return m_travelModes[Idx];
        }

        /// <summary>
        /// Returns null for an unknown name, because TryGetValue sets mode to its default value.
        /// </summary>
        public IBATravelMode GetTravelModeByName(string travModeName)
        {
            LoadTravelModes();
            AgoTravelMode mode;
            m_name2TravelMode.TryGetValue(travModeName, out mode);
            return mode;
        }
        /// <summary>
        /// Used as the key into m_name2TravelMode, and only when CalcMethod is the travel mode
        /// method.
        /// </summary>
        public string TravelMode { private get; set; }

        private string m_defaultTravelMode = string.Empty;

        /// <summary>
        /// Builds the request body as key=value pairs joined by "&amp;". For the time method with
        /// breaks {5,10}, one facility and Donut true, the output contains
        /// impedanceAttributeName=…&amp;travelDirection=esriNATravelDirectionFromFacility&amp;f=json&amp;defaultBreaks=5,10&amp;facilities={…}&amp;splitPolygonsAtBreaks=True.
        /// When no attribute is found, the string begins directly with "&amp;".
        /// </summary>
        private string CreateParameters()
        {
            StringBuilder sb = new StringBuilder();

            if (CalcMethod == (int)(esriBAServiceAreaCalcMethod.esriBAServiceAreaByTravelMode))
            {
                sb.Append("travelMode=");
                sb.Append(m_name2TravelMode[TravelMode].TravelMode);
            }
            else
            {
                string attribute = FindImpedanceAttribute();
                if (!string.IsNullOrEmpty(attribute))
                {
                    sb.Append("impedanceAttributeName=");
                    sb.Append(attribute);
                }
            }

            // Sends the time as milliseconds since the 1970 epoch, without converting the DateTime
            // kind, and marks it as not UTC. For example, a time exactly one day after the epoch
            // is sent as 86400000.
            if (((IDriveTimeRoadsSettings)this).UseTimeOfDay)
            {
                sb.Append("&timeOfDay=");
                var origin = new DateTime(1970, 1, 1);
                var offset = ((IDriveTimeRoadsSettings)this).TimeOfDay - origin;
                sb.Append(offset.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
                sb.Append("&timeOfDayIsUTC=false");
            }

            if (((IDriveTimeRoadsSettings)this).DirectionTowardsFacility)
            {
                sb.Append("&travelDirection=");
                sb.Append("esriNATravelDirectionToFacility");
            }
            else
            {
                sb.Append("&travelDirection=");
                sb.Append("esriNATravelDirectionFromFacility");
            }
            sb.Append("&f=json");

            // The invariant culture keeps "." as the decimal separator, so {5, 7.5} becomes
            // "5,7.5".
            sb.Append("&defaultBreaks=");
            StringBuilder defaultBreaksBuilder = new StringBuilder();
            defaultBreaksBuilder.Append(Convert.ToString(m_radii[0], CultureInfo.InvariantCulture));
            for (int i = 1; i < m_radii.Length; i++)
            {
                defaultBreaksBuilder.Append(",");
                defaultBreaksBuilder.Append(Convert.ToString(m_radii[i], CultureInfo.InvariantCulture));
            }
            sb.Append(defaultBreaksBuilder.ToString());

            // Each point carries its own wkid, taken from its spatial reference's FactoryCode, and
            // its Name is its index in m_facilities.
            JSONFacilities facilities = new JSONFacilities();
            facilities.features = new JSONFeature<JSONPointGeometry>[m_facilities.Count];
            for (int i = 0; i < facilities.features.Length; i++)
            {
                IPoint facility = m_facilities[i];
                JSONFeature<JSONPointGeometry> json = new JSONFeature<JSONPointGeometry>();
                json.attributes.Add("Name", i);
                json.geometry.x = facility.X;
                json.geometry.y = facility.Y;
                json.geometry.spatialReference.wkid = facility.SpatialReference.FactoryCode;
                facilities.features[i] = json;
            }
            sb.Append("&facilities=");
            sb.Append(Json.Serialize(facilities));

            // bool.ToString yields "True" or "False". When Donut was set to true, this asks the
            // service to split polygons at each break.
            sb.Append("&splitPolygonsAtBreaks=" + m_donut.ToString());

            // Groups barrier classes by shape type so that each geometry kind goes to its own
            // request parameter. Classes with any other shape type are left out.
            if (m_barriers != null)
            {
                var list = m_barriers as object[];
                var list2 = list.GroupBy(x => ((IFeatureClass)x).ShapeType);
                foreach (var geometryGroup in list2)
                {
                    switch (geometryGroup.Key)
                    {
                        case esriGeometryType.esriGeometryPoint:
                            AddBarriersGroup(sb, "barriers", geometryGroup.Cast<IFeatureClass>().ToArray());
                            break;
                        case esriGeometryType.esriGeometryPolyline:
                            AddBarriersGroup(sb, "polylineBarriers", geometryGroup.Cast<IFeatureClass>().ToArray());
                            break;
                        case esriGeometryType.esriGeometryPolygon:
                            AddBarriersGroup(sb, "polygonBarriers", geometryGroup.Cast<IFeatureClass>().ToArray());
                            break;
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Collects every feature of every class in the group into one features array. Search is
        /// given a null filter, so all rows of each class are read.
        /// </summary>
        private void AddBarriersGroup(StringBuilder sb, string attributeName, IFeatureClass[] barriers)
        {
            BoundariesBuilder bounds = new BoundariesBuilder();
            bounds.BeginArray("features");

            foreach (IFeatureClass barrier in barriers)
            {
                IQueryFilter qf = new QueryFilterClass();
                qf.SubFields = barrier.OIDFieldName + "," + barrier.ShapeFieldName;
                IFeatureCursor cursor = barrier.Search(null, true);
                IFeature feature = null;
                while ((feature = cursor.NextFeature()) != null)
                {
                    bounds.Append(feature.Shape);
                }
            }
            bounds.EndArray();

            // The doubled braces produce literal braces, giving for example
            // &polygonBarriers={"type":"features", …}.
            sb.Append(String.Format("&{0}={{\"type\":\"features\", {1}}}", attributeName, bounds.BuildBoundaries().Json));
        }

        /// <summary>
        /// Prefers the service's default impedance attribute when its units match m_distanceUnit.
        /// Otherwise it takes the first cost attribute with matching units. For example, a
        /// minutes-based default combined with the distance method leads to a search for an
        /// esriNAUTCost attribute in esriNAUMiles. An empty result makes CreateParameters omit
        /// impedanceAttributeName.
        /// </summary>
        private string FindImpedanceAttribute()
        {
            LoadRoutingServiceProperties();

            // if attribute already specified, see if it has the same unit as requested
            if ((m_defaultImpedanceAttribute != null) && (m_defaultImpedanceAttribute.units == m_distanceUnit))
            {
                return m_defaultImpedanceAttribute.name;
            }

            // otherwise loop through attributes and find the first one we can use
            foreach (JSONNetworkAttribute attribute in m_routingServiceProperties.networkDataset.networkAttributes)
            {
                if ((attribute.usageType == "esriNAUTCost") && (attribute.units == m_distanceUnit))
                {
                    return attribute.name;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Produces one geometry per feature, in the sorted order, and uses the recordset's single
        /// wkid for all of them.
        /// </summary>
        private void CreateServiceAreas(JSONResultServiceAreas jsonResults)
        {
            // create the polygon objects using the geometry instance methods that set the spatial reference.
            SpatialReferenceEnvironmentClass srEnv = new SpatialReferenceEnvironmentClass();

            m_resultServiceAreas = new IGeometry[jsonResults.saPolygons.features.Length];
            for (int i = 0; i < m_resultServiceAreas.Length; i++)
            {
                JSONPolygonGeometry polygonJson = jsonResults.saPolygons.features[i].geometry;
                m_resultServiceAreas[i] = JSONPolygonGeometry.CreateIGeometry(polygonJson, jsonResults.saPolygons.spatialReference.wkid);
            }
        }

        /// <summary>
        /// Sorts by FacilityID ascending and then by ToBreak ascending. For example,
        /// (1,10),(0,10),(0,5) becomes (0,5),(0,10),(1,10). FacilityID is unboxed as int, so it
        /// must arrive as a boxed int.
        /// </summary>
        public class FeatureComparerClass : System.Collections.IComparer
        {
            #region IComparer Members

            int System.Collections.IComparer.Compare(object x, object y)
            {
                JSONFeature<JSONPolygonGeometry> xFeature = x as JSONFeature<JSONPolygonGeometry>;
                JSONFeature<JSONPolygonGeometry> yFeature = y as JSONFeature<JSONPolygonGeometry>;

                int xFacility = (int)xFeature.attributes["FacilityID"];
                int yFacility = (int)yFeature.attributes["FacilityID"];
                if (xFacility > yFacility)
                { return 1; }
                if (xFacility < yFacility)
                { return -1; }

                double dblXBreak = Convert.ToDouble(xFeature.attributes["ToBreak"]);
                double dblYBreak = Convert.ToDouble(yFeature.attributes["ToBreak"]);

                // For operands that are not strings, CaseInsensitiveComparer falls back to the
                // default comparer, so the two doubles are compared numerically.
                System.Collections.CaseInsensitiveComparer CIC = new System.Collections.CaseInsensitiveComparer();
                return CIC.Compare(dblXBreak, dblYBreak);
            }

            #endregion
        }
        #region Registration

        /// <summary>
        /// Runs during COM registration. It does nothing when the class has no Implemented
        /// Categories key.
        /// </summary>
        [ComRegisterFunction]
        [ComVisible(false)]
        public static void RegisterFunction(Type t)
        {
            string keyName = @"CLSID\{" + t.GUID.ToString() + @"}\Implemented Categories";
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);

            // For each object registered, register it as a member
            // of the BAServiceAreaSolverAlgorithm category.
            if (key != null)
            {
                key.CreateSubKey("{284ACAAB-2B4D-4B20-B2E1-0CF199860C92}");
            }
        }

        /// <summary>
        /// Reverses RegisterFunction by removing the same category subkey during COM
        /// unregistration.
        /// </summary>
        [ComUnregisterFunction]
        [ComVisible(false)]
        public static void UnregisterFunction(Type t)
        {
            string keyName = @"CLSID\{" + t.GUID.ToString() + @"}\Implemented Categories";
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (key != null)
            {
                key.DeleteSubKey("{284ACAAB-2B4D-4B20-B2E1-0CF199860C92}");
            }
        }

        #endregion
    }

    #region Travel modes

    /// <summary>
    /// One entry of a travel mode's attributeParameterValues, read from the TravelMode JSON text.
    /// </summary>
    public class JSONTravelModeAttributeParameterValue
    {
        public string parameterName { get; set; }
        public string attributeName { get; set; }
        public object value { get; set; }
    }

    /// <summary>
    /// Parsed from each travel mode's TravelMode text. Here only impedanceAttributeName is read.
    /// </summary>
    public class JSONTravelModeMetadata
    {
        public string description = string.Empty;
        public string impedanceAttributeName = string.Empty;
        public string simplificationToleranceUnits = string.Empty;
        public string uturnAtJunctions = string.Empty;
        public string timeAttributeName = string.Empty;
        public string distanceAttributeName = string.Empty;
        public string type = string.Empty;
        public string id = string.Empty;
        public string name = string.Empty;
        public JSONTravelModeAttributeParameterValue[] attributeParameterValues;
        public string[] restrictionAttributeNames;

        public bool useHierarchy;
        public int simplificationTolerance;
    }

    /// <summary>
    /// value is typed object because it holds the default mode ID string for defaultTravelMode, and
    /// a dictionary with a features array for supportedTravelModes.
    /// </summary>
    [ComVisible(false)]
    public class JSONTravelModeResult
    {
        public string paramName = string.Empty;
        public string dataType = string.Empty;
        public object value = string.Empty;
    }

    [ComVisible(false)]
    public class JSONTravelModeResults
    {
        public JSONTravelModeResult[] results;
    }

    #endregion

    #region Input classes

    /// <summary>
    /// FindImpedanceAttribute matches on name, units and usageType, and GetImpedanceAttributeUnits
    /// maps units to the enum.
    /// </summary>
    [ComVisible(false)]
    public class JSONNetworkAttribute
    {
        public string name = string.Empty;
        public string units;
        public string dataType = string.Empty;
        public string usageType = string.Empty;
        public string[] parameterNames;
        public string restrictionUsageParameterName = string.Empty;
    }


    [ComVisible(false)]
    public class JSONNetworkAttributeValue
    {
        public string attributeName = string.Empty;
        public string parameterName = string.Empty;
        public object value;
    }
    
    #endregion

    #region ArcGIS Object Serialization

    /// <summary>
    /// The constructor creates the geometry, so callers can set its fields right away, as
    /// CreateParameters does. T must have a public parameterless constructor, or
    /// Activator.CreateInstance throws.
    /// </summary>
    [ComVisible(false)]
    public class JSONFeature<T>
    {
        public T geometry;
        public Hashtable attributes = new Hashtable();

        public JSONFeature()
        {
            Type argType = typeof(T);
            geometry = (T)Activator.CreateInstance(argType);
        }
    }

    /// <summary>
    /// A feature whose geometry is left untyped, for responses whose geometry shape varies.
    /// </summary>
    [ComVisible(false)]
    public class JSONFeatureAnyGeom
    {
        public object geometry;
        public Hashtable attributes = new Hashtable();
    }

    /// <summary>
    /// spatialReference applies to every feature, and CreateServiceAreas passes its wkid for each
    /// polygon.
    /// </summary>
    [ComVisible(false)]
    public class JSONRecordSet<T>
    {
        public string geometryType = string.Empty;
        public JSONSpatialReference spatialReference;
        public JSONFeature<T>[] features;
        private Hashtable fieldAliases = new Hashtable();
    }

    /// <summary>
    /// spatialReference is created up front so that its wkid can be assigned directly.
    /// </summary>
    [ComVisible(false)]
    public class JSONPointGeometry
    {
        public double x;
        public double y;
        public JSONSpatialReference spatialReference = new JSONSpatialReference();
    }

    /// <summary>
    /// Serialized as the facilities request parameter.
    /// </summary>
    [ComVisible(false)]
    public class JSONFacilities
    {
        public JSONFeature<JSONPointGeometry>[] features;
    }

    #endregion

    /// <summary>
    /// Describes the online engine as a service area algorithm. SolverID links this entry to
    /// AGOServiceAreaSolver.
    /// </summary>
    public class AgoServiceAreaAlgorithm : ServiceAreaAlgorithm
    {
        public const string NAME = "ArcGisOnlineDriveTimeEngineAlgorithm";

        #region ServiceAreaAlgorithm Implementation

        public override string Name
        {
            get
            {
                return NAME;
            }
        }

        public override string Alias
        {
            get
            {
                return localization.IDS_AGOSERVICEAREASOLVERALGORITHMALIAS;
            }
        }

        public override string SolverID
        {
            get
            {
                return AGOServiceAreaSolver.SOLVERID;
            }
        }

        /// <summary>
        /// Returns false, so this algorithm is not offered as the default choice.
        /// </summary>
        public override bool Default
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reports that this algorithm does not use a street hierarchy.
        /// </summary>
        public override bool UseStreetHierarchy
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Matches the solver, whose SupportTraversedStreets is also false.
        /// </summary>
        public override bool SupportsTraversedStreets
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
