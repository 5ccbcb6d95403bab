/*
 * Plain data holder for one time restriction: its target anchor, planned duration, lag, time
 * difference and distribution statistics (mean, variance, percentiles). It does no validation, and
 * the percentiles array is stored as given. LichtenbergRiskSimulator places a list of these in the
 * model under "restrictionList" when the list holds at least one restriction.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    public class Restriction
    {
        private double mean;
        private double variance;
        private double[] percentiles;
        private double plannedDuration;
        private RelationshipAnchor targetAnchor;
        private double lag;
        private int timeDif;

        public int TimeDif
        {
            get { return timeDif; }
            set { timeDif = value; }
        }
        public double Lag
        {
            get { return lag; }
            set { lag = value; }
        }
        public double Mean
        {
            get { return mean; }
            set { mean = value; }
        }
        public double Variance
        {
            get { return variance; }
            set { variance = value; }
        }
        public double[] Percentiles
        {
            get { return percentiles; }
            set { percentiles = value; }
        }
        public RelationshipAnchor TargetAnchor
        {
            get { return targetAnchor; }
            set { targetAnchor = value; }
        }
        public double PlannedDuration
        {
            get { return plannedDuration; }
            set { plannedDuration = value; }
        }

    }
}
