using ESRI.ArcGIS.esriSystem;
using dalraRa.BAOClient;

namespace dalraRa.Common.BAOnlineTools.DesireLines
{

  #if DESKTOP

  public class SubmitJobResult
  {
    public string jobStatus;
    public string jobId;
    public esriJobStatus Status { get { return (esriJobStatus)System.Enum.Parse(typeof(esriJobStatus), jobStatus); } }
  }

  public class JobStatusResult
  {
    public class Message
    {
      public string type;
      public string description;
      public override string ToString() { return type + ": " + description; }
    }
    public string jobId;
    public string jobStatus;
    public Message[] messages; // если были ошибки
    public esriJobStatus Status { get { return (esriJobStatus)System.Enum.Parse(typeof(esriJobStatus), jobStatus); } }
  }

  public class OutputFeatures
  {
    public string paramName;
    public string dataType;

    public class Value
    {
      public string displayFieldName;
      public string geometryType;
      public OnlineSpatialReference spatialReference;
      public OnlineField[] fields;
      public OnlineFeature[] features;
    }
    public Value value;
  }

  public class OnlineResults
  {
    public OutputFeatures od_lines;
    public OutputFeatures origins;
    public OutputFeatures destinations;
    public JobStatusResult JobStatusInfo { get; set; }
  }

  public class ODMServiceLimits
  {
    public float maximumDestinations;
    public float maximumOrigins;
    public float forceHierarchyBeyondDistance;
    public string forceHierarchyBeyondDistanceUnits;
    public float maximumFeaturesAffectedByLineBarriers;
    public float maximumFeaturesAffectedByPointBarriers;
    public float maximumFeaturesAffectedByPolygonBarriers;
  }
  public class ODMToolInfoValue {
    public ODMServiceLimits serviceLimits;
  }

  public class ODMToolInfoResults{
    public ODMToolInfoValue value;
  }
  public class ODMToolInfo
  {
    public ODMToolInfoResults[] results;

    public int MaximumOrigins { get { return (int)results[0].value.serviceLimits.maximumOrigins; } }
    public int MaximumDestinations { get { return (int)results[0].value.serviceLimits.maximumDestinations; } }
  }

  public class Utils
  {
    public static string GetRESTResponse(string url, string parameters = null)
    {
      var response = GEClient.ArcGISOnline.getResponse(url, parameters, useToken: false);
      return response;
    }

    public static TResult SendRestRequest<TResult>(string urlWithoutParams, string parameters, string token = null)
    {
      var resultStr = GetRESTResponse(urlWithoutParams, parameters);
      var result = Json.Deserialize<TResult>(resultStr);
      return result;
    }
  }
  #endif
}
