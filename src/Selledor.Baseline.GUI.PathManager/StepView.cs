/*
 * A WinForms control that shows a source task on the left and a target task on the right, each
 * drawn by its own task control with step markers, and lets the user link a source marker to a
 * target marker. The links are drawn as arrows in the strip above the two controls.
 * markerContainers holds two containers, index 0 for the source and index 1 for the target, and
 * markerContainerControls maps each container to the control that draws it. Links are made by
 * dragging a marker, through the context menus, or through LinkStepMarkers. User actions first
 * raise a cancelable event and change the links list only if no handler cancels. OnPaint rebuilds
 * each link's Arrow path, which hit testing and hover highlighting then reuse.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

#endregion

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Shows a source and a target task and the links between their step markers.
    /// </summary>
    public class StepView : UserControl
    {
        #region Public Constructor

        /// <summary>
        /// The order of steps matters. The containers must exist before LayoutControls reads them,
        /// and the dictionary can only be filled after InitializeComponent has created the two task
        /// controls.
        /// </summary>
        public StepView()
        {
            markerContainerControls = new Dictionary<StepViewMarkerContainer, StepViewTaskControl>();
            links = new List<StepViewLink>();

            //Add in dummy tasks...
            markerContainers = new List<StepViewMarkerContainer>();
            // These are placeholder containers. SourceMarkerContainer and TargetMarkerContainer
            // read indices 0 and 1, and ResetFor later fills these same objects through Reset
            // instead of replacing them.
            markerContainers.Add(new StepViewMarkerContainer(this, string.Empty));
            markerContainers.Add(new StepViewMarkerContainer(this, string.Empty));

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //Associate the marker containers with the GUI controls
            markerContainerControls[SourceMarkerContainer] = sourceTaskControl;
            // ToPixel, InternalRemoveStepMarker and LayoutControlsSteps find a container's control
            // through this dictionary, so every container needs an entry here.
            markerContainerControls[TargetMarkerContainer] = targetTaskControl;

            //Start with a pen with color black and width 3
            penArrow = new Pen(Color.Black, 3f);

            LayoutControls();
        }

        #endregion

        #region Protected Members
        protected StepViewSourceTaskControl SourceTaskControl
        {
            get { return sourceTaskControl; }
        }

        protected StepViewTargetTaskControl TargetTaskControl
        {
            get { return targetTaskControl; }
        }

        #region Component Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepView));
            this.contextMenuStripSource = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_SourceRemoveLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_LinkTo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripTarget = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_TargetRemoveLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_LinkFrom = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripLink = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_RemoveLink = new System.Windows.Forms.ToolStripMenuItem();
            this.labelSource = new System.Windows.Forms.Label();
            this.labelTarget = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pictureBoxSourceLock = new System.Windows.Forms.PictureBox();
            this.buttonSwitchTasks = new System.Windows.Forms.Button();
            this.pictureBoxTargetLock = new System.Windows.Forms.PictureBox();
            this.labelLag = new System.Windows.Forms.Label();
            this.upAndDownLag = new SelleDor.Components.WinForms.HierarchicalComponent.UpAndDownLabel();
            this.sourceTaskControl = new Selledor.Baseline.GUI.PathManager.StepViewSourceTaskControl();
            this.targetTaskControl = new Selledor.Baseline.GUI.PathManager.StepViewTargetTaskControl();
            this.contextMenuStripSource.SuspendLayout();
            this.contextMenuStripTarget.SuspendLayout();
            this.contextMenuStripLink.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSourceLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetLock)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripSource
            // 
            this.contextMenuStripSource.AccessibleDescription = null;
            this.contextMenuStripSource.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripSource, "contextMenuStripSource");
            this.contextMenuStripSource.BackgroundImage = null;
            this.contextMenuStripSource.Font = null;
            this.contextMenuStripSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_SourceRemoveLink,
            this.toolStripMenuItem_LinkTo});
            this.contextMenuStripSource.Name = "contextMenuStripSource";
            this.contextMenuStripSource.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStripSource_Closed);
            // 
            // toolStripMenuItem_SourceRemoveLink
            // 
            this.toolStripMenuItem_SourceRemoveLink.AccessibleDescription = null;
            this.toolStripMenuItem_SourceRemoveLink.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_SourceRemoveLink, "toolStripMenuItem_SourceRemoveLink");
            this.toolStripMenuItem_SourceRemoveLink.BackgroundImage = null;
            this.toolStripMenuItem_SourceRemoveLink.Name = "toolStripMenuItem_SourceRemoveLink";
            this.toolStripMenuItem_SourceRemoveLink.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_SourceRemoveLink.Click += new System.EventHandler(this.toolStripMenuItem_SourceRemoveLink_Click);
            // 
            // toolStripMenuItem_LinkTo
            // 
            this.toolStripMenuItem_LinkTo.AccessibleDescription = null;
            this.toolStripMenuItem_LinkTo.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_LinkTo, "toolStripMenuItem_LinkTo");
            this.toolStripMenuItem_LinkTo.BackgroundImage = null;
            this.toolStripMenuItem_LinkTo.Name = "toolStripMenuItem_LinkTo";
            this.toolStripMenuItem_LinkTo.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripTarget
            // 
            this.contextMenuStripTarget.AccessibleDescription = null;
            this.contextMenuStripTarget.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripTarget, "contextMenuStripTarget");
            this.contextMenuStripTarget.BackgroundImage = null;
            this.contextMenuStripTarget.Font = null;
            this.contextMenuStripTarget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_TargetRemoveLink,
            this.toolStripMenuItem_LinkFrom});
            this.contextMenuStripTarget.Name = "contextMenuStripSource";
            this.contextMenuStripTarget.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStripTarget_Closed);
            // 
            // toolStripMenuItem_TargetRemoveLink
            // 
            this.toolStripMenuItem_TargetRemoveLink.AccessibleDescription = null;
            this.toolStripMenuItem_TargetRemoveLink.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_TargetRemoveLink, "toolStripMenuItem_TargetRemoveLink");
            this.toolStripMenuItem_TargetRemoveLink.BackgroundImage = null;
            this.toolStripMenuItem_TargetRemoveLink.Name = "toolStripMenuItem_TargetRemoveLink";
            this.toolStripMenuItem_TargetRemoveLink.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_TargetRemoveLink.Click += new System.EventHandler(this.toolStripMenuItem_TargetRemoveLink_Click);
            // 
            // toolStripMenuItem_LinkFrom
            // 
            this.toolStripMenuItem_LinkFrom.AccessibleDescription = null;
            this.toolStripMenuItem_LinkFrom.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_LinkFrom, "toolStripMenuItem_LinkFrom");
            this.toolStripMenuItem_LinkFrom.BackgroundImage = null;
            this.toolStripMenuItem_LinkFrom.Name = "toolStripMenuItem_LinkFrom";
            this.toolStripMenuItem_LinkFrom.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripLink
            // 
            this.contextMenuStripLink.AccessibleDescription = null;
            this.contextMenuStripLink.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripLink, "contextMenuStripLink");
            this.contextMenuStripLink.BackgroundImage = null;
            this.contextMenuStripLink.Font = null;
            this.contextMenuStripLink.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_RemoveLink});
            this.contextMenuStripLink.Name = "contextMenuStripSource";
            this.contextMenuStripLink.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStripLink_Closed);
            // 
            // toolStripMenuItem_RemoveLink
            // 
            this.toolStripMenuItem_RemoveLink.AccessibleDescription = null;
            this.toolStripMenuItem_RemoveLink.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_RemoveLink, "toolStripMenuItem_RemoveLink");
            this.toolStripMenuItem_RemoveLink.BackgroundImage = null;
            this.toolStripMenuItem_RemoveLink.Name = "toolStripMenuItem_RemoveLink";
            this.toolStripMenuItem_RemoveLink.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_RemoveLink.Click += new System.EventHandler(this.toolStripMenuItemRemoveLink_Click);
            // 
            // labelSource
            // 
            this.labelSource.AccessibleDescription = null;
            this.labelSource.AccessibleName = null;
            resources.ApplyResources(this.labelSource, "labelSource");
            this.labelSource.BackColor = System.Drawing.Color.Transparent;
            this.labelSource.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.labelSource.Name = "labelSource";
            // 
            // labelTarget
            // 
            this.labelTarget.AccessibleDescription = null;
            this.labelTarget.AccessibleName = null;
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.BackColor = System.Drawing.Color.Transparent;
            this.labelTarget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.labelTarget.Name = "labelTarget";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList.Images.SetKeyName(0, "bmpSwitch.bmp");
            // 
            // pictureBoxSourceLock
            // 
            this.pictureBoxSourceLock.AccessibleDescription = null;
            this.pictureBoxSourceLock.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSourceLock, "pictureBoxSourceLock");
            this.pictureBoxSourceLock.BackgroundImage = null;
            this.pictureBoxSourceLock.Font = null;
            this.pictureBoxSourceLock.ImageLocation = null;
            this.pictureBoxSourceLock.Name = "pictureBoxSourceLock";
            this.pictureBoxSourceLock.TabStop = false;
            // 
            // buttonSwitchTasks
            // 
            this.buttonSwitchTasks.AccessibleDescription = null;
            this.buttonSwitchTasks.AccessibleName = null;
            resources.ApplyResources(this.buttonSwitchTasks, "buttonSwitchTasks");
            this.buttonSwitchTasks.BackColor = System.Drawing.Color.DarkGray;
            this.buttonSwitchTasks.BackgroundImage = null;
            this.buttonSwitchTasks.Font = null;
            this.buttonSwitchTasks.ImageList = this.imageList;
            this.buttonSwitchTasks.Name = "buttonSwitchTasks";
            this.buttonSwitchTasks.TabStop = false;
            this.buttonSwitchTasks.UseVisualStyleBackColor = false;
            this.buttonSwitchTasks.Click += new System.EventHandler(this.buttonSwitchTasks_Click);
            // 
            // pictureBoxTargetLock
            // 
            this.pictureBoxTargetLock.AccessibleDescription = null;
            this.pictureBoxTargetLock.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTargetLock, "pictureBoxTargetLock");
            this.pictureBoxTargetLock.BackgroundImage = null;
            this.pictureBoxTargetLock.Font = null;
            this.pictureBoxTargetLock.ImageLocation = null;
            this.pictureBoxTargetLock.Name = "pictureBoxTargetLock";
            this.pictureBoxTargetLock.TabStop = false;
            // 
            // labelLag
            // 
            this.labelLag.AccessibleDescription = null;
            this.labelLag.AccessibleName = null;
            resources.ApplyResources(this.labelLag, "labelLag");
            this.labelLag.Font = null;
            this.labelLag.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelLag.Name = "labelLag";
            // 
            // upAndDownLag
            // 
            this.upAndDownLag.AccessibleDescription = null;
            this.upAndDownLag.AccessibleName = null;
            resources.ApplyResources(this.upAndDownLag, "upAndDownLag");
            this.upAndDownLag.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.upAndDownLag.DrawBorder = false;
            this.upAndDownLag.Font = null;
            this.upAndDownLag.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.upAndDownLag.Name = "upAndDownLag";
            this.upAndDownLag.Value = 2;
            this.upAndDownLag.ValueChanged += new System.EventHandler(this.upAndDownLag_ValueChanged);
            // 
            // sourceTaskControl
            // 
            this.sourceTaskControl.AccessibleDescription = null;
            this.sourceTaskControl.AccessibleName = null;
            this.sourceTaskControl.AllowDrop = true;
            resources.ApplyResources(this.sourceTaskControl, "sourceTaskControl");
            this.sourceTaskControl.BackColor = System.Drawing.Color.Transparent;
            this.sourceTaskControl.BackgroundImage = null;
            this.sourceTaskControl.ColorMilestone = System.Drawing.Color.Pink;
            this.sourceTaskControl.ColorMilestone2 = System.Drawing.Color.White;
            this.sourceTaskControl.ColorTask = System.Drawing.Color.LightBlue;
            this.sourceTaskControl.ColorTask2 = System.Drawing.Color.White;
            this.sourceTaskControl.Font = null;
            this.sourceTaskControl.LightedMarker = -1;
            this.sourceTaskControl.MenuSelectedMarker = -1;
            this.sourceTaskControl.Name = "sourceTaskControl";
            this.sourceTaskControl.MarkerDragStart += new Selledor.Baseline.GUI.PathManager.MarkerEventHandler(this.sourceTaskControl_MarkerDragStart);
            this.sourceTaskControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sourceTaskControl_MouseDown);
            this.sourceTaskControl.MarkerDragEnd += new Selledor.Baseline.GUI.PathManager.MarkerEventHandler(this.sourceTaskControl_MarkerDragEnd);
            // 
            // targetTaskControl
            // 
            this.targetTaskControl.AcceptDragging = false;
            this.targetTaskControl.AccessibleDescription = null;
            this.targetTaskControl.AccessibleName = null;
            this.targetTaskControl.AllowDrop = true;
            resources.ApplyResources(this.targetTaskControl, "targetTaskControl");
            this.targetTaskControl.BackColor = System.Drawing.Color.Transparent;
            this.targetTaskControl.BackgroundImage = null;
            this.targetTaskControl.ColorMilestone = System.Drawing.Color.Pink;
            this.targetTaskControl.ColorMilestone2 = System.Drawing.Color.White;
            this.targetTaskControl.ColorTask = System.Drawing.Color.LightBlue;
            this.targetTaskControl.ColorTask2 = System.Drawing.Color.White;
            this.targetTaskControl.Font = null;
            this.targetTaskControl.LightedMarker = -1;
            this.targetTaskControl.MenuSelectedMarker = -1;
            this.targetTaskControl.Name = "targetTaskControl";
            this.targetTaskControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.targetTaskControl_MouseDown);
            this.targetTaskControl.MarkerLink += new Selledor.Baseline.GUI.PathManager.MarkerLinkEventHandler(this.targetTaskControl_MarkerLink);
            // 
            // StepView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.upAndDownLag);
            this.Controls.Add(this.labelLag);
            this.Controls.Add(this.pictureBoxTargetLock);
            this.Controls.Add(this.pictureBoxSourceLock);
            this.Controls.Add(this.sourceTaskControl);
            this.Controls.Add(this.targetTaskControl);
            this.Controls.Add(this.labelTarget);
            this.Controls.Add(this.buttonSwitchTasks);
            this.Controls.Add(this.labelSource);
            this.Font = null;
            this.Name = "StepView";
            this.contextMenuStripSource.ResumeLayout(false);
            this.contextMenuStripTarget.ResumeLayout(false);
            this.contextMenuStripLink.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSourceLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetLock)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion

        #region Public Members

        /// <summary>
        /// Starts the view over for a new pair of tasks. It clears all links without raising
        /// StepMarkersUnlink, hides the lag controls, and resets both containers with their new
        /// lengths, names, single-marker flags and fixed-start flags. The task controls are enabled
        /// only when the view is not read-only. Afterwards the allowable source markers cover every
        /// source marker, because no link exists yet. It then lays out the controls, which rebuilds
        /// the marker positions, and repaints.
        /// </summary>
        public void ResetFor(bool bReadOnly, 
            long iSourceLength, string strSourceName,
            bool bSourceSingleMarker, bool bSourceFixedStart, 
            long iTargetLength, string strTargeteName, 
            bool bTargetSingleMarker, bool bTargetFixedStart)
        {
            this.bReadOnly = bReadOnly;

            links.Clear();
            labelLag.Visible = false;
            upAndDownLag.Visible = false;
            buttonSwitchTasks.Visible = !bReadOnly;
            
            SourceMarkerContainer.Reset(new StepViewMeasure(iSourceLength), strSourceName, 
                                        bSourceSingleMarker, bSourceFixedStart);
            SourceTaskControl.Enabled = !bReadOnly;
            
            TargetMarkerContainer.Reset(new StepViewMeasure(iTargetLength), strTargeteName,
                                        bTargetSingleMarker, bTargetFixedStart);
            TargetTaskControl.Enabled = !bReadOnly;

            // A container with a single marker is labelled with the milestone resource name and
            // any other container with the task name, followed by ": " and the container name.
            labelSource.Text = (bSourceSingleMarker ? Properties.Resources.nameMilestone : Properties.Resources.nameTask) + ": " + SourceMarkerContainer.Name;
            labelTarget.Text = (bTargetSingleMarker ? Properties.Resources.nameMilestone : Properties.Resources.nameTask) + ": " + TargetMarkerContainer.Name;
            
            CalculateAllowableSourceMarkers();
            linkLighted = null;

            pictureBoxSourceLock.Visible = SourceMarkerContainer.FixedStart;
            pictureBoxTargetLock.Visible = TargetMarkerContainer.FixedStart;

            LayoutControls();

            Invalidate();

        }

        /// <summary>
        /// Reapplies the localized resources, keyed by each component's Name, to the menus, their
        /// items and the lag label so that a changed UI culture shows up. The source and target
        /// labels are not touched here because ResetFor builds their text.
        /// </summary>
        internal void RefreshLanguage()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StepView));

            resources.ApplyResources(contextMenuStripSource, contextMenuStripSource.Name);
            resources.ApplyResources(toolStripMenuItem_SourceRemoveLink, toolStripMenuItem_SourceRemoveLink.Name);
            resources.ApplyResources(toolStripMenuItem_LinkTo, toolStripMenuItem_LinkTo.Name);
            resources.ApplyResources(contextMenuStripTarget, contextMenuStripTarget.Name);
            resources.ApplyResources(toolStripMenuItem_TargetRemoveLink, toolStripMenuItem_TargetRemoveLink.Name);
            resources.ApplyResources(toolStripMenuItem_LinkFrom, toolStripMenuItem_LinkFrom.Name);
            resources.ApplyResources(contextMenuStripLink, contextMenuStripLink.Name);
            resources.ApplyResources(toolStripMenuItem_RemoveLink, toolStripMenuItem_RemoveLink.Name);
            resources.ApplyResources(labelLag, labelLag.Name);

            Invalidate(true);
        }

        /// <summary>
        /// When true, linking while a link already exists goes through
        /// TryChangeCurrentLinkStepMarkers and replaces that link. In that state
        /// CalculateAllowableSourceMarkers also marks no source marker as allowable.
        /// </summary>
        private bool bOnlyOneLinkAllowed = true;       
        public bool OnlyOneLinkAllowed
        {
            set 
            {
                bOnlyOneLinkAllowed = value; 
            }
            get
            {
                return bOnlyOneLinkAllowed;
            }
        }

        /// <summary>
        /// Controls whether a left click on an arrow starts a link move and whether hovering over
        /// an arrow shows the SizeWE cursor.
        /// </summary>
        private bool allowRelationshipDrag = true;

        public bool AllowRelationshipDrag
        {
            get { return allowRelationshipDrag; }
            set { allowRelationshipDrag = value; }
        }

        private bool renderMenuesOldStyle = false;

        /// <summary>
        /// Sets the render mode of all three context menus at once: System when true,
        /// ManagerRenderMode otherwise.
        /// </summary>
        public bool RenderMenuesOldStyle
        {
            get { return renderMenuesOldStyle; }
            set
            {
                renderMenuesOldStyle = value;
                contextMenuStripLink.RenderMode = renderMenuesOldStyle ? ToolStripRenderMode.System : ToolStripRenderMode.ManagerRenderMode;
                contextMenuStripSource.RenderMode = renderMenuesOldStyle ? ToolStripRenderMode.System : ToolStripRenderMode.ManagerRenderMode;
                contextMenuStripTarget.RenderMode = renderMenuesOldStyle ? ToolStripRenderMode.System : ToolStripRenderMode.ManagerRenderMode;
            }
        }

        /// <summary>
        /// The setter writes both the task colour and the milestone colour so the colour applies in
        /// either marker mode. The getter returns only the task colour.
        /// </summary>
        public Color SourceContainerColor1
        {
            get { return SourceTaskControl.ColorTask; }
            set 
            {     
                SourceTaskControl.ColorTask = value;
                SourceTaskControl.ColorMilestone = value;
            }
        }

        public Color TargetContainerColor1
        {
            get { return TargetTaskControl.ColorTask; }
            set 
            { 
                TargetTaskControl.ColorTask = value;
                TargetTaskControl.ColorMilestone = value;
            }
        }

        public Color SourceContainerColor2
        {
            get { return SourceTaskControl.ColorTask2; }
            set 
            { 
                SourceTaskControl.ColorTask2 = value;
                SourceTaskControl.ColorMilestone2 = value;
            }
        }

        public Color TargetContainerColor2
        {
            get { return TargetTaskControl.ColorTask2; }
            set
            { 
                TargetTaskControl.ColorTask2 = value;
                TargetTaskControl.ColorMilestone2 = value;
            }
        }

        private bool bReadOnly;
        /// <summary>
        /// Set only through ResetFor. While true, every mouse and key override below passes
        /// straight to the base class.
        /// </summary>
        public bool ReadOnly
        {
            get {return bReadOnly; }
        }

        /// <summary>
        /// Always reads index 0. After buttonSwitchTasks_Click swaps the list entries, it returns
        /// the container that was previously the target.
        /// </summary>
        public StepViewMarkerContainer SourceMarkerContainer
        {
            get { return markerContainers[0]; }
        }

        public StepViewMarkerContainer TargetMarkerContainer
        {
            get { return markerContainers[1]; }
        }

        /// <summary>
        /// Returns a collection of all marker containers.
        /// </summary>
        public IList<StepViewMarkerContainer> MarkerContainers
        {
            // Callers get a read-only wrapper over the live list, so they cannot add or remove
            // containers but still see the swaps made by the switch button.
            get { return markerContainers.AsReadOnly(); }
        }

        /// <summary>
        /// Raised before a new lag from the spinner is stored. Setting Cancel puts the spinner back
        /// to the link's current lag.
        /// </summary>
        public event LagChangedCancelEventHandler LagChanged;

        /// <summary>
        /// Raised after the containers, labels, lock icons and colours have been swapped and the
        /// layout has been redone.
        /// </summary>
        public event EventHandler Switch;

        /// <summary>
        /// Raised by the menu remove actions before a link is removed. UnlinkAllStepMarkers,
        /// ResetFor and InternalRemoveStepMarker remove links without raising it.
        /// </summary>
        public event StepMarkersLinkCancelEventHandler StepMarkersUnlink;

        /// <summary>
        /// Raised before a new link is added through a drag or a menu, unless single-link mode
        /// sends the request to StepMarkersChangeCurrentLink instead. The public LinkStepMarkers
        /// method does not raise it.
        /// </summary>
        public event StepMarkersLinkCancelEventHandler StepMarkersLink;

        /// <summary>
        /// Raised when links[0] would be moved to different markers, whether by a drag move or by
        /// relinking in single-link mode.
        /// </summary>
        public event StepMarkersChangeCurrentLinkCancelEventHandler StepMarkersChangeCurrentLink;

        /// <summary>
        /// The horizontal layout must run before LayoutControlsSteps because ToPixel scales marker
        /// positions by the width of each task control.
        /// </summary>
        public void LayoutControls()
        {
            HorizontalLayoutControls();
            VerticalLayoutControls();
            LayoutControlsSteps();
        }

        #endregion

        #region Protected Members

        protected virtual void OnLagChanged(LagChangedCancelEventArgs e)
        {
            if (LagChanged != null)
                LagChanged(this, e);
        }

        protected virtual void OnSwitch(EventArgs e)
        {
            if (Switch != null)
                Switch(this, e);
        }

        protected virtual void OnStepMarkersUnlink(StepMarkersLinkCancelEventArgs e)
        {
            if (StepMarkersUnlink != null)
                StepMarkersUnlink(this, e);
        }

        protected virtual void OnStepMarkersLink(StepMarkersLinkCancelEventArgs e)
        {
            if (StepMarkersLink != null)
                StepMarkersLink(this, e);
        }

        protected virtual void OnStepMarkersChangeCurrentLink(StepMarkersChangeCurrentLinkCancelEventArgs e)
        {
            if (StepMarkersChangeCurrentLink != null)
                StepMarkersChangeCurrentLink(this, e);
        }

        /// <summary>
        /// For each container that has a mapped control, this clears the control's markers and then
        /// adds the pixel position of every marker except the container's first and last. The flag
        /// passed to ResetMarkers is true when the container holds exactly one marker. For example,
        /// a container of length 100 drawn 200 pixels wide with a middle marker at 50 puts that
        /// marker at pixel 100. The allowable source markers are recomputed afterwards.
        /// </summary>
        protected void LayoutControlsSteps()
        {
            foreach (StepViewMarkerContainer container in MarkerContainers)
            {
                StepViewTaskControl control = null;
                markerContainerControls.TryGetValue(container, out control);
                if (control != null)
                {
                    control.ResetMarkers(container.StepMarkers.Count == 1);
                    foreach (StepViewMarker marker in container.StepMarkers)
                    {
                        if (marker != container.FirstMarker && marker != container.LastMarker)
                            control.AddMarker(ToPixel(marker, marker.Position));
                    }
                }
            }

            if (MarkerContainers.Count > 0)
                CalculateAllowableSourceMarkers();
        }

        /// <summary>
        /// The task controls share the width left after the margins and the gap. For example, Width
        /// 500 gives (500 - 30 - 50) / 2 = 210. Math.Max keeps that width from falling below the
        /// view's Height, so a Height of 250 would make each control 250 pixels wide.
        /// </summary>
        protected void HorizontalLayoutControls()
        {
            int iMargin = 15;
            int iGap = 50;

            SuspendLayout();

            int iTaskWidth = (Width - iMargin * 2 - iGap) / 2;
            iTaskWidth = Math.Max(Height, iTaskWidth);
            SourceTaskControl.Width = iTaskWidth;
            TargetTaskControl.Width = iTaskWidth;
            SourceTaskControl.Left = iMargin;
            TargetTaskControl.Left = SourceTaskControl.Right + iGap;

            // When a task has a fixed start, its label is narrowed and the source label is shifted
            // by the lock icon's width plus 2 pixels, so the label does not cover the icon.
            labelSource.Width = iTaskWidth - (SourceMarkerContainer.FixedStart ? pictureBoxSourceLock.Width + 2 : 0);
            labelTarget.Width = iTaskWidth - (TargetMarkerContainer.FixedStart ? pictureBoxTargetLock.Width + 2 : 0);
            labelSource.Left = SourceTaskControl.Left + (SourceMarkerContainer.FixedStart ? pictureBoxSourceLock.Width + 2 : 0);
            labelTarget.Left = TargetTaskControl.Left;
            // A single-marker label is centred. Otherwise the source label is aligned left and the
            // target label right, toward the outer edges.
            labelSource.TextAlign = SourceMarkerContainer.StepMarkers.Count == 1 ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            labelTarget.TextAlign = TargetMarkerContainer.StepMarkers.Count == 1 ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleRight;

            // Centres the switch button horizontally in the 50-pixel gap between the two task
            // controls.
            buttonSwitchTasks.Left = SourceTaskControl.Right + (iGap - buttonSwitchTasks.Width) / 2;
            pictureBoxSourceLock.Left = SourceTaskControl.Left;
            pictureBoxTargetLock.Left = TargetTaskControl.Right - pictureBoxTargetLock.Width;

            // Centres the lag label and spinner together between the first link's two marker
            // positions. For example, a source at 100, a target at 400 and a combined width of 60
            // give (500 - 60) / 2 = 220. With iSpace at 0 the spinner sits directly right of the
            // label.
            if (links.Count > 0)
            {
                int iSourcePos = SourceTaskControl.StepMarkerLocation(links[0].Source.Number) + SourceTaskControl.Left;
                int iTargetPos = TargetTaskControl.StepMarkerLocation(links[0].Target.Number) + TargetTaskControl.Left;
                int iSpace = 0;
                labelLag.Left = (iSourcePos + iTargetPos - (labelLag.Width + upAndDownLag.Width + iSpace)) / 2;
                upAndDownLag.Left = labelLag.Right + iSpace;
            }

            ResumeLayout();
        }

        /// <summary>
        /// For example, Height 200 makes the task controls 70 high with their Top at 200 - 70 - 25
        /// = 105. The labels then go to 178 and the lag label to 75, inside the arrow strip above
        /// the controls.
        /// </summary>
        protected void VerticalLayoutControls()
        {
            int iBottomMargin = 25;
            int iHeightPercent = 35;

            SuspendLayout();

            int iTaskHeight = Height * iHeightPercent / 100;
            SourceTaskControl.Height = iTaskHeight;
            TargetTaskControl.Height = SourceTaskControl.Height;
            SourceTaskControl.Top = Height - iTaskHeight - iBottomMargin;
            TargetTaskControl.Top = SourceTaskControl.Top;

            labelSource.Top = SourceTaskControl.Bottom + 3;
            labelTarget.Top = TargetTaskControl.Bottom + 3;
            // Vertically centres the switch button on the top edge of the target label.
            buttonSwitchTasks.Top = labelTarget.Top - labelTarget.Height / 2;
            pictureBoxSourceLock.Top = SourceTaskControl.Bottom + 2;
            pictureBoxTargetLock.Top = TargetTaskControl.Bottom + 2;
            labelLag.Top = SourceTaskControl.Top - 30;
            upAndDownLag.Top = labelLag.Top;

            ResumeLayout();
        }

        /// <summary>
        /// Unlike SourceContainerColor1, this sets only the task colour and leaves the milestone
        /// colour unchanged.
        /// </summary>
        public Color ColorSourceTask
        {
            get {return SourceTaskControl.ColorTask;}
            set {SourceTaskControl.ColorTask = value;}
        }

        public Color ColorSourceMilestone
        {
            get {return SourceTaskControl.ColorMilestone;}
            set {SourceTaskControl.ColorMilestone = value;}
        }

        public Color ColorTargetTask
        {
            get {return TargetTaskControl.ColorTask;}
            set {TargetTaskControl.ColorTask = value;}
        }

        public Color ColorTargetMilestone
        {
            get {return TargetTaskControl.ColorMilestone;}
            set {TargetTaskControl.ColorMilestone = value;}
        }

        /// <summary>
        /// Stores a clone so the caller keeps ownership of its own pen and may dispose it. The
        /// previous pen is disposed, and only the arrow strip is repainted.
        /// </summary>
        public void UsePenSettings(Pen pen)
        {
            penArrow.Dispose();
            penArrow = (Pen)pen.Clone();
            InvalidateArrows();
        }

        /// <summary>
        /// Replaces the current pen with a new default pen and repaints only the arrow strip.
        /// </summary>
        public void ResetPen()
        {
            penArrow.Dispose();
            //Start with a pen with color black and width 2
            penArrow = new Pen(Color.Black, 2f);
            InvalidateArrows();
        }

        /// <summary>
        /// Returns a fresh clone of penArrow with a 3 by 3 arrow cap, coloured GreenYellow when
        /// selected. Every caller must dispose the pen it gets back.
        /// </summary>
        private Pen PenFor(bool bSelected)
        {
            Pen p = (Pen)penArrow.Clone();
            p.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(3f, 3f);
            if (bSelected)
            {
                p.Color = Color.GreenYellow;
            }
            return p;
        }

        /// <summary>
        /// Invalidates only the strip from the top of the view down to the top of the task
        /// controls, where the arrows and lag controls sit. Passing false leaves the child controls
        /// out of the repaint.
        /// </summary>
        private void InvalidateArrows()
        {
            Invalidate(new Rectangle(0, 0, Width, SourceTaskControl.Top), false);
        }

        /// <summary>
        /// Scales a measure from container units to pixels, multiplying before dividing so that
        /// integer truncation happens only once. For example, 30 units in a container of length 120
        /// drawn 240 pixels wide gives 30 * 240 / 120 = 60. A container length of zero makes the
        /// integer division throw DivideByZeroException.
        /// </summary>
        protected int ToPixel(StepViewMarker stepMarker, StepViewMeasure measure)
        {
            //Assumes one pixel can hold at most one marker!
            long pixel = (measure.Length * markerContainerControls[stepMarker.MarkerContainer].Width) / stepMarker.MarkerContainer.Length.Length;
            return (int)pixel;
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////


        internal StepViewMarker InternalAddStepMarker(StepViewMarkerContainer task, 
                                                        StepViewMeasure position)
        {
            // Only creates and returns the marker. Nothing here draws it; LayoutControlsSteps
            // places markers from the container's StepMarkers.
            StepViewMarker marker = new StepViewMarker(task, position);

            return marker;
        }

        /// <summary>
        /// Removes the marker from its task control by number and drops every link that touches it,
        /// without raising StepMarkersUnlink. The arrows are repainted only if at least one link
        /// was removed, and the method returns true in every case.
        /// </summary>
        internal bool InternalRemoveStepMarker(StepViewMarker stepMarker)
        {
            List<StepViewLink> linksForRemoval = new List<StepViewLink>();
            bool bDepicted = false;

            markerContainerControls[stepMarker.MarkerContainer].RemoveMarker(stepMarker.Number);

            // Matching links are gathered into a separate list first so that links is not modified
            // while it is being scanned.
            for (int i=0; i<links.Count; i++)
            {
                if (links[i].Source == stepMarker || links[i].Target == stepMarker)
		        {
			        linksForRemoval.Add(links[i]);
			        bDepicted = true;
		        }
            }
 
            foreach (StepViewLink link in linksForRemoval)
                links.Remove(link);

            if (bDepicted)
                InvalidateArrows();

            return true;
        }


        //Mouse Overrides

        protected override void OnResize(EventArgs eventargs)
        {
            // Recomputes all positions before the arrow strip is repainted, since OnPaint reads
            // the new marker locations.
            LayoutControls();
            InvalidateArrows();

            base.OnResize(eventargs);
        }

        /// <summary>
        /// Clears the hover highlight unless the link menu is open, in which case
        /// contextMenuStripLink_Closed clears it later. During a link move the cursor is left
        /// alone.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (ReadOnly)
            { base.OnMouseLeave(e); return; }

            if (!bLinkMenuVisible)
            {
                linkLighted = null;
                InvalidateArrows();
            }

            if (!MovingLink)
                Cursor = Cursors.Default;

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Releasing the left button during a move ends the drag first, so the drag state is
        /// cleared even if the change is cancelled. It then tries to move links[0] to the markers
        /// chosen in OnMouseMove.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (ReadOnly)
            { base.OnMouseUp(e); return; }

            if (MovingLink && e.Button == MouseButtons.Left)
            {
                EndLinkMove();
                TryChangeCurrentLinkStepMarkers(SourceMarkerContainer.StepMarkers[iMovingMarkerFrom],
                                             TargetMarkerContainer.StepMarkers[iMovingMarkerTo]);
            }

        }

        /// <summary>
        /// Pressing Enter during a move ends it without applying the chosen markers, so the link
        /// stays where it was.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (ReadOnly)
            { base.OnKeyPress(e); return; }

            if (bMovingLink && e.KeyChar == '\r')
            {
                EndLinkMove();
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Hit-tests the click with a 5-pixel tolerance against the Arrow paths from the last
        /// paint, and the first match wins. A left click on any link starts a move, and
        /// StartLinkMove always moves links[0].
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (ReadOnly)
            { base.OnMouseDown(e); return; }

            StepViewLink link = null;
            foreach (StepViewLink l in links)
            {
                if (LinkHitTest(l, e.Location, 5))
                {
                    link = l;
                    break;
                }
            }
            if (e.Button == MouseButtons.Left && link != null && AllowRelationshipDrag)
            {
                StartLinkMove();
            }

            // A right click on a link opens the link menu. bLinkMenuVisible keeps the link
            // highlighted through OnMouseLeave until the menu closes.
            if (e.Button == MouseButtons.Right && !bMovingLink && link != null)
            {
                bLinkMenuVisible = true;
                linkSelected = link;
                contextMenuStripLink.Show(this, e.Location);
            }

            base.OnMouseDown(e);
        }


        /// <summary>
        /// During a move, the cursor position decides which end changes, and only one end changes
        /// at a time. At or left of the source control's right edge, the source marker under the
        /// cursor is picked and the original target kept. At or right of the target control's left
        /// edge, the reverse happens. In the gap, both original endpoints are restored. The strip
        /// is repainted only when a pick changes.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (ReadOnly)
            { base.OnMouseMove(e); return; }

            if (bMovingLink)
            {
                int iOldMovingMarkerFrom = iMovingMarkerFrom;
                int iOldMovingMarkerTo = iMovingMarkerTo;

                if (e.X <= SourceTaskControl.Right)
                {
                    int iMarker = -1;
                    for (int i = 0; i < SourceMarkerContainer.StepMarkers.Count; i++)
                    {
                        if (SourceTaskControl.PositionInStepMarkerRectangle(i, e.X - SourceTaskControl.Left))
                        {
                            iMarker = i;
                            break;
                        }
                    }
                    // When no source marker rectangle contains the cursor, the pick falls back to
                    // index 0.
                    if (iMarker < 0)
                        iMarker = 0;

                    iMovingMarkerFrom = iMarker;
                    iMovingMarkerTo = links[0].Target.Number;
                    SourceTaskControl.LightedMarker = iMarker;
                }
                else if (e.X >= TargetTaskControl.Left)
                {
                    int iMarker = -1;
                    // The target markers are scanned from the last one, so where rectangles
                    // overlap the highest index wins. With no hit, the pick falls back to the last
                    // index.
                    for (int i = TargetMarkerContainer.StepMarkers.Count - 1; i >= 0; i--)
                    {
                        if (TargetTaskControl.PositionInStepMarkerRectangle(i, e.X - TargetTaskControl.Left))
                        {
                            iMarker = i;
                            break;
                        }
                    }
                    if (iMarker < 0)
                        iMarker = TargetMarkerContainer.StepMarkers.Count - 1;

                    iMovingMarkerTo = iMarker;
                    iMovingMarkerFrom = links[0].Source.Number;
                    TargetTaskControl.LightedMarker = iMarker;
                }
                else
                {
                    SourceTaskControl.LightedMarker = -1;
                    TargetTaskControl.LightedMarker = -1;
                    iMovingMarkerFrom = links[0].Source.Number;
                    iMovingMarkerTo = links[0].Target.Number;
                }

                if (iOldMovingMarkerTo != iMovingMarkerTo || iOldMovingMarkerFrom != iMovingMarkerFrom)
                    InvalidateArrows();

                return;
            }
            else if (e.Y < SourceTaskControl.Top && e.Y < TargetTaskControl.Top)
            {
                StepViewLink link = null;
                foreach (StepViewLink l in links)
                {
                    if (LinkHitTest(l, e.Location, 5))
                    {
                        link = l;
                        break;
                    }
                }

                Graphics g = CreateGraphics();

                Pen penOld;
                // The previously highlighted link is redrawn in the normal pen only when the
                // highlight moves to another link or to none.
                if (linkLighted != link && linkLighted != null)
                {
                    penOld = PenFor(false);
                    g.DrawPath(penOld, linkLighted.Arrow);
                    penOld.Dispose();
                }

                if (link != null)
                {
                    Pen penLight = PenFor(true);
                    g.DrawPath(penLight, link.Arrow);
                    linkLighted = link;
                    penLight.Dispose();
                    // The SizeWE cursor signals that the link can be dragged, so it appears only
                    // when dragging is allowed.
                    if (AllowRelationshipDrag)
                    {
                        {
                            Cursor = Cursors.SizeWE;
                        }
                    }
                }
                else
                    Cursor = Cursors.Default;

                g.Dispose();
            }

            base.OnMouseMove(e);
        }

        #endregion

        #region Private Members
        /// <summary>
        /// The base arrow pen that PenFor clones for each drawing. The constructor, UsePenSettings
        /// and ResetPen replace it.
        /// </summary>
        private Pen penArrow = new Pen(Color.Black);
        /// <summary>
        /// True from the moment the link menu opens until its Closed handler runs.
        /// </summary>
        private bool bLinkMenuVisible = false;

        // private data
        private List<StepViewMarkerContainer> markerContainers;
        private Dictionary<StepViewMarkerContainer, StepViewTaskControl> markerContainerControls;
        /// <summary>
        /// The order matters. links[0] is the link that lag editing, link moving and link
        /// replacement act on, and OnPaint stacks the arrows higher in list order.
        /// </summary>
        private List<StepViewLink> links;
        /// <summary>
        /// The link that was right-clicked, read by the link menu's remove item.
        /// </summary>
        private StepViewLink linkSelected;
        /// <summary>
        /// The link currently drawn highlighted by OnMouseMove, or null.
        /// </summary>
        private StepViewLink linkLighted = null;
        /// <summary>
        /// Marker indices under the open source or target context menu, read by the menu click
        /// handlers.
        /// </summary>
        private int iMarkerSourceSelected;
        private int iMarkerTargetSelected;
        private bool bMovingLink;

        // controls
        private System.ComponentModel.IContainer components;
        private StepViewTargetTaskControl targetTaskControl;
        private StepViewSourceTaskControl sourceTaskControl;
        private ContextMenuStrip contextMenuStripSource;
        private ToolStripMenuItem toolStripMenuItem_SourceRemoveLink;
        private ToolStripMenuItem toolStripMenuItem_LinkTo;
        private ContextMenuStrip contextMenuStripTarget;
        private ToolStripMenuItem toolStripMenuItem_TargetRemoveLink;
        private ToolStripMenuItem toolStripMenuItem_LinkFrom;
        private ContextMenuStrip contextMenuStripLink;
        private ToolStripMenuItem toolStripMenuItem_RemoveLink;
        private Label labelSource;
        private Label labelTarget;
        private Button buttonSwitchTasks;
        private ImageList imageList;
        private PictureBox pictureBoxSourceLock;
        private PictureBox pictureBoxTargetLock;
        private Label labelLag;
        private SelleDor.Components.WinForms.HierarchicalComponent.UpAndDownLabel upAndDownLag;

        /// <summary>
        /// Decides which source markers the source control marks as allowable. In single-link mode
        /// with a link present, none are. Otherwise every source marker that has no outgoing link
        /// is allowable.
        /// </summary>
        protected void CalculateAllowableSourceMarkers()
        {
            SourceTaskControl.ResetAllowables();
            if (OnlyOneLinkAllowed && links.Count > 0)
                return;

            for (int i = 0; i < SourceMarkerContainer.StepMarkers.Count; i++)
            {
                if (LinkedTo(SourceMarkerContainer.StepMarkers[i]) == null)
                    SourceTaskControl.AddAllowable(i);
            }
        }

        /// <summary>
        /// Returns the first link whose source is the marker at that index, or null. An index
        /// outside StepMarkers makes the list indexer throw.
        /// </summary>
        private StepViewLink LinkFromSourceMarker(int iMarker)
        {
            StepViewMarker conx = SourceMarkerContainer.StepMarkers[iMarker];
            foreach (StepViewLink link in links)
                if (link.Source == conx)
                    return link;
            return null;
        }

        private StepViewLink LinkFromTargetMarker(int iMarker)
        {
            StepViewMarker conx = TargetMarkerContainer.StepMarkers[iMarker];
            foreach (StepViewLink link in links)
                if (link.Target == conx)
                    return link;
            return null;
        }

        /// <summary>
        /// Returns the target of the first link leaving this marker, or null if it has none.
        /// </summary>
        protected StepViewMarker LinkedTo(StepViewMarker marker)
        {
            foreach (StepViewLink link in links)
                if (link.Source == marker)
                    return link.Target;
            return null;
        }

        protected StepViewMarker LinkedFrom(StepViewMarker marker)
        {
            foreach (StepViewLink link in links)
                if (link.Target == marker)
                    return link.Source;
            return null;
        }

        // Link Moving

        protected bool MovingLink
        {
            get { return bMovingLink; }
        }

        /// <summary>
        /// These indices stay at -1 until StartLinkMove seeds them from links[0]. OnMouseMove
        /// updates them, and OnMouseUp and OnPaint read them.
        /// </summary>
        private int iMovingMarkerFrom = -1;
        private int iMovingMarkerTo = -1;

        /// <summary>
        /// Requires at least one link. Capture makes mouse events keep arriving here even when the
        /// pointer leaves the control during the drag.
        /// </summary>
        protected void StartLinkMove()
        {
            iMovingMarkerFrom = links[0].Source.Number;
            iMovingMarkerTo = links[0].Target.Number;
            bMovingLink = true;
            Capture = true;

            InvalidateArrows();
        }

        /// <summary>
        /// Clears the marker highlights, the capture and the cursor, but does not apply the chosen
        /// markers; OnMouseUp does that separately.
        /// </summary>
        protected void EndLinkMove()
        {
            SourceTaskControl.LightedMarker = -1;
            TargetTaskControl.LightedMarker = -1;

            bMovingLink = false;
            Capture = false;
            Cursor = Cursors.Default;

            InvalidateArrows();
        }
        /// <summary>
        /// Keeps links from crossing. For target index t, min is the highest source number linked
        /// from any earlier target, and max is the lowest source number linked from t or any later
        /// target. Only the source indices strictly between min and max are offered. For example,
        /// with target 1 linked from source 1 and target 3 from source 3, t = 2 gives min 1 and max
        /// 3, so only source 2 is offered. With no links, all source indices are offered.
        /// </summary>
        private List<int> AllowableSourceMarkers(int iTargetConxMarker)
        {
            List<int> alAllowableConxMarkers = new List<int>();

            int min = -1;
            int max = SourceMarkerContainer.StepMarkers.Count;

            for (int i = 0; i < iTargetConxMarker; i++)
            {
                StepViewMarker source = LinkedFrom(TargetMarkerContainer.StepMarkers[i]);
                if (source != null)
                    min = Math.Max(min, source.Number);
            }

            for (int i = iTargetConxMarker; i < TargetMarkerContainer.StepMarkers.Count; i++)
            {
                StepViewMarker source = LinkedFrom(TargetMarkerContainer.StepMarkers[i]);
                if (source != null)
                    max = Math.Min(max, source.Number);
            }

            for (int i = Math.Max(min + 1, 0); i < Math.Min(max, SourceMarkerContainer.StepMarkers.Count); i++)
            {
                alAllowableConxMarkers.Add(i);
            }

            return alAllowableConxMarkers;
        }

        /// <summary>
        /// The mirror image of AllowableSourceMarkers. It bounds the target indices by the targets
        /// linked from source markers before and from the given source index.
        /// </summary>
        private List<int> AllowableTargetMarkers(int iSourceConxMarker)
        {
            List<int> alAllowableConxMarkers = new List<int>();

            int min = -1;
            int max = TargetMarkerContainer.StepMarkers.Count;

            for (int i = 0; i < iSourceConxMarker; i++)
            {
                StepViewMarker target = LinkedTo(SourceMarkerContainer.StepMarkers[i]);
                if (target != null)
                    min = Math.Max(min, target.Number);
            }

            for (int i = iSourceConxMarker; i < SourceMarkerContainer.StepMarkers.Count; i++)
            {
                StepViewMarker target = LinkedTo(SourceMarkerContainer.StepMarkers[i]);
                if (target != null)
                    max = Math.Min(max, target.Number);
            }

            for (int i = Math.Max(min + 1, 0); i < Math.Min(max, TargetMarkerContainer.StepMarkers.Count); i++)
            {
                alAllowableConxMarkers.Add(i);
            }

            return alAllowableConxMarkers;
        }

        /// <summary>
        /// Does nothing if both endpoints are unchanged. The event reports the old endpoints, the
        /// marker that changed, and whether that marker is the target; when both ends differ, the
        /// change is reported as a target change. On acceptance, the old link is removed and a new
        /// one is appended with the same lag, so the lag controls are hidden and then shown again.
        /// </summary>
        private void TryChangeCurrentLinkStepMarkers(StepViewMarker source, StepViewMarker target)
        {
	        if (source == links[0].Source && target == links[0].Target)
		        return;

	        int lag = links[0].Lag;

            StepMarkersChangeCurrentLinkCancelEventArgs e = new StepMarkersChangeCurrentLinkCancelEventArgs(links[0].Source, links[0].Target, (target !=  links[0].Target) ? target : source, (target != links[0].Target));
	        OnStepMarkersChangeCurrentLink(e);

            if(e.Cancel)
                return;

	        UnlinkStepMarkers(links[0]);
	        LinkStepMarkers(source, target, lag);
        }

        /// <summary>
        /// In single-link mode with a link already present, the request becomes a change of that
        /// link and raises StepMarkersChangeCurrentLink instead of StepMarkersLink. Otherwise the
        /// new link starts with a lag of 0.
        /// </summary>
        private void TryLinkStepMarkers(StepViewMarker source, StepViewMarker target)
        {
	        if (links.Count > 0 && OnlyOneLinkAllowed)
	        {
		        TryChangeCurrentLinkStepMarkers(source, target);
		        return;
	        }

            StepMarkersLinkCancelEventArgs e = new StepMarkersLinkCancelEventArgs(source, target);
            OnStepMarkersLink(e);

            if (e.Cancel)
                return;

	        LinkStepMarkers(source, target, 0);
        }

        /// <summary>
        /// Adds the link directly without raising any event. It hides the switch button, shows the
        /// lag controls (enabled only when not read-only) and places them above the midpoint of the
        /// link's two markers.
        /// </summary>
        public void LinkStepMarkers(StepViewMarker source, StepViewMarker target, int iLag)
        {
            StepViewLink link = new StepViewLink(source, target, iLag);
            links.Add(link);
            CalculateAllowableSourceMarkers();

            buttonSwitchTasks.Visible = false;
            labelLag.Visible = true;
            labelLag.Enabled = !ReadOnly;
            upAndDownLag.Visible = true;
            upAndDownLag.Enabled = !ReadOnly;

            int iSourcePos = SourceTaskControl.StepMarkerLocation(source.Number) + SourceTaskControl.Left;
            int iTargetPos = TargetTaskControl.StepMarkerLocation(target.Number) + TargetTaskControl.Left;
            int iSpace = 0;
            labelLag.Top = SourceTaskControl.Top - 30;
            upAndDownLag.Top = labelLag.Top;
            // The flag is set while the spinner is assigned so that upAndDownLag_ValueChanged does
            // not treat this change as a user edit and raise LagChanged.
            bDontThrowLagChangedEvent = true;
            upAndDownLag.Value = link.Lag;
            bDontThrowLagChangedEvent = false;
            labelLag.Left = (iSourcePos + iTargetPos - (labelLag.Width + upAndDownLag.Width + iSpace)) / 2;
            upAndDownLag.Left = labelLag.Right + iSpace;

            InvalidateArrows();
        }

        /// <summary>
        /// Raises the cancelable unlink event and removes the link only if no handler cancelled.
        /// </summary>
        private void TryUnlinkStepMarkers(StepViewLink link)
        {
            StepMarkersLinkCancelEventArgs e = new StepMarkersLinkCancelEventArgs(link.Source, link.Target);
            OnStepMarkersUnlink(e);

            if (e.Cancel)
                return;

            UnlinkStepMarkers(link);
        }

        /// <summary>
        /// Clears the highlight if it pointed at this link. The switch button comes back only when
        /// no links remain. The allowable source markers are recomputed, and the lag controls are
        /// hidden.
        /// </summary>
        private void UnlinkStepMarkers(StepViewLink link)
        {
            links.Remove(link);
            if (linkLighted == link)
                linkLighted = null;

            if (links.Count == 0)
            {
                buttonSwitchTasks.Visible = true;
            }

            CalculateAllowableSourceMarkers();

            labelLag.Visible = false;
            upAndDownLag.Visible = false;

            InvalidateArrows();
        }

        /// <summary>
        /// Drops every link at once without raising StepMarkersUnlink, and restores the state that
        /// a view with no links shows.
        /// </summary>
        public void UnlinkAllStepMarkers()
        {
            links.Clear();
            linkLighted = null;
            buttonSwitchTasks.Visible = true;
            labelLag.Visible = false;
            upAndDownLag.Visible = false;

            CalculateAllowableSourceMarkers();

            InvalidateArrows();
        }

        /// <summary>
        /// Widens a clone of the arrow path with a plain solid pen of iWidth pixels and tests
        /// whether the point falls inside the widened outline. The clone leaves the stored Arrow
        /// untouched for painting.
        /// </summary>
        private bool LinkHitTest(StepViewLink link, Point pt, int iWidth)
        {
	        bool bResult = false;

            Pen p = PenFor(false);
            p.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            p.Width = iWidth;

            System.Drawing.Drawing2D.GraphicsPath gp = (System.Drawing.Drawing2D.GraphicsPath) link.Arrow.Clone();
            gp.Widen(p);

            if(gp.IsVisible(pt))
		        bResult = true;

            p.Dispose();

            return bResult;
        }

        #endregion

        #region Protected Members
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Point[] pt = new Point[4];

            int iP = 10;

            foreach (StepViewLink link in links)
            {
                if (MovingLink)
                {
                    if (iMovingMarkerFrom != link.Source.Number || iMovingMarkerTo != link.Target.Number)
                    {
                        Pen p1 = PenFor(true);
                        pt[0].X = SourceTaskControl.StepMarkerLocation(iMovingMarkerFrom) + SourceTaskControl.Left;
                        pt[0].Y = SourceTaskControl.Top;
                        pt[1].X = pt[0].X;
                        pt[1].Y = (SourceTaskControl.Top) - (iP + 10);
                        pt[2].X = TargetTaskControl.StepMarkerLocation(iMovingMarkerTo) + TargetTaskControl.Left;
                        pt[2].Y = pt[1].Y;
                        pt[3].X = pt[2].X;
                        pt[3].Y = TargetTaskControl.Top;

                        e.Graphics.DrawLines(p1, pt);
                        p1.Dispose();
                    }
                }

                Pen p;
                bool bMoveThisLink = MovingLink && iMovingMarkerFrom == link.Source.Number && iMovingMarkerTo == link.Target.Number;
                p = PenFor(bMoveThisLink);

                pt[0].X = SourceTaskControl.StepMarkerLocation(link.Source.Number) + SourceTaskControl.Left;
                pt[0].Y = SourceTaskControl.Top;
                pt[1].X = pt[0].X;
                pt[1].Y = SourceTaskControl.Top - iP;
                pt[2].X = TargetTaskControl.StepMarkerLocation(link.Target.Number) + TargetTaskControl.Left;
                pt[2].Y = pt[1].Y;
                pt[3].X = pt[2].X;
                pt[3].Y = TargetTaskControl.Top;

                // The path is reset and refilled on every paint so that hit testing and hover
                // highlighting follow the current layout.
                link.Arrow.Reset();
                link.Arrow.AddLines(pt);

                iP += 10;

                e.Graphics.DrawPath(p, link.Arrow);
                p.Dispose();
            }

            base.OnPaint(e);
        }

        #endregion

        #region EventHandl
        /// <summary>
        /// Acts only on a right click over a marker while no links exist. Because links is empty,
        /// LinkFromSourceMarker returns null, so the remove item is disabled and Link To is
        /// enabled. The submenu lists the allowable targets, each item's Tag carrying the target
        /// index for the click handler; when none are allowable, a disabled placeholder item is
        /// added.
        /// </summary>
        private void sourceTaskControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
	        {
		        if (links.Count>0)
			        return;

		        int iMarker = SourceTaskControl.PointToMarker(e.Location);
		        if (iMarker != -1)
		        {
			        iMarkerSourceSelected = iMarker;
			        toolStripMenuItem_SourceRemoveLink.Enabled = LinkFromSourceMarker(iMarker) != null;
			        toolStripMenuItem_LinkTo.Enabled = !toolStripMenuItem_SourceRemoveLink.Enabled;

			        if (toolStripMenuItem_LinkTo.Enabled)
			        {
				        toolStripMenuItem_LinkTo.DropDownItems.Clear();

                        List<int> alAllowable = AllowableTargetMarkers(iMarker);

                        foreach (int iMarkerAllowable in alAllowable)
				        {
                            ToolStripMenuItem c = null;
                            c = new ToolStripMenuItem(String.Format(Properties.Resources.stepView_targetMarker, iMarkerAllowable.ToString()));

					        c.Tag = iMarkerAllowable;
					        c.Click += new EventHandler(toolStripMenuItem_LinkToTarget_Click);
					        toolStripMenuItem_LinkTo.DropDownItems.Add(c);
				        }

				        if (toolStripMenuItem_LinkTo.DropDownItems.Count == 0)
                            toolStripMenuItem_LinkTo.DropDownItems.Add(Properties.Resources.stepView_noMarkerAvailable).Enabled = false;
			        }

			        // The marker stays highlighted as menu-selected until
			        // contextMenuStripSource_Closed resets it to -1.
			        SourceTaskControl.MenuSelectedMarker = iMarker;
                    contextMenuStripSource.Show(SourceTaskControl, e.Location);
		        }
	        }
        }

        /// <summary>
        /// Marks on the target control which markers are valid drop targets for the dragged source
        /// marker and turns on drop acceptance. The link itself arrives through
        /// targetTaskControl_MarkerLink.
        /// </summary>
        private void sourceTaskControl_MarkerDragStart(object sender, MarkerEventArgs e)
        {
            TargetTaskControl.ResetAllowables();
            foreach (int i in AllowableTargetMarkers(e.Marker))
            {
                TargetTaskControl.AddAllowable(i);
            }
            TargetTaskControl.AcceptDragging = true;
        }

        /// <summary>
        /// Drop acceptance is switched off again once the drag ends, so the target control accepts
        /// drops only during a drag.
        /// </summary>
        private void sourceTaskControl_MarkerDragEnd(object sender, MarkerEventArgs e)
        {
            TargetTaskControl.AcceptDragging = false;
        }

        /// <summary>
        /// Mirrors the source handler, with one difference: Link From is also enabled whenever
        /// single-link mode is on.
        /// </summary>
        private void targetTaskControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (links.Count > 0)
                    return;

		        int iMarker = TargetTaskControl.PointToMarker(e.Location);
		        if (iMarker != -1)
		        {
			        iMarkerTargetSelected = iMarker;
			        toolStripMenuItem_TargetRemoveLink.Enabled = LinkFromTargetMarker(iMarker) != null;
			        toolStripMenuItem_LinkFrom.Enabled = !toolStripMenuItem_TargetRemoveLink.Enabled || OnlyOneLinkAllowed;

			        if (toolStripMenuItem_LinkFrom.Enabled)
			        {
				        toolStripMenuItem_LinkFrom.DropDownItems.Clear();

                        List<int> alAllowable = AllowableSourceMarkers(iMarker);

                        foreach (int iMarkerAllowable in alAllowable)
				        {
                            ToolStripMenuItem c = null;
                            c = new ToolStripMenuItem(String.Format(Properties.Resources.stepView_sourceMarker, iMarkerAllowable.ToString()));

					        c.Tag = iMarkerAllowable;
					        c.Click += new EventHandler(toolStripMenuItem_LinkFromTarget_Click);
					        toolStripMenuItem_LinkFrom.DropDownItems.Add(c);
				        }

				        if (toolStripMenuItem_LinkFrom.DropDownItems.Count == 0)
                            toolStripMenuItem_LinkFrom.DropDownItems.Add(Properties.Resources.stepView_noMarkerAvailable).Enabled = false;
			        }

			        TargetTaskControl.MenuSelectedMarker = iMarker;
                    contextMenuStripTarget.Show(TargetTaskControl, e.Location);
		        }
            }
        }

        /// <summary>
        /// Maps the marker indices from the drop event to markers in the current source and target
        /// containers.
        /// </summary>
        private void targetTaskControl_MarkerLink(object sender, MarkerLinkEventArgs e)
        {
            TryLinkStepMarkers(SourceMarkerContainer.StepMarkers[e.SourceMarker], TargetMarkerContainer.StepMarkers[e.TargetMarker]);
        }

        /// <summary>
        /// The Tag set when the submenu was built holds the chosen source index as a boxed int.
        /// </summary>
        private void toolStripMenuItem_LinkFromTarget_Click(object sender, EventArgs e)
        {
            TryLinkStepMarkers(SourceMarkerContainer.StepMarkers[(int)((ToolStripMenuItem)sender).Tag],
                             TargetMarkerContainer.StepMarkers[iMarkerTargetSelected]);
        }

        private void toolStripMenuItem_LinkToTarget_Click(object sender, EventArgs e)
        {
            TryLinkStepMarkers(SourceMarkerContainer.StepMarkers[iMarkerSourceSelected],
                             TargetMarkerContainer.StepMarkers[(int)((ToolStripMenuItem)sender).Tag]);
        }

        private void toolStripMenuItemRemoveLink_Click(object sender, EventArgs e)
        {
            TryUnlinkStepMarkers(linkSelected);
        }

        private void toolStripMenuItem_SourceRemoveLink_Click(object sender, EventArgs e)
        {
            TryUnlinkStepMarkers(LinkFromSourceMarker(iMarkerSourceSelected));
        }

        private void toolStripMenuItem_TargetRemoveLink_Click(object sender, EventArgs e)
        {
            TryUnlinkStepMarkers(LinkFromTargetMarker(iMarkerTargetSelected));
        }

        /// <summary>
        /// Swaps the two containers and remaps both controls. It also swaps the labels, lock icons
        /// and all four colours, so each task keeps its look on its new side. The button is hidden
        /// whenever a link is added, so this runs only while there are no links.
        /// </summary>
        private void buttonSwitchTasks_Click(object sender, EventArgs e)
        {
            StepViewMarkerContainer tmp = TargetMarkerContainer;
            markerContainers[1] = markerContainers[0];
            markerContainers[0] = tmp;

            markerContainerControls[SourceMarkerContainer] = sourceTaskControl;
            markerContainerControls[TargetMarkerContainer] = targetTaskControl;

            string strTmp = labelSource.Text; 
            labelSource.Text = labelTarget.Text;
            labelTarget.Text = strTmp;

            pictureBoxSourceLock.Visible = SourceMarkerContainer.FixedStart;
            pictureBoxTargetLock.Visible = TargetMarkerContainer.FixedStart;

            Color colorTmp = SourceTaskControl.ColorMilestone;
            SourceTaskControl.ColorMilestone = TargetTaskControl.ColorMilestone;
            TargetTaskControl.ColorMilestone = colorTmp;

            colorTmp = SourceTaskControl.ColorTask;
            SourceTaskControl.ColorTask = TargetTaskControl.ColorTask;
            TargetTaskControl.ColorTask = colorTmp;

            colorTmp = SourceTaskControl.ColorMilestone2;
            SourceTaskControl.ColorMilestone2 = TargetTaskControl.ColorMilestone2;
            TargetTaskControl.ColorMilestone2 = colorTmp;

            colorTmp = SourceTaskControl.ColorTask2;
            SourceTaskControl.ColorTask2 = TargetTaskControl.ColorTask2;
            TargetTaskControl.ColorTask2 = colorTmp;

            HorizontalLayoutControls();
            LayoutControlsSteps();

            OnSwitch(EventArgs.Empty);
        }

        /// <summary>
        /// Set while code assigns the spinner so that upAndDownLag_ValueChanged skips raising
        /// LagChanged.
        /// </summary>
        private bool bDontThrowLagChangedEvent;
        /// <summary>
        /// Requires a link to exist; the spinner is visible only after LinkStepMarkers. A cancelled
        /// change restores the spinner from links[0].Lag under the suppression flag, and an
        /// accepted one stores the new value on links[0].
        /// </summary>
        private void upAndDownLag_ValueChanged(object sender, EventArgs e)
        {
	        if (bDontThrowLagChangedEvent)
		        return;

            LagChangedCancelEventArgs ev = new LagChangedCancelEventArgs(links[0].Source, links[0].Target, upAndDownLag.Value);
            OnLagChanged(ev);
            if (ev.Cancel)
            {
                bDontThrowLagChangedEvent = true;
                upAndDownLag.Value = links[0].Lag;
                bDontThrowLagChangedEvent = false;
                return; 
            }

            links[0].Lag = upAndDownLag.Value;
        }

        /// <summary>
        /// Closing the link menu ends the state that kept the right-clicked link highlighted, and
        /// clears the highlight.
        /// </summary>
        private void contextMenuStripLink_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
	        bLinkMenuVisible = false;
	        linkLighted = null;
	        InvalidateArrows();
        }

        /// <summary>
        /// Clears the menu-selected highlight on the source marker once its context menu closes.
        /// </summary>
        private void contextMenuStripSource_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            SourceTaskControl.MenuSelectedMarker = -1;
        }

        private void contextMenuStripTarget_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            TargetTaskControl.MenuSelectedMarker = -1;
        }

        #endregion
    }
}
