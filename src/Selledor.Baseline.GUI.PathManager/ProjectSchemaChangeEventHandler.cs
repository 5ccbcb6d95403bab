/*
 * Delegate behind the portfolio controller's ProjectSchemaChange event, with project schema args.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void ProjectSchemaChangeEventHandler(object source, EnterprisePathManagerPortfolioControllerProjectSchemaEventArgs e);
}
