using System;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
namespace Selledor.Baseline.GUI.Pareto
{
	partial class ParetoControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		protected System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolStripMenuItem _maxPrecisionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _highPrecisionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _mediumPrecisionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _lowPrecisionMenuItem;
		private Selledor.Baseline.GUI.Common.ToolStripPrecisionPicker _toolStripPrecisionPicker;
        private System.Windows.Forms.ToolStripDropDownButton _deptButton;
        private System.Windows.Forms.ToolStripDropDownMenu _dept;
		private ToolStripMenuItem showStatisticsToolStripMenuItem;
		private ToolStripMenuItem barToolStripMenuItem;
		private ToolStripMenuItem varianceToolStripMenuItem;
		private ToolStripMenuItem standardDeviationToolStripMenuItem;
		#region Protected members
		protected Selledor.Baseline.GUI.Pareto.GenericControl.WeightedParetoControl pareto;
		protected System.Windows.Forms.ContextMenuStrip contextMenu;
		protected System.Windows.Forms.ToolStripMenuItem pathMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem taskMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem criticalPathMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem varianceParetoMenuItem;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		protected System.Windows.Forms.ToolStripMenuItem weightedMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem notWeightedMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem criticalTaskMenuItem;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		protected Selledor.Baseline.GUI.Common.PrintComponent printComponent;
		protected Selledor.Baseline.GUI.Common.BaselineVerticalScrollBar VerticalScrollBar;
		protected System.Windows.Forms.ToolStripSeparator showCostSeparator;
		protected System.Windows.Forms.ToolStripMenuItem showCostToolStripMenuItem;
        #endregion
        #region .NET Code for build control

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.taskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pathMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.criticalTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.criticalPathMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.varianceParetoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.weightedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.notWeightedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showCostSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.showCostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.barToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.varianceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.standardDeviationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._deptButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._dept = new System.Windows.Forms.ToolStripDropDownMenu();
            this._lowPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mediumPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._highPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._maxPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripPrecisionPicker = new Selledor.Baseline.GUI.Common.ToolStripPrecisionPicker();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.pareto = new Selledor.Baseline.GUI.Pareto.GenericControl.WeightedParetoControl();
			this.printComponent = new Selledor.Baseline.GUI.Common.PrintComponent();
			this.VerticalScrollBar = new Selledor.Baseline.GUI.Common.BaselineVerticalScrollBar();
			this.contextMenu.SuspendLayout();
			this._dept.SuspendLayout();
			this.SuspendLayout();
			// 
			// _processControl
			// 
			this._processControl.Size = new System.Drawing.Size(379, 152);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taskMenuItem,
            this.pathMenuItem,
            this.criticalTaskMenuItem,
            this.criticalPathMenuItem,
            this.varianceParetoMenuItem,
            this.toolStripSeparator1,
            this.weightedMenuItem,
            this.notWeightedMenuItem,
            this.showCostSeparator,
            this.showCostToolStripMenuItem,
			this.showStatisticsToolStripMenuItem,
			this.barToolStripMenuItem,
			this._deptButton,
            this.toolStripSeparator2});
			this.contextMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.contextMenu.Size = new System.Drawing.Size(194, 352);
			// 
			// taskMenuItem
			// 
			this.taskMenuItem.CheckOnClick = true;
			this.taskMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.taskMenuItem.Name = "taskMenuItem";
			this.taskMenuItem.Size = new System.Drawing.Size(193, 22);
			this.taskMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.taskPareto;
			this.taskMenuItem.Click += new System.EventHandler(this.taskMenuItem_Click);
			// 
			// pathMenuItem
			// 
			this.pathMenuItem.Checked = true;
			this.pathMenuItem.CheckOnClick = true;
			this.pathMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.pathMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.pathMenuItem.Name = "pathMenuItem";
			this.pathMenuItem.Size = new System.Drawing.Size(193, 22);
			this.pathMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.pathPareto;
			this.pathMenuItem.Click += new System.EventHandler(this.pathMenuItem_Click);
			// 
			// criticalTaskMenuItem
			// 
			this.criticalTaskMenuItem.CheckOnClick = true;
			this.criticalTaskMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.criticalTaskMenuItem.Name = "criticalTaskMenuItem";
			this.criticalTaskMenuItem.Size = new System.Drawing.Size(193, 22);
			this.criticalTaskMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.criticalTaskPareto;
			this.criticalTaskMenuItem.Click += new System.EventHandler(this.criticalTaskMenuItem_Click);
			// 
			// criticalPathMenuItem
			// 
			this.criticalPathMenuItem.CheckOnClick = true;
			this.criticalPathMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.criticalPathMenuItem.Name = "criticalPathMenuItem";
			this.criticalPathMenuItem.Size = new System.Drawing.Size(193, 22);
			this.criticalPathMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.criticalPathPareto;
			this.criticalPathMenuItem.Click += new System.EventHandler(this.criticalPathMenuItem_Click);
			// 
			// varianceParetoMenuItem
			// 
			this.varianceParetoMenuItem.CheckOnClick = true;
			this.varianceParetoMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.varianceParetoMenuItem.Name = "varianceParetoMenuItem";
			this.varianceParetoMenuItem.Size = new System.Drawing.Size(193, 22);
			this.varianceParetoMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.variancePareto;
			this.varianceParetoMenuItem.Click += new System.EventHandler(this.varianceParetoMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(190, 6);
			// 
			// weightedMenuItem
			// 
			this.weightedMenuItem.Checked = true;
			this.weightedMenuItem.CheckOnClick = true;
			this.weightedMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.weightedMenuItem.Name = "weightedMenuItem";
			this.weightedMenuItem.Size = new System.Drawing.Size(193, 22);
			this.weightedMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.tornado;
			this.weightedMenuItem.Click += new System.EventHandler(this.weightedMenuItem_Click);
			// 
			// notWeightedMenuItem
			// 
			this.notWeightedMenuItem.CheckOnClick = true;
			this.notWeightedMenuItem.Name = "notWeightedMenuItem";
			this.notWeightedMenuItem.Size = new System.Drawing.Size(193, 22);
			this.notWeightedMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.pareto;
			this.notWeightedMenuItem.Click += new System.EventHandler(this.notWeightedMenuItem_Click);
			// 
			// showCostSeparator
			// 
			this.showCostSeparator.Name = "showCostSeparator";
			this.showCostSeparator.Size = new System.Drawing.Size(190, 6);
			// 
			// showCostToolStripMenuItem
			// 
			this.showCostToolStripMenuItem.CheckOnClick = true;
			this.showCostToolStripMenuItem.Name = "showCostToolStripMenuItem";
			this.showCostToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.showCostToolStripMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.showCost;
			this.showCostToolStripMenuItem.Click += new System.EventHandler(this.showCostMenuItem_click); 
			//
			// showStatisticsToolStripMenuItem
			//
			this.showStatisticsToolStripMenuItem.CheckOnClick = true;
			this.showStatisticsToolStripMenuItem.Name = "showStatisticsToolStripMenuItem";
			this.showStatisticsToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.showStatisticsToolStripMenuItem.Text = "Show Statistics";
			this.showStatisticsToolStripMenuItem.Click += new System.EventHandler(this.showStatisticsMenuItem_click);
			//
			// barToolStripMenuItem
			//
			this.barToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.varianceToolStripMenuItem, this.standardDeviationToolStripMenuItem});
			this.barToolStripMenuItem.Name = "barToolStripMenuItem";
			this.barToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.barToolStripMenuItem.Text = "Bar Representation";
			this.barToolStripMenuItem.Click += new System.EventHandler(this.barToolStripMenuItem_Click);

			this.varianceToolStripMenuItem.Checked = true;
			this.varianceToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.varianceToolStripMenuItem.Name = "varianceToolStripMenuItem";
			this.varianceToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.varianceToolStripMenuItem.Text = "Variance";
			this.varianceToolStripMenuItem.Click += new System.EventHandler(this.varianceToolStripMenuItem_Click);

			this.standardDeviationToolStripMenuItem.Name = "standardDeviationToolStripMenuItem";
			this.standardDeviationToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.standardDeviationToolStripMenuItem.Text = "Standard Deviation";
			this.standardDeviationToolStripMenuItem.Click += new System.EventHandler(this.standardDeviationToolStripMenuItem_Click);
            // 
            // _deptButton
            // 
			this._deptButton.DropDown = this._dept;
			this._deptButton.Enabled = false;
			this._deptButton.Name = "_deptButton";
			this._deptButton.Size = new System.Drawing.Size(95, 19);
			this._deptButton.Text = "Cost &Precision";
            // 
            // _dept
            // 
			this._dept.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this._lowPrecisionMenuItem,
            this._mediumPrecisionMenuItem,
            this._highPrecisionMenuItem,
            this._maxPrecisionMenuItem,
			this._toolStripPrecisionPicker});
			this._dept.Name = "_dept";
			this._dept.OwnerItem = this._deptButton;
			this._dept.Size = new System.Drawing.Size(389, 167);
            // 
            // _lowPrecisionMenuItem
            // 
            this._lowPrecisionMenuItem.Checked = true;
            this._lowPrecisionMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this._lowPrecisionMenuItem.CheckOnClick = true;
            this._lowPrecisionMenuItem.Name = "_lowPrecisionMenuItem";
            this._lowPrecisionMenuItem.Size = new System.Drawing.Size(388, 22);
            this._lowPrecisionMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.lowPrecision;
			this._lowPrecisionMenuItem.Visible = false;
            this._lowPrecisionMenuItem.Click += new System.EventHandler(this._lowPrecisionMenuItem_Click);
            // 
            // _mediumPrecisionMenuItem
            // 
            this._mediumPrecisionMenuItem.CheckOnClick = true;
            this._mediumPrecisionMenuItem.Name = "_mediumPrecisionMenuItem";
            this._mediumPrecisionMenuItem.Size = new System.Drawing.Size(388, 22);
			this._mediumPrecisionMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.mediumPrecision;
			this._mediumPrecisionMenuItem.Visible = false;
            this._mediumPrecisionMenuItem.Click += new System.EventHandler(this._mediumPrecisionMenuItem_Click);
            // 
            // _highPrecisionMenuItem
            // 
            this._highPrecisionMenuItem.CheckOnClick = true;
            this._highPrecisionMenuItem.Name = "_highPrecisionMenuItem";
            this._highPrecisionMenuItem.Size = new System.Drawing.Size(388, 22);
			this._highPrecisionMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.highPrecision;
			this._highPrecisionMenuItem.Visible = false;
            this._highPrecisionMenuItem.Click += new System.EventHandler(this._highPrecisionMenuItem_Click);
            // 
            // _maxPrecisionMenuItem
            // 
            this._maxPrecisionMenuItem.CheckOnClick = true;
            this._maxPrecisionMenuItem.Name = "_maxPrecisionMenuItem";
            this._maxPrecisionMenuItem.Size = new System.Drawing.Size(388, 22);
			this._maxPrecisionMenuItem.Text = Selledor.Baseline.GUI.Pareto.Properties.Resources.maximumPrecision;
			this._maxPrecisionMenuItem.Visible = false;
            this._maxPrecisionMenuItem.Click += new System.EventHandler(this._maxPrecisionMenuItem_Click);
			// 
			// _toolStripPrecisionPicker
			// 
			this._toolStripPrecisionPicker.MaxValue = 21;
			this._toolStripPrecisionPicker.Name = "_toolStripPrecisionPicker";
			this._toolStripPrecisionPicker.Size = new System.Drawing.Size(328, 72);
			this._toolStripPrecisionPicker.ValueChanged += new System.EventHandler(this._toolStripPrecisionPicker_ValueChanged);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(190, 6);
			// 
			// pareto
			// 
			this.pareto.BarBackColor1 = System.Drawing.Color.White;
			this.pareto.BarBackColor2 = System.Drawing.Color.LightGray;
			this.pareto.BarHeader = null;
			this.pareto.BarRepresentation = Selledor.Baseline.GUI.Common.ParetoBarRepresentation.Variance;
			this.pareto.CostOrDurationPrecisionCustom = 0;
			this.pareto.DisplayCostOrDuration = true;
			this.pareto.DisplayStats = true;
			this.pareto.DrawHeader = true;
			this.pareto.DrawPercentages = true;
			this.pareto.DrawVerticalLine = true;
			this.pareto.FactorHeader = null;
			this.pareto.GradientDif = ((byte)(60));
			this.pareto.HeaderBackColor = System.Drawing.Color.DarkGray;
			this.pareto.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.pareto.InternalPadding = new System.Windows.Forms.Padding(5, 2, 10, 0);
			this.pareto.ItemHeight = 20;
			this.pareto.ItemVerticalSeparation = 4;
			this.pareto.Location = new System.Drawing.Point(0, 20);
			this.pareto.Name = "pareto";
			this.pareto.NegativeColor = System.Drawing.Color.Firebrick;
			this.pareto.ParetoColor = System.Drawing.Color.Blue;
			this.pareto.PositiveColor = System.Drawing.Color.FloralWhite;
			this.pareto.PriorityHeader = null;
			this.pareto.ShowNotAvailable = false;
			this.pareto.ShowTargetNotFound = false;
			this.pareto.Size = new System.Drawing.Size(376, 129);
			this.pareto.TabIndex = 0;
			this.pareto.TypeOfPareto = Selledor.Baseline.GUI.Pareto.GenericControl.WeightedParetoControl.ParetoType.NotAssigned;
			// 
			// printComponent
			// 
			this.printComponent.Control = null;
			this.printComponent.Menu = this.contextMenu;
			// 
			// VerticalScrollBar
			// 
			this.VerticalScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.VerticalScrollBar.LargeChange = 1;
			this.VerticalScrollBar.Location = new System.Drawing.Point(362, 0);
			this.VerticalScrollBar.Maximum = 1;
			this.VerticalScrollBar.MaximumCount = ((System.UInt32)(1u));
			this.VerticalScrollBar.Name = "VerticalScrollBar";
			this.VerticalScrollBar.Size = new System.Drawing.Size(17, 152);
			this.VerticalScrollBar.TabIndex = 2;
			this.VerticalScrollBar.ValLargeChange = 1;
			this.VerticalScrollBar.ValSmallChange = 1;
			this.VerticalScrollBar.ViewableCount = ((System.UInt32)(1u));
			this.VerticalScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VerticalScrollBar_Scroll);
			// 
			// ParetoControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.VerticalScrollBar);
			this.Controls.Add(this.pareto);
			this.Name = "ParetoControl";
			this.Size = new System.Drawing.Size(379, 152);
			this.Controls.SetChildIndex(this._processControl, 0);
			this.Controls.SetChildIndex(this.pareto, 0);
			this.Controls.SetChildIndex(this.VerticalScrollBar, 0);
			this.contextMenu.ResumeLayout(false);
			this._dept.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
        #endregion
	}
}
