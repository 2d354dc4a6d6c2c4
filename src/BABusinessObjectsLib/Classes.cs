using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace BABusinessObjectsLib
{
    /// <summary>
    /// Demographic-calculation settings held for the session, one store per session shared by
    /// every instance. Until UseIt is switched on the stored settings apply; a negative
    /// ThresholdsCount leaves the stored count in place.
    /// </summary>
    public class ScratchDemoCalcSettingsClass : IScratchDemoCalcSettings
    {
        private static readonly Dictionary<string, object> m_cascadingTolerance = new Dictionary<string, object>();
        private static bool s_useIt;
        private static string s_methodSelectionMode;
        private static int s_thresholdsCount = -1;

        public bool UseIt { get { return s_useIt; } set { s_useIt = value; } }

        public string MethodSelectionMode { get { return s_methodSelectionMode; } set { s_methodSelectionMode = value; } }

        public int ThresholdsCount { get { return s_thresholdsCount; } set { s_thresholdsCount = value; } }

        /// <summary>
        /// Returns null for a name never set.
        /// </summary>
        public object GetCascadingToleraceProperty(string name)
        {
            object value;
            return m_cascadingTolerance.TryGetValue(name, out value) ? value : null;
        }

        public void SetCascadingToleraceProperty(string name, object value)
        {
            m_cascadingTolerance[name] = value;
        }

        /// <summary>
        /// Gives the names as a string array and the values as an object array, in the same order.
        /// </summary>
        public void GetAllCascadingToleraceProperties(out object names, out object values)
        {
            names = new List<string>(m_cascadingTolerance.Keys).ToArray();
            values = new List<object>(m_cascadingTolerance.Values).ToArray();
        }
    }

    /// <summary>
    /// A progressor for one phase of a job: its own range maps onto the part of the master
    /// progressor between MasterMinRange and MasterMaxRange, and its messages go to the master,
    /// formatted with PhasePrefix when that holds a "{0}", else after it.
    /// </summary>
    public class PartialProgressorClass : ITrackCancel, IProgressor, IStepProgressor
    {
        private ITrackCancel m_master;
        private string m_message;
        private int m_position;

        public void Init(ITrackCancel master)
        {
            m_master = master;
        }

        public int MasterMinRange { get; set; }

        public int MasterMaxRange { get; set; }

        public string PhasePrefix { get; set; }

        public int MinRange { get; set; }

        public int MaxRange { get; set; } = 100;

        public int StepValue { get; set; } = 1;

        /// <summary>
        /// Starts the phase at its first position, which puts the master at MasterMinRange.
        /// </summary>
        public void StartPhase()
        {
            Position = MinRange;
        }

        public bool Continue()
        {
            return m_master == null || m_master.Continue();
        }

        public IProgressor Progressor
        {
            get { return this; }
        }

        public string Message
        {
            get { return m_message; }
            set
            {
                m_message = value;
                if (m_master == null || m_master.Progressor == null)
                    return;
                string prefix = PhasePrefix ?? "";
                m_master.Progressor.Message = prefix.Contains("{0}") ? string.Format(prefix, value) : prefix + value;
            }
        }

        public int Position
        {
            get { return m_position; }
            set
            {
                m_position = value;
                IStepProgressor master = MasterStepProgressor;
                if (master == null)
                    return;
                double share = MaxRange > MinRange ? (double)(value - MinRange) / (MaxRange - MinRange) : 0;
                share = share < 0 ? 0 : (share > 1 ? 1 : share);
                master.Position = MasterMinRange + (int)System.Math.Round(share * (MasterMaxRange - MasterMinRange));
            }
        }

        public void Step()
        {
            Position = m_position + StepValue;
        }

        public void Show()
        {
            IStepProgressor master = MasterStepProgressor;
            if (master != null)
                master.Show();
        }

        public void Hide()
        {
        }

        private IStepProgressor MasterStepProgressor
        {
            get { return m_master == null ? null : m_master.Progressor as IStepProgressor; }
        }
    }
}
