/*
 * Value types that describe link and unlink actions in the path manager. The association event
 * args build one GenericPathManagerAssociation from the source, the target and two anchor indexes,
 * and answer every property by reading it back. The remove variant adds a count of affected items.
 * UnlinkResult wraps an ActionOnPathManagerItemResult, which records whether an action ran and
 * which items it made dirty, and adds its own affected-item count.
 */
using System;
using System.Collections.Generic;
using System.Resources;

using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{	
	public class PathManagerAssociationEventArgs : EventArgs {
		/// <summary>
		/// Created once in the constructor; every property below reads from it, so source, target
		/// and anchors always come from the same association.
		/// </summary>
		GenericPathManagerAssociation pathManagerAssocation;
		
		public PathManagerAssociationEventArgs(PathManagerItemInfo source, PathManagerItemInfo target, int iSourceAnchorIndex, int iTargetAnchorIndex) {
			this.pathManagerAssocation = new GenericPathManagerAssociation(source, target, iSourceAnchorIndex, iTargetAnchorIndex);
		}

		public GenericPathManagerAssociation Association { get { return pathManagerAssocation; } }
		public PathManagerItemInfo Source { get { return Association.Source; } }
		public PathManagerItemInfo Target { get { return Association.Target; } }

		public int SourceAnchorIndex { get { return Association.SourceAnchorIndex; } }
		public int TargetAnchorIndex { get { return Association.TargetAnchorIndex; } }

		public RelationshipAnchor SourceAnchor { get { return Association.SourceAnchor; } }
		public RelationshipAnchor TargetAnchor { get { return Association.TargetAnchor; } }
	}

	public class PathManagerAssociationRemoveEventArgs : PathManagerAssociationEventArgs {
		/// <summary>
		/// Count supplied by whoever builds the event; nothing here checks it against the
		/// association.
		/// </summary>
		int iAffected;
		
		public PathManagerAssociationRemoveEventArgs(PathManagerItemInfo source, PathManagerItemInfo target, int iSourceAnchorIndex, int iTargetAnchorIndex, int iAffected) : base(source, target, iSourceAnchorIndex, iTargetAnchorIndex) {
			this.iAffected = iAffected;
		}
		
		public int Affected { get { return iAffected; } }
	}	

	public class UnlinkResult {
		ActionOnPathManagerItemResult actionOnPathManagerItemResult;
		int itemsAffected;
		
		public UnlinkResult(ActionOnPathManagerItemResult actionOnPathManagerItemResult, int itemsAffected) {
			this.actionOnPathManagerItemResult = actionOnPathManagerItemResult;
			this.itemsAffected = itemsAffected;
		}

		/// <summary>
		/// Each get builds a new instance, so a result is never shared; Executed reports one
		/// affected item and NotExecuted reports zero.
		/// </summary>
		public static UnlinkResult Executed { get { return new UnlinkResult(ActionOnPathManagerItemResult.Executed, 1); } }
		public static UnlinkResult NotExecuted { get { return new UnlinkResult(ActionOnPathManagerItemResult.NotExecuted, 0); } }
		/// <summary>
		/// Unlike the two fixed factories, the affected count here is the caller's own and need not
		/// match the size of the dirty list.
		/// </summary>
		public static UnlinkResult ExecutedAffecting(IList<PathManagerItemInfo> itemsThatGotDirtyByTheAction, int itemsAffected) { return new UnlinkResult(ActionOnPathManagerItemResult.ExecutedAffecting(itemsThatGotDirtyByTheAction), itemsAffected); }
		
		public int ItemsAffected { get { return itemsAffected; } }
		public bool ActionWasExecuted { get { return actionOnPathManagerItemResult.ActionWasExecuted; } } 
		public IList<PathManagerItemInfo> ItemsThatGotDirtyByTheAction { get { return actionOnPathManagerItemResult.ItemsThatGotDirtyByTheAction; } }
	}

	public class ActionOnPathManagerItemResult {
		bool actionWasExecuted;
		IList<PathManagerItemInfo> itemsThatGotDirtyByTheAction;

		/// <summary>
		/// Both fixed factories give a fresh empty list on each get, so
		/// ItemsThatGotDirtyByTheAction is non-null for them and adding to it does not touch any
		/// other result.
		/// </summary>
		public static ActionOnPathManagerItemResult Executed { get { return new ActionOnPathManagerItemResult(true, new List<PathManagerItemInfo>()); } }
		public static ActionOnPathManagerItemResult NotExecuted { get { return new ActionOnPathManagerItemResult(false, new List<PathManagerItemInfo>()); } }
		/// <summary>
		/// Keeps the caller's list reference as given; a null list comes back unchanged from
		/// ItemsThatGotDirtyByTheAction.
		/// </summary>
		public static ActionOnPathManagerItemResult ExecutedAffecting(IList<PathManagerItemInfo> itemsThatGotDirtyByTheAction) { return new ActionOnPathManagerItemResult(true, itemsThatGotDirtyByTheAction); }
		
		public ActionOnPathManagerItemResult(bool actionWasExecuted, IList<PathManagerItemInfo> itemsThatGotDirtyByTheAction) {
			this.actionWasExecuted = actionWasExecuted;
			this.itemsThatGotDirtyByTheAction = itemsThatGotDirtyByTheAction;
		}
		
		public bool ActionWasExecuted { get { return actionWasExecuted; } } 
		public IList<PathManagerItemInfo> ItemsThatGotDirtyByTheAction { get { return itemsThatGotDirtyByTheAction; } }
	}
}
