/*
 * Declares the editing and query surface of a portfolio schema. It covers relationships between
 * project links, either whole-project or anchor-to-anchor, and the creation and removal of
 * portfolios and projects within the hierarchy. It also exposes a graph of project links with
 * relationship lookups, and refreshes project link data from a new ProjectSchema version.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Graph;
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Portfolio
{
    public interface IPortfolioSchemaController
    {
        #region relationships
        /// <summary>
        /// Unlike the project-to-project form below, this one also names an anchor in each project;
        /// both forms take the source's planned date.
        /// </summary>
        AnchorToAnchorRelationship CreateAnchorToAnchorRelationship(ProjectLink sourceProject, ProjectLink targetProject, Anchor sourceAnchor, Anchor targetAnchor, DateTime sourcePlannedDate);
        PortfolioRelationship CreateProjectToProjectRelationship(ProjectLink sourceProject, ProjectLink targetProject, DateTime sourcePlannedDate);
        void ChangeRelationshipLag(PortfolioRelationship relationship, int lag);
        void RemoveRelationship(PortfolioRelationship rel);
        #endregion relationships
        #region entities
        // portfolio entities (portfolios)
        Portfolio CreateSubPortfolio(Portfolio parentPortfolio, int indexPosition, string name, Guid id);
        Portfolio CreatePortfolioAbove(PortfolioEntity anEntity, string name, Guid id);
        /// <summary>
        /// The removeSubtree flag chooses whether the portfolio's descendants are removed with it;
        /// the one-argument overload below leaves that choice to the implementation.
        /// </summary>
        void RemovePortfolio(Portfolio aPortfolio, bool removeSubtree);
        void RemovePortfolio(Portfolio aPortfolio);

        /// <summary>
        /// The four CreateProject overloads differ only in whether a parent portfolio and an index
        /// position are given; each takes the project's start and finish plus WBS and BBS start and
        /// finish dates, in the parameter order shown.
        /// </summary>
        ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name);
        ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, int indexPosition, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name);
        ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, Portfolio parentPortfolio, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name);
        ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, Portfolio parentPortfolio, int indexPosition, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name);

        void RemoveProject(ProjectLink aProject);
        #endregion entities
        #region graph
        Graph<ProjectLink> PortfolioGraph { get; }

        /// <summary>
        /// In topological order, each project comes after every project that precedes it in
        /// PortfolioGraph.
        /// </summary>
        IList<ProjectLink> GetPortfolioProjectsInTopologicalOrder();

        IList<PortfolioRelationship> GetProjectRelationships(ProjectLink projectLink);
        IList<PortfolioRelationship> GetProjectOutgoingRelationships(ProjectLink projectLink);
        IList<PortfolioRelationship> GetProjectIncomingRelationships(ProjectLink projectLink);

        /// <summary>
        /// These Guid overloads mirror the ProjectLink lookups above, identifying the project by
        /// its id instead.
        /// </summary>
        IList<PortfolioRelationship> GetProjectRelationships(Guid projectId);
        IList<PortfolioRelationship> GetProjectOutgoingRelationships(Guid projectId);
        IList<PortfolioRelationship> GetProjectIncomingRelationships(Guid projectId);
        #endregion graph

        

        #region other
        PortfolioSchema PortfolioSchema { get; }
        void UpdateProjectLinkData(ProjectSchema projectModelNewVersion);
        void UpdateProjectLinkData(ProjectLink projectLink, ProjectSchema projectModelNewVersion);
        #endregion other
    }

}
