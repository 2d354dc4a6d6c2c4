using ESRI.ArcGIS.Geodatabase;
using dalraRa.Common.GEClient;
using dalraRa.Common.res;

namespace esriBABusinessLogic
{
    /// <summary>
    /// Shows how a retrying enrichment calculation went, as tool messages: each feature the
    /// service could not process, up to MaxFeatureMessages of them, then a summary at the end.
    /// </summary>
    public class DisplayOfGPMessages
    {
        public const int MaxFeatureMessages = 100;

        private readonly IGPMessages m_messages;
        private int m_failed;
        private int m_failedByDisconnection;

        public DisplayOfGPMessages(IGPMessages messages)
        {
            m_messages = messages;
        }

        public int FailedFeaturesCount
        {
            get { return m_failed; }
        }

        /// <summary>
        /// Records a feature the calculation gave up on and shows why; past MaxFeatureMessages
        /// features only one notice that the rest are skipped is shown.
        /// </summary>
        public void FeatureFailed(string reason, bool disconnected)
        {
            m_failed++;
            if (disconnected)
                m_failedByDisconnection++;
            if (m_failed <= MaxFeatureMessages)
                m_messages.AddMessage(reason);
            if (m_failed == MaxFeatureMessages + 1)
                m_messages.AddMessage(localization.IDS_GE_SKIPPING_EXCESS_WARNINGS);
        }

        /// <summary>
        /// Shows the totals of the failures reported while the calculation ran; nothing when
        /// every feature went through.
        /// </summary>
        public void DisplayFinalMessage(GeoenrichmentDemoCalcWithRetries calculation)
        {
            if (m_failedByDisconnection > 0)
                m_messages.AddMessage(string.Format(localization.IDS_GE_FAILED_FEATURES_DUE_TO_DISCONNECTION, m_failedByDisconnection));
            if (m_failed > 0)
                m_messages.AddMessage(string.Format(localization.IDS_GE_NUMBER_OF_FAILED_FEATURES, m_failed));
        }
    }
}
