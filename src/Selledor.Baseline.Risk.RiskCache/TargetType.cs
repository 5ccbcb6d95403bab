namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Enumeration that holds the different types that a target can have.
    /// </summary>
    public enum TargetType
    {
        /// <summary>
        /// Used to index entities.
        /// </summary>
        Task,
        /// <summary>
        /// Used to index entities.
        /// </summary>
        Milestone,
        /// <summary>
        /// Used to index the whole project.
        /// </summary>
        Project,
        /// <summary>
        /// Used to index wbs of bbs summaries
        /// </summary>
        Summary
    }
}
