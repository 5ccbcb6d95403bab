/*
 * Declares the portfolio-level controller contract. It creates project-to-project and
 * anchor-to-anchor relationships between ProjectLink pairs, removes them, changes a relationship's
 * lag, and looks up a Project or ProjectLink by Guid. Five delegates above the interface share the
 * (source, args) shape: three carry project event args and two carry relationship event args.
 * Listeners subscribe to eight events covering projects, relationships, schemas and combined
 * internal changes.
 */
using System;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void AddProjectEventHandler(object source, EnterprisePathManagerPortfolioControllerProjectEventArgs e);

    public delegate void ChangeProjectPropertiesEventHandler(object source, EnterprisePathManagerPortfolioControllerProjectEventArgs e);

    public delegate void RemoveProjectEventHandler(object source, EnterprisePathManagerPortfolioControllerProjectEventArgs e);

    public delegate void AddEnterpriseRelationshipEventHandler(object source, EnterprisePathManagerPortfolioControllerRelationshipEventArgs e);

    public delegate void RemoveEnterpriseRelationshipEventHandler(object source, EnterprisePathManagerPortfolioControllerRelationshipEventArgs e);

    public interface IEnterprisePathManagerPortfolioController
    {
        PortfolioRelationship CreateProjectToProjectRelationship(
            ProjectLink sourceProject,
            ProjectLink targetProject);

        /// <summary>
        /// Takes the project pair plus one Anchor on each side, in source-then-target order.
        /// </summary>
        AnchorToAnchorRelationship CreateAnchorToAnchorRelationship(
            ProjectLink sourceProject,
            ProjectLink targetProject,
            Anchor sourceAnchor,
            Anchor targetAnchor);

        void RemoveRelationship(PortfolioRelationship rel);

        /// <summary>
        /// The lag is a plain int applied to an existing PortfolioRelationship.
        /// </summary>
        void ChangeRelationshipLag(PortfolioRelationship relationship, int lag);

        Project GetProject(Guid projectId);

        ProjectLink GetProjectLink(Guid projectId);

        event AddProjectEventHandler AddProject;

        event RemoveProjectEventHandler RemoveProject;

        event AddEnterpriseRelationshipEventHandler AddEnterpriseRelationship;

        event RemoveEnterpriseRelationshipEventHandler RemoveEnterpriseRelationship;

        event ChangeProjectPropertiesEventHandler ChangeProjectProperties;

        /// <summary>
        /// The last three events use delegates declared in their own files, with portfolio-schema,
        /// project-schema and combined portfolio-and-projects args.
        /// </summary>
        event PortfolioSchemaChangeEventHandler PortfolioSchemaChange;

        event ProjectSchemaChangeEventHandler ProjectSchemaChange;

        event PortfolioAndProjectsInternalChangesEventHandler PortfolioAndProjectsInternalChanges;
    }
}
