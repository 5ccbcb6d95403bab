/*
 * Runs portfolio-level time, cost and cashflow Monte Carlo simulations. Each run builds a model
 * from a portfolio treated as a project and hands it to MonteCarloRiskSimulatorHelper with an
 * ordered list of initialization filters, a list of main filters and a result-filling filter.
 * Callers set TaskProjectData, BenefitProjectData for cashflow runs, and Result before running.
 * The data objects go into the model's property bag, where the generator filters read them by key.
 * Result is passed to the helper as it stands.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
	public class MonteCarloPortfolioRiskSimulator : PortfolioRiskSimulator
	{
		/// <summary>
		/// Defines the output from the risk analysis.
		/// </summary>
		public ResultBag Result{
			set{
				this.result = value;
			}
			get{
				return result;
			}
		}
		
		public LeafEntityProjectData TaskProjectData{
			set{
				this.taskProjectData = value;
			}
			get{
				return taskProjectData;
			}
		}
		
		public LeafEntityProjectData BenefitProjectData{
			set{
				this.benefitProjectData = value;
			}
			get{
				return benefitProjectData;
			}
		}
		
		
		private ResultBag result;
		private LeafEntityProjectData taskProjectData;
		private LeafEntityProjectData benefitProjectData;
		

		/// <summary>
		/// One helper is created per simulator and shared by all three kinds of run.
		/// </summary>
		MonteCarloRiskSimulatorHelper helper;

		public MonteCarloPortfolioRiskSimulator()
		{
			this.helper = new MonteCarloRiskSimulatorHelper();
		}

		public void PerformPortfolioTimeRiskSimulation( Project portfolioAsProject, RiskConfig config )
		{
			Model projectModel = ModelManager.CreateProjectModel( portfolioAsProject, false, config.time_simulation.base_config.wbs_propagate_external_risks ); 
			
			// PortfolioDurationRandomGeneratorsFilter and PortfolioCostRandomGeneratorsFilter read
			// this entry by the "taskProjectsData" key.
			projectModel.modelProperty.Add("taskProjectsData", taskProjectData );

			helper.PerformMonteCarloSimulation( projectModel, config, config.time_simulation, 
			                                   CreateTimeInitializationFilters( projectModel ), 
			                                   CreateTimeMainFilters( projectModel ), 
			                                   new TimeSimulationResultFillingFilter(),
			                                   this.Result );
		}

		public void PerformPortfolioCostRiskSimulation( Project portfolioAsProject, RiskConfig config )
		{
			Model projectModel = ModelManager.CreateProjectModel( portfolioAsProject, false, true ); 
			projectModel.modelProperty.Add("taskProjectsData", taskProjectData );

			helper.PerformMonteCarloSimulation( projectModel, config, config.cost_simulation, 
			                                   CreateCostInitializationFilters( config ), 
			                                   CreateCostMainFilters(), 
			                                   new CostSimulationResultFillingFilter(),
			                                   this.Result );
		}

		public void PerformPortfolioCashflowRiskSimulation( Project portfolioAsProject, RiskConfig config )
		{
			Model projectModel = ModelManager.CreateProjectModel( portfolioAsProject, true, true );
			projectModel.modelProperty.Add("taskProjectsData", taskProjectData );
			// PortfolioGainRandomGeneratorsFilter reads benefit percentiles from this entry.
			projectModel.modelProperty.Add("benefitProjectsData", benefitProjectData );
			int iterations = config.cashflow_simulation.iterations;
			int partial_iterations = config.cashflow_simulation.partial_iterations;
			
			// Replaces the caller's cost_simulation with a fresh one that carries the cashflow
			// iteration count, so the config object passed in is changed after this call.
			config.cost_simulation = new CostSimulation();
			config.cost_simulation.iterations = iterations;

			helper.PerformMonteCarloSimulation( projectModel, config, config.cashflow_simulation,
			                                   CreateCashflowInitializationFilters( config ), 
			                                   CreateCashflowMainFilters(), 
			                                   new CashflowSimulationResultFillingFilter(),
			                                   this.Result );
		}

		/// <summary>
		/// Order matters. PortfolioDurationRandomGeneratorsFilter publishes
		/// "taskDurationRandomGenerator", which AssignPathWeigthFilter and
		/// MonteCarloIndexCalculationFilter read. AssignPlannedPathWeigthFilter must set edge
		/// weights before PlannedPathWeigthCalculationFilter sums them.
		/// </summary>
		private List<ModelFilter> CreateTimeInitializationFilters( Model projectModel )
		{
			return new List<ModelFilter>(){
				new GanttModelCreationFilter(),
				new PortfolioDurationRandomGeneratorsFilter(),
				new ExternalTimeRiskRandomGeneratorsFilter(),
				new RestrictionDurationRandomGeneratorsFilter(),
				new MonteCarloSummaryTargetModelAdapterFilter(),
				new AssignPlannedPathWeigthFilter(),
				new PlannedPathWeigthCalculationFilter()
			};
		}

		private List<ModelFilter> CreateTimeMainFilters( Model projectModel )
		{
			// AssignPathWeigthFilter draws edge weights before PathWeightCalculationFilter carries
			// them through the graph. The later filters then work on the weights just computed.
			return new List<ModelFilter>(){
				new AssignPathWeigthFilter(),
				new PathWeightCalculationFilter(),
				new SimulationDataCollectionFilter(),				
				new MonteCarloIndexCalculationFilter(),
				new PortfolioTimeParetoDataFilter()
			};
		}

		private List<ModelFilter> CreateCostInitializationFilters( RiskConfig config )
		{
			List<ModelFilter> list = new List<ModelFilter>();
			list.Add( new PortfolioCostRandomGeneratorsFilter() );
			list.Add( new ExternalCostRiskRandomGeneratorsFilter() );
			MonteCarloGainModelCreationfilter filter = new MonteCarloGainModelCreationfilter();
			// IncludeExternalRisk is the inverse of discard_external_risk.
			filter.IncludeExternalRisk = !config.cost_simulation.discard_external_risk;
			list.Add( filter );
			list.Add( new RemoveExternalRiskFilter() );

			return list;
		}
		
		private List<ModelFilter> CreateCostMainFilters()
		{
			return new List<ModelFilter>(){
				new ExternalCostRiskFactorFilter(),
				new CostCalculationFilter(),
				new CostParetoDataFilter()
			};
		}

		private List<ModelFilter> CreateCashflowInitializationFilters( RiskConfig config )
		{
			List<ModelFilter> list = new List<ModelFilter>();
			// The cost filter must come before the gain filter, because the gain filter adds
			// benefit generators to the "leafEntityRandomGenerator" map the cost filter publishes.
			list.Add( new PortfolioCostRandomGeneratorsFilter() );
			list.Add( new PortfolioGainRandomGeneratorsFilter() );
			list.Add( new ExternalCostRiskRandomGeneratorsFilter() );
			MonteCarloGainModelCreationfilter filter = new MonteCarloGainModelCreationfilter();
			filter.IncludeExternalRisk = !config.cashflow_simulation.discard_external_risk;
			list.Add( filter );
			list.Add( new RemoveExternalRiskFilter() );

			return list;
		}
		
		private List<ModelFilter> CreateCashflowMainFilters()
		{
			return new List<ModelFilter>(){
				new ExternalCostRiskFactorFilter(),
				new CostCalculationFilter(),
				new GainCalculationFilter(),
				new CostParetoDataFilter(),
				new CashflowParetoDataFilter()
			};
		}
	}
}
