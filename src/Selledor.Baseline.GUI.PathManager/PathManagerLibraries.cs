/*
 * An abstract lookup that maps path manager items, project entities, GUIDs and relationship
 * anchors to their PathManagerItemInfo, together with an empty implementation that knows no items.
 */
using System;
using System.Collections.Generic;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
	public abstract class PathManagerItemLibrary {
		public abstract IList<PathManagerItemInfo> ItemsInfo { get; }

		public abstract PathManagerItemInfo ItemInfo(PathManagerItem pathManagerItem);
		public abstract PathManagerItemInfo ItemInfoFromProjectEntity(ProjectEntity entity);
		public abstract PathManagerItemInfo ItemInfoFromGuid(Guid itemGuid);
		public abstract PathManagerItemInfo ItemInfoFromAnchor(RelationshipAnchor anchor);
	}
	
	public class EmptyPathManagerItemLibrary : PathManagerItemLibrary {
		/// <summary>
		/// A new empty list on each get; every lookup below returns null, so callers must treat
		/// null as not found.
		/// </summary>
		public override IList<PathManagerItemInfo> ItemsInfo { get { return new List<PathManagerItemInfo>(); } }

		public override PathManagerItemInfo ItemInfo(PathManagerItem pathManagerItem) { return null; }
		public override PathManagerItemInfo ItemInfoFromAnchor(RelationshipAnchor anchor) { return null; }
		public override PathManagerItemInfo ItemInfoFromGuid(Guid itemGuid) { return null; }
		public override PathManagerItemInfo ItemInfoFromProjectEntity(ProjectEntity entity) { return null; }
	}
}
