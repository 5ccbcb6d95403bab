/*
 * Names the string keys under which the risk filters share objects through Model.modelProperty.
 * One filter stores a value under a key and later filters read it back, so the writer and its
 * readers must use the same constant. Two constants with equal text would collide in the same
 * property bag.
 */
namespace Selledor.Baseline.Risk
{
    public abstract class ModelConst
    {
        //Simulation constant
        //Dictionaries
        public const string RELANCHORS_TO_NODES_DICTIONARY = "relanchorsToNodesDictionary";
        public const string NODES_TO_RELANCHORS_DICTIONARY = "nodesToRelanchorsDictionary";
        public const string STEPS_EDGES_DICTIONARY = "stepsEdgesDictionary";
        public const string EDGES_STEPS_DICTIONARY = "edgesStepDictionary";
        public const string RESTRICTIONS_EDGES_DICTIONARY = "restrictionsEdgesDictionary";
        /// <summary>
        /// GanttModelCreationFilter reads this key but does not write it, and it models
        /// restrictions only when the key is present.
        /// </summary>
        public const string RESTRICTION_LIST = "restrictionList";
        public const string ID_GAIN_NODE_DICTIONARY = "idToGainNodeDictionary";
        public const string PROB_BRANCH_TO_EDGE_LIST = "probBranchToEdgeList";
        public const string RISK_ASSOC_VALUES_DICTIONARY = "riskAssocValuesDictionary";


        /// <summary>
        /// GanttModelCreationFilter.Apply stores both adapters, chosen from the configured
        /// calculation method.
        /// </summary>
        public const string TIME_ADAPTER = "timeAdapter";
        public const string RESULT_ADAPTER = "resultAdapter";
        //Random Generators
        public const string GLOBAL_RISK_DISTRIBUTION = "globalRiskDistribution";
        public const string SUMMARY_TARGET_TO_NODE_MAP = "summaryTargetToNodeMap";
        public const string TASK_DURATION_RANDOM_GENERATOR = "taskDurationRandomGenerator";
        public const string RESTRICTION_RANDOM_GENERATOR = "restrictionRandomGenerator";
        /// <summary>
        /// Maps each leaf entity to its generator; CostCalculationFilter draws and stores each
        /// task's cost through it.
        /// </summary>
        public const string LEAF_ENTITY_RANDOM_GENERATOR = "leafEntityRandomGenerator";
        public const string EXTERNAL_TIME_RISK_RANDOM_GENERATOR = "externalTimeRiskRandomGenerator";
        /// <summary>
        /// Maps each external risk association to a generator whose generatedFactor scales task
        /// costs.
        /// </summary>
        public const string EXTERNAL_COST_RISK_RANDOM_GENERATOR = "externalCostRiskRandomGenerator";
        
        //Collectors
        public const string COST_SIMULATION_COLLECTER = "costSimulationCollecter";
        public const string CASHFLOW_SIMULATION_COLLECTER = "cashflowSimulationCollecter";
        public const string PROJECT_GAIN_HIERARCHY = "projectGainHierarchy";

        //Configuration
        public const string RISK_SIMULATION_CONFIG = "riskSimulationConfig";
        //Old Risk
        public const string TIME_SIMULATION_COLLECTER = "timeSimulationCollecter";

        //Results
        public const string MONTECARLO_INDEX_DATA_COLLECTER = "montecarloIndexDataCollecter";
        public const string PARETO_DATA_COLLECTER = "paretoDataCollecter";
        public const string TASK_PROJECT_DATA = "taskProjectsData";
        public const string BENEFIT_PROJECT_DATA = "benefitProjectsData";
    }
}
