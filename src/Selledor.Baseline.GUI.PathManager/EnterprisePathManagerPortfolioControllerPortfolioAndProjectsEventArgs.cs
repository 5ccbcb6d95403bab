/*
 * Event data that carries a portfolio schema, handed to the base event-args class, together with a
 * list of projects, which is kept as the same reference the caller passed and is not copied.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using SelleDor.Components.WinForms.HierarchicalComponent;

using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{	
	public class EnterprisePathManagerPortfolioControllerPortfolioAndProjectsEventArgs : EnterprisePathManagerPortfolioControllerPortfolioSchemaEventArgs {
		IList<Project> projects;
		
		public EnterprisePathManagerPortfolioControllerPortfolioAndProjectsEventArgs(PortfolioSchema portfolioSchema, IList<Project> projects) : base (portfolioSchema) {
			this.projects = projects;
		}
		
		public IList<Project> Projects { get { return projects; } }
	}		
}
