/*
 * Plain statistics record implementing IStatisticsResults.
 */
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common
{
    public class StatisticsResults : IStatisticsResults
    {
        public int Count { get; set; }
        public double Maximum { get; set; }
        public double Mean { get; set; }
        public double Minimum { get; set; }
        public double StandardDeviation { get; set; }
        public double Sum { get; set; }

        public StatisticsResults()
        {
            // The extremes start inverted so that the first added value replaces both; if no
            // values are added, they stay at these sentinels.
            Minimum = double.MaxValue;
            Maximum = double.MinValue;
        }
    }
}
