using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using BABusinessObjectsLib;
using dalraRa.BAOClient;
using dalraRa.Common.GERetries;
using dalraRa.Common.GERetries.TransferJSON_IntoBARequest;
using esriBABusinessLogic;
using ESRI.ArcGIS.Geodatabase;
using RetriesLog = dalraRa.Common.GERetries.Logger;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// Enriches features in chunks of the size the service allows. A chunk the service fails is
    /// split in halves, down to single features, so that one bad feature costs only itself; a lost
    /// connection is waited for, and when it does not come back the remaining features are left
    /// out. The counts are read afterwards (DisplayOfGPMessages.DisplayFinalMessage).
    /// </summary>
    public class GeoenrichmentDemoCalcWithRetries
    {
        /// <summary>Successive waits for a lost connection, in seconds.</summary>
        private static readonly int[] s_waitsForConnectionInSeconds = { 5, 10, 20, 30, 60 };

        private readonly List<OIDInfo> m_featuresFailedOnGE = new List<OIDInfo>();
        private List<Variable> m_variables;
        private bool m_useCheapRequest;

        /// <param name="display">Where the caller shows the messages of this calculation when it ends.</param>
        public GeoenrichmentDemoCalcWithRetries(DisplayOfGPMessages display)
        {
        }

        public int NumberOfInputFeatures { get; private set; }

        public int NumberOfSuccessfullyProcessedFeatures { get; private set; }

        /// <summary>Features the service could not enrich, even alone.</summary>
        public IList<OIDInfo> FeaturesFailedOnGE
        {
            get { return m_featuresFailedOnGE.AsReadOnly(); }
        }

        /// <summary>Features left out because the connection was lost for good.</summary>
        public int NumberOfFeaturesNotProcessedDueToDisconnection { get; private set; }

        /// <summary>
        /// Enriches the first numberOfFeatures features with the variables, lazily: chunk by chunk
        /// as the results are enumerated. Features that fail are missing from the results.
        /// </summary>
        public IEnumerable<DemocalcResult> CalculateFeatures(IFeature[] features, int numberOfFeatures, IEnumerable<Variable> variables, bool useCheapRequest)
        {
            m_variables = variables.ToList();
            m_useCheapRequest = useCheapRequest;
            m_featuresFailedOnGE.Clear();
            NumberOfInputFeatures = numberOfFeatures;
            NumberOfSuccessfullyProcessedFeatures = 0;
            NumberOfFeaturesNotProcessedDueToDisconnection = 0;
            RetriesLog.LogStartOfProcessing(numberOfFeatures);

            int chunkSize = Math.Max(1, AGOUtilities.MaxStudyAreasNumberInRequest);
            for (int start = 0; start < numberOfFeatures; start += chunkSize)
            {
                var chunk = new ChunkOfFeatures(features, start, Math.Min(chunkSize, numberOfFeatures - start));
                var results = new List<DemocalcResult>();
                bool broken = false;
                RetriesLog.LogStartChunkProcessing();
                try
                {
                    ProcessChunkWithRetries(chunk, results, 0);
                }
                catch (BreakRemainingFeaturesProcessingException)
                {
                    broken = true;
                    NumberOfFeaturesNotProcessedDueToDisconnection =
                        numberOfFeatures - NumberOfSuccessfullyProcessedFeatures - m_featuresFailedOnGE.Count;
                }
                RetriesLog.LogEndChunkProcessing();

                foreach (DemocalcResult result in results)
                    yield return result;
                if (broken)
                    yield break;
            }
        }

        private void ProcessChunkWithRetries(ChunkOfFeatures chunk, List<DemocalcResult> results, int recursionLevel)
        {
            RetriesLog.LogStartChunkProcessingWithRetries(chunk, recursionLevel);
            IBADemoCalcSummary[] summaries;
            try
            {
                summaries = MatchToFeatures(chunk, SendWaitingForConnection(chunk, recursionLevel));
            }
            catch (Exception e) when (IsFailureOnGE(e))
            {
                if (chunk.Count == 1)
                {
                    var failed = new OIDInfo(chunk[0]);
                    m_featuresFailedOnGE.Add(failed);
                    RetriesLog.LogFeatureWhichCausedFailureOfWholeChunk(
                        new FeatureInfo { FeatureID = failed.OID.ToString(), FeatureName = failed.OIDInfoForDisplay },
                        m_featuresFailedOnGE.Count, recursionLevel);
                    return;
                }
                RetriesLog.LogBisectionMethod(chunk.LeftHalf, chunk.RightHalf, recursionLevel);
                ProcessChunkWithRetries(chunk.LeftHalf, results, recursionLevel + 1);
                ProcessChunkWithRetries(chunk.RightHalf, results, recursionLevel + 1);
                return;
            }

            var failedIndices = new List<int>();
            for (int i = 0; i < chunk.Count; i++)
            {
                if (summaries[i] != null)
                {
                    results.Add(new DemocalcResult(chunk[i], summaries[i]));
                    NumberOfSuccessfullyProcessedFeatures++;
                }
                else
                {
                    failedIndices.Add(chunk.Start + i);
                    m_featuresFailedOnGE.Add(new OIDInfo(chunk[i]));
                }
            }
            if (failedIndices.Count == 0)
                RetriesLog.LogFullySuccessfulSending(NumberOfSuccessfullyProcessedFeatures, recursionLevel);
            else
                RetriesLog.LogPartialSuccess(failedIndices, NumberOfSuccessfullyProcessedFeatures, m_featuresFailedOnGE.Count, recursionLevel);
        }

        /// <summary>
        /// Sends the chunk; while the connection is lost, waits longer and longer and sends again,
        /// and gives up (BreakRemainingFeaturesProcessingException) after the last wait.
        /// </summary>
        private List<IBADemoCalcSummary> SendWaitingForConnection(ChunkOfFeatures chunk, int recursionLevel)
        {
            DateTime disconnectedAt = DateTime.MinValue;
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    List<IBADemoCalcSummary> summaries = GeoenrichmentDemoCalc.CalculateFeatures(chunk.Features, m_variables, m_useCheapRequest).ToList();
                    if (attempt > 0)
                        RetriesLog.LogConnectionRestoring((DateTime.Now - disconnectedAt).TotalSeconds, recursionLevel);
                    return summaries;
                }
                catch (WebException e) when (IsDisconnection(e))
                {
                    if (attempt == 0)
                    {
                        disconnectedAt = DateTime.Now;
                        RetriesLog.LogStartOfDisconnection(recursionLevel);
                    }
                    else
                    {
                        RetriesLog.LogNoConnectionAfterWaitingAttempt((int)(DateTime.Now - disconnectedAt).TotalSeconds, recursionLevel);
                    }
                    if (attempt == s_waitsForConnectionInSeconds.Length)
                        throw new BreakRemainingFeaturesProcessingException();
                    RetriesLog.LogWaitingOfConnectionRestoring(s_waitsForConnectionInSeconds[attempt], attempt > 0, recursionLevel);
                    Thread.Sleep(TimeSpan.FromSeconds(s_waitsForConnectionInSeconds[attempt]));
                }
            }
        }

        /// <summary>
        /// Puts each summary at the place of its feature in the chunk (null where the reply has
        /// none). The reply's "ID" attribute is the feature's position in the request; without it
        /// the summaries must be one per feature, in order.
        /// </summary>
        private static IBADemoCalcSummary[] MatchToFeatures(ChunkOfFeatures chunk, List<IBADemoCalcSummary> summaries)
        {
            var matched = new IBADemoCalcSummary[chunk.Count];
            var positions = summaries.Select(s => StudyAreaPosition(s, chunk.Count)).ToList();
            if (positions.All(p => p >= 0) && positions.Distinct().Count() == positions.Count)
            {
                for (int i = 0; i < summaries.Count; i++)
                    matched[positions[i]] = summaries[i];
            }
            else if (summaries.Count == chunk.Count)
            {
                summaries.CopyTo(matched);
            }
            else
            {
                throw new BAException(string.Format("The geoenrichment reply has {0} study areas for {1} features.", summaries.Count, chunk.Count));
            }
            return matched;
        }

        private static int StudyAreaPosition(IBADemoCalcSummary summary, int count)
        {
            var simple = summary as SimpleDemoCalcSummary;
            object id;
            int position;
            if (simple != null && simple.Values.TryGetValue(GeoenrichmentDemoCalc.IDField, out id)
                && int.TryParse(Convert.ToString(id, System.Globalization.CultureInfo.InvariantCulture), out position)
                && position >= 0 && position < count)
                return position;
            return -1;
        }

        /// <summary>An error reply, an HTTP error or a reply that does not fit: the features are to blame.</summary>
        private static bool IsFailureOnGE(Exception e)
        {
            var web = e as WebException;
            return e is BaoResponseException || e is BAException && !(e is BAUserInfoException) || (web != null && web.Status == WebExceptionStatus.ProtocolError);
        }

        private static bool IsDisconnection(WebException e)
        {
            switch (e.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.Timeout:
                    return true;
                default:
                    return false;
            }
        }
    }
}
