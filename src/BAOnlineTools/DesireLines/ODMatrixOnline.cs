/*
 * Builds an origin-destination cost matrix by submitting an asynchronous job to the portal's OD
 * cost matrix helper service and polling it until it ends. Callers set origins and destinations
 * and call Init before Solve, then read one row per origin with GetDistancesForOrigin. Solve trims
 * the inputs to the service limits, which OnlineToolLimits caches per signed-in user. It then
 * submits the job, polls its status for up to a time limit, fetches the OD lines and fills
 * m_distances. A timeout or a failed job sets ErrorMessage and throws ODMOnlineUserInfoException.
 */
using System.Linq;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using System;
using System.Threading;
using dalraRa.BAOClient;
using dalraRa.Common.res;
using BACommonInterfacesLib;
using dalraRa.Common.GEClient;

namespace dalraRa.Common.BAOnlineTools.DesireLines
{
  public class ODMatrixOnline : ParamsOfDesireLinesOnline, IExternalODMatrixSolver, IExternalODMatrixSolver2
  {
    /// <summary>
    /// Built from the current portal URL on each access, so a portal or sign-in change
    /// is reflected in the submit and jobs URLs.
    /// </summary>
    private static string SubmitJobUrl { get { return ODMatrixUrl + "/submitJob"; } }
    private static string JobsUrl { get { return ODMatrixUrl + "/jobs"; } }
    private static string ODMServiceFieldName_OriginOID = "OriginOID";
    private static string ODMServiceFieldName_DestinationOID = "DestinationOID";
    private static string ODMServiceFieldName_TotalDistance = "Total_Distance";
    private static string ODMServiceFieldName_TotalTime = "Total_Time";

    /// <summary>
    /// ODMatrixUrl reads the same asyncODCostMatrix entry, so that entry must be present before the
    /// submit and jobs URLs can be built.
    /// </summary>
    public static bool IsServiceAvailableOnPortal { get { return ArcGISOnline.PortalDescription.helperServices.asyncODCostMatrix != null; } }
    private static string ODMatrixUrl
    {
      get
      {
        var serviceURL = ArcGISOnline.PortalDescription.helperServices.asyncODCostMatrix.URL;
        return serviceURL + "/GenerateOriginDestinationCostMatrix";
      }
    }
    private string agoUser__;
    public bool IsDriveTimeCalculation { get { return CalculationMethod == esriDistanceCalcType.CenterToCenterDriveTime; } }

    private ODMToolInfo onlineToolLimits__;
    private ODMToolInfo OnlineToolLimits
    {
      get
      {
        // The limits are fetched again when nothing is cached or when AGOUserName differs from the
        // user they were fetched for.
        if (onlineToolLimits__ == null || agoUser__ != AGOUtilities.AGOUserName)
        {
          var toolInfoUrl = ArcGISOnline.PortalDescription.helperServices.routingUtilities.URL + "/GetToolInfo/execute";
          // Removing the spaces gives
          // "serviceName=asyncODCostMatrix&toolName=GenerateOriginDestinationCostMatrix&f=pjson".
          var p = "serviceName=asyncODCostMatrix & toolName=GenerateOriginDestinationCostMatrix & f=pjson".Replace(" ", "");
          onlineToolLimits__ = Utils.SendRestRequest<ODMToolInfo>(toolInfoUrl, p);
          agoUser__ = AGOUtilities.AGOUserName;
        }
        return onlineToolLimits__;
      }
    }

    public static SubmitJobResult SubmitJob(SubmitJobParams p)
    {
      var result = Utils.SendRestRequest<SubmitJobResult>(SubmitJobUrl, p.AsRESTQueryParams());
      return result;
    }

    public static JobStatusResult GetJobStatus(string jobId)
    {
      var url = JobsUrl + "/" + jobId;
      return Utils.SendRestRequest<JobStatusResult>(url, "returnMessages=true&f=pjson");
    }

    // запрашивает у сервера состояние задачи с определенным интервалом до наступления одного из событий: 1) готово, 2) заданное время истекло, 3) были ошибки расчета. Возвращает состояние.
    public static JobStatusResult WaitJobFinishing(string jobId, double maxTimeToWait_sec, double tStepOfCheckJobStatus_secs = 2)
    {
      var tStart = DateTime.Now;
      // The status is fetched before the time check, so at least one request is made even with a
      // zero limit. With 30 s and a 2 s step there are about 16 polls. The returned status may
      // still be in progress after a timeout.
      Func<JobStatusResult, bool> isResultNotReady = res =>
      {
        // the job is still being processed if it has neither succeeded (res.status =/= esriJobSucceeded) nor failed (res.status =/= esriJobFailed)
        var isStillProcessing = (res.Status != esriJobStatus.esriJobSucceeded && res.Status != esriJobStatus.esriJobFailed);
        // also job is still being processed if does not elapse "maxTime" seconds
        var passedTime = DateTime.Now - tStart;
        var isTimeElapsed = passedTime.TotalSeconds > maxTimeToWait_sec;
        // the job is not ready exactly then if it is still being processed and time is does not elapse
        var isNotReady = isStillProcessing && !isTimeElapsed;
        return isNotReady;
      };
      
      JobStatusResult status;
      // Assigning inside the condition keeps the last fetched status for the return.
      while (isResultNotReady(status = GetJobStatus(jobId)))
      {
        Thread.Sleep((int)(tStepOfCheckJobStatus_secs * 1000));
      }
      return status;
    }

