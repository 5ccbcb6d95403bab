/*
 * Presents a portfolio's cross-project links to the path manager views and turns the views' link,
 * unlink, lag and anchor edits into calls on the portfolio controller. Links between items of two
 * different projects become anchor-to-anchor relationships, and links between project roots become
 * project-to-project relationships. Queries scan the relationship list of the held portfolio
 * schema and resolve ids through the item library, skipping any id it returns null for. The
 * constructor subscribes to eight portfolio controller events, which refresh the held schema and
 * project list and are re-raised as this class's own events. Dispose detaches those same handlers.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Selledor.Baseline.Portfolio;
    using Selledor.Baseline.ProjectModel;

    using PortfolioAnchor = Selledor.Baseline.Portfolio.Anchor;

    /// <summary>
    /// The path manager controller of a portfolio. Links between items of two projects are the
    /// portfolio's anchor-to-anchor relationships and links between two project roots its
    /// project-to-project relationships; both are made and removed through the portfolio
    /// controller, whose events are relayed to the views.
    /// </summary>
    public class MultipleProjectPathManagerController : IPathManagerController, IDisposable
    {
        /// <summary>
        /// Replaced whenever the portfolio controller reports a new portfolio schema. Every
        /// relationship query reads whichever instance is current at the time of the call.
        /// </summary>
        private PortfolioSchema portfolioSchema;
        /// <summary>
        /// A private copy of the project list, kept in step by the project events below.
        /// ProjectFromGuid searches it before asking the portfolio controller.
        /// </summary>
        private List<Project> projects;
        /// <summary>
        /// Maps project ids to root item infos and entity guids to item infos. A null result makes
        /// the callers skip the relationship or association in question.
        /// </summary>
        private MultipleProjectPathManagerItemLibrary itemLibrary;
        /// <summary>
        /// Serves both as the target of every create, remove and lag change and as the source of
        /// the events relayed in the last regions.
        /// </summary>
        private IEnterprisePathManagerPortfolioController portfolioController;
        /// <summary>
        /// The diagrams of the portfolio view live for the session only.
        /// </summary>
        private ProjectFileSystem metadataFileSystem = new ProjectFileSystem();

        public MultipleProjectPathManagerController(
            PortfolioSchema portfolioSchema,
            IList<Project> projects,
            MultipleProjectPathManagerItemLibrary itemLibrary,
            IEnterprisePathManagerPortfolioController portfolioController)
        {
            this.portfolioSchema = portfolioSchema;
            // Copied so that later changes to the caller's list do not affect this controller, and
            // changes made here do not affect the caller.
            this.projects = new List<Project>(projects);
            this.itemLibrary = itemLibrary;
            this.portfolioController = portfolioController;

            // Each handler attached here is detached again in Dispose, so the two lists must stay
            // identical.
            portfolioController.AddProject += portfolioController_AddProject;
            portfolioController.RemoveProject += portfolioController_RemoveProject;
            portfolioController.ChangeProjectProperties += portfolioController_ChangeProjectProperties;
            portfolioController.ProjectSchemaChange += portfolioController_ProjectSchemaChange;
            portfolioController.PortfolioSchemaChange += portfolioController_PortfolioSchemaChange;
            portfolioController.PortfolioAndProjectsInternalChanges += portfolioController_PortfolioAndProjectsInternalChanges;
            portfolioController.AddEnterpriseRelationship += portfolioController_AddEnterpriseRelationship;
            portfolioController.RemoveEnterpriseRelationship += portfolioController_RemoveEnterpriseRelationship;
        }

        #region Portfolio

        public PortfolioSchema PortfolioSchema
        {
            get { return portfolioSchema; }
        }

        /// <summary>
        /// Linear search of the local list by Id. When nothing matches, the call falls through to
        /// the portfolio controller, which may know projects that are not loaded here.
        /// </summary>
        public Project ProjectFromGuid(Guid projectId)
        {
            foreach (Project project in projects)
            {
                if (project.Id == projectId)
                {
                    return project;
                }
            }
            return portfolioController.GetProject(projectId);
        }

        public ProjectLink ProjectLinkFor(Guid projectId)
        {
            // The schema root is tried first; a null result there falls back to the portfolio
            // controller.
            ProjectLink projectLink = portfolioSchema.Root.ProjectLinkFor(projectId);
            return projectLink ?? portfolioController.GetProjectLink(projectId);
        }

        public PortfolioEntity PortfolioEntityFromGuid(Guid id)
        {
            // Unlike the two lookups above, this one has no fallback, so the result is whatever
            // the schema root returns.
            return portfolioSchema.Root.ProjectEntityFor(id);
        }

        /// <summary>
        /// One association between the roots of each pair of loaded projects that a
        /// project-to-project relationship joins.
        /// </summary>
        public IEnumerable<GenericPathManagerAssociation> ProjectToProjectAssociations()
        {
            List<GenericPathManagerAssociation> associations = new List<GenericPathManagerAssociation>();
            foreach (PortfolioRelationship relationship in portfolioSchema.Relationships)
            {
                // Every relationship that is not anchor-to-anchor is treated as
                // project-to-project.
                if (relationship is AnchorToAnchorRelationship)
                {
                    continue;
                }
                PathManagerItemInfo source = itemLibrary.RootFor(relationship.SourceProjectId);
                PathManagerItemInfo target = itemLibrary.RootFor(relationship.TargetProjectId);
                // A relationship whose source or target project has no root in the item library
                // produces no association.
                if (source != null && target != null)
                {
                    // Roots have no anchor choice, so both anchor indexes are passed as 0.
                    associations.Add(new GenericPathManagerAssociation(source, target, 0, 0));
                }
            }
            return associations;
        }

        public bool DoProjectToProjectLink(PathManagerItemInfo rootSource, PathManagerItemInfo rootTarget)
        {
            // The prefix is built before the try block so that both catch blocks can share it.
            string strBeginning = String.Format(Properties.Resources.msgCannotCreateRelationship, rootSource.PathManagerItem.Name, rootTarget.PathManagerItem.Name) + " ";
            try
            {
                // Both ends are resolved to project links from the project ids of the two root
                // items.
                PortfolioRelationship relationship = portfolioController.CreateProjectToProjectRelationship(
                    ProjectLinkFor(rootSource.PathManagerItem.Project.Id),
                    ProjectLinkFor(rootTarget.PathManagerItem.Project.Id));
                // The event is raised as soon as the create call returns without throwing. The
                // return value then reports whether a relationship actually came back.
                OnProjectToProjectRelationshipAdded(new PathManagerAssociationEventArgs(rootSource, rootTarget, 0, 0));
                return relationship != null;
            }
            catch (Selledor.Baseline.Portfolio.RelationshipCreatesCycleException)
            {
                // Only the cycle and already-related exceptions are turned into a message and a
                // false result; any other exception reaches the caller.
                ShowMessage(strBeginning + Properties.Resources.pathManagerController_theAssociationWillCreateACycleAndCannotBeCreated);
                return false;
            }
            catch (Selledor.Baseline.Portfolio.ContainersAlreadyRelatedException)
            {
                ShowMessage(strBeginning + Properties.Resources.pathManagerController_theItemsAreAlreadyRelated);
                return false;
            }
        }

        /// <summary>
        /// Removes the project-to-project relationships between the two projects; the
        /// anchor-to-anchor ones stay.
        /// </summary>
        public bool DoProjectToProjectUnlink(PathManagerItemInfo rootSource, PathManagerItemInfo rootTarget)
        {
            bool bRemoved = false;
            // The loop runs over an array copy, so removing relationships does not change the
            // sequence being enumerated.
            foreach (PortfolioRelationship relationship in portfolioSchema.Relationships.ToArray())
            {
                // Matching depends on direction: a relationship from the target project to the
                // source project is left in place.
                if (!(relationship is AnchorToAnchorRelationship) &&
                    relationship.SourceProjectId == rootSource.PathManagerItem.Project.Id &&
                    relationship.TargetProjectId == rootTarget.PathManagerItem.Project.Id)
                {
                    portfolioController.RemoveRelationship(relationship);
                    bRemoved = true;
                }
            }
            // A single event is raised however many relationships were removed, and none is raised
            // if nothing matched.
            if (bRemoved)
            {
                OnProjectToProjectRelationshipRemoved(new PathManagerAssociationEventArgs(rootSource, rootTarget, 0, 0));
            }
            return bRemoved;
        }

        #endregion

        #region Anchors

        /// <summary>
        /// Builds a new anchor from the item's Guid and the given index. The type is MILESTONE when
        /// the item's anchor container is a Milestone, and STEP_MARKER in every other case.
        /// </summary>
        private static PortfolioAnchor PortfolioAnchorFor(PathManagerItem item, int iAnchorIndex)
        {
            PortfolioAnchor anchor = new PortfolioAnchor();
            anchor.EntityId = item.Guid;
            anchor.AnchorIndex = iAnchorIndex;
            anchor.AnchorType = (item.AnchorContainer is Milestone) ? Selledor.Baseline.Portfolio.AnchorType.MILESTONE : Selledor.Baseline.Portfolio.AnchorType.STEP_MARKER;
            return anchor;
        }

        /// <summary>
        /// The anchor-to-anchor relationship from any anchor of the source to any of the target.
        /// </summary>
        private AnchorToAnchorRelationship RelationshipFor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget)
        {
            // Returns the first match in schema order, matching on entity ids only, so anchor
            // indexes do not affect the result.
            foreach (PortfolioRelationship relationship in portfolioSchema.Relationships)
            {
                AnchorToAnchorRelationship anchorRelationship = relationship as AnchorToAnchorRelationship;
                if (anchorRelationship != null &&
                    anchorRelationship.SourceAnchor.EntityId == itemInfoSource.PathManagerItem.Guid &&
                    anchorRelationship.TargetAnchor.EntityId == itemInfoTarget.PathManagerItem.Guid)
                {
                    return anchorRelationship;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the targets of the anchor-to-anchor relationships that start at this item.
        /// Project-to-project relationships are not included.
        /// </summary>
        public IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo)
        {
            List<PathManagerItemInfo> items = new List<PathManagerItemInfo>();
            foreach (PortfolioRelationship relationship in portfolioSchema.Relationships)
            {
                AnchorToAnchorRelationship anchorRelationship = relationship as AnchorToAnchorRelationship;
                if (anchorRelationship != null && anchorRelationship.SourceAnchor.EntityId == itemInfo.PathManagerItem.Guid)
                {
                    PathManagerItemInfo target = itemLibrary.ItemInfoFromGuid(anchorRelationship.TargetAnchor.EntityId);
                    // Targets the item library cannot resolve are skipped. The Contains check
                    // keeps an item once even when several anchor pairs link the same two items.
                    if (target != null && !items.Contains(target))
                    {
                        items.Add(target);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// The mirror image of ItemsRelatedFrom: it collects the sources of the anchor-to-anchor
        /// relationships that end at this item.
        /// </summary>
        public IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo)
        {
            List<PathManagerItemInfo> items = new List<PathManagerItemInfo>();
            foreach (PortfolioRelationship relationship in portfolioSchema.Relationships)
            {
                AnchorToAnchorRelationship anchorRelationship = relationship as AnchorToAnchorRelationship;
                if (anchorRelationship != null && anchorRelationship.TargetAnchor.EntityId == itemInfo.PathManagerItem.Guid)
                {
                    PathManagerItemInfo source = itemLibrary.ItemInfoFromGuid(anchorRelationship.SourceAnchor.EntityId);
                    if (source != null && !items.Contains(source))
                    {
                        items.Add(source);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Portfolio links have no branching, so every link belongs to the default option.
        /// </summary>
        public IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo, BranchingOption branchingOption)
        {
            // The branching option is ignored, so the result is the same as the one-argument
            // overload.
            return ItemsRelatedFrom(itemInfo);
        }

        public IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo, BranchingOption branchingOption)
        {
            return ItemsRelatedTo(itemInfo);
        }

        /// <summary>
        /// Creates the anchor-to-anchor relationship between items of two projects; items of
        /// one project are linked in that project, not here.
        /// </summary>
        public ActionOnPathManagerItemResult DoLink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex, int iTargetAnchorIndex)
        {
            PathManagerItem source = itemInfoSource.PathManagerItem;
            PathManagerItem target = itemInfoTarget.PathManagerItem;
            string strBeginning = String.Format(Properties.Resources.msgCannotCreateRelationship, source.Name, target.Name) + " ";
            // Both items in the same project is refused with a message and no portfolio call.
            if (source.Project.Id == target.Project.Id)
            {
                ShowMessage(strBeginning + Properties.Resources.msgOnlyInterProjectAssoc);
                return ActionOnPathManagerItemResult.NotExecuted;
            }
            try
            {
                // Each end is resolved to its project link and to a new portfolio anchor built by
                // PortfolioAnchorFor from the item and its anchor index.
                AnchorToAnchorRelationship relationship = portfolioController.CreateAnchorToAnchorRelationship(
                    ProjectLinkFor(source.Project.Id),
                    ProjectLinkFor(target.Project.Id),
                    PortfolioAnchorFor(source, iSourceAnchorIndex),
                    PortfolioAnchorFor(target, iTargetAnchorIndex));
                // A null relationship without an exception gives NotExecuted, with no message and
                // no event.
                if (relationship == null)
                {
                    return ActionOnPathManagerItemResult.NotExecuted;
                }
                OnItemsLinked(new PathManagerAssociationEventArgs(itemInfoSource, itemInfoTarget, iSourceAnchorIndex, iTargetAnchorIndex));
                return ActionOnPathManagerItemResult.Executed;
            }
            catch (Selledor.Baseline.Portfolio.RelationshipCreatesCycleException)
            {
                ShowMessage(strBeginning + Properties.Resources.pathManagerController_theAssociationWillCreateACycleAndCannotBeCreated);
                return ActionOnPathManagerItemResult.NotExecuted;
            }
            catch (Selledor.Baseline.Portfolio.ContainersAlreadyRelatedException)
            {
                ShowMessage(strBeginning + Properties.Resources.pathManagerController_theItemsAreAlreadyRelated);
                return ActionOnPathManagerItemResult.NotExecuted;
            }
        }

        public UnlinkResult DoUnlink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget)
        {
            // Only the first matching relationship in the given direction is found, so only that
            // one is removed.
            AnchorToAnchorRelationship relationship = RelationshipFor(itemInfoSource, itemInfoTarget);
            if (relationship == null)
            {
                return UnlinkResult.NotExecuted;
            }
            portfolioController.RemoveRelationship(relationship);
            // The event carries the anchor indexes of the relationship that was removed, not
            // indexes supplied by the caller.
            OnItemsUnlinked(new PathManagerAssociationRemoveEventArgs(itemInfoSource, itemInfoTarget,
                relationship.SourceAnchor.AnchorIndex, relationship.TargetAnchor.AnchorIndex, 1));
            return UnlinkResult.Executed;
        }

        public ActionOnPathManagerItemResult DoChangeAssociationLag(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iLag)
        {
            AnchorToAnchorRelationship relationship = RelationshipFor(itemInfoSource, itemInfoTarget);
            if (relationship == null)
            {
                return ActionOnPathManagerItemResult.NotExecuted;
            }
            // The lag is changed through the portfolio controller; no event is raised here.
            portfolioController.ChangeRelationshipLag(relationship, iLag);
            return ActionOnPathManagerItemResult.Executed;
        }

        /// <summary>
        /// Moving an end to another anchor replaces the relationship by one between the new
        /// anchors, with the same lag.
        /// </summary>
        private ActionOnPathManagerItemResult ChangeAnchors(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex, int iTargetAnchorIndex)
        {
            // The relationship's anchor indexes are not part of the match, so the first
            // relationship between the two items is the one that gets replaced.
            AnchorToAnchorRelationship relationship = RelationshipFor(itemInfoSource, itemInfoTarget);
            if (relationship == null)
            {
                return ActionOnPathManagerItemResult.NotExecuted;
            }
            // The lag is read before the removal so that it can be put back on whichever
            // relationship exists afterwards.
            int iLag = relationship.Lag;
            portfolioController.RemoveRelationship(relationship);
            // A negative index keeps the current anchor at that end. For example,
            // DoChangeRelationshipSourceAnchor(s, t, 2) links source anchor 2 to the old target
            // anchor index. DoLink shows its own message on failure and raises ItemsLinked on
            // success; no ItemsUnlinked is raised for the removed relationship.
            ActionOnPathManagerItemResult result = DoLink(itemInfoSource, itemInfoTarget,
                iSourceAnchorIndex < 0 ? relationship.SourceAnchor.AnchorIndex : iSourceAnchorIndex,
                iTargetAnchorIndex < 0 ? relationship.TargetAnchor.AnchorIndex : iTargetAnchorIndex);
            if (!result.ActionWasExecuted)
            {
                // When the new link fails, the old relationship is recreated from its original
                // project ids and anchor objects.
                portfolioController.CreateAnchorToAnchorRelationship(
                    ProjectLinkFor(relationship.SourceProjectId), ProjectLinkFor(relationship.TargetProjectId),
                    relationship.SourceAnchor, relationship.TargetAnchor);
            }
            // The lookup runs again to find the new or restored relationship, then the saved lag
            // is applied to it.
            portfolioController.ChangeRelationshipLag(RelationshipFor(itemInfoSource, itemInfoTarget), iLag);
            return result;
        }

        public ActionOnPathManagerItemResult DoChangeRelationshipSourceAnchor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex)
        {
            // A target index of -1 keeps the existing target anchor.
            return ChangeAnchors(itemInfoSource, itemInfoTarget, iSourceAnchorIndex, -1);
        }

        public ActionOnPathManagerItemResult DoChangeAssociationTargetAnchor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iTargetAnchorIndex)
        {
            // A source index of -1 keeps the existing source anchor.
            return ChangeAnchors(itemInfoSource, itemInfoTarget, -1, iTargetAnchorIndex);
        }

        #endregion

        #region Views

        /// <summary>
        /// Returns the same instance on every call, created together with this controller.
        /// </summary>
        public ProjectFileSystem MetadataFileSystem
        {
            get { return metadataFileSystem; }
        }

        /// <summary>
        /// Portfolio links carry no branching.
        /// </summary>
        public bool DoChangeBranching(PathManagerItemInfo itemInfo, BranchingOption branchingOption, BranchingOption branchingOptionDefault)
        {
            // Always false, with nothing changed.
            return false;
        }

        /// <summary>
        /// The portfolio view offers no diagrams from a resource.
        /// </summary>
        public DiagramFromResourceInfo DoAddDiagramFromResource()
        {
            // Always null.
            return null;
        }

        public bool ConfigurePathViewNode(PathManagerItemInfo itemInfo, PathViewNode pathViewNode)
        {
            // Accepts the node as it is, without changing it.
            return true;
        }

        public bool ConfigurePathViewRelationship(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, BranchingOption linkBranchingOption, BranchingOption defaultBranchingOption)
        {
            // Accepts the relationship as it is, without changing it.
            return true;
        }

        /// <summary>
        /// Shows both items' anchors and the portfolio link between them with its lag.
        /// </summary>
        public bool ConfigureStepViewFor(StepView stepView, PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget)
        {
            // The view is reset for the two items first, so the pen settings and the link below
            // are applied to a fresh state.
            SingleProjectPathManagerController.ResetStepViewFor(stepView, itemInfoSource, itemInfoTarget);
            IAnchorContainer container1 = itemInfoSource.PathManagerItem.AnchorContainer;
            IAnchorContainer container2 = itemInfoTarget.PathManagerItem.AnchorContainer;

            // A black pen of width 2 is handed to the view and disposed as soon as UsePenSettings
            // returns.
            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2.0f);
            stepView.UsePenSettings(pen);
            pen.Dispose();

            AnchorToAnchorRelationship relationship = RelationshipFor(itemInfoSource, itemInfoTarget);
            // A link whose stored anchor index is not below its container's anchor count is not
            // drawn. This avoids indexing past the end of the marker lists.
            if (relationship != null &&
                relationship.SourceAnchor.AnchorIndex < container1.GetAnchors().Count &&
                relationship.TargetAnchor.AnchorIndex < container2.GetAnchors().Count)
            {
                stepView.LinkStepMarkers(
                    stepView.SourceMarkerContainer.StepMarkers[relationship.SourceAnchor.AnchorIndex],
                    stepView.TargetMarkerContainer.StepMarkers[relationship.TargetAnchor.AnchorIndex],
                    relationship.Lag);
            }
            // True is returned even when no link was drawn.
            return true;
        }

        /// <summary>
        /// The projects' dates are the portfolio host's to refit.
        /// </summary>
        public void DoRefitProject()
        {
        }

        private static void ShowMessage(string strMessage)
        {
            // The message box has an empty caption, an OK button and the stop icon.
            PathManagerMessageBox.Show(strMessage, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        #endregion

        #region Portfolio controller events

        private void portfolioController_AddProject(object source, EnterprisePathManagerPortfolioControllerProjectEventArgs e)
        {
            // The Contains check prevents the same project from being listed twice, but
            // ProjectAdded is raised either way.
            if (!projects.Contains(e.Project))
            {
                projects.Add(e.Project);
            }
            OnProjectAdded(new PathManagerProjectEventArgs(portfolioSchema, e.Project));
        }

        private void portfolioController_RemoveProject(object source, EnterprisePathManagerPortfolioControllerProjectEventArgs e)
        {
            // ProjectRemoving is raised before the removal, so handlers can still find the project
            // through ProjectFromGuid's local list.
            OnProjectRemoving(new PathManagerProjectEventArgs(portfolioSchema, e.Project));
            projects.Remove(e.Project);
        }

        private void portfolioController_ChangeProjectProperties(object source, EnterprisePathManagerPortfolioControllerProjectEventArgs e)
        {
            // Passes true as the third argument, where ProjectSchemaChange passes false.
            OnProjectChanged(new PathManagerProjectEventArgs(portfolioSchema, e.Project, true));
        }

        /// <summary>
        /// A new version of a project replaces the old one and reloads it in the views.
        /// </summary>
        private void portfolioController_ProjectSchemaChange(object source, EnterprisePathManagerPortfolioControllerProjectSchemaEventArgs e)
        {
            Project project = e.ProjectSchema.Project;
            // The entry is matched by Id, not by reference, so a new Project object with the same
            // Id replaces the old entry. A project with an unknown Id is appended instead.
            int index = projects.FindIndex(delegate(Project p) { return p.Id == project.Id; });
            if (index >= 0)
            {
                projects[index] = project;
            }
            else
            {
                projects.Add(project);
            }
            OnProjectChanged(new PathManagerProjectEventArgs(portfolioSchema, project, false));
        }

        private void portfolioController_PortfolioSchemaChange(object source, EnterprisePathManagerPortfolioControllerPortfolioSchemaEventArgs e)
        {
            // Only the schema is replaced; the project list is kept. The event arguments carry no
            // project.
            portfolioSchema = e.PortfolioSchema;
            OnPortfolioSchemaChanged(new PathManagerProjectEventArgs(portfolioSchema, null));
        }

        private void portfolioController_PortfolioAndProjectsInternalChanges(object source, EnterprisePathManagerPortfolioControllerPortfolioAndProjectsEventArgs e)
        {
            portfolioSchema = e.PortfolioSchema;
            // The schema and a copy of the incoming project list both replace the current state
            // before the views are told.
            projects = new List<Project>(e.Projects);
            OnPortfolioSchemaChanged(new PathManagerProjectEventArgs(portfolioSchema, null));
        }

        /// <summary>
        /// A relationship made elsewhere in the portfolio reaches the views like one made here.
        /// </summary>
        private void portfolioController_AddEnterpriseRelationship(object source, EnterprisePathManagerPortfolioControllerRelationshipEventArgs e)
        {
            RelayRelationship(e.Relationship, true);
        }

        private void portfolioController_RemoveEnterpriseRelationship(object source, EnterprisePathManagerPortfolioControllerRelationshipEventArgs e)
        {
            RelayRelationship(e.Relationship, false);
        }

        private void RelayRelationship(PortfolioRelationship relationship, bool bAdded)
        {
            // A relationship that is not anchor-to-anchor is relayed between the two project
            // roots.
            AnchorToAnchorRelationship anchorRelationship = relationship as AnchorToAnchorRelationship;
            if (anchorRelationship == null)
            {
                PathManagerItemInfo rootSource = itemLibrary.RootFor(relationship.SourceProjectId);
                PathManagerItemInfo rootTarget = itemLibrary.RootFor(relationship.TargetProjectId);
                // If either project has no root in the item library, nothing is relayed.
                if (rootSource == null || rootTarget == null)
                {
                    return;
                }
                PathManagerAssociationEventArgs e = new PathManagerAssociationEventArgs(rootSource, rootTarget, 0, 0);
                if (bAdded)
                {
                    OnProjectToProjectRelationshipAdded(e);
                }
                else
                {
                    OnProjectToProjectRelationshipRemoved(e);
                }
                return;
            }
            PathManagerItemInfo itemSource = itemLibrary.ItemInfoFromGuid(anchorRelationship.SourceAnchor.EntityId);
            PathManagerItemInfo itemTarget = itemLibrary.ItemInfoFromGuid(anchorRelationship.TargetAnchor.EntityId);
            // If either item cannot be resolved by the item library, nothing is relayed.
            if (itemSource == null || itemTarget == null)
            {
                return;
            }
            if (bAdded)
            {
                OnItemsLinked(new PathManagerAssociationEventArgs(itemSource, itemTarget,
                    anchorRelationship.SourceAnchor.AnchorIndex, anchorRelationship.TargetAnchor.AnchorIndex));
            }
            else
            {
                // The anchor indexes come from the relationship itself, as in DoUnlink.
                OnItemsUnlinked(new PathManagerAssociationRemoveEventArgs(itemSource, itemTarget,
                    anchorRelationship.SourceAnchor.AnchorIndex, anchorRelationship.TargetAnchor.AnchorIndex, 1));
            }
        }

        #endregion

        #region Events

        public event EventHandler<PathManagerAssociationEventArgs> ItemsLinked;
        public event EventHandler<PathManagerAssociationRemoveEventArgs> ItemsUnlinked;
        public event EventHandler<PathManagerAssociationEventArgs> ProjectToProjectRelationshipAdded;
        public event EventHandler<PathManagerAssociationEventArgs> ProjectToProjectRelationshipRemoved;
        public event EventHandler<PathManagerProjectEventArgs> ProjectAdded;
        public event EventHandler<PathManagerProjectEventArgs> ProjectRemoving;
        public event EventHandler<PathManagerProjectEventArgs> ProjectChanged;
        public event EventHandler<PathManagerProjectEventArgs> PortfolioSchemaChanged;

        protected void OnItemsLinked(PathManagerAssociationEventArgs e)
        {
            // Each raiser calls its event only when at least one handler is attached.
            if (ItemsLinked != null) ItemsLinked(this, e);
        }

        protected void OnItemsUnlinked(PathManagerAssociationRemoveEventArgs e)
        {
            if (ItemsUnlinked != null) ItemsUnlinked(this, e);
        }

        protected void OnProjectToProjectRelationshipAdded(PathManagerAssociationEventArgs e)
        {
            if (ProjectToProjectRelationshipAdded != null) ProjectToProjectRelationshipAdded(this, e);
        }

        protected void OnProjectToProjectRelationshipRemoved(PathManagerAssociationEventArgs e)
        {
            if (ProjectToProjectRelationshipRemoved != null) ProjectToProjectRelationshipRemoved(this, e);
        }

        protected void OnProjectAdded(PathManagerProjectEventArgs e)
        {
            if (ProjectAdded != null) ProjectAdded(this, e);
        }

        protected void OnProjectRemoving(PathManagerProjectEventArgs e)
        {
            if (ProjectRemoving != null) ProjectRemoving(this, e);
        }

        protected void OnProjectChanged(PathManagerProjectEventArgs e)
        {
            if (ProjectChanged != null) ProjectChanged(this, e);
        }

        protected void OnPortfolioSchemaChanged(PathManagerProjectEventArgs e)
        {
            if (PortfolioSchemaChanged != null) PortfolioSchemaChanged(this, e);
        }

        #endregion

        /// <summary>
        /// Stops relaying the portfolio controller's events.
        /// </summary>
        public void Dispose()
        {
            // Detaches exactly the eight handlers attached in the constructor and changes nothing
            // else.
            portfolioController.AddProject -= portfolioController_AddProject;
            portfolioController.RemoveProject -= portfolioController_RemoveProject;
            portfolioController.ChangeProjectProperties -= portfolioController_ChangeProjectProperties;
            portfolioController.ProjectSchemaChange -= portfolioController_ProjectSchemaChange;
            portfolioController.PortfolioSchemaChange -= portfolioController_PortfolioSchemaChange;
            portfolioController.PortfolioAndProjectsInternalChanges -= portfolioController_PortfolioAndProjectsInternalChanges;
            portfolioController.AddEnterpriseRelationship -= portfolioController_AddEnterpriseRelationship;
            portfolioController.RemoveEnterpriseRelationship -= portfolioController_RemoveEnterpriseRelationship;
        }
    }
}
