/*
 * Event data carrying one ProjectSchema, set once in the constructor and exposed read-only; a null
 * schema is kept as given.
 */
using System;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    public class EnterprisePathManagerPortfolioControllerProjectSchemaEventArgs : EventArgs
    {
        private ProjectSchema projectSchema;

        public EnterprisePathManagerPortfolioControllerProjectSchemaEventArgs(ProjectSchema projectSchema)
        {
            this.projectSchema = projectSchema;
        }

        public ProjectSchema ProjectSchema
        {
            get { return projectSchema; }
        }
    }
}
