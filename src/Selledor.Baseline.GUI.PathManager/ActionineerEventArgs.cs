/*
 * Event argument types for context menus on path view nodes. The relationship variants carry a
 * source and a target node, and the node variants carry one node. Each pairs its nodes with menu
 * data held by its base class: click variants pass one MenuCommand to the base, and opening
 * variants pass a list of MenuCommandInstance. Nodes are stored exactly as given, with no null
 * check, and are exposed through read-only virtual properties.
 */
using System.Collections.Generic;

using Selledor.Baseline;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Portfolio;
using Selledor.Utils.Time;

namespace Selledor.Baseline.GUI.PathManager
{
	public class RelationshipPopUpMenuClickEventArgs :
		MenuCommandEventArgs
	{
		private PathViewNode nodeSource;
		private PathViewNode nodeTarget;

		/// <summary>
		/// Source and target are kept in the order given, so swapping the arguments swaps what
		/// Source and Target report.
		/// </summary>
		public RelationshipPopUpMenuClickEventArgs(
			PathViewNode nodeSource,
			PathViewNode nodeTarget,
			MenuCommand menuCommand) : base(menuCommand)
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

	public class RelationshipPopUpMenuOpenningEventArgs :
		MenuCommandsInstancesEventArgs
	{
		private PathViewNode nodeSource;
		private PathViewNode nodeTarget;

		/// <summary>
		/// The list goes straight to the base constructor, and this class keeps no reference of its
		/// own to it.
		/// </summary>
		public RelationshipPopUpMenuOpenningEventArgs(
			PathViewNode nodeSource,
			PathViewNode nodeTarget,
			IList<MenuCommandInstance> menuCommandsInstances) :
			base(menuCommandsInstances)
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

	public class NodePopUpMenuClickEventArgs :
		MenuCommandEventArgs
	{
		private PathViewNode node;

		public NodePopUpMenuClickEventArgs(
			PathViewNode node,
			MenuCommand menuCommand) : base(menuCommand)
		{
			this.node = node;
		}

		public virtual PathViewNode Node
		{
			get { return node; }
		}
	}

	public class NodePopUpMenuOpenningEventArgs :
		MenuCommandsInstancesEventArgs
	{
		private PathViewNode node;

		public NodePopUpMenuOpenningEventArgs(
			PathViewNode node,
			IList<MenuCommandInstance> menuCommandsInstances) :
			base(menuCommandsInstances)
		{
			this.node = node;
		}

		public virtual PathViewNode Node
		{
			get { return node; }
		}
	}

} // end of namespace
