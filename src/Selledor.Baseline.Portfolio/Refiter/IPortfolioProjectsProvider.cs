/*
 * Supplies the portfolio schema controller and the project schemas that a refit works on, with
 * calls to begin, commit or roll back a transaction around it.
 */
using Selledor.Baseline.ProjectModel;
using System;

namespace Selledor.Baseline.Portfolio.Refiter
{
	public interface IPortfolioProjectsProvider
	{
        void BeginTransaction();
        void Commit();
        void Rollback();
        IPortfolioSchemaController GetProfolioSchemaControllerForRefitting();
        IPortfolioSchemaController GetAndLockProfolioSchemaControllerForRefitting();
        ProjectSchema GetProjectForRefitting(Guid projectId);
	}
}
