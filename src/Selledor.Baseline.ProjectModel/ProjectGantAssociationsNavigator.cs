/*
 * Traverses the project's network of associations, starting from anchors that nothing points to,
 * and calls ProcessAssociation for each reachable association that FollowAssociation accepts.
 * Navigate first resets the three state members and collects the start anchors. These are the
 * first step marker of each task found through a full WBS walk, and each milestone, whenever the
 * project lists no associations to them. Their outgoing associations seed a stack, and each popped
 * association is processed and then expanded from its Anchor. A shared marked set lets every
 * association be pushed at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Utils;

namespace Selledor.Baseline.ProjectModel
{
    public class ProjectGantAssociationsNavigator
    {
        private Project prj;
        private FollowAssociation followAssoc;
        private ProcessAssociation procAssoc;
        
        // The following three members are used to keep track 
        // of state while the navigation process is taking place
        private ISet<RelationshipAnchor> startAnchors;
        private Stack<Association> pendingAssocs;
        /// <summary>
        /// Holds every association already examined, whether followed or not, so a rejected
        /// association is never reconsidered from another anchor.
        /// </summary>
        private ISet<Association> markedAssocs;

        public ProjectGantAssociationsNavigator(Project prj, FollowAssociation follwAssoc, ProcessAssociation procAssoc)
        {
            this.prj = prj;
            this.followAssoc = follwAssoc; 
            this.procAssoc = procAssoc; 
        }

        private void Reset()
        {
            // Fresh collections on each Navigate call let one navigator be run more than once.
            startAnchors = new HashSet<RelationshipAnchor>(); 
            pendingAssocs = new Stack<Association>();
            markedAssocs = new HashSet<Association>(); 
        }

        private void FindStartingAssocs()
        {
            // Every summary is accepted, so all tasks in the WBS are checked.
            AcceptSummary acceptSummary = new AcceptSummary(
            (Summary sm) =>
            {
                return true; 
            });

            ProcessTask acceptTask = new ProcessTask(
            (Task t) =>
            {
                // Only plain associations are counted as incoming here, and each task reached
                // needs at least one step marker.
                if (prj.AssociationsTo(t.StepMarkers[0]).Count == 0)
                {
                    startAnchors.Add(t.StepMarkers[0]); 
                }
            });

            ProjectWbsNavigator nav = new ProjectWbsNavigator(prj, acceptSummary, acceptTask);
            nav.Navigate();

            foreach (Milestone m in prj.Milestones)
            {
                if (prj.AssociationsTo((RelationshipAnchor)m).Count == 0)
                {
                    startAnchors.Add(m);
                }
            }
        }

        #region Public Methods 

        public void Navigate()
        {
            // reset the state and do some initial analysis
            Reset();
            FindStartingAssocs();
            
            // put associations from the starting anchors on the stack
            foreach (RelationshipAnchor a in startAnchors)
            {
                // A start task is scanned from step marker 0, so all its markers contribute
                // outgoing associations; anchors in other container types add nothing.
                if (a.Container.AnchorType == AnchorType.Task)
                {
                    ProcessTaskOutAssocs(a.Container as Task, 0);
                }
                else if(a.Container.AnchorType == AnchorType.Milestone)
                {
                    this.ProcessMilestoneOutAssocs(a.Container as Milestone); 
                }
            }

            // keep following associations until there is nothing left to 
            // go through 
            while (pendingAssocs.Count > 0)
            {
                // Popping from a stack gives a depth-first order, in which the associations pushed
                // last are processed first.
                Association a = pendingAssocs.Pop();
                
                procAssoc(a); 
                
                RelationshipAnchor fromAnchor = a.Anchor; 
                if(fromAnchor.Container.AnchorType == AnchorType.Task)
                {
                    // For a task anchor, which must be a StepMarker, scanning starts at its Order;
                    // for example, Order 2 on a task with four markers scans indices 2 and 3.
                    ProcessTaskOutAssocs(fromAnchor.Container as Task, (fromAnchor as StepMarker).Order);
                }
                else if(fromAnchor.Container.AnchorType == AnchorType.Milestone)
                {
                    ProcessMilestoneOutAssocs(fromAnchor.Container as Milestone); 
                }
            }
        }

        #endregion

        #region Private Members 

        private void ProcessMilestoneOutAssocs(Milestone m)
        {
            IList<Association> outAssocs = prj.AssociationsFrom((RelationshipAnchor)m);
            foreach (Association oa in outAssocs)
            {
                if (followAssoc(oa) && !markedAssocs.Contains(oa))
                {
                    pendingAssocs.Push(oa);
                }
                try
                {
                    markedAssocs.Add(oa);
                }
                catch { }
            }
        }

        private void ProcessTaskOutAssocs(Task t, int order)
        {
            for (int i = order; i < t.StepMarkers.Count; ++i)
            {
                StepMarker stepMarker = t.StepMarkers[i];

                // Regular, conditional and probabilistic associations are all considered from each
                // marker.
                List<Association> outAssocs = new List<Selledor.Baseline.ProjectModel.Association>();
                outAssocs.AddRange(prj.AssociationsFrom(stepMarker));
                outAssocs.AddRange(prj.ConditionalAssociationsFrom(stepMarker));
                outAssocs.AddRange(prj.ProbabilisticAssociationsFrom(stepMarker));

                foreach (Association oa in outAssocs)
                {
                    if (followAssoc(oa) && !markedAssocs.Contains(oa))
                    {
                        pendingAssocs.Push(oa); 
                    }
                    try
                    {
                        markedAssocs.Add(oa);
                    }
                    catch { }
                }
            }
        }

        #endregion

    }
}
