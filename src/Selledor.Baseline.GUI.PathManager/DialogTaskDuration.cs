/*
 * A modal WinForms dialog where the user enters a task duration as an amount plus a unit, with
 * optional best, probable and worst estimates that each have their own unit. DoDurationDialog
 * builds the unit list and pairs each amount box with its unit combo in two dictionaries. For each
 * initial day count it picks the longest "safe" unit that divides it exactly, then shows the form.
 * The change handlers keep singular/plural labels current, convert amounts when a unit changes,
 * and keep best ≤ probable ≤ worst by copying between boxes, with ignore flags that stop
 * programmatic changes from re-entering the handlers. OK stores the results in fields read through
 * the properties, and the controller may keep the form open by throwing FormControllerException.
 */
using System;
using System.Windows.Forms;
using Selledor.Baseline;
using Selledor.Baseline.GUI.Common;

using SelleDor.Components.WinForms;
using System.Collections.Generic;

using Selledor.Baseline.GUI.PathManager.Properties;
using Selledor.Utils;

namespace Selledor.Baseline.GUI.PathManager
{
  public class DialogTaskDuration : Form
  {
    /// <summary>
    /// Set only by the two overloads that take a controller; cmdOK_Click calls its OnOk.
    /// </summary>
    private IFormController<DialogTaskDuration> formController;

    /// <summary>
    /// Decides whether the risk boxes are registered in the dictionaries and whether OK stores the
    /// risk results.
    /// </summary>
    private bool bWithRisk;

    /// <summary>
    /// Maps each amount box to its unit combo; dicUnitToDuration is the reverse. When risk is off,
    /// both hold only the main pair.
    /// </summary>
    private Dictionary<NumericUpDown, ComboBox> dicDurationToUnit;
    private Dictionary<ComboBox, NumericUpDown> dicUnitToDuration;
    /// <summary>
    /// Unit index last accepted for each combo. Unit conversion reads it to get the day count under
    /// the old unit, and a rejected change is reverted to it.
    /// </summary>
    private Dictionary<ComboBox, int> dicLastUnitIndex;

    /// <summary>
    /// Held in the same order as the combo items, so a combo's SelectedIndex indexes this list
    /// directly.
    /// </summary>
    private List<DurationUnit> durationsUnits;

    // Output
    // iDuration used alone only if is not muted
    private long iDuration;
    /// <summary>
    /// Filled from DaysFor on OK, and only when risk is on.
    /// </summary>
    private long iBestInDays;
    private long iProbableInDays;
    private long iWorstInDays;
    private bool bRiskMuted;

    private DurationUnit selectedDurationUnit;

    /// <summary>
    /// True while DoDurationDialog fills the controls. During that time validation and unit
    /// conversion are skipped.
    /// </summary>
    private bool bInitializing;

    /// <summary>
    /// Defaults to true, which keeps the probable estimate equal to the duration.
    /// </summary>
    private bool bProbableFixedToDurationValue = true;
    /// <summary>
    /// Set around programmatic changes so that numericUpDown_ValueChanged returns at once.
    /// </summary>
    private bool bIgoreNumericUpDownChange;
    /// <summary>
    /// Set around programmatic item or index changes so that comboBoxUnits_SelectedIndexChanged
    /// returns at once.
    /// </summary>
    private bool bIgnoreComboBoxUnitsChange;


    private System.ComponentModel.IContainer components;
    private Button cmdCancel;
    private Button cmdOK;
    private GroupBox groupBox1;
    private ComboBox comboBoxDurationUnits;
    private NumericUpDown numericUpDownDuration;
    private Label label1;
    private Label label2;
    private ComboBox comboBoxWorstUnits;
    private ComboBox comboBoxProbableUnits;
    private NumericUpDown numericUpDownProbable;
    private ComboBox comboBoxBestUnits;
    private NumericUpDown numericUpDownBest;
    private Label label4;
    private Label label3;
    private CheckBox checkBoxMute;
    private GroupBox groupBox2;
    private NumericUpDown numericUpDownWorst;

