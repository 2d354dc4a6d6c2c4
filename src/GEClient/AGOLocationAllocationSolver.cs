/*
 * Runs location-allocation through an online asynchronous geoprocessing service instead of a local
 * network solver. Callers first configure the solver through the setters, Init, AddFacilities and
 * SetDemands, then call Solve. Solve checks credentials, serializes the facility and demand
 * features into a form-encoded parameter string, submits a job and polls it every half second.
 * When the job succeeds it downloads the output layers as JSON and turns them into feature
 * classes. Solve also fills per-layer dictionaries from the service's OIDs back to the input OIDs,
 * and the Get...OIDs methods use those dictionaries to translate network results back to the
 * source layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;

using BABusinessObjectsLib;
using BACommonInterfacesLib;
using dalraRa.BAO;
using dalraRa.BAOClient;
using dalraRa.BACommon.Utilities;
using ProgressHelper = dalraRa.BACommon.Utilities.ProgressHelper;
using System.Runtime.Serialization.Json;

using ESRI.ArcGIS.NetworkAnalyst;
using System.Web.Script.Serialization;
using dalraRa.Common.res;
using BAOLib.Network;
using System.Net.Http;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// Exposed to COM under a fixed GUID so that COM clients can create it through the
    /// IBALocationAllocationSolver interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("B5FBD21F-4819-4704-A15A-91AA40CF2914")]
    public class AGOLocationAllocationSolver : BALocationAllocationSolver, IBALocationAllocationSolver, INetworkBarriersManager
    {
        public AGOLocationAllocationSolver()
            : base()
        {
        }

        #region Public MeasureUnits
        /// <summary>
        /// Builds a new array on every read, so callers may modify the returned array without
        /// affecting later reads.
        /// </summary>
        public static MeasureUnit[] DistanceUnits
        {
            get
            {
                // The first argument is the unit name and the second is a localized display
                // string. The list mixes time units and distance units because the impedance can
                // be measured in either.
                return new MeasureUnit[] { 
                    new MeasureUnit("Minutes", localization.IDS_MINUTES),
                    new MeasureUnit("Seconds", localization.IDS_SECONDS),
                    new MeasureUnit("Hours", localization.IDS_HOURS),
                    new MeasureUnit("Days", localization.IDS_DAYS),
                    new MeasureUnit("Miles", localization.IDS_MILES),
                    new MeasureUnit("Kilometers", localization.IDS_KILOMETERS),
                    new MeasureUnit("Meters", localization.IDS_METERS),
                    new MeasureUnit("Feet", localization.IDS_FEET),
                    new MeasureUnit("Yards", localization.IDS_YARDS),
                    new MeasureUnit("NauticalMiles", localization.IDS_NAUTICALMILES)
                };
            }
        }
        #endregion

        #region IBALocationAllocationSolver implementation
        /// <summary>
        /// A null layer is ignored without error. Each call appends one Facility. Solve later keys
        /// these sets by their facility type, so adding two sets with the same type makes
        /// Dictionary.Add throw inside Solve.
        /// </summary>
        public void AddFacilities(baLAFacilityType eTypeOfFacilities, IFeatureLayer pFL, bool useSelected, string sIDField, string sWeigthField)
        {
            if (pFL != null)
                m_facilities.Add(new Facility(eTypeOfFacilities, pFL, useSelected, sIDField, sWeigthField));
        }     

        /// <summary>
        /// Kept for the interface only. CreateParameters queries features with
        /// Utilities.GetCurrentAnalysisExtent() rather than this value.
        /// </summary>
        public IGeometry AnalysisExtent { get; set; }

        /// <summary>
        /// Stores the track-cancel object that Solve uses to build its progress actions. It may be
        /// null, and Solve checks for that before reading its progressor message.
        /// </summary>
        public void Init(IGeometry pExtent, ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel)
        {
            AnalysisExtent = pExtent;
            m_trackCancel = pTrackCancel;
        }

        /// <summary>
        /// Returns null because no local Network Analyst solver exists; all solving happens on the
        /// remote service.
        /// </summary>
        public INASolver InternalSolver
        {
            get { return null; }
        }

        /// <summary>
        /// The setter discards its value because no local network dataset is used.
        /// </summary>
        public INetworkDataset Network { set { } }
        public object NetworkBarriers { get; set; }
        public int NumberFacilitiesToLocate { get; set; }
        public esriNALocationAllocationProblemType ProblemType { get; set; }
        public double TargetMarketSharePercentage { get; set; }
        public esriNATravelDirection TravelDirection { get; set; }

        /// <summary>
        /// This is the name of the field in the output facility class that
        /// GetInputOIDsCorrespondingToNetworkOIDs reads to recover the input OID.
        /// </summary>
        public string FacilityIDFieldName
        {
            get { return "FacilityOID"; }
        }

        /// <summary>
        /// This is the demand counterpart of FacilityIDFieldName, read from the output demand
        /// class.
        /// </summary>
        public string DemandIDFieldName
        {
            get { return "DemandOID"; }
        }

        /// <summary>
        /// Only stores the values. CreateParameters sends them as Measurement_Units,
        /// Default_Measurement_Cutoff, Measurement_Transformation_Model and
        /// Measurement_Transformation_Factor.
        /// </summary>
        public void PutImpedanceOptions(string sImpedanceAttribute, double dDefaultImpedanceCutoff, esriNAImpedanceTransformationType eImpedanceTransformationType, double dTransformationParameter)
        {
            m_impedanceAttribute = sImpedanceAttribute;
            m_defaultImpedanceCutoff = dDefaultImpedanceCutoff;
            m_impedanceTransformationType = eImpedanceTransformationType;
            m_transformationParameter = dTransformationParameter;
        }

        /// <summary>
        /// Replaces any earlier demand set. It must be called before Solve, because
        /// CreateParameters and Solve both use m_demands without a null check.
        /// </summary>
        public void  SetDemands(IFeatureLayer pDemandsFL, bool useSelectedFeatures, string sIDField, string sWeigthField)
        {
 	        m_demands = new FeatureSet(pDemandsFL, useSelectedFeatures, sIDField, sWeigthField);
        }
 
        /// <summary>
        /// Only the restricted-elements flag is kept. The snap tolerances and their units are not
        /// sent to the service.
        /// </summary>
        public void SetSnappingOptions(double dSnapTolerance, double dMaxSnapTolerance, ESRI.ArcGIS.esriSystem.esriUnits eSnapToleranceUnits, bool bExcludeRestrictedElements)
        {
            m_excludeRestrictedElements = bExcludeRestrictedElements;
        }
        
        /// <summary>
        /// Four progress actions are registered in order and then walked with one enumerator: the
        /// caller's current message, preprocessing, a 1200-step polling iteration and
        /// postprocessing. Each MoveNext must therefore happen in this same order, or Start and
        /// Finish will go to the wrong action.
        /// </summary>
        public void Solve()
        {
            ProgressHelper.ProgressHandler progress = new ProgressHelper.ProgressHandler(m_trackCancel);

            //Primary Action
            string msg = String.Empty;
            // Reuses whatever message the caller's progressor already shows as the first, empty
            // action, so the bar starts from the caller's context.
            if (m_trackCancel != null && m_trackCancel.Progressor != null)
                msg = m_trackCancel.Progressor.Message;
            progress.AddSingleAction(msg);

            //Secondary Actions
            progress.AddSingleAction(localization.IDS_LA_PREPROCESSING);
            // The 1200 steps match maxLoops below, so one DoStep per poll fills the bar exactly
            // when the timeout is reached.
            progress.AddIteration(localization.IDS_LA_PROCESSING, 1200);
            progress.AddSingleAction(localization.IDS_LA_POSTPROCESSING);
            progress.FinishInitialize();

            // The first action has no work; it is started and finished right away only to advance
            // the progress display.
            var actEnum = progress.Actions.GetEnumerator();
            actEnum.MoveNext();
            actEnum.Current.Start();
            actEnum.Current.Finish();

            // START PREPROCESSING
            actEnum.MoveNext();
            actEnum.Current.Start();

            // Credentials are checked before any request is built, so a missing sign-in fails
            // before the features are read.
            AGOUtilities.CheckCredentials();
            
            // The service root comes from the portal's helper-services description, and the
            // relative task paths are appended to it below.
            string ago_server = ArcGISOnline.PortalDescription.helperServices.asyncLocationAllocation.URL;
            string relative_url_submit_job = "/SolveLocationAllocation/submitJob";

            // The submitJob response carries the jobId and the initial jobStatus that the polling
            // loop tests.
            var param_string = CreateParameters();
            string json_response = ArcGISOnline.getResponse(ago_server + relative_url_submit_job, param_string);
            var job_status = Json.Deserialize<JSONLAJobStatus>(json_response);

            actEnum.Current.Finish();
            
            // START PROCESSING

            actEnum.MoveNext();
            actEnum.Current.Start();

            // Polling limit: 10 * 60 * 2 = 1200 polls of 500 ms each is about 600 seconds, or ten
            // minutes, plus the request time.
            int maxLoops = 10 * 60 * 2;
            int iteration = 0;
            // Any other status, whether succeeded, failed or cancelled, ends the loop. Only
            // success is handled below; any other outcome throws.
            while (job_status.jobStatus == "esriJobSubmitted"
                || job_status.jobStatus == "esriJobExecuting")
            {
                // Waits before each status request. Without it the loop would issue 1200 requests
                // in a burst and time out almost at once.
                System.Threading.Thread.Sleep(500);
                string relative_url_get_job_status = $"/SolveLocationAllocation/jobs/{job_status.jobId}";
                // Each poll replaces job_status, so once the job leaves the submitted or executing
                // state the results section is read from the latest response.
                json_response = ArcGISOnline.getResponse(ago_server + relative_url_get_job_status, "f=json&returnMessages=true");
                job_status = Json.Deserialize<JSONLAJobStatus>(json_response);
                (actEnum.Current as ProgressHelper.IIteration).DoStep();

                // The pre-increment compares 1, 2, … 1200 against maxLoops, so exactly 1200 polls
                // are allowed before the timeout exception.
                if (++iteration == maxLoops)
                    throw new BAUserInfoException("Online Location-Allocation failed by timeout");
            }

            actEnum.Current.Finish();

            // START POSTPROCESSING

            actEnum.MoveNext();
            actEnum.Current.Start();

            // The result parameter paths come from the final job status, and each path is fetched
            // as JSON relative to that job's URL.
            if (job_status.jobStatus == "esriJobSucceeded")
            {

                string relative_url_get_job_status = $"/SolveLocationAllocation/jobs/{job_status.jobId}/{job_status.results.Solve_Succeeded.paramURL}";
                json_response = ArcGISOnline.getResponse(ago_server + relative_url_get_job_status, "f=json");

                // json_response is overwritten here, so only the facilities, demands and lines
                // responses are deserialized.
                relative_url_get_job_status = $"/SolveLocationAllocation/jobs/{job_status.jobId}/{job_status.results.Output_Facilities.paramURL}";
                json_response = ArcGISOnline.getResponse(ago_server + relative_url_get_job_status, "f=json");

                
                var facilities_layer = Json.Deserialize< JSONResultLA>(json_response );

                relative_url_get_job_status = $"/SolveLocationAllocation/jobs/{job_status.jobId}/{job_status.results.Output_Demand_Points.paramURL}";
                json_response = ArcGISOnline.getResponse(ago_server + relative_url_get_job_status, "f=json");

                var demand_points_layer = Json.Deserialize<JSONResultLA>(json_response);

                relative_url_get_job_status = $"/SolveLocationAllocation/jobs/{job_status.jobId}/{job_status.results.Output_Allocation_Lines.paramURL}";
                json_response = ArcGISOnline.getResponse(ago_server + relative_url_get_job_status, "f=json");

                // Allocation lines are not points, so they use the any-geometry result type
                // instead of the point-only JSONResultLA.
                var lines_layer = Json.Deserialize<JSONResultLAAnyGeom>(json_response);

                // Maps each facility type to its input set, so the type suffix decoded from a
                // returned Name can find the dictionary to fill.
                var facilitiesMap = new Dictionary<long, AGOLocationAllocationSolver.Facility>();
                foreach (var f in m_facilities )
                {
                    facilitiesMap.Add((int)f.Type, f);
                }

                foreach (var f in facilities_layer.value.features)
                {
                    // Names were sent as "<input OID>_<facility type>" by CreateParameters. For
                    // example, "123_2" gives oid 123 and type 2.
                    var name = (string)f.attributes["Name"];
                    int oid = int.Parse(name.Substring(0, name.IndexOf("_")));
                    baLAFacilityType type = (baLAFacilityType)int.Parse(name.Substring(name.IndexOf("_") + 1));

                    // The service's FacilityType is replaced by the type sent in the name, unless
                    // the name carries Unspecified, the two already match, or the service marked
                    // the facility as a candidate.
                    var currType = (int)f.attributes["FacilityType"];
                    var candidateType = (int)baLAFacilityType.CandidateFacility;
                    if (type != baLAFacilityType.Unspecified && currType != (int)type && currType != candidateType)
                        f.attributes["FacilityType"] = (short)type;

                    var netOid = (int)f.attributes["OID"];
                    // Records service OID to input OID for the decoded type's set. It throws if no
                    // set of that type was added or if the same service OID appears twice.
                    facilitiesMap[ (int) type ].NetworkOidToOriginalOid.Add(netOid, oid);
                }

                // Feature classes are built after the attribute edits above, so the edited
                // FacilityType values end up in the output class.
                m_fcNAFacilities = CreateNAFeatureClassFromJSONRecordSet(facilities_layer);
                m_fcNADemands = CreateNAFeatureClassFromJSONRecordSet(demand_points_layer);

                foreach (var f in demand_points_layer.value.features)
                {
                    var name = (string)f.attributes["Name"];
                    // Demand names are the plain input OID, with no type suffix, so the whole
                    // string parses as an int.
                    int oid = int.Parse(name);
                    var netOid = (int)f.attributes["OID"];
                    m_demands.NetworkOidToOriginalOid.Add(netOid, oid);
                }

                m_fcNASpider = CreateNAFeatureClassFromJSONRecordSet(lines_layer);
            }
            else
                throw new BAUserInfoException("Online Location-Allocation failed with the status " + job_status.jobStatus);

            actEnum.Current.Finish();

        }

        /// <summary>
        /// The record set is re-serialized from the deserialized object and converted through the
        /// string overload. Any exception gives null instead of propagating.
        /// </summary>
        public static ITable CreateNATableFromJSONRecordSet( JSONResultLA jsonLAResult)
        {
            try
            {
                JavaScriptSerializer j = new JavaScriptSerializer();
                string fcs = j.Serialize(jsonLAResult.value);
                return CreateNATableFromJSONRecordSetString(fcs);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the point overload, but for results whose features may carry any geometry type.
        /// </summary>
        public static ITable CreateNATableFromJSONRecordSet(JSONResultLAAnyGeom jsonLAResult)
        {
            try
            {
                JavaScriptSerializer j = new JavaScriptSerializer();
                string fcs = j.Serialize(jsonLAResult.value);
                return CreateNATableFromJSONRecordSetString(fcs);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the Esri JSON record-set text with the geodatabase JSON converter into an
        /// in-memory record set and returns its table. A parse or conversion failure returns null.
        /// </summary>
        public static ITable CreateNATableFromJSONRecordSetString(string jsonRecordSetStr)
        {
            try
            {
                IJSONObject jsonRecordSetObj = new JSONObjectClass();
                jsonRecordSetObj.ParseString(jsonRecordSetStr);

                IJSONConverterGdb jsonConverter = new JSONConverterGdbClass();
                IRecordSet recordSet;
                IPropertySet statsPropSet;
                jsonConverter.ToRecordSet(jsonRecordSetObj, null, null, out recordSet, out statsPropSet);

                return recordSet.Table;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// The cast yields null when the conversion failed or the table has no geometry, so Solve
        /// can store null output classes.
        /// </summary>
        public static IFeatureClass CreateNAFeatureClassFromJSONRecordSet( JSONResultLA jsonRecordSet)
        {
            return CreateNATableFromJSONRecordSet(jsonRecordSet) as IFeatureClass;
        }

        public static IFeatureClass CreateNAFeatureClassFromJSONRecordSet(JSONResultLAAnyGeom jsonRecordSet)
        {
            return CreateNATableFromJSONRecordSet(jsonRecordSet) as IFeatureClass;
        }

        /// <summary>
        /// One entry per AddFacilities call, in the order they were added. CreateParameters sends
        /// the facilities in this order.
        /// </summary>
        private List<Facility> m_facilities = new List<Facility>();
        /// <summary>
        /// This field is set only by its initializer in this class, so CreateParameters sends
        /// "Straight Line".
        /// </summary>
        private ESRI.ArcGIS.NetworkAnalyst.esriNAOutputLineType m_outputLineType = esriNAOutputLineType.esriNAOutputLineStraight;

        private IFeatureClass m_fcNAFacilities;
        private IFeatureClass m_fcNADemands;
        private IFeatureClass m_fcNASpider;
        private ESRI.ArcGIS.esriSystem.ITrackCancel m_trackCancel;
        private string m_impedanceAttribute;
        private double m_defaultImpedanceCutoff;
        private esriNAImpedanceTransformationType m_impedanceTransformationType;
        private double m_transformationParameter;
        private FeatureSet m_demands;
        private bool m_excludeRestrictedElements;

        /// <summary>
        /// Holds one input layer, its selection flag, optional ID and weight field names with their
        /// indices, and the map that Solve fills from service OIDs to input OIDs.
        /// </summary>
        private class FeatureSet
        {
            public IFeatureLayer Layer;
            public bool UseSelected;
            public string IDField = String.Empty;
            public string WeigthField = String.Empty;

            /// <summary>
            /// Stays -1 when no field name is given. FindField also returns -1 when the named field
            /// does not exist.
            /// </summary>
            public int IDFieldIdx = -1;
            public int WeigthFieldIdx = -1;
            public Dictionary<int, int> NetworkOidToOriginalOid = new Dictionary<int, int>();

            public FeatureSet(IFeatureLayer layer, bool useSelected, string iDField, string weigthField)
            {
                Layer = layer;
                UseSelected = useSelected;
                IDField = iDField;
                // The layer is cast to IGeoFeatureLayer, so field indices refer to its display
                // feature class, which the display-feature search below also reads.
                if (!String.IsNullOrEmpty(IDField))
                {
                    IGeoFeatureLayer gfl = layer as IGeoFeatureLayer;
                    IDFieldIdx = gfl.DisplayFeatureClass.FindField(IDField);
                }
                WeigthField = weigthField;
                if (!String.IsNullOrEmpty(WeigthField))
                {
                    IGeoFeatureLayer gfl = layer as IGeoFeatureLayer;
                    WeigthFieldIdx = gfl.DisplayFeatureClass.FindField(WeigthField);
                }
            }

            /// <summary>
            /// Returns features that the extent geometry contains. It searches either the layer's
            /// display selection or all display features, depending on UseSelected.
            /// </summary>
            public FeatureCursorWrapper GetCursorWrapper(IGeometry extentGeom, string whereClause = "")
            {
                IFeatureCursor featCrs = null;
                ISpatialFilter spatFilt = new SpatialFilterClass();

                spatFilt.Geometry = extentGeom;
                // Contains keeps only features lying inside the extent. Features that cross the
                // boundary are excluded.
                spatFilt.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                spatFilt.WhereClause = whereClause;
                // Clears the subfield list so that only the ID and weight fields named below are
                // requested in addition to what the geodatabase adds.
                spatFilt.SubFields = "";

                if (!String.IsNullOrEmpty(IDField))
                {
                    spatFilt.AddField(IDField);
                }
                if (!String.IsNullOrEmpty(WeigthField))
                {
                    spatFilt.AddField(WeigthField);
                }
                
                if (UseSelected)
                {
                    IDisplayTable displaytable = Layer as IDisplayTable;
                    ISelectionSet selectionSet = displaytable.DisplaySelectionSet;
                    ICursor icrs = null;
                    // Recycling is on, so each row object is reused by the next fetch. Values must
                    // be read before the cursor advances, as CreateParameters does.
                    selectionSet.Search(spatFilt, true, out icrs);
                    featCrs = icrs as IFeatureCursor;
                }
                else
                {
                    IGeoFeatureLayer geoFtLayer = Layer as IGeoFeatureLayer;
                    featCrs = geoFtLayer.SearchDisplayFeatures(spatFilt, true);
                }

                return new FeatureCursorWrapper(featCrs);
            }
        }

        /// <summary>
        /// A FeatureSet tagged with the facility type. The type is encoded into each feature's Name
        /// and used to route results back to this set.
        /// </summary>
        private class Facility : FeatureSet
        {
            public baLAFacilityType Type;
            public Facility(baLAFacilityType type, IFeatureLayer layer, bool useSelected, string iDField, string weigthField)
                : base(layer, useSelected, iDField, weigthField)
            {
                Type = type;
            }
        }

        /// <summary>
        /// Builds the form-encoded body for submitJob. Every parameter is prefixed with '&amp;',
        /// including the first. Features are serialized as JSON arrays of points carrying their
        /// spatial reference's WKID.
        /// </summary>
        string CreateParameters()
        {
            StringBuilder sb = new StringBuilder();

            List<JSONFeature<JSONPointGeometry>> featsR = new List<JSONFeature<JSONPointGeometry>>();

            int numExistingFts = 0;


            foreach (var f in m_facilities)
            {
                // Queries use the application's current analysis extent, not AnalysisExtent.
                using (var filtCrs = f.GetCursorWrapper(Utilities.GetCurrentAnalysisExtent()))
                {
                    foreach (IFeature feat in filtCrs)
                    {
                        JSONFeature<JSONPointGeometry> jsonFeat = new JSONFeature<JSONPointGeometry>();
                        // Facility shapes are read as points. A non-point facility shape would
                        // make gpt null and throw on gpt.X.
                        IPoint gpt = feat.Shape as IPoint;
                        jsonFeat.geometry.x = gpt.X;
                        jsonFeat.geometry.y = gpt.Y;
                        jsonFeat.geometry.spatialReference.wkid = gpt.SpatialReference.FactoryCode;

                        // Packs the input OID and the numeric type into Name, for example OID 57
                        // of type 2 becomes "57_2", so Solve can split it back apart.
                        jsonFeat.attributes.Add("Name", feat.OID.ToString() + "_" + ((int)f.Type));
                        if (!String.IsNullOrEmpty(f.WeigthField))
                            jsonFeat.attributes.Add("Weight", feat.get_Value(f.WeigthFieldIdx));
                        jsonFeat.attributes.Add("FacilityType", f.Type);

                        featsR.Add(jsonFeat);

                        // Existing facilities are counted because they also count toward the
                        // number of facilities the service selects.
                        if (f.Type == baLAFacilityType.ExistingFacility)
                            numExistingFts++;
                    }
                }
            }

            JSONFacilities facilities = new JSONFacilities();
            facilities.features = featsR.ToArray();
            sb.Append("&Facilities=");
            sb.Append(Json.Serialize(facilities));

            List<JSONFeature<JSONPointGeometry>> featsRDemands = new List<JSONFeature<JSONPointGeometry>>();

            using (var filtCrs = m_demands.GetCursorWrapper(Utilities.GetCurrentAnalysisExtent()))
            {
                foreach (IFeature feat in filtCrs)
                {
                    JSONFeature<JSONPointGeometry> jsonFeat = new JSONFeature<JSONPointGeometry>();
                    IPoint gpt;

                    // Polygon demands are sent as their centroid; other shapes are taken as
                    // points.
                    if (feat.Shape is IArea)
                        gpt = ((IArea)feat.Shape).Centroid;
                    else
                        gpt = feat.Shape as IPoint;

                    jsonFeat.geometry.x = gpt.X;
                    jsonFeat.geometry.y = gpt.Y;
                    jsonFeat.geometry.spatialReference.wkid = gpt.SpatialReference.FactoryCode;

                    jsonFeat.attributes.Add("Name", feat.OID.ToString());
                    if (!String.IsNullOrEmpty(m_demands.WeigthField))
                        jsonFeat.attributes.Add("Weight", feat.get_Value(m_demands.WeigthFieldIdx));

                    featsRDemands.Add(jsonFeat);
                }
            }

            JSONFacilities demands = new JSONFacilities();
            demands.features = featsRDemands.ToArray();
            sb.Append("&Demand_Points=");
            sb.Append(Json.Serialize(demands));

            sb.Append("&Measurement_Units=");
            sb.Append(m_impedanceAttribute);

            sb.Append("&Default_Measurement_Cutoff=");
            // Invariant culture keeps a dot as the decimal separator, for example "0.5", whatever
            // the machine's locale.
            sb.Append(m_defaultImpedanceCutoff.ToString(System.Globalization.CultureInfo.InvariantCulture));

            sb.Append("&Target_Market_Share=");
            sb.Append(TargetMarketSharePercentage.ToString(System.Globalization.CultureInfo.InvariantCulture));

            sb.Append("&Measurement_Transformation_Model=");
            // Any transformation type not listed appends nothing, so the parameter is sent with an
            // empty value. The same holds for the travel direction and problem type switches
            // below.
            switch (m_impedanceTransformationType)
            {
                case esriNAImpedanceTransformationType.esriNAImpedanceTransformationLinear:
                    sb.Append("Linear");
                    break;
                case esriNAImpedanceTransformationType.esriNAImpedanceTransformationPower:
                    sb.Append("Power");
                    break;
                case esriNAImpedanceTransformationType.esriNAImpedanceTransformationExponential:
                    sb.Append("Exponential");
                    break;
            }

            sb.Append("&Measurement_Transformation_Factor=");
            sb.Append(m_transformationParameter.ToString(System.Globalization.CultureInfo.InvariantCulture));

            sb.Append("&Travel_Direction=");
            switch (TravelDirection)
            {
                case esriNATravelDirection.esriNATravelDirectionToFacility:
                    sb.Append("Demand to Facility");
                    break;
                case esriNATravelDirection.esriNATravelDirectionFromFacility:
                    sb.Append("Facility to Demand");
                    break;
            }
            
            sb.Append("&Problem_Type=");
            switch (ProblemType)
            {
                case esriNALocationAllocationProblemType.esriNALAMinimizeImpedance:
                    sb.Append("Minimize Impedance");
                    break;
                case esriNALocationAllocationProblemType.esriNALAMaximizeCoverage:
                    sb.Append("Maximize Coverage");
                    break;
                case esriNALocationAllocationProblemType.esriNALAMinimizeFacilities:
                    sb.Append("Minimize Facilities");
                    break;
                case esriNALocationAllocationProblemType.esriNALAMaximizeAttendance:
                    sb.Append("Maximize Attendance");
                    break;
                case esriNALocationAllocationProblemType.esriNALAMaximizeMarketShare:
                    sb.Append("Maximize Market Share");
                    break;
                case esriNALocationAllocationProblemType.esriNALATargetMarketShare:
                    sb.Append("Target Market Share");
                    break;
                case esriNALocationAllocationProblemType.esriNALAMaximizeCapacitatedCoverage:
                    sb.Append("Maximize Capacitated Coverage");
                    break;

                default:
                    break;
            }

            sb.Append("&Number_of_Facilities_to_Find=");
            // Existing facilities are added to the requested count. For example, 3 to locate with
            // 2 existing gives 5.
            sb.Append(NumberFacilitiesToLocate + numExistingFts);

            sb.Append("&allocation_line_shape=");
            
            switch (m_outputLineType)
            {
                case esriNAOutputLineType.esriNAOutputLineStraight:
                    sb.Append("Straight Line");
                    break;
                default:
                    sb.Append("None");
                    break;
            }

            // Asks the service for pretty-printed JSON, which the Json deserializer reads like
            // compact JSON.
            sb.Append("&f=pjson");

            return sb.ToString();
        }

        /// <summary>
        /// Null until Solve succeeds, and also null if the JSON conversion failed.
        /// </summary>
        public IFeatureClass OutputFacilitiesFeatureClass
        {
            get { return m_fcNAFacilities; }
        }

        public IFeatureClass OutputDemandsFeatureClass
        {
            get { return m_fcNADemands; }
        }

        public IFeatureClass OutputConnectingLinesFeatureClass
        {
            get { return m_fcNASpider; }
        }

        /// <summary>
        /// Translates service demand OIDs to input demand OIDs using the map that Solve filled.
        /// </summary>
        public int[] GetInputDemandsOIDsCorrespondingToNetworkDemandsOIDs(int[] saNetworkFeaturesOIDs)
        {
            return GetInputOIDsCorrespondingToNetworkOIDs(m_fcNADemands, saNetworkFeaturesOIDs, DemandIDFieldName, m_demands.NetworkOidToOriginalOid);
        }

        /// <summary>
        /// Uses the first facility set of the given type. A set of that type must have been added,
        /// because facility is dereferenced without a null check.
        /// </summary>
        public int[] GetInputFacilitiesOIDsCorrespondingToNetworkFacilitiesOIDs(baLAFacilityType eTypeOfFacilities, int[] saNetworkFeaturesOIDs)
        {
            Facility facility = m_facilities.FirstOrDefault(f => f.Type==eTypeOfFacilities);
            return GetInputOIDsCorrespondingToNetworkOIDs(m_fcNAFacilities, saNetworkFeaturesOIDs, FacilityIDFieldName, facility.NetworkOidToOriginalOid);
        }

        /// <summary>
        /// Selects the requested OIDs in naFC and reads each row's inputOIDFieldName value. It maps
        /// that value through the dictionary when a key exists and otherwise uses it as is. The
        /// result keeps the order of the input array.
        /// </summary>
        public static int[] GetInputOIDsCorrespondingToNetworkOIDs(IFeatureClass naFC, int[] saNetworkFeaturesOIDs, string inputOIDFieldName, Dictionary<int, int> sourceOidInNetworkFCToRealSourceOid)
        {
            ISelectionSet iSelSet;

            // Starts with an empty ID-set selection, and AddList then fills it with exactly the
            // requested OIDs. The AddList call is skipped for an empty array, because ref
            // saNetworkFeaturesOIDs[0] would be out of range.
            iSelSet = naFC.Select(new QueryFilterClass(), esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionEmpty, ((IDataset)naFC).Workspace);
            if (saNetworkFeaturesOIDs.Length > 0)
                iSelSet.AddList(saNetworkFeaturesOIDs.Length, ref saNetworkFeaturesOIDs[0]);

            int idx = naFC.FindField(inputOIDFieldName);
            if ( idx < 0 )
                throw new Exception(string.Format(localization.IDS_ERR_CANNOT_FIND_FIELD_IN_FC, inputOIDFieldName, DBUtilities.GetDatasetFilePath(naFC as IDataset)));

            ICursor ic;
            iSelSet.Search(new QueryFilterClass(), true, out ic);
            Dictionary<int, int> mapFCOIDToInputOID = new Dictionary<int, int>(saNetworkFeaturesOIDs.Length);

            IRow row;

            while ((row = ic.NextRow()) != null)
            {
                // The field must hold an int; the unboxing cast throws for other stored types.
                int origOid = (int)row.get_Value(idx);
                int realSourceOid;
                if (sourceOidInNetworkFCToRealSourceOid.TryGetValue(origOid, out realSourceOid))
                    mapFCOIDToInputOID.Add(row.OID, realSourceOid);
                else
                    mapFCOIDToInputOID.Add(row.OID, origOid);
            }

            int[] retOids = new int[saNetworkFeaturesOIDs.Length];
            for (int i = 0; i < saNetworkFeaturesOIDs.Length; i++)
            {
                // Every requested OID must exist in naFC. A missing one makes the indexer throw
                // KeyNotFoundException. Duplicate requested OIDs are allowed because this loop
                // only reads the map.
                retOids[i] = mapFCOIDToInputOID[saNetworkFeaturesOIDs[i]];
            }
            return retOids;

        }
        #endregion

        /// <summary>
        /// Deserialization target for submitJob and job-status responses. The field names must
        /// match the service's JSON keys exactly.
        /// </summary>
        [ComVisible(false)]
        public class JSONLAJobStatus
        {
            public string jobId = String.Empty;
            public string jobStatus = String.Empty;
            /// <summary>
            /// Each result entry holds only a paramURL path, which Solve appends to the job URL to
            /// fetch that output.
            /// </summary>
            public JSONJobStatusResults results;

            public class JSONJobStatusResults
            {
                public JSONJobStatusParamRUL Output_Allocation_Lines;
                public JSONJobStatusParamRUL Output_Facilities;
                public JSONJobStatusParamRUL Output_Demand_Points;
                public JSONJobStatusParamRUL Solve_Succeeded;

                public class JSONJobStatusParamRUL
                {
                    public string paramURL;
                }
            }
        }

        /// <summary>
        /// The JSON shape of a point-feature result parameter. The value holds a feature set that
        /// CreateNATableFromJSONRecordSet re-serializes for the geodatabase converter.
        /// </summary>
        [ComVisible(false)]
        public class JSONResultLA
        {
            public string paramName = String.Empty;
            public string dataType = String.Empty;
            public JSONResultValue value;

            public class JSONResultValue
            {
                public string exceededTransferLimit = String.Empty;
                public JSONSpatialReference spatialReference;
                public JSONField[] fields;
                public string displayFieldName = String.Empty;
                public string geometryType = String.Empty;
                public JSONFeature<JSONPointGeometry>[] features;
            }
            public class JSONField
            {
                public string name = String.Empty;
                public string type = String.Empty;
                public string alias = String.Empty;
            }
        }

        /// <summary>
        /// Same shape as JSONResultLA, but its features use JSONFeatureAnyGeom so that line
        /// geometry can be deserialized.
        /// </summary>
        [ComVisible(false)]
        public class JSONResultLAAnyGeom
        {
            public string paramName = String.Empty;
            public string dataType = String.Empty;
            public JSONResultValue value;

            public class JSONResultValue
            {
                public string exceededTransferLimit = String.Empty;
                public JSONSpatialReference spatialReference;
                public JSONField[] fields;
                public string displayFieldName = String.Empty;
                public string geometryType = String.Empty;
                public JSONFeatureAnyGeom[] features;
            }
            public class JSONField
            {
                public string name = String.Empty;
                public string type = String.Empty;
                public string alias = String.Empty;
            }
        }
    }
}
