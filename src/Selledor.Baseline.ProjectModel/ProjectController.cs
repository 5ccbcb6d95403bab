/*
 * Edits a Project in place: its tasks and benefits in their summary trees, its summaries,
 * milestones, relationships and branchings. Alongside it the controller keeps a directed graph of
 * tasks and milestones whose edges mirror the relationships. The graph is built from the project
 * at construction and on Refresh. Each relationship method changes the project's lists and the
 * graph's edges together, so cycle and duplicate checks can be answered from the graph. Changes
 * are gated by tracking restrictions and mute flags, which throw
 * ContainerCannotBeModifiedException. Removing a task or building a branching first collapses
 * existing branchings into simple relationships, and moving the project start shifts static time
 * points by whole days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Utils.Graph;
using Selledor.Baseline.ProjectModel.Tracking;
using Selledor.Utils.Time;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Its state is the project, the graph and three restriction objects; callers that edit the
    /// Project directly must call Refresh so the graph matches it again.
    /// </summary>
    public class ProjectController
    {
        /// <summary>
        /// This allows a change unless tracking reports Finished. A container with no tracking data
        /// can always be changed.
        /// </summary>
        private DelegateProjectControllerTrackingRestriction noFinishedRestriction =
            new DelegateProjectControllerTrackingRestriction(
                p => (p == null || p.Status != TaskStates.Finished)
                );

        /// <summary>
        /// This allows a change only when the work has never begun. Any of InProgress,
        /// UnattendedInPogress or Finished blocks it, and null tracking allows it.
        /// </summary>
        private DelegateProjectControllerTrackingRestriction noStartedRestriction =
            new DelegateProjectControllerTrackingRestriction(
                p => (p == null || (p.Status != TaskStates.InProgress &&
                                    p.Status != TaskStates.UnattendedInPogress &&
                                    p.Status != TaskStates.Finished)
                                    )
                );

        /// <summary>
        /// Built in the constructor from noStartedRestriction and a step-index lambda, because a
        /// field initializer cannot refer to the instance field noStartedRestriction. It is used
        /// where a change touches one step anchor of a container rather than the whole container.
        /// </summary>
        private ShortCircuitedOrProjectControllerTrackingRestriction stepNoStartedRestriction;

        /// <summary>
        /// The project that is edited in place; every method reads and writes its lists directly.
        /// </summary>
        private Project project;
        /// <summary>
        /// Nodes are the WBS tasks and the milestones, with one edge per association from a
        /// relationship's source container to its target container. Benefits get no node here.
        /// </summary>
        private Graph<IAnchorContainer> projectGraph;

        public ProjectController(Project project)
            : base()
        {
            this.project = project;
            // The graph must exist before any relationship method runs, since the cycle and
            // relationship checks query it.
            this.projectGraph = CreateProjectGraph();
            this.stepNoStartedRestriction =
                new ShortCircuitedOrProjectControllerTrackingRestriction(
                    this.noStartedRestriction,
                    new DelegateProjectControllerTrackingRestriction((p, iStepToBeAffected) =>
                        {
                            // TestAnchorRestriction passes the anchor's Order as the step index.
                            // With CurrentStep 2, an anchor of order 2 or 3 passes this check and
                            // one of order 1 fails.
                            return (iStepToBeAffected >= p.CurrentStep);
                        }));
        }

        public void Refresh()
        {
            // Rebuilds the graph from the project's current lists. This is needed after the
            // Project is changed outside this controller, or graph queries answer for the old
            // structure.
            this.projectGraph = this.CreateProjectGraph();
        }

        public Project Project
        {
            get
            {
                return this.project;
            }
        }

        internal Graph<IAnchorContainer> ProjectGraph
        {
            get
            {
                return this.projectGraph;
            }
        }

        public List<List<IAnchorContainer>> ProjectAsLevels
        {
            get
            {
                // Computed from the graph on every read, so it reflects the edges as of the last
                // change or Refresh and repeats the work on each access.
                return GraphTools.CreateLevelOrder<IAnchorContainer>(this.ProjectGraph);
            }
        }

        #region Task handling methods

        public Task CreateTask()
        {
            // Appends at the end of the WBS root, since the index equals the current child count.
            return this.CreateTask(this.Project.WbsSummaryRoot.Children.Count);
        }

        public Task CreateTask(int index)
        {
            return this.CreateTask(this.Project.WbsSummaryRoot, index);
        }

        public Task CreateTask(Summary aSummary)
        {
            return this.CreateTask(aSummary, aSummary.Children.Count);
        }

        /// <summary>
        /// The new task gets its parent and project before insertion and joins the graph with no
        /// edges; relationships are added separately through CreateRelationship.
        /// </summary>
        public Task CreateTask(Summary aSummary, int index)
        {
            Task task = new Task();
            task.ParentSummary = aSummary;
            task.Project = project;

            aSummary.Children.Insert(index, task);

            this.projectGraph.AddNode(task);

            return task;
        }

        public void RemoveTask(Task aTask)
        {
            this.RemoveTask(aTask, true);
        }

        public void RemoveTask(Task aTask, bool checkConsistency)
        {
            // Graph membership stands for project membership here, so a task that is not a graph
            // node is rejected even if it sits in a summary.
            if (!this.projectGraph.Contains(aTask))
            {
                throw new EntityNotInProjectException("Task does not belong to the project.");
            }

            Summary aSummary = aTask.ParentSummary;

            // By default a summary is not left with no children; pass checkConsistency false to
            // allow it, for example when the summary itself is about to go.
            if (checkConsistency && aSummary.Children.Count == 1)
            {
                throw new CannotRemoveTaskException("Cannot remove task. Remove the summary.");
            }

            this.SafelyRemoveTask(aTask);
        }

        public void TestCanChangeTaskDuration(Task task)
        {
            // The change is blocked when tracking is Finished or the task is muted; any other
            // status, or no tracking, allows it.
            if (!this.CanModifyAnchorContainer(task, this.noFinishedRestriction)
                || task.Muted)
            {
                throw new ContainerCannotBeModifiedException(task, task.Muted);
            }
        }
        
        public void ChangeTaskDuration(Task task, long iDuration)
        {
            this.TestCanChangeTaskDuration(task);

            task.PlannedDuration = iDuration;
        }
        
        public void ChangeTaskDurationWithRisk(Task task, long iDuration, long iBest, long iProbable, long iWorst, bool bMuted)
        {
            this.TestCanChangeTaskDuration(task);
            
            task.PlannedDuration = iDuration;

            // When muted, only the flag is set: the existing DurationRisk object is kept as it was
            // and the three estimates are ignored.
            if (!bMuted)
            {
                task.DurationRiskMuted = false;
                task.DurationRisk = new Risk(iBest, iProbable, iWorst);
            }
            else
            {
                task.DurationRiskMuted = true;
            }
        }

        public void MuteTask(Task task, bool bMute)
        {
            // Uses the public overload, which blocks only Finished tasks; the same check applies
            // to muting and to unmuting.
            if (!this.CanModifyAnchorContainer(task))
            {
                throw new ContainerCannotBeModifiedException(task, task.Muted);
            }
            
            for (int i = 0; i < task.StepMarkers.Count; i++)
            {
                // Only inner step markers are checked. With four markers, indices 1 and 2 must
                // have no relationship to or from them, while the first and last may stay linked.
                if (i > 0 && i < task.StepMarkers.Count - 1)
                {
                    bool anchorHasRelationship =
                        this.project.RelationshipAnchorsTo(task.StepMarkers[i]).Count > 0 ||
                        this.project.RelationshipAnchorsFrom(task.StepMarkers[i]).Count > 0;

                    if (anchorHasRelationship)
                    {
                        throw new TaskCantBeMuted(task);
                    }
                }
            }

            // The flag is set only after every inner marker has passed, so a failed check leaves
            // the task unchanged.
            task.Muted = bMute;
        }

        /// <summary>
        /// Order matters here. Branchings from the task's anchors and branchings pointing into the
        /// task are first collapsed into simple relationships, so GetTaskSimpleRelationships then
        /// finds every relationship touching the task. Each one is removed from the project
        /// together with its graph edge before the node itself goes, so no edge is left pointing to
        /// a removed node. Collapsing runs with tracking checks on, so a branching with a Selected
        /// branch makes the removal throw.
        /// </summary>
        protected void SafelyRemoveTask(Task aTask)
        {
            Summary aSummary = aTask.ParentSummary;

            this.RemoveBranching(aTask);
            this.RemoveBranchingsOfTargetTask(aTask);

            // The list is gathered in full before the loop removes from project.Relationships, so
            // that collection is not changed while it is being enumerated.
            List<SimpleRelationship> simpleRelationships = this.GetTaskSimpleRelationships(aTask);

            foreach (SimpleRelationship aSimpleRelationship in simpleRelationships)
            {
                this.Project.Relationships.Remove(aSimpleRelationship);
                this.projectGraph.RemoveEdgeBetween(aSimpleRelationship.From.Container, aSimpleRelationship.ToAnchor.Container);
            }

            // The parent link is cleared before the task leaves the children list and the graph.
            aTask.ParentSummary = null;

            aSummary.Children.Remove(aTask);
            this.projectGraph.RemoveNode(aTask);
        }

        private void RemoveBranchingsOfTargetTask(Task aTask)
        {
            // Both branching lists are snapshotted because RemoveBranching removes entries from
            // them while the loops run over the copies.
            List<Relationship> condRelationships = new List<Relationship>();

            foreach (Relationship r in this.Project.ConditionalRelationships)
            {
                condRelationships.Add(r);
            }

            this.RemoveBranchingsOfTargetTask(aTask, condRelationships);

            List<Relationship> probRelationships = new List<Relationship>();
            foreach (Relationship r in this.Project.ProbabilisticRelationships)
            {
                probRelationships.Add(r);
            }

            this.RemoveBranchingsOfTargetTask(aTask, probRelationships);
        }

        /// <summary>
        /// For every branching with an association pointing at the task, all branchings leaving
        /// that branching's source anchor are collapsed. A source with two associations into the
        /// task is collapsed twice, and the second call finds nothing left.
        /// </summary>
        private void RemoveBranchingsOfTargetTask<T>(Task aTask, ICollection<T> relationships) where T : Relationship
        {
            foreach (T anyRelationship in relationships)
            {
                Relationship r = anyRelationship as Relationship;

                foreach (Association association in r.To)
                {
                    if (association.Anchor.Container == aTask)
                    {
                        this.RemoveBranching(r.From);
                    }
                }
            }
        }

        /// <summary>
        /// Each relationship is taken at most once: either because the task is its source, or
        /// because the first matching target ends the inner loop with break.
        /// </summary>
        private List<SimpleRelationship> GetTaskSimpleRelationships(Task aTask)
        {
            List<SimpleRelationship> taskSimpleRelationships = new List<SimpleRelationship>();

            foreach (SimpleRelationship r in this.project.Relationships)
            {
                if (r.From.Container == aTask)
                {
                    taskSimpleRelationships.Add(r);
                }
                else
                {
                    foreach (Association association in r.To)
                    {
                        if (association.Anchor.Container == aTask)
                        {
                            taskSimpleRelationships.Add(r);
                            break;
                        }
                    }
                }
            }

            return taskSimpleRelationships;
        }

        #endregion

        #region Benefit handling methods

        public Benefit CreateBenefit()
        {
            // Appends at the end of the BBS root.
            return this.CreateBenefit(this.Project.BbsSummaryRoot.Children.Count);
        }

        public Benefit CreateBenefit(int index)
        {
            return this.CreateBenefit(this.Project.BbsSummaryRoot, index);
        }

        public Benefit CreateBenefit(Summary aSummary)
        {
            return this.CreateBenefit(aSummary, aSummary.Children.Count);
        }

        /// <summary>
        /// Benefits are kept only in the summary tree; unlike tasks they get no graph node.
        /// </summary>
        public Benefit CreateBenefit(Summary aSummary, int index)
        {
            Benefit benefit = new Benefit();
            benefit.ParentSummary = aSummary;
            benefit.Project = project;

            aSummary.Children.Insert(index, benefit);

            return benefit;
        }

        public void RemoveBenefit(Benefit aBenefit)
        {
            this.RemoveBenefit(aBenefit, true);
        }

        public void RemoveBenefit(Benefit aBenefit, bool checkConsistency)
        {
            Summary aSummary = aBenefit.ParentSummary;

            // Same rule as for tasks, and it is reported with CannotRemoveTaskException.
            if (checkConsistency && aSummary.Children.Count == 1)
            {
                throw new CannotRemoveTaskException("Cannot remove the benefit. Remove the summary.");
            }

            aSummary.Children.Remove(aBenefit);
        }

        #endregion

        #region Summary handling methods

        /// <summary>
        /// Wraps the child at anIndex in a new summary placed at the same position. Children [A, B,
        /// C] with index 1 become [A, S, C], and S holds [B]. The parent links of both the new
        /// summary and the moved entity are updated.
        /// </summary>
        public Summary CreateSummary(Summary aSummary, int anIndex)
        {
            Summary newSummary = new Summary();
            ProjectEntity anEntity = aSummary.Children[anIndex];

            newSummary.Children.Add(anEntity);

            aSummary.Children[anIndex] = newSummary;
            newSummary.ParentSummary = aSummary;

            anEntity.ParentSummary = newSummary;

            return newSummary;
        }

        public Summary CreateSummaryAbove(ProjectEntity anEntity)
        {
            return this.CreateSummary(anEntity.ParentSummary,
                anEntity.ParentSummary.Children.IndexOf(anEntity));

        }

        /// <summary>
        /// Removes one summary level and splices its children into its place. A parent with [A, S,
        /// C], where S holds [x, y], becomes [A, x, y, C], and each child's parent becomes the
        /// former grandparent.
        /// </summary>
        public void RemoveSummary(Summary aSummary)
        {
            // The WBS and BBS roots cannot be removed.
            if (this.project.WbsSummaryRoot == aSummary ||
                this.project.BbsSummaryRoot == aSummary)
            {
                throw new ArgumentException("Cannot remove project roots.");
            }

            Summary parentSummary = aSummary.ParentSummary;

            // The index is captured before the removal, so inserting at it puts the first child
            // exactly where the summary was. The increment keeps the children in their original
            // order.
            int anIndex = parentSummary.Children.IndexOf(aSummary);
            parentSummary.Children.Remove(aSummary);

            foreach (ProjectEntity anEntity in aSummary.Children)
            {
                anEntity.ParentSummary = parentSummary;
                parentSummary.Children.Insert(anIndex, anEntity);
                anIndex++;
            }
        }

        /// <summary>
        /// With removeSubtree false this is the splicing removal above; otherwise the whole subtree
        /// is detached and its tasks are removed from the project.
        /// </summary>
        public void RemoveSummary(Summary aSummary, bool removeSubtree)
        {
            if (!removeSubtree)
            {
                this.RemoveSummary(aSummary);
                return;
            }

            if (this.project.WbsSummaryRoot == aSummary ||
                this.project.BbsSummaryRoot == aSummary)
            {
                throw new ArgumentException("Cannot remove project roots.");
            }

            Summary parentSummary = aSummary.ParentSummary;

            // The stack lets every children list be read completely before SafelyRemoveTask
            // removes tasks from their parents, so no children collection is modified while it is
            // being enumerated.
            Stack<ProjectEntity> auxStack = new Stack<ProjectEntity>();

            // The subtree is detached first, so it is no longer reachable from the roots while its
            // tasks are removed.
            aSummary.ParentSummary = null;
            parentSummary.Children.Remove(aSummary);

            foreach (ProjectEntity anEntity in aSummary.Children)
            {
                auxStack.Push(anEntity);
            }
            while (auxStack.Count != 0)
            {
                ProjectEntity anEntity = auxStack.Pop();
                // Tasks go through SafelyRemoveTask, which drops their relationships and graph
                // nodes. Summaries only feed their children to the stack, and any other entity
                // stays in the detached subtree with no further step.
                if (anEntity is Task)
                    SafelyRemoveTask((Task)anEntity);
                else if (anEntity is Summary)
                {
                    foreach (ProjectEntity child in anEntity.Children)
                    {
                        auxStack.Push(child);
                    }
                }
            }
        }

        #endregion

        #region Milestone handling methods

        /// <summary>
        /// Relationships that use the milestone as source or target are removed first, with their
        /// edges; then the milestone leaves the list and the graph.
        /// </summary>
        public void DeleteMilestone(Milestone milestone)
        {
            if (!this.Project.Milestones.Contains(milestone))
            {
                throw new EntityNotInProjectException("The milestone isn't in the project");
            }
            this.RemoveRelationships(milestone);
            this.Project.Milestones.Remove(milestone);
            this.projectGraph.RemoveNode(milestone);
        }

        public Milestone CreateMilestone(string strName, TimePoint timePointEstimatedDate, ProjectEntity parent)
        {
            Milestone result = new Milestone();
            // A date earlier than the project start is rejected; both sides are compared as real
            // dates.
            if (Project.Start.GetRealDate() > timePointEstimatedDate.GetRealDate())
            {
                throw new DateOutOfProjectRange("Milestone date must be in project duration range");
            }
            if (!Project.Includes(parent))
            {
                throw new ParentEntityNotInProjectException("The parent must be in the project");
            }

            // A fresh id is created for each milestone, which enters the graph with no edges.
            result.Id = Guid.NewGuid();
            result.Name = strName;
            result.EstimatedDate = timePointEstimatedDate;
            result.Parent = parent;

            Project.Milestones.Add(result);
            this.projectGraph.AddNode(result);

            return result;
        }

        #endregion

        #region Branching handling methods

        /// <summary>
        /// Removes all the branching from all anchors in anchorContainer
        /// </summary>
        /// <param name="anchorContainer"></param>
        public void DeleteBranching(IAnchorContainer anchorContainer)
        {
            foreach (RelationshipAnchor anchor in anchorContainer.GetAnchors())
            {
                DeleteBranching(anchor);
            }
        }

        /// <summary>
        /// Drops any conditional and any probabilistic branching leaving this anchor, with one
        /// graph edge per association. It does not check tracking and does not replace the
        /// branchings with simple relationships; RemoveBranching is the variant that keeps the
        /// links as simple relationships.
        /// </summary>
        public void DeleteBranching(RelationshipAnchor anchor)
        {
            ConditionalRelationship conditionalRelationship = this.Project.ConditionalRelationshipFrom(anchor);

            if (conditionalRelationship != null)
            {
                this.Project.ConditionalRelationships.Remove(conditionalRelationship);
                foreach(Association a in conditionalRelationship.To)
                {
                    this.projectGraph.RemoveEdgeBetween(a.From.Container, a.Anchor.Container);
                }
            }

            ProbabilisticRelationship probabilisticRelationship = this.Project.ProbabilisticRelationshipFrom(anchor);

            if (probabilisticRelationship != null)
            {
                this.Project.ProbabilisticRelationships.Remove(probabilisticRelationship);
                foreach (Association a in probabilisticRelationship.To)
                {
                    this.projectGraph.RemoveEdgeBetween(a.From.Container, a.Anchor.Container);
                }
            }
        }

        #endregion

        #region Association handling methods

        public bool ChangeAssociationTarget(Association association, RelationshipAnchor target)
        {
            // Mute checks on the source and the new target come first, so a muted container fails
            // with the muted form of the exception before any tracking rule is tried.
            this.TestIsMuted(association.From);
            this.TestIsMuted(target);
            
            // The new target must pass the step restriction for its own anchor order, while the
            // current target's container must not be Finished.
            if (!this.TestAnchorRestriction(target, this.stepNoStartedRestriction) ||
                !this.CanModifyAnchorContainer(association.Anchor.Container, this.noFinishedRestriction))
            {
                throw new ContainerCannotBeModifiedException(
                    this.CanModifyAnchorContainer(target.Container, this.noFinishedRestriction) ?
                    association.Anchor.Container : target.Container);
            }

            // The association and its project graph edge change together.
            this.projectGraph.RemoveEdgeBetween(association.From.Container, association.Anchor.Container);
            association.Anchor = target;
            this.projectGraph.AddEdgeBetween(association.From.Container, target.Container);

            // Always true; every failure throws instead.
            return true;
        }

        #endregion

        #region Relationship handling methods

        /// <summary>
        /// Every container involved must be unmuted and pass both the step restriction on its
        /// anchor and the not-Finished rule on its container, before anything changes. That means
        /// the current source, each target and the new source.
        /// </summary>
        public Relationship ChangeRelationshipSource(Relationship relationship, RelationshipAnchor sourceAnchor)
        {
            this.TestIsMuted(relationship.From);
            foreach (Association a in relationship.To)
            {
                this.TestIsMuted(a.Anchor);
            }
            
            if (!this.TestAnchorRestriction(relationship.From, this.stepNoStartedRestriction) ||
                !this.CanModifyAnchorContainer(relationship.From.Container, this.noFinishedRestriction))
            {
                throw new ContainerCannotBeModifiedException(relationship.From.Container);
            }

            foreach (Association anAssociation in relationship.To)
            {
                if (!this.TestAnchorRestriction(anAssociation.Anchor, this.stepNoStartedRestriction) ||
                    !this.CanModifyAnchorContainer(anAssociation.Anchor.Container, this.noFinishedRestriction))
                {
                    throw new ContainerCannotBeModifiedException(anAssociation.Anchor.Container);
                }
            }

            this.TestIsMuted(sourceAnchor);

            if (!this.TestAnchorRestriction(sourceAnchor, this.stepNoStartedRestriction) ||
                !this.CanModifyAnchorContainer(sourceAnchor.Container, this.noFinishedRestriction))
            {
                throw new ContainerCannotBeModifiedException(sourceAnchor.Container);
            }

            // The old source's edges are removed before the cycle test, so edges about to vanish
            // cannot make a legal move look cyclic.
            foreach (Association a in relationship.To)
            {
                this.projectGraph.RemoveEdgeBetween(relationship.From.Container, a.Anchor.Container);
            }

            foreach (Association a in relationship.To)
            {
                // On a cycle the old edges are restored before throwing, leaving the graph and the
                // relationship as they were.
                if (this.RelationshipCreatesCycle(sourceAnchor, a.Anchor))
                {
                    foreach (Association b in relationship.To)
                    {
                        this.projectGraph.AddEdgeBetween(relationship.From.Container, b.Anchor.Container);
                    }
                    throw new RelationshipCreatesCycleException("Relationship creates a cycle.");
                }
            }

            // One new edge from the new source container to each target container.
            foreach (Association a in relationship.To)
            {
                this.projectGraph.AddEdgeBetween(sourceAnchor.Container, a.Anchor.Container);
            }

            // The source changes after its graph edges have been moved to it.
            relationship.From = sourceAnchor;
            relationship.Id = new Guid();

            return relationship;
        }

        public bool ChangeAssociationLag(Association association, long iLag)
        {
            // An unchanged lag returns at once, before the tracking check, so setting the same
            // value again never throws, even on a started container.
            if (association.Lag == iLag)
            {
                return true;
            }

            // Changing a lag needs the target container never to have started, a stricter rule
            // than not Finished.
            if (!this.CanModifyAnchorContainer(association.Anchor.Container, this.noStartedRestriction))
            {
                throw new ContainerCannotBeModifiedException(association.Anchor.Container);
            }

            // The lag is stored as an int; in an unchecked context a value beyond the int range
            // keeps only its low 32 bits.
            association.Lag = (int)iLag;
            
            return true;
        }

        public Relationship CreateRelationship(RelationshipAnchor source, RelationshipAnchor target)
        {
            return this.CreateRelationship(source, target, true);
        }

        /// <summary>
        /// Cycle and duplicate checks always run, and they run first. Passing
        /// bCheckTrackingRestrictions false skips only the mute checks and the target step
        /// restriction; RemoveBranching uses it when rebuilding links. The source anchor is never
        /// checked against tracking here.
        /// </summary>
        public Relationship CreateRelationship(RelationshipAnchor source, RelationshipAnchor target, bool bCheckTrackingRestrictions)
        {
            if (this.RelationshipCreatesCycle(source, target))
            {
                throw new RelationshipCreatesCycleException("Relationship creates a cycle.");
            }

            // A second relationship is refused if any edge already joins the two containers,
            // whatever anchors that edge uses.
            if (this.ContainersAreRelated(source, target))
            {
                throw new ContainersAlreadyRelatedException("A relationship already exists between the containers.");
            }

            if (bCheckTrackingRestrictions)
            {
                this.TestIsMuted(source);
                this.TestIsMuted(target);
            }

            if (bCheckTrackingRestrictions && !TestAnchorRestriction(target, this.stepNoStartedRestriction))
            {
                throw new ContainerCannotBeModifiedException(target.Container);
            }

            SimpleRelationship relationship = new SimpleRelationship();

            relationship.From = source;
            relationship.ToAnchor = target;

            this.project.Relationships.Add(relationship);
            // The relationship and its graph edge are added together, which is the pairing every
            // remove path relies on.
            this.projectGraph.AddEdgeBetween(source.Container, target.Container);

            return relationship;
        }

        /// <summary>
        /// The type tests are separate ifs, not else-if, so each applies on its own. Each branch
        /// removes the relationship from its own list and removes one edge per target.
        /// </summary>
        public void RemoveRelationship(Relationship aRelationship)
        {
            if (aRelationship is SimpleRelationship)
            {
                SimpleRelationship simpleRelationship = (SimpleRelationship)aRelationship;

                this.project.Relationships.Remove(simpleRelationship);
                this.projectGraph.RemoveEdgeBetween(simpleRelationship.From.Container, simpleRelationship.ToAnchor.Container);
            }
            if (aRelationship is ConditionalRelationship)
            {
                ConditionalRelationship conditionalRelationship = (ConditionalRelationship)aRelationship;

                this.project.ConditionalRelationships.Remove(conditionalRelationship);

                IAnchorContainer fromContainer = conditionalRelationship.From.Container;

                foreach (Association association in conditionalRelationship.To)
                {
                    this.projectGraph.RemoveEdgeBetween(fromContainer, association.Anchor.Container);
                }
            }
            if (aRelationship is ProbabilisticRelationship)
            {
                ProbabilisticRelationship probabilisticRelationship = (ProbabilisticRelationship)aRelationship;

                this.project.ProbabilisticRelationships.Remove(probabilisticRelationship);

                IAnchorContainer fromContainer = probabilisticRelationship.From.Container;

                foreach (Association association in probabilisticRelationship.To)
                {
                    this.projectGraph.RemoveEdgeBetween(fromContainer, association.Anchor.Container);
                }
            }
        }

        /// <summary>
        /// The list is built in full before removal starts, so removing from the project's lists
        /// does not disturb the loop.
        /// </summary>
        public void RemoveRelationships(RelationshipAnchor source)
        {
            List<Relationship> anchorRelationships = this.GetAnchorRelationships(source);

            foreach (Relationship aRelationship in anchorRelationships)
            {
                this.RemoveRelationship(aRelationship);
            }
        }

        public void RemoveAssociation(Association anAssociation)
        {
            // The association leaves its relationship and its edge leaves the graph.
            anAssociation.Relationship.RemoveAssociation(anAssociation);
            this.projectGraph.RemoveEdgeBetween(anAssociation.From.Container, anAssociation.Anchor.Container);
        }

        /// <summary>
        /// Turns several simple relationships from one source anchor into one probabilistic
        /// branching, pairing probabilities with relationships by position. Existing branchings on
        /// the source's container are collapsed first. The given simple relationships leave
        /// project.Relationships, but their graph edges stay and now stand for the branching's
        /// associations.
        /// </summary>
        public ProbabilisticRelationship AddProbabilisticBranching(IList<SimpleRelationship> relationships, IList<double> probabilities)
        {
            foreach (Relationship aRelationship in relationships)
            {
                // Every target container must never have started. This runs before the count
                // checks, so a locked target is reported even for a list that is too short.
                IAnchorContainer lockedContainer = this.CanModifyAnchorContainers(aRelationship.To, this.noStartedRestriction);

                if (lockedContainer != null)
                {
                    throw new ContainerCannotBeModifiedException(lockedContainer);
                }
            }

            if (relationships.Count <= 1)
            {
                throw new ArgumentException("A probabilistic branching must contain, at least, two relationships.");
            }

            if (relationships.Count != probabilities.Count)
            {
                throw new ArgumentException("A probabilistic branching must contain exactly one probability for every relationship");
            }

            // The sum is built in decimal to avoid float drift. Each conversion keeps 15
            // significant digits, so the sum is compared at 12 decimals: three thirds add up
            // to 0.999999999999999.
            decimal probabilitySum = 0;

            foreach (double probability in probabilities)
            {
                probabilitySum += (decimal)probability;
            }

            if (Math.Round(probabilitySum, 12) != 1)
            {
                throw new ArgumentException("The sum of the probabilities must be 1.");
            }

            RelationshipAnchor sourceAnchor = relationships[0].From;

            foreach (SimpleRelationship aRelationship in relationships)
            {
                // Each relationship is compared with != against the first one's source anchor; any
                // other source anchor is refused.
                if (aRelationship.From != sourceAnchor)
                {
                    throw new ArgumentException("Every relationship must have the same source anchor");
                }
            }

            // Collapses branchings on every anchor of the source container, not just the source
            // anchor, into simple relationships that remain in project.Relationships.
            this.RemoveBranching(sourceAnchor.Container);

            foreach (SimpleRelationship aRelationship in relationships)
            {
                this.project.Relationships.Remove(aRelationship);
            }

            ProbabilisticRelationship branching = new ProbabilisticRelationship();
            branching.From = sourceAnchor;
            branching.Id = Guid.NewGuid();

            int probabilityIndex = 0;
            List<Association> associations = new List<Association>();

            foreach (SimpleRelationship aRelationship in relationships)
            {
                // probabilityIndex walks the probabilities in step with the relationships, so the
                // i-th relationship's target gets the i-th probability.
                associations.Add(new ProbabilisticAssociation(branching, aRelationship.ToAnchor, probabilities[probabilityIndex++]));
            }

            branching.To = associations;
            this.project.ProbabilisticRelationships.Add(branching);

            return branching;
        }

        /// <summary>
        /// Turns n simple relationships from one source anchor into a conditional branching split
        /// by n-1 strictly increasing time points. In other respects it follows the probabilistic
        /// method, including leaving the graph edges in place.
        /// </summary>
        public ConditionalRelationship AddConditionalBranching(IList<SimpleRelationship> relationships, IList<TimePoint> conditions)
        {
            foreach (Relationship aRelationship in relationships)
            {
                IAnchorContainer lockedContainer = this.CanModifyAnchorContainers(aRelationship.To, this.noStartedRestriction);

                if (lockedContainer != null)
                {
                    throw new ContainerCannotBeModifiedException(lockedContainer);
                }
            }

            if (relationships.Count <= 1)
            {
                throw new ArgumentException("A conditional branching must contain, at least, two relationships.");
            }

            // For example, three relationships need exactly two conditions, c0 and c1.
            if (relationships.Count - 1 != conditions.Count)
            {
                throw new ArgumentException("A conditional branching must contain exactly one less condition than relationships.");
            }

            // Each condition must be strictly before the next; equal neighbours are rejected.
            for (int i = 0; i < conditions.Count - 1; i++)
            {
                if (conditions[i].CompareTo(conditions[i + 1]) >= 0)
                {
                    throw new ArgumentException("Time points have to be ordered.");
                }
            }

            RelationshipAnchor sourceAnchor = relationships[0].From;

            foreach (SimpleRelationship aRelationship in relationships)
            {
                if (aRelationship.From != sourceAnchor)
                {
                    throw new ArgumentException("Every relationship must have the same source anchor.");
                }
            }

            this.RemoveBranching(sourceAnchor.Container);

            foreach (SimpleRelationship aRelationship in relationships)
            {
                this.project.Relationships.Remove(aRelationship);
            }

            ConditionalRelationship branching = new ConditionalRelationship();
            branching.From = sourceAnchor;
            branching.Id = Guid.NewGuid();

            List<Association> associations = new List<Association>();

            // For three relationships the intervals run from TimePoint.MinValue to c0, from c0 to
            // c1, and from c1 to TimePoint.MaxValue. Each inner condition object is passed as the
            // upper limit of one association and the lower limit of the next.
            associations.Add(new ConditionalAssociation(branching, relationships[0].ToAnchor, TimePoint.MinValue, conditions[0]));

            // For two relationships this loop runs zero times, and only the first and last
            // associations are created.
            for (int i = 1; i < relationships.Count - 1; i++)
            {
                associations.Add(new ConditionalAssociation(branching, relationships[i].ToAnchor, conditions[i - 1], conditions[i]));
            }

            associations.Add(new ConditionalAssociation(branching, relationships[relationships.Count - 1].ToAnchor, conditions[conditions.Count - 1], TimePoint.MaxValue));

            branching.To = associations;
            this.project.ConditionalRelationships.Add(branching);

            return branching;
        }

        /// <summary>
        /// Collapses the branchings from every anchor of the container.
        /// </summary>
        public void RemoveBranching(IAnchorContainer anchorContainer)
        {
            foreach (RelationshipAnchor anchor in anchorContainer.GetAnchors())
            {
                this.RemoveBranching(anchor);
            }
        }

        public void RemoveBranching(RelationshipAnchor anchor)
        {
            this.RemoveBranching(anchor, false);
        }

        /// <summary>
        /// Replaces branchings leaving the anchor with simple relationships to the same targets, so
        /// the links survive without conditions or probabilities. Unless ignoreTracking is set, a
        /// branching with any Selected branch throws before anything changes.
        /// </summary>
        public void RemoveBranching(RelationshipAnchor anchor, bool ignoreTracking)
        {
            ConditionalRelationship conditionalRelationship = this.project.ConditionalRelationshipFrom(anchor);
            ProbabilisticRelationship probabilisticRelationship = this.project.ProbabilisticRelationshipFrom(anchor);

            if (!ignoreTracking)
            {
                // A branching whose branch tracking has already Selected cannot be collapsed
                // unless ignoreTracking is set.
                if (conditionalRelationship != null)
                {
                    foreach (Association association in conditionalRelationship.To)
                    {
                        if (association.TrackingBranchSatate == BranchState.Selected)
                        {
                            throw new RelationshipCannotBeModifiedException(conditionalRelationship.From.Container, association.Anchor.Container);
                        }
                    }
                }

                if (probabilisticRelationship != null)
                {
                    foreach (Association association in probabilisticRelationship.To)
                    {
                        if (association.TrackingBranchSatate == BranchState.Selected)
                        {
                            throw new RelationshipCannotBeModifiedException(probabilisticRelationship.From.Container, association.Anchor.Container);
                        }
                    }
                }
            }

            if (conditionalRelationship != null)
            {
                // DeleteBranching drops the branching and its edges. CreateRelationship then adds
                // one simple relationship and edge per association, skipping tracking checks but
                // still running the cycle and duplicate checks.
                this.DeleteBranching(conditionalRelationship.From);

                foreach (Association association in conditionalRelationship.To)
                {
                    this.CreateRelationship(association.From, association.Anchor, false);
                }
            }

            if (probabilisticRelationship != null)
            {
                // When both kinds exist, the earlier DeleteBranching on the same anchor has
                // already removed this one and this call finds nothing. The simple relationships
                // are still created from the object read at the start.
                this.DeleteBranching(probabilisticRelationship.From);

                foreach (Association association in probabilisticRelationship.To)
                {
                    this.CreateRelationship(association.From, association.Anchor, false);
                }
            }
        }

        /// <summary>
        /// Searches all three relationship lists; a relationship is included when the anchor is its
        /// source or one of its targets.
        /// </summary>
        private List<Relationship> GetAnchorRelationships(RelationshipAnchor anAnchor)
        {
            List<Relationship> anchorRelationships = new List<Relationship>();

            foreach (Relationship r in this.project.Relationships)
            {
                if (this.IsAnchorInRelationship(anAnchor, r))
                {
                    anchorRelationships.Add(r);
                }
            }

            foreach (Relationship r in this.project.ConditionalRelationships)
            {
                if (this.IsAnchorInRelationship(anAnchor, r))
                {
                    anchorRelationships.Add(r);
                }
            }

            foreach (Relationship r in this.project.ProbabilisticRelationships)
            {
                if (this.IsAnchorInRelationship(anAnchor, r))
                {
                    anchorRelationships.Add(r);
                }
            }

            return anchorRelationships;
        }

        /// <summary>
        /// Matches the source first, then each association's target anchor.
        /// </summary>
        private bool IsAnchorInRelationship(RelationshipAnchor anAnchor, Relationship aRelationship)
        {
            if (aRelationship.From == anAnchor)
            {
                return true;
            }

            foreach (Association association in aRelationship.To)
            {
                if (association.Anchor == anAnchor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The cycle test works on containers, not anchors, so any path between the two containers
        /// counts, whichever steps its edges connect.
        /// </summary>
        private bool RelationshipCreatesCycle(RelationshipAnchor source, RelationshipAnchor target)
        {
            return this.projectGraph.CreatesCycle(source.Container, target.Container);
        }

        public bool ContainersAreRelated(RelationshipAnchor source, RelationshipAnchor target)
        {
            return this.projectGraph.ContainsEdgeBetween(source.Container, target.Container);
        }

        public bool ContainersAreRelated(IAnchorContainer source, IAnchorContainer target)
        {
            return this.projectGraph.ContainsEdgeBetween(source, target);
        }

        #endregion

        #region Graph handling methods

        /// <summary>
        /// Nodes are added before edges, so every edge joins nodes already present. Tasks come from
        /// the WBS tree and milestones from the project list.
        /// </summary>
        private Graph<IAnchorContainer> CreateProjectGraph()
        {
            IList<Task> projectTasks = this.GetProjectTasks(this.project);
            Graph<IAnchorContainer> graph = new Graph<IAnchorContainer>();

            foreach (Task aTask in projectTasks)
            {
                graph.AddNode(aTask);
            }

            foreach (Milestone aMilestone in this.project.Milestones)
            {
                graph.AddNode(aMilestone);
            }

            this.AddRelationshipsToProjectGraph(graph, this.project.Relationships);
            this.AddRelationshipsToProjectGraph(graph, this.project.ConditionalRelationships);
            this.AddRelationshipsToProjectGraph(graph, this.project.ProbabilisticRelationships);

            return graph;
        }

        /// <summary>
        /// Depth-first walk with an explicit stack. The children of every entity are pushed, not
        /// just those of summaries, and the result follows stack order rather than tree order.
        /// </summary>
        private IList<Task> GetProjectTasks(Project project)
        {
            IList<Task> projectTasks = new List<Task>();
            Stack<ProjectEntity> auxStack = new Stack<ProjectEntity>();

            auxStack.Push(project.WbsSummaryRoot);

            while (auxStack.Count != 0)
            {
                ProjectEntity anEntity = auxStack.Pop();

                if (anEntity is Task)
                {
                    projectTasks.Add((Task)anEntity);
                }

                foreach (ProjectEntity child in anEntity.Children)
                {
                    auxStack.Push(child);
                }
            }

            return projectTasks;
        }

        /// <summary>
        /// Adds one edge per association, from the relationship's source container to the
        /// association's target container.
        /// </summary>
        private void AddRelationshipsToProjectGraph<T>(Graph<IAnchorContainer> graph, ICollection<T> relationships) where T : Relationship
        {
            foreach (T anyRelationship in relationships)
            {
                Relationship r = anyRelationship as Relationship;
                IAnchorContainer fromContainer = r.From.Container;

                foreach (Association association in r.To)
                {
                    graph.AddEdgeBetween(fromContainer, association.Anchor.Container);
                }
            }
        }

        #endregion

        #region Tracking restriction methods

        private bool TestAnchorRestriction(RelationshipAnchor anchor, ProjectControllerTrackingRestriction restriction)
        {
            // The anchor's Order is passed as the step index for step-aware restrictions such as
            // stepNoStartedRestriction.
            return restriction.CanModifyWithStatus(anchor.Container.Tracking, anchor.Order);
        }

        /// <summary>
        /// Same rule as noFinishedRestriction: no tracking, or any status but Finished, allows the
        /// change.
        /// </summary>
        public bool CanModifyAnchorContainer(IAnchorContainer anchorContainer)
        {
            if (anchorContainer.Tracking == null)
            {
                return true;
            }

            return anchorContainer.Tracking.Status != TaskStates.Finished;
        }

        private void TestIsMuted(RelationshipAnchor anchor)
        {
            this.TestIsMuted(anchor.Container);
        }

        private void TestIsMuted(IAnchorContainer container)
        {
            // Only a LeafEntity can be muted; any other container passes this check.
            if (container is LeafEntity && ((LeafEntity)container).Muted)
            {
                throw new ContainerCannotBeModifiedException(container, true);
            }
        }

        private bool CanModifyAnchorContainer(IAnchorContainer anchorContainer, ProjectControllerTrackingRestriction restriction)
        {
            return restriction.CanModifyWithStatus(anchorContainer.Tracking);
        }

        /// <summary>
        /// Returns the first target container the restriction blocks, or null when all pass, so
        /// callers can name it in the exception.
        /// </summary>
        private IAnchorContainer CanModifyAnchorContainers(IList<Association> associations, ProjectControllerTrackingRestriction restriction)
        {
            foreach (Association association in associations)
            {
                if (!this.CanModifyAnchorContainer(association.Anchor.Container, restriction))
                {
                    return association.Anchor.Container;
                }
            }

            return null;
        }

        private IAnchorContainer CanModifyAnchorContainers(Relationship relationship)
        {
            if (!this.CanModifyAnchorContainer(relationship.From.Container))
            {
                return relationship.From.Container;
            }

            foreach (Association association in relationship.To)
            {
                if (!this.CanModifyAnchorContainer(association.Anchor.Container))
                {
                    return association.Anchor.Container;
                }
            }

            return null;
        }

        #endregion

        #region Project date handling methods

        public void ModifyStartDate(DateTime newStartDate)
        {
            this.ModifyStartDate(newStartDate, ReferenceDateToModifyStart.PROJECT_START);
        }

        /// <summary>
        /// Shifts static dates in the project by a whole number of days and then sets the new
        /// start. Time points that are not StaticTimePoint are not moved here.
        /// </summary>
        public void ModifyStartDate(DateTime newStartDate, ReferenceDateToModifyStart refDate)
        {
            DateTime referenceDate;

            switch (refDate)
            {
                case ReferenceDateToModifyStart.PROJECT_START:
                    referenceDate = this.project.Start.GetRealDate();
                    break;
                case ReferenceDateToModifyStart.WBS_START:
                    // With WBS_START, newStartDate is the wanted start of the WBS root. If the
                    // caller wants the root 2 days later than it now starts, the offset is 2 days,
                    // the new project start is the old one plus 2, and days becomes 2.
                    TimeSpan wbsOffset = newStartDate - this.project.WbsSummaryRoot.Start.GetRealDate();
                    // The cast truncates toward zero, so an offset of 2.75 days becomes 2 and one
                    // of -1.5 days becomes -1.
                    int wbsOffsetDays = (int)wbsOffset.TotalDays;
                    referenceDate = this.project.Start.GetRealDate();
                    newStartDate = referenceDate.AddDays(wbsOffsetDays);
                    break;
                default:
                    throw new Exception("reference date option not recognized");
            }

            // Same truncation applies; for PROJECT_START, a new start 7 days after the old one
            // gives 7.
            int days = (int)(newStartDate - referenceDate).TotalDays;

            // Every summary is accepted, so navigation reaches every task, and later every
            // benefit.
            AcceptSummary acceptAll = new AcceptSummary(s => true);

            ProcessTask moveTask = new ProcessTask(t =>
                {
                    if (t.Start is StaticTimePoint)
                    {
                        // The return value is not used, so the shift relies on AddDays changing
                        // this time point itself.
                        t.Start.AddDays(days);
                    }
                    if (t.FixedStart && t.FixedStartDate is StaticTimePoint)
                    {
                        t.FixedStartDate.AddDays(days);
                    }
                });

            ProjectWbsNavigator.Navigate(this.project, acceptAll, moveTask);

            foreach (Milestone aMilestone in this.project.Milestones)
            {
                if (aMilestone.EstimatedDate is StaticTimePoint)
                {
                    aMilestone.EstimatedDate.AddDays(days);

                    // A milestone's fixed start is moved only when its estimated date is static
                    // too.
                    if (aMilestone.FixedStart && aMilestone.FixedStartDate is StaticTimePoint)
                    {
                        aMilestone.FixedStartDate.AddDays(days);
                    }
                }
            }

            ProcessBenefit moveBenefit = new ProcessBenefit(b =>
                {
                    if (b.Start is StaticTimePoint)
                    {
                        b.Start.AddDays(days);
                    }
                });

            ProjectBbsNavigator.Navigate(this.project, acceptAll, moveBenefit);

            // Adjacent conditional associations can share one TimePoint object, because
            // AddConditionalBranching passes each inner condition to two associations. The
            // reference list makes sure each limit is shifted only once.
            List<object> movedLimits = new List<object>();
            foreach (ConditionalRelationship aRelationship in this.project.ConditionalRelationships)
            {
                foreach (ConditionalAssociation association in aRelationship.To)
                {
                    if (association.LimitInferior is StaticTimePoint &&
                        !movedLimits.Any(p => object.ReferenceEquals(p, association.LimitInferior)))
                    {
                        association.LimitInferior.AddDays(days);
                        movedLimits.Add(association.LimitInferior);
                    }
                    if (association.LimitSuperior is StaticTimePoint &&
                        !movedLimits.Any(p => object.ReferenceEquals(p, association.LimitSuperior)))
                    {
                        association.LimitSuperior.AddDays(days);
                        movedLimits.Add(association.LimitSuperior);
                    }
                }
            }

            // The project start is set after all the shifts, then the project start and finish are
            // recomputed.
            this.project.Start.SetDate(newStartDate);
            this.project.UpdateProjectStart();
            this.project.UpdateProjectFinish();
        }

        #endregion

        public void ChangeMuteStatus(Task task)
        {
            // Toggles through MuteTask, so the same tracking and step-marker checks apply.
            this.MuteTask(task, !task.Muted);
        }

        #region Resource handling methods

        /// <summary>
        /// Walks from the task up through its parent summaries, collecting each resource once in
        /// first-seen order. A resource assigned to any ancestor summary therefore counts for the
        /// task.
        /// </summary>
        public IList<Resource> ResourcesForTask(Task task)
        {
            List<Resource> resources = new List<Resource>();

            for (ProjectEntity anEntity = task; anEntity != null; anEntity = anEntity.ParentSummary)
            {
                foreach (ResourceAssociation association in anEntity.Resources)
                {
                    if (!resources.Contains(association.Resource))
                    {
                        resources.Add(association.Resource);
                    }
                }
            }

            return resources;
        }

        public IList<Task> TaskWhereResourceIsAllocated(Resource selectedResource)
        {
            List<Task> tasks = new List<Task>();

            foreach (Task aTask in this.GetProjectTasks(this.Project))
            {
                // Inherited resources count, so a resource on a summary matches every task beneath
                // it; the resource list is rebuilt for each task.
                if (this.ResourcesForTask(aTask).Contains(selectedResource))
                {
                    tasks.Add(aTask);
                }
            }

            return tasks;
        }

        #endregion

        /// <summary>
        /// Chooses what ModifyStartDate's date argument refers to: the project start itself, or the
        /// WBS root's start.
        /// </summary>
        public enum ReferenceDateToModifyStart
        {
            PROJECT_START = 0,
            WBS_START = 1
        }
    }
}