    public DialogTaskDuration()
    {
      InitializeComponent();

      durationsUnits = new List<DurationUnit>();
    }

    /// <summary>
    /// A unit with plural and singular labels and a length in days. Safe marks the units that may
    /// be chosen to display an initial value.
    /// </summary>
    public class DurationUnit
    {
      private string strName;
      private string strNameSingle;
      private int iLengthInDays;
      private bool bSafe;

      public DurationUnit(string strName, string strNameSingle, int iLengthInDays, bool bSafe)
      {
        this.strName = strName;
        this.strNameSingle = strNameSingle;
        this.iLengthInDays = iLengthInDays;
        this.bSafe = bSafe;
      }
      public string Name
      {
        get
        {
          return strName;
        }
      }
      public string NameSingle
      {
        get
        {
          return strNameSingle;
        }
      }
      public int LengthInDays
      {
        get
        {
          return iLengthInDays;
        }
      }
      public bool Safe
      {
        get
        {
          return bSafe;
        }
      }

      /// <summary>
      /// Integer division floors the result, and it is clamped to at least 1. For example, 10 days
      /// in weeks gives 10/7 = 1, and 3 days in weeks gives 0, raised to 1.
      /// </summary>
      public int ToThisUnit(int iDays)
      {
        return Math.Max(iDays / iLengthInDays, 1);
      }
    }

    private IFormController<DialogTaskDuration> FormController
    {
      get
      {
        return formController;
      }
    }

    // dropdowns
    public void Copy(ComboBox comboFrom, ComboBox comboTo)
    {
      // Resolves the amount boxes behind both combos and copies between them.
      Copy(dicUnitToDuration[comboFrom], dicUnitToDuration[comboTo]);
    }

    // numeric updown
    public void Copy(NumericUpDown numericUpDownFrom, NumericUpDown numericUpDownTo)
    {
      // Both guards are raised first so the target's ValueChanged and SelectedIndexChanged
      // handlers do not run validation again while its value and unit are overwritten.
      bIgoreNumericUpDownChange = true;
      bIgnoreComboBoxUnitsChange = true;
      numericUpDownTo.Value = numericUpDownFrom.Value;
      // Copying the unit index along with the amount makes the target hold the same number of days
      // as the source.
      dicDurationToUnit[numericUpDownTo].SelectedIndex = dicDurationToUnit[numericUpDownFrom].SelectedIndex;
      // Recorded as accepted so a later unit change on the target converts from this unit.
      dicLastUnitIndex[dicDurationToUnit[numericUpDownTo]] = dicDurationToUnit[numericUpDownTo].SelectedIndex;
      int iIndex = 0;
      foreach (DurationUnit durationUnit in durationsUnits)
      {
        // Labels are refreshed here because the ValueChanged handler that normally does it is
        // suppressed.
        dicDurationToUnit[numericUpDownTo].Items[iIndex] = numericUpDownTo.Value == 1 ? durationUnit.NameSingle : durationUnit.Name;
        iIndex += 1;
      }
      bIgnoreComboBoxUnitsChange = false;
      bIgoreNumericUpDownChange = false;
    }

    public int DaysFor(NumericUpDown numericUpDown)
    {
      return DaysFor(dicDurationToUnit[numericUpDown]);
    }
    public int DaysFor(ComboBox comboBox)
    {
      // Amount times unit length; for example, 3 in weeks gives 21 days.
      return (int) dicUnitToDuration[comboBox].Value * durationsUnits[comboBox.SelectedIndex].LengthInDays;
    }

    // Amount of days applicable for the last unit change.
    public int PreviousChangeDaysFor(ComboBox comboBox)
    {
      // Uses the last accepted unit instead of the current selection. Right after a combo change
      // this gives the days under the old unit: 2 weeks switched to days gives 2 × 7 = 14.
      return (int)dicUnitToDuration[comboBox].Value*durationsUnits[dicLastUnitIndex[comboBox]].LengthInDays;
    }


