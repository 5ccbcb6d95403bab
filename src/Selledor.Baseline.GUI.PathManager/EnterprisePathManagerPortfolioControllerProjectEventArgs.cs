/*
 * Event data pairing a PortfolioSchema with a Project, both fixed at construction and read-only
 * afterwards. Neither argument is checked, so either property can return null, and the
 * controller's TestAddProject and TestRemoveProject always pass a null schema.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    public class EnterprisePathManagerPortfolioControllerProjectEventArgs : EventArgs
    {
        private PortfolioSchema portfolioSchema;
        private Project project;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "portfolioSchema", Justification = "Future Use for potential multiple enterprise support")]
        public EnterprisePathManagerPortfolioControllerProjectEventArgs(PortfolioSchema portfolioSchema, Project project)
        {
            this.project = project;
            this.portfolioSchema = portfolioSchema;
        }

        public PortfolioSchema PortfolioSchema
        {
            get { return portfolioSchema; }
        }

        public Project Project
        {
            get { return project; }
        }
    }
}
