namespace Selledor.Baseline.GUI.PathManager
{
    partial class DialogConditionalBranching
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogConditionalBranching));
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBoxTask = new System.Windows.Forms.GroupBox();
            this.stepViewSelector = new Selledor.Baseline.GUI.PathManager.StepViewSelectorTaskControl();
            this.groupBoxAssociations = new System.Windows.Forms.GroupBox();
            this.dateTimeEnd = new System.Windows.Forms.DateTimePicker();
            this.dateTimeBegin = new System.Windows.Forms.DateTimePicker();
            this.comboBoxIndex = new System.Windows.Forms.ComboBox();
            this.listView = new Selledor.Baseline.GUI.PathManager.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.groupBoxTask.SuspendLayout();
            this.groupBoxAssociations.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // groupBoxTask
            // 
            this.groupBoxTask.Controls.Add(this.stepViewSelector);
            resources.ApplyResources(this.groupBoxTask, "groupBoxTask");
            this.groupBoxTask.Name = "groupBoxTask";
            this.groupBoxTask.TabStop = false;
            // 
            // stepViewSelector
            // 
            this.stepViewSelector.ColorMilestone = System.Drawing.Color.Pink;
            this.stepViewSelector.ColorMilestone2 = System.Drawing.Color.White;
            this.stepViewSelector.ColorTask = System.Drawing.Color.LightBlue;
            this.stepViewSelector.ColorTask2 = System.Drawing.Color.White;
            this.stepViewSelector.LightedMarker = -1;
            resources.ApplyResources(this.stepViewSelector, "stepViewSelector");
            this.stepViewSelector.MenuSelectedMarker = -1;
            this.stepViewSelector.Name = "stepViewSelector";
            this.stepViewSelector.SelectedMarker = -1;
            this.stepViewSelector.MarkerSelected += new Selledor.Baseline.GUI.PathManager.MarkerEventHandler(this.stepViewSelector_MarkerSelected);
            // 
            // groupBoxAssociations
            // 
            this.groupBoxAssociations.Controls.Add(this.dateTimeEnd);
            this.groupBoxAssociations.Controls.Add(this.dateTimeBegin);
            this.groupBoxAssociations.Controls.Add(this.comboBoxIndex);
            this.groupBoxAssociations.Controls.Add(this.listView);
            resources.ApplyResources(this.groupBoxAssociations, "groupBoxAssociations");
            this.groupBoxAssociations.Name = "groupBoxAssociations";
            this.groupBoxAssociations.TabStop = false;
            // 
            // dateTimeEnd
            // 
            this.dateTimeEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimeEnd, "dateTimeEnd");
            this.dateTimeEnd.Name = "dateTimeEnd";
            this.dateTimeEnd.ValueChanged += new System.EventHandler(this.dateTimeEnd_ValueChanged);
            // 
            // dateTimeBegin
            // 
            this.dateTimeBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimeBegin, "dateTimeBegin");
            this.dateTimeBegin.Name = "dateTimeBegin";
            this.dateTimeBegin.ValueChanged += new System.EventHandler(this.dateTimeBegin_ValueChanged);
            // 
            // comboBoxIndex
            // 
            this.comboBoxIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIndex.FormattingEnabled = true;
            this.comboBoxIndex.Items.AddRange(new object[] {
            resources.GetString("comboBoxIndex.Items"),
            resources.GetString("comboBoxIndex.Items1"),
            resources.GetString("comboBoxIndex.Items2")});
            resources.ApplyResources(this.comboBoxIndex, "comboBoxIndex");
            this.comboBoxIndex.Name = "comboBoxIndex";
            this.comboBoxIndex.SelectedIndexChanged += new System.EventHandler(this.comboBoxIndex_SelectedIndexChanged);
            // 
            // listView
            // 
            this.listView.AllowColumnReorder = true;
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listView.DoubleClickActivation = false;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            resources.ApplyResources(this.listView, "listView");
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SubItemClicked += new Selledor.Baseline.GUI.PathManager.SubItemEventHandler(this.listView_SubItemClicked);
            this.listView.SubItemEndEditing += new Selledor.Baseline.GUI.PathManager.SubItemEndEditingEventHandler(this.listView_SubItemEndEditing);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // DialogConditionalBranching
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxAssociations);
            this.Controls.Add(this.groupBoxTask);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DialogConditionalBranching";
            this.Load += new System.EventHandler(this.DialogConditionalBranching_Load);
            this.groupBoxTask.ResumeLayout(false);
            this.groupBoxAssociations.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
