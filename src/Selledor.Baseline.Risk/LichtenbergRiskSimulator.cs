/*
 * Runs time, cost and cashflow risk simulations on a single project, each on a fresh Model passed
 * through an ordered chain of filters that change it in place; output goes to the ResultBag
 * property, which must be set first. A time run stores Restrictions in the model when there are
 * any and computes a branch map. When branch analysis yields path configurations, propagation and
 * result extraction run once per configuration, each weighted by its probability in a partial bag,
 * and only the consolidated result reaches ResultBag; otherwise they run once, straight into
 * ResultBag. Cost and cashflow runs build a gain hierarchy with
 * LichtenbergGainModelCreationfilter, using different time adapters and config sections.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.Tracking.Common;


namespace Selledor.Baseline.Risk
{
    public class LichtenbergRiskSimulator:RiskSimulator
    {

        private ResultBag resultBag;
        /// <summary>
        /// Optional; it is placed in the model only when the list holds at least one restriction.
        /// </summary>
        private List<Restriction> restrictions;

        public ResultBag ResultBag
        {
            get { return resultBag; }
            set { resultBag = value; }
        }
        
        public List<Restriction> Restrictions
        {
            get { return restrictions; }
            set { restrictions = value; }
        }

        public void PerformTimeRiskSimulation(Project project,RiskConfig config)
        {

            // The config flag decides whether model creation propagates external risks through the
            // WBS.
            Model projectModel = ModelManager.CreateProjectModel(project,config.time_simulation.base_config.wbs_propagate_external_risks);
            projectModel.modelProperty.Add("riskSimulationConfig",config);

            // A null or empty list leaves no "restrictionList" key, so later filters find nothing
            // under it.
            if (restrictions != null && restrictions.Count>0)
                projectModel.modelProperty["restrictionList"] = restrictions; 

            // Initialize, Apply and Finish must be called in this order; the graph built here is
            // what every later filter works on.
            ModelFilter ganttCreationFilter = new GanttModelCreationFilter();
            ganttCreationFilter.Initialize(projectModel);
            ganttCreationFilter.Apply(projectModel);
            ganttCreationFilter.Finish();       

            ModelFilter globalLevelRiskDistribution = new TimeGlobalLevelRiskDistributionFilter();
            globalLevelRiskDistribution.Apply(projectModel);

            // Runs after the global-level distribution filter, so it works on the model that
            // filter has already changed.
            RemoveExternalRiskFilter removeExternalRiskFilter = new RemoveExternalRiskFilter();
            removeExternalRiskFilter.Initialize(projectModel);
            removeExternalRiskFilter.Apply(projectModel);
        
            // Path weights are assigned first and then calculated by a separate filter, so these
            // two steps must stay in this order.
            AssignPlannedPathWeigthFilter plannedPathWeigthAssignFilter = new AssignPlannedPathWeigthFilter();
            plannedPathWeigthAssignFilter.Initialize(projectModel);
            plannedPathWeigthAssignFilter.Apply(projectModel);
            plannedPathWeigthAssignFilter.Finish();
        
            PlannedPathWeigthCalculationFilter plannedPathWeigthCalculationFilter = new PlannedPathWeigthCalculationFilter();
            plannedPathWeigthCalculationFilter.Apply(projectModel);

            LichtenbergAttenuateGolbalER attenuation = new LichtenbergAttenuateGolbalER();
            attenuation.Apply(projectModel);

            LichtenbergInitialazingFilter initializatorFilter = new LichtenbergInitialazingFilter();
            initializatorFilter.Apply(projectModel);

            // The branch map is taken after initialization but before the two adapter filters; the
            // path configurations are generated from it only after both adapters have run.
            BranchMap branchMap = BranchUtils.GetBranchMapping(projectModel);

            LichtenbergImpactRiskAdapterFilter impactRiskAdapterFilter = new LichtenbergImpactRiskAdapterFilter();
            impactRiskAdapterFilter.Apply(projectModel);

            LichtenbergModelAdapterFilter simple_adapter = new LichtenbergModelAdapterFilter();
            simple_adapter.Apply(projectModel);

            List<PathConfiguration> pathConfigurations = BranchUtils.GeneratePathConfigurations(branchMap);

            // With no path configurations there is one deterministic pass, and LichtenbergResult
            // writes directly into resultBag.
            if (pathConfigurations.Count == 0)
            {
                LichtenbergPropageteRiskFilter risk_propag = new LichtenbergPropageteRiskFilter();
                risk_propag.Apply(projectModel);

                LichtenbergResult lichtenbergResult = new LichtenbergResult();
                lichtenbergResult.ResultsConfiguration = config;
                lichtenbergResult.OutputResultBag = resultBag;
                lichtenbergResult.BaseDate = project.WbsSummaryRoot.Start;
                lichtenbergResult.Apply(projectModel);

            }else
            {
                // The filter instances are created once and reused for every path; each path's
                // weighted result collects in a partial bag built from the config.
                LichtenbergApplyPathConfiguration apply_config = new LichtenbergApplyPathConfiguration();
                LichtenbergPropageteRiskFilter risk_propag = new LichtenbergPropageteRiskFilter();
                LichtenbergResult lichtenbergResult = new LichtenbergResult();
                PartiaProbabilisticlResultBag probabilisticResultBag
                     = new PartiaProbabilisticlResultBag(config);
                lichtenbergResult.ResultsConfiguration = config;
                lichtenbergResult.OutputResultBag = probabilisticResultBag;
                lichtenbergResult.BaseDate = project.WbsSummaryRoot.Start;

                foreach (PathConfiguration pathConfig in pathConfigurations)
                {
                    apply_config.PathConfiguration = pathConfig;
                    // The path's probability is registered before the result filter runs, so the
                    // bag attributes this pass's result to that weight.
                    probabilisticResultBag.RegisterSimulationProcess(pathConfig.Probability);

                    apply_config.Apply(projectModel);
                    risk_propag.Apply(projectModel);
                    lichtenbergResult.Apply(projectModel);

                    // Both Reset calls restore the model after each path; without them the next
                    // configuration would start from the previous path's changes.
                    apply_config.Reset(projectModel);
                    risk_propag.Reset(projectModel);

                }

                // Only the probability-weighted consolidation of all path runs is added to the
                // caller's bag.
                resultBag.AddNewResult(
                    probabilisticResultBag.GetConsolidatedResult());

            }

        }
        
        

        /// <summary>
        /// Cost run: the global distribution comes first, then a gain hierarchy timed by an adapter
        /// offset from the WBS root start; the Pareto external-risk propagation needs that
        /// hierarchy, and the cost adapter runs before the results.
        /// </summary>
        public void PerformCostRiskSimulation(Project project, RiskConfig config)
        {
            Model projectModel = ModelManager.CreateProjectModel(project,false);
            projectModel.modelProperty.Add("riskSimulationConfig",config);

            ModelFilter globalLevelRiskDistribution = new CostGlobalLevelRiskDistributionFilter();
            globalLevelRiskDistribution.Apply(projectModel);

            LichtenbergGainModelCreationfilter lichtenbergGainModelCreationfilter
                 = new LichtenbergGainModelCreationfilter();
            lichtenbergGainModelCreationfilter.ResultsConfiguration = config.cost_simulation;
            lichtenbergGainModelCreationfilter.TimeAdapter = new OffsetDurationTimeAdapter(project.WbsSummaryRoot.Start);
            lichtenbergGainModelCreationfilter.Apply(projectModel);

            LichtenbergCostPropagateExternalRisksForParettoFilter lichtenbergCostPropagateExternalRisksForParettoFilter
                = new LichtenbergCostPropagateExternalRisksForParettoFilter();
            lichtenbergCostPropagateExternalRisksForParettoFilter.ResultsConfiguration
                = config.cost_simulation;
            lichtenbergCostPropagateExternalRisksForParettoFilter.Apply(projectModel);

            LichtenbergCostAdapterFilter costAdapter 
                = new LichtenbergCostAdapterFilter();
            costAdapter.Apply(projectModel);

            LichtenberCostResultFilter resultsFilter = new LichtenberCostResultFilter();
            resultsFilter.OutputResultBag = resultBag;
            resultsFilter.ResultsConfiguration = config;
            resultsFilter.BaseDate = project.WbsSummaryRoot.Start.GetRealDate();
            resultsFilter.Apply(projectModel);
        }

        /// <summary>
        /// Cashflow run: the same chain as the cost run, but with DurationTimeAdapter and the
        /// cashflow_simulation section, no cost adapter, and a base date taken from project.Start.
        /// </summary>
        public void PerformCashflowRiskSimulation(Project project, RiskConfig config)
        {
            Model projectModel = ModelManager.CreateProjectModel(project, false);
            projectModel.modelProperty.Add("riskSimulationConfig", config);

            ModelFilter globalLevelRiskDistribution = new CashflowGlobalLevelRiskDistributionFilter();
            globalLevelRiskDistribution.Apply(projectModel);

            LichtenbergGainModelCreationfilter lichtenbergGainModelCreationfilter
                 = new LichtenbergGainModelCreationfilter();
            lichtenbergGainModelCreationfilter.ResultsConfiguration = config.cashflow_simulation;
            lichtenbergGainModelCreationfilter.TimeAdapter = new DurationTimeAdapter();
            lichtenbergGainModelCreationfilter.Apply(projectModel);

            LichtenbergCostPropagateExternalRisksForParettoFilter lichtenbergCostPropagateExternalRisksForParettoFilter
                = new LichtenbergCostPropagateExternalRisksForParettoFilter();
            lichtenbergCostPropagateExternalRisksForParettoFilter.ResultsConfiguration
                = config.cashflow_simulation;
            lichtenbergCostPropagateExternalRisksForParettoFilter.Apply(projectModel);

            LichtenberCashflowResultFilter resultsFilter = new LichtenberCashflowResultFilter();
            resultsFilter.OutputResultBag = resultBag;
            resultsFilter.ResultsConfiguration = config;
            resultsFilter.BaseDate = project.Start.GetRealDate();
            resultsFilter.Apply(projectModel);
        }


       
    }
}
