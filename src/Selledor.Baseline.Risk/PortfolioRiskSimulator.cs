/*
 * Declares a simulator that runs time, cost or cashflow risk simulations for a portfolio passed in
 * as a Project with a RiskConfig. It exposes task and benefit leaf-entity data and a ResultBag.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
    public interface PortfolioRiskSimulator
    {
        LeafEntityProjectData TaskProjectData { get; set; }

        LeafEntityProjectData BenefitProjectData { get; set; }

        ResultBag Result { get; set; }

        void PerformPortfolioTimeRiskSimulation(Project portfolioAsProject, RiskConfig config);

        void PerformPortfolioCostRiskSimulation(Project portfolioAsProject, RiskConfig config);

        void PerformPortfolioCashflowRiskSimulation(Project portfolioAsProject, RiskConfig config);
    }
}
