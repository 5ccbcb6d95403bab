/*
 * Models a normal distribution and gives its cumulative probability and its inverse. CDF and
 * InvCDF shift and scale to the standard normal, which rests on a complementary error function.
 * The inverse is an approximation that is then sharpened once by Newton-style refinement against
 * StandardCDF, so the two directions agree closely. The standard deviation is computed once in the
 * constructor and reused by both directions.
 */
using System;

namespace Selledor.Utils.Statistics
{
    /// <summary>
    /// The normal distribution of a given mean and variance.
    /// </summary>
    public class NormalDist
    {
        private double mean;
        private double variance;
        /// <summary>
        /// The square root of the variance, kept so that each call can scale without taking the
        /// root again.
        /// </summary>
        private double stdev;

        public NormalDist(double mean, double variance)
        {
            this.mean = mean;
            this.variance = variance;
            this.stdev = Math.Sqrt(variance);
        }

        public double Mean
        {
            get { return this.mean; }
        }

        public double Variance
        {
            get { return this.variance; }
        }

        /// <summary>
        /// The probability that a value of the distribution is at most x. With a zero variance all
        /// the mass lies on the mean.
        /// </summary>
        public double CDF(double x)
        {
            // Dividing by a zero deviation would give an infinity or NaN, so this case is handled
            // as a step at the mean: CDF(mean) is 1 here.
            if (this.stdev == 0)
            {
                return x < this.mean ? 0.0 : 1.0;
            }
            // For example, with mean 10 and variance 4, CDF(10) becomes StandardCDF(0) = 0.5 *
            // Erfc(0) = 0.5.
            return StandardCDF((x - this.mean) / this.stdev);
        }

        /// <summary>
        /// The value below which the distribution lies with probability p.
        /// </summary>
        public double InvCDF(double p)
        {
            // The ends are returned before the approximation runs, so the logarithms in
            // StandardInvCDF never see 0. With a zero variance, every p strictly between 0 and 1
            // maps to the mean.
            if (p <= 0)
            {
                return double.NegativeInfinity;
            }
            if (p >= 1)
            {
                return double.PositiveInfinity;
            }
            return this.mean + this.stdev * StandardInvCDF(p);
        }

        private static double StandardCDF(double z)
        {
            // The standard normal CDF at z equals half of erfc(-z/√2); negative z gives a large
            // argument and so a value near 0.
            return 0.5 * Erfc(-z / Math.Sqrt(2.0));
        }

        // Complementary error function, W. J. Cody's rational approximations (relative error
        // below 1e-15 over the whole line).
        private static double Erfc(double x)
        {
            // Three ranges of the absolute argument each use their own ratio of polynomials,
            // evaluated in nested form.
            double ax = Math.Abs(x);
            double result;
            if (ax < 0.5)
            {
                // Near zero the formula is odd in x and handles both signs itself, so this branch
                // returns without the reflection below. Erfc(0) gives 1 - 0 = 1.
                double t = x * x;
                double top = (((0.185777706184603153 * t + 3.16112374387056560) * t
                    + 113.864154151050156) * t + 377.485237685302021) * t + 3209.37758913846947;
                double bot = (((t + 23.6012909523441209) * t + 244.024637934444173) * t
                    + 1282.61652607737228) * t + 2844.23683343917062;
                return 1.0 - x * top / bot;
            }
            if (ax < 4.0)
            {
                double top = (((((((2.15311535474403846e-8 * ax + 0.564188496988670089) * ax
                    + 8.88314979438837594) * ax + 66.1191906371416295) * ax + 298.635138197400131) * ax
                    + 881.952221241769090) * ax + 1712.04761263407058) * ax + 2051.07837782607147) * ax
                    + 1230.33935479799725;
                double bot = (((((((ax + 15.7449261107098347) * ax + 117.693950891312499) * ax
                    + 537.181101862009858) * ax + 1621.38957456669019) * ax + 3290.79923573345963) * ax
                    + 4362.61909014324716) * ax + 3439.36767414372164) * ax + 1230.33935480374942;
                // From here on the result is worked out for |x| only. The exp(-x²) factor holds
                // the fast decay, and the ratio only corrects it.
                result = Math.Exp(-ax * ax) * top / bot;
            }
            else
            {
                double z = 1.0 / (ax * ax);
                double top = ((((0.0163153871373020978 * z + 0.305326634961232344) * z
                    + 0.360344899949804439) * z + 0.125781726111229246) * z + 0.0160837851487422766) * z
                    + 0.000658749161529837803;
                double bot = ((((z + 2.56852019228982242) * z + 1.87295284992346725) * z
                    + 0.527905102951428412) * z + 0.0605183413124413191) * z + 0.00233520497626869185;
                // For large |x| the ratio is taken in 1/x², which stays small; the result falls
                // smoothly toward 0.
                result = Math.Exp(-ax * ax) / ax * (0.564189583547756287 - z * top / bot);
            }
            // Reflection for negative arguments: erfc(-a) = 2 - erfc(a).
            return x < 0 ? 2.0 - result : result;
        }

        // P. J. Acklam's rational approximation, refined by one Halley step on the CDF.
        private static double StandardInvCDF(double p)
        {
            double[] a = { -39.6968302866538, 220.946098424521, -275.928510446969, 138.357751867269, -30.6647980661472, 2.50662827745924 };
            double[] b = { -54.4760987982241, 161.585836858041, -155.698979859887, 66.8013118877197, -13.2806815528857 };
            double[] c = { -0.00778489400243029, -0.322396458041136, -2.40075827716184, -2.54973253934373, 4.37466414146497, 2.93816398269878 };
            double[] d = { 0.00778469570904146, 0.32246712907004, 2.445134137143, 3.75440866190742 };
            // Below this probability, or above one minus it, the tail formulas are used; in
            // between, the central formula is used.
            const double low = 0.02425;
            double x;
            if (p < low)
            {
                // In the lower tail the formula works in √(-2 ln p), which grows as p nears 0.
                double q = Math.Sqrt(-2 * Math.Log(p));
                x = (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5])
                    / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            else if (p <= 1 - low)
            {
                double q = p - 0.5;
                double r = q * q;
                x = (((((a[0] * r + a[1]) * r + a[2]) * r + a[3]) * r + a[4]) * r + a[5]) * q
                    / (((((b[0] * r + b[1]) * r + b[2]) * r + b[3]) * r + b[4]) * r + 1);
            }
            else
            {
                // The upper tail mirrors the lower one through 1 - p with the sign flipped, which
                // keeps the two tails symmetric.
                double q = Math.Sqrt(-2 * Math.Log(1 - p));
                x = -(((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5])
                    / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            // This is the error of the first guess, measured through the accurate CDF.
            double e = StandardCDF(x) - p;
            // Dividing the error by the normal density exp(-x²/2)/√(2π) turns it into a step in x.
            double u = e * Math.Sqrt(2 * Math.PI) * Math.Exp(x * x / 2);
            // The step is Halley's update for the root of CDF(x) - p, using the density's
            // derivative -x·density for the curvature term.
            return x - u / (1 + x * u / 2);
        }
    }
}
