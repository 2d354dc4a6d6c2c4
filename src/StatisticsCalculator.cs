/*
 * Accumulates the running count, sum, sum of squares, minimum and maximum of doubles, and derives
 * the mean and sample standard deviation on demand from these totals. Result fills and returns the
 * same StatisticsResults instance each time, so a caller keeping it sees later updates.
 */
using System;
using System.Collections.Generic;

namespace dalraRa.Common
{
    public class StatisticsCalculator
    {
        public StatisticsCalculator()
        {
        }

        public StatisticsCalculator(IEnumerable<double> values)
        {
            foreach (var doubleValue in values)
            {
                Add(doubleValue);
            }
        }

        public void Add(double value)
        {
            m_stat.Sum += value;
            sum_x2_ += value * value;

            if (value > m_stat.Maximum)
            {
                m_stat.Maximum = value;
            }
            if (value < m_stat.Minimum)
            {
                m_stat.Minimum = value;
            }

            m_stat.Count += 1;
        }

        public StatisticsResults Result
        {
            get
            {
                if (m_stat.Count == 0)
                {
                    m_stat.Mean = 0.0;
                    m_stat.StandardDeviation = 0.0;
                }
                else
                {
                    if (m_stat.Count == 1)
                    {
                        m_stat.Mean = m_stat.Sum;
                        m_stat.StandardDeviation = 0.0;
                    }
                    else
                    {
                        m_stat.Mean = m_stat.Sum / m_stat.Count;
                        var sum_x2_div_count = sum_x2_ / m_stat.Count;
                        // Computes the sample deviation from the sums: for 1, 2, 3 the mean is 2
                        // and sum_x2_/3 is 14/3, so (14/3 - 4) * 3 / 2 = 1 and the result is 1.
                        // Math.Max clips small negatives from rounding before Sqrt.
                        m_stat.StandardDeviation = Math.Sqrt(Math.Max(0.0, (sum_x2_div_count - m_stat.Mean * m_stat.Mean) * m_stat.Count / (m_stat.Count - 1)));
                    }
                }
                return m_stat;
            }
        }

        private StatisticsResults m_stat = new StatisticsResults();
        private double sum_x2_ = 0;
    }
}
