using Selledor.Baseline.GUI.Common.FunctionDefinition;
using Selledor.Utils.Statistics;

namespace Selledor.Baseline.GUI.Gauss
{
    /// <summary>
    /// The normal distribution of a result's mean and variance, from its 1st to its 99th
    /// percentile. With no variance it is a step at the mean.
    /// </summary>
    public class GaussMeanAndVariance : IFunctionDefinition
    {
        private readonly NormalDist _distribution;

        public GaussMeanAndVariance(double mean, double variance)
        {
            _distribution = new NormalDist(mean, variance);
        }

        public double GetFirstX()
        {
            return GetXFromY(GetFirstY());
        }

        public double GetLastX()
        {
            return GetXFromY(GetLastY());
        }

        public double GetFirstY()
        {
            return 0.01;
        }

        public double GetLastY()
        {
            return 0.99;
        }

        public double GetXFromY(double y)
        {
            if (_distribution.Variance <= 0)
                return _distribution.Mean;
            return _distribution.InvCDF(y);
        }

        public double GetYFromX(double x)
        {
            return _distribution.CDF(x);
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
            return true;
        }
    }
}
