/*
 * Declares refitting a portfolio starting from either a distinguished relationship or a
 * distinguished project.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Portfolio.Refiter
{
	public interface IPortfolioRefiter
	{
        void Refit(PortfolioRelationship distinguishedRelationship);
        void Refit(ProjectSchema distinguishedProject);
	}
}
