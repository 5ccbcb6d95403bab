/*
 * Delegate behind the portfolio controller's PortfolioSchemaChange event, with portfolio schema
 * args.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void PortfolioSchemaChangeEventHandler(object source, EnterprisePathManagerPortfolioControllerPortfolioSchemaEventArgs e);
}
