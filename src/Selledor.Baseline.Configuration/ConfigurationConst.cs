/*
 * Collects, as compile-time string constants, the dotted paths used as Baseline configuration keys
 * and a set of bare option values. Key paths nest by prefix: section keys such as Baseline.Risk or
 * Baseline.ProgressTracking head longer keys like Baseline.Risk.Iterations. The option-value
 * constants carry no prefix at all.
 */
namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// Because every member is const, C# copies each string into the calling assembly at compile
    /// time, so editing a value here has no effect on other assemblies until they are rebuilt.
    /// </summary>
    public class ConfigurationConst
    {
        /// <summary>
        /// A lookup uses the string value, not the constant's name, so the text on the right is
        /// what must match the stored key.
        /// </summary>
        public const string FIX_PROBABLE_PLANNED_CONFIG_KEY = "Baseline.General.FixProbableAndPlanned";
        public const string SIMULATION_TYPE_CONFIG_KEY = "Baseline.Risk.SimulationType";
        /// <summary>
        /// This section key is a prefix of the simulation type, iteration and Distribution keys,
        /// which all begin with Baseline.Risk.
        /// </summary>
        public const string RISK_CONFIG_KEY = "Baseline.Risk";
        public const string MONTECARLO_ITERATIONS_CONFIG_KEY = "Baseline.Risk.Iterations";
        public const string MONTECARLO_PARTIAL_ITERATIONS_CONFIG_KEY = "Baseline.Risk.PartialIterations";
        public const string SIMULATION_PARETO_SIZE_CONFIG_KEY = "Baseline.General.ParetoSize";
        public const string SIMULATION_CALCULATION_METHOD_CONFIG_KEY = "Baseline.Time.CalculationMethod";
        public const string DISTRIBUTION_IMPUT_PERCENTILES = "Baseline.Risk.Distribution.InputPercentiles";
        public const string DISTRIBUTION_PROFILE = "Baseline.Risk.Distribution.StatisticsDistribution";
        public const string PROPAGATE_WBS_EXTERNAL_RISKS_TO_TASKS = "Baseline.General.AlingRootParetoValue";
        public const string USER_INVOKED_REVISIONS_CONFIG_KEY = "Baseline.ProgressTracking.Revisions.UserInvokedRevisions";
        public const string AUTO_REVISIONS_CONFIG_KEY = "Baseline.ProgressTracking.Revisions.AutoRevisions";
        public const string UPON_STEP_FINALIZATION_CONFIG_KEY = "Baseline.ProgressTracking.Revisions.UponStepFinalization";
        public const string UPON_TASK_FINALIZATION_CONFIG_KEY = "Baseline.ProgressTracking.Revisions.UponTaskFinalization";
        public const string UPON_MILESTONE_FINALIZATION_CONFIG_KEY = "Baseline.ProgressTracking.Revisions.UponMilestoneFinalization";
        public const string TRAKING_INTERVAL_CONFIG_KEY = "Baseline.ProgressTracking.Revisions.Interval";

        /// <summary>
        /// The section keys below also nest: Reporting, EarnedValue, Settings and Behavior each sit
        /// under Baseline.ProgressTracking, as do the Revisions keys above.
        /// </summary>
        public const string REVISION_COMPARING_NUMBERS = "Baseline.ProgressTracking.Revisions.NumberOfComparingRevisions";
        public const string COST_CASHFLOW_CONFIG_SECTION_KEY = "Baseline.CostCashFlow";
        public const string TIME_CONFIG_SECTION_KEY = "Baseline.Time";
        public const string PROGRESS_TRACKING_CONFIG_SECTION_KEY = "Baseline.ProgressTracking";
        public const string REPORTING_CONFIG_SECTION_KEY = "Baseline.ProgressTracking.Reporting";
        public const string EARNED_VALUE_CONFIG_SECTION_KEY = "Baseline.ProgressTracking.EarnedValue";
        public const string SETTINGS_CONFIG_SECTION_KEY = "Baseline.ProgressTracking.Settings";
        public const string BEHAVIOR_CONFIG_SECTION_KEY = "Baseline.ProgressTracking.Behavior";
        /// <summary>
        /// Unlike the keys above, these are bare option texts. Ordinary string equality compares
        /// them by exact case and spacing, so "Duration - Working days" only equals that same text.
        /// </summary>
        public const string SIMULATION_TYPE_CONFIG_VALUE_BAYESIC = "Bayesic";
        public const string SIMULATION_TYPE_CONFIG_VALUE_MONTECARLO = "MonteCarlo";
        public const string SIMULATION_CALCULATION_METHOD_VALUE_DURATION = "Duration";
        public const string SIMULATION_CALCULATION_METHOD_VALUE_WD = "Working days";
        public const string SIMULATION_CALCULATION_METHOD_VALUE_DURATION_MINUS_WD = "Duration - Working days";
        public const string DISTRIBUTION_IMPUT_PERCENTILES_VALUE_10_90 = "10_90";
        public const string DISTRIBUTION_IMPUT_PERCENTILES_VALUE_1_99 = "1_99";
        public const string DISTRIBUTION_IMPUT_PERCENTILES_VALUE_20_80 = "20_80";
        public const string PROBABLE_VALUE_ACCURACY_VALUE_MEDIUM = "Medium";
        public const string PROBABLE_VALUE_ACCURACY_VALUE_LOW = "Low";
        public const string PROBABLE_VALUE_ACCURACY_VALUE_HIGH = "High";
        public const string DISTRIBUTION_PROFILE_VALUE_NORMAL = "Normal";
        public const string DISTRIBUTION_PROFILE_VALUE_GAMMA2 = "Gamma2";
        public const string DISTRIBUTION_PROFILE_VALUE_GAMMA10 = "Gamma10";
        public const string DISTRIBUTION_PROFILE_VALUE_LOGNORMAL = "LogNormal";
        /// <summary>
        /// The coefficient keys are not declared in suffix order; by value, best is C1, probable
        /// C2, worst C3 and standard deviation C4.
        /// </summary>
        public const string DISTRIBUTION_PROBABLE_COEFFICIENT = "Baseline.Risk.Distribution.C2";
        public const string DISTRIBUTION_BEST_COEFFICIENT = "Baseline.Risk.Distribution.C1";
        public const string DISTRIBUTION_STDEV_COEFFICIENT = "Baseline.Risk.Distribution.C4";
        public const string DISTRIBUTION_WORST_COEFFICIENT = "Baseline.Risk.Distribution.C3";
    }
}
