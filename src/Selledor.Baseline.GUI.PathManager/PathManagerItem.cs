/*
 * Wraps the project's milestones, tasks and summaries behind one abstract type, so the path
 * manager can ask each for a name, Guid, anchors, owning project and colours, and can ask it to
 * add its own node to a path view. Each subclass holds one entity and forwards to it. Renew swaps
 * that entity while keeping the same wrapper object, which the diagrams use in their relationship
 * keys.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    public abstract class PathManagerItem
    {
        /// <summary>
        /// Defaults are blue and white; subclasses overwrite them in their constructors.
        /// </summary>
        private Color color = Color.Blue;
        private Color color2 = Color.White;

        protected PathManagerItem() { }

        /// <summary>
        /// Compared with 1 by CanAppearInPathView, so items with no anchors are kept out of the
        /// path view.
        /// </summary>
        public abstract int AnchorCount { get; } 
        public abstract string Name { get; }
        public abstract Guid Guid { get; }
        public abstract IAnchorContainer AnchorContainer { get; }
        public abstract ProjectEntity ProjectEntity { get; }
        public abstract Project Project { get; }
        public abstract PathViewNode AddPathViewNode(
            PathView pathView, 
            bool bPosition, 
            Point ptLastPosition);

        public virtual Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public virtual Color Color2
        {
            get { return color2; }
            set { color2 = value; }
        }

        /// <summary>
        /// Never null: an item without an anchor container, such as a summary, yields a new empty
        /// list on each read.
        /// </summary>
        public IList<RelationshipAnchor> Anchors
        {
            get 
            {
                if (AnchorContainer != null)
                {
                    return AnchorContainer.GetAnchors();
                }

                return new List<RelationshipAnchor>();
            }
        }
    }

    /// <summary>
    /// Exposes its milestone as the single anchor container and reports exactly one anchor. It has
    /// no project entity, so ProjectEntity is null, and it reaches the project through the
    /// milestone's parent.
    /// </summary>
    public class MilestoneItem : PathManagerItem
    {
        private Milestone milestone;

        public MilestoneItem(Milestone milestone)
        {
            this.milestone = milestone;
            Color = Color.Black;
            Color2 = Color.White;
        }

        public override int AnchorCount
        {
            get { return 1; }
        }

        public override string Name
        {
            get { return milestone.Name; }
        }

        public override Guid Guid
        {
            get { return milestone.Id; }
        }

        public override IAnchorContainer AnchorContainer
        {
            get { return milestone; }
        }

        public Milestone Milestone
        {
            get { return milestone; }
        }

        public override ProjectEntity ProjectEntity
        {
            get { return null; }
        }

        public override Project Project
        {
            get { return milestone.Parent.Project; }
        }

        /// <summary>
        /// bPosition chooses between placing the node at the saved point and letting the path view
        /// pick the position, here through AddMilestone and in TaskItem through AddTask.
        /// </summary>
        public override PathViewNode AddPathViewNode(
            PathView pathView, 
            bool bPosition, 
            Point ptLastPosition)
        {
            if (bPosition)
            {
                return pathView.AddMilestone(Name, ptLastPosition, Color, Color2);
            }

            return pathView.AddMilestone(Name, Color, Color2);
        }

        /// <summary>
        /// Points the wrapper at a new milestone object, from which Name, Guid and anchors are read
        /// from then on.
        /// </summary>
        internal void Renew(Milestone milestone)
        {
            this.milestone = milestone;
        }
    }

    /// <summary>
    /// The anchor count follows the task's step markers, so a task with none reports zero and
    /// cannot appear in the path view. Only the main colour is set, leaving the secondary colour
    /// white.
    /// </summary>
    public class TaskItem : PathManagerItem
    {
        private Task task;

        public TaskItem(Task task)
        {
            this.task = task;
            Color = Color.Blue;
        }

        public override int AnchorCount
        {
            get { return task.StepMarkers.Count; }
        }

        public override string Name
        {
            get { return task.Name; }
        }

        public override Guid Guid
        {
            get { return task.Id; }
        }

        public override IAnchorContainer AnchorContainer
        {
            get { return task; }
        }

        public Task Task
        {
            get { return task; }
        }

        public override ProjectEntity ProjectEntity
        {
            get { return Task; }
        }

        public override Project Project
        {
            get { return Task.Project; }
        }

        public override PathViewNode AddPathViewNode(
            PathView pathView, 
            bool bPosition, 
            Point ptLastPosition)
        {
            if (bPosition)
            {
                return pathView.AddTask(
                    Name, 
                    ptLastPosition,
                    Color,
                    Color2);
            }

            return pathView.AddTask(
                Name,
                Color,
                Color2);
        }

        internal void Renew(Task task)
        {
            this.task = task;
        }
    }

    /// <summary>
    /// Summaries have no anchors and no anchor container, so they never pass CanAppearInPathView,
    /// and AddPathViewNode refuses them by throwing.
    /// </summary>
    public class SummaryItem : PathManagerItem
    {
        private Summary summary;

        public SummaryItem(Summary summary)
        {
            this.summary = summary;
        }

        public override int AnchorCount
        {
            get { return 0; }
        }

        public override string Name
        {
            get { return summary.Name; }
        }

        public override Guid Guid
        {
            get { return summary.Id; }
        }

        public override IAnchorContainer AnchorContainer
        {
            get { return null; }
        }

        public override ProjectEntity ProjectEntity
        {
            get { return summary; }
        }

        public override Project Project
        {
            get { return summary.Project; }
        }

        public override PathViewNode AddPathViewNode(
            PathView pathView, 
            bool bPosition, 
            Point ptLastPosition)
        {
            throw new Exception("Summaries shouldn't be visible in the path view");
        }

        internal void Renew(Summary summary)
        {
            this.summary = summary;
        }
    }
}
