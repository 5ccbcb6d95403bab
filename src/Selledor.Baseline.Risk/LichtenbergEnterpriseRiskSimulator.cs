/*
 * Runs time, cost and cashflow risk simulations over a portfolio treated as one project, with
 * output going to the ResultBag held in Result. Each method builds a fresh Model through
 * ModelManager and passes it through a fixed chain of filters that change the model in place.
 * Order matters: the graph is built before initialization and adaptation, and propagation runs
 * before result extraction. Result, TaskProjectData and BenefitProjectData must be set before a
 * run; the time run stores task data in modelProperty, while cost and cashflow hand both data sets
 * to the enterprise gain filter.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Risk
{
    public class LichtenbergEnterpriseRiskSimulator:PortfolioRiskSimulator
    {

        /// <summary>
        /// Output bag shared with the result filters; it is not created here, so a caller must
        /// supply it.
        /// </summary>
        private ResultBag resultBag;

        private LeafEntityProjectData taskProjectData;

        private LeafEntityProjectData benefitProjectData;

        public ResultBag Result
        {
            get { return resultBag; }
            set { resultBag = value; }
        }

        public LeafEntityProjectData TaskProjectData
        {
            get { return taskProjectData; }
            set { taskProjectData = value; }
        }
        
        public LeafEntityProjectData BenefitProjectData
        {
            get { return benefitProjectData; }
            set { benefitProjectData = value; }
        }

        /// <summary>
        /// The external-risk propagation flag for model creation comes from the time base config;
        /// the config and task data go into modelProperty under fixed keys that later filters read,
        /// and Add throws if a key already exists.
        /// </summary>
        public void PerformPortfolioTimeRiskSimulation(Project portfolioAsProject, RiskConfig config)
        {

            Model projectModel = ModelManager.CreateProjectModel(portfolioAsProject,config.time_simulation.base_config.wbs_propagate_external_risks);
            projectModel.modelProperty.Add("riskSimulationConfig", config);
            projectModel.modelProperty.Add("taskProjectsData", taskProjectData);

            // The Gantt filter needs Initialize, Apply and Finish in that order; the graph it
            // builds is what every later filter works on.
            ModelFilter ganttCreationFilter = new GanttModelCreationFilter();
            ganttCreationFilter.Initialize(projectModel);
            ganttCreationFilter.Apply(projectModel);
            ganttCreationFilter.Finish();       

            LichtenbergEnterpriseInitializingFilter initializatorFilter = new LichtenbergEnterpriseInitializingFilter();
            initializatorFilter.Apply(projectModel);

            LichtenbergModelAdapterFilter simpleAdapter = new LichtenbergModelAdapterFilter();
            simpleAdapter.Apply(projectModel);

            LichtenbergPropageteRiskFilter risk_propag = new LichtenbergPropageteRiskFilter();
            risk_propag.Apply(projectModel);

            LichtenbergResult lichtenbergResult = new LichtenbergResult();
            lichtenbergResult.ResultsConfiguration = config;
            lichtenbergResult.OutputResultBag = resultBag;
            // Results are dated from the WBS summary root's start, which is passed as it stands,
            // with no GetRealDate conversion.
            lichtenbergResult.BaseDate = portfolioAsProject.WbsSummaryRoot.Start;
            lichtenbergResult.Apply(projectModel);

        }


        /// <summary>
        /// Model creation passes false, so external risks are not propagated into the WBS; the gain
        /// hierarchy must exist before the cost adapter and the result filter run.
        /// </summary>
        public void PerformPortfolioCostRiskSimulation(Project portfolioAsProject, RiskConfig config)
        {
            Model projectModel = ModelManager.CreateProjectModel(portfolioAsProject, false);
            
            LichtenbergEnterpriseGainModelCreationfilter lichtenbergCost =
                new LichtenbergEnterpriseGainModelCreationfilter();
            lichtenbergCost.BenefitProjectData = benefitProjectData;
            lichtenbergCost.TaskProjectData = taskProjectData;
            lichtenbergCost.ResultsConfiguration = config.cost_simulation;
            lichtenbergCost.Apply(projectModel);

            LichtenbergCostAdapterFilter costAdapter
                = new LichtenbergCostAdapterFilter();
            costAdapter.Apply(projectModel);

            LichtenberCostResultFilter resultsFilter = new LichtenberCostResultFilter();
            resultsFilter.OutputResultBag = resultBag;
            resultsFilter.ResultsConfiguration = config;
            // The base date is the WBS summary root's start converted with GetRealDate.
            resultsFilter.BaseDate = portfolioAsProject.WbsSummaryRoot.Start.GetRealDate();
            resultsFilter.Apply(projectModel);
        }

        /// <summary>
        /// Same gain step as the cost run, with the cost_simulation section as its configuration,
        /// but no cost adapter runs before the cashflow result filter.
        /// </summary>
        public void PerformPortfolioCashflowRiskSimulation(Project portfolioAsProject, RiskConfig config)
        {
                Model projectModel = ModelManager.CreateProjectModel(portfolioAsProject, false);
               
            LichtenbergEnterpriseGainModelCreationfilter lichtenbergCost =
                new LichtenbergEnterpriseGainModelCreationfilter();
            lichtenbergCost.BenefitProjectData = benefitProjectData;
            lichtenbergCost.TaskProjectData = taskProjectData;
            lichtenbergCost.ResultsConfiguration = config.cost_simulation;
            lichtenbergCost.Apply(projectModel);
        
            LichtenberCashflowResultFilter resultsFilter = new LichtenberCashflowResultFilter();
            resultsFilter.OutputResultBag = resultBag;
            resultsFilter.ResultsConfiguration = config;
            // The base date comes from the portfolio's own Start, not from the WBS summary root.
            resultsFilter.BaseDate = portfolioAsProject.Start.GetRealDate();
            resultsFilter.Apply(projectModel);        
         }




    }
}
