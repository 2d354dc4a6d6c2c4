/*
 * Turns progress within the current subtask into an overall percentage and reports it, with a
 * message, through an optional callback. StartSubtask sets the overall range that later
 * SetProgressOfSubtask calls scale into, so it should come first; before any StartSubtask the
 * range is 0 to 0 and every report is 0.
 */
namespace dalraRa.Common
{
    public class TaskProgress
    {
        private double  m_minOfSubtask;
        private double  m_maxOfSubtask;
        private double  m_globalNumberOfPercents;
        private DisplayProgressCallback     m_displayProgressCallback;
        public  bool    OperationWasCanceled;
        private string m_currentSubtaskMessage;

        public TaskProgress(DisplayProgressCallback displayProgressCallback)
        {
            m_displayProgressCallback = displayProgressCallback;
            if (m_displayProgressCallback != null)
            {
                m_displayProgressCallback( 0, "");
            }
        }

        public void StartSubtask(int minOfSubtaskPercentRange, int maxOfSubtaskPercentRange, string message)
        {
            m_minOfSubtask  = minOfSubtaskPercentRange;
            m_maxOfSubtask  = maxOfSubtaskPercentRange;
            if (m_displayProgressCallback != null)
            {
                m_displayProgressCallback(minOfSubtaskPercentRange, message);
            }
            m_currentSubtaskMessage = message;
        }

        public string Message
        {
            get { return m_currentSubtaskMessage; }
            set
            {
                m_currentSubtaskMessage = value;
                // Reports at the overall percent last computed by SetProgressOfSubtask;
                // StartSubtask does not update it.
                if (m_displayProgressCallback != null)
                    m_displayProgressCallback(m_globalNumberOfPercents, value);
            }
        }

        public void SetProgressOfSubtask(double numberOfPercentsOfSubtask, string message)
        {
            try
            {
                // Scales into the subtask range and truncates: range 20 to 60 at 50 gives 40, and
                // at 33 gives 33.2, stored as 33.
                m_globalNumberOfPercents = (int)(m_minOfSubtask + (m_maxOfSubtask - m_minOfSubtask)*numberOfPercentsOfSubtask/100);
                if (m_displayProgressCallback != null)
                {
                    m_displayProgressCallback(m_globalNumberOfPercents , message);
                }
            }
            catch
            {
            }
        }

        public void SetProgressOfSubtask(double numberOfPercentsOfSubtask)
        {
            // Reuses the message from the last StartSubtask or Message set.
            SetProgressOfSubtask(numberOfPercentsOfSubtask, m_currentSubtaskMessage);
        }

    }
}
