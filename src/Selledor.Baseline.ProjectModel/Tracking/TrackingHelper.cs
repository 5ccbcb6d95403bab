/*
 * Works out tracking outcomes on a project: whether a milestone counts as reached, and which
 * relationships around a task are obsolete. AnalizeMilestoneStatus walks the anchors leading into
 * a milestone and recurses into unfinished milestone predecessors. It then requires every
 * probabilistic and conditional link into the milestone to be Selected, and only then marks the
 * milestone Finished and raises the callback. Each RemoveObsolete method builds a
 * ProjectController over the project and makes two passes over the task's associations. The first
 * pass removes branching and ignores failures; the second re-reads the associations and removes
 * whole relationships.
 */
#region Using Directives

using System.Collections.Generic;
using Selledor.Baseline.Log;
using Selledor.Baseline.Tracking.Common;
using Selledor.Utils.Time;

#endregion
namespace Selledor.Baseline.ProjectModel.Tracking
{
    public static class TrackingHelper
    {
        /// <summary>
        /// Called when a milestone is reached
        /// </summary>
        /// <param name="m">The reached milestone</param>
        public delegate void MilestoneReached(Milestone m);

        /// <summary>
        /// Analize if a milestone is reached checking all incoming associations
        /// </summary>
        /// <param name="prj">Project of the milestone</param>
        /// <param name="milestone">Milestone to analize</param>
        /// <param name="reachedEvent">Called when the milestone is reached</param>
        /// <returns>True if the milestone is reached</returns>
        public static bool AnalizeMilestoneStatus(Project prj, Milestone milestone, 
            MilestoneReached reachedEvent)
        {
            // A milestone that is already finished or discarded counts as reached at once, without
            // re-checking links and without raising the callback again.
            if (milestone.Tracking.Status == TaskStates.Finished || milestone.Tracking.Discared)
            {
                return true;
            }

            IList<RelationshipAnchor> anchors = prj.RelationshipAnchorsTo(milestone);
            bool hasFinished = true;
            foreach (RelationshipAnchor anchor in anchors)
            {
                // Links whose branch is Discarded are skipped, so an untaken branch does not
                // hold the milestone back.
                if (prj.AssociationFor(anchor.Container, milestone).TrackingBranchSatate != BranchState.Discarded)
                {
                    if (anchor.IsFinished())
                    {
                        hasFinished &= true;
                    }
                    else if (anchor.Container.AnchorType == AnchorType.Milestone)
                    {
                        // An unfinished anchor on a milestone is accepted only if that milestone
                        // is reached by the same analysis, so the recursion may mark it Finished
                        // and fire reachedEvent for it first.
                        hasFinished &= AnalizeMilestoneStatus(prj, (Milestone) anchor.Container, reachedEvent);
                    }
                    else
                    {
                        hasFinished &= false;
                    }

                    // Returns at the first unfinished, non-discarded link, before the branch links
                    // are checked.
                    if (!hasFinished) return false;
                }
            }          

            IList<Association> asoc = prj.ProbabilisticAssociationsTo(milestone);
            foreach (Association aso in asoc)
            {
                // Every probabilistic and conditional link into the milestone must be
                // Selected for it to count as reached.
                hasFinished &= aso.TrackingBranchSatate == BranchState.Selected;               
            }

            asoc = prj.ConditionalAssociationsTo(milestone);
            foreach (Association aso in asoc)
            {
                hasFinished &= aso.TrackingBranchSatate == BranchState.Selected;
            }

            // With no incoming anchors and no branch links, hasFinished stays true from its start,
            // so such a milestone is reached immediately.
            if (hasFinished)
            {
                milestone.Tracking.Status = TaskStates.Finished;
                // reachedEvent may be null; the status is still set.
                if(reachedEvent != null) reachedEvent(milestone);
            }
			
            return hasFinished;
        }

        public static void RemoveObsoleteIncomingRelationships(Task task, Project project) 
		{			
			ProjectController controller = new ProjectController(project);
			
			IList<Association> associations = project.AssociationsTo(task);
			foreach (Association association in associations)
			{
			    if (association.Relationship is ProbabilisticRelationship || association.Relationship is ConditionalRelationship)
				{
				    // A link counts as obsolete when its source anchor is not finished but its
				    // target anchor already is.
				    if (!association.From.IsFinished() && association.Anchor.IsFinished())
					{
						try 
						{
                            // A failure here is swallowed so one branching that cannot be removed
                            // does not stop the pass.
                            controller.RemoveBranching(association.From);
						}
						catch {}
					}
				}
			}

			// Fetched again so that this pass sees the associations left after the branching
			// removals; it removes the relationship of any still-obsolete link, whatever its type.
			associations = project.AssociationsTo(task);
			foreach (Association association in associations)
			{
				if (!association.From.IsFinished() && association.Anchor.IsFinished())
				{
                    controller.RemoveRelationship(association.Relationship);
				}
			}
		}

		public static void RemoveObsoleteOutgoingRelationships(Task task, Project project) 
		{
			ProjectController controller = new ProjectController(project);
			
			// Same two passes as the incoming version, but over the links leaving the task.
			IList<Association> associations = project.AssociationsFrom(task);
			foreach (Association association in associations)
			{
			    if (association.Relationship is ConditionalRelationship || association.Relationship is ProbabilisticRelationship)
				{
				    if (!association.From.IsFinished() && association.Anchor.IsFinished())
					{
						try 
						{
						    controller.RemoveBranching(association.From);
						}
						catch {}
					}
				}
			}

			associations = project.AssociationsFrom(task);
			foreach (Association association in associations)
			{
				if (!association.From.IsFinished() && association.Anchor.IsFinished())
				{
				    controller.RemoveRelationship(association.Relationship);
				}
			}
		}
    }
}
