/*
 * Rebuilds a TreeView from a project's work breakdown. The summary root becomes the single top
 * node, its descendants are added depth first, and each node is tagged with the entity's Guid Id.
 * Icons are created in the image list before the nodes are built; nodes with children use image 0
 * and leaves use image 2. The node whose Id equals itemToSelect is selected during the fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.Common
{

	public class ProjectTreeViewFiller : ITreeViewFiller
	{

		private Project project;
		private Color colorSummary;
		private Color colorTask;
		private Color colorMilestone;
		
		private Boolean bSummariesOnly;

		private Guid itemToSelect;

		public ProjectTreeViewFiller(Project project, Color colorSummary, Color colorTask, Color colorMilestone, Boolean bSummariesOnly, Guid itemToSelect)
		{
			this.project = project;
			this.colorSummary = colorSummary;
			this.colorMilestone = colorMilestone;
			this.colorTask = colorTask;
			this.bSummariesOnly = bSummariesOnly;
			this.itemToSelect = itemToSelect;
		}

		public void Fill(TreeView treeView, ImageList imageList)
		{
			IconProvider.CreateSmallIconsForProject(imageList, colorTask, colorMilestone, colorSummary);

			treeView.Nodes.Clear();

			TreeNode root = treeView.Nodes.Add(project.WbsSummaryRoot.Name);
			root.ImageIndex = 0;
			root.Tag = project.WbsSummaryRoot.Id;

			if ((Guid)root.Tag == itemToSelect)
			{
				treeView.SelectedNode = root;
			}

			foreach (ProjectEntity n in project.WbsSummaryRoot.Children)
			{
				AddProjectEntityToTreeView(root, n, itemToSelect);
			}

		}

        public void FillDispose(TreeView treeView)
        {
        }

		private void AddProjectEntityToTreeView(TreeNode nodeParent, ProjectEntity entity, Guid itemToSelect)
		{
			// In summaries-only mode leaves are skipped, so only entities with children appear.
			// For example, a summary holding three tasks is shown with no child nodes.
			if (bSummariesOnly && entity.Children.Count == 0)
			{
				return;
			}

			TreeNode node = nodeParent.Nodes.Add(entity.Name);
			node.ImageIndex = (entity.Children.Count > 0 ? 0 : 2);
			node.SelectedImageIndex = (entity.Children.Count > 0 ? 0 : 2);
			node.Tag = entity.Id;

			if ((Guid)node.Tag == itemToSelect)
			{
				nodeParent.TreeView.SelectedNode = node;
			}

			if (entity.Children.Count > 0)
			{

				foreach (ProjectEntity n in entity.Children)
				{
					AddProjectEntityToTreeView(node, n, itemToSelect);
				}
			}
		}
	}
}
