using System;

namespace Selledor.Baseline.Repository
{
    /// <summary>
    /// Where the saved versions of projects are kept.
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// The project as it was saved at the given time.
        /// </summary>
        Selledor.Baseline.XMLEntities.Schema Snapshot(Guid projectId, DateTime timestamp);
    }
}
