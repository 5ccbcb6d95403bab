/*
 * Declares storage for revision timestamps per project. Revisions are listed, counted or removed
 * over a range, created or removed singly, and the latest one is available through LastRevision.
 */
using System;

namespace Selledor.Baseline.DAO
{
	public interface IProjectRevisionDao
	{
		DateTime[] AvailableRevisions(Guid projectId);

		DateTime[] AvailableRevisions(Guid projectId, DateTime from, DateTime to);

		void CreateRevision(Guid projectId, DateTime timestamp);

		void RemoveRevision(Guid projectId, DateTime timestamp);

		DateTime LastRevision(Guid projectId);

		void RemoveRevisionsBetween(Guid projectId, DateTime leftBound, DateTime rightBound);

		int CountAvailableRevisions(Guid projectId, DateTime from, DateTime to);
	}
}
