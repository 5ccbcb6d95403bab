using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Tracking.Common;
using System.Collections.Generic;
namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Each Perform method adds its output to ResultBag, whose type decides whether results are
    /// replaced or merged.
    /// </summary>
    public interface RiskSimulator
    {
        /// <summary>
        /// Start the time risk simulation.
        /// </summary>
        /// <param name="project">Project instance.</param>
        /// <param name="config">RiskConfig which contains values to project model simulation.</param>
        void PerformTimeRiskSimulation(ProjectModel.Project project, RiskConfig config);

        void PerformCostRiskSimulation(ProjectModel.Project project, RiskConfig config);

        void PerformCashflowRiskSimulation(ProjectModel.Project project, RiskConfig config);

        ResultBag ResultBag { get; set; }

        List<Restriction> Restrictions { get; set; }
    }
}
