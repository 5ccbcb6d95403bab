/*
 * Shows a project's items as a checkable tree whose check boxes mirror which items are in a
 * separate diagram, and turns user checks, selections and context-menu commands into ShowItems,
 * HideItems and SelectedItems events. LoadFrom must run first: it sets the item library that
 * AddPathManagerItem reads and fills dicItems, which every TreeNodeFor lookup depends on. When
 * code changes checks or selection, it sets bTreeViewCheckActionByCode or bTreeViewSelectByCode
 * around the change, so the AfterCheck and AfterSelect handlers return early instead of echoing
 * events back to the diagram. Milestone add and delete go through the controller before the tree
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
    public partial class SingleProjectTreeView : UserControl, IDiagramItemHandler
    {
        /// <summary>
        /// Maps each item to its node; AddPathManagerItem fills it and ClearItems empties it.
        /// TreeNodeFor throws KeyNotFoundException for an item that is not in it.
        /// </summary>
        Dictionary <PathManagerItemInfo, TreeNode> dicItems;
        /// <summary>
        /// While true, treeView_AfterCheck returns at once, so checks set by code raise no
        /// ShowItems or HideItems.
        /// </summary>
        bool bTreeViewCheckActionByCode = false;
        /// <summary>
        /// While true, treeView_AfterSelect returns at once, so selections set by code raise no
        /// SelectedItems.
        /// </summary>
        bool bTreeViewSelectByCode = false;
        bool renderMenuesOldStyle;            // to NOT renter a menu's default style only when the window MS Windows classic theme  
        /// <summary>
        /// Node under the last right-click; the context-menu click handlers act on this node.
        /// </summary>
        TreeNode treeViewPopUpMenuNodeSelected = null;
        SingleProjectPathManagerController controller;
        SingleProjectPathManagerItemLibrary itemLibrary;

        private SingleProjectPathManagerItemLibrary ItemLibrary
        {
            get { return itemLibrary; }
        }

        private SingleProjectPathManagerController Controller
        {
            get { return controller; }
        }

        public SingleProjectTreeView()
        {
            InitializeComponent();
            dicItems = new Dictionary<PathManagerItemInfo, TreeNode>();
        }

        public SingleProjectTreeView(SingleProjectPathManagerController controllerInit)
        {
            InitializeComponent();
            // Places the tree below the header label and gives it the remaining height. The
            // parameterless constructor skips this layout and leaves controller unset, so the menu
            // commands need this constructor.
            this.treeView.Top = label1.Bottom;
            this.treeView.Width = this.Width;
            this.treeView.Height = this.Height - label1.Bottom;
            dicItems = new Dictionary<PathManagerItemInfo, TreeNode>();
            controller = controllerInit;
        }

        /// <summary>
        /// Forwards to the inner tree. The setter leaves the base color unchanged, and the getter
        /// falls back to base while treeView is not yet created.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if (this.treeView != null)
                    return this.treeView.BackColor;
                return base.BackColor;
            }
            set
            {
                if (this.treeView != null)
                    this.treeView.BackColor = value;
            }
        }

        /// <summary>
        /// Tag holds the PathManagerItemInfo that AddPathManagerItem stored on the node.
        /// </summary>
        private PathManagerItemInfo ItemInfoFor(TreeNode treeNode)
        {
            return (PathManagerItemInfo)treeNode.Tag;
        }

        private TreeNode TreeNodeFor(PathManagerItemInfo itemInfo)
        {
            return dicItems[itemInfo];
        }

        /// <summary>
        /// Re-reads the localized texts for the current UI culture and applies them to the control,
        /// the label and the menu items. Node texts come from item names, so they are not changed.
        /// </summary>
        public void RefreshLanguage()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SingleProjectTreeView));						
			resources.ApplyResources(this, "$this");						
			resources.ApplyResources(this.label1, this.label1.Name);						
			resources.ApplyResources(this.contextMenuStripTreeView, this.contextMenuStripTreeView.Name);						
			resources.ApplyResources(this.contextMenuStripTreeView, this.contextMenuStripTreeView.Name);						
			resources.ApplyResources(this.toolStripMenuItem_AddMilestone, this.toolStripMenuItem_AddMilestone.Name);						
			resources.ApplyResources(this.toolStripMenuItem_deleteMilestone, this.toolStripMenuItem_deleteMilestone.Name);						
			resources.ApplyResources(this.toolStripMenuItem_addAllFrom, this.toolStripMenuItem_addAllFrom.Name);						
			resources.ApplyResources(this.toolStripMenuItem_addAllTo, this.toolStripMenuItem_addAllTo.Name);						
			resources.ApplyResources(this.toolStripMenuItem_addAllTo, this.toolStripMenuItem_addAllTo.Name);
		}

        /// <summary>
        /// True gives the context menu the System render mode, which is the classic look; false
        /// gives ManagerRenderMode.
        /// </summary>
        public bool RenderMenuesOldStyle
        {
            get { return renderMenuesOldStyle; }
            set
            {
                this.renderMenuesOldStyle = value;
                this.contextMenuStripTreeView.RenderMode = renderMenuesOldStyle ? ToolStripRenderMode.System : ToolStripRenderMode.ManagerRenderMode;
            }
        }

        protected void OnShowItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (ShowItems != null)
                ShowItems(this, e);
        }
        public event EventHandler<PathManagerMultipleItemInfoEventArgs> ShowItems;

        protected void OnHideItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (HideItems != null)
                HideItems(this, e);
        }
        public event EventHandler<PathManagerMultipleItemInfoEventArgs> HideItems;

        protected void OnSelectedItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (SelectedItems != null)
                SelectedItems(this, e);
        }
        public event EventHandler<PathManagerMultipleItemInfoEventArgs> SelectedItems;

        #region IDiagramItemHandler Members

        /// <summary>
        /// Syncs the node's check with the diagram and then updates its ancestors. The flag keeps
        /// AfterCheck from raising Show or Hide back to the diagram. The item must already be in
        /// dicItems.
        /// </summary>
        public void UpdateItemStatus(PathManagerItemInfo itemInfo, bool bInDiagram)
        {
            bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
            TreeNodeFor(itemInfo).Checked = bInDiagram;
            CheckTreeNodeParent(TreeNodeFor(itemInfo), bInDiagram);
            bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event
        }

        /// <summary>
        /// The tree holds one selection, so only the last item is selected: for [A, B, C], C's node
        /// is selected. An empty list clears the selection.
        /// </summary>
        public void SelectItems(IList<PathManagerItemInfo> itemInfo)
        {
            bTreeViewSelectByCode = true; // to avoid TreeView_AftreSelect event
            treeView.SelectedNode = itemInfo.Count > 0 ? TreeNodeFor(itemInfo[itemInfo.Count - 1]) : null;
            bTreeViewSelectByCode = false;// to avoid TreeView_AftreSelect event
        }

        #endregion

        /// <summary>
        /// Unchecks every node recursively without raising HideItems; dicItems and the nodes stay
        /// as they are.
        /// </summary>
        public void ResetAllItemStatus()
        {
            bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event

            foreach (TreeNode node in this.treeView.Nodes)
                TreeViewCheckAllNodes(node, false);
            bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event
        }

        /// <summary>
        /// Clears the tree and builds icons from the first color of each palette. It then adds the
        /// root, its descendants depth first, and the milestones last. Only the first top-level
        /// node is expanded. If the library is not a SingleProjectPathManagerItemLibrary, the casts
        /// throw InvalidCastException.
        /// </summary>
        public void LoadFrom(PathManager pathManager, PathManagerItemLibrary itemLibrary)
        {
            this.itemLibrary = (SingleProjectPathManagerItemLibrary)itemLibrary;
            this.ClearItems();

            SingleProjectPathManagerItemLibrary singleProjectItemLibrary = (SingleProjectPathManagerItemLibrary)itemLibrary;

            Selledor.Baseline.GUI.Common.IconProvider.CreateSmallIconsForProject(imageList, singleProjectItemLibrary.ColorsTask[0], singleProjectItemLibrary.ColorsMilestone[0], singleProjectItemLibrary.ColorsSummary[0]);
            Selledor.Baseline.GUI.Common.IconProvider.CreateSmallIconsWithRiskTargetForProject(imageList, singleProjectItemLibrary.ColorsTask[0], singleProjectItemLibrary.ColorsMilestone[0], singleProjectItemLibrary.ColorsSummary[0]);

            this.AddPathManagerItem(singleProjectItemLibrary.Root, null);
            this.LoadChildren(singleProjectItemLibrary, singleProjectItemLibrary.Root);
            // Milestones come after the whole hierarchy because AddPathManagerItem looks up each
            // milestone's parent node in dicItems, so that node must already exist.
            this.LoadMilestones(singleProjectItemLibrary, singleProjectItemLibrary.Milestones);

            if (treeView.Nodes.Count > 0)
                treeView.Nodes[0].Expand();
        }

        /// <summary>
        /// Depth first: each child is added before its own children, so a parent's node is always
        /// registered before any lookup for it.
        /// </summary>
        private void LoadChildren(SingleProjectPathManagerItemLibrary singleProjectItemLibrary, PathManagerItemInfo itemInfoParent)
        {
            foreach (PathManagerItemInfo item in singleProjectItemLibrary.ChildrenFor(itemInfoParent))
            {
                this.AddPathManagerItem(item, itemInfoParent);
                LoadChildren(singleProjectItemLibrary, item);
            }
        }

        private void LoadMilestones(SingleProjectPathManagerItemLibrary singleProjectItemLibrary, IList<PathManagerItemInfo> milestoneItemInfoList)
        {
            foreach (PathManagerItemInfo milestoneItemInfo in milestoneItemInfoList)
                this.AddPathManagerItem(milestoneItemInfo, singleProjectItemLibrary.MilestoneParent(milestoneItemInfo));
        }

        /// <summary>
        /// Chooses the image by AnchorCount: 0 gives index 4, 1 (milestone) gives 5, and anything
        /// else gives 6. The item equal to ItemLibrary.RiskTarget adds 3, so a risk-target
        /// milestone uses 8. Only the AnchorCount 0 branch handles a null itemParent; other kinds
        /// need their parent's node in dicItems. Storing into dicItems replaces any earlier node
        /// for the same item.
        /// </summary>
        private void AddPathManagerItem(PathManagerItemInfo itemNew, PathManagerItemInfo itemParent)
        {
            TreeNode parent = null;
            if (itemParent != null)
                parent = TreeNodeFor(itemParent);

            int riskOffset = 0;
            if (itemNew.PathManagerItem == ItemLibrary.RiskTarget)
            {
                riskOffset = 3;
            }

            // Set the images based on the type of the item
            TreeNode treeNode = null;
            if (itemNew.PathManagerItem.AnchorCount == 0)
            {
                treeNode = parent == null ? treeView.Nodes.Add(itemNew.PathManagerItem.Name) : parent.Nodes.Add(itemNew.PathManagerItem.Name);
                treeNode.ImageIndex = 4 + riskOffset;
                treeNode.SelectedImageIndex = 4 + riskOffset;
            }
            else if (itemNew.PathManagerItem.AnchorCount == 1)  // Milestone
            {
                // Try to insert near the item's parent, not just at the top
                if (itemParent.PathManagerItem.AnchorCount == 0)  // task
                {
                    treeNode = parent.Nodes.Add(itemNew.PathManagerItem.Name);
                }
                else
                {
                    treeNode = parent.Parent.Nodes.Insert(parent.Index + 1, itemNew.PathManagerItem.Name);
                }
                treeNode.ImageIndex = 5 + riskOffset;
                treeNode.SelectedImageIndex = 5 + riskOffset;
            }
            else
            {
                treeNode = parent.Nodes.Add(itemNew.PathManagerItem.Name);
                treeNode.ImageIndex = 6 + riskOffset;
                treeNode.SelectedImageIndex = 6 + riskOffset;
            }

            treeNode.Tag = itemNew;
            dicItems[itemNew] = treeNode;
        }

        public void ClearItems()
        {
            treeView.Nodes.Clear();
            dicItems.Clear();
        }

        /// <summary>
        /// A user selection raises one SelectedItems event for the node's item.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (bTreeViewSelectByCode)
                return;

            PathManagerItemInfo item = (PathManagerItemInfo)e.Node.Tag;
            SelectItemInDiagram(item);
        }

        /// <summary>
        /// For an item that CanAppearInPathView, a user check or uncheck shows or hides that item
        /// alone. Any other node acts as a group: its descendants are flipped, and the items whose
        /// checks changed go out in one event. Ancestors are updated afterwards. Each code-made
        /// change is wrapped in the flag so that the nested AfterCheck calls return early.
        /// </summary>
        private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (bTreeViewCheckActionByCode)
                return;

            PathManagerItemInfo item = (PathManagerItemInfo)e.Node.Tag;
            PathManagerItem realItem = item.PathManagerItem;
            if (e.Node.Checked)
            {
                if (item.CanAppearInPathView)
                {
                    ShowItemInDiagram(item);

                    // Select the item - works best if the item is added to the diagram first
                    bTreeViewSelectByCode = true;// to avoid TreeView_AftreSelect event
                    treeView.SelectedNode = e.Node;
                    bTreeViewSelectByCode = false;// to avoid TreeView_AftreSelect event
                }
                else
                {
                    bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
                    // ChangeChildrenCheck returns only leaf items whose check actually changed, so
                    // ShowItems lists only those.
                    ShowItemInDiagram(ChangeChildrenCheck(e.Node, true));
                    bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event
                }

                bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
                CheckTreeNodeParent(e.Node, true);
                bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event
            }
            else
            {
                if (item.CanAppearInPathView)
                {
                    HideItemInDiagram(item);
                }
                else
                {
                    bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
                    HideItemInDiagram(ChangeChildrenCheck(e.Node, false));
                    bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event
                }

                bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
                CheckTreeNodeParent(e.Node, false);
                bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event
            }
        }

        /// <summary>
        /// Acts on right-clicks only. Add is offered for non-milestones, Delete only for milestones
        /// (AnchorCount 1), and the add-all items and separator for AnchorCount of 1 or more. The
        /// add-all icons use imageList indices 0 and 2 for milestones and 1 and 3 otherwise.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PathManagerItemInfo item = (PathManagerItemInfo)e.Node.Tag;
            PathManagerItem realItem = item.PathManagerItem;
            if (e.Button == MouseButtons.Right)
            {
                bool bShowPopup = true;

                if (bShowPopup)
                {
                    toolStripMenuItem_AddMilestone.Visible = realItem.AnchorCount != 1;
                    toolStripMenuItem_addAllFrom.Visible = realItem.AnchorCount >= 1;
                    toolStripMenuItem_addAllTo.Visible = realItem.AnchorCount >= 1;

                    // Set the images
                    toolStripMenuItem_addAllFrom.Image = imageList.Images[realItem.AnchorCount == 1 ? 0 : 1];
                    toolStripMenuItem_addAllTo.Image = imageList.Images[realItem.AnchorCount == 1 ? 2 : 3];

                    toolStripMenuItem_deleteMilestone.Visible = realItem.AnchorCount == 1;
                    toolStripSeparator1.Visible = realItem.AnchorCount >= 1;
                    contextMenuStripTreeView.Show(treeView, e.Location);

                    treeViewPopUpMenuNodeSelected = e.Node;
                }
            }
        }

        /// <summary>
        /// The node is removed only when the controller reports that the deletion succeeded.
        /// </summary>
        private void toolStripMenuItem_deleteMilestone_Click(object sender, EventArgs e)
        {
            if (Controller.DoDeleteMilestone(ItemInfoFor(treeViewPopUpMenuNodeSelected)))
                treeViewPopUpMenuNodeSelected.Remove();
        }

        /// <summary>
        /// The controller creates a milestone for the right-clicked item; null means none was
        /// created. LoadMilestones then places the new node using the parent the library reports.
        /// </summary>
        private void toolStripMenuItem_AddMilestone_Click(object sender, EventArgs e)
        {
            PathManagerItemInfo itemInfo = Controller.DoCreateMilestone(ItemInfoFor(treeViewPopUpMenuNodeSelected));

            if (itemInfo == null)
                return;

            List<PathManagerItemInfo> listMilestones = new List<PathManagerItemInfo>();
            listMilestones.Add(itemInfo);

            LoadMilestones(ItemLibrary, listMilestones);
        }

        /// <summary>
        /// Collects the clicked item and the items the controller reports as related from it,
        /// keeping only those not already in the diagram. It checks their nodes silently and raises
        /// a single ShowItems for the list.
        /// </summary>
        private void toolStripMenuItem_addAllFrom_Click(object sender, EventArgs e)
        {
            List<PathManagerItemInfo> duplicates = new List<PathManagerItemInfo>();
            PathManagerItemInfo itemInfo = ItemInfoFor(treeViewPopUpMenuNodeSelected);
            if (!itemInfo.IsInCurrentDiagram)
                duplicates.Add(itemInfo);
            foreach (PathManagerItemInfo item in Controller.ItemsRelatedFrom(itemInfo))
            {
                if (!item.IsInCurrentDiagram)
                    duplicates.Add(item);
            }

            bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
            foreach (PathManagerItemInfo item in duplicates)
                TreeNodeFor(item).Checked = true;
            bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event

            ShowItemInDiagram(duplicates);
        }

        /// <summary>
        /// Same as the related-from command, but uses the items the controller reports as related
        /// to the clicked item.
        /// </summary>
        private void toolStripMenuItem_addAllTo_Click(object sender, EventArgs e)
        {
            List<PathManagerItemInfo> duplicates = new List<PathManagerItemInfo>();
            PathManagerItemInfo itemInfo = ItemInfoFor(treeViewPopUpMenuNodeSelected);
            if (!itemInfo.IsInCurrentDiagram)
                duplicates.Add(itemInfo);
            foreach (PathManagerItemInfo item in Controller.ItemsRelatedTo(itemInfo))
            {
                if (!item.IsInCurrentDiagram)
                    duplicates.Add(item);
            }

            bTreeViewCheckActionByCode = true;// to avoid TreeView_AfterCheck event
            foreach (PathManagerItemInfo item in duplicates)
                TreeNodeFor(item).Checked = true;
            bTreeViewCheckActionByCode = false;// to avoid TreeView_AfterCheck event

            ShowItemInDiagram(duplicates);
        }

        /// <summary>
        /// Both overloads wrap a single item or a list in the same event args, so each call raises
        /// exactly one event.
        /// </summary>
        private void ShowItemInDiagram(PathManagerItemInfo itemToShowInfo)
        {
            this.OnShowItems(new PathManagerMultipleItemInfoEventArgs(itemToShowInfo));
        }

        private void ShowItemInDiagram(IList<PathManagerItemInfo> itemsToShowInfo)
        {
            this.OnShowItems(new PathManagerMultipleItemInfoEventArgs(itemsToShowInfo));
        }

        private void SelectItemInDiagram(PathManagerItemInfo itemSelectedInfo)
        {
            this.OnSelectedItems(new PathManagerMultipleItemInfoEventArgs(itemSelectedInfo));
        }

        private void HideItemInDiagram(PathManagerItemInfo itemToHideInfo)
        {
            this.OnHideItems(new PathManagerMultipleItemInfoEventArgs(itemToHideInfo));
        }

        private void HideItemInDiagram(IList<PathManagerItemInfo> itemsToHideInfo)
        {
            this.OnHideItems(new PathManagerMultipleItemInfoEventArgs(itemsToHideInfo));
        }

        /// <summary>
        /// Disposes the images one by one, each time taking the first until none are left, before
        /// the container is disposed. This includes the icons created in LoadFrom.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                while (imageList.Images.Count > 0)
                {
                    imageList.Images[0].Dispose();
                    imageList.Images.RemoveAt(0);
                }

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Helpers

        /// <summary>
        /// Sets the check on the node and its whole subtree. The caller must set
        /// bTreeViewCheckActionByCode first, or each change fires AfterCheck.
        /// </summary>
        private void TreeViewCheckAllNodes(TreeNode node, bool bCheck)
        {
            node.Checked = bCheck;
            foreach (TreeNode kid in node.Nodes)
                TreeViewCheckAllNodes(kid, bCheck);
        }

        /// <summary>
        /// Returns only the items of leaf nodes whose check changed. An inner node that already
        /// equals bCheck stops the descent, so its subtree is left alone. Example: an unchecked
        /// group with leaves A (checked) and B (unchecked), with bCheck true, checks the group and
        /// B and returns [B].
        /// </summary>
        private IList<PathManagerItemInfo> ChangeCheck(TreeNode node, bool bCheck)
        {
            List<PathManagerItemInfo> items = new List<PathManagerItemInfo>();
            if (node.Nodes.Count == 0)
            {
                // At the end
                if (node.Checked != bCheck)
                {
                    node.Checked = bCheck;
                    items.Add((PathManagerItemInfo)node.Tag);
                }
            }
            else
            {
                if (node.Checked != bCheck)
                {
                    node.Checked = bCheck;
                    foreach (TreeNode kid in node.Nodes)
                        items.AddRange(ChangeCheck(kid, bCheck));
                }
            }
            return items;
        }

        /// <summary>
        /// Applies ChangeCheck to each direct child and joins the results; the node itself is left
        /// unchanged.
        /// </summary>
        private IList<PathManagerItemInfo> ChangeChildrenCheck(TreeNode node, bool bCheck)
        {
            List<PathManagerItemInfo> items = new List<PathManagerItemInfo>();
            foreach (TreeNode kid in node.Nodes)
                items.AddRange(ChangeCheck(kid, bCheck));
            return items;
        }

        /// <summary>
        /// When checking, the parent is checked only once all its children are checked, and the
        /// walk repeats upward. When unchecking, every ancestor up to the root is unchecked.
        /// Example: with sibling A checked, checking B checks the parent.
        /// </summary>
        private void CheckTreeNodeParent(TreeNode treeNode, bool bChecked)
        {
            if (treeNode.Parent == null)
                return;

            if (bChecked)
            {
                // Stays true only while every child of the parent is checked.
                bool bOneWithoutCheck = true;
                foreach (TreeNode child in treeNode.Parent.Nodes)
                    bOneWithoutCheck &= child.Checked;
                if (bOneWithoutCheck)
                {
                    treeNode.Parent.Checked = true;
                    CheckTreeNodeParent(treeNode.Parent, true);
                }
            }
            else
            {
                treeNode.Parent.Checked = false;
                CheckTreeNodeParent(treeNode.Parent, false);
            }
        }

        #endregion

        /// <summary>
        /// Raises this control's KeyDown for keys pressed while the tree has focus, so the owner
        /// sees them.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            
            OnKeyDown(e);
        }
    }
}
