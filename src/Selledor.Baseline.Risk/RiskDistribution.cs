/*
 * Represents a normal risk by its mean and standard deviation, with variance derived from the std.
 * The + operator adds means and variances. The * operator multiplies the mean and the variance by
 * c, so the std scales by the square root of c, and a negative c with nonzero variance gives a NaN
 * std.
 */
using System;
using Selledor.Utils.Statistics;
using Selledor.Utils;


namespace Selledor.Baseline.Risk
{
    public struct RiskDistribution
    {
        private double mean;
        private double std;

        public double Mean
        {
            get { return this.mean; }
            set { this.mean = value; }
        }

        public double Std
        {
            get { return std; }
            set { this.std = value; }
        }

        public double Var
        {
            get { return Math.Pow(this.std, 2); }
            set { this.std = Math.Sqrt(value); }
        }

        public RiskDistribution(double mean, double std)
        {
            this.mean = mean;
            this.std = std;
        }

        public RiskDistribution(Pair<double, double> distValues) : this(distValues.A, distValues.B)
        {

        }



        public override bool Equals(object obj)
        {
            if (!(obj is RiskDistribution))
                return false;
            RiskDistribution r = (RiskDistribution)obj;
            // Exact floating-point comparison of both fields.
            return r.mean == this.mean && r.std == this.std;
        }

        public override int GetHashCode()
        {
            return this.mean.GetHashCode() + this.std.GetHashCode();
        }

        public override string  ToString()
        {
            return string.Format("N({0},{1})", this.mean, this.std);
        }

        public static RiskDistribution operator *(RiskDistribution a, double c)
        {
            return new RiskDistribution(a.mean * c, Math.Sqrt(a.Var * c));
        }

        public static RiskDistribution operator +(RiskDistribution a, RiskDistribution b)
        {
            return new RiskDistribution(a.mean + b.mean, Math.Sqrt(a.Var + b.Var));
        }

        public NormalDist GetNormalDistribution()
        {
            // The normal is built from mean and variance, not from std.
            return new NormalDist(this.Mean, this.Var);
        }

    }
}
