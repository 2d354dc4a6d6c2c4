using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using dalraRa.BAOClient;

// Desire lines through the online origin-destination cost matrix service.
namespace BACommonInterfacesLib
{
    /// <summary>
    /// How the distances of desire lines are measured.
    /// </summary>
    public class ParamsOfDesireLinesOnline
    {
        public esriDistanceCalcType CalculationMethod { get; set; }
        public esriUnits DistanceUnit { get; set; }
        public bool UseTimeOfDay { get; set; }
        public DateTime TimeOfDay { get; set; }
    }

    /// <summary>
    /// A feature set as the service takes it.
    /// </summary>
    public class InputFeatures
    {
        public string displayFieldName { get; set; }
        public string geometryType { get; set; }
        public OnlineSpatialReference spatialReference { get; set; }
        public OnlineField[] fields { get; set; }

        /// <summary>
        /// The features, each an OnlineFeature.
        /// </summary>
        public object[] features { get; set; }
    }

    /// <summary>
    /// The result parameters a finished job offers.
    /// </summary>
    public enum OutputFeaturesType
    {
        output_origin_destination_lines,
        output_origins,
        output_destinations,
    }

    /// <summary>
    /// The parameters of a submitJob request.
    /// </summary>
    public class SubmitJobParams
    {
        private readonly InputFeatures m_origins;
        private readonly InputFeatures m_destinations;
        private readonly string m_format;

        public SubmitJobParams(InputFeatures origins, InputFeatures destinations, string format)
        {
            m_origins = origins;
            m_destinations = destinations;
            m_format = format;
        }

        public string distance_units { get; set; }
        public string impedance { get; set; }
        public string time_of_day { get; set; }
        public bool use_hierarchy { get; set; }

        /// <summary>
        /// The form-encoded query: the feature sets as JSON, then each parameter that is set.
        /// </summary>
        public string AsRESTQueryParams()
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            json.MaxJsonLength = int.MaxValue;
            List<string> pairs = new List<string>();
            Action<string, string> add = (name, value) =>
            {
                if (value != null)
                    pairs.Add(name + "=" + HttpUtility.UrlEncode(value));
            };
            add("origins", json.Serialize(m_origins));
            add("destinations", json.Serialize(m_destinations));
            add("distance_units", distance_units);
            add("impedance", impedance);
            add("time_of_day", time_of_day);
            add("use_hierarchy", use_hierarchy ? "true" : "false");
            add("f", m_format);
            return string.Join("&", pairs);
        }
    }
}
