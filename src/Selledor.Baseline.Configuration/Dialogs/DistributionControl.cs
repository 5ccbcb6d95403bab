/*
 * Edits a statistics distribution, an input-percentiles choice and four coefficients C1 to C4 as
 * one composite setting. The factory nested at the end finds the matching child attributes of a
 * section and builds their controls. It hands them to the DistributionControl constructor, which
 * copies their items, tags, widths and values into its own widgets. Defaults are stored per
 * distribution item and percentile item, and changing either combo box reloads them, while a table
 * of forbidden pairs makes the control move the percentile choice back. The bInitializing flag
 * silences change handling during construction and while the data exchanger loads values, and
 * combo and coefficient edits surface as the Changed event, which DistributionConfigDialogControl
 * forwards to the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Selledor.Utils;
using Selledor.Baseline.Configuration.Properties;

namespace Selledor.Baseline.Configuration.Dialogs {
	public class DistributionControl :
		UserControl,
		IConfigCompositeControl {
		#region CoefficientInfo
		/// <summary>
		/// Holds one coefficient's default, the value written into its NumericUpDown, with Max and
		/// Min bounds; the one-argument constructor sets both bounds to double.MaxValue.
		/// </summary>
		private class CoefficientInfo {
			#region Constructors
			public CoefficientInfo(double def) {
				this.Default = def;
				this.Max = double.MaxValue;
				this.Min = double.MaxValue;
			}

			public CoefficientInfo(double max, double min, double def) {
				this.Max = max;
				this.Min = min;
				this.Default = def;
			}
			#endregion

			#region Public
			public double Max, Min, Default;
			#endregion
		}
		#endregion

		#region DefaultSettingsForDistribution
		/// <summary>
		/// Default tables for one distribution, keyed by percentile combo item; each list is
		/// indexed by coefficient position, so index 0 is C1 and index 3 is C4.
		/// </summary>
		private class DefaultSettingsForDistribution {
			#region Constructors
			public DefaultSettingsForDistribution() {
				this.coefficientsInfo = new Dictionary<object, IList<CoefficientInfo>>();
			}
			#endregion

			#region Public
			#region Methods
			/// <summary>
			/// Throws KeyNotFoundException if nothing was stored for this percentile item.
			/// </summary>
			public CoefficientInfo CoefficientInfoFor(object inputPercentiles, int iCoefficient) {
				return this.coefficientsInfo[inputPercentiles][iCoefficient];
			}

			public void SetCoefficientInfoFor(object inputPercentiles, IList<CoefficientInfo> coefficients) {
				// Replaces any list stored earlier for the same item.
				this.coefficientsInfo[inputPercentiles] = coefficients;
			}
			#endregion
			#endregion

			#region Private
			private Dictionary<object, IList<CoefficientInfo>> coefficientsInfo;
			#endregion
		}
		#endregion

		#region Private
		/// <summary>
		/// Setting names that ControlByName matches, ignoring case, to return the combo boxes.
		/// </summary>
		private string distributionName;
		private string inputPercentilesName;
		/// <summary>
		/// Kept in the same order as coefficientControls, so a name's IndexOf is its control's
		/// position.
		/// </summary>
		private List<string> coefNames;
	
		/// <summary>
		/// Keyed by the combo items themselves, which is why lookups pass the combo boxes'
		/// SelectedItem.
		/// </summary>
		private Dictionary<object, DefaultSettingsForDistribution> coefficientsInfo = new Dictionary<object, DefaultSettingsForDistribution>();
		//--- Valid combinations with respect to a given statistics distribution. ----------
		// Only combinations that are not true (valid combination) must be set.
		private DefaultValueDictionary<Pair<object, object>, bool> validDistributionInputPercentileCombinations = new DefaultValueDictionary<Pair<object, object>, bool>(true);

		//---- coefficientControls is used to iterate over the coefficient controls, which group in the dialog's layout is different from the individual controls.
		private List<NumericUpDown> coefficientControls;

		//---- coefficientLabels is used to step through the coefficient labels, which group in the dialog's layout is different from the individual controls.
		private List<Label> coefficientLabels;

		/// <summary>
		/// While true, the combo, value and reset handlers and
		/// ConfigureNumericUpDownForCoefficientInfo return at once, so values written in code
		/// neither raise Changed nor get replaced by defaults.
		/// </summary>
		private bool bInitializing;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds the control from controls created for the individual settings. coefTitles needs
		/// at least four entries because each label takes the title at its own position, and both
		/// template combo boxes must carry an IList&lt;string&gt; Tag whose positions match their
		/// Items.
		/// </summary>
		public DistributionControl(
			ComboBox distributionTemplate,
			string distributionName,
			string distributionTitle,
			ComboBox inputPercentilesTemplate,
			string inputPercentilesName,
			string inputPercentilesTitle,
			IList<NumericUpDown> coefCtrlTemplates,
			IList<string> coefNames,
			IList<string> coefTitles,
			string strExtendedHelp
		) {
			// Set before InitializeComponent wires the handlers, so the item copies, selections
			// and values set below all pass through them silently.
			this.bInitializing = true;

			InitializeComponent();

			//---- Note: The nth coefficient label and the nth coefficient control must be related by letter and number.
			// I.e., coefficientLabels = { labelC1, labelC2, labelC3, labelC4 }, and coefficientControls = { control1, control2, control3, control4 }.
			this.coefficientLabels = new List<Label>();
			this.coefficientLabels.Add(this.labelC1);
			this.coefficientLabels.Add(this.labelC2);
			this.coefficientLabels.Add(this.labelC3);
			this.coefficientLabels.Add(this.labelC4);
			this.coefficientControls =  new List<NumericUpDown>();
			this.coefficientControls.Add(this.numericUpDownC1);
			this.coefficientControls.Add(this.numericUpDownC2);
			this.coefficientControls.Add(this.numericUpDownC3);
			this.coefficientControls.Add(this.numericUpDownC4);

			this.coefNames = new List<string>(coefNames);

			this.distributionName = distributionName;
			this.inputPercentilesName = inputPercentilesName;
			this.labelInputPercentiles.Text = inputPercentilesTitle + ":";
			this.coefficientLabels.ForEach(l => l.Text = coefTitles[coefficientLabels.IndexOf(l)] + ":");

			//---- Left field positions have to be dependent on width of the largest text label.
			this.comboBoxInputPercentiles.Left = Math.Max(Math.Max(this.labelC2.Right, this.labelC4.Right), this.labelInputPercentiles.Right) + 6;
			// C2 and C4 share a first column 6 pixels right of the widest of the C2, C4 and
			// percentile labels; the C1 and C3 labels and controls form a second column to the
			// right of that.
			this.numericUpDownC2.Left = Math.Max(Math.Max(this.labelC2.Right, this.labelC4.Right), this.labelInputPercentiles.Right)  + 6;
			this.numericUpDownC4.Left = this.numericUpDownC2.Left;
			this.labelC1.Left = Math.Max(this.numericUpDownC2.Right, this.numericUpDownC4.Right) + 6;
			this.labelC3.Left = this.labelC1.Left;
			this.numericUpDownC1.Left = Math.Max(this.labelC1.Right, this.labelC3.Right) + 6;
			this.numericUpDownC3.Left = this.numericUpDownC1.Left;

			this.buttonResetValues.Left = this.comboBoxDistributions.Left;
			this.checkAllowC1andC3.Left = this.buttonResetValues.Left;

			// SetCoefficientInfoFor reads this Tag as tag strings matched by position to Items, so
			// items are appended in template order.
			this.comboBoxInputPercentiles.Tag = inputPercentilesTemplate.Tag;
			this.comboBoxInputPercentiles.Width = inputPercentilesTemplate.Width;
			foreach (object oItem in inputPercentilesTemplate.Items) {
				this.comboBoxInputPercentiles.Items.Insert(this.comboBoxInputPercentiles.Items.Count, oItem);
			}
			this.comboBoxInputPercentiles.SelectedIndex = inputPercentilesTemplate.SelectedIndex;

			this.comboBoxDistributions.Tag = distributionTemplate.Tag;
			this.comboBoxDistributions.Width = distributionTemplate.Width;
			foreach (object oItem in distributionTemplate.Items) {
				this.comboBoxDistributions.Items.Insert(this.comboBoxDistributions.Items.Count, oItem);
			}
			this.comboBoxDistributions.SelectedIndex = distributionTemplate.SelectedIndex;

			// Expects at most four templates; controls past the template count keep their designer
			// values.
			for (int i = 0; i < coefCtrlTemplates.Count; i++) {
				// Four decimal places and a 0.0001 step give the same precision as the default
				// tables below.
				coefficientControls[i].Maximum = decimal.MaxValue;
				coefficientControls[i].Minimum = decimal.MinValue;
				coefficientControls[i].DecimalPlaces = 4;
				coefficientControls[i].Value = coefCtrlTemplates[i].Value;
				coefficientControls[i].Increment = 0.0001m;
			}

			//--- Defaults.
			SetCoefficientInfoFor("Normal", new double[] {1, 1, 1, 4.6527}, new double[] {1, 1, 1, 2.5631}, new double[] {1, 1, 1, 1.6832});
			// Each call lists C1 to C4 for the 1_99, 10_90 and 20_80 percentile tags; Gamma2 with
			// 10_90, for example, stores C1 = 1, C2 = 0.4215, C3 = 1, C4 = 2.3744.
			SetCoefficientInfoFor("Gamma2", new double[] {1, 2.7869, 1, 4.589}, new double[] {1, 0.4215, 1, 2.3744}, new double[] {1, -0.1813, 1, 1.5344});
			SetCoefficientInfoFor("Gamma10", new double[] {1, 2.9133, 1, 4.6337}, new double[] {1, 0.4273, 1, 2.525}, new double[] {1, -0.192, 1, 1.6537});
			SetCoefficientInfoFor("LogNormal", new double[] {1, 5.4969, 1, 4.6931}, new double[] {1, 0.4547, 1, 1.5383}, new double[] {1, -0.4265, 1, 0.8741});

			// The defaults are only stored above, not applied, so this reads C1 and C3 as copied
			// from the templates.
			this.UpdateAllowC1andC3();

			this.labelHelp.Text = strExtendedHelp;
			// Starts hidden; linkLabelHelp_LinkClicked toggles it and the link text.
			this.labelHelp.Visible = false;
			this.linkLabelHelp.Text = Resources.distributionControl_clickHereToShowExtendedHelpAboutThisSetting;
			this.AutoSize = true;

			// Cleared last, so only changes made after construction raise Changed.
			this.bInitializing = false;
		}
		#endregion

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// Recomputes the checkbox so that values set into C1 and C3 after construction decide
			// whether they are shown.
			UpdateAllowC1andC3();
		}

		#region Private
		/// <summary>
		/// Four, the designer coefficient controls.
		/// </summary>
		private int CoefficientCount { get { return this.coefficientControls.Count; } }

		//--- Defaults from above. -----------------------------------------------------------
		private void SetCoefficientInfoFor(string strDistribution, double[] coeff_1_99, double[] coeff_10_90, double[] coeff_20_80) {
			// Resolves the distribution tag and the three percentile tags to combo items by
			// case-insensitive comparison, relying on Tag positions matching Items positions. An
			// unmatched tag leaves its item null, and the object overload then skips that table.
			object oDistribution = null;
			object objInputPercentiles_1_99 = null;
			object objInputPercentiles_10_90 = null;
			object objInputPercentiles_20_80 = null;

			int i = 0;
			foreach (string strTag in ((IList<string>)this.comboBoxDistributions.Tag)) {
				if (strTag.ToUpper() == strDistribution.ToUpper()) {
					oDistribution = this.comboBoxDistributions.Items[i];
					break;
				}
				++i;
			}
			i = 0;
			foreach (string strTag in ((IList<string>)this.comboBoxInputPercentiles.Tag)) {
				// No break here: the scan must find all three tags, and a repeated tag keeps its
				// last item.
				if (strTag.ToUpper() == "1_99") {
					objInputPercentiles_1_99 = this.comboBoxInputPercentiles.Items[i];
				}
				if (strTag.ToUpper() == "10_90") {
					objInputPercentiles_10_90 = this.comboBoxInputPercentiles.Items[i];
				}
				if (strTag.ToUpper() == "20_80") {
					objInputPercentiles_20_80 = this.comboBoxInputPercentiles.Items[i];
				}
				++i;
			}

			List<CoefficientInfo> coefInfo= new List<CoefficientInfo>();
			// Each value becomes a default-only CoefficientInfo; list position is the coefficient
			// position.
			foreach (double d in coeff_1_99) {
				double x = (double)d;
				coefInfo.Add(new CoefficientInfo(x));
			}
			SetCoefficientInfoFor(oDistribution, objInputPercentiles_1_99, coefInfo);

			coefInfo = new List<CoefficientInfo>();
			foreach (double d in coeff_10_90) {
				double x = (double)d;
				coefInfo.Add(new CoefficientInfo(x));
			}
			SetCoefficientInfoFor(oDistribution, objInputPercentiles_10_90, coefInfo);

			coefInfo = new List<CoefficientInfo>();
			foreach (double d in coeff_20_80) {
				double x = (double)d;
				coefInfo.Add(new CoefficientInfo(x));
			}
			SetCoefficientInfoFor(oDistribution, objInputPercentiles_20_80, coefInfo);

			//--- Initialize Normal to be only valid for {1,99} and {10,90}.
			if (strDistribution.ToUpper() == "Normal".ToUpper()) {
				// Normal with 20_80 becomes forbidden even though its 20_80 defaults are stored
				// above; UpdateValuesForCoefficients checks this table before loading.
				this.validDistributionInputPercentileCombinations.Add(new Pair<object, object>(oDistribution, objInputPercentiles_20_80), false);
			}
		}

		/// <summary>
		/// Returns without storing when either item is null, which happens when a tag had no combo
		/// item; the per-distribution table is created on first use.
		/// </summary>
		private void SetCoefficientInfoFor(object distribution, object inputPercentiles, IList<CoefficientInfo> coefficients) {
			if (inputPercentiles == null) {
				return;
			}
			if (distribution == null) {
				return;
			}

			DefaultSettingsForDistribution forDistribution;
			if (!this.coefficientsInfo.ContainsKey(distribution)) {
				forDistribution = new DefaultSettingsForDistribution();
				this.coefficientsInfo[distribution] = forDistribution;
			}
			else {
				forDistribution = this.coefficientsInfo[distribution];
			}
			forDistribution.SetCoefficientInfoFor(inputPercentiles, coefficients);
		}

		private CoefficientInfo CoefficientInfoFor(object distribution, object inputPercentiles, int iCoefficient) {
			// Throws KeyNotFoundException if the distribution has no stored defaults.
			return this.coefficientsInfo[distribution].CoefficientInfoFor(inputPercentiles, iCoefficient);
		}

		private void ConfigureNumericUpDownForCoefficientInfo(int iCoefficient, CoefficientInfo info) {
			// Skipped while initializing so loaded configuration values are not overwritten by
			// defaults.
			if (bInitializing) {
				return;
			}

			this.coefficientControls[iCoefficient].Value = (decimal) (double) info.Default;
		}
		#endregion

		#region Public
		/// <summary>
		/// Takes a 1-based number: CoefficientValue(4) reads numericUpDownC4, index 3.
		/// </summary>
		public decimal CoefficientValue(int iCoefficientNumber) {
			return coefficientControls[iCoefficientNumber - 1].Value;
		}

		public void UpdateAllowC1andC3() {
			// C1 and C3 count as in use when either differs from 1. The handler is called directly
			// because setting Checked in code does not raise Click; when the box ends up cleared
			// it hides both and forces them to 1.
			this.checkAllowC1andC3.Checked = this.coefficientControls[0].Value != 1m || this.coefficientControls[2].Value != 1m;
			this.checkAllowC1andC3_Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// Checks the percentile name, then the distribution name, then C1 to C4, all ignoring
		/// case; a name that matches none of them throws a plain Exception.
		/// </summary>
		public Control ControlByName(string strName) {
			if (strName.ToUpper() == this.inputPercentilesName.ToUpper()) {
				return this.comboBoxInputPercentiles;
			}
			if (strName.ToUpper() == distributionName.ToUpper()) {
				return this.comboBoxDistributions;
			}
			foreach (string strChmlCoefNameUO in this.coefNames) {
				if (strName.ToUpper() == strChmlCoefNameUO.ToUpper()) {
					return coefficientControls[coefNames.IndexOf(strChmlCoefNameUO)];
				}
			}
			throw new Exception();
		}

		//--- Toggling the help text does not mark the setting as changed. ---
		private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			this.labelHelp.Visible = !this.labelHelp.Visible;
			linkLabelHelp.Text = labelHelp.Visible
				? Resources.distributionControl_clickHereToHideExtendedHelpAboutThisSetting
				: Resources.distributionControl_clickHereToShowExtendedHelpAboutThisSetting;
		}

		private void comboBoxDistributions_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.bInitializing) {
				return;
			}

			// Changed is raised before the defaults load; each coefficient that then changes value
			// raises Changed again through numericUpDown_ValueChanged.
			this.OnChanged(EventArgs.Empty);
			UpdateValuesForCoefficients();
		}

		private void comboBoxInputPercentiles_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.bInitializing) {
				return;
			}

			this.OnChanged(EventArgs.Empty);
			UpdateValuesForCoefficients();
		}

		public void UpdateValuesForCoefficients() {
			// Full update: checks the pair, then overwrites all four coefficients with the
			// defaults for the resulting selection.
			UpdateValuesForCoefficients(false);
		}

		//--- User's combo box selection may intend to change value of CHML setting. ----------
		public void UpdateValuesForCoefficients(bool onlyCheckInvalidCombination) {
			// The table answers true for any pair never stored, so only pairs explicitly added,
			// such as Normal with 20_80, reach this branch.
			if (!this.validDistributionInputPercentileCombinations[new Pair<object, object>(this.comboBoxDistributions.SelectedItem, this.comboBoxInputPercentiles.SelectedItem)]) {
				//--- Suppress change handling while the selection is moved back.
				bool bInitial = bInitializing;
				// Keeps the reverting SelectedIndex change below from re-entering this method
				// through the percentile handler; the old value is restored, not cleared, so a
				// caller that had it set keeps it.
				bInitializing = true;

				MessageBox.Show(Resources.validation_InvalidRiskCombination, Resources.nameBaselineConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);

				//--- This should move the inputPercentiles combo box back to its initial position.
				for (int i = 0; i < this.comboBoxInputPercentiles.Items.Count; i++) {
					// Picks the first index other than the current one: a selection at index 2
					// moves to 0, one at index 0 moves to 1. The new pair is not checked again.
					if (this.comboBoxInputPercentiles.SelectedIndex != i) {
						this.comboBoxInputPercentiles.SelectedIndex = i;
						break;
					}
				}
				bInitializing = bInitial;
			}

			// With onlyCheckInvalidCombination true, as after loading configuration, the current
			// coefficients stay; otherwise each is set from the defaults of the possibly corrected
			// pair.
			if (!onlyCheckInvalidCombination) {
				for (int i = 0; i < this.CoefficientCount; i++) {
					this.ConfigureNumericUpDownForCoefficientInfo(i, this.CoefficientInfoFor(this.comboBoxDistributions.SelectedItem, this.comboBoxInputPercentiles.SelectedItem, i));
				}
			}
		}

		private void numericUpDown_ValueChanged(object sender, EventArgs e) {
			if (this.bInitializing) {
				return;
			}

			// Wired to all four coefficient controls.
			OnChanged(EventArgs.Empty);
		}

		private void buttonResetValues_Click(object sender, EventArgs e) {
			if (this.bInitializing) {
				return;
			}

			// Writes the defaults of the current pair straight into all four controls; each value
			// that changes raises Changed through numericUpDown_ValueChanged.
			for (int i = 0; i < this.CoefficientCount; i++) {
				this.coefficientControls[i].Value = (decimal) (double) this.CoefficientInfoFor(this.comboBoxDistributions.SelectedItem, this.comboBoxInputPercentiles.SelectedItem, i).Default;
			}
		}

		/// <summary>
		/// Not guarded by bInitializing, because construction, OnLoad and the data exchanger call
		/// it through UpdateAllowC1andC3 to set visibility.
		/// </summary>
		private void checkAllowC1andC3_Click(object sender, EventArgs e) {
			if (this.checkAllowC1andC3.Checked) {
				//--- Note: We don't set c1Value and c3Value to 1 here because it would change the value of the ... c3 setting.
				coefficientControls[0].Visible = true;
				coefficientControls[2].Visible = true;
			}
			else {
				coefficientControls[0].Visible = false;
				coefficientControls[2].Visible = false;

				// Hiding forces both to 1, the value UpdateAllowC1andC3 treats as unused; outside
				// initialization this raises Changed if either was not already 1.
				coefficientControls[0].Value = 1;
				coefficientControls[2].Value = 1;
			}
			// Labels follow their controls, so a hidden coefficient shows no title either.
			coefficientLabels[0].Visible = coefficientControls[0].Visible;
			coefficientLabels[2].Visible = coefficientControls[2].Visible;
		}

		/// <summary>
		/// Lets the data exchanger silence the handlers while it writes configuration values into
		/// the sub-controls.
		/// </summary>
		internal void Internal_SetInitializing(bool value) {
			this.bInitializing = value;
		}
		#endregion

		#region Changed
		public event EventHandler<EventArgs> Changed;
		protected virtual void OnChanged(EventArgs e) {
			// Reads the handler list once, so a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler<EventArgs> copy = this.Changed;
			if (copy != null) {
				copy(this, e);
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing) {
			// components holds designer-created components, released only on an explicit dispose.
			if (disposing && ( components != null )) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox comboBoxDistributions;
		private System.Windows.Forms.NumericUpDown numericUpDownC2;
		private System.Windows.Forms.NumericUpDown numericUpDownC4;
		private System.Windows.Forms.Label labelC4;
		private System.Windows.Forms.Label labelInputPercentiles;
		private System.Windows.Forms.Label labelC2;
		private System.Windows.Forms.Button buttonResetValues;
		private System.Windows.Forms.CheckBox checkAllowC1andC3;
		private System.Windows.Forms.Label labelC1;
		private System.Windows.Forms.Label labelC3;
		private System.Windows.Forms.NumericUpDown numericUpDownC1;
		private System.Windows.Forms.NumericUpDown numericUpDownC3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel linkLabelHelp;
		private System.Windows.Forms.ComboBox comboBoxInputPercentiles;
		private System.Windows.Forms.Label labelHelp;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DistributionControl));
			this.comboBoxDistributions = new System.Windows.Forms.ComboBox();
			this.numericUpDownC2 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownC4 = new System.Windows.Forms.NumericUpDown();
			this.labelInputPercentiles = new System.Windows.Forms.Label();
			this.labelC2 = new System.Windows.Forms.Label();
			this.labelC4 = new System.Windows.Forms.Label();
			this.buttonResetValues = new System.Windows.Forms.Button();
			this.checkAllowC1andC3 = new System.Windows.Forms.CheckBox();
			this.labelC1 = new System.Windows.Forms.Label();
			this.labelC3 = new System.Windows.Forms.Label();
			this.numericUpDownC1 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownC3 = new System.Windows.Forms.NumericUpDown();
			this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.comboBoxInputPercentiles = new System.Windows.Forms.ComboBox();
			this.labelHelp = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxDistributions
			// 
			this.comboBoxDistributions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDistributions.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxDistributions, "comboBoxDistributions");
			this.comboBoxDistributions.Name = "comboBoxDistributions";
			this.comboBoxDistributions.SelectedIndexChanged += comboBoxDistributions_SelectedIndexChanged;
			// 
			// numericUpDownC2
			// 
			resources.ApplyResources(this.numericUpDownC2, "numericUpDownC2");
			this.numericUpDownC2.Name = "numericUpDownC2";
			this.numericUpDownC2.ValueChanged += numericUpDown_ValueChanged;
			// 
			// numericUpDownC4
			// 
			resources.ApplyResources(this.numericUpDownC4, "numericUpDownC4");
			this.numericUpDownC4.Name = "numericUpDownC4";
			this.numericUpDownC4.ValueChanged += numericUpDown_ValueChanged;
			// 
			// labelInputPercentiles
			// 
			resources.ApplyResources(this.labelInputPercentiles, "labelInputPercentiles");
			this.labelInputPercentiles.Name = "labelInputPercentiles";
			// 
			// labelC2
			// 
			resources.ApplyResources(this.labelC2, "labelC2");
			this.labelC2.Name = "labelC2";
			// 
			// labelC4
			// 
			resources.ApplyResources(this.labelC4, "labelC4");
			this.labelC4.Name = "labelC4";
			// 
			// buttonResetValues
			// 
			resources.ApplyResources(this.buttonResetValues, "buttonResetValues");
			this.buttonResetValues.Name = "buttonResetValues";
			this.buttonResetValues.UseVisualStyleBackColor = true;
			this.buttonResetValues.Click += buttonResetValues_Click;
			// 
			// checkAllowC1andC3
			// 
			resources.ApplyResources(this.checkAllowC1andC3, "checkAllowC1andC3");
			this.checkAllowC1andC3.Name = "checkAllowC1andC3";
			this.checkAllowC1andC3.UseVisualStyleBackColor = true;
			this.checkAllowC1andC3.Click += checkAllowC1andC3_Click;
			// 
			// labelC1
			// 
			resources.ApplyResources(this.labelC1, "labelC1");
			this.labelC1.Name = "labelC1";
			// 
			// labelC3
			// 
			resources.ApplyResources(this.labelC3, "labelC3");
			this.labelC3.Name = "labelC3";
			// 
			// numericUpDownC1
			// 
			resources.ApplyResources(this.numericUpDownC1, "numericUpDownC1");
			this.numericUpDownC1.Name = "numericUpDownC1";
			this.numericUpDownC1.ValueChanged += numericUpDown_ValueChanged;
			// 
			// numericUpDownC3
			// 
			resources.ApplyResources(this.numericUpDownC3, "numericUpDownC3");
			this.numericUpDownC3.Name = "numericUpDownC3";
			this.numericUpDownC3.ValueChanged += numericUpDown_ValueChanged;
			// 
			// linkLabelHelp
			// 
			resources.ApplyResources(this.linkLabelHelp, "linkLabelHelp");
			this.linkLabelHelp.LinkVisited = true;
			this.linkLabelHelp.Name = "linkLabelHelp";
			this.linkLabelHelp.TabStop = true;
			this.linkLabelHelp.LinkClicked += linkLabelHelp_LinkClicked;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// comboBoxInputPercentiles
			// 
			this.comboBoxInputPercentiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInputPercentiles.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxInputPercentiles, "comboBoxInputPercentiles");
			this.comboBoxInputPercentiles.Name = "comboBoxInputPercentiles";
			this.comboBoxInputPercentiles.SelectedIndexChanged += comboBoxInputPercentiles_SelectedIndexChanged;
			// 
			// labelHelp
			// 
			this.labelHelp.AutoEllipsis = true;
			this.labelHelp.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.labelHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelHelp, "labelHelp");
			this.labelHelp.Name = "labelHelp";
			// 
			// DistributionControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.comboBoxInputPercentiles);
            this.Controls.Add(this.linkLabelHelp);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.numericUpDownC3);
            this.Controls.Add(this.numericUpDownC1);
            this.Controls.Add(this.labelC3);
            this.Controls.Add(this.labelC1);
            this.Controls.Add(this.checkAllowC1andC3);
            this.Controls.Add(this.buttonResetValues);
            this.Controls.Add(this.labelInputPercentiles);
            this.Controls.Add(this.labelC4);
            this.Controls.Add(this.labelC2);
            this.Controls.Add(this.numericUpDownC4);
            this.Controls.Add(this.numericUpDownC2);
            this.Controls.Add(this.comboBoxDistributions);
            this.Name = "DistributionControl";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownC3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region DistributionDialogDataExchanger
		/// <summary>
		/// Loads configuration into a DistributionControl with its handlers silenced, then derives
		/// the dependent state.
		/// </summary>
		public class DistributionDialogDataExchanger : GroupConfigDialogDataExchanger {
			#region Constructors
			public DistributionDialogDataExchanger(ConfigDialogSettings settings, Dictionary<string, ConfigDialogDataExchanger> exchangers, string inheritanceKeyLead)
				: base(settings, exchangers, inheritanceKeyLead) {
			}
			#endregion

			#region Public
			#region Methods
			/// <summary>
			/// bInitializing is held true during the base write so loaded values are neither
			/// replaced by defaults nor reported as Changed; afterwards the checkbox follows the
			/// loaded C1 and C3, and the pair is checked without reloading defaults.
			/// </summary>
			public override void ValueToControl(IConfiguration configuration, string strKey, Control control) {
				((DistributionControl) (object) control).Internal_SetInitializing(true);
				base.ValueToControl(configuration, strKey, control);
				((DistributionControl) (object) control).Internal_SetInitializing(false);
				((DistributionControl) (object) control).UpdateAllowC1andC3();
				((DistributionControl) (object) control).UpdateValuesForCoefficients(true);
			}
			/// <summary>
			/// Same as ValueToControl for values inherited from a parent configuration, but without
			/// the combination check.
			/// </summary>
			public override void ParentValueToControl(IHierarchicalConfiguration configuration, string strKey, Control control) {
				((DistributionControl) (object) control).Internal_SetInitializing(true);
				base.ParentValueToControl(configuration, strKey, control);
				((DistributionControl) (object) control).Internal_SetInitializing(false);
				((DistributionControl) (object) control).UpdateAllowC1andC3();
			}
			#endregion
			#endregion
		}
		#endregion

		#region DistributionConfigDialogControl
		/// <summary>
		/// Adapts DistributionControl to the dialog's control model by turning its Changed event
		/// into the base class's change notification.
		/// </summary>
		public class DistributionConfigDialogControl : ConfigDialogControl {
			#region Constructors
			public DistributionConfigDialogControl(DistributionControl distributionControl)
				: base(distributionControl) {
				this.distributionControl = distributionControl;
				// Subscribed for the lifetime of this wrapper; each Changed becomes one OnChange.
				this.distributionControl.Changed += new EventHandler<EventArgs>(distributionControl_Changed);
			}
			#endregion

			#region Private
			private DistributionControl distributionControl;

			private void distributionControl_Changed(object sender, EventArgs e) {
				this.OnChange(EventArgs.Empty);
			}
			#endregion
		}
		#endregion

		#region DistributionControlValidator
		public class DistributionControlValidator : IConfigDialogControlValidator {
			#region IConfigDialogControlValidator Members
			/// <summary>
			/// Rejects C4 = 0 and a zero sum of C1 to C3; with C1 = 1, C2 = -1, C3 = 0 the sum is 0
			/// and the second exception is thrown. Failures throw rather than return false.
			/// </summary>
			public bool ValidateHide(Control control) {
				DistributionControl dc = (DistributionControl) (object) control;
				if (dc.CoefficientValue(4) == 0) {
					throw new ConfigDialogControlValidatorException(Resources.validation_coefficientC4CanTBe0);
				}
				if (dc.CoefficientValue(1) + dc.CoefficientValue(2) + dc.CoefficientValue(3) == 0) {
					throw new ConfigDialogControlValidatorException(Resources.validation_theSumOfCoefficientsC1C2AndC3CanTBe0);
				}
				return true;
			}

			public bool ValidateApply(Control control) {
				// Applying uses the same rules as hiding.
				return this.ValidateHide(control);
			}

			/// <summary>
			/// Nothing to configure for this control.
			/// </summary>
			public void ConfigureControl(Control control) {}
		   #endregion
		}
		#endregion

		#region DistributionControlFactory
		public class DistributionControlFactory : IAttributeControlFactory {
			#region Constructors
			/// <summary>
			/// Keeps the section whose child attributes supply the templates and the settings used
			/// to turn their keys into names.
			/// </summary>
			public DistributionControlFactory(ConfigDialogSection section, ConfigDialogSettings settings) {
				this.section = section;
				this.settings = settings;
			}
			#endregion

			#region Private
			private ConfigDialogSection section;
			private ConfigDialogSettings settings;
			#endregion

			#region IAttributeControlFactory Members
			public ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute) {
				//--- All this is really about is finding the right controls and describing them coherently.
				ComboBox comboBoxInputPercentiles = null;
				string objInputPercentilesTitle = string.Empty;

				ComboBox comboBoxDistribution = null;
				string objDistributionTitle = string.Empty;

				List<NumericUpDown> listOfCoefCtrlTemplates = new List<NumericUpDown>();
				List<string> listOfCoefCtrlNames = new List<string>();
				List<string> listOfCoefCtrlTitles = new List<string>();

				// The outer loop fixes the order C1 to C4 whatever the order of the children; a
				// name matched by several children adds one template for each match.
				for (int i = 0; i < 4; ++i) {
					int e = i + 1;
					foreach (ConfigDialogAttribute attrChild in this.section.Children) {
						// Compared in upper case, so a key named c1 matches C1.
						if (this.settings.NameFromKey(attrChild.Key).ToUpper() == "C" + e) {
							listOfCoefCtrlTemplates.Add((NumericUpDown)attrChild.CreateControl().Control);
							listOfCoefCtrlNames.Add("C" + e);
							listOfCoefCtrlTitles.Add(attrChild.Locale.Title);
						}
					}
				}

				// For each combo box the last matching child wins; if none matches, null is passed
				// to the constructor.
				foreach (ConfigDialogAttribute attrChild in this.section.Children) {
					if (this.settings.NameFromKey(attrChild.Key).ToUpper() == "STATISTICSDISTRIBUTION") {
						comboBoxDistribution = (ComboBox)attrChild.CreateControl().Control;
						objDistributionTitle = attrChild.Locale.Title;
					}
					if (this.settings.NameFromKey(attrChild.Key).ToUpper() == "INPUTPERCENTILES") {
						comboBoxInputPercentiles = (ComboBox) attrChild.CreateControl().Control;
						objInputPercentilesTitle = attrChild.Locale.Title;
					}
				}

				// These two names are the ones ControlByName later matches, and the section
				// attribute's description becomes the extended help text.
				DistributionControl distCtrl = new DistributionControl(comboBoxDistribution, "STATISTICSDISTRIBUTION", objDistributionTitle, comboBoxInputPercentiles, "INPUTPERCENTILES", objInputPercentilesTitle,
															 listOfCoefCtrlTemplates, listOfCoefCtrlNames, listOfCoefCtrlTitles, attribute.Locale.Description);

				return new DistributionControl.DistributionConfigDialogControl(distCtrl);
			}

			/// <summary>
			/// Places the setting's title to the left of the composite control.
			/// </summary>
			public TitlePositionEnum TitlePosition {
				get { return TitlePositionEnum.Left; }
			}
			#endregion
		}
		#endregion
	}
}
