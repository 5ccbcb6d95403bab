namespace Selledor.Baseline.GUI.PathManager
{
    partial class SingleProjectTreeView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTreeView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_AddMilestone;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_deleteMilestone;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_addAllFrom;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_addAllTo;
        private System.Windows.Forms.Label label1;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleProjectTreeView));
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_AddMilestone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_deleteMilestone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_addAllFrom = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_addAllTo = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenuStripTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AccessibleDescription = null;
            this.treeView.AccessibleName = null;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.BackgroundImage = null;
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView.CheckBoxes = true;
            this.treeView.Font = null;
            this.treeView.HideSelection = false;
            this.treeView.ImageList = this.imageList;
            this.treeView.Name = "treeView";
            this.treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCheck);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "bmpRelateFromMilestone.bmp");
            this.imageList.Images.SetKeyName(1, "bmpRelateFrom.bmp");
            this.imageList.Images.SetKeyName(2, "bmpRelateToMilestone.bmp");
            this.imageList.Images.SetKeyName(3, "bmpRelateTo.bmp");
            // 
            // contextMenuStripTreeView
            // 
            this.contextMenuStripTreeView.AccessibleDescription = null;
            this.contextMenuStripTreeView.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripTreeView, "contextMenuStripTreeView");
            this.contextMenuStripTreeView.BackgroundImage = null;
            this.contextMenuStripTreeView.Font = null;
            this.contextMenuStripTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_AddMilestone,
            this.toolStripMenuItem_deleteMilestone,
            this.toolStripSeparator1,
            this.toolStripMenuItem_addAllFrom,
            this.toolStripMenuItem_addAllTo});
            this.contextMenuStripTreeView.Name = "contextMenuStripTreeView";
            // 
            // toolStripMenuItem_AddMilestone
            // 
            this.toolStripMenuItem_AddMilestone.AccessibleDescription = null;
            this.toolStripMenuItem_AddMilestone.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_AddMilestone, "toolStripMenuItem_AddMilestone");
            this.toolStripMenuItem_AddMilestone.BackgroundImage = null;
            this.toolStripMenuItem_AddMilestone.Image = Selledor.Baseline.GUI.PathManager.Properties.Resources.bmpMilestoneNew;
            this.toolStripMenuItem_AddMilestone.Name = "toolStripMenuItem_AddMilestone";
            this.toolStripMenuItem_AddMilestone.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_AddMilestone.Click += new System.EventHandler(this.toolStripMenuItem_AddMilestone_Click);
            // 
            // toolStripMenuItem_deleteMilestone
            // 
            this.toolStripMenuItem_deleteMilestone.AccessibleDescription = null;
            this.toolStripMenuItem_deleteMilestone.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_deleteMilestone, "toolStripMenuItem_deleteMilestone");
            this.toolStripMenuItem_deleteMilestone.BackgroundImage = null;
            this.toolStripMenuItem_deleteMilestone.Image = Selledor.Baseline.GUI.PathManager.Properties.Resources.bmpMilestoneDelete;
            this.toolStripMenuItem_deleteMilestone.Name = "toolStripMenuItem_deleteMilestone";
            this.toolStripMenuItem_deleteMilestone.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_deleteMilestone.Click += new System.EventHandler(this.toolStripMenuItem_deleteMilestone_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripMenuItem_addAllFrom
            // 
            this.toolStripMenuItem_addAllFrom.AccessibleDescription = null;
            this.toolStripMenuItem_addAllFrom.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_addAllFrom, "toolStripMenuItem_addAllFrom");
            this.toolStripMenuItem_addAllFrom.BackgroundImage = null;
            this.toolStripMenuItem_addAllFrom.Name = "toolStripMenuItem_addAllFrom";
            this.toolStripMenuItem_addAllFrom.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_addAllFrom.Click += new System.EventHandler(this.toolStripMenuItem_addAllFrom_Click);
            // 
            // toolStripMenuItem_addAllTo
            // 
            this.toolStripMenuItem_addAllTo.AccessibleDescription = null;
            this.toolStripMenuItem_addAllTo.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_addAllTo, "toolStripMenuItem_addAllTo");
            this.toolStripMenuItem_addAllTo.BackgroundImage = null;
            this.toolStripMenuItem_addAllTo.Name = "toolStripMenuItem_addAllTo";
            this.toolStripMenuItem_addAllTo.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_addAllTo.Click += new System.EventHandler(this.toolStripMenuItem_addAllTo_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Font = null;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // SingleProjectTreeView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeView);
            this.Font = null;
            this.Name = "SingleProjectTreeView";
            this.contextMenuStripTreeView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