    // To configure for each portfolio
    private int MaxLengthInDays
    {
      // Upper bound on any estimate in days. ValidateChanges rejects larger values and derives
      // each box's Maximum from it.
      get
      {
        // "numericUpDownBestWorstProbable.Maximum" is restringed to (2^31-1) on .NET Framework
        return Int32.MaxValue;
      }
    }

    private DurationUnit CurrentSelectedUnit
    {
      get
      {
        return durationsUnits[comboBoxDurationUnits.SelectedIndex];
      }
    }

    /// <summary>
    /// Builds day (1), week (7), month (30) and year (365) units, where only days and weeks are
    /// Safe, and opens the dialog without risk fields.
    /// </summary>
    public DialogResult DoDurationDialog(IFormController<DialogTaskDuration> formController, string strForTitle, long iDurationInDays, long taskLength, IList<long> markerPositions)
    {
      this.formController = formController;
      List<DurationUnit> durationUnits = new List<DurationUnit>();
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_days, Resources.dialogTaskDuration_day, 1, true));
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_weeks, Resources.dialogTaskDuration_week, 7, true));
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_months, Resources.dialogTaskDuration_month, 30, false));
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_years, Resources.dialogTaskDuration_year, 365, false));
      return DoDurationDialog(strForTitle, durationUnits, iDurationInDays, 0, 0, 0, false, taskLength, markerPositions, false);
    }
    /// <summary>
    /// Same unit list, but passes the risk estimates and enables the risk fields.
    /// </summary>
    public DialogResult DoDurationDialog(IFormController<DialogTaskDuration> formController, string strForTitle, long iDurationInDays, long iBest, long iProbable, long iWorst, bool bMuted, long taskLength, IList<long> markerPositions)
    {
      this.formController = formController;
      List<DurationUnit> durationUnits = new List<DurationUnit>();
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_days, Resources.dialogTaskDuration_day, 1, true));
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_weeks, Resources.dialogTaskDuration_week, 7, true));
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_months, Resources.dialogTaskDuration_month, 30, false));
      durationUnits.Add(new DurationUnit(Resources.dialogTaskDuration_years, Resources.dialogTaskDuration_year, 365, false));
      return DoDurationDialog(strForTitle, durationUnits, iDurationInDays, iBest, iProbable, iWorst, bMuted, taskLength, markerPositions, true);
    }

    /// <summary>
    /// Checks the inputs, wires the control pairs, fills and selects the units, then blocks in
    /// ShowDialog until OK or Cancel.
    /// </summary>
    public DialogResult DoDurationDialog(string strForTitle, IList<DurationUnit> initDurationUnits, long iDurationInDays, long iBest, long iProbable, long iWorst, bool bMuted, long taskLength, IList<long> markerPositions, bool bWithRiskInit)
    {
      // When muted, all three estimates are replaced by the duration before the consistency
      // checks.
      if (bMuted)
      {
        iWorst = iDurationInDays;
        iProbable = iDurationInDays;
        iBest = iDurationInDays;
      }
      if (ProbableFixedToDurationValue)
      {
        // With probable fixed, the duration must also be no larger than probable and worst. For
        // example, duration 10 with probable 8 throws.
        if (bWithRiskInit && ((iWorst < iProbable) || (iProbable < iBest) || (iWorst < iDurationInDays) || (iProbable < iDurationInDays)))
          throw new ArgumentException(Resources.dialogTaskDuration_ex_InconsistenteRiskValues);
      }
      else {
        if (bWithRiskInit && ((iWorst < iProbable) || (iProbable < iBest)))
          throw new ArgumentException(Resources.dialogTaskDuration_ex_InconsistenteRiskValues);
      }

      if (initDurationUnits.Count <= 0)
        throw new ArgumentException(Resources.dialogTaskDuration_ex_DurationUnitListIsEmpty);

      if (ProbableFixedToDurationValue)
      {
        // Probable is forced to the duration, so any passed probable value only counts in the
        // checks above.
        iProbable = iDurationInDays;
      }

      bWithRisk = bWithRiskInit;

      // Initial day count per combo, read only by the fill loop below.
      Dictionary<ComboBox, long> dicInitDurations = new Dictionary<ComboBox, long>();

      durationsUnits.Clear();
      durationsUnits.AddRange(initDurationUnits);

      dicDurationToUnit = new Dictionary<NumericUpDown, ComboBox>();
      dicUnitToDuration = new Dictionary<ComboBox, NumericUpDown>();
      dicLastUnitIndex = new Dictionary<ComboBox, int>();

      dicInitDurations[comboBoxDurationUnits] = iDurationInDays;
      dicUnitToDuration[comboBoxDurationUnits] = numericUpDownDuration;

      dicDurationToUnit[numericUpDownDuration] = comboBoxDurationUnits;

      if (bWithRisk)
      {
        dicDurationToUnit[numericUpDownBest] = comboBoxBestUnits;
        dicDurationToUnit[numericUpDownWorst] = comboBoxWorstUnits;
        dicDurationToUnit[numericUpDownProbable] = comboBoxProbableUnits;

        dicUnitToDuration[comboBoxBestUnits] = numericUpDownBest;
        dicUnitToDuration[comboBoxWorstUnits] = numericUpDownWorst;
        dicUnitToDuration[comboBoxProbableUnits] = numericUpDownProbable;

        dicInitDurations[comboBoxBestUnits] = iBest;
        dicInitDurations[comboBoxWorstUnits] = iWorst;
        dicInitDurations[comboBoxProbableUnits] = iProbable;
      }
      else
      {
        // The risk controls are hidden and left out of the dictionaries, so every loop and handler
        // touches only the main pair.
        numericUpDownBest.Visible = false;
        numericUpDownWorst.Visible = false;
        numericUpDownProbable.Visible = false;
        comboBoxBestUnits.Visible = false;
        comboBoxWorstUnits.Visible = false;
        comboBoxProbableUnits.Visible = false;
        label2.Visible = false;
        label3.Visible = false;
        label4.Visible = false;
        groupBox2.Visible = false;
        this.Height = 130;
      }

      // Must be set before the fill loop so that setting Value and SelectedIndex neither validates
      // nor converts units.
      bInitializing = true;
      Text = String.Format(Resources.dialogTaskDuration_controlText, strForTitle);

      // They may be added into a collection.
      foreach (ComboBox comboBox in dicUnitToDuration.Keys)
      {
        // Items are added in list order so combo indexes line up with durationsUnits.
        comboBox.Items.Clear();
        foreach (DurationUnit durationUnit in durationsUnits)
        {
          comboBox.Items.Add(durationUnit.Name);
        }
      }
      
      // They may be added into a collection.
      foreach (KeyValuePair<ComboBox, NumericUpDown> keyValuePair in dicUnitToDuration)
      {
        // Maximum is raised before Value is assigned so that amounts above the designer limit of
        // 1000 are accepted.
        keyValuePair.Value.Maximum = Int32.MaxValue;
        long iPartAmount = 0;
        long iInitValue = dicInitDurations[keyValuePair.Key];
        int iFindUnitIndex = -1;
        // Picks the longest Safe unit that divides the day count exactly. 14 days gives weeks with
        // amount 2, and 10 days gives days with amount 10. With the built-in list the day unit
        // always divides.
        for (int i = 0; i < durationsUnits.Count; i++)
        {
          if (iInitValue % durationsUnits[i].LengthInDays == 0 && durationsUnits[i].Safe)
          {
            // Using >= means that of two units with equal length, the later one wins.
            if (iFindUnitIndex == -1 || (iFindUnitIndex >= 0 && durationsUnits[i].LengthInDays >= durationsUnits[iFindUnitIndex].LengthInDays))
            {
              iFindUnitIndex = i;
              iPartAmount = (long)iInitValue / durationsUnits[i].LengthInDays;
            }
          }
        }
        if (iFindUnitIndex < 0)
        {
          throw new ArgumentException(Resources.dialogTaskDuration_ex_noSuitableDurationUnitExistsToShowTheDurationInIDurationInDaysParameter);
        }
        keyValuePair.Value.Value = iPartAmount;
        keyValuePair.Key.SelectedIndex = iFindUnitIndex;
        // Called directly to refresh the singular/plural labels, since ValueChanged fires only
        // when the value actually changes.
        numericUpDown_ValueChanged(keyValuePair.Value, EventArgs.Empty);
      }
      // Also covers the probable box when risk is off and it is not in the dictionaries.
      numericUpDownProbable.Maximum = Int32.MaxValue;

      bInitializing = false;

      // Raises CheckedChanged when the state changes, which hides or shows the risk controls.
      checkBoxMute.Checked = bMuted;

      // They may be added into a collection.
      foreach (KeyValuePair<ComboBox, NumericUpDown> keyValuePair in dicUnitToDuration)
      {
        ComboBox comboBox = keyValuePair.Key;
        // Taken after filling so the first unit change converts from the initial unit.
        dicLastUnitIndex[comboBox] = comboBox.SelectedIndex;
      }
      return ShowDialog();
    }

    /// <summary>
    /// Read by DoDurationDialog and ValidateChanges, so set it before opening the dialog.
    /// </summary>
    public bool ProbableFixedToDurationValue
    {
      get
      {
        return bProbableFixedToDurationValue;
      }
      set
      {
        bProbableFixedToDurationValue = value;
      }
    }

    public long SelectedDuration
    {
      get
      {
        return iDuration;
      }
    }
    public long SelectedDurationInDays
    {
      get
      {
        // For example, amount 3 with the month unit gives 90 days.
        return SelectedDuration * SelectedDurationUnit.LengthInDays;
      }
    }

    public DurationUnit SelectedDurationUnit
    {
      get
      {
        return selectedDurationUnit;
      }
    }

    public long BestInDays
    {
      get
      {
        return iBestInDays;
      }
    }

    public long WorstInDays
    {
      get
      {
        return iWorstInDays;
      }
    }

    public long ProbableInDays
    {
      get
      {
        return iProbableInDays;
      }
    }

    public bool RiskMuted
    {
      get
      {
        return bRiskMuted;
      }
    }

    /// <summary>
    /// Captures the results first and then lets the controller veto. A veto shows the message,
    /// focuses the control it names if that name is among the form's direct Controls, and leaves
    /// the dialog open.
    /// </summary>
    private void cmdOK_Click(object sender, EventArgs e)
    {
      if (!ValidateDialog())
        return;

      // The amount in the chosen unit, not in days; SelectedDurationInDays converts it.
      iDuration = (int)numericUpDownDuration.Value;
      selectedDurationUnit = durationsUnits[comboBoxDurationUnits.SelectedIndex];

      if (bWithRisk)
      {
        iBestInDays = DaysFor(numericUpDownBest);
        iProbableInDays = DaysFor(numericUpDownProbable);
        iWorstInDays = DaysFor(numericUpDownWorst);

        bRiskMuted = checkBoxMute.Checked;
      }

      try
      {
        FormController.OnOk(this);

      }
      catch (FormControllerException ex)
      {
        ShowMessagebox(ex);
        // Control focus
        if (Controls.ContainsKey(ex.ControlAffectedName))
          Controls[ex.ControlAffectedName].Focus();

        return;
      }

      // Setting DialogResult on a modal form ends ShowDialog.
      DialogResult = DialogResult.OK;
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private bool ValidateDialog()
    {
      return true;
    }

    #region Validate changes
    /// <summary>
    /// Shared by all four amount boxes. Labels are refreshed even during initialization, while
    /// validation runs only after it.
    /// </summary>
    private void numericUpDown_ValueChanged(object sender, EventArgs e)
    {
      if (bIgoreNumericUpDownChange)
        return;

      NumericUpDown numericUpDown = (NumericUpDown)sender;
      int iIndex = 0;

      bIgnoreComboBoxUnitsChange = true;
      foreach (DurationUnit durationUnit in durationsUnits)
      {
        // An amount of exactly 1 switches every item in the paired combo to the singular name.
        dicDurationToUnit[numericUpDown].Items[iIndex] = numericUpDown.Value == 1 ? durationUnit.NameSingle : durationUnit.Name;
        iIndex += 1;
      }
      bIgnoreComboBoxUnitsChange = false;

      if (bInitializing)
        return;

      ValidateChanges(numericUpDown);
    }

    /// <summary>
    /// Shared by all unit combos. It converts the amount from the old unit through days into the
    /// new unit: 10 days switched to weeks gives 1, and 3 weeks switched to days gives 21.
    /// </summary>
    private void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox comboBox = (ComboBox)sender;

      if (bInitializing || bIgnoreComboBoxUnitsChange)
        return;

      bIgoreNumericUpDownChange = true;
      decimal nOriginalValue = dicUnitToDuration[comboBox].Value;

      // The guard keeps this assignment from validating through ValueChanged; validation is run
      // once explicitly below.
      dicUnitToDuration[comboBox].Value = durationsUnits[comboBox.SelectedIndex].ToThisUnit(PreviousChangeDaysFor(comboBox));

      bIgoreNumericUpDownChange = false;
      if (!ValidateChanges(dicUnitToDuration[comboBox]))
      {
        // Rejected, so the previous index and amount are restored under both guards, leaving the
        // handlers and dicLastUnitIndex unchanged.
        bIgoreNumericUpDownChange = true;
        bIgnoreComboBoxUnitsChange = true;
        comboBox.SelectedIndex = dicLastUnitIndex[comboBox];
        dicUnitToDuration[comboBox].Value = nOriginalValue;
        bIgnoreComboBoxUnitsChange = false;
        bIgoreNumericUpDownChange = false;
        return;
      }

      dicLastUnitIndex[comboBox] = comboBox.SelectedIndex;
    }

    /// <summary>
    /// Returns false only when the box's day count exceeds MaxLengthInDays. Otherwise it resets the
    /// maxima and restores best ≤ probable ≤ worst by copying between boxes.
    /// </summary>
    private bool ValidateChanges(NumericUpDown numericUpDown)
    {
      // MaxLengthInDays = maximum.value * day(1) -> numeric.maximum = MaxLengthInDays / day
      if (DaysFor(numericUpDown) > MaxLengthInDays)
        return false;

      // In nearly all cases the numeric.maximum value is set twice:
      // 1 . numberic.maximum <- max amount/value allowed with the current unity
      // 2 . Copy or something else that overrides amount numerical value without considering unity.

      if (!bWithRisk)
      {
        // Maximum amount for the current unit, for example Int32.MaxValue / 7 for weeks.
        numericUpDown.Maximum = (decimal)MaxLengthInDays / durationsUnits[dicDurationToUnit[numericUpDown].SelectedIndex].LengthInDays;
        return true;
      }

      // All four are reset because any unit may have changed since the last call.
      numericUpDownBest.Maximum = (decimal)MaxLengthInDays / durationsUnits[comboBoxBestUnits.SelectedIndex].LengthInDays;
      numericUpDownWorst.Maximum = (decimal)MaxLengthInDays / durationsUnits[comboBoxWorstUnits.SelectedIndex].LengthInDays;
      numericUpDownDuration.Maximum = (decimal)MaxLengthInDays / durationsUnits[comboBoxDurationUnits.SelectedIndex].LengthInDays;
      numericUpDownProbable.Maximum = (decimal)MaxLengthInDays / durationsUnits[comboBoxProbableUnits.SelectedIndex].LengthInDays;

      // When probable is not tied to the duration, changing the duration does not affect the
      // estimates.
      if (numericUpDown == numericUpDownDuration && !ProbableFixedToDurationValue)
        return true;

      // A changed duration or probable pushes best down and worst up to match. For example,
      // probable 3 weeks (21 days) with best at 30 days copies 3 weeks into best.
      if (numericUpDown == numericUpDownDuration || numericUpDown == numericUpDownProbable)
      {
        var numSelected = DaysFor(numericUpDown);

        if (DaysFor(numericUpDownBest) > numSelected)
          Copy(numericUpDown, numericUpDownBest);

        if (DaysFor(numericUpDownWorst) < numSelected)
          Copy(numericUpDown, numericUpDownWorst);

        // Mirrors the changed box into its partner so duration and probable stay equal.
        if (ProbableFixedToDurationValue)
          Copy(numericUpDown, numericUpDown == numericUpDownProbable ? numericUpDownDuration : numericUpDownProbable);
      }


      // Best above probable is set back to probable's value and unit. With probable 10 days,
      // raising best to 12 days returns it to 10.
      if (numericUpDown == numericUpDownBest)
      {
        var numSelected = DaysFor(numericUpDown);

        if (DaysFor(numericUpDownProbable) < numSelected)
          Copy(numericUpDownProbable, numericUpDown);
      }


      // Worst below probable is raised to probable's value and unit.
      if (numericUpDown == numericUpDownWorst)
      {
        var numSelected = DaysFor(numericUpDown);

        if (DaysFor(numericUpDownProbable) > numSelected)
          Copy(numericUpDownProbable, numericUpDown);
      }

      return true;
    }
    #endregion

    #region Message notifications
    /// <summary>
    /// Shows the controller's message; the return value is always Cancel.
    /// </summary>
    private DialogResult ShowMessagebox(FormControllerException ex)
    {
      DialogResult dlgResult = DialogResult.Cancel;

      PathManagerMessageBox.Show(ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);

      return dlgResult;
    }
    #endregion

    /// <summary>
    /// Hides the risk rows while muted and shows them otherwise, moving the checkbox and resizing
    /// the form to match.
    /// </summary>
    private void checkBoxMute_CheckedChanged(object sender, EventArgs e)
    {
      numericUpDownBest.Visible = !checkBoxMute.Checked;
      numericUpDownProbable.Visible = !checkBoxMute.Checked;
      numericUpDownWorst.Visible = !checkBoxMute.Checked;
      comboBoxBestUnits.Visible = !checkBoxMute.Checked;
      comboBoxProbableUnits.Visible = !checkBoxMute.Checked;
      comboBoxWorstUnits.Visible = !checkBoxMute.Checked;
      label2.Visible = !checkBoxMute.Checked;
      label3.Visible = !checkBoxMute.Checked;
      label4.Visible = !checkBoxMute.Checked;
      checkBoxMute.Top = checkBoxMute.Checked ? label2.Top : 136;
      this.Height = checkBoxMute.Checked ? 160 : 240;
    }

    /// <summary>
    /// Disposes the designer's component container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Código generado por el Diseñador de Windows Forms

    /// <summary>
    /// Método necesario para admitir el Diseñador. No se puede modificar
    /// el contenido del método con el editor de código.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogTaskDuration));
      this.cmdCancel = new System.Windows.Forms.Button();
      this.cmdOK = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.numericUpDownWorst = new System.Windows.Forms.NumericUpDown();
      this.checkBoxMute = new System.Windows.Forms.CheckBox();
      this.comboBoxWorstUnits = new System.Windows.Forms.ComboBox();
      this.comboBoxProbableUnits = new System.Windows.Forms.ComboBox();
      this.comboBoxBestUnits = new System.Windows.Forms.ComboBox();
      this.numericUpDownDuration = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownProbable = new System.Windows.Forms.NumericUpDown();
      this.label4 = new System.Windows.Forms.Label();
      this.numericUpDownBest = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.comboBoxDurationUnits = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWorst)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownProbable)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBest)).BeginInit();
      this.SuspendLayout();
      // 
      // cmdCancel
      // 
      resources.ApplyResources(this.cmdCancel, "cmdCancel");
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // cmdOK
      // 
      resources.ApplyResources(this.cmdOK, "cmdOK");
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.groupBox2);
      this.groupBox1.Controls.Add(this.numericUpDownWorst);
      this.groupBox1.Controls.Add(this.checkBoxMute);
      this.groupBox1.Controls.Add(this.comboBoxWorstUnits);
      this.groupBox1.Controls.Add(this.comboBoxProbableUnits);
      this.groupBox1.Controls.Add(this.comboBoxBestUnits);
      this.groupBox1.Controls.Add(this.numericUpDownDuration);
      this.groupBox1.Controls.Add(this.numericUpDownProbable);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.numericUpDownBest);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.comboBoxDurationUnits);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // numericUpDownWorst
      // 
      resources.ApplyResources(this.numericUpDownWorst, "numericUpDownWorst");
      this.numericUpDownWorst.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownWorst.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownWorst.Name = "numericUpDownWorst";
      this.numericUpDownWorst.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownWorst.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
      // 
      // checkBoxMute
      // 
      resources.ApplyResources(this.checkBoxMute, "checkBoxMute");
      this.checkBoxMute.Name = "checkBoxMute";
      this.checkBoxMute.UseVisualStyleBackColor = true;
      this.checkBoxMute.CheckedChanged += new System.EventHandler(this.checkBoxMute_CheckedChanged);
      // 
      // comboBoxWorstUnits
      // 
      this.comboBoxWorstUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxWorstUnits.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxWorstUnits, "comboBoxWorstUnits");
      this.comboBoxWorstUnits.Name = "comboBoxWorstUnits";
      this.comboBoxWorstUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
      // 
      // comboBoxProbableUnits
      // 
      this.comboBoxProbableUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxProbableUnits.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxProbableUnits, "comboBoxProbableUnits");
      this.comboBoxProbableUnits.Name = "comboBoxProbableUnits";
      this.comboBoxProbableUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
      // 
      // comboBoxBestUnits
      // 
      this.comboBoxBestUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxBestUnits.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxBestUnits, "comboBoxBestUnits");
      this.comboBoxBestUnits.Name = "comboBoxBestUnits";
      this.comboBoxBestUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
      // 
      // numericUpDownDuration
      // 
      resources.ApplyResources(this.numericUpDownDuration, "numericUpDownDuration");
      this.numericUpDownDuration.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownDuration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownDuration.Name = "numericUpDownDuration";
      this.numericUpDownDuration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownDuration.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
      // 
      // numericUpDownProbable
      // 
      resources.ApplyResources(this.numericUpDownProbable, "numericUpDownProbable");
      this.numericUpDownProbable.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownProbable.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownProbable.Name = "numericUpDownProbable";
      this.numericUpDownProbable.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownProbable.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // numericUpDownBest
      // 
      resources.ApplyResources(this.numericUpDownBest, "numericUpDownBest");
      this.numericUpDownBest.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownBest.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownBest.Name = "numericUpDownBest";
      this.numericUpDownBest.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownBest.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // comboBoxDurationUnits
      // 
      this.comboBoxDurationUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxDurationUnits.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxDurationUnits, "comboBoxDurationUnits");
      this.comboBoxDurationUnits.Name = "comboBoxDurationUnits";
      this.comboBoxDurationUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // DialogTaskDuration
      // 
      this.AcceptButton = this.cmdOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdCancel;
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.cmdOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "DialogTaskDuration";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWorst)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownProbable)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBest)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
