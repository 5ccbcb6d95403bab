namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Structural information for risk cache service configuration elements.
    /// </summary>
    public static class ConfigurationConsts
    {
        #region Constants

        /// <summary>
        /// Path to the configuration value that holds true if external risks are wanted.
        /// </summary>
        public static readonly string ENTERPRISE_MONTECARLO_USE_ER = "Baseline.RiskAlgorithm.Enterprise.Montecarlo.IncludeExternalRisks";
        /// <summary>
        /// Path to the configuration value that holds the number of montecarlo iterations wanted for simulation.
        /// </summary>
        public static readonly string ENTERPRISE_MONTECARLO_ITERATIONS = "Baseline.RiskAlgorithm.Enterprise.Montecarlo.Iterations";
        /// <summary>
        /// Path to the configuration value that holds the risk algoritm simulation mode. Can be Traditional, Completelogic or Double.
        /// </summary>
        public static readonly string ENTERPRISE_MONTECARLO_MODE = "Baseline.RiskAlgorithm.Enterprise.Montecarlo.SimulationMode";
        /// <summary>
        /// Path to the configuration of mode from locales to use for the risks algorithm.
        /// </summary>
        public static readonly string ENTERPRISE_RISK_CONFIGURATIONS_MODE_LOCALS = "Baseline.RiskAlgorithm.Enterprise.UserProjectLocaleConfiguration";
        #endregion
    }
}
