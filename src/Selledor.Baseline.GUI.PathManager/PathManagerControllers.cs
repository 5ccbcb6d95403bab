/*
 * A small record that pairs a resource name with the items to include in a diagram, and a
 * controller that implements IPathManagerController by refusing every operation. Each action,
 * configuration method and relation query throws NotImplementedException, and MetadataFileSystem
 * returns null, so any caller that reaches one of these methods gets an exception instead of a
 * result. Its two events can still be subscribed to, and the protected raisers invoke them only
 * when a handler is attached.
 */
using System;
using System.Collections.Generic;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
	/// <summary>
	/// Public fields set by the constructor and open to change afterwards; the item list is the
	/// caller's own reference.
	/// </summary>
	public class DiagramFromResourceInfo {
		public string ResourceName;
		public IList<PathManagerItemInfo> ItemsToBeIncluded;
		
		public DiagramFromResourceInfo(string resourceName, IList<PathManagerItemInfo> itemsToBeIncluded) {
			this.ResourceName = resourceName;
			this.ItemsToBeIncluded = itemsToBeIncluded;
		}
	}

	public class DenyAllPathManagerController : IPathManagerController {
		public DiagramFromResourceInfo DoAddDiagramFromResource() { throw new NotImplementedException(); }
		
		public ActionOnPathManagerItemResult DoLink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex, int iTargetAnchorIndex) { throw new NotImplementedException(); }
		public UnlinkResult DoUnlink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget) { throw new NotImplementedException(); }
		/// <summary>
		/// Even the methods that return bool throw here and do not return false.
		/// </summary>
		public bool DoChangeBranching(PathManagerItemInfo itemInfo, BranchingOption branchingOption, BranchingOption branchingOptionDefault) { throw new NotImplementedException(); }
		public ActionOnPathManagerItemResult DoChangeAssociationLag(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iLag) { throw new NotImplementedException(); }
		public void DoRefitProject() { throw new NotImplementedException(); }
		
		public ActionOnPathManagerItemResult DoChangeRelationshipSourceAnchor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex) { throw new NotImplementedException(); }
		public ActionOnPathManagerItemResult DoChangeAssociationTargetAnchor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iTargetAnchorIndex) { throw new NotImplementedException(); }
		
		public bool ConfigureStepViewFor(StepView stepView, PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget) { throw new NotImplementedException(); }
		public bool ConfigurePathViewNode(PathManagerItemInfo itemInfo, PathViewNode pathViewNode) { throw new NotImplementedException(); }
		public bool ConfigurePathViewRelationship(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, BranchingOption linkBranchingOption, BranchingOption defaultBranchingOption) { throw new NotImplementedException(); }
		
		public IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo) { throw new NotImplementedException(); }
		public IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo) { throw new NotImplementedException(); }
		public IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo, BranchingOption branchingOption) { throw new NotImplementedException(); }
		public IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo, BranchingOption branchingOption) { throw new NotImplementedException(); }
		
		/// <summary>
		/// Apart from the events, this is the only member that returns normally; readers always get
		/// null.
		/// </summary>
		public ProjectFileSystem MetadataFileSystem { get { return null; } }
		
		public event EventHandler<PathManagerAssociationEventArgs> ItemsLinked;
		/// <summary>
		/// The null check skips raising when no handler is attached; handlers receive this
		/// controller as the sender.
		/// </summary>
		protected void OnItemsLinked(PathManagerAssociationEventArgs e) { if (ItemsLinked != null) ItemsLinked(this, e); }

		public event EventHandler<PathManagerAssociationRemoveEventArgs> ItemsUnlinked;
		/// <summary>
		/// Same pattern as OnItemsLinked, for unlink events that carry the affected count.
		/// </summary>
		protected void OnItemsUnlinked(PathManagerAssociationRemoveEventArgs e) { if (ItemsUnlinked != null) ItemsUnlinked(this, e); }
	}
}
