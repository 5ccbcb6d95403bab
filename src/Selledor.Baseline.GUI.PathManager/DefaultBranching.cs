using System;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Provides the Default branching as used above all other branching options and operations.
    /// This means it will always have available all branching nodes and will have the readonly
    /// parent-child relationshiop line borders until otherwise changed.
    /// </summary>
    public class DefaultBranching : Branching
    {
        /// <summary>
        /// The branching used to determine what other branches we should show all nodes from.
        /// This means we will hide all nodes used in this other branching pool.
        /// </summary>
        private Branching branchingOther;

        /// <summary>
        /// A list of all nodes that we want a line with border for
        /// adding association relationships to them
        /// </summary>
        private List<PathViewNode> readOnlyAssociationNodes;

        /// <summary>
        /// Initilizes a new instance of the DefaultBranching class.
        /// </summary>
        /// <param name="nodeFrom">The node this branching is connected from</param>
        public DefaultBranching(PathViewNode nodeFrom)
            : base(nodeFrom)
        {
            // Starts empty; nodes are added with AddReadOnlyAssociationNode and removed through
            // RemoveNode.
            this.readOnlyAssociationNodes = new List<PathViewNode>();
        }

        /// <summary>
        /// Gets or sets the other branching used to check which nodes we should hide.
        /// </summary>
        public Branching BranchingOther
        {
            get
            {
                return branchingOther;
            }
            set
            {
                branchingOther = value;
            }
        }

        /// <summary>
        /// Unsupported. Does nothing.
        /// </summary>
        /// <param name="node">The node to add</param>
        public override void AddNode(PathViewNode node)
        {
           // This is not supported, will be handled automatically instead  
        }

        /// <summary>
        /// Removed a node from the set of nodes that we need to show.
        /// </summary>
        /// <param name="node">The node to remove</param>
        internal override void RemoveNode(PathViewNode node)
        {
            // Only the association set is affected; the shown nodes always come from the source
            // node's children and are not changed here.
            if (this.readOnlyAssociationNodes.Contains(node))
            {
                this.readOnlyAssociationNodes.Remove(node);
            }
        }

        /// <summary>
        /// Gets a read-only list of all nodes that we need to show.
        /// </summary>
        public override IList<PathViewNode> NodesTo
        {
            get
            {
                List<PathViewNode> nodes = new List<PathViewNode>();
                // With no other branching set, every child of the source node is shown.
                if (this.BranchingOther == null)
                {
                    // We show everything
                    foreach (PathViewNode node in this.NodeFrom.Children)
                    {
                        nodes.Add(node);
                    }
                }
                else
                {
                    // We hide the nodes available in the other branching
                    IList<PathViewNode> nodesOther = this.BranchingOther.NodesTo;
                    // Children that the other branching targets are left out, so the two
                    // branchings never show the same child.
                    foreach (PathViewNode node in this.NodeFrom.Children)
                    {
                        // The other branching's list is built once before the loop, but each
                        // Contains call is a linear search.
                        if (!nodesOther.Contains(node))
                        {
                            nodes.Add(node);
                        }
                    }
                }

                // A new list is built on every access, so it is a snapshot and does not follow
                // later changes.
                return nodes.AsReadOnly();
            }
        }

        /// <summary>
        /// Configures the pen to use for this branching
        /// </summary>
        /// <param name="nodeTo">The node this pen is attached to</param>
        /// <param name="pen">The pen to configure</param>
        /// <param name="bSelected">True if the node is selected</param>
        public override void ConfigurePen(SelleDor.Components.WinForms.HierarchicalComponent.HierarchicalNode nodeTo, System.Drawing.Pen pen, bool bSelected)
        {
            // The override below skips the read-only fade, so the base call sets only the selected
            // or unselected color.
            base.ConfigurePen(nodeTo, pen, bSelected);

            // Only association nodes are faded when read-only; ordinary parent-child lines keep
            // their full color. A nodeTo that is not a PathViewNode throws on the cast.
            if (ReadOnly && readOnlyAssociationNodes.Contains((PathViewNode)nodeTo))
            {
                pen.Color = System.Drawing.Color.FromArgb(32, pen.Color);
            }
        }

        /// <summary>
        /// Configures the pen if We are ReadOnly is enabled.
        /// </summary>
        /// <param name="pen">The pen to configure</param>
        protected override void ConfigurePenForReadOnly(System.Drawing.Pen pen)
        {
            // Do nothing, allow showing readonly relationship
            // readonly/default parent-child relationships should in Default Branching
            // always be shown readonly
        }

        /// <summary>
        /// Add a node that should be considered as an association relationship
        /// instead of a default parent-child relationship.
        /// </summary>
        /// <param name="pathViewNode">The node to add</param>
        public void AddReadOnlyAssociationNode(PathViewNode pathViewNode)
        {
            // Adding twice is ignored, unlike Branching.AddNode, which throws on a duplicate.
            if (this.readOnlyAssociationNodes.Contains(pathViewNode))
            {
                return; // Nothing to do
            }

            this.readOnlyAssociationNodes.Add(pathViewNode);
        }
    }
}
