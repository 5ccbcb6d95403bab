/*
 * Forwards relationship creation, removal and lag changes to a PortfolioSchemaController built
 * over the schema passed to the constructor, and keeps its own dictionary of projects keyed by id.
 * Projects enter and leave that dictionary only through the internal TestAddProject and
 * TestRemoveProject, which also raise AddProject or RemoveProject with a null schema. Project
 * links come from the schema root instead of the dictionary, so GetProject and GetProjectLink can
 * disagree for the same id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    class EnterprisePathManagerPortfolioController : IEnterprisePathManagerPortfolioController
    {
        #region Variables

        /// <summary>
        /// Created once in the constructor; every relationship edit made through this controller
        /// goes through it.
        /// </summary>
        private PortfolioSchemaController portfolioSchemaController;
        /// <summary>
        /// Filled by TestAddProject, keyed by Project.Id; adding a second project with the same id
        /// replaces the first instead of throwing.
        /// </summary>
        private System.Collections.Generic.Dictionary<Guid, Project> projects = new System.Collections.Generic.Dictionary<Guid, Project>();

        #endregion Variables

        #region Constructors
		
        public EnterprisePathManagerPortfolioController(PortfolioSchema portfolioSchema)
        {
            portfolioSchemaController = new PortfolioSchemaController(portfolioSchema);
        }
        #endregion Constructors

        #region Relationship methods

        public PortfolioRelationship CreateProjectToProjectRelationship(ProjectLink sourceProject, ProjectLink targetProject)
        {
            // Both create methods pass DateTime.MinValue as the final argument for every
            // relationship made here.
            return portfolioSchemaController.CreateProjectToProjectRelationship(sourceProject, targetProject, DateTime.MinValue);
        }

        public AnchorToAnchorRelationship CreateAnchorToAnchorRelationship(ProjectLink sourceProject, ProjectLink targetProject, Anchor sourceAnchor, Anchor targetAnchor)
        {
            return portfolioSchemaController.CreateAnchorToAnchorRelationship(sourceProject, targetProject, sourceAnchor, targetAnchor, DateTime.MinValue);
        }

        public void RemoveRelationship(PortfolioRelationship rel)
        {
            portfolioSchemaController.RemoveRelationship(rel);
        }

        public void ChangeRelationshipLag(PortfolioRelationship relationship, int lag)
        {
            portfolioSchemaController.ChangeRelationshipLag(relationship, lag);
        }

        #endregion

        #region Projects

        /// <summary>
        /// The projects this controller was given through TestAddProject.
        /// </summary>
        public Project GetProject(Guid projectId)
        {
            Project project;
            // TryGetValue makes an unknown id return null instead of throwing
            // KeyNotFoundException.
            return projects.TryGetValue(projectId, out project) ? project : null;
        }

        public ProjectLink GetProjectLink(Guid projectId)
        {
            // Looks the id up on the schema root, so it can answer for projects never given to
            // TestAddProject.
            return portfolioSchemaController.PortfolioSchema.Root.ProjectLinkFor(projectId);
        }

        #endregion

        #region Events
        public event AddProjectEventHandler AddProject;
        internal void TestRemoveProject(Project project)
        {
            // Removing an id that is absent just returns false, so RemoveProject still fires for
            // an unregistered project; a null project throws here on project.Id.
            projects.Remove(project.Id);
            if (RemoveProject != null)
                RemoveProject(this, new EnterprisePathManagerPortfolioControllerProjectEventArgs(null, project));
        }

        internal void TestAddProject(Project project)
        {
            // Indexer assignment overwrites any entry with this id, and AddProject fires on every
            // call, duplicates included.
            projects[project.Id] = project;
            if (AddProject != null)
                AddProject(this, new EnterprisePathManagerPortfolioControllerProjectEventArgs(null, project));
        }

        public event RemoveProjectEventHandler RemoveProject;
        public event AddEnterpriseRelationshipEventHandler AddEnterpriseRelationship;
        public event RemoveEnterpriseRelationshipEventHandler RemoveEnterpriseRelationship;
        public event ChangeProjectPropertiesEventHandler ChangeProjectProperties;
        public event PortfolioSchemaChangeEventHandler PortfolioSchemaChange;
        public event PortfolioAndProjectsInternalChangesEventHandler PortfolioAndProjectsInternalChanges;
        public event ProjectSchemaChangeEventHandler ProjectSchemaChange;
        #endregion Events

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public void FakeMethodSoTheCompilerDoesntThrowWarnings()
        {
            // Raises each declared event once with this as sender and null arguments, skipping
            // events without subscribers, so any handler reached this way receives a null event
            // argument.
            if (AddProject != null) AddProject(this, null);
            if (RemoveProject != null) RemoveProject(this, null);
            if (AddEnterpriseRelationship != null) AddEnterpriseRelationship(this, null);
            if (RemoveEnterpriseRelationship != null) RemoveEnterpriseRelationship(this, null);
            if (ChangeProjectProperties != null) ChangeProjectProperties(this, null);
            if (PortfolioSchemaChange != null) PortfolioSchemaChange(this, null);
            if (PortfolioAndProjectsInternalChanges != null) PortfolioAndProjectsInternalChanges(this, null);
            if (ProjectSchemaChange != null) ProjectSchemaChange(this, null);
        }
    }
}
