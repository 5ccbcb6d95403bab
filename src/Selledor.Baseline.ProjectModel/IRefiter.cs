#region


#endregion

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Refit WBS and BBS structures
    /// </summary>
    public interface IRefiter
    {
        /// <summary>
        /// Refit the wbs structure
        /// </summary>
        void RefitWbs(ProjectSchema projectSchema);
        /// <summary>
        /// Refit the bbs structure
        /// </summary>
        void RefitBbs(ProjectSchema projectSchema);
    }
}
