using System;
using System.Collections.Generic;

namespace Selledor.Utils.Statistics
{
    /// <summary>
    /// Estimates several quantiles of a stream of observations without keeping the stream. The
    /// first observations are kept to start the estimates from their order statistics; after that
    /// each estimate follows the stochastic approximation of Robbins and Monro, its step scaled by a
    /// running estimate of the density at the quantile.
    /// </summary>
    public class StochasticMultiQuantilesEstimator
    {
        private const int WarmUpSize = 100;

        private readonly double[] probabilities;
        private readonly double[] estimates;
        private readonly double[] densities;
        private readonly List<double> warmUp = new List<double>();
        private double bandwidth;
        private long count;

        /// <param name="probabilities">The quantiles to estimate, in (0, 1).</param>
        public StochasticMultiQuantilesEstimator(double[] probabilities)
        {
            this.probabilities = (double[])probabilities.Clone();
            this.estimates = new double[probabilities.Length];
            this.densities = new double[probabilities.Length];
        }

        public void RegisterObservation(double x)
        {
            this.count++;
            if (this.count <= WarmUpSize)
            {
                this.warmUp.Add(x);
                this.warmUp.Sort();
                for (int i = 0; i < this.probabilities.Length; i++)
                {
                    this.estimates[i] = OrderStatistic(this.warmUp, this.probabilities[i]);
                }
                if (this.count == WarmUpSize)
                {
                    this.StartApproximation();
                }
                return;
            }

            double step = 1.0 / this.count;
            double h = this.bandwidth / Math.Sqrt(this.count / (double)WarmUpSize);
            for (int i = 0; i < this.probabilities.Length; i++)
            {
                double q = this.estimates[i];
                double near = Math.Abs(x - q) <= h ? 1.0 / (2 * h) : 0.0;
                this.densities[i] = (1 - step) * this.densities[i] + step * near;
                double indicator = x <= q ? 1.0 : 0.0;
                double density = Math.Max(this.densities[i], 1.0 / (this.bandwidth * WarmUpSize));
                this.estimates[i] = q + step * (this.probabilities[i] - indicator) / density;
            }
            // The quantiles of one distribution never decrease with the probability.
            for (int i = 1; i < this.estimates.Length; i++)
            {
                if (this.probabilities[i] >= this.probabilities[i - 1] && this.estimates[i] < this.estimates[i - 1])
                {
                    this.estimates[i] = this.estimates[i - 1];
                }
            }
        }

        /// <summary>
        /// The current estimate of the quantile at the given index of the probabilities passed in.
        /// </summary>
        public double Estimation(int index)
        {
            return this.estimates[index];
        }

        private void StartApproximation()
        {
            double spread = OrderStatistic(this.warmUp, 0.75) - OrderStatistic(this.warmUp, 0.25);
            if (spread <= 0)
            {
                spread = this.warmUp[this.warmUp.Count - 1] - this.warmUp[0];
            }
            this.bandwidth = spread > 0 ? spread / 2 : 1.0;
            for (int i = 0; i < this.probabilities.Length; i++)
            {
                double q = this.estimates[i];
                int near = 0;
                foreach (double v in this.warmUp)
                {
                    if (Math.Abs(v - q) <= this.bandwidth)
                    {
                        near++;
                    }
                }
                this.densities[i] = near / (2 * this.bandwidth * this.warmUp.Count);
            }
            this.warmUp.Clear();
        }

        private static double OrderStatistic(List<double> sorted, double p)
        {
            double position = p * (sorted.Count - 1);
            int lower = (int)Math.Floor(position);
            int upper = Math.Min(lower + 1, sorted.Count - 1);
            return sorted[lower] + (position - lower) * (sorted[upper] - sorted[lower]);
        }
    }
}
