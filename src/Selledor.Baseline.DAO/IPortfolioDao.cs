/*
 * Declares storage for timestamped revisions of a PortfolioSchema, each returned as a
 * PortfolioRepositoryEntry.
 */
using Selledor.Baseline.Portfolio;
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// Bundles a revision's entry id, its timestamp and the schema itself; DeletePortfolioRevision
    /// takes that id.
    /// </summary>
    public struct PortfolioRepositoryEntry
    {
        public Guid id;
        public DateTime timestamp;
        public PortfolioSchema portfolio; 
    }

	public interface IPortfolioDao
	{
        void SavePortfolio(PortfolioSchema portfolio, DateTime timestamp);

        PortfolioRepositoryEntry GetPortfolioCurrentRevision();

        PortfolioRepositoryEntry GetPortfolioRevisionAtTimestamp(DateTime timestamp);

        Guid GetPortfolioId();

        DateTime GetPortfolioEarliestRepositoryEntry();

        void DeletePortfolioRevision(Guid idEntry);

        List<Guid> GetCurrentProjectsIds();

        bool IsPortfolioRepositoryEmpty();

        List<DateTime> GetPortfolioDocumentRevisions(Guid portfolioId);
	}
}
