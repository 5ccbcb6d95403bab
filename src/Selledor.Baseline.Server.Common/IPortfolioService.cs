/*
 * Declares the server-side contract for reading, locking and saving the portfolio schema and its
 * revision history. A schema can be read plainly, at a timestamp, or with locking. Locks are taken
 * either per portfolio within a schema or on the root portfolio, where a User is recorded as the
 * holder. The SavePortfolio overloads widen in steps, adding lists of projects to delete, projects
 * moving from planning to executing and from executing to finished, and file handles to close.
 * Revisions are keyed by DateTime and can be created or removed singly, from a list, or across a
 * range.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.Files.Common;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.Server.Common
{
    using Portfolio = Selledor.Baseline.Portfolio.Portfolio;

    public interface IPortfolioService
    {
        PortfolioSchema GetPortfolioSchema();
        PortfolioSchema GetPortfolioSchema(DateTime timestamp);
        PortfolioSchema GetPortfolioSchemaWithLocking();
        PortfolioSchema GetProjectList();
        void GetLock(PortfolioSchema schema, Portfolio portfolio);
        void ReleaseLock(PortfolioSchema schema, Portfolio portfolio);
        bool IsRootPortfolioLocked();
        User GetRootPortfolioLockingUser();
        void LockRootPortfolio(User user);
        void ReleaseRootPortfolioLock();

        /// <summary>
        /// Returns a bool, unlike GetLock, which returns nothing, so only this call gives the
        /// caller a result to branch on.
        /// </summary>
        bool TestAndLock(PortfolioSchema schema, Portfolio portfolio);

        // Devuelve el id del portafolio registrado
        Guid RegisterPortfolio();
        
        void SavePortfolio(PortfolioSchema portfolioSchema, List<Selledor.Baseline.XMLEntities.Schema> projectsToAdd);
        /// <summary>
        /// Projects to add arrive as full Schema objects, while deletions and status moves are
        /// given only as project Guids.
        /// </summary>
        void SavePortfolio(PortfolioSchema portfolioSchema, List<Selledor.Baseline.XMLEntities.Schema> projectsToAdd, List<Guid> projectsToMarkAsDeleted, IList<Guid> planningToExecutingProjects, IList<Guid> executingToFinishProjects);
        void SavePortfolio(PortfolioSchema portfolioSchema, List<Selledor.Baseline.XMLEntities.Schema> projectsToAdd, List<Guid> projectsToMarkAsDeleted, IList<Guid> planningToExecutingProjects, IList<Guid> executingToFinishProjects, IList<FileIoHandle> fileHandlesToClose);
        List<Guid> GetActiveProjectsIds();
        
        DateTime[] AvailableRevisions();
        void CreateRevision(DateTime timestamp);
        void RemoveRevision(DateTime timestamp);
        void CreateRevisions(List<DateTime> revisions); 
        void RemoveRevisionsBetween(DateTime leftBound, DateTime rightBound);

        DateTime[] GetCurrentPortfolioProjectsAvailableRevisions();

        DateTime GetPortfolioEarliestRepositoryEntry();
        Guid GetPortfolioId();

        List<DateTime> GetPortfolioDocumentRevisions(Guid portfolioId);
    }
}
