using System;
using Selledor.Baseline.GUI.Common.FunctionDefinition;
using Selledor.Baseline.Risk.Result;
using Selledor.Utils.Statistics;

namespace Selledor.Baseline.GUI.Gauss
{
    /// <summary>
    /// The distribution of a result made of partial results: a mixture of normal distributions,
    /// each weighted by its probability (equal weights when none has one), from its 1st to its
    /// 99th percentile.
    /// </summary>
    public class GaussPartialResults : IFunctionDefinition
    {
        private readonly NormalDist[] _distributions;
        private readonly double[] _weights;
        private readonly double _firstX;
        private readonly double _lastX;

        public GaussPartialResults(PartialResult[] partialResults)
        {
            _distributions = Array.ConvertAll(partialResults, p => new NormalDist(p.mean, p.variance));
            double total = 0;
            foreach (PartialResult p in partialResults)
                total += p.probability;
            _weights = Array.ConvertAll(partialResults, p => total > 0 ? p.probability / total : 1.0 / partialResults.Length);
            _firstX = GetXFromY(GetFirstY());
            _lastX = GetXFromY(GetLastY());
        }

        /// <summary>
        /// Whether the partial results spread at all: some has a variance, or two differ in mean.
        /// </summary>
        public static bool HasRisk(PartialResult[] partialResults)
        {
            foreach (PartialResult p in partialResults)
                if (p.variance > 0 || p.mean != partialResults[0].mean)
                    return true;
            return false;
        }

        public double GetFirstX()
        {
            return _firstX;
        }

        public double GetLastX()
        {
            return _lastX;
        }

        public double GetFirstY()
        {
            return 0.01;
        }

        public double GetLastY()
        {
            return 0.99;
        }

        public double GetYFromX(double x)
        {
            double y = 0;
            for (int i = 0; i < _distributions.Length; i++)
                y += _weights[i] * _distributions[i].CDF(x);
            return y;
        }

        /// <summary>
        /// The inverse of the mixture's distribution, found by bisection between the smallest and
        /// the largest quantile of its parts.
        /// </summary>
        public double GetXFromY(double y)
        {
            double low = double.MaxValue, high = double.MinValue;
            foreach (NormalDist d in _distributions)
            {
                double spread = Math.Sqrt(d.Variance) * 4;
                low = Math.Min(low, d.Mean - spread);
                high = Math.Max(high, d.Mean + spread);
            }
            for (int i = 0; i < 100; i++)
            {
                double middle = (low + high) / 2;
                if (GetYFromX(middle) < y)
                    low = middle;
                else
                    high = middle;
            }
            return high;
        }

        public bool DrawVertically()
        {
            return true;
        }

        public bool FinishInTopRightCorner()
        {
            return false;
        }

        public bool CanBeDrawn()
        {
            return _distributions.Length > 0;
        }
    }
}
