using ESRI.ArcGIS.Geodatabase;
using dalraRa.Common.GEClient;
using dalraRa.Common.GERetries;
using dalraRa.Common.res;

namespace esriBABusinessLogic
{
    /// <summary>
    /// Shows how a retrying enrichment calculation went, as tool messages: each feature the
    /// service could not process, up to MaxFeatureMessages of them, then the totals.
    /// </summary>
    public class DisplayOfGPMessages
    {
        public const int MaxFeatureMessages = 100;

        private readonly IGPMessages m_messages;

        public DisplayOfGPMessages(IGPMessages messages)
        {
            m_messages = messages;
        }

        /// <summary>
        /// Reads the calculation once its results have been enumerated; shows nothing when every
        /// feature went through.
        /// </summary>
        public void DisplayFinalMessage(GeoenrichmentDemoCalcWithRetries calculation)
        {
            int shown = 0;
            foreach (OIDInfo feature in calculation.FeaturesFailedOnGE)
            {
                if (++shown > MaxFeatureMessages)
                {
                    m_messages.AddMessage(localization.IDS_GE_SKIPPING_EXCESS_WARNINGS);
                    break;
                }
                m_messages.AddMessage(string.Format(localization.IDS_GE_FAILED_SINGLE_FEATURE_PROCESSING_BY_GE, feature.OIDInfoForDisplay));
            }
            int disconnected = calculation.NumberOfFeaturesNotProcessedDueToDisconnection;
            if (disconnected > 0)
                m_messages.AddMessage(string.Format(localization.IDS_GE_FAILED_FEATURES_DUE_TO_DISCONNECTION, disconnected));
            int failed = calculation.FeaturesFailedOnGE.Count + disconnected;
            if (failed > 0 && failed == calculation.NumberOfInputFeatures)
                m_messages.AddMessage(localization.IDS_GE_ALL_FEATURES_FAILED_TO_PROCESS);
            else if (failed > 0)
                m_messages.AddMessage(string.Format(localization.IDS_GE_NUMBER_OF_FAILED_FEATURES, failed));
        }
    }
}
