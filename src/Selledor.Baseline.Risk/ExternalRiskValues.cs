/*
 * Holds computed statistics for one external risk: its inherent mean, standard deviation and
 * variance, plus contribution and priority figures.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    public class ExternalRiskValues
    {
        public ExternalRisk risk;
        public double inherentMean;
        public double inherentStd;
        public double inherentVar;
        public double efectiveVar;
        public double priorityFigure;
        public double bestCaseContribution;
        public double worstCaseContribution;
        public double effectiveValue;
    }
}
