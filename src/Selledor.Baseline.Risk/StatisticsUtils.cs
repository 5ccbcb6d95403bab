using Selledor.Baseline.Risk.Result;
using Selledor.Utils;
using System;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Provide basic statistics methods
    /// </summary>
    internal static class StatisticsUtils
    {

        /// <summary>
        /// Calculate the percentiles for the simulation data, ranging from 1% to 99%.
        /// </summary>
        /// <param name="data">array o sorted data</param>
        /// <returns>value of percentiles, from 1% to 99%.</returns>
        public static double[] Percentiles(double[] data)
        {
            // Result index i holds percentile i+1, so index 0 is 1% and index 98 is 99%.
            double[] percentiles = new double[99];
            double percentileStep = 0.01;
            // Position of a percentile p is p*(n-1) in the sorted data; for example, n=101 and
            // p=0.5 gives index 50.
            double dt_1 = data.Length - 1;
            for (int i = 0; i < 99; ++i)
            {
                double prc_i_1_x_dt_1 = percentileStep * (dt_1);
                int indexLow = (int)Math.Floor(prc_i_1_x_dt_1);
                int indexHigh = (int)Math.Ceiling(prc_i_1_x_dt_1);
                double restLower = prc_i_1_x_dt_1 - indexLow;
                double restUpper = indexHigh - prc_i_1_x_dt_1;
                // Whole-number positions take the data value directly; fractional ones blend the
                // two neighbouring values.
                if (indexLow != prc_i_1_x_dt_1)
                {
                    percentiles[i] = (restUpper) * data[indexLow] + (restLower) * data[indexHigh];
                }
                else
                {
                    percentiles[i] = data[indexLow];
                }
                // Adding 0.01 repeatedly builds up floating-point error, so positions that should
                // be whole numbers can land just off them.
                percentileStep = percentileStep + 0.01;
            }
            return percentiles;
        }

        /// <summary>
        /// Calculate the 1% and 99% percentiles of the simulation data.
        /// </summary>
        /// <param name="data">array o sorted data</param>
        /// <returns>values of 1% amd 99% percentiles</returns>
        public static Pair<double,double> Percentiles_1_99(double[] data)
        {
            double[] percentiles = StatisticsUtils.Percentiles(data);
            // Takes the 1% value from index 0 and the 99% value from index 98.
            return new Pair<double,double>(percentiles[0], percentiles[98]);
        }

        /// <summary>
        /// Calculate the 10% and 90% percentiles of the simulation data.
        /// </summary>
        /// <param name="data">array o sorted data</param>
        /// <returns>values of 10% amd 90% percentiles</returns>
        public static Pair<double, double> Percentiles_10_90(double[] data)
        {
            double[] percentiles = StatisticsUtils.Percentiles(data);
            // Takes the 10% value from index 9 and the 90% value from index 89.
            return new Pair<double,double>(percentiles[9], percentiles[89]);
        }

        /// <summary>
        /// Calculate the mean of the simulation data.
        /// </summary>
        /// <param name="data">array o sorted data</param>
        /// <returns>the mean of the data</returns>
        public static double Mean(double[] data)
        {
            double mean = 0;
            for (int i = 0; i < data.Length; i++)
            {
                mean += data[i];
            }
            // An empty array gives 0/0, which is NaN.
            return mean / data.Length;
        }

        /// <summary>
        /// Calculate the variance of the simulation data.
        /// </summary>
        /// <param name="data">array o sorted data</param>
        /// <returns>the variance of the data</returns>
        public static double Variance(double[] data)
        {
            double variance = 0;
            double mean = Mean(data);
            for (int i = 0; i < data.Length; i++)
            {
                variance += Math.Pow(data[i] - mean, 2);
            }
            // Sample variance divides by n-1; a single element gives 0/0, which is NaN.
            return variance / (data.Length - 1);
        }

        /// <summary>
        /// Generate the data for an histogram of the distribution given by data.
        /// </summary>
        /// <param name="data">sorted array of data sorted from edges to task duration</param>
        /// <param name="variance">the variance of the data</param>
        public static Interval[] Histogram(double[] data, double variance)
        {
            Interval[] intervals;

            // Bin edges start and end at whole numbers enclosing the sorted data.
            double min = Math.Floor(data[0]);
            double max = Math.Ceiling(data[data.Length - 1]);

            // case of 0 variance
            if (data[0] == data[data.Length - 1])
            {
                intervals = new Interval[1];
                intervals[0] = new Interval();
                intervals[0].from = data[0];
                intervals[0].to = data[0];
                intervals[0].frequency = (int)(data.Length);
            }
            else
            {

                // Bin width follows Scott's rule, 3.49*sd*n^(-1/3), rounded up to a whole number,
                // so it is never below 1 when the variance is positive.
                double h = Math.Ceiling(3.49 * Math.Sqrt(variance) * Math.Pow(data.Length, -1.0 / 3.0));
                double tmpCount = (max - min) / h;
                int slots = (int)Math.Ceiling(tmpCount);

                // When the range divides exactly into bins, an extra bin is added because the
                // upper edge is exclusive and the maximum would otherwise fall outside the last
                // bin.
                if (slots == tmpCount)
                {
                    slots = slots + 1;
                }

                intervals = new Interval[slots];

                double from = min;
                for (int i = 0; i < slots; i++)
                {
                    intervals[i] = new Interval();
                    intervals[i].from = from;
                    intervals[i].to = from + h;
                    intervals[i].frequency = 0;
                    from = from + h;
                }
                int k = 0;
                // Relies on the data being sorted: each value is counted in the current bin, or
                // the scan moves on to the next bin without going back.
                for (int i = 0; i < data.Length; )
                {
                    if ((intervals[k].from <= data[i]) && (data[i] < intervals[k].to))
                    {
                        intervals[k].frequency = intervals[k].frequency + 1;
                        i++;
                    }
                    else
                    {
                        k++;
                    }
                }

            }

            return intervals;
        }
    }
}
