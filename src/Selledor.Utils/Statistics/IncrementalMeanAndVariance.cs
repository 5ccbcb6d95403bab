/*
 * Keeps a running mean and variance that AddObservation updates one observation at a time, without
 * storing the samples. The public fields all start at zero.
 */
using System;
using System.Linq;

namespace Selledor.Utils.Statistics
{
    public class IncrementalMeanAndVariance
    {
        public double sampleSize;
        public double mean;
        public double variance;
        public double sValue;

        /* from Knuth AOCP, http://en.wikipedia.org/wiki/Algorithms_for_Calculating_Variance */
        public void AddObservation(double newSample)
        {
            this.sampleSize++;

            double delta = newSample - this.mean;
            this.mean += delta / this.sampleSize;

            if (this.sampleSize == 1)
            {
                this.variance = 0;
            }
            else
            {
                // (n-1)/n*variance + 1/(n-1) * (newSample - newMean)^2;

                double left =
                    ((this.sampleSize - 1) / this.sampleSize) * this.variance;

                double right =
                    (1 / (this.sampleSize - 1)) *
                    Math.Pow(newSample - this.mean, 2);

                // This is the population variance, which divides by n. Adding 1 then 3 gives mean
                // 2 and variance 1. Adding 5 next gives mean 3 and variance 2/3·1 + 4/2 = 8/3.
                this.variance = left + right;
            }
        }
    }
}
