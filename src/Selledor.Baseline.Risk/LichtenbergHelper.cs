/*
 * Turns a normal distribution into the probability of a value at or below a pivot.
 */
using Selledor.Utils;
using Selledor.Utils.Statistics;
namespace Selledor.Baseline.Risk
{
    public class LichtenbergHelper
    {
        public static double CalculateBestCaseContribution(Pair<double, double> dist, double pivot)
        {
            // Pair A is the mean and B the standard deviation; for example, mean 10, std 2 and
            // pivot 12 give about 0.841, while a zero std returns 0.5 for any pivot.
            double std = dist.B;
            double mean = dist.A;
            if (std != 0)
            {
                NormalDist ndist = new NormalDist(mean, std*std);
                return ndist.CDF(pivot);
            }
            else return 0.5;
        }

        public static double CalculateBestCaseContribution(NormalDist dist, double pivot)
        {
            return dist.CDF(pivot);
        }
    }
}
