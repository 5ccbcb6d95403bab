/*
 * Event argument types that carry one path view node or a source and target pair. Four of them
 * derive from CancelEventArgs so a handler can veto, while RelationshipEventArgs derives from
 * plain EventArgs and has no Cancel flag. Each cancelable constructor passes false to the base, so
 * Cancel starts unset and stays that way unless a handler sets it to true.
 */
using System;
using System.ComponentModel;

namespace Selledor.Baseline.GUI.PathManager
{
	public class NodesLinkEventArgs :
		CancelEventArgs
	{
		private PathViewNode nodeSource;
		private PathViewNode nodeTarget;

		public NodesLinkEventArgs(
			PathViewNode nodeSource,
			PathViewNode nodeTarget) : base(false)
		{
			this.nodeSource = nodeSource;
			this.nodeTarget = nodeTarget;
		}

		public virtual PathViewNode Source
		{
			get { return nodeSource; }
		}

		public virtual PathViewNode Target
		{
			get { return nodeTarget; }
		}
	}

	/// <summary>
	/// Unlike NodesLinkEventArgs, this type has no Cancel flag, so a handler can read both nodes
	/// but cannot veto anything.
	/// </summary>
	public class RelationshipEventArgs :
		EventArgs
	{
		private PathViewNode nodeSource;
		private PathViewNode nodeTarget;

		public RelationshipEventArgs(
			PathViewNode nodeSource,
			PathViewNode nodeTarget) : base()
		{
			this.nodeSource = nodeSource;
			this.nodeTarget = nodeTarget;
		}

		public virtual PathViewNode Source
		{
			get { return nodeSource; }
		}

		public virtual PathViewNode Target
		{
			get { return nodeTarget; }
		}
	}

	public class NodeCancelEventArgs :
		CancelEventArgs
	{
		private PathViewNode node;

		public NodeCancelEventArgs(PathViewNode node) : base(false)
		{
			this.node = node;
		}

		public virtual PathViewNode Node
		{
			get { return node; }
		}
	}

	public class BranchingCancelEventArgs :
		CancelEventArgs
	{
		private PathViewNode					node;
		private BranchingOption					branchingOption;

		/// <summary>
		/// The branching option is stored next to the node with no check that the two belong
		/// together.
		/// </summary>
		public BranchingCancelEventArgs(
			PathViewNode node,
			BranchingOption branchingOption) : base(false)
		{
			this.node = node;
			this.branchingOption = branchingOption;
		}

		public virtual PathViewNode Node
		{
			get { return node; }
		}

		public virtual BranchingOption BranchingOption
		{
			get { return branchingOption; }
		}
	}

} // end of namespace