    public static OutputFeatures GetOutputFeatures(OutputFeaturesType outputFeaturesType, string jobId)
    {
      // The enum member name doubles as the result parameter name in the URL, as in
      // .../results/output_origins.
      var shortname = outputFeaturesType.ToString();
      var url = JobsUrl + "/" + jobId + "/results/" + shortname;
      var parameters = "f=pjson";
      var r = Utils.GetRESTResponse(url, parameters);
      var featuresLocal = Json.Deserialize<OutputFeatures>(r);
      return featuresLocal;
    }

    public static OnlineResults GetJobResults(string jobId, bool wait, double maxTimeToWait_sec = 30)
    {
      var status4success = esriJobStatus.esriJobSucceeded;
      // With wait set, this returns null unless the job succeeds within the limit. Without it, all
      // three outputs are fetched with no status check.
      if (wait)
      {
        var finalStatus = WaitJobFinishing(jobId, maxTimeToWait_sec);
        if (finalStatus.Status != status4success)
          return null;
      }

      return new OnlineResults()
      {
        od_lines = GetOutputFeatures(OutputFeaturesType.output_origin_destination_lines, jobId),
        origins = GetOutputFeatures(OutputFeaturesType.output_origins, jobId), 
        destinations = GetOutputFeatures(OutputFeaturesType.output_destinations, jobId),
      };

    }

    public object CalculateDistances(IPoint from, IPointCollection to)
    {
      throw new NotSupportedException();
    }

    public void Init(esriDistanceCalcType calc_type, esriUnits calcUnit)
    {
      CalculationMethod = calc_type;
      DistanceUnit = calcUnit;
      ErrorMessage = null;
    }

    public object GetDistancesForOrigin(int originIndexInInputCollection)
    {
      // The row lists values in destination order, with -1 for pairs the result didn't cover. It
      // is valid only after Solve.
      return m_distances[originIndexInInputCollection];
    }

    public bool MultipleOriginsSupported
    {
      get { return true; }
    }

    public void SetDestinations(IPointCollection pDestinations)
    {
      m_destinationPoints = pDestinations;
    }

    IPointCollection m_destinationPoints;
    IPointCollection m_originPoints;
    double[][] m_distances;

    public void SetOrigins(IPointCollection ptOrigins)
    {
      m_originPoints = ptOrigins;
    }

    private static IEnumerable<IPoint> AsEnumerable(IPointCollection points) {
      // Evaluation is lazy, and PointCount is read again on each step.
      for (int i = 0; i < points.PointCount; ++i) {
        yield return points.get_Point(i);
      }
    }

    private static InputFeatures MakeOnlineFeatures(IPoint[] points)
    {
      // все originы прописываются как есть, потому что их не может быть больше, чем maximumOrigins
      var numSentPoints = points.Length;
      var features = new OnlineFeature[numSentPoints];
      for (var i = 0; i < numSentPoints; ++i)
      {
        var p = points[i];
        var atts = new Dictionary<string, object>();
        features[i] = new OnlineFeature(new JSONPointGeometry(){x=p.X,y=p.Y}, atts);
      }
      // The spatial reference code comes from the first point only; an empty array falls back to
      // WGS84. Attributes are left empty, because SetDistances maps the returned OIDs back to
      // 1-based positions in this array.
      var sr = points.FirstOrDefault();
      var inputFeatures = new InputFeatures()
      {
        spatialReference =  new OnlineSpatialReference(sr != null ? sr.SpatialReference.FactoryCode : (int)esriSRGeoCSType.esriSRGeoCS_WGS1984),
        displayFieldName = "",
        features = features,
        fields = new OnlineField[] { },
        geometryType = "esriGeometryPoint"
      };
      return inputFeatures;
    }

    private static InputFeatures GetInputFeatures(IPointCollection collection, int maxNumFeatures)
    {
      var origins = AsEnumerable(collection);
      // A negative limit sends everything. With a limit of 1000 and 1500 points, only the first
      // 1000 are sent.
      if (maxNumFeatures >= 0)
        origins = origins.Take(maxNumFeatures);
      var inputFeaturesOrigins = MakeOnlineFeatures(origins.ToArray());
      return inputFeaturesOrigins;
    }

