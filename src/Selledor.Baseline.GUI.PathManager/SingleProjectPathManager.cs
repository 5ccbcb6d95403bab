/*
 * A WinForms user control, exposed to COM through ISingleProjectPathManager, that shows and edits
 * one project's schema inside a PathManager control. Callers pass the project as an XML string. It
 * is deserialized into a ProjectSchema and loaded into a new item library and controller, which
 * are handed to the PathManager together with a new tree view. GetProjectSchemaAsString makes the
 * reverse trip after refitting the project and saving its diagrams. Popup-menu and keyboard events
 * from the PathManager are routed to controller actions for mute, duration and branching deletion,
 * and the affected nodes are redrawn afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.PathManager.Properties;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.XMLEntities;
using Selledor.Util;
using Project=Selledor.Baseline.ProjectModel.Project;
using ProjectSchema=Selledor.Baseline.ProjectModel.ProjectSchema;
using XMLEntities = Selledor.Baseline.XMLEntities;
using PortfolioDeserializer=Selledor.Baseline.Parsers.XMLExport.PortfolioDeserializer;
using PortfolioSerializer=Selledor.Baseline.Parsers.XMLExport.PortfolioSerializer;
using IntervalBasedWorkingCalendar=Selledor.Utils.Time.IntervalBasedWorkingCalendar;
using IntervalBasedWorkingCalendarFactory=Selledor.Utils.Time.IntervalBasedWorkingCalendarFactory;

namespace Selledor.Baseline.GUI.PathManager{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
    /// the control only through ISingleProjectPathManager, its default interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISingleProjectPathManager))]
	public class SingleProjectPathManager : UserControl, ISingleProjectPathManager
	{
		#region [declarations]

        /// <summary>
        /// Null until the first Set...AsString call runs LoadProject; every later load replaces it
        /// with a new controller.
        /// </summary>
        private SingleProjectPathManagerController singleProjectController;
        /// <summary>
        /// Rebuilt on every load; ShowPath and the risk-target lookup use it to turn project GUIDs
        /// into path manager item info.
        /// </summary>
        private SingleProjectPathManagerItemLibrary singlProjectItemLibrary;
        /// <summary>
        /// Disposed and recreated on every load, so BackColor and LoadProject must not keep an
        /// older instance.
        /// </summary>
        private SingleProjectTreeView treeView;
        /// <summary>
        /// Both branching options are created once in the constructor and reused across loads; the
        /// menu handlers compare a node's option against these exact instances.
        /// </summary>
        private PathManagerBranchingOption branchingProbabilistic;
        private PathManagerBranchingOption branchingConditional;
        /// <summary>
        /// Menu commands are created once, and the handlers identify which one fired by reference
        /// comparison.
        /// </summary>
        private MenuCommand menuCommandDuration;
        private MenuCommand menuCommandDeleteBranching;
        private MenuCommand menuCommandMute;
        private MenuCommand menuCommandLinkItems;
        /// <summary>
        /// The three schemas are handed to the item library only inside LoadProject, so replacing
        /// one through its property takes effect at the next load.
        /// </summary>
        private PathManagerItemColorSchema colorsTask;
        private PathManagerItemColorSchema colorsMilestone;
        private PathManagerItemColorSchema colorsSummary;
        /// <summary>
        /// Kept here so that a controller created later by LoadProject receives the current
        /// read-only state.
        /// </summary>
        private bool bReadOnly;
        /// <summary>
        /// Backing value for the overridden BackColor; the base control's own BackColor is never
        /// assigned through this override.
        /// </summary>
        private Color fakeBackColor= Color.White;
		#region [WinControls Declarations]
		private System.ComponentModel.IContainer components;
		#endregion //+[WinControls Declarations]
		#region [user control declarations]
        private PathManager pathManager;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ImageList imageListAttributes;
		#endregion
		#endregion //+[declarations]
		/// <summary>
		/// The colour schemas are built before InitializeComponent, so ShowSessionDirty and the
		/// colour properties work even before any project is loaded.
		/// </summary>
		public SingleProjectPathManager()
        {
            // Task schema with seven colour pairs; the summary schema below gets a single pair.
            colorsTask = new PathManagerItemColorSchema(
                    new Color[] { Color.FromArgb(24, 24, 122), Color.FromArgb(24, 113, 202) },
                    new Color[] { Color.FromArgb(24, 24, 122), Color.FromArgb(24, 113, 202) },
                    new Color[] { Color.FromArgb(108, 123, 139), Color.FromArgb(159, 182, 205) },
                    new Color[] { Color.FromArgb(0, 0, 139), Color.FromArgb(0, 0, 205) },
                    new Color[] { Color.FromArgb(139, 54, 38), Color.FromArgb(205, 79, 57) },
                    new Color[] { Color.FromArgb(130, 130, 130), Color.FromArgb(149, 149, 149) },
                    new Color[] { Color.FromArgb(96,136,160), Color.FromArgb(79,148,205) }
                );
            colorsMilestone = new PathManagerItemColorSchema(
                new Color[] { Color.Black, Color.Gray },
                new Color[] { Color.Black, Color.Gray },
                new Color[] { Color.FromArgb(108, 123, 139), Color.FromArgb(159, 182, 205) },
                new Color[] { Color.FromArgb(0, 0, 139), Color.FromArgb(0, 0, 205) },
                new Color[] { Color.FromArgb(139, 54, 38), Color.FromArgb(205, 79, 57) },
                new Color[] { Color.FromArgb(130, 130, 130), Color.FromArgb(149, 149, 149) },
                new Color[] { Color.FromArgb(30,144,255), Color.FromArgb(29,141,251) }
                );
            colorsSummary = new PathManagerItemColorSchema(
                new Color[] { Color.Black, Color.Gray }
                );

            // Must run before the branching options are created, because they read imageList
            // images 0 (bmpConditional) and 1 (bmpProbabilistic).
            InitializeComponent();
            //User control stuff here...
            this.branchingConditional = new ConditionalBranchingOption(imageList.Images[0]);
            this.branchingProbabilistic = new ProbabilisticBranchingOption(imageList.Images[1]);

            // Shortcuts are Ctrl+D for duration, Ctrl+X to delete branching, Ctrl+L to link and
            // Ctrl+M to mute; only the mute command carries a bitmap, with yellow as its
            // transparent colour.
            menuCommandDuration = new MenuCommand(Resources.pathManager_menuItemDuration,
                Keys.D | Keys.Control,
                null);

            menuCommandDeleteBranching = new MenuCommand(Resources.pathManager_menuItemDeleteBranching,Keys.X | Keys.Control, null);
            menuCommandLinkItems = new MenuCommand(Resources.pathManager_menuItemLink,Keys.L | Keys.Control, null);
            menuCommandMute= new MenuCommand(Resources.pathManager_menuItemMute, Keys.M | Keys.Control, Resources.bmpMute, Color.Yellow);
            
            // Delete-branching, duration and mute go on the per-node popup menu; the link command
            // goes on the path view menu and is handled by pathManager_PathViewKeyboardCommand.
            this.pathManager.PathViewNodePopUpMenuCommands.Add(menuCommandDeleteBranching);
            this.pathManager.PathViewNodePopUpMenuCommands.Add(menuCommandDuration);
            this.pathManager.PathViewNodePopUpMenuCommands.Add(menuCommandMute);
            this.pathManager.PathViewMenuCommands.Add(menuCommandLinkItems);
            this.pathManager.RenderMenuesOldStyle = true;
            this.pathManager.AllowStepViewRelationshipDrag = true;
        }
        /// <summary>
        /// The getter returns the stored field rather than the base value; the setter pushes the
        /// colour to the tree view (once one exists) and to the path manager, and LoadProject
        /// copies it to each new tree view.
        /// </summary>
        public override Color BackColor {
            get { return fakeBackColor;  }
            set { fakeBackColor = value;
                if (treeView != null)
                    treeView.BackColor = value;
                pathManager.BackColor = value;
            }
        }
		#region [properties]
        /// <summary>
        /// The setter forwards the value to the path manager and, once a project is loaded, to the
        /// controller; LoadProject reapplies it to each new controller.
        /// </summary>
        public bool ReadOnly {
            get {
                return bReadOnly;
            }
            set {
                bReadOnly = value;
                pathManager.ReadOnly = value;
                if (singleProjectController != null)
                    singleProjectController.ReadOnly = value;
                
            }
        }
        
        private SingleProjectPathManagerController Controller {
            get {
                return singleProjectController;
            }
        }
        
        /// <summary>
        /// Reads through the controller, so a project must have been loaded first; with no
        /// controller this throws NullReferenceException.
        /// </summary>
        private ProjectSchema ProjectSchema {
            get {
                return singleProjectController.ProjectSchema;
            }
        }

        private Project Project {
            get { 
                return singleProjectController.Project;
            }
        }
	    #endregion //+[properties]
        #region [model related code]
        /// <summary>
        /// Loads with no risk target and with time risk disabled.
        /// </summary>
        private void LoadProject( ProjectSchema projectSchemaInit, bool bProjectIsExecuting ) {
            LoadProject(projectSchemaInit, null, false, bProjectIsExecuting);
        }

        /// <summary>
        /// The order matters: the library gets its colours before it loads the project, the risk
        /// target is resolved from that library, and the controller is built from the loaded
        /// library before the tree view and path manager receive it.
        /// </summary>
        private void LoadProject( ProjectSchema projectSchemaInit, Guid? riskTargetGuid, bool bTimeRiskEnabled, bool bProjectIsExecuting ) {
            singlProjectItemLibrary = new SingleProjectPathManagerItemLibrary();
            singlProjectItemLibrary.SetColors(ColorsTask, ColorsMilestone, ColorsSummary);
            singlProjectItemLibrary.LoadProject(pathManager, projectSchemaInit);
            PathManagerItem actRisk = null;
            if (riskTargetGuid != null)
            {
                actRisk = singlProjectItemLibrary.ItemInfoFromGuid(riskTargetGuid.Value).PathManagerItem;
                // An item with exactly one anchor gets image 1 (bmpTargetMilestone); any other
                // count gets image 0 (bmpTarget).
                singlProjectItemLibrary.SetRiskTarget(actRisk, imageListAttributes.Images[(actRisk.AnchorCount == 1) ? 1 : 0]);
            }
            singleProjectController = new SingleProjectPathManagerController(projectSchemaInit, singlProjectItemLibrary);
            singleProjectController.TimeRiskEnabled = bTimeRiskEnabled;
            singleProjectController.ReadOnly = bReadOnly;
            singleProjectController.ProjectIsExecuting = bProjectIsExecuting;
            //Iniciar Treeview
            if (treeView != null) treeView.Dispose();
            treeView = new SingleProjectTreeView(singleProjectController);
            treeView.BackColor = BackColor;
            pathManager.LoadComponents(singleProjectController, singlProjectItemLibrary, treeView, treeView);
        }

        /// <summary>
        /// Refitting and saving diagrams to metadata run first, so whatever they write into the
        /// schema is part of the returned XML.
        /// </summary>
        public string GetProjectSchemaAsString() {
            pathManager.DoRefitProject();
            pathManager.SaveDiagramsToMetadata();
            return ParseProjectSchemaToString(ProjectSchema);
        }
        #endregion

        #region ISingleProjectPathManager implementation
        /// <summary>
        /// Allows any language to initialize the component
        /// </summary>
        /// <param name="strProjectSchemaAsXml">A string that represents the project</param>
        public void SetProjectSchemaAsString( string strProjectSchemaAsXml )
        {
            // This entry point always enables both branching options, with probabilistic first.
            List<BranchingOption> ops = new List<BranchingOption>();
            ops.Add(branchingProbabilistic);
            ops.Add(branchingConditional);
            pathManager.ConfigureAvailableBranchingOptions(ops);
            bool bProjectIsExecuting = false;
            ProjectSchema schema = ParseProjectSchemaFromString(strProjectSchemaAsXml, out bProjectIsExecuting);
            LoadProject(schema, bProjectIsExecuting);
        }

        /// <summary>
        /// Passes an empty GUID string, which the callee cannot parse, so no risk target is set and
        /// time risk stays off.
        /// </summary>
        public void SetProjectSchemaAsStringWithBranchingOptions(string strProjectSchemaAsXml, bool bEnableConditionalBranching, bool bEnableProbabilisticBranching)
        {
            SetProjectSchemaAsStringWithBranchingOptionsAndRiskTarget(strProjectSchemaAsXml, bEnableConditionalBranching, bEnableProbabilisticBranching, string.Empty);
        }
        
        #region ISingleProjectPathManager Members

        /// <summary>
        /// Same as the full overload with time risk disabled.
        /// </summary>
        public void SetProjectSchemaAsStringWithBranchingOptionsAndRiskTarget(string strProjectSchemaAsXml, bool bEnableConditionalBranching, bool bEnableProbabilisticBranching, string strGuid)
        {
            SetProjectSchemaAsStringWithBranchingOptionsAndRiskSettings(strProjectSchemaAsXml, bEnableConditionalBranching, bEnableProbabilisticBranching, strGuid, false);
        }

        #endregion

        #region ISingleProjectPathManager Members

        public void SetProjectSchemaAsStringWithBranchingOptionsAndRiskSettings(string strProjectSchemaAsXml, bool bEnableConditionalBranching, bool bEnableProbabilisticBranching, string strGuid, bool bTimeRiskEnabled)
        {
            // Any text the Guid constructor rejects with FormatException leaves the risk target
            // unset instead of failing the load.
            Guid? realRiskGuid;
            try
            {
                realRiskGuid = new Guid(strGuid);
            }
            catch (FormatException)
            {
                realRiskGuid = null;
            }
            
            // Only the enabled options are offered, probabilistic before conditional, and the list
            // is configured before the project is loaded.
            List<BranchingOption> ops = new List<BranchingOption>();
            if (bEnableProbabilisticBranching) ops.Add(branchingProbabilistic);
            if (bEnableConditionalBranching) ops.Add(branchingConditional);
            pathManager.ConfigureAvailableBranchingOptions(ops);
            bool bProjectIsExecuting = false;
            ProjectSchema schema = ParseProjectSchemaFromString(strProjectSchemaAsXml, out bProjectIsExecuting);
            LoadProject(schema, realRiskGuid, bTimeRiskEnabled, bProjectIsExecuting);
        }

        #endregion

        #region ISingleProjectPathManager Members

        /// <summary>
        /// Takes comma-separated GUIDs; for "a,b" it builds a two-element path in that order. An
        /// empty string gives one empty piece, which new Guid rejects with FormatException.
        /// </summary>
        public void ShowPath(string strPathName, string strGuids)
        {
            string[] guids = strGuids.Split(',');
            IList<Guid> path = new List<Guid>();
            foreach (string guid in guids)
            {
                path.Add(new Guid(guid));
            }
            ShowPath(strPathName, path);

        }

        #endregion

        #region ISingleProjectPathManager Members

        public void SetReadOnly(bool bReadOnly)
        {
            this.ReadOnly = bReadOnly;
        }

        #endregion

        #region ISingleProjectPathManager Members

        public bool GetReadOnly()
        {
            return this.ReadOnly;
        }

        #endregion

        #region ISingleProjectPathManager Members

        /// <summary>
        /// The branching options hold their own Name and Symbol strings, so these are reassigned
        /// from Resources after the language switch. The path manager then refreshes its text, and
        /// the whole control and its children are repainted.
        /// </summary>
        public void SetLanguage(int lang)
        {

            LanguageManager.SetLanguage(lang);

            branchingProbabilistic.Name = Resources.probabilisticBranching_BranchingName;
            branchingProbabilistic.Symbol = Resources.probabilisticBranching_BranchingSymbol;
            branchingConditional.Name = Resources.conditionalBranching_BranchingName;
            branchingConditional.Symbol = Resources.conditionalBranching_BranchingSymbol;

            this.pathManager.RefreshLanguage();
            Invalidate(true);
        }

        #endregion

        #region ISingleProjectPathManager Members

        /// <summary>
        /// Allows any language to set the ShowSessionDirty property.
        /// </summary>
        /// <param name="value">A boolean that represents the value of the ShowSessionDirty property.</param>
        public void SetShowSessionDirty(bool value)
        {
            // Routes through the ShowSessionDirty property, which also refreshes colours and
            // nodes.
            this.ShowSessionDirty = value;
        }
		#endregion
		#region ISingleProjectPathManager Members

        /// <summary>
        /// Allows any language to get the ShowSessionDirty property.
        /// </summary>
        /// <returns>A boolean that represents the ShowSessionDirty property.</returns>
		public bool GetShowSessionDirty()
		{
			return ShowSessionDirty;	
		}

		#endregion
		#region .NET (XML) Methods
		/// <summary>
        /// Parses a string to a ProjectSchema.
        /// </summary>
        /// <param name="strProjectAsString">A string that represents the ProjectSchema.</param>
        /// <param name="bProjectIsExecuting">An out boolean that represents the IsExecuting variable</param>
        /// <returns>A ProjectSchema.</returns>
        private ProjectSchema ParseProjectSchemaFromString(string strProjectAsString, out bool bProjectIsExecuting)
        {
            // The XML is first deserialized into the Schema entity. The executing flag is read
            // from its project_status before conversion and is true only when that status is
            // Executing.
            XMLEntities.Schema schema = Serialization.DeserializeFromString<XMLEntities.Schema>(strProjectAsString);
            // Each call builds a new deserializer with its own working calendar and calendar
            // factory.
            PortfolioDeserializer parser = new PortfolioDeserializer(new IntervalBasedWorkingCalendar(), new IntervalBasedWorkingCalendarFactory());
            bProjectIsExecuting = (schema.project_status == XMLEntities.ProjectStatus.Executing);
            ProjectSchema projectSchema = parser.Deserialize(schema);
            return projectSchema;
        }

        /// <summary>
        /// Parses a ProjectSchema to a string.
        /// </summary>
        /// <param name="projectSchema">The ProjectSchema.</param>
        /// <returns>A string that represents the ProjectSchema.</returns>
        private string ParseProjectSchemaToString(ProjectSchema projectSchema)
        {
            // Inverse of ParseProjectSchemaFromString; the project status is not passed in here,
            // so it comes only from the serializer.
            PortfolioSerializer parser = new PortfolioSerializer();
            XMLEntities.Schema schema = parser.Serialize(projectSchema);
            return Serialization.SerializeToString(schema);
        }

        /// <summary>
        /// Parses a ProjectSchema to a file.
        /// </summary>
        /// <param name="projectSchema">The ProjectSchema.</param>
        /// <param name="strFilename">The output filename.</param>
        private void ParseProjectSchemaToFile(ProjectSchema projectSchema, string strFilename)
        {
            // The same conversion as ParseProjectSchemaToString, but written to the given file.
            PortfolioSerializer parser = new PortfolioSerializer();
            XMLEntities.Schema schema = parser.Serialize(projectSchema);
            Serialization.SerializeToFile(schema, strFilename);
        }

        /// <summary>
        /// Parse a file to a ProjectSchema.
        /// </summary>
        /// <param name="strFilename">The input filename.</param>
        /// <returns>A ProjectSchema.</returns>
        internal ProjectSchema ParseProject(string strFilename)
        {
            // Mirrors ParseProjectSchemaFromString but reads from a file and does not report the
            // executing status.
            XMLEntities.Schema schema = Serialization.DeserializeFromFile<XMLEntities.Schema>(strFilename);
            PortfolioDeserializer parser = new PortfolioDeserializer(new IntervalBasedWorkingCalendar(), new IntervalBasedWorkingCalendarFactory());
            ProjectSchema projectSchema = parser.Deserialize(schema);
            return projectSchema;
        }
		#endregion
		#region [ISingleProjectPathManager Members]
        #region [visual properties]

        /// <summary>
        /// The getter reads only the task schema. The setter writes all three schemas, recolours
        /// the library items when a project is loaded, redraws the nodes and repaints.
        /// </summary>
        public bool ShowSessionDirty
        {
            get { return ColorsTask.ShowSessionDirty; }
            set
            {
                ColorsTask.ShowSessionDirty = value;
                ColorsMilestone.ShowSessionDirty = value;
                ColorsSummary.ShowSessionDirty = value;
                if (singlProjectItemLibrary != null)
                    singlProjectItemLibrary.RefreshAllColors();
                pathManager.RefreshAllNodes();
                Invalidate(true);
            }
        }

        public PathManagerProjectColorSchema ColorsProject
        {
            // Builds a new wrapper on each read around the current three schemas; the setter only
            // stores them, so they reach the items at the next load.
            get { return new PathManagerProjectColorSchema(ColorsTask, ColorsMilestone, ColorsSummary); }
            set {
                ColorsTask = value.Task;
                ColorsMilestone = value.Milestone;
                ColorsSummary = value.Summary;
            }
        }

        /// <summary>
        /// Only stores the schema; nothing is recoloured until LoadProject passes it to a new item
        /// library.
        /// </summary>
        public PathManagerItemColorSchema ColorsTask
        {
            get
            {
                return colorsTask;
            }
            set
            {
                colorsTask = value;
            }
        }

        public PathManagerItemColorSchema ColorsSummary
        {
            get
            {
                return colorsSummary;
            }
            set
            {
                colorsSummary = value;
            }
        }

        public PathManagerItemColorSchema ColorsMilestone
        {
            get
            {
                return colorsMilestone;
            }
            set
            {
                colorsMilestone = value;
            }
        }
        #endregion

        /// <summary>
        /// Each command is checked on its own. The duration cast relies on the opening handler,
        /// which shows that command only for PathViewTaskNode.
        /// </summary>
        private void pathManager_PathViewNodePopUpMenuClick(object sender, NodePopUpMenuClickEventArgs e)
        {
            if (e.MenuCommand == menuCommandDuration)
            {
                DoDurationDialogFor((PathViewTaskNode)e.Node);
            }

            if (e.MenuCommand == menuCommandDeleteBranching)
            {
                DoDeleteBranchingFor(e.Node);
            }
            if (e.MenuCommand == menuCommandMute)
            {
                DoMuteChangeFor(e.Node);
            }
        }

        /// <summary>
        /// Runs before the node menu is shown and sets which commands appear and what they say for
        /// the clicked node.
        /// </summary>
        private void pathManager_PathViewNodePopUpMenuOpenning(object sender, NodePopUpMenuOpenningEventArgs e)
        {
            e.MenuCommandInstanceFor(menuCommandMute).Visible = e.Node is PathViewTaskNode;
            if (e.MenuCommandInstanceFor(menuCommandMute).Visible)
            {
                // Mute is checked, and its caption reads Unmute, when the controller reports the
                // item as already muted; otherwise the caption reads Mute.
                e.MenuCommandInstanceFor(menuCommandMute).Checked =  Controller.IsMuted(pathManager.PathViewNodeToItemInfo(e.Node));
                e.MenuCommandInstanceFor(menuCommandMute).Caption = (Controller.IsMuted(pathManager.PathViewNodeToItemInfo(e.Node)))
                    ? Resources.pathManager_menuItemUnmute : Resources.pathManager_menuItemMute;
            }
            // Delete-branching appears only when the node uses one of this control's two branching
            // instances, and its caption includes that option's name.
            e.MenuCommandInstanceFor(menuCommandDeleteBranching).Visible = 
                e.Node.Branching.BranchingOption == branchingProbabilistic || e.Node.Branching.BranchingOption == branchingConditional;
            if (e.MenuCommandInstanceFor(menuCommandDeleteBranching).Visible)
            {
                e.MenuCommandInstanceFor(menuCommandDeleteBranching).Caption = string.Format(Resources.pathManager_menuItemDeleteBranchingWithName,e.Node.Branching.BranchingOption.Name);
            }

            e.MenuCommandInstanceFor(menuCommandDuration).Visible = e.Node is PathViewTaskNode;
        }

        /// <summary>
        /// The controller toggles the mute state. When the action ran, only the items it reports as
        /// dirty are redrawn; when it did not, nothing changes on screen.
        /// </summary>
        private void DoMuteChangeFor(PathViewNode node)
        {
            ActionOnPathManagerItemResult result = Controller.DoChangeMuteStatus(pathManager.PathViewNodeToItemInfo(node));
            if (result.ActionWasExecuted)
            {
                pathManager.RefreshNodes(result.ItemsThatGotDirtyByTheAction);
            }
        }

        /// <summary>
        /// Deletion is left entirely to the path manager, which also handles any redraw.
        /// </summary>
        private void DoDeleteBranchingFor(PathViewNode node)
        {
            pathManager.DoDeleteBranching(pathManager.PathViewNodeToItemInfo(node));
        }

        private void DoDurationDialogFor(PathViewNode node)
        {
            // The controller runs the duration change. Nodes are refreshed only when it reports
            // the action as executed, and then only the dirty ones.
            ActionOnPathManagerItemResult result = Controller.DoChangeTaskDuration(pathManager.PathViewNodeToItemInfo(node));
            if (result.ActionWasExecuted)
            {
                pathManager.RefreshNodes(result.ItemsThatGotDirtyByTheAction);
            }
        }

        /// <summary>
        /// Keyboard shortcuts can fire for any node, so these guards take the place of the menu's
        /// visibility rules. The mute shortcut is not handled here. The object casts force
        /// reference comparison even if MenuCommand overloads ==.
        /// </summary>
        private void pathManager_PathViewNodeKeyboardCommand(object sender, NodePopUpMenuClickEventArgs e)
        {
            if ((object)e.MenuCommand == (object)menuCommandDuration)
            {
                // Duration runs only for items with more than one anchor, which matches the cast
                // to PathViewTaskNode.
                if (pathManager.PathViewNodeToItemInfo(e.Node).PathManagerItem.AnchorCount > 1) //this is a task
                    DoDurationDialogFor((PathViewTaskNode)e.Node);
            }
            if ((object)e.MenuCommand == (object)menuCommandDeleteBranching)
            {
                // Same rule as the popup menu: only nodes using one of this control's branching
                // instances.
                if (e.Node.Branching.BranchingOption == branchingProbabilistic || e.Node.Branching.BranchingOption == branchingConditional) 
                {
                    DoDeleteBranchingFor(e.Node);
                }
            }
        }

        private void pathManager_PathViewKeyboardCommand(object sender, Selledor.Utils.Events.ItemEventArgs<MenuCommand> e)
        {
            // Ctrl+L links the items selected at that moment, passing this control along with
            // them.
            if ((object)e.Item == (object)menuCommandLinkItems)
            {
                IList<PathManagerItemInfo> itemsSelected = pathManager.SelectedItems;
                pathManager.DoCreateLinkedAssociations(this, itemsSelected);
            }
        }

        #region IDebugSingleProjectAccess Members

        /// <summary>
        /// Needs a loaded project, because each GUID is resolved through the current item library.
        /// Items are added to a new diagram in path order and then arranged.
        /// </summary>
        public void ShowPath(string strPathName, IList<Guid> path)
        {
           pathManager.AddNewDiagram(true,strPathName);
            foreach (Guid guid in path)
            {
                pathManager.AddItemToCurrentDiagram(singlProjectItemLibrary.ItemInfoFromGuid(guid));
            }
            pathManager.ArrangeItemsInCurrentDiagram();
        }

        #endregion
		#endregion
		#endregion //+[ISingleProjectPathManager implementation]
		#region WinControls Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed explicitly; child controls are left to
            // base.Dispose.
            if (disposing) {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleProjectPathManager));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.imageListAttributes = new System.Windows.Forms.ImageList(this.components);
            this.pathManager = new Selledor.Baseline.GUI.PathManager.PathManager();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList.Images.SetKeyName(0, "bmpConditional.bmp");
            this.imageList.Images.SetKeyName(1, "bmpProbabilistic.bmp");
            // 
            // imageListAttributes
            // 
            this.imageListAttributes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAttributes.ImageStream")));
            this.imageListAttributes.TransparentColor = System.Drawing.Color.Yellow;
            this.imageListAttributes.Images.SetKeyName(0, "bmpTarget.bmp");
            this.imageListAttributes.Images.SetKeyName(1, "bmpTargetMilestone.bmp");
            // 
            // pathManager
            // 
            this.pathManager.AllowBranchingChange = true;
            this.pathManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathManager.Location = new System.Drawing.Point(0, 0);
            this.pathManager.Name = "pathManager";
            this.pathManager.Size = new System.Drawing.Size(800, 400);
            this.pathManager.TabIndex = 0;
            this.pathManager.PathViewNodePopUpMenuOpenning += new System.EventHandler<Selledor.Baseline.GUI.PathManager.NodePopUpMenuOpenningEventArgs>(this.pathManager_PathViewNodePopUpMenuOpenning);
            this.pathManager.PathViewNodePopUpMenuClick += new System.EventHandler<Selledor.Baseline.GUI.PathManager.NodePopUpMenuClickEventArgs>(this.pathManager_PathViewNodePopUpMenuClick);
            this.pathManager.PathViewNodeKeyboardCommand += new System.EventHandler<Selledor.Baseline.GUI.PathManager.NodePopUpMenuClickEventArgs>(this.pathManager_PathViewNodeKeyboardCommand);
            this.pathManager.PathViewKeyboardCommand += new System.EventHandler<Selledor.Utils.Events.ItemEventArgs<Selledor.Baseline.GUI.Common.MenuCommand>>(this.pathManager_PathViewKeyboardCommand);
            // 
            // SingleProjectPathManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pathManager);
            this.Name = "SingleProjectPathManager";
            this.Size = new System.Drawing.Size(800, 400);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
