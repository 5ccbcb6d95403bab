/*
 * Runs time, cost and cashflow Monte Carlo risk simulations over a project. Each entry point
 * builds a model from the project, assembles one list of filters that prepare the model and
 * another that runs on every iteration, and passes both to the helper. The helper runs each
 * preparation filter once, runs the per-iteration filters in list order on each iteration, and
 * adds result snapshots to ResultBag. Results go to whatever ResultBag holds when the call is
 * made, so it has to be assigned first. Restrictions reach only the time simulation, as a model
 * property.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
	public class MonteCarloRiskSimulator : RiskSimulator
	{
		private ResultBag resultBag;
		/// <summary>
		/// Stored on the time model under the key "restrictionList"; the cost and cashflow runs
		/// never read it.
		/// </summary>
		private List<Restriction> restrictions; //for portfolio restrictions
		private MonteCarloRiskSimulatorHelper helper;
		
		public ResultBag ResultBag {
			get { return resultBag; }
			set { resultBag = value; }
		}

        public List<Restriction> Restrictions
        {
            get { return restrictions; }
            set { restrictions = value; }
        }

		public MonteCarloRiskSimulator()
		{
            // Restrictions starts as an empty list, so the time model always receives a list;
            // ResultBag stays unset until a caller assigns it.
            helper = new MonteCarloRiskSimulatorHelper();
            Restrictions = new List<Restriction>();
        }

		public void PerformTimeRiskSimulation(Project project, Risk.Config.RiskConfig config)
		{
            // The model arguments differ per simulation: time passes false plus the config's
            // wbs_propagate_external_risks flag, cost passes false and true, and cashflow passes
            // true and true.
            Model projectModel = ModelManager.CreateProjectModel(project, false, config.time_simulation.base_config.wbs_propagate_external_risks);
            projectModel.modelProperty.Add("restrictionList", Restrictions);
            List<ModelFilter> initializationFilters = CreateTimeInitializationFilters(projectModel);
            List<ModelFilter> filters = CreateTimeMainFilters(projectModel);
            
			// Snapshot timing is read from config.time_simulation. With iterations 5000 and
			// partial_iterations 500, snapshots are taken at i = 500, 1000 … 4500 (nine), and a
			// final one is always added, giving ten results.
			helper.PerformMonteCarloSimulation(projectModel, config, config.time_simulation, initializationFilters, filters, new TimeSimulationResultFillingFilter(), ResultBag);
		}

		public void PerformCostRiskSimulation(Project project, Risk.Config.RiskConfig config)
		{	
			Model projectModel = ModelManager.CreateProjectModel(project, false, true);
            // The project is needed here because the gain-model filter's time adapter is anchored
            // at the Start of the project's root WBS summary.
            List<ModelFilter> initializationFilters = CreateCostInitializationFilters(config, project);
            List<ModelFilter> filters = CreateCostMainFilters();
			helper.PerformMonteCarloSimulation(projectModel, config, config.cost_simulation, initializationFilters, filters, new CostSimulationResultFillingFilter(), ResultBag);
		}

		public void PerformCashflowRiskSimulation(Project project, Risk.Config.RiskConfig config)
		{
			Model projectModel = ModelManager.CreateProjectModel(project, true, true);
            int iterations = config.cashflow_simulation.iterations;
            int partialIterations = config.cashflow_simulation.partial_iterations;

            
			// This replaces config.cost_simulation on the caller's own config object, not on a
			// copy. Only the cashflow iteration count is carried over, and every other cost
			// setting takes the new object's defaults. A later cost simulation using the same
			// config will see this replacement.
			config.cost_simulation = new Risk.Config.CostSimulation();
            config.cost_simulation.iterations = iterations;
            
            //Apply filters

            List<ModelFilter> initializationFilters = CreateCashflowInitializationFilters(config);
            List<ModelFilter> filters = CreateCashflowMainFilters();
            helper.PerformMonteCarloSimulation(projectModel, config, config.cashflow_simulation, initializationFilters, filters, new CashflowSimulationResultFillingFilter(), ResultBag);
		}

        /// <summary>
        /// This method creates the list of filters that are appended in the begining of a simulation
        /// </summary>
        private List<ModelFilter> CreateTimeInitializationFilters(Model projectModel)
        {
            // The helper runs each of these filters to completion (Initialize, Apply, Finish)
            // before starting the next one, so the order of this list is the order in which the
            // model is prepared.
            return new List<ModelFilter>
                        {
                            new GanttModelCreationFilter(),
                            new TimeGlobalLevelRiskDistributionFilter(),
                            new TaskDurationRandomGeneratorsFilter(),
                            new ExternalTimeRiskRandomGeneratorsFilter(),
                            new GlobalExternalTimeRiskRandomGeneratorsFilter(),
                            new RestrictionDurationRandomGeneratorsFilter(),
                            new MonteCarloSummaryTargetModelAdapterFilter(),
                            new AssignPlannedPathWeigthFilter(),
                            new PlannedPathWeigthCalculationFilter(),
                            new RemoveExternalRiskFilter(),
                        };
        }

        /// <summary>
        /// This method creates the main list of filters for a time simulation
        /// </summary>
        private List<ModelFilter> CreateTimeMainFilters(Model projectModel)
        {
            List<ModelFilter> filters = new List<ModelFilter>();
            filters.Add(new ExternalTimeRiskFactorFilter());
            filters.Add(new AssignPathWeigthFilter());
            // The branch filters are added only when the model has that kind of branch, so plain
            // networks skip them on every iteration.
            if (projectModel.HasProbabilisticBranch)
            {
                filters.Add(new ProbabilisticBranchFilter());
            }
            // When there are conditional branches, PathWeightCalculationFilter appears twice. The
            // first copy computes weights before ConditionalBranchFilter runs, and the copy added
            // just below recomputes them after the branch choice.
            if (projectModel.HasConditionalBranch)
            {
                filters.Add(new PathWeightCalculationFilter());
                filters.Add(new ConditionalBranchFilter());
            }
            filters.Add(new PathWeightCalculationFilter());
            filters.Add(new SimulationDataCollectionFilter());
            filters.Add(new MonteCarloIndexCalculationFilter());
            filters.Add(new TimeParetoDataFilter());
            return filters;
        }

        /// <summary>
        /// This method creates the list of filters that are appended in the begining of a cost simulation
        /// </summary>
        private List<ModelFilter> CreateCostInitializationFilters(RiskConfig config, Project project)
        {
            List<ModelFilter> filters = new List<ModelFilter>();
            filters.Add(new ConfigurationPreprocessingFilter());
            filters.Add(new CostGlobalLevelRiskDistributionFilter());
            filters.Add(new TaskCostRandomGeneratorsFilter());
            filters.Add(new ExternalCostRiskRandomGeneratorsFilter());
            MonteCarloGainModelCreationfilter monteCarloGainModelCreationfilter = new MonteCarloGainModelCreationfilter();
            monteCarloGainModelCreationfilter.TimeAdapter = new OffsetDurationTimeAdapter(project.WbsSummaryRoot.Start);
            // The flag is inverted: discard_external_risk false gives IncludeExternalRisk true.
            monteCarloGainModelCreationfilter.IncludeExternalRisk = !config.cost_simulation.discard_external_risk;
            filters.Add(monteCarloGainModelCreationfilter);
            filters.Add(new RemoveExternalRiskFilter());
                            
            return filters;
        }

        /// <summary>
        /// This method creates the main list of filters for a cost simulation
        /// </summary>
        private List<ModelFilter> CreateCostMainFilters()
        {
            return new List<ModelFilter>
                        {
                            new ExternalCostRiskFactorFilter(),
                            new CostCalculationFilter(),
                            new CostParetoDataFilter()
                        };
        }



        /// <summary>
        /// This method creates the list of filters that are appended in the begining of a cashflow simulation
        /// </summary>
        private List<ModelFilter> CreateCashflowInitializationFilters(RiskConfig config)
        {
            List<ModelFilter> filters = new List<ModelFilter>();
            filters.Add(new ConfigurationPreprocessingFilter());
            filters.Add(new CashflowGlobalLevelRiskDistributionFilter());
            filters.Add(new TaskCostRandomGeneratorsFilter());
            filters.Add(new BenefitGainRandomGeneratorsFilter());
            filters.Add(new ExternalCostRiskRandomGeneratorsFilter());
            MonteCarloGainModelCreationfilter monteCarloGainModelCreationfilter = new MonteCarloGainModelCreationfilter();
            // Unlike the cost list, this gain-model filter is given no TimeAdapter.
            monteCarloGainModelCreationfilter.IncludeExternalRisk = !config.cashflow_simulation.discard_external_risk;
            filters.Add(monteCarloGainModelCreationfilter);
            filters.Add(new RemoveExternalRiskFilter());

            return filters;
        }

        /// <summary>
        /// This method creates the main list of filters for a cashflow simulation
        /// </summary>
        private List<ModelFilter> CreateCashflowMainFilters()
        {
            // This is the cost main list with GainCalculationFilter and CashflowParetoDataFilter
            // added. Each runs after the filter it follows in the list, so gains are computed
            // after costs on every iteration.
            return new List<ModelFilter>
                        {
                            new ExternalCostRiskFactorFilter(),
                            new CostCalculationFilter(),
                            new GainCalculationFilter(),
                            new CostParetoDataFilter(),
                            new CashflowParetoDataFilter()
                        };
        }
    }
}