    public void Solve()
    {
      // Points past the limits are not sent. SetDistances still sizes the matrix by the full point
      // counts, so those rows and columns stay at -1.
      var inputFeaturesOrigins = GetInputFeatures(m_originPoints, OnlineToolLimits.MaximumOrigins);
      var inputFeaturesDestinations = GetInputFeatures(m_destinationPoints, OnlineToolLimits.MaximumDestinations);

      string driveTimeAlgorithmID = BAServiceAreaSolversFactory.DefaultAlgorithm;

      SubmitJobParams p = new SubmitJobParams(
       origins: inputFeaturesOrigins,
       destinations: inputFeaturesDestinations,
       format: "pjson")
      {
        distance_units = DistanceUnit.ToString().Replace("esri", ""),
        impedance = CalculationMethod == esriDistanceCalcType.CenterToCenterDriveTime ? "Drive Time" : "Travel Distance",
        time_of_day = UseTimeOfDay ? TimeOfDay.ToString() : null,
        use_hierarchy = BAServiceAreaSolversFactory
            .GetAllAlgorithms(Utilities.CanUseStreetsHierarchy())
            .Any(x => x.Name == driveTimeAlgorithmID)
      };

      var job = SubmitJob(p);
      var tStart = DateTime.Now;
      var maxTime = 60; // In seconds 
      var tStep = 2;    // In seconds

      JobStatusResult jobStatus = null;
      OnlineResults results = null;
      // Polls every 2 seconds for up to 60. On timeout, results stays null, and CheckOnErrors
      // reports that as a timeout.
      while ((DateTime.Now - tStart).TotalSeconds <= maxTime)
      {
        jobStatus = GetJobStatus(job.jobId);
        if (jobStatus.Status == esriJobStatus.esriJobSucceeded)
        {
          // Success is already known here, so the results are fetched without waiting again.
          results = GetJobResults(job.jobId, false);
          results.JobStatusInfo = jobStatus;
          break;
        }
        if (jobStatus.Status == esriJobStatus.esriJobFailed)
        {
          results = new OnlineResults()
          {
            JobStatusInfo = jobStatus,
          };
          break;
        }
        Thread.Sleep(tStep * 1000);
      }
      CheckOnErrors(results);
      // This runs only when CheckOnErrors did not throw, so results comes from a succeeded job
      // with its OD lines fetched.
      SetDistances(results.od_lines.value.features, m_originPoints.PointCount, m_destinationPoints.PointCount);
    }

    private void SetDistances(OnlineFeature[] odLinesFeatures, int realNumOfOrigins, int realNumDestinations)
    {
      // заполняется значениями -1 по умолчанию (для dest, не попавших в сервисную зону для орига)
      m_distances = new double[realNumOfOrigins][];
      for (var ri = 0; ri < realNumOfOrigins; ri++)
      {
        m_distances[ri] = new double[realNumDestinations];
        for (var rj = 0; rj < realNumDestinations; rj++)
        {
          m_distances[ri][rj] = -1; // unavailable until the result says otherwise
        }
      }

      // Drive time reads Total_Time and otherwise Total_Distance, matching the impedance that was
      // sent.
      var fieldName = IsDriveTimeCalculation ? ODMServiceFieldName_TotalTime : ODMServiceFieldName_TotalDistance;
      foreach (var f in odLinesFeatures)
      {
        // OIDs are 1-based, so OriginOID 3 with DestinationOID 1 fills m_distances[2][0].
        var oid = (int)f.attributes[ODMServiceFieldName_OriginOID];
        var did = (int)f.attributes[ODMServiceFieldName_DestinationOID];
        decimal distance = Convert.ToDecimal(f.attributes[fieldName]);
        m_distances[oid - 1][did - 1] = Convert.ToDouble(distance);
      }
    }

    private void CheckOnErrors(OnlineResults results)
    {
      // check on errors: timeout or job failed
      string msg = null;
      if (results == null)
      {
        msg = localization.IDS_WAITING_ONLINE_JOB_RESULTS_INTERRUPTED_BECAUSE_OF_TIMEOUT;
      }
      else if (results.JobStatusInfo.Status != esriJobStatus.esriJobSucceeded) // if job failed
      {
        // Job messages are joined one per line, each shown as "type: description".
        msg = string.Format(localization.IDS_ONLINE_JOB_FAILED_WITH_MESSAGES, results.JobStatusInfo.Status.ToString().Replace("esriJobStatus.esriJob", ""),
         string.Join(Environment.NewLine, results.JobStatusInfo.messages.Select(m => m.ToString())));
      }
      if (msg != null)
      {
        // ErrorMessage is set before the throw, so it can still be read after the exception is
        // caught.
        ErrorMessage = msg;
        throw new ODMOnlineUserInfoException(msg);
      }
    }

    public string ErrorMessage { get; private set; }
  }
}
