/*
 * Hosts a weighted pareto chart in a result control that is exposed to COM, and turns the five
 * pareto arrays of a risk result (entity, path, critical task, critical path and variance) into
 * chart items chosen through a context menu. SetButtonVisibility decides which menu entries appear
 * and which mode is active. FillParetoControl then clears the chart, loads the array for
 * paretoMode, restores the remembered selection, sizes the precision picker and recomputes
 * scrolling through OnResize. The mode and weighting handlers, and the public SetParetoMode and
 * SetWeighted that route through them, share paretoMode, lastItemSelected,
 * lastTypeOfParetoSelected and the remembered selection strings, and each of them refills the
 * chart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selledor.Util;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using Selledor.Utils;
using Selledor.Baseline.GUI.Pareto.LookAndFeel;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.GUI.Common;
using dNetUtil = Selledor.Util;

namespace Selledor.Baseline.GUI.Pareto
{
	/// <summary>
	/// Summary description for ParetoControl.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IParetoControl))]
	[ComSourceInterfaces("Selledor.Baseline.GUI.Pareto.IParetoControlEvents")]
	public partial class ParetoControl : GenericBaselineResultControl, IPrintable, IParetoControl
	{
		#region Methods
		/// <summary>
		/// Colors are handed out as packed ARGB integers from Color.ToArgb, so callers that only
		/// deal in plain ints can read them.
		/// </summary>
		public int GetTaskColor()
		{
			return taskColor.ToArgb();
		}
		public int GetBenefitColor()
		{
			return BenefitColor.ToArgb();
		}
		public int GetDefaultExternalRiskColor()
		{
			return DefaultExternalRiskColor.ToArgb();
		}
		public int GetPathColor()
		{
			return PathColor.ToArgb();
		}
		/// <summary>
		/// The three-component overloads build an opaque color with alpha 255; each component must
		/// be 0 to 255 or Color.FromArgb throws ArgumentException.
		/// </summary>
		public void SetTaskColor(int r,int g, int b)
		{
			this.TaskColor = Color.FromArgb(r,g,b);
		}
		/// <summary>
		/// The single-int overload takes a packed ARGB value, the inverse of GetTaskColor, so the
		/// alpha is kept as given.
		/// </summary>
		public void SetTaskColor(int argb)
		{
			this.TaskColor = Color.FromArgb(argb);
		}
		public void SetBenefitColor(int r,int g, int b)
		{
			this.BenefitColor = Color.FromArgb(r,g,b);
		}
		public void SetBenefitColor(int argb)
		{
			this.BenefitColor = Color.FromArgb(argb);
		}
		public void SetDefaultExternalRiskColor(int r,int g, int b)
		{
			this.DefaultExternalRiskColor = Color.FromArgb(r,g,b);
		}
		public void SetDefaultExternalRiskColor(int argb)
		{
			this.DefaultExternalRiskColor = Color.FromArgb(argb);
		}
		public void SetPathColor(int r,int g, int b)
		{
			this.PathColor = Color.FromArgb(r,g,b);
		}
		public void SetPathColor(int argb)
		{
			this.PathColor = Color.FromArgb(argb);
		}
		#endregion

		#region Members
		/// <summary>
		/// Selects which array of the risk result is charted; the values run 0 to 4 in declaration
		/// order, are returned by GetParetoMode and are passed along with ItemRightClick.
		/// </summary>
		public enum ParetoMode
		{
			EntityPareto = 0,
			PathPareto,
			CriticalTaskPareto,
			CriticalPathPareto,
			VariancePareto
		}

		/// <summary>
		/// Default bar colors per item type; external risks use defaultExternalRiskColor only when
		/// no color is registered for their id in externalRiskColors.
		/// </summary>
		protected Color taskColor = Color.FromArgb(64, 64, 255);
		protected Color benefitColor = Color.FromArgb(60, 179, 113);
		protected Color pathColor = Color.FromArgb(0, 100, 0);
		protected Color defaultExternalRiskColor = Color.FromArgb(255, 90, 90);

		private LookAndFeel.ParetoLookAndFeelManager _lookAndFeelManager;

		/// <summary>
		/// Menu item of the chart last chosen. SetButtonVisibility re-checks it for a new result
		/// when its Tag says that result has data for it, and otherwise falls back to the first
		/// available chart. Null means no choice has been made yet.
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem lastItemSelected = null;

		/// <summary>
		/// Weighting last chosen by the user, kept apart from the check marks because the critical
		/// modes force the not-weighted check; ClearContextualMenuChecks restores the check marks
		/// from this field.
		/// </summary>
		protected WeightedParetoControl.ParetoType lastTypeOfParetoSelected = WeightedParetoControl.ParetoType.Weighted;

		protected ParetoControl.ParetoMode paretoMode = ParetoControl.ParetoMode.EntityPareto;

		/// <summary>
		/// Indices passed to HighlightItem; they accumulate, and the whole list goes to the chart
		/// on each call.
		/// </summary>
		protected List<int> highlightedItems = new List<int>();

		/// <summary>
		/// RGB triplet per external-risk id, read by GetExternalRiskColor and replaced through
		/// SetExternalRiskColor.
		/// </summary>
		protected Dictionary<string, Triplet<int, int, int>> externalRiskColors = new Dictionary<string, Triplet<int, int, int>>();

		/// <summary>
		/// Id of the last selected task-type item, used to select it again after a refill; an empty
		/// string means there is nothing to restore.
		/// </summary>
		protected string lastSelectedTaskItem = "";

		/// <summary>
		/// Tag of the last selected path item, built by CreateUniqueTagFromPath; an empty string
		/// means there is nothing to restore.
		/// </summary>
		protected string lastSelectedPathItem = "";

		/// <summary>
		/// Maps a project Guid to a color; when an entity id parses to a key here, this color
		/// replaces the entity's type color.
		/// </summary>
		protected Dictionary<Guid, Color> _projectColors = new Dictionary<Guid, Color>();
		#endregion

		#region .NET constructor and designer generated code

		/// <summary>
		/// The designer leaves printComponent.Control null, so it is pointed at this control here
		/// before the print and help events are wired. Chart events are forwarded to this control's
		/// own events, and the headers are set from resources. The look and feel manager is built
		/// last, after the chart has been configured.
		/// </summary>
		public ParetoControl()
		{
			InitializeComponent();

			printComponent.Control = this;
			printComponent.OnHelp += new PrintComponent.OnHelpEventHandler(printComponent_OnHelp);
			printComponent.OnPrint += new PrintComponent.OnPrintEventHandler(printComponent_OnPrint);

			pareto.ItemSelected += new ItemSelection(pareto_ItemSelected);
			pareto.NothingRightClick += new NothingRightClickEventHandler(pareto_NothingRightClick);
			pareto.ItemRightClick += new ItemRightClickEventHandler(pareto_ItemRightClick);
			pareto.ItemDoubleClick += new ItemSelection(pareto_ItemDoubleClick);
			pareto.ItemPropertiesRequested += new ItemSelection(pareto_ItemPropertiesRequested);

			pareto.DrawHeader = true;
			pareto.BarHeader = Properties.Resources.riskHeader;
			pareto.PriorityHeader = "% Var";
			pareto.FactorHeader = Properties.Resources.factorHeader;

			this._isVerticallyScrollable = true;

			this._lookAndFeelManager = new ParetoLookAndFeelManager(this.pareto, this);

		}

		/// <summary>
		/// Raises OnPrintPareto when the print component asks to print; nothing happens when there
		/// are no subscribers.
		/// </summary>
		void printComponent_OnPrint()
		{
			if (OnPrintPareto != null) OnPrintPareto();
		}

		void printComponent_OnHelp()
		{
			if (OnHelp != null) OnHelp();
		}

		/// <summary>
		/// The chart events below are relayed through the virtual On methods, so subclasses can
		/// change what is raised.
		/// </summary>
		private void pareto_ItemPropertiesRequested(int index, WeightedParetoControl.WeightedParetoItem anItem)
		{
			OnItemPropertiesRequested(anItem);
		}

		private void pareto_ItemDoubleClick(int index, WeightedParetoControl.WeightedParetoItem anItem)
		{
			OnElementDoubleClickInternal(index, anItem);
		}

		private void pareto_ItemRightClick(Rectangle rect, WeightedParetoControl.WeightedParetoItem anItem, Point location, int index)
		{
			OnItemRightClick(rect, anItem, location, index);
		}

		/// <summary>
		/// A right click on empty chart space opens the same context menu, positioned relative to
		/// the chart rather than to this control.
		/// </summary>
		private void pareto_NothingRightClick(Point location)
		{
			contextMenu.Show(this.pareto, location);
		}

		/// <summary>
		/// Project colors are read only when GetParetoList builds items, so a change appears only
		/// after a refill such as ReloadPareto.
		/// </summary>
		public void InitializeProjectColors()
		{
			_projectColors.Clear();
		}

		public void AddProjectColor(Guid project, Color color)
		{
			_projectColors[project] = color;
		}

		/// <summary>
		/// Rebuilds the chart from the current result without raising selection events.
		/// </summary>
		public void ReloadPareto()
		{
			this.FillParetoControl(false);
		}

		public void ClearPareto()
		{
			this.pareto.ClearPareto(true, true);
		}

		/// <summary>
		/// Uncheck all available options in contextual menu
		/// </summary>
		private void UncheckAllOptions()
		{
			// Resets the mode to EntityPareto as well as clearing the five chart checks; callers
			// then set the real mode.
			this.paretoMode = ParetoMode.EntityPareto;
			InvokeMethods.SetMenuItemChecked(this.taskMenuItem, false);
			InvokeMethods.SetMenuItemChecked(this.pathMenuItem, false);
			InvokeMethods.SetMenuItemChecked(this.criticalPathMenuItem, false);
			InvokeMethods.SetMenuItemChecked(this.criticalTaskMenuItem, false);
			InvokeMethods.SetMenuItemChecked(this.varianceParetoMenuItem, false);
		}

		/// <summary>
		/// Checks the first non-null array in the order entity, path, critical task, critical path,
		/// variance, and sets the mode and lastItemSelected to match. Only null is tested here, not
		/// length. With a null result, or with all five arrays null, nothing is checked and the
		/// mode stays as the caller left it.
		/// </summary>
		protected virtual void CheckFirstAvailableItem(RiskResult aResult)
		{
			if (aResult != null)
			{
				if (aResult.entity_pareto != null)
				{
					InvokeMethods.SetMenuItemChecked(this.taskMenuItem, true);
					lastItemSelected = this.taskMenuItem;
					paretoMode = ParetoControl.ParetoMode.EntityPareto;
				}
				else if (aResult.path_pareto != null)
				{
					InvokeMethods.SetMenuItemChecked(this.pathMenuItem, true);
					lastItemSelected = this.pathMenuItem;
					paretoMode = ParetoControl.ParetoMode.PathPareto;
				}
				else if (aResult.critical_task_pareto != null)
				{
					InvokeMethods.SetMenuItemChecked(this.criticalTaskMenuItem, true);
					lastItemSelected = this.criticalTaskMenuItem;
					paretoMode = ParetoControl.ParetoMode.CriticalTaskPareto;
				}
				else if (aResult.critical_path_pareto != null)
				{
					InvokeMethods.SetMenuItemChecked(this.criticalPathMenuItem, true);
					lastItemSelected = this.criticalPathMenuItem;
					paretoMode = ParetoControl.ParetoMode.CriticalPathPareto;
				}
				else if (aResult.variance_pareto != null)
				{
					InvokeMethods.SetMenuItemChecked(this.varianceParetoMenuItem, true);
					lastItemSelected = this.varianceParetoMenuItem;
					paretoMode = ParetoControl.ParetoMode.VariancePareto;
				}
			}
		}

		/// <summary>
		/// Set button visibility or invisibility
		/// </summary>
		protected override void SetButtonVisibility(RiskResult aResult)
		{
			// A chart entry is visible only when its array is non-null and holds at least one
			// item.
			InvokeMethods.SetMenuItemVisible(this.criticalPathMenuItem, aResult != null ? aResult.critical_path_pareto != null && aResult.critical_path_pareto.Length > 0 : false);
			InvokeMethods.SetMenuItemVisible(this.criticalTaskMenuItem, aResult != null ? aResult.critical_task_pareto != null && aResult.critical_task_pareto.Length > 0 : false);
			InvokeMethods.SetMenuItemVisible(this.pathMenuItem, aResult != null ? aResult.path_pareto != null && aResult.path_pareto.Length > 0 : false);
			InvokeMethods.SetMenuItemVisible(this.taskMenuItem, aResult != null ? aResult.entity_pareto != null && aResult.entity_pareto.Length > 0 : false);
			InvokeMethods.SetMenuItemVisible(this.varianceParetoMenuItem, aResult != null ? aResult.variance_pareto != null && aResult.variance_pareto.Length > 0 : false);
			InvokeMethods.SetMenuItemVisible(this.showCostSeparator, true);
			InvokeMethods.SetMenuItemVisible(this.showCostToolStripMenuItem, true);

			if (aResult != null)
			{
				// The Checked states read here are those from before UncheckAllOptions below, so
				// weighting stays disabled while a critical chart was showing; with no result it
				// is disabled.
				if (aResult.critical_path_pareto != null || aResult.critical_task_pareto != null)
					InvokeMethods.SetMenuItemEnabled(this.weightedMenuItem, !this.criticalTaskMenuItem.Checked && !this.criticalPathMenuItem.Checked);
				else
					InvokeMethods.SetMenuItemEnabled(this.weightedMenuItem, true);
			}
			else
				InvokeMethods.SetMenuItemEnabled(this.weightedMenuItem, false);


			// Tag keeps the same has-data flag, so the restore step below can test the last choice
			// without going back to the result.
			this.criticalPathMenuItem.Tag = (aResult != null ? aResult.critical_path_pareto != null && aResult.critical_path_pareto.Length > 0 : false);
			this.criticalTaskMenuItem.Tag = (aResult != null ? aResult.critical_task_pareto != null && aResult.critical_task_pareto.Length > 0 : false);
			this.pathMenuItem.Tag = (aResult != null ? aResult.path_pareto != null && aResult.path_pareto.Length > 0 : false);
			this.taskMenuItem.Tag = (aResult != null ? aResult.entity_pareto != null && aResult.entity_pareto.Length > 0 : false);
			this.varianceParetoMenuItem.Tag = (aResult != null ? aResult.variance_pareto != null && aResult.variance_pareto.Length > 0 : false);

			// Clearing first means at most one chart ends up checked once a choice is made below.
			UncheckAllOptions();

			if (lastItemSelected == null)
			{
				CheckFirstAvailableItem(aResult);
				return;
			}

			// The last choice is kept when the new result has data for it. For example, moving
			// from a result with path data to one without it drops pathMenuItem and falls back to
			// CheckFirstAvailableItem.
			if ((bool)lastItemSelected.Tag)
			{
				InvokeMethods.SetMenuItemChecked(this.lastItemSelected, true);
				if (lastItemSelected == taskMenuItem)
				{
					paretoMode = ParetoControl.ParetoMode.EntityPareto;
				}
				else if (lastItemSelected == pathMenuItem)
				{
					paretoMode = ParetoControl.ParetoMode.PathPareto;
				}
				else if (lastItemSelected == varianceParetoMenuItem)
				{
					paretoMode = ParetoControl.ParetoMode.VariancePareto;
				}
				else if (lastItemSelected == criticalTaskMenuItem)
				{
					paretoMode = ParetoControl.ParetoMode.CriticalTaskPareto;
				}
				else if (lastItemSelected == criticalPathMenuItem)
				{
					paretoMode = ParetoControl.ParetoMode.CriticalPathPareto;
				}
			}
			else
			{
				this.CheckFirstAvailableItem(aResult);
			}
		}

		/// <summary>
		/// Runs before each chart choice. It clears the chart checks and lastItemSelected,
		/// re-enables weighting and restores the weighted or not-weighted check from
		/// lastTypeOfParetoSelected, which undoes the not-weighted state forced by the critical
		/// modes.
		/// </summary>
		private void ClearContextualMenuChecks()
		{
			InvokeMethods.SetMenuItemChecked(taskMenuItem, false);
			InvokeMethods.SetMenuItemChecked(pathMenuItem, false);
			InvokeMethods.SetMenuItemChecked(criticalPathMenuItem, false);
			InvokeMethods.SetMenuItemChecked(criticalTaskMenuItem, false);
			InvokeMethods.SetMenuItemChecked(varianceParetoMenuItem, false);
			lastItemSelected = null;
			InvokeMethods.SetMenuItemEnabled(this.weightedMenuItem, true);

			if (lastTypeOfParetoSelected == WeightedParetoControl.ParetoType.NotWeighted)
			{
				InvokeMethods.SetMenuItemChecked(notWeightedMenuItem, true);
				InvokeMethods.SetMenuItemChecked(weightedMenuItem, false);
			}
			else if (lastTypeOfParetoSelected == WeightedParetoControl.ParetoType.Weighted)
			{
				InvokeMethods.SetMenuItemChecked(notWeightedMenuItem, false);
				InvokeMethods.SetMenuItemChecked(weightedMenuItem, true);
			}
		}

		/// <summary>
		/// In one-result mode the cost controls are shown only when some item of the current entity
		/// or critical-task array has a cost or duration; the path, critical path and variance
		/// modes always give false. For example, entity mode with two entities, one with
		/// cost_or_durationSpecified set, shows the controls and draws cost while
		/// showCostToolStripMenuItem is checked. In any other working mode they are hidden and cost
		/// is not drawn.
		/// </summary>
		private void ShowOrHideCostMenuItem()
		{
			if (_currentWorkingMode == GenericBaselineResultControl.WorkingMode.OneResult)
			{
				bool hasCost = false;
				if (paretoMode == ParetoControl.ParetoMode.CriticalTaskPareto && _riskResult.critical_task_pareto != null)
					foreach (Entity item in _riskResult.critical_task_pareto)
						hasCost |= item.cost_or_durationSpecified;
				if (paretoMode == ParetoControl.ParetoMode.EntityPareto && _riskResult.entity_pareto != null)
					foreach (Entity item in _riskResult.entity_pareto)
						hasCost |= item.cost_or_durationSpecified;

				InvokeMethods.SetMenuItemVisible(showCostSeparator, hasCost);
				InvokeMethods.SetMenuItemVisible(showCostToolStripMenuItem, hasCost);
				InvokeMethods.SetMenuItemVisible(_deptButton, hasCost);

				this.pareto.DisplayCostOrDuration = hasCost && this.showCostToolStripMenuItem.Checked;
			}
			else
			{
				InvokeMethods.SetMenuItemVisible(showCostSeparator, false);
				InvokeMethods.SetMenuItemVisible(showCostToolStripMenuItem, false);
				InvokeMethods.SetMenuItemVisible(_deptButton, false);
				this.pareto.DisplayCostOrDuration = false;
			}
		}

		bool ShowPrecisionButton()
		{
			return true;
		}

		/// <summary>
		/// Runs after ShowOrHideCostMenuItem in FillParetoControl, so its visibility setting for
		/// _deptButton is the one that remains. In one-result mode the statistics item is shown and
		/// statistics are drawn while it is checked; otherwise both are off.
		/// </summary>
		private void ShowOrHideStatsMenuItem()
		{
			if (_currentWorkingMode == GenericBaselineResultControl.WorkingMode.OneResult)
			{
				bool hasStats = true;

				InvokeMethods.SetMenuItemVisible(showStatisticsToolStripMenuItem, hasStats);
				InvokeMethods.SetMenuItemVisible(_deptButton, hasStats);

				this.pareto.DisplayStats = hasStats && showStatisticsToolStripMenuItem.Checked;
			}
			else
			{
				InvokeMethods.SetMenuItemVisible(showStatisticsToolStripMenuItem, false);
				InvokeMethods.SetMenuItemVisible(_deptButton, false);
				this.pareto.DisplayStats = false;
			}
		}

		/// <summary>
		/// Rebuilds the chart from _riskResult for the current paretoMode. throwEvent is handed to
		/// pareto.SelectItem when the remembered item is selected again. Menu visibility is updated
		/// before loading because DisplayCostOrDuration and DisplayStats are set there.
		/// </summary>
		protected void FillParetoControl(bool throwEvent)
		{
			if (_riskResult != null)
			{
				pareto.ClearPareto(false, false);
				ShowOrHideCostMenuItem();
				ShowOrHideStatsMenuItem();

				switch (paretoMode)
				{
					case ParetoControl.ParetoMode.EntityPareto:
						// Entity, path and variance charts follow the weighted check; the two
						// critical charts below are always not weighted.
						this.pareto.TypeOfPareto = this.weightedMenuItem.Checked ? WeightedParetoControl.ParetoType.Weighted : WeightedParetoControl.ParetoType.NotWeighted;
						this.pareto.LoadPareto(GetParetoList(this._riskResult.entity_pareto));
						this.SelectLastSelectedItem(_riskResult.entity_pareto, throwEvent);
						break;
					case ParetoControl.ParetoMode.PathPareto:
						this.pareto.TypeOfPareto = this.weightedMenuItem.Checked ? WeightedParetoControl.ParetoType.Weighted : WeightedParetoControl.ParetoType.NotWeighted;
						this.pareto.LoadPareto(GetParetoList(this._riskResult.path_pareto));
						this.SelectLastSelectedItem(_riskResult.path_pareto, throwEvent);
						break;
					case ParetoControl.ParetoMode.CriticalTaskPareto:
						this.pareto.TypeOfPareto = WeightedParetoControl.ParetoType.NotWeighted;
						this.pareto.LoadPareto(GetParetoList(this._riskResult.critical_task_pareto));
						this.SelectLastSelectedItem(_riskResult.critical_task_pareto, throwEvent);
						break;
					case ParetoControl.ParetoMode.CriticalPathPareto:
						this.pareto.TypeOfPareto = WeightedParetoControl.ParetoType.NotWeighted;
						this.pareto.LoadPareto(GetParetoList(this._riskResult.critical_path_pareto));
						this.SelectLastSelectedItem(_riskResult.critical_path_pareto, throwEvent);
						break;
					case ParetoControl.ParetoMode.VariancePareto:
						this.pareto.TypeOfPareto = this.weightedMenuItem.Checked ? WeightedParetoControl.ParetoType.Weighted : WeightedParetoControl.ParetoType.NotWeighted;
						this.pareto.LoadPareto(GetParetoList(this._riskResult.variance_pareto));
						this.SelectLastSelectedItem(_riskResult.variance_pareto, throwEvent);
						break;
				}
			}
			else
				pareto.ClearPareto(false, false);

			// Set characters before coma
			double? maxCost = pareto.getMaxCost();
			// The picker maximum counts the divisions by 10 made while the largest cost exceeds
			// 10, plus one. For 12345 the value steps through 1234.5, 123.45, 12.345 and 1.2345,
			// which is four divisions and a maximum of 5. With no cost at all the maximum is 0.
			if (!maxCost.HasValue)
				_toolStripPrecisionPicker.MaxValue = 0;
			else
			{
				int maxDigits = 0;
				while (maxCost > 10)
				{
					maxDigits++;
					maxCost = maxCost / 10;
				}
				_toolStripPrecisionPicker.MaxValue = maxDigits + 1;
			}

			// OnResize recomputes the chart size and the scroll bar from the height of the newly
			// loaded content.
			OnResize(EventArgs.Empty);
			this.pareto.Invalidate();

			// Menu texts follow the weighting actually applied, so the critical modes show the
			// pareto texts even when weighting was chosen.
			SetWeightedMenuItemStrings(this.pareto.TypeOfPareto == WeightedParetoControl.ParetoType.Weighted);
		}

		/// <summary>
		/// Selects again the path whose tag, built as in GetParetoList, equals
		/// lastSelectedPathItem. The counter is its position in the array, which is the order
		/// GetParetoList builds the items in. No match leaves the selection as it is.
		/// </summary>
		private void SelectLastSelectedItem(Selledor.Baseline.Risk.Result.Path[] path, bool throwEvent)
		{
			if (this.lastSelectedPathItem != "" && path != null)
			{
				int count = 0;
				foreach (Selledor.Baseline.Risk.Result.Path p in path)
				{
					if (this.CreateUniqueTagFromPath(p) == this.lastSelectedPathItem)
					{
						this.pareto.SelectItem(count, throwEvent);
						break;
					}
					count++;
				}
			}
		}

		/// <summary>
		/// The entity version compares the raw id, which matches the stored Guid only while
		/// GetGuidFromItem returns the id unchanged, as the base version does.
		/// </summary>
		private void SelectLastSelectedItem(Selledor.Baseline.Risk.Result.Entity[] entity, bool throwEvent)
		{
			if (this.lastSelectedTaskItem != "" && entity != null)
			{
				int count = 0;
				foreach (Selledor.Baseline.Risk.Result.Entity p in entity)
				{
					if (p.id == this.lastSelectedTaskItem)
					{
						this.pareto.SelectItem(count, throwEvent);
						break;
					}
					count++;
				}
			}
		}

		/// <summary>
		/// Builds one chart item per entity in array order, copying percentages, cost and
		/// statistics; a null array gives an empty list. Cost stays null unless
		/// cost_or_durationSpecified is set.
		/// </summary>
		protected virtual List<WeightedParetoControl.WeightedParetoItem> GetParetoList(Selledor.Baseline.Risk.Result.Entity[] anEntityPareto)
		{
			List<WeightedParetoControl.WeightedParetoItem> items = new List<WeightedParetoControl.WeightedParetoItem>();
			if (anEntityPareto != null)
			{
				foreach (Entity item in anEntityPareto)
				{
					WeightedParetoControl.WeightedParetoItem paretoItem = new WeightedParetoControl.WeightedParetoItem();
					paretoItem.Name = GetNameFromItemName(item.name);
					paretoItem.NegativePercentage = item.negative_percentage;
					paretoItem.PositivePercentage = item.positive_percentage;
					paretoItem.Percentage = item.percentage;
					paretoItem.Guid = GetGuidFromItem(item.id, item.name);
					paretoItem.CostOrDuration = item.cost_or_durationSpecified ? item.cost_or_duration : (double?)null;
					paretoItem.StatisticsMean = item.lars_mean;
					paretoItem.StatisticsStdDev = item.lars_stddev;
					paretoItem.LarsStddev_Percentage = item.lars_stddev_percentage;
					paretoItem.LarsStddev_NegativePercentage = item.lars_stddev_negative_percentage;
					paretoItem.LarsStddev_PositivePercentage = item.lars_stddev_positive_percentage;
					
					// The type color is applied first, then a project color when the id, parsed as
					// a Guid, is a key in _projectColors. The Guid constructor throws
					// FormatException for a string not in Guid form, so every entity id has to be
					// one.
					if (item.type == EntityType.Benefit)
						paretoItem.OptionalParetoColor = benefitColor;
					if (item.type == EntityType.External)
						paretoItem.OptionalParetoColor = GetExternalRiskColor(item.id);

					if (item.type ==  EntityType.Task) 
						paretoItem.OptionalParetoColor = taskColor;

					if (_projectColors.ContainsKey(new Guid(item.id)))
						paretoItem.OptionalParetoColor = _projectColors[new Guid(item.id)];
					items.Add(paretoItem);
				}
			}
			return items;
		}

		/// <summary>
		/// Hooks that let subclasses change the identifier and the label; the base versions return
		/// their input unchanged.
		/// </summary>
		protected virtual string GetGuidFromItem(string guid, string name)
		{
			return guid;
		}

		protected virtual string GetNameFromItemName(string name)
		{
			return name;
		}

		/// <summary>
		/// Path items are labelled by the first and last anchor names, for example Start...Finish,
		/// or X...X for a single anchor; at least one anchor is required. They always use pathColor
		/// and take their Guid from CreateUniqueTagFromPath.
		/// </summary>
		private List<WeightedParetoControl.WeightedParetoItem> GetParetoList(Selledor.Baseline.Risk.Result.Path[] aPathPareto)
		{
			List<WeightedParetoControl.WeightedParetoItem> items = new List<WeightedParetoControl.WeightedParetoItem>();
			if (aPathPareto != null)
			{
				foreach (Path item in aPathPareto)
				{
					WeightedParetoControl.WeightedParetoItem paretoItem = new WeightedParetoControl.WeightedParetoItem();
					paretoItem.Name = item.anchor_reference[0].name + "..." + item.anchor_reference[item.anchor_reference.Length - 1].name;
					paretoItem.NegativePercentage = item.negative_percentage;
					paretoItem.PositivePercentage = item.positive_percentage;
					paretoItem.Percentage = item.percentage;
					paretoItem.Guid = this.CreateUniqueTagFromPath(item);
					paretoItem.OptionalParetoColor = this.pathColor;
					items.Add(paretoItem);
				}
			}
			return items;
		}

		/// <summary>
		/// Builds a string key for a path from its anchor references. A change of id starts an
		/// ID=...ANCHOR=... segment, and each consecutive reference with the same id adds -anchor.
		/// For ids A, A, B with anchors 1, 2, 0 the result is ID=AANCHOR=1-2ID=BANCHOR=0.
		/// </summary>
		private string CreateUniqueTagFromPath(Selledor.Baseline.Risk.Result.Path aPath)
		{
			string text = "";
			string id = "";
			foreach(Selledor.Baseline.Risk.Result.AnchorReference ar in aPath.anchor_reference)
			{
				if (id != ar.id)
				{
					text += ("ID=" + ar.id + "ANCHOR=" + ar.anchor.ToString());
					id = ar.id;
				}
				else
					text += ("-" + ar.anchor.ToString());
			}
			return text;
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Each chart handler clears the menu first, then checks itself, sets the mode and
		/// lastItemSelected, and refills with events on so the restored selection is reported.
		/// </summary>
		protected void taskMenuItem_Click(object sender, System.EventArgs e)
		{
			ClearContextualMenuChecks();
			taskMenuItem.Checked = true;
			paretoMode = ParetoControl.ParetoMode.EntityPareto;
			lastItemSelected = taskMenuItem;
			FillParetoControl(true);
		}

		protected void pathMenuItem_Click(object sender, System.EventArgs e)
		{
			ClearContextualMenuChecks();
			pathMenuItem.Checked = true;
			paretoMode = ParetoControl.ParetoMode.PathPareto;
			lastItemSelected = pathMenuItem;
			FillParetoControl(true);
		}

		/// <summary>
		/// The critical charts force the not-weighted check and disable weighting without changing
		/// lastTypeOfParetoSelected, so the user's weighting returns on the next non-critical
		/// choice.
		/// </summary>
		protected void criticalTaskMenuItem_Click(object sender, System.EventArgs e)
		{
			ClearContextualMenuChecks();
			criticalTaskMenuItem.Checked = true;
			paretoMode = ParetoControl.ParetoMode.CriticalTaskPareto;
			weightedMenuItem.Enabled = false;
			weightedMenuItem.Checked = false;
			notWeightedMenuItem.Checked = true;
			lastItemSelected = criticalTaskMenuItem;
			FillParetoControl(true);
		}

		protected void criticalPathMenuItem_Click(object sender, System.EventArgs e)
		{
			ClearContextualMenuChecks();
			criticalPathMenuItem.Checked = true;
			paretoMode = ParetoControl.ParetoMode.CriticalPathPareto;
			weightedMenuItem.Enabled = false;
			weightedMenuItem.Checked = false;
			notWeightedMenuItem.Checked = true;
			lastItemSelected = criticalPathMenuItem;
			FillParetoControl(true);
		}

		protected void varianceParetoMenuItem_Click(object sender, System.EventArgs e)
		{
			ClearContextualMenuChecks();
			varianceParetoMenuItem.Checked = true;
			paretoMode = ParetoControl.ParetoMode.VariancePareto;
			lastItemSelected = varianceParetoMenuItem;
			FillParetoControl(true);
		}

		/// <summary>
		/// Records the choice in lastTypeOfParetoSelected, refills without events, and then sets
		/// the tornado texts on the four chart entries.
		/// </summary>
		protected void weightedMenuItem_Click(object sender, System.EventArgs e)
		{
			weightedMenuItem.Checked = true;
			notWeightedMenuItem.Checked = false;
			lastTypeOfParetoSelected = WeightedParetoControl.ParetoType.Weighted;
			FillParetoControl(false);
			SetWeightedMenuItemStrings(true);
		}

		/// <summary>
		/// Only the task, path and two critical entries have tornado texts; the variance entry
		/// keeps its own text.
		/// </summary>
		private void SetWeightedMenuItemStrings(bool isTornado)
		{
			taskMenuItem.Text = isTornado ? Properties.Resources.taskTornado : Properties.Resources.taskPareto;
			pathMenuItem.Text = isTornado ? Properties.Resources.pathTornado : Properties.Resources.pathPareto;
			criticalTaskMenuItem.Text = isTornado ? Properties.Resources.criticalTaskTornado : Properties.Resources.criticalTaskPareto;
			criticalPathMenuItem.Text = isTornado ? Properties.Resources.criticalPathTornado : Properties.Resources.criticalPathPareto;
		}

		protected void notWeightedMenuItem_Click(object sender, System.EventArgs e)
		{
			weightedMenuItem.Checked = false;
			notWeightedMenuItem.Checked = true;
			lastTypeOfParetoSelected = WeightedParetoControl.ParetoType.NotWeighted;
			FillParetoControl(false);
			SetWeightedMenuItemStrings(false);
		}
		#endregion

		#region Event overrides
		/// <summary>
		/// A left click on this control's own surface, outside the chart, clears the chart
		/// selection and raises the selection event.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);
			if (e.Button == MouseButtons.Left)
				pareto.SelectItem(-1, true);
		}
		/// <summary>
		/// Overriden behaviour for clicking event
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Releasing the right button anywhere on this control opens the context menu at the
			// pointer.
			base.OnMouseUp (e);
			
			if (e.Button == MouseButtons.Right)
				this.contextMenu.Show(this, e.Location);
		}
		#endregion

		#region Events

		#region Delegates
		public delegate void ParetoItemClickEventHandler(WeightedParetoControl.WeightedParetoItem anItem);

		/// <summary>
		/// Right-click handlers also receive the mode, so they know which array the item came from.
		/// </summary>
		public delegate void ParetoItemRightClickEventHandler(Rectangle rect, WeightedParetoControl.WeightedParetoItem anItem, Point location, int index, ParetoControl.ParetoMode paretoMode);
		public delegate void OnElementClickedEvent(int index, string itemName);
		public delegate void ParetoEmptyDelegate();
		#endregion
		#region Event declaration
		public event ParetoItemClickEventHandler ItemPropertiesRequested;
		protected virtual void OnItemPropertiesRequested(WeightedParetoControl.WeightedParetoItem item)
		{
			if (ItemPropertiesRequested != null)
				ItemPropertiesRequested(item);
		}

		public event OnElementClickedEvent OnElementDoubleClick;

		/// <summary>
		/// Double-click subscribers receive only the index and the item name.
		/// </summary>
		protected virtual void OnElementDoubleClickInternal(int index, WeightedParetoControl.WeightedParetoItem anItem)
		{
			if (OnElementDoubleClick != null)
				OnElementDoubleClick(index, anItem.Name);
		}

		public event ParetoItemRightClickEventHandler ItemRightClick;

		protected virtual void OnItemRightClick(Rectangle rect, WeightedParetoControl.WeightedParetoItem item, Point location, int index)
		{
			if (ItemRightClick != null)
				ItemRightClick(rect, item, location, index, paretoMode);
		}

		public event OnElementClickedEvent OnElementClicked;

		/// <summary>
		/// A null item is reported with an empty name, which is how a deselection reaches
		/// OnElementClicked subscribers.
		/// </summary>
		protected virtual void OnParetoElementClicked(int index, WeightedParetoControl.WeightedParetoItem anItem)
		{
			if (this.OnElementClicked != null)
			{
				if (anItem != null)
					this.OnElementClicked(index, anItem.Name);
				else
					this.OnElementClicked(index, "");
			}
		}

		/// <summary>
		/// Stores the selected item's Guid, by mode, as the path or task selection to restore after
		/// refills; the variance mode stores neither. A null item clears the matching one. Both
		/// branches report the click and then take focus.
		/// </summary>
		protected virtual void pareto_ItemSelected(int index, WeightedParetoControl.WeightedParetoItem anItem)
		{
			if (anItem != null)
			{
				if (paretoMode == ParetoMode.CriticalPathPareto || paretoMode == ParetoMode.PathPareto)
					lastSelectedPathItem = anItem.Guid;
				else if (paretoMode == ParetoMode.EntityPareto || paretoMode == ParetoMode.CriticalTaskPareto)
					lastSelectedTaskItem = anItem.Guid;
				OnParetoElementClicked(index, anItem);
				Focus();
			}
			else
			{
				if (paretoMode == ParetoMode.CriticalPathPareto || paretoMode == ParetoMode.PathPareto)
					lastSelectedPathItem = "";
				else if (paretoMode == ParetoMode.EntityPareto || paretoMode == ParetoMode.CriticalTaskPareto)
					lastSelectedTaskItem = "";
				OnParetoElementClicked(index, null);
				Focus();
			}
		}

		public event ParetoEmptyDelegate OnPrintPareto;
		public event ParetoEmptyDelegate OnHelp;
        #endregion
        #endregion

        #region Handling emphasing or dephasing items from outside
        /// <summary>
        /// Emphasize one item
        /// </summary>
        public void HighlightItem(int index)
        {
            highlightedItems.Add(index);
            pareto.DistinguishParetos(highlightedItems);
        }

		/// <summary>
		/// Set color for External Risks bars
		/// </summary>
		public void SetExternalRiskColor(string id, int r, int g, int b)
		{
			// Replaces any color already stored for the id.
			Triplet<int, int, int> Rgb = new Triplet<int, int, int>(r, g, b);
			if (externalRiskColors.ContainsKey(id))
				externalRiskColors.Remove(id);
			externalRiskColors.Add(id, Rgb);
		}

		/// <summary>
		/// Clear color for external risk bar
		/// </summary>
		public void ClearExternalRiskColor(string id)
		{
			if (externalRiskColors.ContainsKey(id))
				externalRiskColors.Remove(id);
		}

		/// <summary>
		/// Falls back to DefaultExternalRiskColor for ids with no stored triplet; a stored triplet
		/// becomes an opaque color.
		/// </summary>
		protected Color GetExternalRiskColor(string id)
		{
			if (externalRiskColors.ContainsKey(id))
			{
				Triplet<int, int, int> Rgb = externalRiskColors[id];
				return Color.FromArgb(Rgb.A, Rgb.B, Rgb.C);
			}
			return DefaultExternalRiskColor;
		}

		/// <summary>
		/// Color for external risks
		/// </summary>
		public Color DefaultExternalRiskColor
		{
			get { return defaultExternalRiskColor; }
			set { this.defaultExternalRiskColor = value; }
		}

		public Color TaskColor
		{
			get { return taskColor; }
			set { taskColor = value; }
		}

		/// <summary>
		/// Color for benefits
		/// </summary>
		public Color BenefitColor
		{
			get { return benefitColor; }
			set { benefitColor = value; }
		}

		/// <summary>
		/// Color for path paretos
		/// </summary>
		public Color PathColor
		{
			get { return pathColor; }
			set { this.pathColor = value; }
		}

		/// <summary>
		/// The header and bar properties below pass straight through to the chart.
		/// </summary>
		public Color HeaderBackColor
		{
			get { return pareto.HeaderBackColor; }
			set { pareto.HeaderBackColor = value; }
		}

		public bool DrawHeader
		{
			get { return pareto.DrawHeader; }
			set { pareto.DrawHeader = value; }
		}

		public string BarHeader
		{
			get { return pareto.BarHeader; }
			set { pareto.BarHeader = value; }
		}

		public string PriorityHeader
		{
			get { return pareto.PriorityHeader; }
			set { pareto.PriorityHeader = value; }
		}

		public string FactorHeader
		{
			get { return pareto.FactorHeader; }
			set { pareto.FactorHeader = value; }
		}

		public Color BarBackColor1
		{
			get { return pareto.BarBackColor1; }
			set { pareto.BarBackColor1 = value; }
		}

		public Color BarBackColor2
		{
			get { return pareto.BarBackColor2; }
			set { pareto.BarBackColor2 = value; }
		}
        #endregion

		#region Export to image


		public virtual string GetControlName()
		{
			return "Pareto";
		}

		public string GetNameOfProject()
		{
			return this.ProjectName;
		}

		/// <summary>
		/// Draws this control's surface, then draws the chart 20 pixels lower, where the chart sits
		/// when not scrolled. The selection rectangle is cleared for the chart drawing and restored
		/// afterwards without events, so the output shows no highlight.
		/// </summary>
		public void PrintControl(Graphics g)
		{
			this.SuspendLayout();
			DrawControl(g);

			g.TranslateTransform(0, 20);
			int selectedRect = pareto.GetSelectedRectangle();
			pareto.SelectRectangle(-1, false);
			
			pareto.DrawControl(g);
			pareto.SelectRectangle(selectedRect, false);
			this.ResumeLayout(true);
		}
		#endregion


		#region IPrintable Members

		public IntPtr GetHandle()
		{
            return this.Handle;
		}

		/// <summary>
		/// Returns what the print component produces for this control, which the constructor set as
		/// its Control.
		/// </summary>
		public byte[] PrintPareto()
		{
			return printComponent.Print();
		}

		#endregion

		#region IParetoControlAble Members

		public ParetoControl.ParetoMode GetParetoMode()
		{
			return this.paretoMode;
		}

		/// <summary>
		/// De-selects any selected item when the parameter index is -1
		/// </summary>
		public void SelectItem(int index)
		{
			// Any exception from the chart is swallowed and the selection is cleared instead.
			try
			{
				pareto.SelectItem(index, false);
			}
			catch {
				pareto.SelectItem(-1, false);
			}

		}

		public void SelectTaskItem(Guid guid)
		{
			this.SelectTaskItem(guid.ToString());
		}

		/// <summary>
		/// Does nothing when there is no result. The string must be in Guid form, because it is
		/// parsed outside the try in SelectItem. It is stored as lastSelectedTaskItem, so later
		/// refills select it again.
		/// </summary>
		public virtual void SelectTaskItem(string guid)
		{
			if (this._riskResult != null)
			{
				int item = this.pareto.GetItemPosition(new Guid(guid));

				this.lastSelectedTaskItem = guid;

				this.SelectItem(item);
			}
		}

		protected override GenericBaselineGraphicControl GetControl()
		{
			return this.pareto;
		}

		protected override void FillControl()
		{
			this.FillParetoControl(false);
		}

		string IParetoControl.GetProjectName()
		{
			return base.GetProjectName();
		}

		void IParetoControl.SetProjectName(string value)
		{
			base.SetProjectName(value);
		}
        #endregion

        #region IGenericBaselineResultControl Members

        public override bool HasSomethingToShow()
        {
            // True when any of the five arrays is non-null, even if that array is empty.
            return _riskResult.critical_path_pareto != null ||
             _riskResult.critical_task_pareto != null ||
             _riskResult.entity_pareto != null ||
             _riskResult.path_pareto != null ||
             _riskResult.variance_pareto != null;
        }

        #endregion

        #region Look and feel support
        public void SetLookAndFeelFromSchema(paretoDiagram diagram)
        {
            this._lookAndFeelManager.SetSchema(diagram);
            this.Invalidate(true);
        }

        /// <summary>
        /// Replaces the look and feel with XML deserialized into a paretoDiagram, then repaints
        /// this control and its children.
        /// </summary>
        public void SetLookAndFeelFromXml(string xml)
        {
            paretoDiagram diagram = Serialization.DeserializeFromString<paretoDiagram>(xml);
            this._lookAndFeelManager.SetSchema(diagram);
            this.Invalidate(true);
        }

        /// <summary>
        /// Leaves the current look unchanged; it returns the XML after a deserialize and serialize
        /// round trip through paretoDiagram, so the text comes back in the serializer's form.
        /// </summary>
        public string GetLookAndFeelXmlFromValues(string xml)
        {
            paretoDiagram diagram = Serialization.DeserializeFromString<paretoDiagram>(xml);
            return Serialization.SerializeToString(diagram);
        }

        public void RestorOriginalLookAndFeel()
        {
            this._lookAndFeelManager.RestoreSchema();
            this.Invalidate(true);
        }

        #endregion

        #region Autoscroll helpers
        /// <summary>
        /// Chooses between scrolling and filling. When the client height is below the chart content
        /// height plus its top offset, the scroll bar is shown with that sum as the maximum and the
        /// client height as the viewable count, and the chart keeps its full content height beside
        /// the bar. For example, a client height of 152 with content 300 and top 20 gives 320,
        /// which exceeds 152, so the bar is shown. Otherwise the bar is hidden and the chart fills
        /// the width and the height below the 20-pixel top.
        /// </summary>
        private void UpdateParetoSize()
        {
            Rectangle rect = this.ClientRectangle;

            if (rect.Height < this.pareto.ParetoSize.Height + this.pareto.Top)
            {
                InvokeMethods.SetControlVisible(this.VerticalScrollBar, true);
                InvokeMethods.SetVerticalScrollBarViewableCount(this.VerticalScrollBar, this.ClientRectangle.Height);
                InvokeMethods.SetVerticalScrollBarMaximumCount(this.VerticalScrollBar, this.pareto.ParetoSize.Height + this.pareto.Top);
                InvokeMethods.SetVerticalScrollBarValLargeChange(this.VerticalScrollBar, 10);
                InvokeMethods.SetVerticalScrollBarValSmallChange(this.VerticalScrollBar, 2);
                InvokeMethods.SetControlSize(this.pareto, new Size(this.ClientRectangle.Width - this.VerticalScrollBar.Width, this.pareto.ParetoSize.Height));
            }
            else
            {
                InvokeMethods.SetControlVisible(this.VerticalScrollBar, false);
                InvokeMethods.SetControlSize(this.pareto, new Size(this.ClientRectangle.Width, this.Height - 20));
            }
        }

        /// <summary>
        /// Scroll position and chart top are reset to 0 and 20 before sizing, because
        /// UpdateParetoSize reads pareto.Top. The null test covers resizes raised while pareto has
        /// not been created yet.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.pareto != null)
            {
                InvokeMethods.SetVerticalScrollBarValue(this.VerticalScrollBar, 0);
                InvokeMethods.SetControlLocation(this.pareto, new Point(this.pareto.Left, 20));
                this.UpdateParetoSize();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Scrolling moves the chart up by the scroll value: a NewValue of 50 puts its top at -30.
        /// </summary>
        private void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.pareto.Top = 20 - e.NewValue;
            this.Invalidate();
            this.pareto.Invalidate();
        }
        #endregion

        #region toolstrip options methods
        /// <summary>
        /// Goes through the menu handlers, so the menu, weighting and selection state change just
        /// as they do for a user click; modes outside the switch are ignored.
        /// </summary>
        public void SetParetoMode(ParetoControl.ParetoMode mode)
        {

            switch (mode)
            {
                case ParetoMode.CriticalPathPareto:
                    this.criticalPathMenuItem_Click(this, EventArgs.Empty);
                    break;
                case ParetoMode.CriticalTaskPareto:
                    this.criticalTaskMenuItem_Click(this, EventArgs.Empty);
                    break;
                case ParetoMode.EntityPareto:
                    this.taskMenuItem_Click(this, EventArgs.Empty);
                    break;
                case ParetoMode.PathPareto:
                    this.pathMenuItem_Click(this, EventArgs.Empty);
                    break;
                case ParetoMode.VariancePareto:
                    this.varianceParetoMenuItem_Click(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Sets the four chart entries to their pareto texts, then SetWeightedMenuItemStrings
        /// switches them to the tornado texts when the chart is weighted. That call has to stay
        /// after the plain assignments.
        /// </summary>
        public virtual void SetLanguage(int lang)
        {
            LanguageManager.SetLanguage(lang);
            this.printComponent.SetLanguage((LanguageManager.Languages)lang);

            this.pareto.BarHeader = Properties.Resources.riskHeader;
            this.pareto.FactorHeader = Properties.Resources.factorHeader;
            this.taskMenuItem.Text = Properties.Resources.taskPareto;
            this.pathMenuItem.Text = Properties.Resources.pathPareto;
            this.criticalTaskMenuItem.Text = Properties.Resources.criticalTaskPareto;
            this.criticalPathMenuItem.Text = Properties.Resources.criticalPathPareto;
            this.varianceParetoMenuItem.Text = Properties.Resources.variancePareto;
            this.showCostToolStripMenuItem.Text = Properties.Resources.showCost;
            this.notWeightedMenuItem.Text = Properties.Resources.pareto;
            this.weightedMenuItem.Text = Properties.Resources.tornado;
            this._deptButton.Text = Properties.Resources.precision;
            this._lowPrecisionMenuItem.Text = Properties.Resources.lowPrecision;
            this._mediumPrecisionMenuItem.Text = Properties.Resources.mediumPrecision;
            this._highPrecisionMenuItem.Text = Properties.Resources.highPrecision;
            this._maxPrecisionMenuItem.Text = Properties.Resources.maximumPrecision;
            this.showStatisticsToolStripMenuItem.Text = Properties.Resources.showStatistics;
            this.barToolStripMenuItem.Text = Properties.Resources.barRepresentation;
            this.varianceToolStripMenuItem.Text = Properties.Resources.barRepresentationVariance;
            this.standardDeviationToolStripMenuItem.Text = Properties.Resources.barRepresentationStddev;
            this.SetWeightedMenuItemStrings(pareto.TypeOfPareto == WeightedParetoControl.ParetoType.Weighted);
            this.Invalidate(true);
        }

        /// <summary>
        /// Same as clicking the weighted or the not-weighted entry, including the refill and the
        /// text update.
        /// </summary>
        public void SetWeighted(bool value)
        {
            if (value)
                this.weightedMenuItem_Click(this, new EventArgs());
            else
                this.notWeightedMenuItem_Click(this, new EventArgs());
        }
        #endregion

        #region Getting rect from Guid
        /// <summary>
        /// The chart returns a rectangle in its own coordinates. Adding pareto.Top, which reflects
        /// scrolling, moves it into this control's coordinates before PointToScreen. Only the
        /// location changes; the size is kept.
        /// </summary>
        public Rectangle GetRectangleFromGuid(Guid guid)
        {
            Rectangle rect = pareto.GetRectangleFromGuid(guid);
            rect.Location = new Point(rect.Left, rect.Top + pareto.Top);
            Point onScreen = PointToScreen(rect.Location);
            rect.Location = onScreen;
            return rect;
        }
        #endregion


        /// <summary>
        /// The cost and statistics entries both set whether the precision button is enabled, so
        /// whichever was clicked last decides.
        /// </summary>
        private void showCostMenuItem_click(object sender, EventArgs e)
        {
            this.pareto.DisplayCostOrDuration = showCostToolStripMenuItem.Checked;
            this._deptButton.Enabled = showCostToolStripMenuItem.Checked;
        }

        private void showStatisticsMenuItem_click(object sender, EventArgs e)
        {
            this.pareto.DisplayStats = showStatisticsToolStripMenuItem.Checked;
            this._deptButton.Enabled = showStatisticsToolStripMenuItem.Checked;
        }

        private void MenuItemParetoBarGroup_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (sender as ToolStripMenuItem);
            if (!mi.Checked)
            {
                foreach (ToolStripMenuItem mif in mi.Owner.Items)
                    if (!mi.Equals(mif) && (mif != null))
                        mif.Checked = false;

                mi.Checked = true;
            }
            else
            {
                if (mi == this.standardDeviationToolStripMenuItem)
                    this.pareto.BarRepresentation = ParetoBarRepresentation.Stddev;
                else
                    this.pareto.BarRepresentation = ParetoBarRepresentation.Variance;
            }
        }

		/// <summary>
		/// After the group handler runs, the bar representation is set whatever that handler did.
		/// </summary>
		private void varianceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.MenuItemParetoBarGroup_Click(sender, e);

			this.pareto.BarRepresentation = ParetoBarRepresentation.Variance;
		}

		private void standardDeviationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.MenuItemParetoBarGroup_Click(sender, e);
			this.pareto.BarRepresentation = ParetoBarRepresentation.Stddev;
		}



        private void _lowPrecisionMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void _mediumPrecisionMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void _highPrecisionMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void _maxPrecisionMenuItem_Click(object sender, EventArgs e)
        {

        }

		/// <summary>
		/// Forwards the picker value to the chart; the maximum the picker allows is set in
		/// FillParetoControl.
		/// </summary>
		private void _toolStripPrecisionPicker_ValueChanged(object sender, EventArgs e)
		{
            this.pareto.CostOrDurationPrecisionCustom = _toolStripPrecisionPicker.Value;
		}

		private void barToolStripMenuItem_Click(object sender, EventArgs e)
		{

		}
	}
}
