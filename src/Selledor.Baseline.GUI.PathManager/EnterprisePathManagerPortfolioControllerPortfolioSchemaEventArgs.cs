/*
 * Event data carrying one PortfolioSchema, fixed in the constructor and exposed read-only; a null
 * schema is stored unchecked and returned as is.
 */
using System;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.GUI.PathManager
{
    public class EnterprisePathManagerPortfolioControllerPortfolioSchemaEventArgs : EventArgs
    {
        private PortfolioSchema portfolioSchema;

        public EnterprisePathManagerPortfolioControllerPortfolioSchemaEventArgs(PortfolioSchema portfolioSchema)
        {
            this.portfolioSchema = portfolioSchema;
        }

        public PortfolioSchema PortfolioSchema
        {
            get { return portfolioSchema; }
        }
    }
}
