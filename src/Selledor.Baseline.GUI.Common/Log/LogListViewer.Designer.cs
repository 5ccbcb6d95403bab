namespace Selledor.Baseline.GUI.Common.Log
{
    partial class LogListViewer
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogListViewer));
            this.tvLogView = new Aga.Controls.Tree.TreeViewAdv();
            this.clOrder = new Aga.Controls.Tree.TreeColumn();
            this.clLevel = new Aga.Controls.Tree.TreeColumn();
            this.clMessage = new Aga.Controls.Tree.TreeColumn();
            this.clDate = new Aga.Controls.Tree.TreeColumn();
            this.ncOrder = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.ncMessage = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.ncDate = new Selledor.Baseline.GUI.Common.AdvTree.NodeDateTime();
            this.ncLevel = new Selledor.Baseline.GUI.Common.AdvTree.NodeEnumIcon();
            this.imglstLevels = new System.Windows.Forms.ImageList(this.components);
            this.chkDebug = new System.Windows.Forms.CheckBox();
            this.chkInfo = new System.Windows.Forms.CheckBox();
            this.chkWarning = new System.Windows.Forms.CheckBox();
            this.chkError = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvLogView
            // 
            this.tvLogView.AutoRowHeight = true;
            this.tvLogView.BackColor = System.Drawing.SystemColors.Window;
            this.tvLogView.Columns.Add(this.clOrder);
            this.tvLogView.Columns.Add(this.clLevel);
            this.tvLogView.Columns.Add(this.clMessage);
            this.tvLogView.Columns.Add(this.clDate);
            this.tvLogView.DefaultToolTipProvider = null;
            this.tvLogView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvLogView.DragDropMarkColor = System.Drawing.Color.Black;
            this.tvLogView.FullRowSelect = true;
            this.tvLogView.GridLineStyle = ((Aga.Controls.Tree.GridLineStyle)((Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical)));
            this.tvLogView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.tvLogView.Location = new System.Drawing.Point(0, 33);
            this.tvLogView.Model = null;
            this.tvLogView.Name = "tvLogView";
            this.tvLogView.NodeControls.Add(this.ncOrder);
            this.tvLogView.NodeControls.Add(this.ncMessage);
            this.tvLogView.NodeControls.Add(this.ncDate);
            this.tvLogView.NodeControls.Add(this.ncLevel);
            this.tvLogView.RowHeight = 20;
            this.tvLogView.SelectedNode = null;
            this.tvLogView.ShowLines = false;
            this.tvLogView.ShowNodeToolTips = true;
            this.tvLogView.ShowPlusMinus = false;
            this.tvLogView.Size = new System.Drawing.Size(406, 218);
            this.tvLogView.TabIndex = 0;
            this.tvLogView.Text = "Logs";
            this.tvLogView.UseColumns = true;
            this.tvLogView.DoubleClick += new System.EventHandler(this.tvLogView_DoubleClick);
            this.tvLogView.Resize += new System.EventHandler(this.tvLogView_Resize);
            this.tvLogView.SelectionChanged += new System.EventHandler(this.tvLogView_SelectionChanged);
            // 
            // clOrder
            // 
            this.clOrder.Header = "";
            this.clOrder.MaxColumnWidth = 30;
            this.clOrder.MinColumnWidth = 20;
            this.clOrder.SortOrder = System.Windows.Forms.SortOrder.None;
            this.clOrder.TooltipText = null;
            this.clOrder.Width = 30;
            // 
            // clLevel
            // 
            this.clLevel.Header = "";
            this.clLevel.MaxColumnWidth = 20;
            this.clLevel.MinColumnWidth = 20;
            this.clLevel.SortOrder = System.Windows.Forms.SortOrder.None;
            this.clLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clLevel.TooltipText = null;
            this.clLevel.Width = 20;
            // 
            // clMessage
            // 
            this.clMessage.Header = "Message";
            this.clMessage.MinColumnWidth = 200;
            this.clMessage.SortOrder = System.Windows.Forms.SortOrder.None;
            this.clMessage.TooltipText = null;
            this.clMessage.Width = 200;
            // 
            // clDate
            // 
            this.clDate.Header = "Time";
            this.clDate.MaxColumnWidth = 200;
            this.clDate.MinColumnWidth = 100;
            this.clDate.SortOrder = System.Windows.Forms.SortOrder.None;
            this.clDate.TooltipText = null;
            this.clDate.Width = 100;
            // 
            // ncOrder
            // 
            this.ncOrder.DataPropertyName = "RelativeOrder";
            this.ncOrder.EditEnabled = false;
            this.ncOrder.IncrementalSearchEnabled = true;
            this.ncOrder.LeftMargin = 3;
            this.ncOrder.ParentColumn = this.clOrder;
            this.ncOrder.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ncMessage
            // 
            this.ncMessage.DataPropertyName = "Message";
            this.ncMessage.EditEnabled = false;
            this.ncMessage.IncrementalSearchEnabled = true;
            this.ncMessage.LeftMargin = 3;
            this.ncMessage.ParentColumn = this.clMessage;
            this.ncMessage.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.ncMessage.DisplayHiddenContentInToolTip = true;
            // 
            // ncDate
            // 
            this.ncDate.DataPropertyName = "Time";
            this.ncDate.EditEnabled = false;
            this.ncDate.IncrementalSearchEnabled = true;
            this.ncDate.LeftMargin = 3;
            this.ncDate.ParentColumn = this.clDate;
            // 
            // ncLevel
            // 
            this.ncLevel.DataPropertyName = "Level";
            this.ncLevel.ImageList = this.imglstLevels;
            this.ncLevel.LeftMargin = 4;
            this.ncLevel.ParentColumn = this.clLevel;
            // 
            // imglstLevels
            // 
            this.imglstLevels.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstLevels.ImageStream")));
            this.imglstLevels.TransparentColor = System.Drawing.Color.Transparent;
            this.imglstLevels.Images.SetKeyName(0, "Debug");
            this.imglstLevels.Images.SetKeyName(1, "Info");
            this.imglstLevels.Images.SetKeyName(2, "Warning");
            this.imglstLevels.Images.SetKeyName(3, "Error");
            this.imglstLevels.Images.SetKeyName(4, "Fatal");
            // 
            // chkDebug
            // 
            this.chkDebug.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkDebug.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.chkDebug.Image = global::Selledor.Baseline.GUI.Common.Properties.Resources.Debug16;
            this.chkDebug.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkDebug.Location = new System.Drawing.Point(3, 3);
            this.chkDebug.Name = "chkDebug";
            this.chkDebug.Size = new System.Drawing.Size(90, 27);
            this.chkDebug.TabIndex = 1;
            this.chkDebug.Text = "Debug";
            this.chkDebug.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkDebug.UseVisualStyleBackColor = true;
            this.chkDebug.VisibleChanged += new System.EventHandler(this.FilterChanged);
            this.chkDebug.CheckedChanged += new System.EventHandler(this.FilterChanged);
            // 
            // chkInfo
            // 
            this.chkInfo.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkInfo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.chkInfo.Image = global::Selledor.Baseline.GUI.Common.Properties.Resources.Info16;
            this.chkInfo.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkInfo.Location = new System.Drawing.Point(99, 3);
            this.chkInfo.Name = "chkInfo";
            this.chkInfo.Size = new System.Drawing.Size(90, 27);
            this.chkInfo.TabIndex = 1;
            this.chkInfo.Text = "Messages";
            this.chkInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkInfo.UseVisualStyleBackColor = true;
            this.chkInfo.VisibleChanged += new System.EventHandler(this.FilterChanged);
            this.chkInfo.CheckedChanged += new System.EventHandler(this.FilterChanged);
            // 
            // chkWarning
            // 
            this.chkWarning.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkWarning.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.chkWarning.Image = global::Selledor.Baseline.GUI.Common.Properties.Resources.Warning16;
            this.chkWarning.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkWarning.Location = new System.Drawing.Point(195, 3);
            this.chkWarning.Name = "chkWarning";
            this.chkWarning.Size = new System.Drawing.Size(90, 27);
            this.chkWarning.TabIndex = 1;
            this.chkWarning.Text = "Warnings";
            this.chkWarning.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkWarning.UseVisualStyleBackColor = true;
            this.chkWarning.VisibleChanged += new System.EventHandler(this.FilterChanged);
            this.chkWarning.CheckedChanged += new System.EventHandler(this.FilterChanged);
            // 
            // chkError
            // 
            this.chkError.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkError.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.chkError.Image = global::Selledor.Baseline.GUI.Common.Properties.Resources.Error16;
            this.chkError.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkError.Location = new System.Drawing.Point(291, 3);
            this.chkError.Name = "chkError";
            this.chkError.Size = new System.Drawing.Size(90, 27);
            this.chkError.TabIndex = 1;
            this.chkError.Text = "Errors";
            this.chkError.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkError.UseVisualStyleBackColor = true;
            this.chkError.VisibleChanged += new System.EventHandler(this.FilterChanged);
            this.chkError.CheckedChanged += new System.EventHandler(this.FilterChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.chkDebug);
            this.flowLayoutPanel1.Controls.Add(this.chkInfo);
            this.flowLayoutPanel1.Controls.Add(this.chkWarning);
            this.flowLayoutPanel1.Controls.Add(this.chkError);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(406, 33);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // LogListViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvLogView);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "LogListViewer";
            this.Size = new System.Drawing.Size(406, 251);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Aga.Controls.Tree.TreeViewAdv tvLogView;
        private Aga.Controls.Tree.TreeColumn clOrder;
        private Aga.Controls.Tree.TreeColumn clLevel;
        private Aga.Controls.Tree.TreeColumn clMessage;
        private Aga.Controls.Tree.TreeColumn clDate;
        private Aga.Controls.Tree.NodeControls.NodeTextBox ncMessage;
        private Selledor.Baseline.GUI.Common.AdvTree.NodeDateTime ncDate;
        private Aga.Controls.Tree.NodeControls.NodeTextBox ncOrder;
        private System.Windows.Forms.ImageList imglstLevels;
        private Selledor.Baseline.GUI.Common.AdvTree.NodeEnumIcon ncLevel;
        private System.Windows.Forms.CheckBox chkDebug;
        private System.Windows.Forms.CheckBox chkWarning;
        private System.Windows.Forms.CheckBox chkInfo;
        private System.Windows.Forms.CheckBox chkError;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolTip toolTip;

    }
}
