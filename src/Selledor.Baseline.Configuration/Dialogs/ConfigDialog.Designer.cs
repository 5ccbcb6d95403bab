namespace Selledor.Baseline.Configuration.Dialogs
{
    partial class ConfigDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigDialog));
            this.treeViewConfiguration = new System.Windows.Forms.TreeView();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdApply = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelSectionInfo = new System.Windows.Forms.Panel();
            this.labelSectionInfo = new System.Windows.Forms.Label();
            this.labelSectionCaption = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelConfiguration = new System.Windows.Forms.Panel();
            this.cmdResetSection = new System.Windows.Forms.Button();
            this.labelNoSettings = new System.Windows.Forms.Label();
            this.txtSearchBox = new System.Windows.Forms.TextBox();
            this.cmdClearSearch = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripValueHierarchicalStatus = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Inherit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Local = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_LocalEnforce = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipError = new System.Windows.Forms.ToolTip(this.components);
            this.imageListInheritance = new System.Windows.Forms.ImageList(this.components);
            this.panelSectionInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelConfiguration.SuspendLayout();
            this.contextMenuStripValueHierarchicalStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewConfiguration
            // 
            this.treeViewConfiguration.AccessibleDescription = null;
            this.treeViewConfiguration.AccessibleName = null;
            resources.ApplyResources(this.treeViewConfiguration, "treeViewConfiguration");
            this.treeViewConfiguration.BackgroundImage = null;
            this.treeViewConfiguration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewConfiguration.Font = null;
            this.treeViewConfiguration.HideSelection = false;
            this.treeViewConfiguration.ImageList = this.imageListIcons;
            this.treeViewConfiguration.Name = "treeViewConfiguration";
            this.toolTip.SetToolTip(this.treeViewConfiguration, resources.GetString("treeViewConfiguration.ToolTip"));
            this.toolTipError.SetToolTip(this.treeViewConfiguration, resources.GetString("treeViewConfiguration.ToolTip1"));
            this.treeViewConfiguration.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewConfiguration_BeforeSelect);
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Yellow;
            this.imageListIcons.Images.SetKeyName(0, "general.png");
            this.imageListIcons.Images.SetKeyName(1, "");
            this.imageListIcons.Images.SetKeyName(2, "");
            this.imageListIcons.Images.SetKeyName(3, "");
            // 
            // cmdCancel
            // 
            this.cmdCancel.AccessibleDescription = null;
            this.cmdCancel.AccessibleName = null;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.BackgroundImage = null;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = null;
            this.cmdCancel.Name = "cmdCancel";
            this.toolTipError.SetToolTip(this.cmdCancel, resources.GetString("cmdCancel.ToolTip"));
            this.toolTip.SetToolTip(this.cmdCancel, resources.GetString("cmdCancel.ToolTip1"));
            // 
            // cmdOK
            // 
            this.cmdOK.AccessibleDescription = null;
            this.cmdOK.AccessibleName = null;
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.BackgroundImage = null;
            this.cmdOK.Font = null;
            this.cmdOK.Name = "cmdOK";
            this.toolTipError.SetToolTip(this.cmdOK, resources.GetString("cmdOK.ToolTip"));
            this.toolTip.SetToolTip(this.cmdOK, resources.GetString("cmdOK.ToolTip1"));
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdApply
            // 
            this.cmdApply.AccessibleDescription = null;
            this.cmdApply.AccessibleName = null;
            resources.ApplyResources(this.cmdApply, "cmdApply");
            this.cmdApply.BackgroundImage = null;
            this.cmdApply.Font = null;
            this.cmdApply.Name = "cmdApply";
            this.toolTipError.SetToolTip(this.cmdApply, resources.GetString("cmdApply.ToolTip"));
            this.toolTip.SetToolTip(this.cmdApply, resources.GetString("cmdApply.ToolTip1"));
            this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
            // 
            // panelSectionInfo
            // 
            this.panelSectionInfo.AccessibleDescription = null;
            this.panelSectionInfo.AccessibleName = null;
            resources.ApplyResources(this.panelSectionInfo, "panelSectionInfo");
            this.panelSectionInfo.BackColor = System.Drawing.SystemColors.Window;
            this.panelSectionInfo.BackgroundImage = null;
            this.panelSectionInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSectionInfo.Controls.Add(this.labelSectionInfo);
            this.panelSectionInfo.Controls.Add(this.labelSectionCaption);
            this.panelSectionInfo.Controls.Add(this.pictureBox1);
            this.panelSectionInfo.Font = null;
            this.panelSectionInfo.Name = "panelSectionInfo";
            this.toolTip.SetToolTip(this.panelSectionInfo, resources.GetString("panelSectionInfo.ToolTip"));
            this.toolTipError.SetToolTip(this.panelSectionInfo, resources.GetString("panelSectionInfo.ToolTip1"));
            // 
            // labelSectionInfo
            // 
            this.labelSectionInfo.AccessibleDescription = null;
            this.labelSectionInfo.AccessibleName = null;
            resources.ApplyResources(this.labelSectionInfo, "labelSectionInfo");
            this.labelSectionInfo.AutoEllipsis = true;
            this.labelSectionInfo.Font = null;
            this.labelSectionInfo.Name = "labelSectionInfo";
            this.toolTip.SetToolTip(this.labelSectionInfo, resources.GetString("labelSectionInfo.ToolTip"));
            this.toolTipError.SetToolTip(this.labelSectionInfo, resources.GetString("labelSectionInfo.ToolTip1"));
            // 
            // labelSectionCaption
            // 
            this.labelSectionCaption.AccessibleDescription = null;
            this.labelSectionCaption.AccessibleName = null;
            resources.ApplyResources(this.labelSectionCaption, "labelSectionCaption");
            this.labelSectionCaption.AutoEllipsis = true;
            this.labelSectionCaption.Name = "labelSectionCaption";
            this.toolTip.SetToolTip(this.labelSectionCaption, resources.GetString("labelSectionCaption.ToolTip"));
            this.toolTipError.SetToolTip(this.labelSectionCaption, resources.GetString("labelSectionCaption.ToolTip1"));
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = Selledor.Baseline.Configuration.Properties.Resources.bmpInfo;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTipError.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            this.toolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip1"));
            // 
            // panelConfiguration
            // 
            this.panelConfiguration.AccessibleDescription = null;
            this.panelConfiguration.AccessibleName = null;
            resources.ApplyResources(this.panelConfiguration, "panelConfiguration");
            this.panelConfiguration.BackColor = System.Drawing.Color.Transparent;
            this.panelConfiguration.BackgroundImage = null;
            this.panelConfiguration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelConfiguration.Controls.Add(this.cmdResetSection);
            this.panelConfiguration.Controls.Add(this.labelNoSettings);
            this.panelConfiguration.Font = null;
            this.panelConfiguration.Name = "panelConfiguration";
            this.toolTip.SetToolTip(this.panelConfiguration, resources.GetString("panelConfiguration.ToolTip"));
            this.toolTipError.SetToolTip(this.panelConfiguration, resources.GetString("panelConfiguration.ToolTip1"));
            this.panelConfiguration.SizeChanged += new System.EventHandler(this.panelConfiguration_SizeChanged);
            // 
            // cmdResetSection
            // 
            this.cmdResetSection.AccessibleDescription = null;
            this.cmdResetSection.AccessibleName = null;
            resources.ApplyResources(this.cmdResetSection, "cmdResetSection");
            this.cmdResetSection.BackgroundImage = null;
            this.cmdResetSection.Font = null;
            this.cmdResetSection.Name = "cmdResetSection";
            this.toolTipError.SetToolTip(this.cmdResetSection, resources.GetString("cmdResetSection.ToolTip"));
            this.toolTip.SetToolTip(this.cmdResetSection, resources.GetString("cmdResetSection.ToolTip1"));
            this.cmdResetSection.Click += new System.EventHandler(this.cmdResetSection_Click);
            // 
            // labelNoSettings
            // 
            this.labelNoSettings.AccessibleDescription = null;
            this.labelNoSettings.AccessibleName = null;
            resources.ApplyResources(this.labelNoSettings, "labelNoSettings");
            this.labelNoSettings.ForeColor = System.Drawing.Color.Black;
            this.labelNoSettings.Name = "labelNoSettings";
            this.toolTip.SetToolTip(this.labelNoSettings, resources.GetString("labelNoSettings.ToolTip"));
            this.toolTipError.SetToolTip(this.labelNoSettings, resources.GetString("labelNoSettings.ToolTip1"));
            // 
            // txtSearchBox
            // 
            this.txtSearchBox.AccessibleDescription = null;
            this.txtSearchBox.AccessibleName = null;
            resources.ApplyResources(this.txtSearchBox, "txtSearchBox");
            this.txtSearchBox.BackgroundImage = null;
            this.txtSearchBox.Font = null;
            this.txtSearchBox.Name = "txtSearchBox";
            this.toolTip.SetToolTip(this.txtSearchBox, resources.GetString("txtSearchBox.ToolTip"));
            this.toolTipError.SetToolTip(this.txtSearchBox, resources.GetString("txtSearchBox.ToolTip1"));
            this.txtSearchBox.TextChanged += new System.EventHandler(this.txtSearchBox_TextChanged);
            // 
            // cmdClearSearch
            // 
            this.cmdClearSearch.AccessibleDescription = null;
            this.cmdClearSearch.AccessibleName = null;
            resources.ApplyResources(this.cmdClearSearch, "cmdClearSearch");
            this.cmdClearSearch.BackgroundImage = null;
            this.cmdClearSearch.Font = null;
            this.cmdClearSearch.ImageList = this.imageList;
            this.cmdClearSearch.Name = "cmdClearSearch";
            this.toolTipError.SetToolTip(this.cmdClearSearch, resources.GetString("cmdClearSearch.ToolTip"));
            this.toolTip.SetToolTip(this.cmdClearSearch, resources.GetString("cmdClearSearch.ToolTip1"));
            this.cmdClearSearch.UseVisualStyleBackColor = true;
            this.cmdClearSearch.Click += new System.EventHandler(this.cmdClearSearch_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList.Images.SetKeyName(0, "bmpCancel.bmp");
            // 
            // contextMenuStripValueHierarchicalStatus
            // 
            this.contextMenuStripValueHierarchicalStatus.AccessibleDescription = null;
            this.contextMenuStripValueHierarchicalStatus.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripValueHierarchicalStatus, "contextMenuStripValueHierarchicalStatus");
            this.contextMenuStripValueHierarchicalStatus.BackgroundImage = null;
            this.contextMenuStripValueHierarchicalStatus.Font = null;
            this.contextMenuStripValueHierarchicalStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Inherit,
            this.toolStripMenuItem_Local,
            this.toolStripMenuItem_LocalEnforce});
            this.contextMenuStripValueHierarchicalStatus.Name = "contextMenuStripValueHierarchicalStatus";
            this.contextMenuStripValueHierarchicalStatus.ShowCheckMargin = true;
            this.toolTip.SetToolTip(this.contextMenuStripValueHierarchicalStatus, resources.GetString("contextMenuStripValueHierarchicalStatus.ToolTip"));
            this.toolTipError.SetToolTip(this.contextMenuStripValueHierarchicalStatus, resources.GetString("contextMenuStripValueHierarchicalStatus.ToolTip1"));
            // 
            // toolStripMenuItem_Inherit
            // 
            this.toolStripMenuItem_Inherit.AccessibleDescription = null;
            this.toolStripMenuItem_Inherit.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_Inherit, "toolStripMenuItem_Inherit");
            this.toolStripMenuItem_Inherit.BackgroundImage = null;
            this.toolStripMenuItem_Inherit.Name = "toolStripMenuItem_Inherit";
            this.toolStripMenuItem_Inherit.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_Inherit.Click += new System.EventHandler(this.toolStripMenuItem_Inherit_Click);
            // 
            // toolStripMenuItem_Local
            // 
            this.toolStripMenuItem_Local.AccessibleDescription = null;
            this.toolStripMenuItem_Local.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_Local, "toolStripMenuItem_Local");
            this.toolStripMenuItem_Local.BackgroundImage = null;
            this.toolStripMenuItem_Local.Image = Selledor.Baseline.Configuration.Properties.Resources.inheritanceMine;
            this.toolStripMenuItem_Local.Name = "toolStripMenuItem_Local";
            this.toolStripMenuItem_Local.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_Local.Click += new System.EventHandler(this.toolStripMenuItem_Local_Click);
            // 
            // toolStripMenuItem_LocalEnforce
            // 
            this.toolStripMenuItem_LocalEnforce.AccessibleDescription = null;
            this.toolStripMenuItem_LocalEnforce.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem_LocalEnforce, "toolStripMenuItem_LocalEnforce");
            this.toolStripMenuItem_LocalEnforce.BackgroundImage = null;
            this.toolStripMenuItem_LocalEnforce.Image = Selledor.Baseline.Configuration.Properties.Resources.inheritanceMineEnforce;
            this.toolStripMenuItem_LocalEnforce.Name = "toolStripMenuItem_LocalEnforce";
            this.toolStripMenuItem_LocalEnforce.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem_LocalEnforce.Click += new System.EventHandler(this.toolStripMenuItem_LocalEnforce_Click);
            // 
            // toolTipError
            // 
            this.toolTipError.IsBalloon = true;
            this.toolTipError.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTipError.ToolTipTitle = "IConfiguration Error";
            // 
            // imageListInheritance
            // 
            this.imageListInheritance.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListInheritance.ImageStream")));
            this.imageListInheritance.TransparentColor = System.Drawing.Color.Yellow;
            this.imageListInheritance.Images.SetKeyName(0, "inheritanceMine.bmp");
            this.imageListInheritance.Images.SetKeyName(1, "inheritanceMineEnforce.bmp");
            this.imageListInheritance.Images.SetKeyName(2, "inheritanceBlock.bmp");
            this.imageListInheritance.Images.SetKeyName(3, "inheritanceBlockForced.bmp");
            this.imageListInheritance.Images.SetKeyName(4, "inheritanceMine_Disabled.bmp");
            this.imageListInheritance.Images.SetKeyName(5, "inheritanceBlockForced_Disabled.bmp");
            this.imageListInheritance.Images.SetKeyName(6, "inheritanceBlock_Disabled.bmp");
            this.imageListInheritance.Images.SetKeyName(7, "inheritanceMineEnforce_Disabled.bmp");
            // 
            // ConfigDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.cmdClearSearch);
            this.Controls.Add(this.txtSearchBox);
            this.Controls.Add(this.panelConfiguration);
            this.Controls.Add(this.panelSectionInfo);
            this.Controls.Add(this.cmdApply);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.treeViewConfiguration);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = null;
            this.Name = "ConfigDialog";
            this.ShowInTaskbar = false;
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.toolTipError.SetToolTip(this, resources.GetString("$this.ToolTip1"));
            this.panelSectionInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelConfiguration.ResumeLayout(false);
            this.panelConfiguration.PerformLayout();
            this.contextMenuStripValueHierarchicalStatus.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView treeViewConfiguration;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdApply;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panelSectionInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelSectionCaption;
        private System.Windows.Forms.Label labelSectionInfo;
        private System.Windows.Forms.Panel panelConfiguration;
        private System.Windows.Forms.Label labelNoSettings;
        private System.Windows.Forms.ToolTip toolTipError;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.TextBox txtSearchBox;
        private System.Windows.Forms.Button cmdClearSearch;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button cmdResetSection;
        private System.Windows.Forms.ImageList imageListInheritance;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripValueHierarchicalStatus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Inherit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Local;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_LocalEnforce;
    }
}
