/*
 * Holds one risk's documentation for COM callers and shows it in a modal WinForms dialog that the
 * nested form builds in code. Setters and getters only move strings in and out of private fields.
 * A Display method first makes the three quantifications consistent around the probable one when
 * automatic consistency is on, then opens the form. The form and MakeConsistent share the
 * quantifications array: leaving a quantification box copies all three boxes into the array,
 * reorders it, and copies the result back into the boxes. Time estimates are moved off days off
 * only when a serialized calendar has been set.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Util;
using Selledor.Utils.Time;

namespace Selledor.Baseline.Client
{
    /// <summary>
    /// The documentation of one risk: its definition, challenges, situation and assumptions, the
    /// best, probable and worst estimates (an evaluation in words and a quantification each) and
    /// the proposed corrective actions. The texts are formatted (RTF, or plain text when set so);
    /// the PlainText getters give them without formatting. A Display call shows them in a dialog
    /// for one kind of estimate; when the user confirms it, DialogResultOK is true and the getters
    /// give what the user left, otherwise the values set before stay.
    /// </summary>
    public class RiskDocumentation : IRiskDocumentation
    {
        /// <summary>
        /// The kinds of estimate. Time quantifications are dates in the current culture's short
        /// form, the others decimals; the best of a benefit is the largest, of the others the
        /// smallest.
        /// </summary>
        internal enum EstimateKind
        {
            Time,
            Cost,
            Uncertainty,
            Benefit
        }

        /// <summary>
        /// These index both evaluations and quantifications. The loops run from Best to Worst
        /// across all three.
        /// </summary>
        internal const int Best = 0;
        internal const int Probable = 1;
        internal const int Worst = 2;

        /// <summary>
        /// Setters replace null with an empty string, so these fields and the array elements never
        /// hold null when IsRtf or the length check in DisplayTime reads them.
        /// </summary>
        private string definition = string.Empty;
        private string challenges = string.Empty;
        private string situation = string.Empty;
        private string assumptions = string.Empty;
        private readonly string[] evaluations = { string.Empty, string.Empty, string.Empty };
        private readonly string[] quantifications = { string.Empty, string.Empty, string.Empty };
        private string proposedCorrectiveActions = string.Empty;
        private string label = string.Empty;
        /// <summary>
        /// Holds the serialized calendar XML. Null means no calendar, and then time estimates are
        /// never moved to working days.
        /// </summary>
        private string calendar;
        private bool readOnly;
        private bool quantificationsReadOnly;
        private bool automaticConsistency = true;
        private bool showNonWorkingDayDialog = true;
        private bool cashFlow;
        private bool dialogResultOK;

        #region Texts

        public String getDefinition() { return definition; }
        public void setDefinition(String value) { definition = value ?? string.Empty; }
        public String getChallenges() { return challenges; }
        public void setChallenges(String value) { challenges = value ?? string.Empty; }
        public String getSituation() { return situation; }
        public void setSituation(String value) { situation = value ?? string.Empty; }
        public String getAssumptions() { return assumptions; }
        public void setAssumptions(String value) { assumptions = value ?? string.Empty; }
        public String getEstimateBestEvaluation() { return evaluations[Best]; }
        public void setEstimateBestEvaluation(String value) { evaluations[Best] = value ?? string.Empty; }
        public String getEstimateProbableEvaluation() { return evaluations[Probable]; }
        public void setEstimateProbableEvaluation(String value) { evaluations[Probable] = value ?? string.Empty; }
        public String getEstimateWorstEvaluation() { return evaluations[Worst]; }
        public void setEstimateWorstEvaluation(String value) { evaluations[Worst] = value ?? string.Empty; }
        public String getProposedCorrectiveActions() { return proposedCorrectiveActions; }
        public void setProposedCorrectiveActions(String value) { proposedCorrectiveActions = value ?? string.Empty; }

        public String getDefinitionPlainText() { return PlainText(definition); }
        public String getChallengesPlainText() { return PlainText(challenges); }
        public String getSituationPlainText() { return PlainText(situation); }
        public String getAssumptionsPlainText() { return PlainText(assumptions); }
        public String getEstimateBestEvaluationPlainText() { return PlainText(evaluations[Best]); }
        public String getEstimateProbableEvaluationPlainText() { return PlainText(evaluations[Probable]); }
        public String getEstimateWorstEvaluationPlainText() { return PlainText(evaluations[Worst]); }
        public String getProposedCorrectiveActionsPlainText() { return PlainText(proposedCorrectiveActions); }

        /// <summary>
        /// RTF gives its text; anything else is plain text already.
        /// </summary>
        internal static string PlainText(string text)
        {
            if (!IsRtf(text))
                return text;
            // A temporary RichTextBox does the RTF parsing: assigning Rtf and then reading Text
            // drops all formatting, and the using block disposes the control.
            using (RichTextBox box = new RichTextBox())
            {
                box.Rtf = text;
                return box.Text;
            }
        }

        private static bool IsRtf(string text)
        {
            return text.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
        }

        #endregion

        #region Estimates

        public String getEstimateBestQuantification() { return quantifications[Best]; }
        public void setEstimateBestQuantification(String value) { quantifications[Best] = value ?? string.Empty; }
        public String getEstimateProbableQuantification() { return quantifications[Probable]; }
        public void setEstimateProbableQuantification(String value) { quantifications[Probable] = value ?? string.Empty; }
        public String getEstimateWorstQuantification() { return quantifications[Worst]; }
        public void setEstimateWorstQuantification(String value) { quantifications[Worst] = value ?? string.Empty; }

        /// <summary>
        /// Keeps the estimate at index kept and moves the others to it where they would pass it:
        /// best is never worse than probable, nor probable worse than worst. Time estimates that
        /// fall on a day off of the calendar move to the next working day (after asking, when the
        /// non-working-day dialog is on). Values that do not parse are left alone.
        /// </summary>
        internal void MakeConsistent(EstimateKind kind, int kept)
        {
            // If the kept value does not parse, for example when it is an empty string, nothing is
            // reordered and no date is moved.
            if (!TryParse(kind, quantifications[kept], out decimal keptValue))
                return;
            // Benefit flips the sign so one comparison serves both directions. Example for Cost
            // with Probable kept: best 120, probable 100 and worst 90 give 120 > 100, so best
            // becomes 100, and 90 < 100, so worst becomes 100. For Benefit the same test on the
            // negated values raises a best of 80 to 100.
            int order = kind == EstimateKind.Benefit ? -1 : 1;
            for (int i = Best; i <= Worst; i++)
            {
                if (i == kept || !TryParse(kind, quantifications[i], out decimal value))
                    continue;
                // An estimate out of order takes the kept estimate's text exactly as it stands,
                // not a reformatted number. Equal values are left alone.
                if ((i < kept && order * value > order * keptValue) || (i > kept && order * value < order * keptValue))
                    quantifications[i] = quantifications[kept];
            }
            // This runs after the reordering, whether or not anything moved, and checks each date
            // on its own.
            if (kind == EstimateKind.Time && calendar != null)
                MoveToWorkingDays();
        }

        private static bool TryParse(EstimateKind kind, string text, out decimal value)
        {
            // Dates are compared as tick counts held in a decimal and parsed in the current
            // culture, the same culture the short date strings are written in. The other kinds
            // parse as invariant decimals.
            if (kind == EstimateKind.Time)
            {
                bool parsed = DateTime.TryParse(text, out DateTime date);
                value = parsed ? date.Ticks : 0;
                return parsed;
            }
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
        }

        private void MoveToWorkingDays()
        {
            // Fetched once, because the property deserializes the calendar string anew on every
            // access.
            WorkingCalendar workingCalendar = WorkingCalendar;
            for (int i = Best; i <= Worst; i++)
            {
                if (!DateTime.TryParse(quantifications[i], out DateTime date) || workingCalendar.IsWorkingDay(date))
                    continue;
                // Steps forward one day at a time from the day after the date until the calendar
                // reports a working day.
                DateTime next = date.AddDays(1);
                while (!workingCalendar.IsWorkingDay(next))
                    next = next.AddDays(1);
                // With the dialog off, the date moves silently. With it on, answering No keeps the
                // day off. The label serves as the message box caption.
                if (!showNonWorkingDayDialog
                    || MessageBox.Show(string.Format("{0} is not a working day. Move it to {1}?", date.ToShortDateString(), next.ToShortDateString()),
                        label, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    quantifications[i] = next.ToShortDateString();
            }
        }

        private WorkingCalendar WorkingCalendar
        {
            get
            {
                // Deserializes the calendar XML into the Calendar entity, then builds a
                // WorkingCalendar from it with an interval-based factory. This is reached only
                // from MoveToWorkingDays, which runs only when calendar is not null.
                XMLEntities.Calendar xml = Serialization.DeserializeFromString<XMLEntities.Calendar>(calendar);
                return new PortfolioDeserializer(null, new IntervalBasedWorkingCalendarFactory()).Deserialize(xml);
            }
        }

        #endregion

        #region Settings

        public void setLabel(String name) { label = name ?? string.Empty; }
        public void setCalendar(String calendar) { this.calendar = calendar; }
        public String getCalendar() { return calendar; }
        public void setReadOnly(bool readOnly) { this.readOnly = readOnly; }
        public void setQuantificationsReadOnly(bool set) { quantificationsReadOnly = set; }
        public void setAutomaticConsistency(bool set) { automaticConsistency = set; }
        public bool getAutomaticConsistency() { return automaticConsistency; }
        public bool getShowNonWorkingDayDialog() { return showNonWorkingDayDialog; }
        public void setShowNonWorkingDayDialog(bool set) { showNonWorkingDayDialog = set; }

        /// <summary>
        /// Kept for the uncertainty of a cash flow; nothing here reads it yet.
        /// </summary>
        public void setCashFlow(bool set) { cashFlow = set; }

        public void SetLanguage(int lang)
        {
            LanguageManager.SetLanguage(lang);
        }

        public bool DialogResultOK()
        {
            return dialogResultOK;
        }

        public void Clear()
        {
            definition = challenges = situation = assumptions = proposedCorrectiveActions = string.Empty;
            for (int i = Best; i <= Worst; i++)
                evaluations[i] = quantifications[i] = string.Empty;
        }

        #endregion

        #region Display

        /// <summary>
        /// The date is the task's planned date, month/day/year; it fills the quantifications that
        /// are empty.
        /// </summary>
        public void DisplayTime(String date)
        {
            // Parse throws on null or an unreadable date before any field changes. Filled values
            // use the current culture's short form, the form that TryParse in MakeConsistent reads
            // back.
            DateTime planned = DateTime.Parse(date, CultureInfo.InvariantCulture);
            for (int i = Best; i <= Worst; i++)
            {
                // Only empty slots are filled, so values set earlier win. When all three are
                // empty, all three get the planned date.
                if (quantifications[i].Length == 0)
                    quantifications[i] = planned.ToShortDateString();
            }
            Display(EstimateKind.Time, "Time (dates)");
        }

        public void DisplayCost()
        {
            Display(EstimateKind.Cost, "Cost");
        }

        public void DisplayUncertainty()
        {
            Display(EstimateKind.Uncertainty, "Uncertainty (0.00 - 1.00)");
        }

        public void DisplayBenefit()
        {
            Display(EstimateKind.Benefit, "Benefit");
        }

        private void Display(EstimateKind kind, string quantificationCaption)
        {
            // This runs before the form is built, so the form opens with consistent values. For
            // Time it can already raise non-working-day prompts. It runs even when the
            // documentation is read-only.
            if (automaticConsistency)
                MakeConsistent(kind, Probable);
            using (RiskDocumentationForm form = new RiskDocumentationForm(this, kind, quantificationCaption))
            {
                // ShowDialog blocks until the form closes. Any other way of closing, such as
                // Cancel or the window's close box, counts as not OK.
                dialogResultOK = form.ShowDialog() == DialogResult.OK;
            }
        }

        #endregion

        /// <summary>
        /// The dialog: it shows the documentation's values and, on OK, writes back what the user
        /// left. With automatic consistency, leaving a quantification keeps it and moves the other
        /// estimates.
        /// </summary>
        private class RiskDocumentationForm : Form
        {
            private readonly RiskDocumentation documentation;
            private readonly EstimateKind kind;
            private readonly RichTextBox[] texts = new RichTextBox[4];
            private readonly RichTextBox[] evaluationBoxes = new RichTextBox[3];
            private readonly TextBox[] quantificationBoxes = new TextBox[3];
            private readonly RichTextBox actions;
            private readonly CheckBox consistency = new CheckBox();
            /// <summary>
            /// Holds the index of the quantification box the user last typed in. It starts at
            /// Probable to match the check Display makes, and it decides which estimate ok_Click
            /// keeps.
            /// </summary>
            private int lastEdited = Probable;

            public RiskDocumentationForm(RiskDocumentation documentation, EstimateKind kind, string quantificationCaption)
            {
                this.documentation = documentation;
                this.kind = kind;
                Text = "Risk documentation";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                StartPosition = FormStartPosition.CenterScreen;
                ClientSize = new Size(660, 596);

                Label title = new Label();
                title.Text = documentation.label;
                title.Font = new Font(Font, FontStyle.Bold);
                title.SetBounds(12, 10, 636, 20);
                Controls.Add(title);

                string[] names = { "Definition", "Challenges", "Situation", "Assumptions" };
                string[] values = { documentation.definition, documentation.challenges, documentation.situation, documentation.assumptions };
                // Two columns 324 pixels apart and two rows 112 apart: i % 2 picks the column and
                // i / 2 the row. Definition therefore sits top left and assumptions bottom right.
                for (int i = 0; i < 4; i++)
                    texts[i] = AddText(names[i], values[i], 12 + (i % 2) * 324, 36 + (i / 2) * 112, 312, 84);

                AddLabel("Evaluation", 96, 264, 300);
                AddLabel(quantificationCaption, 508, 264, 140);
                string[] estimates = { "Best", "Probable", "Worst" };
                for (int i = Best; i <= Worst; i++)
                {
                    // Rows are 56 pixels apart, with tops at 284, 340 and 396 for best, probable
                    // and worst.
                    int top = 284 + i * 56;
                    AddLabel(estimates[i], 12, top + 4, 80);
                    evaluationBoxes[i] = AddBox(documentation.evaluations[i], 96, top, 400, 48);
                    evaluationBoxes[i].Name = estimates[i] + "Evaluation";
                    TextBox quantification = new TextBox();
                    quantification.Name = estimates[i] + "Quantification";
                    quantification.Text = documentation.quantifications[i];
                    // Quantification boxes lock when the whole documentation is read-only or when
                    // only the quantifications are. Evaluation boxes lock only in the first case.
                    quantification.ReadOnly = documentation.readOnly || documentation.quantificationsReadOnly;
                    quantification.SetBounds(508, top, 140, 22);
                    // A for loop shares one variable across iterations, so each handler needs its
                    // own copy. Without the copy, every handler would see 3 and index past the
                    // arrays.
                    int index = i;
                    // The handlers are attached after Text is set, so filling the box here does
                    // not count as an edit.
                    quantification.TextChanged += delegate { lastEdited = index; };
                    // Reordering happens when focus leaves a box, not on each keystroke.
                    quantification.Leave += delegate { KeepConsistent(index); };
                    quantificationBoxes[i] = quantification;
                    Controls.Add(quantification);
                }
                actions = AddText("Proposed corrective actions", documentation.proposedCorrectiveActions, 12, 452, 636, 84);

                consistency.Text = "Keep the three estimates consistent";
                consistency.Checked = documentation.automaticConsistency;
                consistency.Enabled = !documentation.readOnly;
                consistency.SetBounds(12, 562, 300, 22);
                Controls.Add(consistency);

                Button ok = new Button();
                ok.Text = "OK";
                ok.SetBounds(492, 560, 75, 24);
                // The OK button has no DialogResult of its own. ok_Click sets DialogResult after
                // writing the values back, and that closes the dialog.
                ok.Click += ok_Click;
                Controls.Add(ok);
                AcceptButton = ok;

                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(573, 560, 75, 24);
                Controls.Add(cancel);
                CancelButton = cancel;
            }

            private void AddLabel(string text, int left, int top, int width)
            {
                Label label = new Label();
                label.Text = text;
                label.SetBounds(left, top, width, 18);
                Controls.Add(label);
            }

            private RichTextBox AddText(string caption, string value, int left, int top, int width, int height)
            {
                AddLabel(caption, left, top, width);
                RichTextBox box = AddBox(value, left, top + 20, width, height);
                box.Name = caption.Replace(" ", string.Empty);
                return box;
            }

            private RichTextBox AddBox(string value, int left, int top, int width, int height)
            {
                RichTextBox box = new RichTextBox();
                // RTF values load with their formatting and plain text loads as text. On OK both
                // are read back as RTF.
                if (IsRtf(value))
                    box.Rtf = value;
                else
                    box.Text = value;
                box.ReadOnly = documentation.readOnly;
                box.SetBounds(left, top, width, height);
                Controls.Add(box);
                return box;
            }

            private void KeepConsistent(int kept)
            {
                // Reads the checkbox rather than the stored setting, so ticking or clearing it
                // takes effect at once.
                if (!consistency.Checked)
                    return;
                // The box contents go into the shared array first, because MakeConsistent works
                // only on that array.
                for (int i = Best; i <= Worst; i++)
                    documentation.quantifications[i] = quantificationBoxes[i].Text;
                documentation.MakeConsistent(kind, kept);
                // Writing the boxes back fires their TextChanged handlers, which leave lastEdited
                // at the last box written. The next line restores it.
                for (int i = Best; i <= Worst; i++)
                    quantificationBoxes[i].Text = documentation.quantifications[i];
                lastEdited = kept;
            }

            private void ok_Click(object sender, EventArgs e)
            {
                if (!documentation.readOnly)
                {
                    // Texts are stored as RTF even when they came in as plain text, so a caller
                    // that wants plain text uses the PlainText getters.
                    documentation.definition = texts[0].Rtf;
                    documentation.challenges = texts[1].Rtf;
                    documentation.situation = texts[2].Rtf;
                    documentation.assumptions = texts[3].Rtf;
                    for (int i = Best; i <= Worst; i++)
                        documentation.evaluations[i] = evaluationBoxes[i].Rtf;
                    documentation.proposedCorrectiveActions = actions.Rtf;
                    documentation.automaticConsistency = consistency.Checked;
                    // Reorders once more around the last edited estimate. This covers an edit
                    // whose Leave has not run, as when Enter triggers the accept button while
                    // focus stays in a box.
                    if (!documentation.quantificationsReadOnly)
                        KeepConsistent(lastEdited);
                    // Copies the boxes again so their text is stored even when KeepConsistent was
                    // skipped or returned early because the checkbox was cleared.
                    for (int i = Best; i <= Worst; i++)
                        documentation.quantifications[i] = quantificationBoxes[i].Text;
                }
                // This is set in read-only mode as well, so DialogResultOK is true even though
                // nothing was written.
                DialogResult = DialogResult.OK;
            }
        }
    }
}
