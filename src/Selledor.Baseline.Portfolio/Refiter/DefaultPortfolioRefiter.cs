/*
 * Propagates a schedule change through a portfolio of linked projects inside one provider
 * transaction. The starting project is refitted, and its outgoing relationships whose stored
 * source date no longer matches the refitted dates mark their target projects. Projects are then
 * walked in the controller's order from the starting project onward; only marked ones are
 * refitted, and each of them marks its own affected targets in turn. Any exception rolls the
 * transaction back and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.Portfolio.Refiter
{
    public class DefaultPortfolioRefiter : IPortfolioRefiter
    {
        private IPortfolioProjectsProvider projectProvider;
        /// <summary>
        /// A single refiter is shared by every project this instance refits, and it is configured
        /// once in the constructor.
        /// </summary>
        private DefaultRefiter projectRefiter;

        public IPortfolioProjectsProvider ProjectProvider
        {
            get { return this.projectProvider; }
            set { this.projectProvider = value; }
        }

        public DefaultPortfolioRefiter()
        {
            this.projectRefiter = new DefaultRefiter();
            this.projectRefiter.Minimize = true;
            this.projectRefiter.MinimizeLevelZeroEntities = false;
            this.projectRefiter.LagSettings = DefaultRefiter.LagSettingsEnum.AllLag;
        }

        /// <summary>
        /// Only the target project id is used: that project is marked and the walk starts from it,
        /// and the source project is not refitted.
        /// </summary>
        public void Refit(PortfolioRelationship distinguishedRelationship)
        {
            PerformRefitting(distinguishedRelationship.TargetProjectId);
        }

        public void Refit(Selledor.Baseline.ProjectModel.ProjectSchema distinguishedProject)
        {
            PerformRefitting(distinguishedProject);
        }

        /// <summary>
        /// The given schema is refitted first, outside the walk, and it is not put in
        /// markedProjects. The walk therefore starts at its position but skips it.
        /// </summary>
        private void PerformRefitting(Selledor.Baseline.ProjectModel.ProjectSchema modifiedProyect)
        {
            projectProvider.BeginTransaction();
            try
            {
                var controller = this.projectProvider.GetProfolioSchemaControllerForRefitting();
                Guid[] sortedIds = this.GetPortfolioTopologicalOrder(controller);
                ISet<Guid> markedProjects = new HashSet<Guid>();
                Guid firstProjectId = modifiedProyect.Project.Id;
                RefitProject(modifiedProyect);

                var modifiedRelationships = GetAffectedPortfolioRelationships(modifiedProyect, controller);
                // The controller is first read without a lock. A locked controller is fetched only
                // when some relationship has changed, and the affected set is then recomputed
                // against it, so the marks come from the locked state.
                if (modifiedRelationships.Count > 0)
                {
                    controller = this.projectProvider.GetAndLockProfolioSchemaControllerForRefitting();
                    modifiedRelationships = GetAffectedPortfolioRelationships(modifiedProyect, controller);
                    controller.UpdateProjectLinkData(modifiedProyect);
                    foreach (PortfolioRelationship rel in modifiedRelationships)
                    {
                        markedProjects.Add(rel.TargetProjectId);
                    }
                }
                else
                {
                    controller.UpdateProjectLinkData(modifiedProyect);
                }
                RefitPortfolioProjects(firstProjectId, controller, sortedIds, markedProjects);
            }
            catch (Exception)
            {
                projectProvider.Rollback();
                throw;
            }
            projectProvider.Commit();
        }

        private void PerformRefitting(Guid firstProjectId)
        {
            projectProvider.BeginTransaction();
            try
            {
                var controller = this.projectProvider.GetAndLockProfolioSchemaControllerForRefitting();
                Guid[] sortedIds = this.GetPortfolioTopologicalOrder(controller);
                ISet<Guid> markedProjects = new HashSet<Guid>();
                // Here the starting project is marked, so the walk refits it as its first step.
                markedProjects.Add(firstProjectId);
                RefitPortfolioProjects(firstProjectId, controller, sortedIds, markedProjects);
            }
            catch (Exception)
            {
                projectProvider.Rollback();
                throw;
            }
            projectProvider.Commit();
        }

        /// <summary>
        /// The walk begins at the starting project's position, and projects before it are never
        /// visited. Example: with order [A, B, C] and start A, A's changed link to C marks C; A is
        /// refitted, B is skipped as unmarked, and C is refitted. A target placed before its source
        /// in the order is not revisited.
        /// </summary>
        private void RefitPortfolioProjects(Guid firstProjectId, IPortfolioSchemaController portfolioController, Guid[] prjTologicalOrder, ISet<Guid> markedProjects)
        {
            int firstProjectIndex = Array.IndexOf(prjTologicalOrder, firstProjectId);
            for (int i = firstProjectIndex; i < prjTologicalOrder.Length; i++)
            {
                Guid currentPrjId = prjTologicalOrder[i];
                if (markedProjects.Contains(currentPrjId))
                {
                    var targetProj = projectProvider.GetProjectForRefitting(currentPrjId);
                    this.RefitProject(targetProj);
                    // Affected relationships are found from the stored dates before
                    // UpdateProjectLinkData is called for this project.
                    var changed = GetAffectedPortfolioRelationships(targetProj, portfolioController);
                    portfolioController.UpdateProjectLinkData(targetProj);
                    foreach (PortfolioRelationship rel in changed)
                    {
                        markedProjects.Add(rel.TargetProjectId);
                    }
                }
            }
        }

        private void RefitProject(Selledor.Baseline.ProjectModel.ProjectSchema prj)
        {
            projectRefiter.RefitBbs(prj);
            projectRefiter.RefitWbs(prj);
        }

        /// <summary>
        /// Keeps only the outgoing relationships whose stored SourcePlannedDate differs by day from
        /// what the refitted project now yields. An empty result means no downstream project gets
        /// marked.
        /// </summary>
        private List<PortfolioRelationship> GetAffectedPortfolioRelationships(ProjectSchema prj, IPortfolioSchemaController controller)
        {
            var allRels = controller.GetProjectOutgoingRelationships(prj.Project.Id);

            List<PortfolioRelationship> rels = new List<PortfolioRelationship>();
            foreach (PortfolioRelationship rel in allRels)
            {
                if (rel is AnchorToAnchorRelationship)
                {
                    if (IsAnchorRelationshipAffected(prj, (rel as AnchorToAnchorRelationship)))
                    {
                        rels.Add(rel);
                    }
                }
                else //simple project relationship
                {
                    if (IsProjectRelationshipAffected(prj, rel))
                    {
                        rels.Add(rel);
                    }
                }
            }
            return rels;
        }

        private bool IsProjectRelationshipAffected(ProjectSchema prj, PortfolioRelationship rel)
        {
            DateTime oldDate = rel.SourcePlannedDate;
            // The expected date is built as a time point from the WBS planned finish on the
            // project's calendar, advanced by 1 in Starting mode. In the comparison, only the
            // stored date is truncated to its day.
            DateTime wbsSourcePlannedDate = prj.Project.Start.NewTimePoint(prj.Project.WbsPlannedFinish.Date).GetRealDateAdding(1, TimePoint.Mode.Starting);
            
            return oldDate.Date != wbsSourcePlannedDate; //relationship date is only a date, not a datetime
        }

        private bool IsAnchorRelationshipAffected(ProjectSchema prj, AnchorToAnchorRelationship rel)
        {
            var sourceAnchorElement = prj.Project.FindAnchor(rel.SourceAnchor.EntityId, rel.SourceAnchor.AnchorIndex);

            DateTime sourceDate;
            // The container's anchor type decides how the element is read: a milestone gives its
            // estimated date, and anything else is read as a step marker's timestamp.
            if (sourceAnchorElement.Container.AnchorType == Selledor.Baseline.ProjectModel.AnchorType.Milestone)
            {
                sourceDate = (sourceAnchorElement as Milestone).EstimatedDate.GetRealDate();
            }
            else
            {
                sourceDate = (sourceAnchorElement as StepMarker).GetTimeStamp().GetRealDate();
            }

            return (rel.SourcePlannedDate.Date != sourceDate.Date);
        }


        /// <summary>
        /// Flattens the controller's project links to their ids and keeps the controller's order.
        /// </summary>
        private Guid[] GetPortfolioTopologicalOrder(IPortfolioSchemaController controller)
        {
            var prjs = controller.GetPortfolioProjectsInTopologicalOrder();
            List<Guid> ids = new List<Guid>();
            foreach (ProjectLink pl in prjs)
            {
                ids.Add(pl.Id);
            }
            return ids.ToArray();
        }
    }
}
