/*
 * Hosts a set of named diagrams, one per sheet tab, and draws the current one in a path view with
 * rulers, a minimap and a step view that opens when exactly two linked items are selected. Edits
 * made in the views or the item handler go first to the controller, and only an action the
 * controller reports as executed refreshes nodes and syncs the other views. An originator argument
 * (objSelecter, objAdder, objCreator) keeps the view that started a change from being updated a
 * second time. Before a diagram switch, the current view's layout, zoom and relationship knots are
 * copied back into its diagram, and all diagrams are binary-serialized into one metadata project
 * file. LoadComponents replaces the collaborators created in the constructor, wires their events
 * and then reloads the diagrams from metadata.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.PathManager.Utils;
using Selledor.Baseline.GUI.PathManager.Properties;
using Selledor.Utils.Events;
using Selledor.Utils;


namespace Selledor.Baseline.GUI.PathManager
{
    public class PathManager : UserControl
    {
        #region Constants
        /// <summary>
        /// The name and group together identify the single metadata file that holds every diagram.
        /// DiagramsProjectFile and CreateDiagramsProjectFile both use this same pair, so a file
        /// written by SaveDiagramsToMetadata is the one LoadDiagramsFromMetadata later finds.
        /// </summary>
        private const  string DIAGRAMS_FILENAME  = "Diagrams";
        private const  string DIAGRAMS_FILEGROUP = "PathManager"; 
        #endregion

        #region Fields
        /// <summary>
        /// The diagram shown in pathView. Its stored layout, zoom and relationships lag behind the
        /// view until SaveCurrentDiagramSettings copies the view state into it.
        /// </summary>
        private PathManagerDiagram                    diagramCurrent;
        /// <summary>
        /// Kept in step with the sheet tabs. AddNewDiagram appends a diagram here and adds a tab
        /// whose Tag points back to it, and RemoveDiagram drops both. Loading and saving treat a
        /// list index and a tab index as the same diagram.
        /// </summary>
        private List<PathManagerDiagram>              diagrams;
        /// <summary>
        /// Always the first entry of branchingOptionsList. It acts as the plain, no-branching case:
        /// DoAddToDiagram never builds a node branching for it, and DoDeleteBranching switches an
        /// item back to it.
        /// </summary>
        private BranchingOption                       branchingDefault;
        private List<BranchingOption>                 branchingOptionsList;
        private PathManagerItemLibrary                itemLibrary;
        private IPathManagerController                controller;
        private IDiagramItemHandler                   diagramItemHandler;
        private bool                                  bReadOnly                   = false;
        private bool                                  renderMenuesOldStyle        = false;
        /// <summary>
        /// Set just before pathView.LinkPathViewNodes is called, so that pathView_RelationshipAdd
        /// can pass the right branching option to the controller when the view reports the new
        /// relationship.
        /// </summary>
        private BranchingOption                       lastBranchingOptionAdded;
        /// <summary>
        /// True only while DoSelectItems is changing pathView's selection itself.
        /// pathView_SelectionChanged then returns at once instead of feeding the same selection
        /// back into DoSelectItems.
        /// </summary>
        private bool                                  bPathViewSelectionChangingByCode;
        /// <summary>
        /// The tab under the most recent mouse-down on the tab strip. The remove and rename menu
        /// handlers act on this tab, not on the selected one.
        /// </summary>
        private SheetTab                              tabSelectedPopUpMenu;
        /// <summary>
        /// Either empty or exactly [source, target]. ConfigureStepViewFor fills it,
        /// ShowStepView(false) clears it, and the step view event handlers index [0] and [1] from
        /// it.
        /// </summary>
        private List<PathManagerItemInfo>             diagramItemsInfoInStepView  = new List<PathManagerItemInfo>();
        private string                                preferredFontName           = "Tahoma";
        /// <summary>
        /// The value the BackColor override returns. Setting BackColor changes only the two views,
        /// so the control's own base background stays as it was.
        /// </summary>
        private Color                                 fakeBackColor               = SystemColors.Control; 
        #endregion

        #region Designer Objects
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel panelPathView;
        private PathView pathView;
        private StepView stepView;
        private Minimap minimapPathView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDiagrams;
        private System.Windows.Forms.ToolStripMenuItem removeDiagram;
        private System.Windows.Forms.ToolStripMenuItem renameDiagram;
        private PanelDiagramRuler panelRulerVertical;
        private PanelDiagramRuler panelRulerHorizontal;
        private System.Windows.Forms.Panel panelTreeView;
        private EmptyDiagramItemHandler emptyDiagramItemHandler;
        private System.Windows.Forms.ImageList imageList;
        private SheetTabControl sheetTabControl;
        private System.Windows.Forms.ToolStripMenuItem addNewDiagramToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_addNewDiagram;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_addNewDiagramFromResource;
        #endregion

        #region Constructor Destructor
        public PathManager()
        {
            // Must come first, because every later line reaches designer-created controls.
            InitializeComponent();

            // Free algorithm for making a pretty layout in subcontrols. YMMV.
            panelTreeView.BringToFront();
            // Docking lays out controls from the back of the z-order to the front. Bringing the
            // tree panel, then the splitter, then the path panel to the front docks the tree panel
            // at the far left, puts the splitter beside it, and lets the path panel fill the space
            // that remains.
            splitter.BringToFront();
            panelPathView.BringToFront();

            panelTreeView.Dock = DockStyle.Left;
            splitter.Dock      = DockStyle.Left;
            panelPathView.Dock = DockStyle.Fill;
            pathView.Top       = 15;
            // Places the step view one pixel above the sheet tab strip. FitStepViewToPathView
            // later moves it to the bottom of pathView's client area.
            stepView.Top       = sheetTabControl.Top - stepView.Height - 1;
            minimapPathView.BringToFront();

            // Initialising since several interactions needs and object
            controller = new DenyAllPathManagerController();
            controller = new DenyAllPathManagerController();
            // Handlers are attached to this initial controller so that LoadComponents can detach
            // them from the same instance before it wires the caller's controller.
            controller.ItemsLinked   += new EventHandler<PathManagerAssociationEventArgs>(controller_ItemsLinked);
            controller.ItemsUnlinked += new EventHandler<PathManagerAssociationRemoveEventArgs>(controller_ItemsUnlinked);
            itemLibrary = new EmptyPathManagerItemLibrary();
            // Starts with the designer's emptyDiagramItemHandler, whose Show, Hide and Selected
            // events InitializeComponent already wired to this control. LoadComponents unhooks
            // them and disposes that control when it clears panelTreeView.
            diagramItemHandler = emptyDiagramItemHandler;

            InitializeAvailableBranchingOptions();
            // Leaves one default diagram, selected, with an empty view and the step view hidden.
            ResetControl();
        } 
        #endregion

        #region System supplied code

        /// <summary>
        /// The Components viewed in the designer
        /// </summary>
        /// <remarks>Since the components are initialised with "empty" collaborators, it is not
        ///          necessary to use this method on this components. Components are iniialised in the
        ///          constructor.</remarks>
        /// <param name="controller">Controller for state changing proposals</param>
        /// <param name="itemLibrary">Model</param>
        /// <param name="diagramItemHandler">Controls the subset of items available 
        ///     for inclusion in a diagram</param>
        /// <param name="controlDiagramItemHandler">Controls to be displayed on the 
        ///     right panel of the control</param>
        public void LoadComponents(IPathManagerController           controller, 
                                   PathManagerItemLibrary           itemLibrary, 
                                   IDiagramItemHandler              diagramItemHandler,
                                   System.Windows.Forms.Control     controlDiagramItemHandler)
        {
            // Runs before any collaborator is swapped, so the diagram and node clean-up uses the
            // old item library and handler.
            ResetControl();

            // Disconnecting old collaborators and dependencies
            this.controller.ItemsLinked   -= new EventHandler<PathManagerAssociationEventArgs>(controller_ItemsLinked);
            // Removing a delegate matches on its target and method, not on the delegate instance,
            // so each freshly built delegate detaches the one that was added earlier.
            this.controller.ItemsUnlinked -= new EventHandler<PathManagerAssociationRemoveEventArgs>(controller_ItemsUnlinked);
            if (this.diagramItemHandler is System.Windows.Forms.Control)
                ((System.Windows.Forms.Control)this.diagramItemHandler).KeyDown -= new KeyEventHandler(controlDiagramItemHandler_KeyDown);
            this.diagramItemHandler.HideItems         -= new EventHandler<PathManagerMultipleItemInfoEventArgs>(diagramItemHandler_HideItems);
            this.diagramItemHandler.SelectedItems     -= new EventHandler<PathManagerMultipleItemInfoEventArgs>(diagramItemHandler_SelectedItems);
            this.diagramItemHandler.ShowItems         -= new EventHandler<PathManagerMultipleItemInfoEventArgs>(diagramItemHandler_ShowItems);

            // Connecting new collaborators and dependencies
            this.controller = controller;
            this.itemLibrary = itemLibrary;
            this.diagramItemHandler = diagramItemHandler;

            // The new controller and handler get the same set of handlers that were removed above,
            // so calling LoadComponents again does not stack up subscriptions.
            controller.ItemsLinked                      += new EventHandler<PathManagerAssociationEventArgs>(controller_ItemsLinked);
            controller.ItemsUnlinked                    += new EventHandler<PathManagerAssociationRemoveEventArgs>(controller_ItemsUnlinked);
            diagramItemHandler.HideItems                += new EventHandler<PathManagerMultipleItemInfoEventArgs>(diagramItemHandler_HideItems);
            diagramItemHandler.SelectedItems            += new EventHandler<PathManagerMultipleItemInfoEventArgs>(diagramItemHandler_SelectedItems);
            diagramItemHandler.ShowItems                += new EventHandler<PathManagerMultipleItemInfoEventArgs>(diagramItemHandler_ShowItems);
            // The item handler gets the menu style only here. The RenderMenuesOldStyle setter
            // updates the step view and path view but not the handler.
            diagramItemHandler.RenderMenuesOldStyle      = RenderMenuesOldStyle;

            SuspendLayout();

            // Disposing the old controls in the relevant panels
            // And placing the diagramItemHandler in that relevant panel (off course, the panel is "panelTreeView")
            panelTreeView.SuspendLayout();
            // First: we cache the old controls
            List<System.Windows.Forms.Control> oldControlsToDispose = new List<System.Windows.Forms.Control>();
            // The children are copied into a separate list first, because removing them from
            // panelTreeView.Controls while enumerating that same collection would change it under
            // the loop.
            foreach (System.Windows.Forms.Control existingControl in panelTreeView.Controls)
            {
                oldControlsToDispose.Add(existingControl);
            }
            // Second: we do the disposing
            foreach (System.Windows.Forms.Control oldControlToDispose in oldControlsToDispose)
            {
                panelTreeView.Controls.Remove(oldControlToDispose);
                // On the first load this also disposes the designer's emptyDiagramItemHandler,
                // since that control lives in panelTreeView.
                oldControlToDispose.Dispose();
            }

            // Third: we add the new tree
            controlDiagramItemHandler.KeyDown += new KeyEventHandler(controlDiagramItemHandler_KeyDown);
            controlDiagramItemHandler.Dock = DockStyle.Fill;
            panelTreeView.Controls.Add(controlDiagramItemHandler);
            
            // The order matters. The handler loads the library first. Then every existing diagram
            // registers each library item. Finally LoadDiagramsFromMetadata replaces those
            // diagrams with the saved set, or with a single default diagram.
            diagramItemHandler.LoadFrom(this, itemLibrary);            
            RegisterItemsInExistingDiagrams(ItemLibrary.ItemsInfo);
            LoadDiagramsFromMetadata();
            
            panelTreeView.ResumeLayout();
            ResumeLayout();    
        }

        /// <summary>
        /// Keys typed in the item handler's control are forwarded to pathView, so its keyboard
        /// navigation, such as jumping to another diagram, works while focus is in the tree.
        /// </summary>
        private void controlDiagramItemHandler_KeyDown(object sender, KeyEventArgs e)
        {
            // Useful for jumping to another diagram
            pathView.TryKeyboardDown(e.KeyCode, e.Modifiers);
        }


        /// <summary>
        /// Passes Controller as the creator. Because that is neither stepView nor pathView, both
        /// views get updated: the step view is reconfigured if it shows this pair, and the link is
        /// drawn when both nodes exist in the current diagram.
        /// </summary>
        private void controller_ItemsLinked(object sender, PathManagerAssociationEventArgs e)
        {
            UpdateControlsForCreateAssociation(Controller,
                                               e.Source, e.Target, e.SourceAnchorIndex, e.TargetAnchorIndex);
        }


        private void controller_ItemsUnlinked(object sender, PathManagerAssociationRemoveEventArgs e)
        {
            // The controller is again the originator, so pathView drops the link and the step view
            // clears its markers. When e.Affected is greater than one, the source's links are
            // rebuilt.
            UpdateControlsForRemoveAssociation(Controller,
                                               e.Source, e.Target, e.Affected);
        }
        #endregion

        #region Properties
        public bool ShowAddDiagramFromResouce
        {
            get { return toolStripMenuItem_addNewDiagramFromResource.Visible; }
            set { toolStripMenuItem_addNewDiagramFromResource.Visible = value; }
        }

        public string PreferredFontName
        {
            get { return preferredFontName; }
            set
            {
                pathView.PreferredFontName = value;
                preferredFontName          = value; 
            }
        }

        public bool AllowStepViewRelationshipDrag
        {
            get { return stepView.AllowRelationshipDrag; }
            set { stepView.AllowRelationshipDrag = value; }
        }

        /// <summary>
        /// When true, menus use the System renderer; otherwise they use the Professional renderer.
        /// The value is pushed to the context menu, the step view and the path view.
        /// </summary>
        public bool RenderMenuesOldStyle
        {
            get { return renderMenuesOldStyle; }
            set
            {
                renderMenuesOldStyle = value;
                contextMenuStripDiagrams.RenderMode = renderMenuesOldStyle ? ToolStripRenderMode.System 
                                                                           : ToolStripRenderMode.Professional;
                stepView.RenderMenuesOldStyle               = renderMenuesOldStyle;
                pathView.RenderMenuesOldStyle               = renderMenuesOldStyle;
            }
        }

        public bool AllowBranchingChange
        {
            get { return pathView.AllowBranchingChange; }
            set { pathView.AllowBranchingChange = value; }
        }

        [System.ComponentModel.ReadOnly(true)] 
        public IDefaultBranchingFactory DefaultBranchingFactory
        {
            get { return pathView.DefaultBranchingFactory; }
            set { pathView.DefaultBranchingFactory = value; }
        }

        /// <summary>Overriding for caching the "fake" setting of the backcolor</summary>
        public override Color BackColor
        {
            // Returns the cached value, not base.BackColor.
            get { return fakeBackColor; }
            set
            {
                fakeBackColor = value;
                pathView.BackColor = value;

                stepView.BackColor = value;
            }
        }

        /// <summary>Old Provided Public Properties</summary>
        public bool ReadOnly
        {
            get { return bReadOnly; }
            set
            {
                // Both branches store the same value. Read-only mode goes to pathView as a flag,
                // while the step view is simply disabled.
                if (value)
                {
                    bReadOnly         = value;
                }
                else
                {
                    bReadOnly         = value;
                }
                pathView.ReadOnly = value;
                stepView.Enabled  = ! value;
            }
        }

        public ProjectFile DiagramsProjectFile
        {
            get
            {
                // Returns whatever the metadata file system yields when no diagrams file exists
                // yet. Both the load and save paths test the result for null before using it.
                ProjectFile diagramsProjectFile = Controller.MetadataFileSystem.File(DIAGRAMS_FILENAME, DIAGRAMS_FILEGROUP);
                return diagramsProjectFile;
            }
        }

        public ProjectFile CreateDiagramsProjectFile()
        {
            // Used by SaveDiagramsToMetadata when no diagrams file exists. It uses the same name
            // and group that DiagramsProjectFile looks up.
            ProjectFileController   fcontroller    = new ProjectFileController(Controller.MetadataFileSystem);
            ProjectFile             diagramsFile   = fcontroller.CreateFile(DIAGRAMS_FILENAME, DIAGRAMS_FILEGROUP);
            
            return diagramsFile;
        } 

        #endregion

        #region Model-Controller IPathManagerController collaboration
        private IPathManagerController Controller
        {
            get { return controller; }
        }

        private PathManagerItemLibrary ItemLibrary
        {
            get { return itemLibrary; }
        }

        public void AddNewlyCreatedPathManagerItemInfo(PathManagerItemInfo itemInfo)
        {
            // Gives every diagram an entry for the new item so that it can later be shown in any
            // of them. Nothing is added to the view here.
            RegisterItemInExistingDiagrams(itemInfo);
        }

        public void RemovePathManagerItemInfo(PathManagerItemInfo itemInfo)
        {
            // An item that is currently drawn is removed from the view first. Passing this as the
            // remover means both pathView and the item handler are updated. Only then is the item
            // unregistered from every diagram.
            if (itemInfo.IsInCurrentDiagram)
            {
                DoRemoveFromDiagram(this, itemInfo);
            }

            UnregisterItemFromExistingDiagrams(itemInfo);
        }

        #endregion

        #region ResetControl Method
        /// <summary>Use this method for put the control in a clean state for new project loaded 
        ///          or for project creation. 
        ///          The diagrams has the relationship initialized to the default.
        ///          Don't cache old state of the old diagrams.
        /// </summary>
        protected void ResetControl()
        {
            // The handlers are detached so that removing nodes cannot trigger DoRemoveFromDiagram
            // and selecting a tab cannot trigger ChangeToDiagram while the control is half
            // cleared. They are reattached at the end.
            pathView.NodeRemove -= new EventHandler<NodeCancelEventArgs>(pathView_NodeRemove);
            pathView.SelectionChanged -= new EventHandler(pathView_SelectionChanged);

            sheetTabControl.SheetTabSelectionChanged -= new EventHandler<Selledor.Utils.Events.ItemEventArgs<SheetTab>>(sheetTabControl_SheetTabSelectionChanged);
            sheetTabControl.ClearTabs();

            diagrams = new List<PathManagerDiagram>();
            // diagramCurrent is assigned directly and its tab is selected while the selection
            // handler is detached, so no settings from the discarded diagrams are saved.
            diagramCurrent = AddNewDiagram(false, false);
            sheetTabControl.SelectedTab = sheetTabControl.Tabs[0];

            pathView.ResetLastNodeAddedNoAutoLayoutPosition();
            pathView.AutoLayout = diagramCurrent.DiagramAutoLayout;
            pathView.Zoom = diagramCurrent.DiagramZoom;

            // The node list is copied because RemovePathViewNode changes pathView.Nodes while the
            // loop walks over it.
            List<HierarchicalNode> nodes = new List<HierarchicalNode>(pathView.Nodes);

            foreach (HierarchicalNode node in nodes)
            {
                pathView.RemovePathViewNode((PathViewNode)node);
            }

            ShowStepView(false);

            pathView.NodeRemove += new EventHandler<NodeCancelEventArgs>(pathView_NodeRemove);
            pathView.SelectionChanged += new EventHandler(pathView_SelectionChanged);

            sheetTabControl.SheetTabSelectionChanged += new EventHandler<Selledor.Utils.Events.ItemEventArgs<SheetTab>>(sheetTabControl_SheetTabSelectionChanged);
        }

        #endregion

        #region PathManagerDiagrams collection management
        public PathManagerDiagram CurrentDiagram
        {
            get { return diagramCurrent; }
        }

        /// <summary>
        /// Builds a new list on every call, in pathView.SelectedNodes order. SaveDiagramsToMetadata
        /// stores only the first entry.
        /// </summary>
        public IList<PathManagerItemInfo> SelectedItems
        {
            get
            {
                List<PathManagerItemInfo> selectedItems = new List<PathManagerItemInfo>();
                foreach (PathViewNode pathViewNode in pathView.SelectedNodes)
                {
                    selectedItems.Add(PathViewNodeToItemInfo(pathViewNode));
                }

                return selectedItems;
            }
        }

        public IList<PathManagerDiagram> Diagrams
        {
            // A read-only wrapper over the live list. Callers see additions and removals but
            // cannot modify the list through it.
            get { return diagrams.AsReadOnly(); }
        }

        private void RegisterItemInExistingDiagrams(PathManagerItemInfo itemInfo)
        {
            foreach (PathManagerDiagram d in Diagrams)
            {
                d.RegisterItem(itemInfo);
            }
        }

        private void RegisterItemsInExistingDiagrams(IList<PathManagerItemInfo> itemInfoList)
        {
            foreach (PathManagerItemInfo itemInfo in itemInfoList)
            {
                RegisterItemInExistingDiagrams(itemInfo);
            }
        }

        private void UnregisterItemFromExistingDiagrams(PathManagerItemInfo itemInfo)
        {
            foreach (PathManagerDiagram d in Diagrams)
            {
                d.UnregisterItem(itemInfo);
            }
        }

        /// <summary>
        /// Finds a default tab name that no tab already uses. conflictName is true when the
        /// candidate matches no tab text (the comparison is ordinal). Trace with default name N and
        /// numbered format F, where tabs N and F(1) exist: pass 1 rejects N and tries F(1); pass 2
        /// rejects F(1) and tries F(2); pass 3 finds F(2) free, so the loop ends and F(2) is used.
        /// </summary>
        private PathManagerDiagram AddNewDiagram(bool bSelect, bool bRename)
        {
            string initialName = Resources.pathManager_defaultNewDiagramName;
            bool conflictName = false;
            int controlVariable = 0;

            while (! conflictName)
            {
                controlVariable++;

                conflictName = true;
                foreach (SheetTab tabPage in sheetTabControl.Tabs)
                {
                    conflictName = conflictName && initialName != tabPage.Text;
                }
                
                if (! conflictName)
                {
                    initialName = string.Format(Resources.pathManager_defaultNewDiagramNameX, 
                                                controlVariable.ToString());
                }
            }

            return AddNewDiagram(bSelect, initialName, bRename, new List<PathManagerItemInfo>());
        }

        public PathManagerDiagram AddNewDiagram(bool bSelect, string strNewName)
        {
            return AddNewDiagram(bSelect, strNewName, false, new List<PathManagerItemInfo>());
        }

        /// <summary>Adds a new diagram with several items in itemsToAdd collection</summary>
        /// <param name="bSelect">Becomes this diagram in the current diagram ?</param>
        /// <param name="strNewName">The diagram name</param>
        /// <param name="itemsToAdd">Initialize diagram items with the specified items</param>
        private PathManagerDiagram AddNewDiagram(bool bSelect, string strNewName, 
                                                 bool renameTab, IList<PathManagerItemInfo> itemsToAdd)
        {
            PathManagerDiagram newDiagram = new PathManagerDiagram();
            diagrams.Add(newDiagram);
            SheetTab sheetTab = sheetTabControl.AddTab(strNewName,
                                                       renameTab);
            sheetTab.Tag = newDiagram;
            newDiagram.DiagramName = strNewName;

            foreach (PathManagerItemInfo itemInfo in ItemLibrary.ItemsInfo)
            {
                newDiagram.RegisterItem(itemInfo);
            }

            foreach (PathManagerItemInfo itemInfo in itemsToAdd)
            {
                newDiagram.ItemDiagramInfo(itemInfo).IsInDiagram = true;
            }

            // A diagram created with preset items starts in auto-layout mode so that those items
            // are arranged by the view.
            if (itemsToAdd.Count > 0)
            {
                newDiagram.DiagramAutoLayout                         = true;
            }

            if (bSelect)
            {
                // Selecting the tab is how the view switches diagrams: when it is attached,
                // sheetTabControl_SheetTabSelectionChanged calls ChangeToDiagram for the tab's
                // Tag.
                sheetTabControl.SelectedTab = sheetTab;
            }

            return newDiagram;
        } 
        private void RemoveDiagram(PathManagerDiagram diagram)
        {
            // The last diagram is never removed. The context menu also disables its remove item
            // when only one tab is left.
            if (diagrams.Count == 1)
            {
                return;
            }

            SheetTab sheetTab = null;
            foreach (SheetTab tabPage in sheetTabControl.Tabs)
            {
                if (tabPage.Tag == diagram)
                {
                    sheetTab = tabPage;
                    break;
                }
            }

            // Before the tab goes away, a neighbour is selected so that the view switches to a
            // surviving diagram. With tabs A, B, C: removing C selects B, and removing A (index 0)
            // selects B, the tab at index 1.
            if (sheetTabControl.Tabs.IndexOf(sheetTab) > 0)
            {
                sheetTabControl.SelectedTab = 
                    sheetTabControl.Tabs[sheetTabControl.Tabs.IndexOf(sheetTab) - 1];
            }
            else
            {
                sheetTabControl.SelectedTab = sheetTabControl.Tabs[1];
            }
            diagrams.Remove(diagram);
            sheetTabControl.RemoveTab(sheetTab);
        }

        /// <remarks>The saveCurrentDigramSettings parameter is used to prevent the situation on which
        /// the controls try to save the diagram, but internally they are disposed.</remarks>
        private void ChangeToDiagram(PathManagerDiagram diagram)
        {
            ChangeToDiagram(diagram, true);
        }

        /// <summary>
        /// Switching diagrams works in this order. The outgoing diagram is saved unless the caller
        /// says it is already discarded. Each item reacts to the change, the view is cleared and
        /// given the target's layout and zoom, and item statuses and the step view are reset. Then
        /// the target's items are re-added.
        /// </summary>
        private void ChangeToDiagram(PathManagerDiagram diagram, bool bSaveCurrentDiagramSettings)
        {
            if (bSaveCurrentDiagramSettings)
            {
                SaveCurrentDiagramSettings();
            }
            foreach (PathManagerItemInfo itemInfo in ItemLibrary.ItemsInfo)
            {
                itemInfo.CurrentDiagramWillChangeTo(pathView, diagram,
                                                    bSaveCurrentDiagramSettings);
            }
            pathView.RemoveAllNodes();
            pathView.ResetLastNodeAddedNoAutoLayoutPosition();
            pathView.AutoLayout    = diagram.DiagramAutoLayout;
            pathView.Zoom          = diagram.DiagramZoom;
            DiagramItemHandler.ResetAllItemStatus();
            ShowStepView(false);
            diagramCurrent         = diagram;
            {
                IList<PathManagerItemDiagramInfo> itemsInDiagramInfo = diagramCurrent.ItemsInDiagram();
                {
                    List<PathManagerItemInfo> itemInfoList = new List<PathManagerItemInfo>();

                    foreach (PathManagerItemDiagramInfo itemDiagramInfo in itemsInDiagramInfo)
                    {
                        // Each item's flag is cleared and the item is re-added through
                        // DoAddToDiagram. This rebuilds its node, branching, handler status and
                        // relationships, with the stored knots, exactly as a user add does.
                        itemDiagramInfo.IsInDiagram = false;
                        itemDiagramInfo.ItemInfo.SetItemDiagramInfoCache(itemDiagramInfo);

                        itemInfoList.Add(itemDiagramInfo.ItemInfo);
                    }

                    DoAddToDiagram(this, itemInfoList, diagramCurrent.DiagramRelationships);
                    // Each DoAddToDiagram call selects the item it added, so the selection is
                    // cleared once at the end.
                    DoSelectItem(this, null);
                }
            }
        }

        /// <summary>
        /// Captures every relationship drawn in pathView as a list of knots, keyed by its (source
        /// item, target item) pair in that order. UpdatePathViewRelationshipsFor builds its lookup
        /// keys in the same order. Decorated knots keep their comments and decoration name; plain
        /// knots keep only their location.
        /// </summary>
        private Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>> GenerateRelationshipsInfoDictionary()
        {
            Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>> retVal = 
                new Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>>();

            PathViewRelationshipKnot             pathViewRelationshipKnot;
            List<PathManagerKnotInfo>            pathManagerKnotList;

            Pair<PathManagerItem, PathManagerItem> projectModelItemsAss;
            foreach (PathViewRelationship pathViewRelationship in pathView.Relationships)
            {
                #region Create the knot info
                pathManagerKnotList = new List<PathManagerKnotInfo>();
                //The pathViewRelationship.Knots collection does not
                //recive the first and the last points
                //definitively the first is the pathViewRelationship.PointSource but
                //it is not so sure for the last "target"

                foreach (PathViewRelationshipKnot rk in pathViewRelationship.Knots)
                {
                    pathViewRelationshipKnot = rk as PathViewRelationshipKnot; //avoid interdependences
                    if (pathViewRelationshipKnot.Decorated)
                    {
                        pathManagerKnotList.Add(new PathManagerKnotInfo(pathViewRelationshipKnot.Location,
                                                                        pathViewRelationshipKnot.Comments, 
                                                                        pathViewRelationshipKnot.DecorationIconDescription.Name));
                    }
                    else
                    {
                        pathManagerKnotList.Add(new PathManagerKnotInfo(pathViewRelationshipKnot.Location));
                    }
                }
                #endregion
                
                // Each node's Tag holds its PathManagerItemInfo, and the key is made from the two
                // underlying items.
                projectModelItemsAss = new Pair<PathManagerItem, PathManagerItem>(((PathManagerItemInfo)pathViewRelationship.PathViewNodeSource.Tag).PathManagerItem,
                                                                                  ((PathManagerItemInfo)pathViewRelationship.PathViewNodeTarget.Tag).PathManagerItem);
                // The indexer overwrites, so if two relationships share a key, the last one seen
                // wins.
                retVal[projectModelItemsAss] = pathManagerKnotList;
            }

            return retVal;
        }

        
        private void LoadDiagramsFromMetadata()
        {
            bool                                                           notReadFromMD = false;
            ProjectFile                                                    diagramsFile  = DiagramsProjectFile;

            List<PathManagerDiagram.PathManagerDiagramSerializeInfo>       diagramsInfo  = null;
            DiagramsMetadataSerializationInfo                              diagramsSerializeInfo = null;
            if (diagramsFile != null)
            {
                // The binder accepts only the listed types. It throws SerializationException for
                // any other type, so such a file is handled like a corrupt one. Only
                // SerializationException is caught here.
                Stream diagramsReadStream = diagramsFile.GetReadStream();
                try
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    bin.Binder = new DiagramsMetadataBinder();
                    diagramsSerializeInfo = (DiagramsMetadataSerializationInfo)bin.Deserialize(diagramsReadStream);
                }
                catch (SerializationException)
                {   //Consider corrupt files as non readed from MD
                    notReadFromMD = true;                        
                }
                diagramsFile.StopReading();
                
                // A successful read takes the diagram list from the file; any failure falls
                // through to the single default diagram below.
                if (! notReadFromMD)
                {
                    diagramsInfo = diagramsSerializeInfo.Diagrams;
                }
                else
                {
                    notReadFromMD = true;
                }
            }
            else
            {
                notReadFromMD = true;
            }

            // Both lists are emptied and the selection handler detached, so the tab adds and
            // selections below do not call ChangeToDiagram with a save. diagramCurrent still
            // points to a diagram from the cleared list, which is why the calls below pass false.
            diagrams.Clear();
            sheetTabControl.ClearTabs();
            sheetTabControl.SheetTabSelectionChanged -= new EventHandler<Selledor.Utils.Events.ItemEventArgs<SheetTab>>(sheetTabControl_SheetTabSelectionChanged);

            if (!notReadFromMD)
            {
                PathManagerDiagram newDiagram;
                foreach (
                    PathManagerDiagram.PathManagerDiagramSerializeInfo diagramInfo in diagramsInfo)
                {
                    newDiagram = AddNewDiagram(false, diagramInfo.DiagramName);
                    newDiagram.ConfigureFromSerializeInfo(diagramInfo);
                }

                // The stored index is used only when it is in range. The default of -1 (nothing
                // saved) and any stale index fall back to the first diagram. For example, a stored
                // 3 with two diagrams selects index 0.
                if (diagramsSerializeInfo.SelectedDiagram >= 0 && diagramsSerializeInfo.SelectedDiagram < diagramsInfo.Count)
                {
                    ChangeToDiagram(Diagrams[diagramsSerializeInfo.SelectedDiagram], false);
                    sheetTabControl.SelectedTab =
                        sheetTabControl.Tabs[diagramsSerializeInfo.SelectedDiagram];
                }
                else
                {
                    ChangeToDiagram(Diagrams[0], false);
                    sheetTabControl.SelectedTab = sheetTabControl.Tabs[0];
                } // They change: the diagram and the tab
                sheetTabControl.SheetTabSelectionChanged += new EventHandler<Selledor.Utils.Events.ItemEventArgs<SheetTab>>(sheetTabControl_SheetTabSelectionChanged);   
                
                // Restores the selection by Guid. DoSelectItem treats a null item as an empty
                // selection.
                PathManagerItemInfo itemInfoSelected = ItemInfoFromGuid(diagramsSerializeInfo.SelectedItem);
                DoSelectItem(this, itemInfoSelected);
            }
            else
            {
                // With no readable file, the control starts with one diagram under the default
                // name.
                AddNewDiagram(false, Resources.pathManager_defaultNewDiagramName);
                ChangeToDiagram(Diagrams[0], false);
                sheetTabControl.SelectedTab = sheetTabControl.Tabs[0];

                sheetTabControl.SheetTabSelectionChanged += new EventHandler<Selledor.Utils.Events.ItemEventArgs<SheetTab>>(sheetTabControl_SheetTabSelectionChanged);
            } // They change: the diagram and the tab
        }

        /// <summary>
        /// Stores the view's layout mode, zoom and links into the current diagram.
        /// </summary>
        private void SaveCurrentDiagramSettings()
        {
            // Reads the live relationships from pathView, so this must run while pathView still
            // shows CurrentDiagram, before ChangeToDiagram clears its nodes.
            CurrentDiagram.DiagramAutoLayout = pathView.AutoLayout;
            CurrentDiagram.DiagramZoom       = pathView.Zoom;
            CurrentDiagram.UseTheseDiagramRelationships(
                                        GenerateRelationshipsInfoDictionary());
        }

        /// <summary> Saves in MetadataFileSystem a ProjectFile serializing the Diagrams structures.
        /// It assumes that the MetadataFileSystem is available for writing.
        /// </summary>
        public void SaveDiagramsToMetadata()
        {
            // Node positions in the current view are written into the items first, so that the
            // serialized diagrams carry them.
            foreach (PathViewNode node in pathView.Nodes)
            {
                PathViewNodeToItemInfo(node).LastPathViewPosition = node.Location;
            }

            DiagramsMetadataSerializationInfo diagInfo = new DiagramsMetadataSerializationInfo();
            // The index in diagrams doubles as the tab index restored on load. Only the first
            // selected item is kept, as a Guid.
            diagInfo.SelectedDiagram = diagrams.IndexOf(CurrentDiagram);
            IList<PathManagerItemInfo> selectedItems = SelectedItems;
            if (selectedItems.Count > 0)
            {
                diagInfo.SelectedItem = selectedItems[0].PathManagerItem.Guid;
            }

            if (CurrentDiagram != null)
            {
                SaveCurrentDiagramSettings();
            }
            List<PathManagerDiagram.PathManagerDiagramSerializeInfo> diags = diagInfo.Diagrams;
            foreach (PathManagerDiagram diagram in Diagrams)
            {
                diags.Add(diagram.SerializeInfo());
            }

            // The file is created on first save. GetWriteStream(true) is written by the formatter
            // and then closed through StopWriting.
            ProjectFile diagramsFile = DiagramsProjectFile;
            if (diagramsFile == null)
            {
                diagramsFile = CreateDiagramsProjectFile();
            }

            BinaryFormatter bin = new BinaryFormatter();
            bin.Serialize(diagramsFile.GetWriteStream(true), diagInfo);
            diagramsFile.StopWriting();
        } 
        #endregion

        #region Branching configuration
        private void InitializeAvailableBranchingOptions()
        {
            branchingOptionsList = new List<BranchingOption>();

            // The default option is a SimpleBranchingOption that also serves, through the cast, as
            // pathView's default branching factory.
            branchingDefault = new SimpleBranchingOption();
            ((SimpleBranchingOption)branchingDefault).id = 765;

            branchingOptionsList.Add(branchingDefault);
            
            pathView.BranchingOptions = BranchingOptions;
            pathView.DefaultBranchingFactory = (IDefaultBranchingFactory) branchingDefault;
        }

        public void ConfigureAvailableBranchingOptions(IList<BranchingOption> availableBranchingOptions)
        {
            // Rebuilds the list with the default at index 0 and the caller's options after it. The
            // caller's elements are copied, so later changes to the caller's list have no effect.
            // pathView gets a new read-only wrapper.
            branchingOptionsList = new List<BranchingOption>();

            branchingOptionsList.Add(BranchingDefault);
            branchingOptionsList.AddRange(availableBranchingOptions);

            pathView.BranchingOptions = BranchingOptions;
        }

        private BranchingOption BranchingDefault
        {
            get { return branchingDefault; }
        }

        private IList<BranchingOption> BranchingOptions
        {
            get { return branchingOptionsList.AsReadOnly(); }
        }
        #endregion

        #region PathManagerItemInfo hierarchy management
        private PathManagerItemInfo ItemInfo(PathManagerItem pathManagerItem)
        {
            return ItemLibrary.ItemInfo(pathManagerItem);
        }

        private PathManagerItemInfo ItemInfoFromProjectEntity(ProjectEntity entity)
        {
            return ItemLibrary.ItemInfoFromProjectEntity(entity);
        }

        private PathManagerItemInfo ItemInfoFromGuid(Guid itemGuid)
        {
            return ItemLibrary.ItemInfoFromGuid(itemGuid);
        }

        /// <summary>
        /// This method can lead to incorrect results when an anchor does not have an 
        /// assigned item in AnchorAssignedWorkStuff.
        /// </summary>
        public PathManagerItemInfo ItemInfoFromAnchor(RelationshipAnchor anchor)
        {
            return ItemLibrary.ItemInfoFromAnchor(anchor);
        }
        public PathManagerItemInfo PathViewNodeToItemInfo(PathViewNode pathViewNode)
        {
            // Every pathView node is expected to carry its PathManagerItemInfo in Tag. The cast
            // throws if the Tag holds anything else.
            return (PathManagerItemInfo)pathViewNode.Tag;
        }

        #endregion

        #region StepView handling
        //StepView events
        private void stepView_StepMarkersLink(object sender, StepMarkersLinkCancelEventArgs e)
        {
            // The step view handlers act on the pair held in DiagramItemsInStepView, with [0] as
            // source and [1] as target. Setting e.Cancel to true tells the step view that the
            // controller refused the change.
            e.Cancel = ! DoCreateAssociation(stepView, 
                                             DiagramItemsInStepView[0], DiagramItemsInStepView[1], 
                                             e.Source.Number, e.Target.Number);
        }


        private void stepView_StepMarkersUnlink(object sender, StepMarkersLinkCancelEventArgs e)
        {
            e.Cancel = ! DoRemoveAssociation(stepView, 
                                             DiagramItemsInStepView[0], DiagramItemsInStepView[1]);
        }


        private void stepView_LagChanged(object sender, LagChangedCancelEventArgs e)
        {
            e.Cancel = ! DoChangeAssociationLag(stepView, 
                                                DiagramItemsInStepView[0], DiagramItemsInStepView[1],
                                                e.Lag);
        }

        private void stepView_StepMarkersChangeCurrentLink(object sender, StepMarkersChangeCurrentLinkCancelEventArgs e)
        {
            // Only one end of the current link changes per event: either the target anchor or the
            // source anchor.
            if (e.TargetChanged)
            {
                e.Cancel = ! DoChangeAssociationTargetAnchor(stepView, 
                                                             DiagramItemsInStepView[0], DiagramItemsInStepView[1],
                                                             e.Target.Number);
            }
            else
            {
                e.Cancel = ! DoChangeRelationshipSourceAnchor(stepView, 
                                                              DiagramItemsInStepView[0], DiagramItemsInStepView[1],
                                                              e.Source.Number);
            }
        }

        private void stepView_Switch(object sender, EventArgs e)
        {
            // Swaps the stored source and target. Later step view events then send the former
            // target to the controller as the source.
            if (DiagramItemsInStepView.Count >= 2)
            {
                PathManagerItemInfo holder1 = DiagramItemsInStepView[0];
                DiagramItemsInStepView[0]   = DiagramItemsInStepView[1];
                DiagramItemsInStepView[1]   = holder1;
            }
        }
        #endregion

        #region DiagramItemHandler events
        /// <summary>Show/Hide a specific item in the diagram</summary>
        private void ShowDiagramItem(PathManagerItemInfo diagramItemInfo, bool bShow)
        {
        }
        #endregion

        #region PathView events
        private void pathView_BranchingSelected(object sender, BranchingCancelEventArgs e)
        {
            // Cancels the view's branching change unless the controller accepts it. On success the
            // node gets an empty branching of the chosen option and its links are redrawn.
            e.Cancel = ! DoChangeBranching(pathView, 
                                           PathViewNodeToItemInfo(e.Node), e.BranchingOption);
        }

        private void pathView_NodeRemove(object sender, NodeCancelEventArgs e)
        {
            PathManagerItemInfo pathManagerItemInfo = PathViewNodeToItemInfo(e.Node);

            // pathView is passed as the remover, so DoRemoveFromDiagram calls RemoveFromDiagram
            // with updateOn false.
            DoRemoveFromDiagram(pathView, pathManagerItemInfo);
        }

        private void pathView_RelationshipAdd(object sender, RelationshipEventArgs e)
        {
            // Lets the controller configure the relationship pathView just created, using the
            // branching option recorded just before the link was made.
            Controller.ConfigurePathViewRelationship(PathViewNodeToItemInfo(e.Source),
                                                     PathViewNodeToItemInfo(e.Target), 
                                                     lastBranchingOptionAdded, BranchingDefault);
        }

        /// <remarks>This method links the nodes in pathView, but not the <see cref="PathManagerItemInfo"/>.
        /// That gets linked in an Element changed event of the <see cref="ProjectModel"/></remarks>
        private void pathView_NodesLink(object sender, NodesLinkEventArgs e)
        {
            PathManagerItemInfo itemSource = PathViewNodeToItemInfo(e.Source);
            PathManagerItemInfo itemTarget = PathViewNodeToItemInfo(e.Target);
            // A link drawn by the user always uses the default branching and goes from the
            // source's last anchor to the target's first. For example, a source with AnchorCount 3
            // links from anchor 2 to anchor 0.
            lastBranchingOptionAdded = BranchingDefault; 
            e.Cancel = !DoCreateAssociation(pathView, itemSource, itemTarget, 
                                           itemSource.PathManagerItem.AnchorCount - 1, 0);
        }

        /// <remarks>This method unlinks the two pathView nodes, but who gets result of the 
        ///          <see cref="ProjectModel"/> method does not change the
        ///          <see cref="PathManagerItemInfo"/> association
        /// </remarks>
        private void pathView_NodesUnlink(object sender, NodesLinkEventArgs e)
        {
            // Cancels the view's unlink when the controller refuses, or when
            // UpdateControlsForRemoveAssociation returns false.
            e.Cancel = !DoRemoveAssociation(pathView, PathViewNodeToItemInfo(e.Source), 
                                            PathViewNodeToItemInfo(e.Target));
        }

        private void pathView_SelectionChanged(object sender, EventArgs e)
        {
            // Changes made by DoSelectItems are ignored here; only user selections are handled.
            if (bPathViewSelectionChangingByCode)
            {
                return;
            }

            List<PathManagerItemInfo> itemsSelected = new List<PathManagerItemInfo>();

            foreach (PathViewNode pathViewNode in pathView.SelectedNodes)
            {
                itemsSelected.Add(PathViewNodeToItemInfo(pathViewNode));
            }

            DoSelectItems(pathView, itemsSelected);
        }

        private void pathView_DiagramScroll(object sender, EventArgs e)
        {
            // The rulers follow the scroll position at one tenth scale, with integer division on
            // the negated value. A scroll X of 250 gives an offset of -25, and 255 also gives -25.
            panelRulerHorizontal.RulerOffset = - pathView.ScrollPosition.X / 10;
            panelRulerVertical.RulerOffset   = - pathView.ScrollPosition.Y / 10;
        }

        private void pathView_ZoomChanged(object sender, EventArgs e)
        {
            panelRulerHorizontal.RulerZoom = pathView.Zoom;
            panelRulerVertical.RulerZoom   = pathView.Zoom;
        }

        private void pathView_KeyDown(object sender, HierarchicalKeyEventArgs e)
        {
            // Re-raised as this control's own KeyDown, so a host handling the control's keys also
            // sees keys pressed inside pathView.
            OnKeyDown(new KeyEventArgs(e.KeyCode));
        }

        private void pathView_ClientSizeChanged(object sender, EventArgs e)
        {
            // Keeps the minimap in the top-right corner of pathView's client area, inset by one
            // pixel.
            minimapPathView.Left    = pathView.Left + 
                pathView.ClientRectangle.Width - minimapPathView.Width - 1;
            minimapPathView.Top     = pathView.Top + 1;
            minimapPathView.BringToFront();

            // The minimap shows only when the client area is at least MaxSize in both directions.
            // With MaxSize 200, a 500 × 150 view hides it.
            minimapPathView.Visible = 
                pathView.ClientRectangle.Width >= minimapPathView.MaxSize &&
                ! (pathView.ClientRectangle.Height < minimapPathView.MaxSize);

            // An open step view is resized to keep its width equal to the client width and its
            // bottom on the client bottom.
            if (stepView.Visible)
            {
                FitStepViewToPathView();
            }
        }


        #endregion

        #region Minimap Events
        private void minimapPathView_MinimapMove(object source, MinimapMoveEventArgs e)
        {
            pathView.AutoScrollPosition = new Point(e.X, e.Y);
        }
        #endregion

        #region SheetTabControl events
        private void sheetTabControl_AfterLabelEdit(object sender, SheetTabControlLabelEditEventArgs e)
        {
            ((PathManagerDiagram)e.TabPage.Tag).DiagramName = e.Label;
        }

        private void sheetTabControl_SheetTabSelectionChanged(object sender, Selledor.Utils.Events.ItemEventArgs<SheetTab> e)
        {
            // A null item is ignored. Otherwise the tab's Tag diagram becomes current, with the
            // outgoing diagram's settings saved.
            if (e.Item != null)
            {
                PathManagerDiagram newDiagram = (PathManagerDiagram)e.Item.Tag;
                ChangeToDiagram(newDiagram);
            }
        }

        private void sheetTabControl_SheetTabMouseDown(object sender, 
                                                       Selledor.Baseline.GUI.Common.Events.ItemMouseEventArgs<SheetTab> e)
        {
            int itemIndex = sheetTabControl.Tabs.IndexOf(e.Item);
            if (itemIndex >= 0)
            {
                // The tab is remembered on any button press; the menu opens only on a right click.
                tabSelectedPopUpMenu = sheetTabControl.Tabs[itemIndex];
                if (e.Button == MouseButtons.Right)
                {
                    contextMenuStripDiagrams.Show(sender as Control,
                                                  e.Location);
                    // Items 1 and 2 are the remove and rename entries, in the order
                    // InitializeComponent adds them; item 0 is the add submenu. Their text names
                    // the clicked tab.
                    contextMenuStripDiagrams.Items[1].Text = string.Format(
                        Resources.pathManager_removeDiagram, tabSelectedPopUpMenu.Text);
                    contextMenuStripDiagrams.Items[2].Text = string.Format(
                        Resources.pathManager_renameDiagram, tabSelectedPopUpMenu.Text);
                    // Matches the guard in RemoveDiagram: the last remaining diagram can't be
                    // removed.
                    contextMenuStripDiagrams.Items[1].Enabled = sheetTabControl.Tabs.Count > 1;
                }
            }
        }

        private void sheetTabControl_KeyDown(object sender, KeyEventArgs e)
        {
            pathView.TryKeyboardDown(e.KeyCode, e.Modifiers);
        }

        #endregion

        #region Cooperative methods
        private void RefreshPathViewRelationshipsFor(PathManagerItemInfo itemInfo)
        {
            // An item that is not drawn in the current diagram has nothing to refresh.
            PathViewNode node = itemInfo.PathViewNode;
            if (node == null)
            {
                return;
            }

            // The children are copied into an array first, because unlinking changes node.Children
            // during the loop. Only links from this node to its children are removed here.
            PathViewNode[] nodes = new PathViewNode[node.Children.Count];
            node.Children.CopyTo(nodes, 0);

            foreach (PathViewNode other in nodes)
            {
                pathView.UnlinkPathViewNodes(node, other);
            }

            // Redraws the item's links from the controller's current relations. With no knot
            // dictionary they are drawn without stored knots.
            UpdatePathViewRelationshipsFor(itemInfo, null);
        }

        /// <summary>
        /// For each branching option, the controller supplies the items related in each direction.
        /// A link is drawn only when the other item is in the current diagram and pathView has no
        /// relationship for that pair yet. So while ChangeToDiagram re-adds A and then B, the A–B
        /// link is drawn once, when B is added. Stored knots are reused when the dictionary holds
        /// the pair.
        /// </summary>
        private void UpdatePathViewRelationshipsFor(PathManagerItemInfo itemInfo, 
                                                    Dictionary<Pair<PathManagerItem, PathManagerItem>, 
                                                    List<PathManagerKnotInfo>> dicInfoRelationships)
        {
            //This method can be more complex to allow removing inesistent relationships.
            
            foreach (BranchingOption branchingOption in  BranchingOptions)
            {
                IList<PathManagerItemInfo>   itemsFrom            = Controller.ItemsRelatedFrom(itemInfo, branchingOption);
                IList<PathManagerItemInfo>   itemsTo              = Controller.ItemsRelatedTo(itemInfo, branchingOption);

                foreach (PathManagerItemInfo itemFrom in itemsFrom)
                {
                    if (itemFrom.IsInCurrentDiagram
                        && pathView.RelationshipFor(itemInfo.PathViewNode, itemFrom.PathViewNode) == null)
                    {
                        var pairRelationship = new Pair<PathManagerItem, PathManagerItem>(itemInfo.PathManagerItem,
                                                                              itemFrom.PathManagerItem);
                        RelateExistingPathViewNodes(itemInfo.PathViewNode,
                                                    itemFrom.PathViewNode,
                                                    branchingOption,
                                                    (dicInfoRelationships != null
                                                     && dicInfoRelationships.ContainsKey(pairRelationship))
                                                        ? dicInfoRelationships[pairRelationship]
                                                        : null);
                    }
                }
                
                foreach (PathManagerItemInfo itemTo in itemsTo)
                {
                    if (itemTo.IsInCurrentDiagram
                        && pathView.RelationshipFor(itemTo.PathViewNode, itemInfo.PathViewNode) == null)
                    {
                        var pairRelationship = new Pair<PathManagerItem, PathManagerItem>(itemTo.PathManagerItem,
                            itemInfo.PathManagerItem);
                        RelateExistingPathViewNodes(itemTo.PathViewNode,
                                                    itemInfo.PathViewNode,
                                                    branchingOption,
                                                    (dicInfoRelationships != null 
                                                     && dicInfoRelationships.ContainsKey(pairRelationship))
                                                        ? dicInfoRelationships[pairRelationship]
                                                        : null);
                    }
                }
            }
        }

        internal void RefreshAllNodes()
        {
            RefreshNodes(ItemLibrary.ItemsInfo);
        }

        internal void RefreshNodes(IList<PathManagerItemInfo> itemsToRefresh)
        {
            foreach (PathManagerItemInfo itemInfo in itemsToRefresh)
            {
                // Items without a node in the current diagram are skipped.
                if (itemInfo.PathViewNode != null)
                {
                    RefreshNode(itemInfo, itemInfo.PathViewNode);
                }
            }
        }

        internal void RefreshNode(PathViewNode node)
        {
            PathManagerItemInfo itemInfo = PathViewNodeToItemInfo(node);
            RefreshNode(itemInfo, node);
        }

        private void RefreshNode(PathManagerItemInfo itemInfo, PathViewNode node)
        {
            // Copies both colours from the underlying item and repaints the node. If the item is
            // one end of the step view pair, the step view colours are refreshed too.
            node.Color  = itemInfo.PathManagerItem.Color;
            node.Color2 = itemInfo.PathManagerItem.Color2;

            pathView.InvalidateNode(node);

            if (DiagramItemIsInStepView(itemInfo))
            {
                RefreshStepViewColors();
            }
        }

        private void RelateExistingPathViewNodes(PathViewNode pathViewNodeSource, PathViewNode pathViewNodeTarget,
                                                  BranchingOption branchingOption, IList<PathManagerKnotInfo> knots)
        {
            #region Fix Relationship
            // Null knots give an empty list, which draws the link without stored knots.
            List<PathViewRelationshipKnot>                pathViewRelationshipKnotList = new List<PathViewRelationshipKnot>();

            //If no knots use the previous relationship configuration
            if (knots != null)
            {
                //The pathViewRelationship.Knots collection does not
                //recibe the first and the last points
                //definitively the first is the pathViewRelationship.PointSource but
                //it is not so sure for the last "target"
                bool decorNameFound;
                DecorationIconDescription decorationIconDescription;
                foreach (PathManagerKnotInfo knot in knots)
                {
                    #region Knot evaluation
                    decorNameFound = false;
                    // A decorated knot whose decoration name pathView doesn't recognise is still
                    // kept, as a plain knot at the same location.
                    if (knot.Decorated)
                    {
                        //Check if it is possible create the knot decoration
                        decorationIconDescription =
                            pathView.DecorationDescriptionFromName(knot.DecorationName);
                        if (decorationIconDescription != null)
                        {
                            pathViewRelationshipKnotList.Add(
                                new PathViewRelationshipKnot(knot.Location,
                                                             decorationIconDescription,
                                                             knot.Commentaries));
                            decorNameFound = true;
                        }
                    }

                    if (!decorNameFound)
                    {
                        pathViewRelationshipKnotList.Add(
                            new PathViewRelationshipKnot(knot.Location));
                    }
                    #endregion
                }
            }
            #endregion

            // Must be set before the link is made, because pathView_RelationshipAdd reads it to
            // configure the new relationship with this branching option.
            lastBranchingOptionAdded = branchingOption;
            pathView.LinkPathViewNodes(pathViewNodeSource, pathViewNodeTarget,
                                       pathViewRelationshipKnotList);
        }
        #endregion

        #region StepView method collaborations
        private IList<PathManagerItemInfo> DiagramItemsInStepView
        {
            get { return diagramItemsInfoInStepView; }
        }

        private bool DiagramItemIsInStepView(PathManagerItemInfo diagramItemInfo)
        {
            // The Count guard makes an empty pair return false instead of indexing past the end of
            // the list.
            if (DiagramItemsInStepView.Count >= 2)
            {
                if (DiagramItemsInStepView[0] == diagramItemInfo)
                {
                    return true;
                }
                if (DiagramItemsInStepView[1] == diagramItemInfo)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order doesn't matter: with a stored pair [A, B], both (A, B) and (B, A) match.
        /// </summary>
        private bool DiagramItemsInStepViewAre(PathManagerItemInfo diagramItemInfo1, PathManagerItemInfo diagramItemInfo2)
        {
            if (DiagramItemsInStepView.Count >= 2)
            {
                if (DiagramItemsInStepView[0] == diagramItemInfo1 && DiagramItemsInStepView[1] == diagramItemInfo2)
                {
                    return true;
                }
                if (DiagramItemsInStepView[0] == diagramItemInfo2 && DiagramItemsInStepView[1] == diagramItemInfo1)
                {
                    return true;
                }
            }
            return false;
        }

        private void RefreshStepViewColors()
        {
            if (DiagramItemsInStepView.Count >= 2)
            {
                stepView.SourceContainerColor1 = DiagramItemsInStepView[0].PathManagerItem.Color;
                stepView.SourceContainerColor2 = DiagramItemsInStepView[0].PathManagerItem.Color2;
                stepView.TargetContainerColor1 = DiagramItemsInStepView[1].PathManagerItem.Color;
                stepView.TargetContainerColor2 = DiagramItemsInStepView[1].PathManagerItem.Color2;
            }
        }

        /// <summary>
        /// Sets up the step view for a pair and returns true. If either end's container is a muted
        /// Task, it returns false without touching the step view or the stored pair. Callers show
        /// the step view only on true.
        /// </summary>
        public bool ConfigureStepViewFor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget)
        {
            // We don't want to show a step connection for muted task
            bool muted = ((itemInfoSource.PathManagerItem.AnchorContainer is Task)
                ? ((Task)itemInfoSource.PathManagerItem.AnchorContainer).Muted
                : false);

            muted |= ((itemInfoTarget.PathManagerItem.AnchorContainer is Task)
                ? ((Task)itemInfoTarget.PathManagerItem.AnchorContainer).Muted
                : false);

            if (muted)
            {
                return false;
            }
            
            stepView.SourceContainerColor1 = itemInfoSource.PathManagerItem.Color;
            stepView.SourceContainerColor2 = itemInfoSource.PathManagerItem.Color2;
            stepView.TargetContainerColor1 = itemInfoTarget.PathManagerItem.Color;
            stepView.TargetContainerColor2 = itemInfoTarget.PathManagerItem.Color2;

            Controller.ConfigureStepViewFor(stepView, itemInfoSource, itemInfoTarget);

            // The stored pair is replaced only after the controller has configured the step view,
            // so the pair always matches what is displayed.
            diagramItemsInfoInStepView.Clear();
            diagramItemsInfoInStepView.Add(itemInfoSource);
            diagramItemsInfoInStepView.Add(itemInfoTarget);

            return true;
        }

        private void ShowStepView(bool bShow)
        {
            // The step view is fitted before it is shown. Hiding it clears the pair, so
            // DiagramItemIsInStepView and the stored-pair checks then find nothing.
            FitStepViewToPathView();

            stepView.BringToFront();
            stepView.Visible          = bShow;
            if (! bShow)
            {
                diagramItemsInfoInStepView.Clear();
            }
            // The vertical ruler is set to pathView's height plus one pixel.
            panelRulerVertical.Height = pathView.Height + 1;
        }
        #endregion

        #region Implementation for "Language with Administration" IPathManagerController Interface
        private void toolStripMenuItem_addNewDiagram_Click(object sender, EventArgs e)
        {
            // The new diagram gets the next free default name, is selected, and its tab opens for
            // renaming.
            AddNewDiagram(true, true);
        }



        private void toolStripMenuItem_removeDiagram_Click(object sender, EventArgs e)
        {
            // Acts on the tab recorded at mouse-down, which may differ from the selected tab.
            RemoveDiagram((PathManagerDiagram)tabSelectedPopUpMenu.Tag);
        }

        private void toolStripMenuItem_renameDiagram_Click(object sender, EventArgs e)
        {
            sheetTabControl.StartRenameTab(tabSelectedPopUpMenu);
        }

        #endregion

        #region Implementation behaviors method calls the controller
        public void DoRefitProject()
        {
            Controller.DoRefitProject();
        }

        /// <param name="objSelecter">Used to avoid to respond to a selection made by 
        /// <code>this</code></param>
        private void DoSelectItem(object objSelecter, PathManagerItemInfo itemSelectedInfo)
        {
            // A null item becomes an empty list, which clears the selection in every view and
            // hides the step view.
            List<PathManagerItemInfo>   itemsSelectedInfo = new List<PathManagerItemInfo>();
            if (itemSelectedInfo != null)
            {
                itemsSelectedInfo.Add(itemSelectedInfo);
            }
            DoSelectItems(objSelecter, itemsSelectedInfo);
        }

        private void DoSelectItems(object objSelecter, IList<PathManagerItemInfo> itemsSelectedInfo)
        {
            // The selection is pushed to pathView unless pathView started it. Only items drawn in
            // the current diagram are selected, and the view scrolls to the last one. The flag
            // keeps pathView_SelectionChanged from echoing the change back.
            if (objSelecter != pathView)
            {
                PathManagerItemInfo lastSelected = null;

                bPathViewSelectionChangingByCode = true;
                pathView.UnselectAllNodes();
                foreach (PathManagerItemInfo itemSelectedInfo in itemsSelectedInfo)
                {
                    if (itemSelectedInfo.IsInCurrentDiagram)
                    {
                        pathView.SelectNode(itemSelectedInfo.PathViewNode, true);
                        lastSelected = itemSelectedInfo;
                    }
                }
                if (lastSelected != null)
                {
                    pathView.ScrollToNode(lastSelected.PathViewNode);
                }
                bPathViewSelectionChangingByCode = false;
            }

            // The item handler is told about the selection unless it started it.
            if (objSelecter != DiagramItemHandler)
            {
                DiagramItemHandler.SelectItems(itemsSelectedInfo);
            }

            // Exactly two selected items that are both in the current diagram open the step view.
            // Any other count hides it.
            if (itemsSelectedInfo.Count == 2)
            {
                PathManagerItemInfo itemSource = itemsSelectedInfo[0];
                PathManagerItemInfo itemTarget = itemsSelectedInfo[1];
                if (itemSource.IsInCurrentDiagram && itemTarget.IsInCurrentDiagram)
                {
                    PathManagerItemInfo         newItemSource;
                    PathManagerItemInfo         newItemTarget;
                    HierarchicalRelationship    relationship = pathView.RelationshipFor
                        (itemSource.PathViewNode, itemTarget.PathViewNode);
                    // If the two items are linked, the link's own direction decides source and
                    // target, not the selection order. Selecting B and then A, with a link from A
                    // to B, shows A as source and B as target.
                    if (relationship != null)
                    {
                        newItemSource = PathViewNodeToItemInfo((PathViewNode)relationship.Source);
                        newItemTarget = PathViewNodeToItemInfo((PathViewNode)relationship.Target);
                    }
                    else
                    {
                        newItemSource = itemSource;
                        newItemTarget = itemTarget;
                    }

                    this.SuspendLayout();
                    // A muted end makes ConfigureStepViewFor return false, which hides the step
                    // view.
                    if (ConfigureStepViewFor(newItemSource, newItemTarget))
                    {
                        ShowStepView(true);
                    }
                    else
                    {
                        ShowStepView(false);
                    }
                    this.ResumeLayout();
                }
            }
            else
            {
                ShowStepView(false);
            }
        }

        private void DoAddToDiagram(object objAdder, IList<PathManagerItemInfo> itemsInfoList)
        {
            DoAddToDiagram(objAdder, itemsInfoList, null);
        }

        private void DoAddToDiagram(object objAdder, IList<PathManagerItemInfo> itemsInfoList, 
                                    Dictionary<Pair<PathManagerItem, PathManagerItem>,List<PathManagerKnotInfo>> dicInfoRelationships)
        {
            // Auto-layout is switched off while the items are added one by one, and restored
            // afterward only if it was on before.
            bool bAutoLayoutPrevious = pathView.AutoLayout;
            if (bAutoLayoutPrevious)
            {
                pathView.AutoLayout = false;
            }
            foreach (PathManagerItemInfo itemsInfo in itemsInfoList)
            {
                DoAddToDiagram(objAdder, itemsInfo, dicInfoRelationships);    
            }
            if (bAutoLayoutPrevious)
            {
                pathView.AutoLayout = bAutoLayoutPrevious;
            }
        }

        private void DoAddToDiagram(object objAdder, PathManagerItemInfo itemInfo)
        {
            DoAddToDiagram(objAdder, itemInfo, null);
        }

        // This method is doing too much
        private void DoAddToDiagram(object objAdder, PathManagerItemInfo itemInfo, 
                                    Dictionary<Pair<PathManagerItem, PathManagerItem>,List<PathManagerKnotInfo>> dicInfoRelationships)
        {
            // The handler's item status is updated unless the handler started the add. The node is
            // then created and configured by the controller, given any non-default branching under
            // which the item has outgoing relations, and linked to the related items that are
            // already drawn.
            if (objAdder != DiagramItemHandler)
            {
                DiagramItemHandler.UpdateItemStatus(itemInfo, true);
            }

            PathViewNode node = itemInfo.AddToDiagram(pathView);
            Controller.ConfigurePathViewNode(itemInfo, node);            
            foreach (BranchingOption branchingOption in BranchingOptions)
            {
                if (branchingOption != BranchingDefault
                    && Controller.ItemsRelatedFrom(itemInfo, branchingOption).Count > 0)
                {
                    node.Branching = branchingOption.CreateEmptyBranching(node);
                }
            }
            UpdatePathViewRelationshipsFor(itemInfo, dicInfoRelationships);
            // Selects the new item, passing on the originator so that the view that made the add
            // isn't updated again.
            DoSelectItem(objAdder, itemInfo);
        }

        // This method is doing too much
        private void DoRemoveFromDiagram(object objRemover, PathManagerItemInfo itemInfo)
        {
            bool updateOn = false;
            // When pathView is the remover it is already removing the node itself, so updateOn
            // stays false. Any other remover asks RemoveFromDiagram to update the view.
            if (objRemover != pathView)
            {
                updateOn = true;
            }

            if (objRemover != DiagramItemHandler)
            {
                DiagramItemHandler.UpdateItemStatus(itemInfo, false);
            }

            itemInfo.RemoveFromDiagram(pathView, updateOn);
        }

        private void DoRemoveFromDiagram(object objRemover,  IList<PathManagerItemInfo> itemsInfoList)
        {
            // As in the batch add, auto-layout is suspended for the whole batch and then restored
            // if it had been on.
            bool bAutoLayoutPrevious = pathView.AutoLayout;
            if (bAutoLayoutPrevious)
            {
                pathView.AutoLayout = false;
            }
            foreach (PathManagerItemInfo itemsInfo in itemsInfoList)
            {
                DoRemoveFromDiagram(objRemover, itemsInfo);
            }
            if (bAutoLayoutPrevious)
            {
                pathView.AutoLayout = bAutoLayoutPrevious;
            }
        }
        
        private bool DoChangeAssociationLag(object objChanger,
                                            PathManagerItemInfo itemSource, PathManagerItemInfo itemTarget,
                                            int iLag)
        {
            // Only an executed action refreshes the nodes the controller reports as dirty; a
            // refused action returns false and the view cancels.
            ActionOnPathManagerItemResult actionResult = Controller.DoChangeAssociationLag(itemSource, itemTarget, 
                                                                                           iLag);
            if (! actionResult.ActionWasExecuted)
            {
                return false;
            }

            RefreshNodes(actionResult.ItemsThatGotDirtyByTheAction);

            return true;
        }

        private bool DoRemoveAssociation(object objRemover,
                                         PathManagerItemInfo itemInfoSource,
                                         PathManagerItemInfo itemInfoTarget)
        {
            // The controller unlinks first. The views are updated only if it executed, and the
            // return value comes from the view update.
            UnlinkResult actionResult = Controller.DoUnlink(itemInfoSource, itemInfoTarget);
            if (! actionResult.ActionWasExecuted)
            {
                return false;
            }
            RefreshNodes(actionResult.ItemsThatGotDirtyByTheAction);
            return UpdateControlsForRemoveAssociation(objRemover, 
                                                      itemInfoSource, itemInfoTarget, actionResult.ItemsAffected);
        }

        private bool UpdateControlsForRemoveAssociation(object objRemover,
                                                        PathManagerItemInfo itemInfoSource,
                                                        PathManagerItemInfo itemInfoTarget,
                                                        int iAffected)
        {
            // The pathView link is removed unless pathView made the change, and only when both
            // nodes are drawn. The step view markers are cleared when it shows this pair and
            // didn't make the change itself.
            if (objRemover != pathView
                && itemInfoSource.PathViewNode != null && itemInfoTarget.PathViewNode != null)
            {
                pathView.UnlinkPathViewNodes(itemInfoSource.PathViewNode,
                                             itemInfoTarget.PathViewNode);
            }
            if (objRemover != stepView
                && DiagramItemsInStepViewAre(itemInfoSource, itemInfoTarget))
            {
                stepView.UnlinkAllStepMarkers();
            }
            // The return value becomes !e.Cancel in the view handlers. Zero affected returns false
            // and one returns true. More than one rebuilds the source's links from the controller,
            // re-reads the step view pair and returns false.
            if (iAffected > 1)
            {
                RefreshPathViewRelationshipsFor(itemInfoSource);
                if (DiagramItemsInStepView.Count == 2)
                {
                    ConfigureStepViewFor(DiagramItemsInStepView[0], DiagramItemsInStepView[1]);
                }
                return false;
            }
            else if (DiagramItemsInStepViewAre(itemInfoSource, itemInfoTarget))
            {
                ConfigureStepViewFor(itemInfoSource, itemInfoTarget);
            }
            return (iAffected > 0);
        }

        private bool DoCreateAssociation(object objCreator,
                                         PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget,
                                         int iSourceAnchorIndex, int iTargetAnchorIndex)
        {
            // Linking an item to itself is rejected before the controller is asked.
            if (itemInfoSource == itemInfoTarget)
            {
                return false;
            }
            ActionOnPathManagerItemResult actionResult = Controller.DoLink(itemInfoSource, itemInfoTarget,
                                                                           iSourceAnchorIndex, iTargetAnchorIndex);
            if (!actionResult.ActionWasExecuted)
            {
                return false;
            }

            RefreshNodes(actionResult.ItemsThatGotDirtyByTheAction);

            UpdateControlsForCreateAssociation(objCreator, 
                                               itemInfoSource, itemInfoTarget, 
                                               iSourceAnchorIndex, iTargetAnchorIndex);

            return true;
        }

        public bool DoCreateLinkedAssociations(object objCreator, IList<PathManagerItemInfo> itemsInfo)
        {
            // Links each item to the next one, from the last anchor to anchor 0. The list [A, B,
            // C] gives A→B and B→C; an empty or one-item list gives no links. Each link's result
            // is ignored and the method returns true.
            for (int i = 0; i < itemsInfo.Count - 1; i++)
            {
                DoCreateAssociation(objCreator, 
                                    itemsInfo[i], itemsInfo[i+1], 
                                    itemsInfo[i].PathManagerItem.AnchorCount-1, 0);
            }

            return true;
        }

        private void UpdateControlsForCreateAssociation(object objCreator,
                                                        PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget,
                                                        int iSourceAnchorIndex, int iTargetAnchorIndex)
        {
            // The step view is reconfigured when it shows this pair, unless it made the change.
            // The link is drawn in pathView, with the default branching, unless pathView made it
            // and only when both nodes exist.
            if (objCreator != stepView
                && DiagramItemsInStepViewAre(itemInfoSource, itemInfoTarget))
            {
                ConfigureStepViewFor(itemInfoSource, itemInfoTarget);
            }
            if (objCreator != pathView
                && itemInfoSource.PathViewNode != null && itemInfoTarget.PathViewNode != null)
            {
                lastBranchingOptionAdded = BranchingDefault;
                pathView.LinkPathViewNodes(itemInfoSource.PathViewNode, itemInfoTarget.PathViewNode);
            }
        }

        public bool DoDeleteBranching(PathManagerItemInfo itemInfo)
        {
            // Deleting a branching means switching the item back to the default option.
            return DoChangeBranching(this, itemInfo, BranchingDefault);
        }

        private bool DoChangeBranching(object objChanger, PathManagerItemInfo itemInfo, BranchingOption branchingOption)
        {
            bool methodResult = Controller.DoChangeBranching(itemInfo, branchingOption, BranchingDefault);
            // The view is updated only if the controller agreed and the item is drawn: the node
            // gets a fresh empty branching and its links are redrawn. The controller's result is
            // returned either way.
            if (methodResult && itemInfo.IsInCurrentDiagram)
            {
                itemInfo.PathViewNode.Branching = branchingOption.CreateEmptyBranching(itemInfo.PathViewNode);
                RefreshPathViewRelationshipsFor(itemInfo);
            }
            return methodResult;
        }

        private bool DoChangeRelationshipSourceAnchor(object objChanger,
                                                      PathManagerItemInfo itemInfoSource,
                                                      PathManagerItemInfo itemInfoTarget,
                                                      int iSourceAnchorIndex)
        {
            // The anchor change is applied by the controller. Dirty nodes are refreshed only when
            // it executed, and the executed flag is returned so the step view can cancel.
            ActionOnPathManagerItemResult methodResult = Controller.DoChangeRelationshipSourceAnchor(itemInfoSource,
                                                                                       itemInfoTarget, 
                                                                                       iSourceAnchorIndex);
            if (methodResult.ActionWasExecuted)
            {
                RefreshNodes(methodResult.ItemsThatGotDirtyByTheAction);
            }
            return methodResult.ActionWasExecuted;
        }

        private bool DoChangeAssociationTargetAnchor(object objChanger,
                                                     PathManagerItemInfo itemInfoSource,
                                                     PathManagerItemInfo itemInfoTarget,
                                                     int iTargetAnchorIndex)
        {
            ActionOnPathManagerItemResult methodResult = Controller.DoChangeAssociationTargetAnchor(itemInfoSource,
                                                                                       itemInfoTarget, 
                                                                                       iTargetAnchorIndex);
            if (methodResult.ActionWasExecuted)
            {
                RefreshNodes(methodResult.ItemsThatGotDirtyByTheAction);
            }
            return methodResult.ActionWasExecuted;
        }
        #endregion

        #region Private methods implementing collaborator commands on methods
        private IDiagramItemHandler DiagramItemHandler
        {
            get { return diagramItemHandler; }
        }
        
        private void diagramItemHandler_ShowItems(object sender, PathManagerMultipleItemInfoEventArgs e)
        {
            // The handler is the originator, so DoAddToDiagram, DoRemoveFromDiagram and
            // DoSelectItems don't send the change back to it.
            DoAddToDiagram(DiagramItemHandler, e.ItemsInfo);
        }

        private void diagramItemHandler_HideItems(object sender, PathManagerMultipleItemInfoEventArgs e)
        {
            DoRemoveFromDiagram(DiagramItemHandler, e.ItemsInfo);
        }

        private void diagramItemHandler_SelectedItems(object sender, PathManagerMultipleItemInfoEventArgs e)
        {
            DoSelectItems(DiagramItemHandler, e.ItemsInfo);
        }
        #endregion

        #region Private methods implementing navigation toward the represented items
        #endregion

        #region Public Part of the Public Wrapper
        /// <summary>
        //  When you invoke a method in a large class and some data are exposed, it can   
        //  happens that this exposition is not the expected one. One possible souce of exception     
        //  is that what is exposing is not the present object, but it is inner
        //  collaborator. Don't leave the system to this mischief, check if 
        //  the pathView object is visible. And correct the code model to avoid
        //  this lacking. This choice of implementation deliver us ability to 
        //  substitute the internal collaborator at run time by other, without
        //  exposing externals to changes.
        /// </summary>
        public IList<MenuCommand> PathViewMenuCommands
        {
            // The wrappers below expose pathView's menu command lists directly, so changes a
            // caller makes to them are changes to pathView's menus.
            get { return pathView.PopUpMenuCommands; }
        }


        public IList<MenuCommand> PathViewNodePopUpMenuCommands
        {
            get { return pathView.NodePopUpMenuCommands; }
        }

        public IList<MenuCommand> PathViewRelationshipPopUpMenuCommands
        {
            get { return pathView.RelationshipPopUpMenuCommands; }
        }

        public IList<MenuCommand> PathViewControlPopUpMenuCommands
        {
            get { return pathView.ControlPopUpMenuCommands; }
        }

        #region Wrapped PathView Events
        public event EventHandler<ItemEventArgs<MenuCommand>> PathViewKeyboardCommand
        {
            // Subscriptions are forwarded straight to pathView, so each subscriber is attached to
            // the inner view's event.
            add    { pathView.KeyboardCommand += value; }
            remove { pathView.KeyboardCommand -= value; }
        }


        public event EventHandler<NodePopUpMenuClickEventArgs> PathViewNodeKeyboardCommand
        {
            add    { pathView.NodeKeyboardCommand += value; }
            remove { pathView.NodeKeyboardCommand -= value; }
        }

        public event MenuCommandEventHandler PathViewControlPopUpMenuClick
        {
            add    { pathView.ControlPopUpMenuClick += value; }
            remove { pathView.ControlPopUpMenuClick -= value; }
        }

        public event EventHandler<MenuCommandsInstancesEventArgs> PathViewControlPopUpMenuOpenning
        {
            add    { pathView.ControlPopUpMenuOpenning += value; }
            remove { pathView.ControlPopUpMenuOpenning -= value; }
        }

        public event EventHandler<NodePopUpMenuClickEventArgs> PathViewNodePopUpMenuClick
        {
            add    { pathView.NodePopUpMenuClick += value; }
            remove { pathView.NodePopUpMenuClick -= value; }
        }

        public event EventHandler<NodePopUpMenuOpenningEventArgs> PathViewNodePopUpMenuOpenning
        {
            add    { pathView.NodePopUpMenuOpenning += value; }
            remove { pathView.NodePopUpMenuOpenning -= value; }
        }

        public event EventHandler<RelationshipPopUpMenuClickEventArgs> PathViewRelationshipPopUpMenuClick
        {
            add    { pathView.RelationshipPopUpMenuClick += value; }
            remove { pathView.RelationshipPopUpMenuClick -= value; }
        }

        public event EventHandler<RelationshipPopUpMenuOpenningEventArgs> PathViewRelationshipPopUpMenuOpenning
        {
            add    { pathView.RelationshipPopUpMenuOpenning += value; }
            remove { pathView.RelationshipPopUpMenuOpenning -= value; }
        }
        #endregion

        #endregion

        #region PathViewNode hierarchy management
        #endregion

        #region ItemInfo hierarchy management

        #endregion

        #region PathViewNode and ItemInfo from ProjectModel management
        #endregion

        #region Utility Methods def
        private void FitStepViewToPathView()
        {
            // The step view spans the client width and sits with its bottom on the client bottom.
            // With pathView.Top at 15, a client bottom of 400 and a step view height of 120, its
            // top is 295.
            stepView.Width = pathView.ClientRectangle.Width;
            stepView.Top   = pathView.Top + pathView.ClientRectangle.Bottom - stepView.Height;
        }

        internal void AddItemToCurrentDiagram(PathManagerItemInfo itemInfo)
        {
            // Does nothing when the item is already drawn. Otherwise the add is made with this as
            // originator, so both the view and the handler are updated.
            if (!itemInfo.IsInCurrentDiagram)
            {
                DoAddToDiagram(this, itemInfo);
            }
        }

        internal void ArrangeItemsInCurrentDiagram()
        {
            pathView.ArrangeNodes();
        }

        /// <summary>
        /// Writes saved positions into every diagram except the current one, marking the item as
        /// present in each. The current diagram is skipped because its positions live in pathView's
        /// nodes.
        /// </summary>
        internal void UpdateLocationsInNonCurrentDiagrams(PathManagerItemInfo itemInfo, Dictionary<PathManagerDiagram, Point> locations)
        {
            PathManagerItemDiagramInfo      oldDiagInfo;
            foreach (KeyValuePair<PathManagerDiagram, Point> pair in locations)
            {
                if (pair.Key != CurrentDiagram)
                {
                    oldDiagInfo = pair.Key.ItemDiagramInfo(itemInfo);
                    oldDiagInfo.IsInDiagram = true;
                    oldDiagInfo.LastPathViewPosition = pair.Value;
                }
            }
        }

        /// <summary>
        /// The counterpart of UpdateLocationsInNonCurrentDiagrams. The current diagram's position
        /// comes from the live node and the other diagrams' positions come from their stored
        /// entries. Diagrams that don't contain the item are left out of the result.
        /// </summary>
        internal Dictionary<PathManagerDiagram, Point> ItemLocationInAllDiagrams(PathManagerItemInfo itemInfo)
        {
            Dictionary<PathManagerDiagram, Point> ret = new Dictionary<PathManagerDiagram, Point>();
            PathManagerItemDiagramInfo      diagInfo;
            foreach (PathManagerDiagram diagram in Diagrams)
            {
                if (diagram == CurrentDiagram)
                {
                    if (itemInfo.IsInCurrentDiagram)
                    {
                        ret[diagram] = itemInfo.PathViewNode.Location;
                    }
                }
                else
                {
                    diagInfo = diagram.ItemDiagramInfo(itemInfo);
                    if (diagInfo.IsInDiagram)
                    {
                        ret[diagram] = diagInfo.LastPathViewPosition;
                    }
                }
            }
            return ret;
        }
        #endregion

        #region Private methods enum the Wrapped PathView Event Handlers names
        private void sheetTabControl_SheetTabMouseDown(object sender)
        {

        }

        private void sheetTabControl_SheetTabSelectionChanged(object sender)
        {

        }
        #endregion

        #region Language management
        internal void RefreshLanguage()
        {
            // Reapplies the localized resources to the control, the diagram menu and its add item,
            // and renames the default branching option. It then asks the handler, step view and
            // path view to refresh their own text.
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof (PathManager));
            resources.ApplyResources(this, "$this");
            resources.ApplyResources(contextMenuStripDiagrams,
                                     contextMenuStripDiagrams.Name);
            resources.ApplyResources(toolStripMenuItem_addNewDiagram,
                                     toolStripMenuItem_addNewDiagram.Name);
            
            BranchingDefault.Name = Resources.simpleBranching_BranchingName;

            diagramItemHandler.RefreshLanguage();
            stepView.RefreshLanguage();
            pathView.RefreshLanguage();
        }
        #endregion

        private void toolStripMenuItem_addNewDiagramFromResource_Click(object sender, EventArgs e)
        {
            // A null result from the controller adds nothing. Otherwise the new diagram is
            // selected, opened for renaming and filled with the resource's items in auto-layout.
            DiagramFromResourceInfo info = controller.DoAddDiagramFromResource();
            if (info != null)
            {
                AddNewDiagram(true, info.ResourceName, true, info.ItemsToBeIncluded);
            }
        }

        #region Code inserted by Windows.Forms Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [Serializable]
        public class DiagramsMetadataSerializationInfo
        {
            /// <summary>
            /// The defaults mean nothing is selected: -1 makes the loader fall back to the first
            /// diagram, and Guid.Empty is looked up like any other item Guid.
            /// </summary>
            public int SelectedDiagram = -1;
            public Guid SelectedItem = Guid.Empty;
            public List<PathManagerDiagram.PathManagerDiagramSerializeInfo> Diagrams = new List<PathManagerDiagram.PathManagerDiagramSerializeInfo>();

            public DiagramsMetadataSerializationInfo()
            {
            }
        }

        /// <summary>
        /// Binds only the types that a saved DiagramsMetadataSerializationInfo holds, so a diagrams
        /// file can't make the formatter create any other type.
        /// </summary>
        private class DiagramsMetadataBinder : SerializationBinder
        {
            /// <summary>
            /// Non-generic entries must match a type exactly; generic entries are open definitions
            /// whose type arguments are each checked again. The two comparer entries are the
            /// generic definitions of the default equality comparers for Guid and Pair&lt;Guid,
            /// Guid&gt;, which a serialized Dictionary with those key types records.
            /// </summary>
            private static readonly Type[] allowedTypes = {
                typeof(DiagramsMetadataSerializationInfo), typeof(PathManagerDiagram.PathManagerDiagramSerializeInfo),
                typeof(PathManagerKnotInfo), typeof(Guid), typeof(Point), typeof(Pair<,>),
                typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>),
                EqualityComparer<Guid>.Default.GetType().GetGenericTypeDefinition(),
                EqualityComparer<Pair<Guid, Guid>>.Default.GetType().GetGenericTypeDefinition() };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // The type is resolved from its assembly-qualified name. A name that doesn't
                // resolve gives null, which IsAllowed rejects.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (!IsAllowed(type))
                {
                    throw new SerializationException("A diagrams file can't hold the type " + typeName + ".");
                }
                return type;
            }

            /// <summary>
            /// Recursive check. An array is judged by its element type, a non-generic type must be
            /// listed, and a generic type needs a listed definition and allowed arguments. For
            /// example, List&lt;Pair&lt;Guid, Guid&gt;&gt; passes at every level and Point[] passes
            /// through Point, while a List&lt;&gt; of any unlisted type is rejected.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type == null)
                {
                    return false;
                }
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (!type.IsGenericType)
                {
                    return Array.IndexOf(allowedTypes, type) >= 0;
                }
                if (Array.IndexOf(allowedTypes, type.GetGenericTypeDefinition()) < 0)
                {
                    return false;
                }
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathManager));
            PathViewLookAndFeel pathViewLookAndFeel1 = new PathViewLookAndFeel();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panelPathView = new System.Windows.Forms.Panel();
            this.sheetTabControl = new Selledor.Baseline.GUI.PathManager.Utils.SheetTabControl();
            this.panelRulerVertical = new Selledor.Baseline.GUI.PathManager.PanelDiagramRuler();
            this.panelRulerHorizontal = new Selledor.Baseline.GUI.PathManager.PanelDiagramRuler();
            this.pathView = new Selledor.Baseline.GUI.PathManager.PathView();
            this.stepView = new Selledor.Baseline.GUI.PathManager.StepView();
            this.minimapPathView = new SelleDor.Components.WinForms.HierarchicalComponent.Minimap();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripDiagrams = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewDiagramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_addNewDiagram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_addNewDiagramFromResource = new System.Windows.Forms.ToolStripMenuItem();
            this.removeDiagram = new System.Windows.Forms.ToolStripMenuItem();
            this.renameDiagram = new System.Windows.Forms.ToolStripMenuItem();
            this.panelTreeView = new System.Windows.Forms.Panel();
            this.emptyDiagramItemHandler = new Selledor.Baseline.GUI.PathManager.EmptyDiagramItemHandler();
            this.panelPathView.SuspendLayout();
            this.contextMenuStripDiagrams.SuspendLayout();
            this.panelTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            // 
            // panelPathView
            // 
            this.panelPathView.BackColor = System.Drawing.Color.Transparent;
            this.panelPathView.Controls.Add(this.sheetTabControl);
            this.panelPathView.Controls.Add(this.panelRulerVertical);
            this.panelPathView.Controls.Add(this.panelRulerHorizontal);
            this.panelPathView.Controls.Add(this.pathView);
            this.panelPathView.Controls.Add(this.stepView);
            this.panelPathView.Controls.Add(this.minimapPathView);
            resources.ApplyResources(this.panelPathView, "panelPathView");
            this.panelPathView.Name = "panelPathView";
            // 
            // sheetTabControl
            // 
            resources.ApplyResources(this.sheetTabControl, "sheetTabControl");
            this.sheetTabControl.BackColor = System.Drawing.SystemColors.Control;
            this.sheetTabControl.Name = "sheetTabControl";
            this.sheetTabControl.SelectedTab = null;
            this.sheetTabControl.SheetTabSelectionChanged += new EventHandler<Selledor.Utils.Events.ItemEventArgs<Selledor.Baseline.GUI.PathManager.Utils.SheetTab>>(this.sheetTabControl_SheetTabSelectionChanged);
            this.sheetTabControl.AfterLabelEdit += new System.EventHandler<Selledor.Baseline.GUI.PathManager.Utils.SheetTabControlLabelEditEventArgs>(this.sheetTabControl_AfterLabelEdit);
            this.sheetTabControl.SheetTabMouseDown += new System.EventHandler<Selledor.Baseline.GUI.Common.Events.ItemMouseEventArgs<Selledor.Baseline.GUI.PathManager.Utils.SheetTab>>(this.sheetTabControl_SheetTabMouseDown);
            this.sheetTabControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sheetTabControl_KeyDown);
            // 
            // panelRulerVertical
            // 
            resources.ApplyResources(this.panelRulerVertical, "panelRulerVertical");
            this.panelRulerVertical.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelRulerVertical.MarkerStep = 10F;
            this.panelRulerVertical.Name = "panelRulerVertical";
            this.panelRulerVertical.RulerOffset = 0F;
            this.panelRulerVertical.RulerZoom = 1F;
            this.panelRulerVertical.Vertical = true;
            // 
            // panelRulerHorizontal
            // 
            resources.ApplyResources(this.panelRulerHorizontal, "panelRulerHorizontal");
            this.panelRulerHorizontal.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelRulerHorizontal.MarkerStep = 10F;
            this.panelRulerHorizontal.Name = "panelRulerHorizontal";
            this.panelRulerHorizontal.RulerOffset = 0F;
            this.panelRulerHorizontal.RulerZoom = 1F;
            this.panelRulerHorizontal.Vertical = false;
            // 
            // pathView
            // 
            this.pathView.AllowBranchingChange = true;
            this.pathView.AllowDragpAndDropDroppingOnNodes = false;
            this.pathView.AllowTabStopOnNodes = false;
            resources.ApplyResources(this.pathView, "pathView");
            this.pathView.AutoLayout = true;
            this.pathView.BackColor = System.Drawing.SystemColors.Window;
            this.pathView.Filtered = false;
            pathViewLookAndFeel1.AutoLayout = true;
            this.pathView.LookAndFeelProvider = pathViewLookAndFeel1;
            this.pathView.MouseMode = Selledor.Baseline.GUI.PathManager.PathViewMouseModeEnum.Select;
            this.pathView.Name = "pathView";
            this.pathView.NodeDragging = SelleDor.Components.WinForms.HierarchicalComponent.NodeDraggingEnum.LayoutAllMovedIfNeeded;
            this.pathView.PreferredFontName = "Tahoma";
            this.pathView.ReadOnly = false;
            this.pathView.RenderMenuesOldStyle = false;
            this.pathView.Zoom = 1F;
            this.pathView.ZoomChanged += new System.EventHandler(this.pathView_ZoomChanged);
            this.pathView.NodesLink += new EventHandler<NodesLinkEventArgs>(this.pathView_NodesLink);
            this.pathView.NodeRemove += new EventHandler<NodeCancelEventArgs>(this.pathView_NodeRemove);
            this.pathView.SelectionChanged += new System.EventHandler(this.pathView_SelectionChanged);
            this.pathView.KeyDown += new BaseHierarchicalControl.HierarchicalKeyEventHandler(this.pathView_KeyDown);
            this.pathView.NodesUnlink += new EventHandler<NodesLinkEventArgs>(this.pathView_NodesUnlink);
            this.pathView.DiagramScroll += new System.EventHandler(this.pathView_DiagramScroll);
            this.pathView.ClientSizeChanged += new System.EventHandler(this.pathView_ClientSizeChanged);
            this.pathView.BranchingSelected += new System.EventHandler<BranchingCancelEventArgs>(this.pathView_BranchingSelected);
            this.pathView.RelationshipAdd += new System.EventHandler<RelationshipEventArgs>(this.pathView_RelationshipAdd);
            // 
            // stepView
            // 
            this.stepView.AllowDrop = true;
            this.stepView.AllowRelationshipDrag = true;
            resources.ApplyResources(this.stepView, "stepView");
            this.stepView.BackColor = System.Drawing.Color.White;
            this.stepView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.stepView.ColorSourceMilestone = System.Drawing.Color.LightBlue;
            this.stepView.ColorSourceTask = System.Drawing.Color.LightBlue;
            this.stepView.ColorTargetMilestone = System.Drawing.Color.LightBlue;
            this.stepView.ColorTargetTask = System.Drawing.Color.LightBlue;
            this.stepView.Name = "stepView";
            this.stepView.OnlyOneLinkAllowed = true;
            this.stepView.RenderMenuesOldStyle = false;
            this.stepView.SourceContainerColor1 = System.Drawing.Color.LightBlue;
            this.stepView.SourceContainerColor2 = System.Drawing.Color.White;
            this.stepView.TargetContainerColor1 = System.Drawing.Color.LightBlue;
            this.stepView.TargetContainerColor2 = System.Drawing.Color.White;
            this.stepView.LagChanged += new LagChangedCancelEventHandler(this.stepView_LagChanged);
            this.stepView.Switch += new System.EventHandler(this.stepView_Switch);
            this.stepView.StepMarkersLink += new StepMarkersLinkCancelEventHandler(this.stepView_StepMarkersLink);
            this.stepView.StepMarkersUnlink += new StepMarkersLinkCancelEventHandler(this.stepView_StepMarkersUnlink);
            this.stepView.StepMarkersChangeCurrentLink += new StepMarkersChangeCurrentLinkCancelEventHandler(this.stepView_StepMarkersChangeCurrentLink);
            // 
            // minimapPathView
            // 
            this.minimapPathView.Active = false;
            this.minimapPathView.BackColor = System.Drawing.Color.White;
            this.minimapPathView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.minimapPathView.GrowDirection = SelleDor.Components.WinForms.HierarchicalComponent.GrowDirectionEnum.DownRight;
            this.minimapPathView.InactiveImage = global::Selledor.Baseline.GUI.PathManager.Properties.Resources.minimap;
            resources.ApplyResources(this.minimapPathView, "minimapPathView");
            this.minimapPathView.MaxSize = 200;
            this.minimapPathView.Name = "minimapPathView";
            this.minimapPathView.SourceControl = this.pathView;
            this.minimapPathView.MinimapMove += new Minimap.MinimapMoveEventHandler(this.minimapPathView_MinimapMove);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList.Images.SetKeyName(0, "bmpDiagram.bmp");
            // 
            // contextMenuStripDiagrams
            // 
            this.contextMenuStripDiagrams.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewDiagramToolStripMenuItem,
            this.removeDiagram,
            this.renameDiagram});
            this.contextMenuStripDiagrams.Name = "contextMenuStripDiagrams";
            resources.ApplyResources(this.contextMenuStripDiagrams, "contextMenuStripDiagrams");
            // 
            // addNewDiagramToolStripMenuItem
            // 
            this.addNewDiagramToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_addNewDiagram,
            this.toolStripMenuItem_addNewDiagramFromResource});
            resources.ApplyResources(this.addNewDiagramToolStripMenuItem, "addNewDiagramToolStripMenuItem");
            this.addNewDiagramToolStripMenuItem.Name = "addNewDiagramToolStripMenuItem";
            // 
            // toolStripMenuItem_addNewDiagram
            // 
            resources.ApplyResources(this.toolStripMenuItem_addNewDiagram, "toolStripMenuItem_addNewDiagram");
            this.toolStripMenuItem_addNewDiagram.Name = "toolStripMenuItem_addNewDiagram";
            this.toolStripMenuItem_addNewDiagram.Click += new System.EventHandler(this.toolStripMenuItem_addNewDiagram_Click);
            // 
            // toolStripMenuItem_addNewDiagramFromResource
            // 
            this.toolStripMenuItem_addNewDiagramFromResource.Image = global::Selledor.Baseline.GUI.PathManager.Properties.Resources.Resource;
            resources.ApplyResources(this.toolStripMenuItem_addNewDiagramFromResource, "toolStripMenuItem_addNewDiagramFromResource");
            this.toolStripMenuItem_addNewDiagramFromResource.Name = "toolStripMenuItem_addNewDiagramFromResource";
            this.toolStripMenuItem_addNewDiagramFromResource.Click += new System.EventHandler(this.toolStripMenuItem_addNewDiagramFromResource_Click);
            // 
            // removeDiagram
            // 
            resources.ApplyResources(this.removeDiagram, "removeDiagram");
            this.removeDiagram.Name = "removeDiagram";
            this.removeDiagram.Click += new System.EventHandler(this.toolStripMenuItem_removeDiagram_Click);
            // 
            // renameDiagram
            // 
            resources.ApplyResources(this.renameDiagram, "renameDiagram");
            this.renameDiagram.Name = "renameDiagram";
            this.renameDiagram.Click += new System.EventHandler(this.toolStripMenuItem_renameDiagram_Click);
            // 
            // panelTreeView
            // 
            resources.ApplyResources(this.panelTreeView, "panelTreeView");
            this.panelTreeView.BackColor = System.Drawing.Color.Black;
            this.panelTreeView.Controls.Add(this.emptyDiagramItemHandler);
            this.panelTreeView.Name = "panelTreeView";
            // 
            // emptyDiagramItemHandler
            // 
            resources.ApplyResources(this.emptyDiagramItemHandler, "emptyDiagramItemHandler");
            this.emptyDiagramItemHandler.Name = "emptyDiagramItemHandler";
            this.emptyDiagramItemHandler.RenderMenuesOldStyle = false;
            this.emptyDiagramItemHandler.ShowItems += new System.EventHandler<PathManagerMultipleItemInfoEventArgs>(this.diagramItemHandler_ShowItems);
            this.emptyDiagramItemHandler.SelectedItems += new System.EventHandler<PathManagerMultipleItemInfoEventArgs>(this.diagramItemHandler_SelectedItems);
            this.emptyDiagramItemHandler.HideItems += new System.EventHandler<PathManagerMultipleItemInfoEventArgs>(this.diagramItemHandler_HideItems);
            // 
            // PathManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTreeView);
            this.Controls.Add(this.panelPathView);
            this.Controls.Add(this.splitter);
            this.Name = "PathManager";
            this.panelPathView.ResumeLayout(false);
            this.contextMenuStripDiagrams.ResumeLayout(false);
            this.panelTreeView.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
