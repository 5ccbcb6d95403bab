/*
 * Shows, inside one collapsable toolbar, a checkable portfolio tree, one checkable item tree for
 * each loaded project and a panel of project-to-project dependencies. Checking a portfolio project
 * loads it into the item library and builds its tree, toolbar entry and dependency node;
 * unchecking tears these down again. Checking items in a project tree raises ShowItems or
 * HideItems for the diagram, and the controller calls back through UpdateItemStatus, SelectItems
 * and UpdateProjectStatus to keep the marks in step. Two flags mute the check handlers of the
 * project trees and of the portfolio tree while code changes checks, and a third mutes selection
 * echoes. LoadFrom must run before the trees are used, because it sets the item library and builds
 * the dependency panel and the portfolio tree.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.CollapsableToolbars;
using Selledor.Baseline.GUI.Common.Events;
using Selledor.Baseline.GUI.PathManager.Utils;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Events;
using Project = Selledor.Baseline.ProjectModel.Project;

#endregion

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// User control that keeps the portfolio tree, the per-project trees and the dependency panel
    /// in step with the controller and the item library, and reports user actions to the diagram
    /// through its events.
    /// </summary>
    public class MultipleProjectTreeView : UserControl, IDiagramItemHandler
    {
        /// <summary>
        /// Maps each loaded project root to its node in the dependency panel. AddProject fills it
        /// and RemoveProject empties it; the relationship handlers check both ends here before
        /// drawing or removing a link.
        /// </summary>
        private Dictionary<PathManagerItemInfo, DependencyNode> dicDependencyNodes =
            new Dictionary<PathManagerItemInfo, DependencyNode>();

        /// <summary>
        /// Maps every item and milestone info of the loaded projects to its tree node.
        /// AddPathManagerItem fills it, and TreeNodeFor indexes it directly, so asking for an item
        /// that is not loaded throws KeyNotFoundException.
        /// </summary>
        private Dictionary<PathManagerItemInfo, TreeNode> dicItems = new Dictionary<PathManagerItemInfo, TreeNode>();

        /// <summary>
        /// One toolbar entry per loaded project root; the entry's Tag points back at the root so
        /// that closing the entry can find the project to unload.
        /// </summary>
        private Dictionary<PathManagerItemInfo, CollapsableToolbarItem> dicToolbarItems =
            new Dictionary<PathManagerItemInfo, CollapsableToolbarItem>();

        /// <summary>
        /// Maps the id of each project shown in the portfolio tree to its node; portfolio (folder)
        /// nodes are not stored. The Checked state of these nodes is what UpdateProjectStatus
        /// treats as whether a project is loaded, and the map is rebuilt on every
        /// FillPortfolioTree.
        /// </summary>
        private Dictionary<Guid, TreeNode> dicRootsToPortfolioTreeNodes = new Dictionary<Guid, TreeNode>();
        private MultipleProjectPathManagerItemLibrary itemLibrary;
        private MultipleProjectPathManagerController controller;

        /// <summary>
        /// Set while code changes check marks in the project trees, so BeforeCheck and AfterCheck
        /// return at once and do not raise ShowItems or HideItems a second time.
        /// </summary>
        private bool bTreeViewCheckActionByCode;
        /// <summary>
        /// Set while code changes selection in the project trees, so AfterSelect does not send that
        /// selection back to the diagram.
        /// </summary>
        private bool bTreeViewSelectByCode;
        /// <summary>
        /// Only forwarded to the Enabled state of the dependency panel.
        /// </summary>
        private bool bReadOnly;

        /// <summary>
        /// Created by CreatePortfolioTree, which LoadFrom calls; null before that.
        /// </summary>
        private TreeView treeViewPortfolio;
        /// <summary>
        /// One tree per loaded project, in the order they were added; used to clear selection
        /// across projects, to place new toolbar entries and in SelectItems.
        /// </summary>
        private List<TreeView> treeViews = new List<TreeView>();
        /// <summary>
        /// Node last right-clicked; the two context menu handlers read their item from it.
        /// </summary>
        private TreeNode treeNodeSelectedMenu;
        /// <summary>
        /// Each project tree's own image list, filled with icons in that project's colours.
        /// </summary>
        private Dictionary<TreeView, ImageList> dicImageListsForTreeViews = new Dictionary<TreeView, ImageList>();

        /// <summary>
        /// Dependency panel, created in LoadFrom; the handlers that touch it assume LoadFrom has
        /// run.
        /// </summary>
        private Dependencies dependencies;
        /// <summary>
        /// Set while code changes check marks in the portfolio tree or rebuilds it, so its
        /// BeforeCheck and AfterCheck handlers return without loading or unloading projects.
        /// </summary>
        private bool bIgnoreProtfolioNodeCheck;

        private IContainer components;
        private CollapsableToolbar collapsableToolbar;
        private ImageList imageList;
        private ContextMenuStrip contextMenuStripTreeView;
        private ToolStripMenuItem toolStripMenuItem_addAllFrom;
        private ToolStripMenuItem toolStripMenuItem_addAllTo;

        /// <summary>
        /// Creates a new instance of a MultipleProjectTreeView.
        /// </summary>
        public MultipleProjectTreeView(MultipleProjectPathManagerController controller)
        {
            // Controller events are subscribed before InitializeComponent and removed again in
            // Dispose.
            this.controller = controller;
            Controller.ProjectToProjectRelationshipAdded += controller_ProjectToProjectRelationshipAdded;
            Controller.ProjectToProjectRelationshipRemoved += controller_ProjectToProjectRelationshipRemoved;
            Controller.ProjectAdded += controller_ProjectAdded;
            Controller.ProjectRemoving += controller_ProjectRemoving;
            Controller.ProjectChanged += controller_ProjectChanged;
            Controller.PortfolioSchemaChanged += controller_PortfolioSchemaChanged;

            InitializeComponent();
        }

        /// <summary>
        /// Always reports false and ignores any value assigned.
        /// </summary>
        public bool RenderMenuesOldStyle
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Has no work to do in this control.
        /// </summary>
        public void RefreshLanguage()
        {
        }

        public bool ReadOnly
        {
            get { return bReadOnly; }
            set
            {
                if (value == ReadOnly)
                {
                    return; // Dont do anything if it is the same value
                }
                if (value)
                {
                    bReadOnly = value;
                }
                else
                {
                    bReadOnly = value;
                }

                // The panel is null until LoadFrom, which reads ReadOnly when it creates the
                // panel, so a value set earlier still takes effect.
                if (dependencies != null)
                {
                    dependencies.Enabled = !value;
                }
            }
        }

        /// <summary>
        /// Pushes the colour to every child tree and to the dependency panel; trees created later
        /// take BackColor when AddProjectItems or CreatePortfolioTree builds them.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                foreach (TreeView t in treeViews)
                {
                    t.BackColor = value;
                }
                // InitializeComponent assigns BackColor before the portfolio tree and the
                // dependency panel exist, so both may still be null here.
                if (treeViewPortfolio != null)
                {
                    treeViewPortfolio.BackColor = value;
                }
                if (dependencies != null)
                {
                    dependencies.BackColor = value;
                }
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Renames the portfolio node and, if the project is loaded, its toolbar entry and the node
        /// of its WBS summary root. When more than the name changed and the project is loaded, it
        /// swaps the old Project instance for the new one: it records diagram positions by item
        /// Guid, unloads the old instance, loads the new one and reapplies the positions. Example:
        /// a task with Guid G placed at (40, 80) in the current diagram gets LastPathViewPosition
        /// (40, 80) in the new project and its node checked again.
        /// </summary>
        private void controller_ProjectChanged(object sender, PathManagerProjectEventArgs e)
        {
            // Indexes the map directly, so the project must be in the portfolio tree.
            dicRootsToPortfolioTreeNodes[e.Project.Id].Text = e.Project.Name;

            // A null root means the project is not loaded, so only the portfolio text changes.
            PathManagerItemInfo itemInfo = ItemLibrary.RootFor(e.Project);

            if (itemInfo != null)
            {
                // It is selected
                dicToolbarItems[ItemLibrary.RootFor(e.Project)].Title = e.Project.Name;

                TreeNodeFor(ItemLibrary.ItemInfoFromGuid(e.Project.WbsSummaryRoot.Id)).Text = e.Project.Name;
            }

            if (!e.NameOnly && dicRootsToPortfolioTreeNodes[e.Project.Id].Checked)
            {
                // It is selected
                Project projectOld = null;
                // Finds the Project instance the library currently holds, which the items recorded
                // below belong to.
                foreach (PathManagerItemInfo portfolioItem in ItemLibrary.Roots)
                {
                    if (portfolioItem.PathManagerItem.Project.Id == e.Project.Id)
                    {
                        projectOld = portfolioItem.PathManagerItem.Project;
                        break;
                    }
                }

                // Get Locations in the Diagram from the old project
                Dictionary<Guid, Dictionary<PathManagerDiagram, Point>> dicLocationsAcrossDiagrams =
                    new Dictionary<Guid, Dictionary<PathManagerDiagram, Point>>();

                // dic keeps positions only from the current diagram, while
                // dicLocationsAcrossDiagrams keeps each item's locations in all diagrams.
                Dictionary<Guid, Point> dic = new Dictionary<Guid, Point>();
                IList<PathManagerItemInfo> itemInfoList = ItemLibrary.ItemsInfoForProject(projectOld);

                foreach (PathManagerItemInfo itemInfo2 in itemInfoList)
                {
                    if (itemInfo2.CanAppearInPathView)
                    {
                        if (itemInfo2.IsInCurrentDiagram)
                        {
                            dic.Add(itemInfo2.PathManagerItem.Guid, itemInfo2.PathViewNode.Location);
                        }
                        dicLocationsAcrossDiagrams.Add(itemInfo2.PathManagerItem.Guid, itemInfo2.LocationsInDiagrams);
                    }
                }

                // Update old project to false
                UpdateProjectStatus(projectOld, false);
                // Update new project to true
                UpdateProjectStatus(e.Project, true);

                // The unload runs first because it unchecks the portfolio node; the load call then
                // sees a changed state and does not return early. The new instance's items are
                // then matched to the recorded ones by Guid.
                itemInfoList = ItemLibrary.ItemsInfoForProject(e.Project);

                foreach (PathManagerItemInfo itemInfo2 in itemInfoList)
                {
                    if (itemInfo2.CanAppearInPathView)
                    {
                        // In the new project, if it was in the diagram and not a milestone, locate it
                        if (dic.ContainsKey(itemInfo2.PathManagerItem.Guid))
                        {
                            // The position is set before the node is checked, because the check is
                            // made without the mute flag: AfterCheck fires and raises ShowItems,
                            // and the diagram can then place the item at its old spot.
                            itemInfo2.LastPathViewPosition = dic[itemInfo2.PathManagerItem.Guid];
                            dicItems[itemInfo2].Checked = true;
                        }

                        // The there is a little problem here with new milestone that are not in previous project
                        if (dicLocationsAcrossDiagrams.ContainsKey(itemInfo2.PathManagerItem.Guid))
                        {
                            // Locations in the other diagrams are only copied over; they do not
                            // raise any show event.
                            itemInfo2.UpdateLocationsInNonCurrentDiagrams(
                                dicLocationsAcrossDiagrams[itemInfo2.PathManagerItem.Guid]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A link is removed from the panel only when both projects are loaded; otherwise neither
        /// end has a node.
        /// </summary>
        private void controller_ProjectToProjectRelationshipRemoved(object sender, PathManagerAssociationEventArgs e)
        {
            if (dicDependencyNodes.ContainsKey(e.Source) &&
                dicDependencyNodes.ContainsKey(e.Target))
            {
                dependencies.RemoveDependency(dicDependencyNodes[e.Source], dicDependencyNodes[e.Target]);
            }
        }

        /// <summary>
        /// A link is drawn only when both projects are loaded; links to projects loaded later are
        /// added by the sweeps in the load paths.
        /// </summary>
        private void controller_ProjectToProjectRelationshipAdded(object sender, PathManagerAssociationEventArgs e)
        {
            if (dicDependencyNodes.ContainsKey(e.Source) &&
                    dicDependencyNodes.ContainsKey(e.Target))
            {
                dependencies.AddDependency(dicDependencyNodes[e.Source], dicDependencyNodes[e.Target]);
            }
        }

        /// <summary>
        /// A new project changes the portfolio structure, so the whole portfolio tree is rebuilt.
        /// </summary>
        private void controller_ProjectAdded(object sender, PathManagerProjectEventArgs e)
        {
            FillPortfolioTree();
        }

        /// <summary>
        /// Rebuilds the portfolio tree, since entities may have been added, removed or moved.
        /// </summary>
        private void controller_PortfolioSchemaChanged(object sender, PathManagerProjectEventArgs e)
        {
            FillPortfolioTree();
        }

        /// <summary>
        /// The project is unloaded while its portfolio node still exists, because
        /// UpdateProjectStatus looks it up; only then is the tree rebuilt without it.
        /// </summary>
        private void controller_ProjectRemoving(object sender, PathManagerProjectEventArgs e)
        {
            UpdateProjectStatus(e.Project, false);
            FillPortfolioTree();
        }

        /// <summary>
        /// Returns the item followed by all its descendants from ChildrenFor, depth first, with
        /// each parent before its children. Example: root R with children A (child A1) and B gives
        /// [R, A, A1, B]. Milestones are not included; RemoveProject adds them separately.
        /// </summary>
        private List<PathManagerItemInfo> AllChildrenForProject(PathManagerItemInfo itemInfo)
        {
            List<PathManagerItemInfo> list = new List<PathManagerItemInfo>();
            list.Add(itemInfo);

            foreach (PathManagerItemInfo childInfo in ItemLibrary.ChildrenFor(itemInfo))
            {
                list.AddRange(AllChildrenForProject(childInfo));
            }

            return list;
        }

        #region DependencyView events

        /// <summary>
        /// The panel asks the controller to unlink the two project roots stored in the node Tags; a
        /// refusal cancels the removal, so the panel only drops links the controller has removed.
        /// </summary>
        private void dependencies_DependencyRemove(object sender, DependencyEventArgs e)
        {
            e.Cancel = !Controller.DoProjectToProjectUnlink((PathManagerItemInfo) e.Source.Tag, (PathManagerItemInfo) e.Target.Tag);
        }

        /// <summary>
        /// Same as removal: the link stays in the panel only if the controller accepts it.
        /// </summary>
        private void dependencies_DependencyAdd(object sender, DependencyEventArgs e)
        {
            e.Cancel = !Controller.DoProjectToProjectLink((PathManagerItemInfo) e.Source.Tag, (PathManagerItemInfo) e.Target.Tag);
        }

        #endregion

        #region TreeView events

        /// <summary>
        /// Keys in a project tree are handled like keys in the portfolio tree, so they report the
        /// selected portfolio entity.
        /// </summary>
        private void treeViewProject_KeyDown(object sender, KeyEventArgs e)
        {
            TryKeyboardDown(e.KeyCode, e.Modifiers);
        }

        /// <summary>
        /// On a right click, selects the node under the mouse and tells the diagram directly,
        /// remembers the node for the menu handlers, and shows the two add-related entries only for
        /// items with at least one anchor. With exactly one anchor the images at indices 0 and 2
        /// (the milestone keys) are used, otherwise indices 1 and 3.
        /// </summary>
        private void treeViewProject_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PathManagerItemInfo itemInfo = ItemInfoFor(e.Node);
            if (e.Button == MouseButtons.Right)
            {

                // Selection echo is muted because SelectItemInDiagram is called explicitly on the
                // next line.
                bTreeViewSelectByCode = true;
                e.Node.TreeView.SelectedNode = e.Node;
                SelectItemInDiagram(itemInfo);
                bTreeViewSelectByCode = false;

                treeNodeSelectedMenu = e.Node;

                toolStripMenuItem_addAllFrom.Visible = itemInfo.PathManagerItem.AnchorCount >= 1;
                toolStripMenuItem_addAllTo.Visible = itemInfo.PathManagerItem.AnchorCount >= 1;

                toolStripMenuItem_addAllFrom.Image =
                    imageList.Images[itemInfo.PathManagerItem.AnchorCount == 1 ? 0 : 1];
                toolStripMenuItem_addAllTo.Image =
                    imageList.Images[itemInfo.PathManagerItem.AnchorCount == 1 ? 2 : 3];

                contextMenuStripTreeView.Show((Control) sender, e.Location);
            }
        }

        /// <summary>
        /// A selection made by the user goes to the diagram, then the other project trees lose
        /// their selection so one node at most is selected across all projects. The flag is set
        /// while clearing so any AfterSelect those trees raise returns early.
        /// </summary>
        private void treeViewProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (bTreeViewSelectByCode)
            {
                return;
            }

            PathManagerItemInfo itemInfo = (PathManagerItemInfo) e.Node.Tag;
            SelectItemInDiagram(itemInfo);

            // Unselect all other treeviews from other root nodes
            bTreeViewSelectByCode = true;
            foreach (TreeView t in treeViews)
            {
                if (t != e.Node.TreeView)
                {
                    t.SelectedNode = null;
                }
            }
            bTreeViewSelectByCode = false;
        }

        /// <summary>
        /// Before a user checks a node that has children, counts its leaf descendants and asks for
        /// confirmation when there are more than 30; answering anything but Yes cancels the check.
        /// Example: 31 leaves prompt, 30 do not. Unchecking never prompts.
        /// </summary>
        private void treeViewProject_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            TreeView treeView = (TreeView) sender;
            if (bTreeViewCheckActionByCode)
            {
                return;
            }

            if (!e.Node.Checked && e.Node.Nodes.Count > 0)
            {
                IList<TreeNode> nodeList = AllDescendantsForNode(e.Node).FindAll(
                    delegate(TreeNode t) { return t.Nodes.Count == 0; });

                if (nodeList.Count > 30)
                {
                    if (
                        PathManagerMessageBox.Show(
                            "You are about to add " + nodeList.Count +
                            " item to the diagram, this may take a while. Are you sure yo want to continue?",
                            "PathManager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                        DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a check made by the user. An item that can appear in the diagram is shown or
        /// hidden alone; any other node flips all its descendants and shows or hides, in one event,
        /// only the leaves whose mark actually changed. Ancestors are then updated. The mute flag
        /// is held around each code-driven change so those marks do not re-enter this handler.
        /// </summary>
        private void treeViewProject_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeView treeViewProject = (TreeView) sender;

            if (bTreeViewCheckActionByCode)
            {
                return;
            }

            PathManagerItemInfo itemInfo = (PathManagerItemInfo) e.Node.Tag;
            PathManagerItem item = itemInfo.PathManagerItem;

            if (e.Node.Checked)
            {
                if (itemInfo.CanAppearInPathView)
                {
                    ShowItemInDiagram(itemInfo);

                    // The newly shown node is selected and the other trees are cleared, with
                    // selection echo muted.
                    bTreeViewSelectByCode = true;
                    treeViewProject.SelectedNode = e.Node;

                    // Unselect all other treeviews from other root nodes
                    foreach (TreeView t in treeViews)
                    {
                        if (t != treeViewProject)
                        {
                            t.SelectedNode = null;
                        }
                    }

                    bTreeViewSelectByCode = false;
                }
                else
                {
                    bTreeViewCheckActionByCode = true;
                    // Example: a summary S with leaves a (checked) and b (unchecked); checking S
                    // flips only b, so ShowItems receives [b].
                    ShowItemInDiagram(NodesToTags<PathManagerItemInfo>(ChangeChildrenCheck(e.Node, true)));
                    bTreeViewCheckActionByCode = false;
                }

                bTreeViewCheckActionByCode = true;
                // Parents become checked only when all their siblings are checked.
                CheckTreeNodeParent(e.Node, true);
                bTreeViewCheckActionByCode = false;
            }
            else
            {
                if (itemInfo.CanAppearInPathView)
                {
                    // Hides only this item; its ancestors are unchecked below.
                    HideItemInDiagram(itemInfo);
                }
                else
                {
                    bTreeViewCheckActionByCode = true;
                    HideItemInDiagram(NodesToTags<PathManagerItemInfo>(ChangeChildrenCheck(e.Node, false)));
                    bTreeViewCheckActionByCode = false;
                }

                bTreeViewCheckActionByCode = true;
                CheckTreeNodeParent(e.Node, false);
                bTreeViewCheckActionByCode = false;
            }
        }

        /// <summary>
        /// Gathers the clicked item and the items the controller reports as related from it,
        /// skipping those already in the current diagram. Their nodes are checked with the handler
        /// muted, so a single ShowItems event carries the whole batch instead of one per node.
        /// </summary>
        private void toolStripMenuItem_addAllFrom_Click(object sender, EventArgs e)
        {
            List<PathManagerItemInfo> nodesToCheck = new List<PathManagerItemInfo>();

            PathManagerItemInfo itemInfo = ItemInfoFor(treeNodeSelectedMenu);

            if (!itemInfo.IsInCurrentDiagram)
            {
                nodesToCheck.Add(itemInfo);
            }

            IList<PathManagerItemInfo> childrenDirect =
                Controller.ItemsRelatedFrom(ItemInfoFor(treeNodeSelectedMenu));

            foreach (PathManagerItemInfo childInfo in childrenDirect)
            {
                if (!childInfo.IsInCurrentDiagram)
                {
                    nodesToCheck.Add(childInfo);
                }
            }

            bTreeViewCheckActionByCode = true;
            foreach (PathManagerItemInfo itemInfoToCheck in nodesToCheck)
            {
                TreeNodeFor(itemInfoToCheck).Checked = true;
            }
            bTreeViewCheckActionByCode = false;

            ShowItemInDiagram(nodesToCheck);
        }

        /// <summary>
        /// Mirror of the handler above, using the items the controller reports as related to the
        /// clicked one.
        /// </summary>
        private void toolStripMenuItem_addAllTo_Click(object sender, EventArgs e)
        {
            List<PathManagerItemInfo> nodesToCheck = new List<PathManagerItemInfo>();

            PathManagerItemInfo itemInfo = ItemInfoFor(treeNodeSelectedMenu);

            if (!itemInfo.IsInCurrentDiagram)
            {
                nodesToCheck.Add(itemInfo);
            }

            IList<PathManagerItemInfo> childrenDirect =
                Controller.ItemsRelatedTo(ItemInfoFor(treeNodeSelectedMenu));

            foreach (PathManagerItemInfo childInfo in childrenDirect)
            {
                if (!childInfo.IsInCurrentDiagram)
                {
                    nodesToCheck.Add(childInfo);
                }
            }

            bTreeViewCheckActionByCode = true;
            foreach (PathManagerItemInfo itemInfoToCheck in nodesToCheck)
            {
                TreeNodeFor(itemInfoToCheck).Checked = true;
            }
            bTreeViewCheckActionByCode = false;

            ShowItemInDiagram(nodesToCheck);
        }

        /// <summary>
        /// Tags in project trees are set to PathManagerItemInfo by AddPathManagerItem.
        /// </summary>
        private PathManagerItemInfo ItemInfoFor(TreeNode treeNode)
        {
            return (PathManagerItemInfo) treeNode.Tag;
        }

        /// <summary>
        /// Direct index, so an item that has no node in any loaded tree throws
        /// KeyNotFoundException.
        /// </summary>
        private TreeNode TreeNodeFor(PathManagerItemInfo itemInfo)
        {
            return dicItems[itemInfo];
        }

        /// <summary>
        /// Raises a double-click event with the portfolio entity and a screen rectangle made from
        /// the node bounds moved down by one item height, converted with this control's
        /// RectangleToScreen.
        /// </summary>
        private void treeViewPortfolio_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnPortfolioEntityDoubleClick(
                new ItemEventArgs<PortfolioEntityWithRect>(
                    new PortfolioEntityWithRect(Controller.PortfolioEntityFromGuid((Guid)e.Node.Tag),
                                                             RectangleToScreen(
                                                                 new Rectangle(e.Node.Bounds.X,
                                                                               e.Node.Bounds.Y +
                                                                               treeViewPortfolio.ItemHeight,
                                                                               e.Node.Bounds.Width,
                                                                               e.Node.Bounds.Height)))));
        }

        private void treeViewPortfolio_KeyDown(object sender, KeyEventArgs e)
        {
            TryKeyboardDown(e.KeyCode, e.Modifiers);
        }

        /// <summary>
        /// A null node, or one cleared by code, reports a null entity.
        /// </summary>
        private void treeViewPortfolio_AfterSelect(object sender, TreeViewEventArgs e)
        {
            PortfolioEntity entity = null;

            if (e.Node != null)
            {
                entity = Controller.PortfolioEntityFromGuid((Guid) e.Node.Tag);
            }

            OnPortfolioEntitySelected(new ItemEventArgs<PortfolioEntity>(entity));
        }

        /// <summary>
        /// Selects the clicked node first, so listeners receive the selection event before the
        /// mouse event; the rectangle is built the same way as for a double click.
        /// </summary>
        private void treeViewPortfolio_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            treeViewPortfolio.SelectedNode = e.Node;
            OnPortfolioEntityMouseUp(
                new ItemMouseEventArgs<PortfolioEntityWithRect>(
                    new PortfolioEntityWithRect(Controller.PortfolioEntityFromGuid((Guid)e.Node.Tag),
                                                             RectangleToScreen(
                                                                 new Rectangle(e.Node.Bounds.X,
                                                                               e.Node.Bounds.Y +
                                                                               treeViewPortfolio.ItemHeight,
                                                                               e.Node.Bounds.Width,
                                                                               e.Node.Bounds.Height))), e.Button,
                    e.Clicks, e.X, e.Y, e.Delta));
        }

        /// <summary>
        /// Like the project tree prompt, but the threshold is more than 5 leaf projects, since each
        /// one loads a whole project.
        /// </summary>
        private void treeViewPortfolio_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (bIgnoreProtfolioNodeCheck)
            {
                return;
            }

            if (!(e.Node.Checked) && e.Node.Nodes.Count > 0)
            {
                IList<TreeNode> nodeList = AllDescendantsForNode(e.Node).FindAll(
                    delegate(TreeNode t) { return t.Nodes.Count == 0; });

                if (nodeList.Count > 5)
                {
                    if (
                        PathManagerMessageBox.Show(
                            "You are about to add " + nodeList.Count +
                            " projects to the PathManager, this may take a while. Are you sure yo want to continue?",
                            "PathManager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                        DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a check made by the user in the portfolio tree. Checking a leaf loads its
        /// project into the library and builds its UI; checking a portfolio checks all its
        /// descendants and loads each leaf whose mark changed. Unchecking mirrors this. Ancestors
        /// are updated afterwards with the handlers muted.
        /// </summary>
        private void treeViewPortfolio_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (bIgnoreProtfolioNodeCheck)
            {
                return;
            }

            TreeView treeView = (TreeView) sender;

            if (e.Node.Checked)
            {
                // A node without children is handled as a project, and its Tag holds the project
                // id.
                if (e.Node.Nodes.Count == 0)
                {
                    Project project = Controller.ProjectFromGuid((Guid)e.Node.Tag);
                    ItemLibrary.AddProject(Controller.ProjectLinkFor(project.Id), project);
                    AddProject(ItemLibrary.RootFor(project));
                }
                else
                {
                    bIgnoreProtfolioNodeCheck = true;
                    IList<Guid> projectList =
                        NodesToTags<Guid>(ChangeChildrenCheck(e.Node, true));

                    foreach (Guid guidProject in projectList)
                    {
                        Project project = Controller.ProjectFromGuid(guidProject);
                        ItemLibrary.AddProject(Controller.ProjectLinkFor(guidProject), project);
                        AddProject(ItemLibrary.RootFor(project));
                    }

                    bIgnoreProtfolioNodeCheck = false;
                }

                // Check that all dependencies have been added
                foreach(GenericPathManagerAssociation pmAssociation in Controller.ProjectToProjectAssociations())
                {
                    if (dependencies.DependencyFor(dicDependencyNodes[pmAssociation.Source],
                                  dicDependencyNodes[pmAssociation.Target]) == null)
                    {
                        dependencies.AddDependency(dicDependencyNodes[pmAssociation.Source],
                                      dicDependencyNodes[pmAssociation.Target]);
                    }
                }

                bIgnoreProtfolioNodeCheck = true;
                CheckTreeNodeParent(e.Node, true);
                bIgnoreProtfolioNodeCheck = false;
            }
            else
            {
                if (e.Node.Nodes.Count == 0)
                {
                    Project project = Controller.ProjectFromGuid((Guid) e.Node.Tag);
                    // The UI is removed before the library entry, since RemoveProject needs
                    // RootFor to still find the root.
                    RemoveProject(ItemLibrary.RootFor(project));
                    ItemLibrary.RemoveProject(project);
                }
                else
                {
                    bIgnoreProtfolioNodeCheck = true;

                    IList<Guid> projectList = NodesToTags<Guid>(ChangeChildrenCheck(e.Node, false));

                    foreach (Guid guidProject in projectList)
                    {
                        Project project = Controller.ProjectFromGuid(guidProject);
                        RemoveProject(ItemLibrary.RootFor(project));
                        ItemLibrary.RemoveProject(project);
                    }

                    bIgnoreProtfolioNodeCheck = false;
                }

                bIgnoreProtfolioNodeCheck = true;
                CheckTreeNodeParent(e.Node, false);
                bIgnoreProtfolioNodeCheck = false;
            }
        }
        #endregion

        #region Events Controller --> Views
        #endregion

        /// <summary>
        /// Raises a key event for the selected portfolio entity, if any; keys in any tree end here
        /// and the modifiers are not passed on.
        /// </summary>
        internal void TryKeyboardDown(Keys keyCode, Keys modifiers)
        {
            PortfolioEntity entity = null;

            if (treeViewPortfolio.SelectedNode != null)
            {
                entity = Controller.PortfolioEntityFromGuid((Guid)treeViewPortfolio.SelectedNode.Tag);
                OnPortfolioEntityKeyDown(new ItemKeyEventArgs<PortfolioEntity>(entity, keyCode));
            }
        }

        /// <summary>
        /// Builds the portfolio tree, wires its handlers, puts it first in the toolbar and fills
        /// it. It uses the shared image list, so indices 5 and 6 match the portfolio and portfolio
        /// project images.
        /// </summary>
        private void CreatePortfolioTree()
        {
            treeViewPortfolio = new TreeView();
            treeViewPortfolio.HideSelection = false;
            treeViewPortfolio.CheckBoxes = true;
            treeViewPortfolio.AfterCheck += treeViewPortfolio_AfterCheck;
            treeViewPortfolio.BeforeCheck += treeViewPortfolio_BeforeCheck;
            treeViewPortfolio.NodeMouseClick += treeViewPortfolio_NodeMouseClick;
            treeViewPortfolio.AfterSelect += treeViewPortfolio_AfterSelect;
            treeViewPortfolio.KeyDown += treeViewPortfolio_KeyDown;
            treeViewPortfolio.NodeMouseDoubleClick += treeViewPortfolio_NodeMouseDoubleClick;

            treeViewPortfolio.BorderStyle = BorderStyle.None;
            treeViewPortfolio.ImageList = imageList;
            treeViewPortfolio.BackColor = BackColor;

            // Add this control in the first place in the shortcut toolbar
            collapsableToolbar.AddItemAtIndex("Portfolio", treeViewPortfolio, 0,
                                              Color.FromArgb(201, 216, 216));
            FillPortfolioTree();
        }

        /// <summary>
        /// Rebuilds the portfolio tree from the schema while keeping the selected node and the
        /// visible projects. Handlers are muted for the whole rebuild, since creating nodes sets
        /// check marks. Only project nodes are in the map, so a selected portfolio node is not
        /// reselected; with no selection the Guid stays empty and nothing is matched.
        /// </summary>
        private void FillPortfolioTree()
        {
            bIgnoreProtfolioNodeCheck = true;
            Guid selectedNodeGuid = new Guid();

            if (treeViewPortfolio.SelectedNode != null)
            {
                selectedNodeGuid = (Guid) treeViewPortfolio.SelectedNode.Tag;
            }

            List<Guid> projectsViewable = new List<Guid>();

            // Remembers which project nodes are shown now, so EnsureVisible can expand the same
            // ones again after the rebuild.
            foreach (KeyValuePair<Guid, TreeNode> kvp in dicRootsToPortfolioTreeNodes)
            {
                if (kvp.Value.IsVisible)
                {
                    projectsViewable.Add(kvp.Key);
                }
            }

            treeViewPortfolio.Nodes.Clear();
            dicRootsToPortfolioTreeNodes.Clear();

            CreatePortfolioTreeNodeFor(controller.PortfolioSchema.Root, treeViewPortfolio, null);

            // Expands the root so its first level is shown.
            if (treeViewPortfolio.Nodes.Count > 0)
            {
                treeViewPortfolio.Nodes[0].Expand();
            }

            if (dicRootsToPortfolioTreeNodes.ContainsKey(selectedNodeGuid))
            {
                treeViewPortfolio.SelectedNode = dicRootsToPortfolioTreeNodes[selectedNodeGuid];
            }

            foreach (Guid gPortfolioEntity in projectsViewable)
            {
                if (dicRootsToPortfolioTreeNodes.ContainsKey(gPortfolioEntity))
                {
                    dicRootsToPortfolioTreeNodes[gPortfolioEntity].EnsureVisible();
                }
            }

            bIgnoreProtfolioNodeCheck = false;

            // The tree is disabled when there is no root, or the root has no children.
            if (treeViewPortfolio.Nodes.Count > 0)
            {
                treeViewPortfolio.Enabled = treeViewPortfolio.Nodes[0].Nodes.Count > 0;
            }
            else
            {
                treeViewPortfolio.Enabled = false;
            }
        }

        /// <summary>
        /// Adds a node for the entity, tagged with its Id, and recurses into portfolio children
        /// (null treated as empty) with image 5. Any other entity gets image 6, goes into the
        /// project map and is checked when the library already holds a root for it. Parents settle
        /// as children are added. Example: portfolio P with A loaded and B not; adding A checks P
        /// since its only child is checked, and adding B unchecks P again.
        /// </summary>
        private void CreatePortfolioTreeNodeFor(PortfolioEntity portfolioEntity, TreeView treeViewPortfolio,
                                                TreeNode nodeParent)
        {
            TreeNode node;

            if (nodeParent == null)
            {
                node = treeViewPortfolio.Nodes.Add(portfolioEntity.Name);
            }
            else
            {
                node = nodeParent.Nodes.Add(portfolioEntity.Name);
            }

            node.Tag = portfolioEntity.Id;

            if (portfolioEntity is Selledor.Baseline.Portfolio.Portfolio)
            {
                foreach (PortfolioEntity portfolioEntityChild in ((Selledor.Baseline.Portfolio.Portfolio) portfolioEntity).Children ?? new List<PortfolioEntity>())
                {
                    CreatePortfolioTreeNodeFor(portfolioEntityChild, treeViewPortfolio, node);
                }


                node.ImageIndex = 5;
                node.SelectedImageIndex = 5;
            }
            else
            {
                // check if it is in the project list
                bool bProjectInList = false;

                foreach (PathManagerItemInfo itemInfo in ItemLibrary.Roots)
                {
                    if (itemInfo.PathManagerItem.Project.Id == portfolioEntity.Id)
                    {
                        bProjectInList = true;
                        break;
                    }
                }

                node.ImageIndex = 6;
                node.SelectedImageIndex = 6;

                dicRootsToPortfolioTreeNodes[portfolioEntity.Id] = node;
                node.Checked = bProjectInList;
            }

            CheckTreeNodeParent(node, node.Checked);
        }

        /// <summary>
        /// Builds the project's tree and toolbar entry, then a dependency node named after the root
        /// item and drawn in the task colour. The node's Tag links back to the root for the
        /// dependency add and remove handlers.
        /// </summary>
        private void AddProject(PathManagerItemInfo itemInfoRoot)
        {
            // Add the collapsable toolbar
            AddProjectItems(itemInfoRoot);

            // Add the node for the dependency
            DependencyNode dependencyNode = dependencies.AddDependencyNode(itemInfoRoot.PathManagerItem.Name,
                                              ItemLibrary.ColorForRoot(itemInfoRoot).Task.
                                                  MainColor);
            dependencyNode.Tag = itemInfoRoot;
            dicDependencyNodes[itemInfoRoot] = dependencyNode;
        }

        /// <summary>
        /// Loads or unloads a project so that it matches bInTreeview, using the portfolio node's
        /// check as the current state; nothing happens when they already match. On load, missing
        /// dependencies are drawn. Finally the node and its ancestors are marked with the portfolio
        /// handlers muted, so the change is not applied twice.
        /// </summary>
        public void UpdateProjectStatus(Project project, bool bInTreeview)
        {
            // Check if the project state has changed
            if (dicRootsToPortfolioTreeNodes[project.Id].Checked == bInTreeview)
            {
                return;
            }

            if (!bInTreeview)
            {
                // Remove
                RemoveProject(ItemLibrary.RootFor(project));
                ItemLibrary.RemoveProject(project);
            }
            else
            {
                // Add
                ItemLibrary.AddProject(Controller.ProjectLinkFor(project.Id), project);
                AddProject(ItemLibrary.RootFor(project));

                // Check that all dependencies have been added
                foreach (GenericPathManagerAssociation pmAssociation in Controller.ProjectToProjectAssociations())
                {
                    if (dependencies.DependencyFor(dicDependencyNodes[pmAssociation.Source],
                                  dicDependencyNodes[pmAssociation.Target]) == null)
                    {
                        dependencies.AddDependency(dicDependencyNodes[pmAssociation.Source],
                                      dicDependencyNodes[pmAssociation.Target]);
                    }
                }
            }

            bIgnoreProtfolioNodeCheck = true;
            dicRootsToPortfolioTreeNodes[project.Id].Checked = bInTreeview;
            CheckTreeNodeParent(dicRootsToPortfolioTreeNodes[project.Id], bInTreeview);
            bIgnoreProtfolioNodeCheck = false;
        }

        /// <summary>
        /// Creates the project's tree with its own image list, which is registered in components so
        /// it is disposed with the control. Icons are made in the root's task and milestone
        /// colours. The root, then its children depth first, then milestones are added, so each
        /// parent has a node first. The toolbar index is the number of project trees including this
        /// one, so with the portfolio at 0 the third project goes to index 3.
        /// </summary>
        private void AddProjectItems(PathManagerItemInfo itemInfoRoot)
        {
            TreeView treeViewProject = new TreeView();
            ImageList imageListProject = new ImageList(components);
            dicImageListsForTreeViews[treeViewProject] = imageListProject;

            treeViewProject.ImageList = imageListProject;

            treeViewProject.HideSelection = false;
            treeViewProject.CheckBoxes = true;
            treeViewProject.BeforeCheck += treeViewProject_BeforeCheck;
            treeViewProject.AfterCheck += treeViewProject_AfterCheck;
            treeViewProject.AfterSelect += treeViewProject_AfterSelect;
            treeViewProject.NodeMouseClick += treeViewProject_NodeMouseClick;
            treeViewProject.KeyDown += treeViewProject_KeyDown;

            treeViewProject.BorderStyle = BorderStyle.None;
            treeViewProject.BackColor = BackColor;

            treeViews.Add(treeViewProject);

            Color colorTask = ItemLibrary.ColorForRoot(itemInfoRoot).Task.MainColor;
            Color colorMilestone = ItemLibrary.ColorForRoot(itemInfoRoot).Milestone.MainColor;

            IconProvider.CreateSmallIconsForProject(imageListProject, colorTask, colorMilestone, Color.Black);
            AddPathManagerItem(treeViewProject, itemInfoRoot, null);
            LoadChildren(treeViewProject, itemInfoRoot);
            LoadMilestones(treeViewProject, ItemLibrary.MilestonesFor(itemInfoRoot));

            CollapsableToolbarItem item = collapsableToolbar.AddItemAtIndex(ItemLibrary.ProjectName(itemInfoRoot),
                                              treeViewProject,
                                              treeViews.Count,
                                              colorTask);
            // The close box raises CollapsableToolbarItemClosing, handled below.
            item.CloseBox = true;
            item.Tag = itemInfoRoot;
            dicToolbarItems[itemInfoRoot] = item;

            // Expand the parent node
            if (treeViewProject.Nodes.Count > 0)
            {
                treeViewProject.Nodes[0].Expand();
            }
        }

        /// <summary>
        /// Unloads a project's UI. Every item and milestone in the current diagram is hidden with
        /// its own event, then the tree and its images are disposed, the toolbar entry and
        /// dependency node removed, and the map entries dropped.
        /// </summary>
        private void RemoveProject(PathManagerItemInfo itemInfoRoot)
        {
            List<PathManagerItemInfo> listItems = AllChildrenForProject(itemInfoRoot);
            listItems.AddRange(ItemLibrary.MilestonesFor(itemInfoRoot));

            // First, hide items
            foreach (PathManagerItemInfo itemInfo in listItems)
            {
                if (itemInfo.IsInCurrentDiagram)
                {
                    HideItemInDiagram(itemInfo);
                }
            }

            CollapsableToolbarItem item = dicToolbarItems[itemInfoRoot];
            TreeView treeViewProject = (TreeView) item.ControlItem;

            // The tree is detached from the toolbar entry before it is disposed.
            dicToolbarItems[itemInfoRoot].SetControlItem(null);

            for (int i = 0; i < treeViewProject.ImageList.Images.Count; i++)
            {
                treeViewProject.ImageList.Images[i].Dispose();
            }

            treeViewProject.ImageList.Dispose();
            treeViewProject.Dispose();
            components.Remove(treeViewProject.ImageList);

            treeViews.Remove(treeViewProject);

            // Remove collapsable toolbar
            collapsableToolbar.RemoveItem(dicToolbarItems[itemInfoRoot]);
            dicToolbarItems[itemInfoRoot].Dispose();

            // Remove the dependency
            dependencies.RemoveDependencyNode(dicDependencyNodes[itemInfoRoot]);

            // Remve the info items
            foreach (PathManagerItemInfo itemInfo in listItems)
            {
                dicItems.Remove(itemInfo);
            }

            dicToolbarItems.Remove(itemInfoRoot);
            dicDependencyNodes.Remove(itemInfoRoot);
        }

        /// <summary>
        /// Counts from the end of the shared image list: the third image from the last.
        /// </summary>
        private int ImageIndexForProject()
        {
            return imageList.Images.Count - 3;
        }

        /// <summary>
        /// Adds each child before recursing, so AddPathManagerItem finds the parent's node through
        /// TreeNodeFor.
        /// </summary>
        private void LoadChildren(TreeView treeViewProject, PathManagerItemInfo itemInfoParent)
        {
            IList<PathManagerItemInfo> listChildren = ItemLibrary.ChildrenFor(itemInfoParent);

            foreach (PathManagerItemInfo itemInfo in listChildren)
            {
                AddPathManagerItem(treeViewProject, itemInfo, itemInfoParent);
                LoadChildren(treeViewProject, itemInfo);
            }
        }

        /// <summary>
        /// Milestones go under their MilestoneParent; LoadChildren runs first, so those parents
        /// already have nodes.
        /// </summary>
        private void LoadMilestones(TreeView treeViewProject, IList<PathManagerItemInfo> milestoneItemInfoList)
        {
            foreach (PathManagerItemInfo itemInfo in milestoneItemInfoList)
            {
                AddPathManagerItem(treeViewProject, itemInfo, ItemLibrary.MilestoneParent(itemInfo));
            }
        }

        /// <summary>
        /// Places a node by anchor count. No anchors: child of the parent, or a tree root when
        /// there is no parent, image 0. One anchor: child of a parent with no anchors, otherwise
        /// inserted as the sibling right after the parent; image 1. More: child of the parent,
        /// image 2. The anchored branches dereference the parent node, so such items need a loaded
        /// parent. Example: parent X at index 2 with one anchor puts the new node at index 3.
        /// Indices refer to the project's own image list.
        /// </summary>
        private void AddPathManagerItem(TreeView treeViewProject, PathManagerItemInfo itemNew,
                                        PathManagerItemInfo itemParent)
        {
            TreeNode nodeParent = null;
            if (itemParent != null)
            {
                nodeParent = TreeNodeFor(itemParent);
            }

            TreeNode node = null;

            if (itemNew.PathManagerItem.AnchorCount == 0)
            {
                if (nodeParent == null)
                {
                    node = treeViewProject.Nodes.Add(itemNew.PathManagerItem.Name);
                }
                else
                {
                    node = nodeParent.Nodes.Add(itemNew.PathManagerItem.Name);
                }
                node.ImageIndex = 0;
                node.SelectedImageIndex = node.ImageIndex;
            }
            else if (itemNew.PathManagerItem.AnchorCount == 1)
            {
                if (itemParent.PathManagerItem.AnchorCount == 0)
                {
                    node = nodeParent.Nodes.Add(itemNew.PathManagerItem.Name);
                }
                else
                {
                    node = nodeParent.Parent.Nodes.Insert(nodeParent.Index + 1, itemNew.PathManagerItem.Name);
                }
                node.ImageIndex = 1;
                node.SelectedImageIndex = node.ImageIndex;
            }
            else
            {
                node = nodeParent.Nodes.Add(itemNew.PathManagerItem.Name);
                node.ImageIndex = 2;
                node.SelectedImageIndex = node.ImageIndex;
            }

            node.Tag = itemNew;
            dicItems[itemNew] = node;
        }

        /// <summary>
        /// Gets the items library.
        /// </summary>
        /// <value>The items library.</value>
        private MultipleProjectPathManagerItemLibrary ItemLibrary
        {
            // Null until LoadFrom sets it.
            get { return itemLibrary; }
        }

        /// <summary>
        /// Gets the Controller
        /// </summary>
        /// <value>The controller.</value>
        private MultipleProjectPathManagerController Controller
        {
            get { return controller; }
        }

        #region Events Views --> Controller
        /// <summary>
        /// Raised only when there are subscribers.
        /// </summary>
        protected void OnShowItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (ShowItems != null)
            {
                ShowItems(this, e);
            }
        }

        /// <summary>
        /// Carries items the user wants added to the diagram, one at a time or as a batch.
        /// </summary>
        public event EventHandler<PathManagerMultipleItemInfoEventArgs> ShowItems;

        protected void OnHideItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (HideItems != null)
            {
                HideItems(this, e);
            }
        }

        public event EventHandler<PathManagerMultipleItemInfoEventArgs> HideItems;

        protected void OnSelectedItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (SelectedItems != null)
            {
                SelectedItems(this, e);
            }
        }

        public event EventHandler<PathManagerMultipleItemInfoEventArgs> SelectedItems;

        #endregion

        #region Events Controller -> Views
        /// <summary>
        /// Called when an item enters or leaves the diagram. Acts only when the mark differs, and
        /// mutes the handlers so no ShowItems or HideItems echo goes back; ancestors are then
        /// updated.
        /// </summary>
        public void UpdateItemStatus(PathManagerItemInfo itemInfo, bool bInDiagram)
        {
            if (TreeNodeFor(itemInfo).Checked != bInDiagram)
            {
                bTreeViewCheckActionByCode = true;
                TreeNodeFor(itemInfo).Checked = bInDiagram;
                CheckTreeNodeParent(TreeNodeFor(itemInfo), bInDiagram);
                bTreeViewCheckActionByCode = false;
            }
        }

        /// <summary>
        /// Selects the given items in their trees and clears every other project tree, with
        /// selection echo muted. When several items share a tree the last one wins. Example: a and
        /// b in T1 and c in T2 select b in T1 and c in T2, and leave T3 empty.
        /// </summary>
        public void SelectItems(IList<PathManagerItemInfo> itemsInfo)
        {
            bTreeViewSelectByCode = true;

            // Create a dicionary with treeview vs treenode
            Dictionary<TreeView, TreeNode> dicSelectedTVvsTN = new Dictionary<TreeView, TreeNode>();

            foreach(PathManagerItemInfo itemInfo in itemsInfo)
            {
                TreeNode node = TreeNodeFor(itemInfo);
                dicSelectedTVvsTN[node.TreeView] = node;
            }

            foreach(TreeView tv in treeViews)
            {
                tv.SelectedNode = dicSelectedTVvsTN.ContainsKey(tv) ? dicSelectedTVvsTN[tv] : null;
            }

            bTreeViewSelectByCode = false;
        }
        #endregion

        /// <summary>
        /// Every node in the project trees is in dicItems, so all of them are unchecked, with the
        /// handlers muted.
        /// </summary>
        public void ResetAllItemStatus()
        {
            bTreeViewCheckActionByCode = true;

            foreach (KeyValuePair<PathManagerItemInfo, TreeNode> kvp in dicItems)
            {
                kvp.Value.Checked = false;
            }

            bTreeViewCheckActionByCode = false;
        }

        /// <summary>
        /// Empties the item tree of every loaded project; the projects stay loaded.
        /// </summary>
        public void ClearItems()
        {
            // Toolbar entries and dependency nodes stay in place; only the nodes and their map
            // entries go.
            foreach (TreeView treeView in treeViews)
            {
                treeView.Nodes.Clear();
            }
            dicItems.Clear();
        }

        /// <summary>
        /// Requires a MultipleProjectPathManagerItemLibrary and throws InvalidCastException
        /// otherwise. The dependency panel is created first because AddProject adds nodes to it,
        /// and the portfolio tree is built next, marking projects the library already holds. Each
        /// root is then loaded, and links are drawn only between loaded projects.
        /// </summary>
        public void LoadFrom(PathManager pathManager, PathManagerItemLibrary itemLibrary)
        {
            this.itemLibrary = (MultipleProjectPathManagerItemLibrary) itemLibrary;

            dependencies = new Dependencies();
            dependencies.DependencyAdd += dependencies_DependencyAdd;
            dependencies.DependencyRemove += dependencies_DependencyRemove;

            dependencies.BackColor = BackColor;
            dependencies.Enabled = !ReadOnly;

            CollapsableToolbarItem item = collapsableToolbar.AddItem("Proj. to proj. relationships", dependencies);
            item.Color = Color.FromArgb(201, 216, 216);

            CreatePortfolioTree();

            foreach (PathManagerItemInfo itemInfoRoot in ItemLibrary.Roots)
            {
                AddProject(itemInfoRoot);
            }

            foreach(GenericPathManagerAssociation pmAssociation in Controller.ProjectToProjectAssociations())
            {
                if (dicDependencyNodes.ContainsKey(pmAssociation.Source) &&
                    dicDependencyNodes.ContainsKey(pmAssociation.Target))
                {
                    dependencies.AddDependency(dicDependencyNodes[pmAssociation.Source],
                                               dicDependencyNodes[pmAssociation.Target]);
                }
            }
        }

        #region Helper functions

        /// <summary>
        /// These helpers wrap one item or a list in event args for the diagram events.
        /// </summary>
        private void ShowItemInDiagram(PathManagerItemInfo itemToShowInfo)
        {
            OnShowItems(new PathManagerMultipleItemInfoEventArgs(itemToShowInfo));
        }

        private void ShowItemInDiagram(IList<PathManagerItemInfo> itemsToShowInfo)
        {
            OnShowItems(new PathManagerMultipleItemInfoEventArgs(itemsToShowInfo));
        }

        private void SelectItemInDiagram(PathManagerItemInfo itemSelectedInfo)
        {
            OnSelectedItems(new PathManagerMultipleItemInfoEventArgs(itemSelectedInfo));
        }

        private void HideItemInDiagram(PathManagerItemInfo itemToHideInfo)
        {
            OnHideItems(new PathManagerMultipleItemInfoEventArgs(itemToHideInfo));
        }

        private void HideItemInDiagram(IList<PathManagerItemInfo> itemsToHideInfo)
        {
            OnHideItems(new PathManagerMultipleItemInfoEventArgs(itemsToHideInfo));
        }

        /// <summary>
        /// Sets the mark on the node and all its descendants; it does not set a mute flag itself.
        /// </summary>
        private void TreeViewCheckAllNodes(TreeNode node, bool bCheck)
        {
            node.Checked = bCheck;

            foreach (TreeNode tn1 in node.Nodes)
            {
                TreeViewCheckAllNodes(tn1, bCheck);
            }
        }

        /// <summary>
        /// Returns all descendants depth first, without the node itself. Example: N with children A
        /// (child A1) and B gives [A, A1, B].
        /// </summary>
        private List<TreeNode> AllDescendantsForNode(TreeNode treeNode)
        {
            List<TreeNode> listNodeDescendants = new List<TreeNode>();

            foreach (TreeNode treeNodeChild in treeNode.Nodes)
            {
                listNodeDescendants.Add(treeNodeChild);
                listNodeDescendants.AddRange(AllDescendantsForNode(treeNodeChild));
            }

            return listNodeDescendants;
        }

        /// <summary>
        /// Casts each Tag to T, so T must match the tree: PathManagerItemInfo for project trees,
        /// Guid for the portfolio tree.
        /// </summary>
        private IList<T> NodesToTags<T>(IList<TreeNode> treeNodes)
        {
            List<T> list = new List<T>();

            foreach (TreeNode node in treeNodes)
            {
                list.Add((T) node.Tag);
            }

            return list;
        }

        /// <summary>
        /// Sets the mark on the node and returns the leaves whose mark changed. A node already in
        /// the target state is skipped with its whole subtree. Example: checking a group whose
        /// subgroup is already checked flips only the other unchecked leaves.
        /// </summary>
        private IList<TreeNode> ChangeCheck(TreeNode node, bool bCheck)
        {
            List<TreeNode> listNodes = new List<TreeNode>();

            if (node.Nodes.Count == 0)
            {
                if (node.Checked != bCheck)
                {
                    node.Checked = bCheck;
                    listNodes.Add(node);
                }
            }
            else
            {
                if (node.Checked != bCheck)
                {
                    node.Checked = bCheck;

                    foreach (TreeNode childNode in node.Nodes)
                    {
                        listNodes.AddRange(ChangeCheck(childNode, bCheck));
                    }
                }
            }

            return listNodes;
        }

        /// <summary>
        /// Only the children are changed; the node itself was already toggled by the user.
        /// </summary>
        private IList<TreeNode> ChangeChildrenCheck(TreeNode node, bool bCheck)
        {
            List<TreeNode> listNodes = new List<TreeNode>();

            foreach (TreeNode childNode in node.Nodes)
            {
                listNodes.AddRange(ChangeCheck(childNode, bCheck));
            }

            return listNodes;
        }

        /// <summary>
        /// When checking, marks the parent only when all its children are checked, then goes on
        /// upward. When unchecking, clears every ancestor. Setting Checked raises the check events,
        /// so callers set the matching mute flag.
        /// </summary>
        private void CheckTreeNodeParent(TreeNode treeNode, bool bChecked)
        {
            if (treeNode.Parent == null)
            {
                return;
            }

            if (bChecked)
            {
                // Check if all children are checked now
                bool allNodechekced = true;

                foreach (TreeNode tnChild in treeNode.Parent.Nodes)
                {
                    allNodechekced &= tnChild.Checked;
                }

                if (allNodechekced)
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

        /// <summary>
        /// Closing an entry unloads the project the same way as unchecking its portfolio node; the
        /// close is then cancelled because RemoveProject has already removed and disposed the
        /// entry.
        /// </summary>
        private void collapsableToolbar_CollapsableToolbarItemClosing(object sender, CollapsableToolbarItemEventArgs e)
        {
            // Get the root for this project
            PathManagerItemInfo itemInfoRoot = (PathManagerItemInfo) e.Item.Tag;

            // Uncheck the project, 
            UpdateProjectStatus(itemInfoRoot.PathManagerItem.Project, false);

            // Cancel the closing
            e.Cancel = true;
        }
        #endregion Helper functions

        #region IDiagramItemHandler Members

        /// <summary>
        /// A null entity, or one with no node, leaves the portfolio tree with no selection.
        /// </summary>
        public void SelectPortfolioEntity(PortfolioEntity portfolioEntity)
        {
            if (portfolioEntity == null)
            {
                treeViewPortfolio.SelectedNode = null;
            }
            else
            {
                treeViewPortfolio.SelectedNode = TreeNodeFor(portfolioEntity);
            }
        }

        /// <summary>
        /// Searches the tree by Guid tag depth first, so portfolio nodes are found too, not just
        /// the projects in the map.
        /// </summary>
        private TreeNode TreeNodeFor(PortfolioEntity portfolioEntity)
        {
            foreach (TreeNode root in treeViewPortfolio.Nodes)
            {
                TreeNode treeNode = TreeNodeFor(portfolioEntity, root);

                if (treeNode != null)
                {
                    return treeNode;
                }
            }

            return null;
        }

        private TreeNode TreeNodeFor(PortfolioEntity portfolioEntity, TreeNode root)
        {
            if ((Guid) root.Tag == portfolioEntity.Id)
            {
                return root;
            }

            foreach (TreeNode child in root.Nodes)
            {
                TreeNode treeNode = TreeNodeFor(portfolioEntity, child);

                if (treeNode != null)
                {
                    return treeNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Raised by TryKeyboardDown with the selected entity and key code.
        /// </summary>
        public event EventHandler<ItemKeyEventArgs<PortfolioEntity>> PortfolioEntityKeyDown;

        protected virtual void OnPortfolioEntityKeyDown(ItemKeyEventArgs<PortfolioEntity> e)
        {
            if (PortfolioEntityKeyDown != null)
            {
                PortfolioEntityKeyDown(this, e);
            }
        }

        /// <summary>
        /// Raised on every node click in the portfolio tree, after it selects the node.
        /// </summary>
        public event EventHandler<ItemMouseEventArgs<PortfolioEntityWithRect>> PortfolioEntityMouseUp;

        protected virtual void OnPortfolioEntityMouseUp(ItemMouseEventArgs<PortfolioEntityWithRect> e)
        {
            if (PortfolioEntityMouseUp != null)
            {
                PortfolioEntityMouseUp(this, e);
            }
        }

        /// <summary>
        /// Raised after any selection change in the portfolio tree, with null when nothing is
        /// selected.
        /// </summary>
        public event EventHandler<ItemEventArgs<PortfolioEntity>> PortfolioEntitySelected;

        protected virtual void OnPortfolioEntitySelected(ItemEventArgs<PortfolioEntity> e)
        {
            if (PortfolioEntitySelected != null)
            {
                PortfolioEntitySelected(this, e);
            }
        }


        /// <summary>
        /// Raised on a node double click, with the rectangle below the node.
        /// </summary>
        public event EventHandler<ItemEventArgs<PortfolioEntityWithRect>> PortfolioEntityDoubleClick;

        protected virtual void OnPortfolioEntityDoubleClick(ItemEventArgs<PortfolioEntityWithRect> e)
        {
            if (PortfolioEntityDoubleClick != null)
            {
                PortfolioEntityDoubleClick(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Controller events are removed whenever Dispose runs, even when disposing is false, since
        /// the controller keeps references to these handlers. Disposing components also frees the
        /// per-project image lists added in AddProjectItems.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Controller != null)
            {
                Controller.ProjectToProjectRelationshipAdded -= controller_ProjectToProjectRelationshipAdded;
                Controller.ProjectToProjectRelationshipRemoved -= controller_ProjectToProjectRelationshipRemoved;
                Controller.ProjectAdded -= controller_ProjectAdded;
                Controller.ProjectRemoving -= controller_ProjectRemoving;
                Controller.ProjectChanged -= controller_ProjectChanged;
                Controller.PortfolioSchemaChanged -= controller_PortfolioSchemaChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the context menu and the shared image list. Images 0 to 3 serve the
        /// menu entries and 5 and 6 the portfolio tree; yellow is transparent in the images and
        /// menu icons.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MultipleProjectTreeView));
            imageList = new ImageList(components);
            contextMenuStripTreeView = new ContextMenuStrip(components);
            toolStripMenuItem_addAllFrom = new ToolStripMenuItem();
            toolStripMenuItem_addAllTo = new ToolStripMenuItem();
            collapsableToolbar = new CollapsableToolbar();
            contextMenuStripTreeView.SuspendLayout();
            SuspendLayout();
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer) resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Yellow;
            imageList.Images.SetKeyName(0, "bmpRelateFromMilestone.bmp");
            imageList.Images.SetKeyName(1, "bmpRelateFrom.bmp");
            imageList.Images.SetKeyName(2, "bmpRelateToMilestone.bmp");
            imageList.Images.SetKeyName(3, "bmpRelateTo.bmp");
            imageList.Images.SetKeyName(4, "bmpDiagram.bmp");
            imageList.Images.SetKeyName(5, "bmpPortfolio.bmp");
            imageList.Images.SetKeyName(6, "bmpPortfolioProject.bmp");
            // 
            // contextMenuStripTreeView
            // 
            contextMenuStripTreeView.Items.AddRange(new ToolStripItem[]
                                                        {
                                                            toolStripMenuItem_addAllFrom,
                                                            toolStripMenuItem_addAllTo
                                                        });
            contextMenuStripTreeView.Name = "contextMenuStripTreeView";
            contextMenuStripTreeView.Size = new Size(249, 48);
            // 
            // toolStripMenuItem_addAllFrom
            // 
            toolStripMenuItem_addAllFrom.ImageTransparentColor = Color.Yellow;
            toolStripMenuItem_addAllFrom.Name = "toolStripMenuItem_addAllFrom";
            toolStripMenuItem_addAllFrom.Size = new Size(248, 22);
            toolStripMenuItem_addAllFrom.Text = "Add all items related from this one";
            toolStripMenuItem_addAllFrom.Click += toolStripMenuItem_addAllFrom_Click;
            // 
            // toolStripMenuItem_addAllTo
            // 
            toolStripMenuItem_addAllTo.ImageTransparentColor = Color.Yellow;
            toolStripMenuItem_addAllTo.Name = "toolStripMenuItem_addAllTo";
            toolStripMenuItem_addAllTo.Size = new Size(248, 22);
            toolStripMenuItem_addAllTo.Text = "Add all items related to this one";
            toolStripMenuItem_addAllTo.Click += toolStripMenuItem_addAllTo_Click;
            // 
            // collapsableToolbar
            // 
            collapsableToolbar.AutoScroll = true;
            collapsableToolbar.BackColor = Color.White;
            collapsableToolbar.Dock = DockStyle.Fill;
            collapsableToolbar.Location = new Point(0, 0);
            collapsableToolbar.Name = "collapsableToolbar";
            collapsableToolbar.Size = new Size(150, 150);
            collapsableToolbar.TabIndex = 0;
            collapsableToolbar.CollapsableToolbarItemClosing += collapsableToolbar_CollapsableToolbarItemClosing;
            // 
            // MultipleProjectTreeView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(collapsableToolbar);
            Name = "MultipleProjectTreeView";
            contextMenuStripTreeView.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
