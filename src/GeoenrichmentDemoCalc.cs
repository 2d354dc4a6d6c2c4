/*
 * Gets demographic values from the online geoenrichment enrich endpoint for several kinds of study
 * area: features, geometries, points with buffer radii, or standard geography IDs. Each is first
 * turned into study-area JSON. Each calculating entry point funnels into
 * CalculateBoundaries(EnrichParameters), which calls Enrich to build the query string, send the
 * request and deserialize the reply. It then turns every returned feature into an
 * OnlineDemocalcFeature. GetIntersectingFeaturesIDs also calls Enrich, but with intersection
 * options and no variables, to find standard geography IDs under a geometry. The default country
 * decides the sourceCountry of every request, and each raw reply is published through
 * GEResponseObtained before it is checked for errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;

using BABusinessObjectsLib;
using BACommonInterfacesLib;

using dalraRa.Common.GEClient;
using dalraRa.BAOClient;
using dalraRa.Common.GERetries;

namespace dalraRa.Common {
    public class GeoenrichmentDemoCalc
    {
        /// <summary>
        /// Raised with the raw JSON of every enrich reply, before the HTML error check; being
        /// static, its handlers receive replies from all callers.
        /// </summary>
        public static event Action<string> GEResponseObtained;
        public const string c_sourceCountryAttrName = "sourceCountry";
        public const string c_dcMethodInfoAttrName = "aggregationMethod";
        internal const string IDField = "ID";
        /// <summary>
        /// Enrich names the intersecting-geography request with geocontextName, and formatting
        /// geocontextTemplate with it and IDField gives the reply attribute geocontext_X_ID that
        /// GetIntersectingFeaturesIDs reads, so these three must stay in step.
        /// </summary>
        private const string geocontextName = "X";
        private const string geocontextTemplate = "geocontext_{0}_{1}";
        /// <summary>
        /// Doubled braces are literal braces for string.Format; the placeholders are item id,
        /// token, portal URL and the unquoted outfield list.
        /// </summary>
        private const string c_portalVariableItemTemplate = "{{\"itemid\":\"{0}\",\"token\":\"{1}\",\"url\":\"{2}\",\"outfields\":[{3}]}}";

        /// <summary>
        /// Gets the demographic summaries of the given features
        /// </summary>
        /// <param name="features">The features to summarize</param>
        /// <param name="summarizations">The variables to calculate</param>
        /// <param name="useCheapRequest">Whether the results are not going to be stored</param>
        public static IEnumerable<IBADemoCalcSummary> CalculateFeatures(IEnumerable<IFeature> features, IEnumerable<Variable> summarizations, bool useCheapRequest = false)
        {
            string onlineHierarchy;
            // When Create yields standard-geography boundaries, the request may go by layer and
            // IDs rather than by shapes.
            StdGeoLevelBoundaries stdBoundary = StdGeoLevelBoundaries.Create(features);

            if (stdBoundary != null)
            {
                // Standard geography requests are refused with a user-facing message when the
                // default country is global.
                if (Geoenrichment.IsGlobal(Geoenrichment.DefaultCountryInfo))
                    throw new BAUserInfoException(res.localization.IDS_AGO_STDGEO_GLOBAL_ERROR);

                IEnumerable<Geoenrichment.GeoLevelDescription> GeoLevels = Geoenrichment.GetUsableLevels(out onlineHierarchy, Geoenrichment.DefaultCountryInfo.id);

                // Only a layer listed among the usable levels of the default country takes the
                // standard path; otherwise control falls through and the feature shapes are sent.
                if (GeoLevels.Any(x => x.Id == stdBoundary.LayerID))
                    return CalculateStdBoundaries(stdBoundary, summarizations, useCheapRequest);
            }

            // If the features are polygons, just do the estimates
            Boundaries b = new Boundaries(features.Select(feature => feature.Shape));

            // Select keeps the result lazy: no request is sent until the caller enumerates it, and
            // enumerating twice sends it twice.
            return CalculateBoundaries(b.Json, summarizations, useCheapRequest).Select(x => x.Summary);
        }

        /// <summary>
        /// Given pre-existing geometries, this method will get their demographic summaries
        /// </summary>
        public static IEnumerable<IBADemoCalcSummary> CalculateGeometries(IEnumerable<IGeometry> geometries, IEnumerable<Variable> summarizations, bool useCheapRequest = false)
        {
            string boundariesJson = new Boundaries(geometries).Json;

            var results = CalculateBoundaries(boundariesJson, summarizations, useCheapRequest);

            return results.Select(x => x.Summary);
        }

        public static IEnumerable<OnlineDemocalcFeature> CalculateBuffers(IEnumerable<IPoint> points, IEnumerable<Variable> summarizations, bool useCheapRequest, esriUnits units, IEnumerable<double> radii, bool returnGeometry = false)
        {
            // Straight-line distance makes Enrich request ring buffers around each point for every
            // radius.
            string boundariesJson = new Boundaries(points).Json;

            return CalculateBoundaries(
                boundariesJson,
                summarizations,
                useCheapRequest,
                esriDistanceCalcType.esriDistanceCalcStraightLine,
                (int)units,
                radii,
                returnGeometry);
        }

        /// <summary>
        /// With the default invalid calcType and null radii no buffer options are sent; only
        /// maximum drive time or drive distance produce drive-time buffers, and any other calcType
        /// gives rings.
        /// </summary>
        public static IEnumerable<OnlineDemocalcFeature> CalculateDriveTimes(
            IEnumerable<IPoint> points,
            IEnumerable<Variable> summarizations,
            bool useCheapRequest,
            esriDistanceCalcType calcType = esriDistanceCalcType.esriDistanceCalcInvalid,
            int units = (int)esriUnits.esriMeters,
            IEnumerable<double> radii = null,
            bool returnGeometry = false)
        {
            string boundariesJson = new Boundaries(points).Json;

            return CalculateBoundaries(
                boundariesJson,
                summarizations,
                useCheapRequest,
                calcType,
                units,
                radii,
                returnGeometry);
        }

        /// <summary>
        /// Sends layer-and-ID study areas along with the hierarchy from GetOnlineHierarchyName;
        /// geometry is never returned.
        /// </summary>
        internal static IEnumerable<IBADemoCalcSummary> CalculateStdBoundaries(StdGeoLevelBoundaries boundaries, IEnumerable<Variable> summarizations, bool useCheapRequest = false)
        {
            return CalculateBoundaries(
                boundaries.Json,
                summarizations,
                useCheapRequest,
                esriDistanceCalcType.esriDistanceCalcInvalid,
                (int)esriUnits.esriMeters,
                null,
                false,
                GetOnlineHierarchyName(boundaries))
                .Select(x => x.Summary);
        }

        /// <summary>
        /// Prefers the hierarchy stored on the boundaries. Otherwise it takes the first hierarchy
        /// of the default country whose datasets contain the boundaries' dataset. If none matches
        /// it returns an empty string, and Enrich then leaves the hierarchy out of usedata.
        /// </summary>
        internal static string GetOnlineHierarchyName(StdGeoLevelBoundaries boundaries)
        {
            string hierarchyName = boundaries.OnlineHierarchy;

            if (string.IsNullOrEmpty(hierarchyName))
            {
                // look for the hierarchy that holds the dataset of the boundaries
                GEHierarchy hierarchy = Geoenrichment.DefaultCountryInfo.Hierarchies.FirstOrDefault(x => x.datasets.Contains(boundaries.DatasetID));
                hierarchyName = hierarchy != null ? hierarchy.id : string.Empty;
            }

            return hierarchyName;
        }

        /// <summary>
        /// Get the ids of the features intersecting a Boundaries geometry
        /// </summary>
        /// <param name="boundaries">A Json that represents a Boundaries geometry (i.e. encapsulated in a Boundaries object)</param>
        /// <param name="layer">The boundary layer of the features intersecting the boundaries parameter</param>
        /// <param name="spRelation">The type of intersection</param>
        public static string[][] GetIntersectingFeaturesIDs(string boundaries, string layer, esriSpatialRelEnum spRelation)
        {
            // Brackets turn the single boundaries object into the studyareas array; no variables
            // are requested, only the intersecting IDs.
            var p = new EnrichParameters
            {
                BoundariesJson = "[" + boundaries + "]",
                Summarizations = null,
                UseCheapRequest = false,
                CalcType = esriDistanceCalcType.esriDistanceCalcInvalid,
                Units = (int)esriUnits.esriUnknownUnits,
                Radii = null,
                ReturnGeometry = false,
                IntersectionInfo = new EnrichParameters.IntersectionParameters() { LayerID = layer, SpatialRelation = spRelation }
            };

            JSONEnrich enrichResponse = Enrich(p);

            // Only the first result and its first feature set are read; without a feature set no
            // ID lists come back.
            if (enrichResponse.results[0].value.FeatureSet.Length == 0)
                return new string[0][];

            JSONFeature[] jSONFeatures = enrichResponse.results[0].value.FeatureSet[0].features;

            string geocontextAttribute = string.Format(geocontextTemplate, geocontextName, IDField);

            // Each returned feature carries a comma-separated ID list, split into one array per
            // feature: "01,02" becomes ["01","02"].
            return jSONFeatures.Select(x => ((string)x.attributes[geocontextAttribute]).Split(',')).ToArray();
        }

        /// <summary>
        /// Gets the demographic summaries of standard geography features given by their IDs
        /// </summary>
        /// <param name="country">The country of the original features (i.e. where the big feature is, not th intersecting area)</param>
        /// <param name="layer">The standard geography layer of the features</param>
        /// <param name="ids">The IDs of the features</param>
        public static IEnumerable<OnlineDemocalcFeature> CalculateBoundaries(string country, string layer, string[] ids, IEnumerable<Variable> summarizations, bool useCheapRequest, bool returnGeometry = false)
        {
            // Joining with quote-comma-quote inside outer quotes forms a JSON string array: ids A
            // and B give ["A","B"], and an empty ids array gives [""].
            string idsString = string.Join("\",\"", ids);
            // The study area names country, layer and IDs instead of a geometry; doubled braces
            // are literal.
            string boundariesJson = string.Format("[{{\"sourceCountry\":\"{0}\",\"layer\":\"{1}\",\"ids\":[\"{2}\"]}}]", country, layer, idsString);
            return CalculateBoundaries(
                boundariesJson,
                summarizations,
                useCheapRequest,
                esriDistanceCalcType.esriDistanceCalcInvalid,
                (int)esriUnits.esriMeters,
                null,
                returnGeometry);
        }

        public static IEnumerable<OnlineDemocalcFeature> GetStandardGeographiesByExtent(IGeometry extent, string layerID, IEnumerable<Variable> summarizations)
        {
            var extentBoundary = new Boundaries(extent);

            // Only the first study area exists here, so only its ID list is used; a reply with no
            // feature set gives no features.
            string[] ids = GetIntersectingFeaturesIDs(extentBoundary.Json, layerID, esriSpatialRelEnum.esriSpatialRelIntersects).FirstOrDefault();
            if (ids == null)
                return new OnlineDemocalcFeature[0];

            // Geometry is requested so each returned geography carries its shape as well as its
            // values.
            return CalculateBoundaries(
                Geoenrichment.DefaultCountryInfo.id,
                layerID,
                ids,
                summarizations.ToArray(),
                false,
                true);
        }

        /// <summary>
        /// Holds every option of one enrich request; the defaults mean no buffers, meters, no
        /// intersection and no hierarchy.
        /// </summary>
        private class EnrichParameters
        {
            public string BoundariesJson = string.Empty;
            public IEnumerable<Variable> Summarizations;
            public bool UseCheapRequest;
            public esriDistanceCalcType CalcType = esriDistanceCalcType.esriDistanceCalcInvalid;
            public int Units = (int)esriUnits.esriMeters;
            public IEnumerable<double> Radii;
            public bool ReturnGeometry;
            /// <summary>
            /// When set, Enrich adds an intersecting-geographies request for IDs of this layer.
            /// </summary>
            public IntersectionParameters IntersectionInfo;
            public string OnlineHierarchy = string.Empty;

            public class IntersectionParameters
            {
                public esriSpatialRelEnum SpatialRelation;
                public string LayerID = string.Empty;
            }
        }

        /// <summary>
        /// An iterator: the request is sent only when enumeration starts, and every new enumeration
        /// sends it again.
        /// </summary>
        private static IEnumerable<OnlineDemocalcFeature> CalculateBoundaries(EnrichParameters p)
        {
            var enrichResponse = Enrich(p);
            // Only the first result's first feature set is used; an empty feature set yields
            // nothing.
            if (enrichResponse.results[0].value.FeatureSet.Length == 0)
            {
                yield break;
            }
            JSONFeature[] jSONFeatures = enrichResponse.results[0].value.FeatureSet[0].features;
            foreach (JSONFeature json in jSONFeatures)
            {
                // Starts from every attribute returned for the feature, then rewrites each
                // requested variable under its full name.
                SimpleDemoCalcSummary summary = new SimpleDemoCalcSummary(json.attributes.Count);

                summary.Values.AddRange(json.attributes);

                foreach (Variable v in p.Summarizations)
                {
                    object value;
                    // The reply keys variables by the name part before the first dot, so a
                    // variable named A.B is looked up as A and stored back as A.B.
                    if (!summary.Values.TryGetValue(v.Name.Split('.')[0], out value))
                    {
                        // A missing variable aborts the whole enumeration; the message shows an
                        // empty country id for a global default country.
                        var ctry = Geoenrichment.DefaultCountryInfo;
                        var ctryID = Geoenrichment.IsGlobal(ctry) ? "" : ctry.id;
                        throw new BAException(string.Format("The following variable was not returned from AGO API: {0}. CountryID: {1}", v.Name, ctryID));
                    }

                    // All numeric types become double, so an int 1200 is stored as 1200.0.
                    if (value is short || value is int || value is long || value is decimal || value is float || value is double)
                    {
                        summary.Values[v.Name] = Convert.ToDouble(value);
                    }
                    else if (value is string)
                    {
                        summary.Values[v.Name] = value;
                    }
                    else if (value == null)
                    {
                        // A null becomes NaN for double and single fields so numeric consumers
                        // still get a number; other field types keep null.
                        if (v.FieldType == esriFieldType.esriFieldTypeDouble || v.FieldType == esriFieldType.esriFieldTypeSingle)
                        {
                            summary.Values[v.Name] = double.NaN;
                        }
                        else
                        {
                            summary.Values[v.Name] = value;
                        }
                    }
                    else
                    {
                        // Any other value type, such as a bool, is rejected.
                        throw new BAException(string.Format("Incorrect type of variable {0}", v.Name));
                    }
                }

                IGeometry geometry = null;

                // Geometry is built only when the reply includes it, using the wkid of the feature
                // set's spatial reference.
                if (json.geometry != null)
                {
                    geometry = JSONPolygonGeometry.CreateIGeometry(json.geometry, enrichResponse.results[0].value.FeatureSet[0].spatialReference.wkid);
                }

                yield return new OnlineDemocalcFeature(summary, geometry);
            }
        }

        /// <summary>
        /// Gets the demographic summary using the AGO REST API
        /// </summary>
        /// <param name="boundariesJson">The polygon in Json format</param>
        internal static IEnumerable<OnlineDemocalcFeature> CalculateBoundaries(
            string boundariesJson,
            IEnumerable<Variable> summarizations,
            bool useCheapRequest,
            esriDistanceCalcType calcType = esriDistanceCalcType.esriDistanceCalcInvalid,
            int units = (int)esriUnits.esriMeters,
            IEnumerable<double> radii = null,
            bool returnGeometry = false,
            string onlineHierarchy = "")
        {
            // Copies the arguments into parameters without intersection info and defers to the
            // iterator, so nothing is sent until enumeration.
            EnrichParameters p = new EnrichParameters();
            p.BoundariesJson = boundariesJson;
            p.Summarizations = summarizations;
            p.UseCheapRequest = useCheapRequest;
            p.CalcType = calcType;
            p.Units = units;
            p.Radii = radii;
            p.ReturnGeometry = returnGeometry;
            p.OnlineHierarchy = onlineHierarchy;
            return CalculateBoundaries(p);
        }

        private static JSONEnrich Enrich(EnrichParameters p)
        {
            CountryInfo ctry = Geoenrichment.DefaultCountryInfo;

            // A global default country gives an empty id, and then usedata is left out of the
            // query entirely.
            var ctryID = Geoenrichment.IsGlobal(ctry) ? "" : ctry.id;

            string enrichPartialURL = "/Geoenrichment/enrich";
            // Doubled quotes and braces give literal JSON: with id C and no hierarchy this is
            // &usedata={"sourceCountry":"C"}.
            var useData = string.IsNullOrEmpty(p.OnlineHierarchy)
                ? string.Format(@"&usedata={{""sourceCountry"":""{0}""}}", ctryID)
                : string.Format(@"&usedata={{""sourceCountry"":""{0}"", ""hierarchy"":""{1}""}}", ctryID, p.OnlineHierarchy);

            // ReturnGeometry.ToString() yields True or False.
            string queryString =
                $"studyareas={p.BoundariesJson}{(string.IsNullOrEmpty(ctryID) ? "" : useData)}&returngeometry={p.ReturnGeometry.ToString()}&f=json";

            if (p.Summarizations != null)
            {
                // Feature-service variables go through GetPortalVariablesJSON instead. The rest
                // are sent as a quoted "DC.NAME" when they have a data collection, so collection D
                // and name P.x give "D.P". Variables without a data collection are sent under
                // their raw name.
                string summarization = string.Join(",", p.Summarizations.Where(x => !x.FeatureServiceVariable).Select(x =>
                {
                    if (!string.IsNullOrEmpty(x.DataCollection))
                    {
                        return string.Format(@"""{0}.{1}""", x.DataCollection, x.Name.Split('.')[0]);
                    }
                    else
                    {
                        return x.Name;
                    }
                }));

                // Empty portal or regular parts are dropped before joining, so no empty element
                // enters the array; with neither part it is [].
                string portalVariables = GetPortalVariablesJSON(p.Summarizations);

                queryString += @"&AnalysisVariables=[" +
                    string.Join(",", new string[] { portalVariables, summarization }.Where(x => !string.IsNullOrEmpty(x))) +
                    "]";
            }

            // forStorage=false is added only for requests whose results are not going to be
            // stored.
            if (p.UseCheapRequest)
            {
                queryString += "&forStorage=false";
            }

            // Buffer options are added only when radii are given; calc type and units alone add
            // nothing.
            if (p.Radii != null)
            {
                string areaType = string.Empty;

                switch (p.CalcType)
                {
                    case esriDistanceCalcType.esriDistanceCalcMaximumDriveDistance:
                    case esriDistanceCalcType.esriDistanceCalcMaximumDriveTime:
                        areaType = "DriveTimeBuffer";
                        break;
                    default:
                        areaType = "RingBuffer";
                        break;
                }

                string bufferUnits = string.Empty;
                // Values below esriUnitsLast are read as esriUnits and sent by enum name, such as
                // esriMeters; the three drive-time units are named explicitly, and any other value
                // sends an empty unit.
                if (p.Units < (int)esriUnits.esriUnitsLast)
                {

                    bufferUnits = ((esriUnits)p.Units).ToString();
                }
                else if (p.Units == (int)esriDriveTimeUnits.esriDriveTimeUnitsSeconds)
                {
                    bufferUnits = "esriDriveTimeUnitsSeconds";
                }
                else if (p.Units == (int)esriDriveTimeUnits.esriDriveTimeUnitsMinutes)
                {
                    bufferUnits = "esriDriveTimeUnitsMinutes";
                }
                else if (p.Units == (int)esriDriveTimeUnits.esriDriveTimeUnitsHours)
                {
                    bufferUnits = "esriDriveTimeUnitsHours";
                }

                // Radii use the invariant culture, so 1.5 is sent as 1.5 even under a
                // comma-decimal culture.
                queryString += string.Format(
                    @"&studyareasoptions={{""areaType"": ""{0}"", ""bufferUnits"": ""{1}"", ""bufferRadii"": [{2}]}}",
                    areaType,
                    bufferUnits,
                    string.Join(",", p.Radii.Select(x => x.ToString(NumberFormatInfo.InvariantInfo))));
            }

            string intersectionParameters;
            string intersectionPartialUrl;
            if (p.IntersectionInfo != null)
            {
                // Any relation other than Contains is sent as Intersects.
                var spRelation = p.IntersectionInfo.SpatialRelation == esriSpatialRelEnum.esriSpatialRelContains
                    ? "esriSpatialRelContains"
                    : "esriSpatialRelIntersects";

                intersectionParameters = "\"intersectionInfo\":{\"geometryType\":\"esriGeometryPolygon\",\"spatialRel\":\"" + spRelation + "\"}";

                // Asks for the ID field of the given layer under the geography name
                // geocontextName, which shapes the reply attribute GetIntersectingFeaturesIDs
                // reads.
                intersectionPartialUrl = "intersectinggeographies=[{\"geographyType\":\"standard\",\"sourceCountry\":\"" + ctryID + "\"," +
                    "\"geographyLayer\":\"" + p.IntersectionInfo.LayerID + "\",\"outfields\":[\"" + IDField + "\"]," + intersectionParameters + "" +
                    "," + "\"name\":\"" + geocontextName + "\"}]";

                queryString += "&" + intersectionPartialUrl;
            }

            string json = Geoenrichment.GetGEResponse(enrichPartialURL, queryString);
            // Subscribers see the raw reply before error checking, including replies that then
            // throw.
            if (GEResponseObtained != null)
                GEResponseObtained(json);

            // Checked before the reply is parsed as JSON.
            Geoenrichment.CheckForHtmlError(json, enrichPartialURL, queryString);

            return Json.Deserialize<JSONEnrich>(json);
        }

        /// <summary>
        /// Builds a Json array of {"itemid":"ID_number","token":"Token_String","url":"portal_url","outfields":[variable1,variable2]} json objects
        /// to insert as a parameter in the enrich AGO REST request
        /// </summary>
        /// <param name="variables">Variables for which to build a data browser enrichment request</param>
        private static string GetPortalVariablesJSON(IEnumerable<Variable> variables)
        {
            // A token is fetched on every call, even when no variable comes from a feature
            // service.
            string token = "";
            string fullTokenUrl = "";
            AGOUtilities.GetToken(out token, out fullTokenUrl);

            string portalUrl = AGOUtilities.Portal;

            // Build the template map service jsons for variables from a portal source

            // one json per each portal item used in the query. For each json, we store the token and the list of variables we need to use to query the item
            var result = from v in variables
                         where v.FeatureServiceVariable
                         group v by v.DataCollection into g
                         select new { DataCollectionName = g.Key, Variables = g.Select(x => x.Name.Split('.')[0]).ToArray() };

            var r = result.Select(x => string.Format(c_portalVariableItemTemplate, x.DataCollectionName, token, portalUrl, string.Join(",", x.Variables)));

            return string.Join(",", r);
        }
    }
}
