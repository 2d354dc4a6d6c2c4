// Stand-in for the renderers and the natural-breaks classification of the GIS host's
// ESRI.ArcGIS.Carto namespace. Renderers keep what is set on them; drawing with them is the
// host's work.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Carto
{
    /// <summary>
    /// Renderers here only store what is set on them, and NaturalBreaksClass works out its breaks
    /// itself in managed code. ISymbol and IFeatureRenderer are empty here, while the host's
    /// interfaces of those names carry the drawing members, such as Draw.
    /// </summary>
    public interface ISymbol
    {
    }

    public interface IFeatureRenderer
    {
    }

    public interface ISimpleRenderer
    {
        ISymbol Symbol { get; set; }
        string Label { get; set; }
        string Description { get; set; }
    }

    public class SimpleRendererClass : ISimpleRenderer, IFeatureRenderer
    {
        public ISymbol Symbol { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
    }

    public interface ILegendGroup
    {
        string Heading { get; set; }
    }

    public interface ILegendInfo
    {
        ILegendGroup get_LegendGroup(int index);
    }

    public interface IClassBreaksRenderer
    {
        string Field { get; set; }
        int BreakCount { get; set; }
        double MinimumBreak { get; set; }
        void set_Break(int index, double value);
        void set_Label(int index, string label);
        void set_Symbol(int index, ISymbol symbol);
    }

    public interface IClassBreaksUIProperties
    {
        string ColorRamp { get; set; }
        bool ShowClassGaps { get; set; }
        void set_LowBreak(int index, double value);
    }

    /// <summary>
    /// Keeps a break, label, symbol and low break for each of BreakCount classes, and one legend
    /// group.
    /// </summary>
    public class ClassBreaksRendererClass : IClassBreaksRenderer, IClassBreaksUIProperties, ILegendInfo, IFeatureRenderer
    {
        private readonly LegendGroup m_legendGroup = new LegendGroup();
        private double[] m_breaks = new double[0];
        private double[] m_lowBreaks = new double[0];
        private string[] m_labels = new string[0];
        private ISymbol[] m_symbols = new ISymbol[0];

        public string Field { get; set; }
        public double MinimumBreak { get; set; }
        public string ColorRamp { get; set; }
        public bool ShowClassGaps { get; set; }

        public int BreakCount
        {
            get { return m_breaks.Length; }
            set
            {
                Array.Resize(ref m_breaks, value);
                Array.Resize(ref m_lowBreaks, value);
                Array.Resize(ref m_labels, value);
                Array.Resize(ref m_symbols, value);
            }
        }

        public double get_Break(int index)
        {
            return m_breaks[index];
        }

        public void set_Break(int index, double value)
        {
            m_breaks[index] = value;
        }

        public double get_LowBreak(int index)
        {
            return m_lowBreaks[index];
        }

        public void set_LowBreak(int index, double value)
        {
            m_lowBreaks[index] = value;
        }

        public string get_Label(int index)
        {
            return m_labels[index];
        }

        public void set_Label(int index, string label)
        {
            m_labels[index] = label;
        }

        public ISymbol get_Symbol(int index)
        {
            return m_symbols[index];
        }

        public void set_Symbol(int index, ISymbol symbol)
        {
            m_symbols[index] = symbol;
        }

        public ILegendGroup get_LegendGroup(int index)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return m_legendGroup;
        }

        private class LegendGroup : ILegendGroup
        {
            public string Heading { get; set; }
        }
    }

    public interface NaturalBreaks
    {
        void Classify(object doubleArrayValues, object longArrayFrequencies, ref int numClasses);
        object ClassBreaks { get; }
    }

    /// <summary>
    /// Natural breaks (Jenks): splits the values, weighted by their frequencies, into the classes
    /// that least vary within themselves. ClassBreaks holds the minimum value, then the upper
    /// bound of each class; numClasses comes back lowered when there are fewer distinct values.
    /// </summary>
    public class NaturalBreaksClass : NaturalBreaks
    {
        public object ClassBreaks { get; private set; }

        public void Classify(object doubleArrayValues, object longArrayFrequencies, ref int numClasses)
        {
            var values = ((Array)doubleArrayValues).Cast<object>().Select(Convert.ToDouble).ToArray();
            var counts = ((Array)longArrayFrequencies).Cast<object>().Select(Convert.ToDouble).ToArray();
            var weights = new SortedDictionary<double, double>();
            for (int i = 0; i < values.Length; i++)
            {
                double w;
                weights.TryGetValue(values[i], out w);
                weights[values[i]] = w + counts[i];
            }
            double[] x = weights.Keys.ToArray(), wt = weights.Values.ToArray();
            int n = x.Length, k = Math.Min(numClasses, n);
            if (k < 1)
            {
                numClasses = 0;
                ClassBreaks = n == 0 ? new double[0] : new[] { x[0] };
                return;
            }

            // Prefix sums of weight, weight * value and weight * value^2 give the within-class
            // sum of squared deviations of any run of values.
            double[] sw = new double[n + 1], swx = new double[n + 1], swxx = new double[n + 1];
            for (int i = 0; i < n; i++)
            {
                sw[i + 1] = sw[i] + wt[i];
                swx[i + 1] = swx[i] + wt[i] * x[i];
                swxx[i + 1] = swxx[i] + wt[i] * x[i] * x[i];
            }
            Func<int, int, double> deviation = (from, to) =>
            {
                double w = sw[to + 1] - sw[from], s = swx[to + 1] - swx[from];
                return w <= 0 ? 0 : swxx[to + 1] - swxx[from] - s * s / w;
            };

            // cost[c, j]: least total deviation of values 0..j in c + 1 classes; start[c, j]: where
            // the last of those classes starts.
            var cost = new double[k, n];
            var start = new int[k, n];
            for (int j = 0; j < n; j++)
            {
                cost[0, j] = deviation(0, j);
            }
            for (int c = 1; c < k; c++)
            {
                for (int j = c; j < n; j++)
                {
                    cost[c, j] = double.MaxValue;
                    for (int i = c; i <= j; i++)
                    {
                        double total = cost[c - 1, i - 1] + deviation(i, j);
                        if (total < cost[c, j])
                        {
                            cost[c, j] = total;
                            start[c, j] = i;
                        }
                    }
                }
            }

            var breaks = new double[k + 1];
            breaks[0] = x[0];
            for (int c = k - 1, end = n - 1; c >= 0; c--)
            {
                breaks[c + 1] = x[end];
                end = start[c, end] - 1;
            }
            numClasses = k;
            ClassBreaks = breaks;
        }
    }
}
