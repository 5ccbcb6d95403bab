using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using Selledor.Baseline.Risk.Result;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.Pareto
{
    /// <summary>
    /// Control that show the information relative to the different kind of paretos
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EEParetoControl : ParetoControl
    {
        #region Private Fields

        private ToolStripSeparator paretoChetoSeparator;
        private ToolStripMenuItem paretoChetoMenuItem;
        #endregion

        #region Public delegates&events
        public delegate void OnEEElementClickedEvent(string guid, string itemName);
        public delegate void OnEEPathClickedEventHandler(List<KeyValuePair<Guid, int>> path);


        public event OnEEElementClickedEvent OnEEElementClicked;
        public event OnEEPathClickedEventHandler OnEEPathClicked;
        public event OnEEElementClickedEvent EEElementDoubleClick;

        bool paretoCheto = true;
       
        #endregion

        #region Constructors

        public EEParetoControl()
        {
            this.InitializeEEComponent();
        }

        /// <summary>
        /// Controls initialization
        /// </summary>
        protected void InitializeEEComponent()
        {
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.paretoChetoSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.paretoChetoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.taskMenuItem.Text = Properties.Resources.programPareto;
            this.varianceParetoMenuItem.Text = Properties.Resources.portfolioPareto;
            this.criticalTaskMenuItem.Text = Properties.Resources.criticalProgramPareto;
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taskMenuItem,
            this.pathMenuItem,
            this.criticalTaskMenuItem,
            this.criticalPathMenuItem,
            this.varianceParetoMenuItem,
            this.toolStripSeparator1,
            this.weightedMenuItem,
            this.notWeightedMenuItem,
            this.paretoChetoSeparator,
            this.paretoChetoMenuItem,
            this.toolStripSeparator2});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenu.Size = new System.Drawing.Size(192, 312);
            // 
            // paretoChetoSeparator
            // 
            this.paretoChetoSeparator.Name = "paretoChetoSeparator";
            this.paretoChetoSeparator.Size = new System.Drawing.Size(188, 6);
            // 
            // paretoChetoMenuItem
            // 
            this.paretoChetoMenuItem.Checked = true;
            this.paretoChetoMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.paretoChetoMenuItem.Name = "paretoChetoMenuItem";
            this.paretoChetoMenuItem.Size = new System.Drawing.Size(191, 22);
            this.paretoChetoMenuItem.Text = Properties.Resources.compactPareto;
            this.paretoChetoMenuItem.Click += new System.EventHandler(this.paretoChetoMenuItem_Click);
            this.printComponent.Control = (IPrintable)this;
            this.printComponent.Menu = this.contextMenu;
            this.ContextMenuStrip = this.contextMenu;
            this.Name = "EEParetoControl";
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Drawing methods

        public override string GetControlName()
        {
            return "EEPareto";
        }

        /// <summary>
        /// Extract the project guid from a pareto cheto item name
        /// </summary>
        /// <param name="originalName"></param>
        /// <returns></returns>
        private string GetProjectIdOfParetoCheto(string originalName)
        {
            if (originalName.Contains("|"))
            {
                var split = originalName.Split(new[] { '|' }, 2);
                return split[0];
            }
            else
            {
                return originalName;
            }
        }

        /// <summary>
        /// Extract the project name from a pareto cheto item name
        /// </summary>
        /// <param name="originalName"></param>
        /// <returns></returns>
        private string GetNameOfParetoCheto(string originalName)
        {
            if (originalName.Contains("|"))
            {
                var split = originalName.Split(new[] { '|' }, 2);
                return split[1];
            }
            else
            {
                return originalName;
            }
        }

        private void SortArrayInParetoChetoOrder(Entity[] entities)
        {
            Array.Sort(entities,
                       (Entity e1, Entity e2) =>
                       {
                           //First: sort by guid
                           var guid1 = GetProjectIdOfParetoCheto(e1.name);
                           var guid2 = GetProjectIdOfParetoCheto(e2.name);

                           if (guid1 != guid2) return guid1.CompareTo(guid2);

                           //Second: sort by type, risk must be before that benefit
                           if (e1.type == EntityType.Task && e2.type == EntityType.Benefit) return -1;
                           if (e1.type == EntityType.Benefit && e2.type == EntityType.Task) return 1;

                           //third: the result does not matter
                           return 0;
                       });
        }

        private List<WeightedParetoControl.WeightedParetoItem> GetParetoChetoList(Entity[] anEntityPareto)
        {
            List<WeightedParetoControl.WeightedParetoItem> weightedParetoList = new List<WeightedParetoControl.WeightedParetoItem>();
            if (anEntityPareto != null)
            {
                SortArrayInParetoChetoOrder(anEntityPareto);

                //Add to the weighted pareto list
                for (int i = 0; i < anEntityPareto.Length; i++)
                {
                    Entity e = anEntityPareto[i];
                    WeightedParetoControl.WeightedParetoItem item = new WeightedParetoControl.WeightedParetoItem();
                    item.Name = e.name;
                    item.NegativePercentage = e.negative_percentage;
                    item.PositivePercentage = e.positive_percentage;
                    item.Percentage = e.percentage;
                    item.Guid = e.id;
                    if (e.valueSpecified) item.Value = e.value;

                    if (e.type == EntityType.Benefit)
                    {
                        item.OptionalParetoColor = this.benefitColor;
                    }
                    else if (e.type == EntityType.External)
                    {
                        item.OptionalParetoColor = GetExternalRiskColor(e.id);
                    }
                    else if (e.type == EntityType.Task)
                    {
                        //Look the next one: the benefit of the same entity
                        if (i + 1 < anEntityPareto.Length && anEntityPareto[i + 1].type == EntityType.Benefit
                            && GetProjectIdOfParetoCheto(anEntityPareto[i + 1].name) == GetProjectIdOfParetoCheto(e.name))
                        {
                            var rawName = item.Name;
                            item.Name = GetNameOfParetoCheto(rawName);
                            item.Guid = GetProjectIdOfParetoCheto(rawName);
                            item.NegativePercentage2 = anEntityPareto[i + 1].negative_percentage;
                            item.PositivePercentage2 = anEntityPareto[i + 1].positive_percentage;
                            item.Percentage = Math.Min(e.percentage + anEntityPareto[i + 1].percentage, 1d);
                            item.OptionalParetoColor2 = this.benefitColor;
                            item.OptionalParetoColor = this.taskColor;
                            i++;
                        }
                        else
                        {
                            item.OptionalParetoColor = this.taskColor;
                        }
                    }

                    weightedParetoList.Add(item);
                }

                //Sort
                weightedParetoList.Sort(CompareWeightedParetoItems);
            }

            return weightedParetoList;
        }

        private int CompareWeightedParetoItems(WeightedParetoControl.WeightedParetoItem a, WeightedParetoControl.WeightedParetoItem b)
        {
            var p1 = a.Percentage;
            var p2 = b.Percentage;

            if (Double.IsNaN(p1)) p1 = 0d;
            if (Double.IsNaN(p2)) p2 = 0d;

            if (p1 < p2) return 1;
            else if (p1 > p2) return -1;
            else return 0;
        }

        protected override List<WeightedParetoControl.WeightedParetoItem> GetParetoList(Entity[] anEntityPareto)
        {
            if (paretoCheto)
            {
                return GetParetoChetoList(anEntityPareto);
            }

            var res = base.GetParetoList(anEntityPareto);
            res.Sort(CompareWeightedParetoItems);

            return res;
        }

        protected override string GetNameFromItemName(string name)
        {
            return GetNameOfParetoCheto(name);
        }

        protected override string GetGuidFromItem(string guid, string name)
        {
            if (name.Contains("|"))
            {
                return GetProjectIdOfParetoCheto(name);
            }
            else
            {
                return guid;
            }
        }

        #endregion

        #region Event handlers

        //Manage the changes checking/unchecking the pareto cheto menu item
        private void paretoChetoMenuItem_Click(object sender, System.EventArgs e)
        {
            paretoChetoMenuItem.Checked = !paretoChetoMenuItem.Checked;
            paretoCheto = paretoChetoMenuItem.Checked;
            FillParetoControl(true);
        }

        protected override void CheckFirstAvailableItem(RiskResult aResult)
        {
            if (aResult != null)
            {
                if (aResult.variance_pareto != null)
                {
                    InvokeMethods.SetMenuItemChecked(this.varianceParetoMenuItem, true);
                    this.lastItemSelected = varianceParetoMenuItem;
                    paretoMode = ParetoMode.VariancePareto;
                }
                else if (aResult.entity_pareto != null)
                {
                    InvokeMethods.SetMenuItemChecked(this.taskMenuItem, true);
                    this.lastItemSelected = taskMenuItem;
                    paretoMode = ParetoMode.EntityPareto;
                }
                else if (aResult.path_pareto != null)
                {
                    InvokeMethods.SetMenuItemChecked(this.pathMenuItem, true);
                    this.lastItemSelected = pathMenuItem;
                    paretoMode = ParetoMode.PathPareto;
                }
                else if (aResult.critical_task_pareto != null)
                {
                    InvokeMethods.SetMenuItemChecked(this.criticalTaskMenuItem, true);
                    this.lastItemSelected = criticalTaskMenuItem;
                    paretoMode = ParetoMode.CriticalTaskPareto;
                }
                else if (aResult.critical_path_pareto != null)
                {
                    InvokeMethods.SetMenuItemChecked(this.criticalPathMenuItem, true);
                    this.lastItemSelected = criticalPathMenuItem;
                    paretoMode = ParetoMode.CriticalPathPareto;
                }
            }
        }

        protected override void FillControl()
        {
            if (this._currentTypeOfRisk == GenericBaselineResultControl.TypeOfRisk.Cashflow)
            {
                paretoCheto = true;
                this.paretoChetoMenuItem.Visible = true;
                this.paretoChetoSeparator.Visible = true;
                this.paretoChetoMenuItem.Checked = true;
            }
            else
            {
                paretoCheto = false;
                this.paretoChetoMenuItem.Visible = false;
                this.paretoChetoSeparator.Visible = false;
            }
            this.FillParetoControl(false);
        }

        public void SetLanguage(LanguageManager.Languages lang)
        {
            base.SetLanguage((int)lang);
            this.taskMenuItem.Text = Properties.Resources.programPareto;
            this.varianceParetoMenuItem.Text = Properties.Resources.portfolioPareto;
            this.criticalTaskMenuItem.Text = Properties.Resources.criticalProgramPareto;
            this.paretoChetoMenuItem.Text = Properties.Resources.compactPareto;
        }
        #endregion

        #region Event methods
        protected override void OnElementDoubleClickInternal(int index, WeightedParetoControl.WeightedParetoItem anItem)
        {
            base.OnElementDoubleClickInternal(index,anItem);
            if (this.EEElementDoubleClick != null)
            {
                this.EEElementDoubleClick(anItem.Guid, anItem.Name);
            }
        }

        protected override void pareto_ItemSelected(int index, WeightedParetoControl.WeightedParetoItem anItem)
        {
            if (anItem != null)
            {
                if (paretoMode == ParetoMode.CriticalPathPareto || paretoMode == ParetoMode.PathPareto)
                {
                    this.lastSelectedPathItem = anItem.Guid;
                    Path[] paths = this.paretoMode == ParetoMode.CriticalPathPareto ? this._riskResult.critical_path_pareto : this._riskResult.path_pareto;
                    var anchorReference = paths[index].anchor_reference;
                    if (this.OnEEPathClicked != null)
                    {
                        List<KeyValuePair<Guid, int>> path = new List<KeyValuePair<Guid, int>>();
                        foreach (var item in anchorReference)
                        {
                            path.Add(new KeyValuePair<Guid, int>(new Guid(item.id), item.anchor));
                        }
                        this.OnEEPathClicked(path);
                    }
                }
                else if (paretoMode == ParetoMode.EntityPareto || paretoMode == ParetoMode.CriticalTaskPareto)
                {
                    this.lastSelectedTaskItem = anItem.Guid;
                    base.OnParetoElementClicked(index, anItem);
                    if (this.OnEEElementClicked != null)
                    {
                        this.OnEEElementClicked(anItem.Guid, anItem.Name);
                    }
                }
                else
                {
                    base.OnParetoElementClicked(index, anItem);
                    if (this.OnEEElementClicked != null)
                    {
                        this.OnEEElementClicked(anItem.Guid, anItem.Name);
                    }
                }
                this.Focus();
            }
            else
            {
                if (paretoMode == ParetoMode.CriticalPathPareto || paretoMode == ParetoMode.PathPareto)
                {
                    this.lastSelectedPathItem = "";
                }
                else if (paretoMode == ParetoMode.EntityPareto || paretoMode == ParetoMode.CriticalTaskPareto)
                {
                    this.lastSelectedTaskItem = "";
                }
                base.OnParetoElementClicked(index, null);
                if (this.OnEEElementClicked != null)
                {
                    this.OnEEElementClicked("", "");
                }
                this.Focus();
            }
        }

       

        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EEParetoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "EEParetoControl";
            this.Controls.SetChildIndex(this._processControl, 0);
            this.Controls.SetChildIndex(this.pareto, 0);
            this.Controls.SetChildIndex(this.VerticalScrollBar, 0);
            this.ResumeLayout(false);

        }


    }
}
