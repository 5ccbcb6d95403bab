/*
 * A branching from one node that targets the node's children not already claimed by another
 * branching, and fades the lines drawn to nodes marked as read-only associations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
	public class MultipleProjectDefaultBranching : Branching {
		private Branching branchingOther;
		List<PathViewNode> readOnlyAssociationNodes;
		
		public MultipleProjectDefaultBranching(PathViewNode nodeFrom) : base(nodeFrom) {
			readOnlyAssociationNodes = new List<PathViewNode>();
		}
		
		public Branching BranchingOther { get { return this.branchingOther; } set { this.branchingOther = value; } }

		/// <summary>
		/// Does nothing, so targets come only from the derivation in NodesTo and never from
		/// explicit additions.
		/// </summary>
		public override void AddNode(PathViewNode node) { }

		public override IList<PathViewNode> NodesTo {
			get {
				List<PathViewNode> nodesTo = new List<PathViewNode>();
				
				if (this.BranchingOther == null) {
					foreach (PathViewNode pathViewNodeTo in this.NodeFrom.Children) nodesTo.Add(pathViewNodeTo);
				}
				else {
					// Example: with children A, B and C, and the other branching returning B, this
					// gives A and C; a new read-only list is built on each get.
					IList<PathViewNode> nodesToOther = this.BranchingOther.NodesTo;
					
					foreach (PathViewNode pathViewNodeTo in this.NodeFrom.Children) {
						if (!nodesToOther.Contains(pathViewNodeTo)) nodesTo.Add(pathViewNodeTo);
					}
				}
				
				return nodesTo.AsReadOnly();
			}
		}

		public override void ConfigurePen(HierarchicalNode nodeTo, Pen pen, bool bSelected) {
			base.ConfigurePen(nodeTo, pen, bSelected);
			
			if (readOnlyAssociationNodes.Contains((PathViewNode)nodeTo)) {
				// Alpha 32 out of 255 keeps the colour chosen by the base call but draws it mostly
				// transparent; the cast above throws if nodeTo is not a PathViewNode.
				pen.Color = Color.FromArgb(32, pen.Color);
			}
		}
		
		public void AddReadOnlyAssociationNode(PathViewNode pathViewNode) {
			if (readOnlyAssociationNodes.Contains(pathViewNode)) return;
			readOnlyAssociationNodes.Add(pathViewNode);
		}
	}
}
