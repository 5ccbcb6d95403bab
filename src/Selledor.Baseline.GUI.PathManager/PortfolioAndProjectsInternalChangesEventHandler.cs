/*
 * Delegate behind the portfolio controller's PortfolioAndProjectsInternalChanges event.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void PortfolioAndProjectsInternalChangesEventHandler(
        object source,
        EnterprisePathManagerPortfolioControllerPortfolioAndProjectsEventArgs e);
}
