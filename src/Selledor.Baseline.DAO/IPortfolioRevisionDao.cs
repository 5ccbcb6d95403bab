/*
 * Declares storage for portfolio revision timestamps, which are created or removed one at a time
 * or across a range between two bounds.
 */
using System;

namespace Selledor.Baseline.DAO
{
	public interface IPortfolioRevisionDao
	{
		DateTime[] AvailableRevisions();

		void CreateRevision(DateTime timestamp);

		void RemoveRevision(DateTime timestamp);

		void RemoveRevisionBetween(DateTime leftBound, DateTime rightBound);
	}
}
