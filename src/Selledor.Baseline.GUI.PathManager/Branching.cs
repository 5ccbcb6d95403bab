using System;
using System.Collections.Generic;
using SelleDor.Components.WinForms.HierarchicalComponent;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Provides the base class for different branches in the path view
    /// </summary>
    public abstract class Branching
    {
        /// <summary>
        /// The nodes this branching is connected to
        /// </summary>
        protected List<PathViewNode> nodesTo;

        /// <summary>
        /// The control owning this branching
        /// </summary>
        protected BaseHierarchicalControl control;

        /// <summary>
        /// The node this branching is connected from
        /// </summary>
        protected PathViewNode nodeFrom;

        /// <summary>
        /// The BranchingOption that created this Branching
        /// </summary>
        private BranchingOption branchingOption;

        /// <summary>
        /// Determines whether this nodes should allow updates or not
        /// </summary>
        private bool bReadOnly;

        /// <summary>
        /// Initiliazes a new instance of the Branching class.
        /// </summary>
        /// <param name="nodeFrom">The node this branching is connected from</param>
        public Branching(PathViewNode nodeFrom)
        {
            // Starts empty; nodes are added one at a time through AddNode.
            this.nodesTo = new List<PathViewNode>();
            // Owner is captured once here and is not updated if the node later moves to another
            // control.
            this.control = nodeFrom.Owner;
            this.nodeFrom = nodeFrom;
        }

        /// <summary>
        /// Gets/sets whether branching should allow users to edit it or not
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.bReadOnly;
            }
            set
            {
                this.bReadOnly = value;
            }
        }

        /// <summary>
        /// Returns the BranchingOption of this instance
        /// </summary>
        public BranchingOption BranchingOption
        {
            get
            {
                return branchingOption;
            }
            set
            {
                branchingOption = value;
            }
        }

        /// <summary>
        /// The nodes this branching is conntected to
        /// </summary>
        public virtual IList<PathViewNode> NodesTo
        {
            get
            {
                // Callers get a read-only wrapper over the live list, so later Add and Remove
                // calls still show through it.
                return this.nodesTo.AsReadOnly();
            }
        }

        /// <summary>
        /// gets The node this branching is connected from
        /// </summary>
        protected HierarchicalNode NodeFrom
        {
            get
            {
                return this.nodeFrom;
            }
        }

        /// <summary>
        /// Removes all nodes from this branching.
        /// </summary>
        protected void RemoveAll()
        {
            this.nodesTo.Clear();
        }

        /// <summary>
        /// Adds a node to this branching.
        /// </summary>
        /// <param name="node">The node to add</param>
        public virtual void AddNode(PathViewNode node)
        {
            // Only direct children of the source node can be targets of this branching.
            if (!this.NodeFrom.Children.Contains(node))
            {
                throw new ArgumentException("The node isn't related to the branch source", "node");
            }

            // A node can appear at most once; a duplicate add throws rather than being ignored.
            if (this.nodesTo.Contains(node))
            {
                throw new ArgumentException("The node is present", "node");
            }

            this.nodesTo.Add(node);
        }

        /// <summary>
        /// Removes a node from this branching
        /// </summary>
        /// <param name="node">The node to remove</param>
        internal virtual void RemoveNode(PathViewNode node)
        {
            // The same child check as AddNode is done first, so a non-child gives the "isn't
            // related" error even if it is absent.
            if (!this.NodeFrom.Children.Contains(node))
            {
                throw new ArgumentException("The node isn't related to the branch source", "node");
            }

            // Removing a node that is not present throws instead of doing nothing.
            if (!this.nodesTo.Contains(node))
            {
                throw new ArgumentException("The node isn't present", "node");
            }

            this.nodesTo.Remove(node);
        }

        /// <summary>
        /// Configures the pen to use when drawing the relationship line
        /// </summary>
        /// <param name="nodeTo">The node this pen is connected to</param>
        /// <param name="pen">The pen to configure</param>
        /// <param name="bSelected">True if the node is selected</param>
        /// <remarks>The default implementation will make the pen semi-transparent if readOnly is true</remarks> 
        public virtual void ConfigurePen(HierarchicalNode nodeTo, Pen pen, bool bSelected)
        {
            // Default is drawing a black or yellow-green line
            pen.Color = bSelected ? Color.YellowGreen : Color.FromArgb(128, Color.Black);
            // Runs after the color is chosen, since the read-only step derives its alpha-32 color
            // from the current color.
            ConfigurePenForReadOnly(pen);
        }

        /// <summary>
        /// Configures the pen if read-only mode is on
        /// </summary>
        /// <param name="pen">The pen to configure</param>
        /// <remarks>The default implementation will make the pen semi-transparent if readOnly is true</remarks>
        protected virtual void ConfigurePenForReadOnly(Pen pen)
        {
            if (this.ReadOnly)
            {
                // This sets alpha to 32 and keeps the RGB, replacing the 128 alpha set for the
                // unselected line rather than multiplying by it.
                pen.Color = Color.FromArgb(32, pen.Color);
            }
        }

        /// <summary>
        /// Draws additional decorations for the relationship line.
        /// </summary>
        /// <param name="aCanvas">The canvas containing the relationship and buffer line</param>
        /// <param name="relationship"></param>
        /// <remarks>The default implementation does nothing</remarks>
        internal virtual void DrawRelationshipDecorations(Canvas aCanvas, PathViewRelationship relationship)
        {
        }
    }
}
