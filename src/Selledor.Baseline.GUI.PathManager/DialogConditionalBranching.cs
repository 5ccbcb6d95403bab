/*
 * Runs a modal dialog in which the user picks, for one anchor of a task or milestone, an ordered
 * set of outgoing associations and the dates that split time between them.
 * DoDialogConditionalBranching checks the existing branching, groups the associations by source
 * anchor, places anchor markers on the step view selector and shows the form; choosing a marker
 * loads that anchor's rows into the list view. The ordered associations and dates for each anchor
 * live in dictionaries, and the current lists are those same list objects, so check, reorder and
 * date edits stay with their anchor when the marker changes. Throughout, the date count is one
 * less than the association count, and date i is the boundary between association i and
 * association i+1. OK checks the order, then copies the current lists into SelectedAssociations
 * and SelectedDates before the form controller is called.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Selledor.Utils;
    using Selledor.Baseline;
    using Selledor.Baseline.ProjectModel;
    using Selledor.Baseline.GUI.Common;

    public partial class DialogConditionalBranching : System.Windows.Forms.Form
    {
        /// <summary>
        /// Text shown in the index, begin and end cells of rows that are not part of the branching.
        /// </summary>
        const string NO_INFO = "-";
        IFormController<DialogConditionalBranching> formController;
        AnchorContainerInfo anchorContainer;
        List<AssociationInfo> selectedAssociations;
        /// <summary>
        /// Existing branching associations that were not in the associations passed in; their rows
        /// get a "not in diagram" suffix.
        /// </summary>
        List<AssociationInfo> phantomAssociations;
        List<DateTime> dateListPreChange;
        List<DateTime> selectedDates;
        /// <summary>
        /// Every association whose source is the key anchor, phantoms included; this is the full
        /// set of rows offered for that anchor.
        /// </summary>
        Dictionary<AnchorInfo, List<AssociationInfo>> dicAnchors;
        /// <summary>
        /// Boundary dates for each anchor's branching, kept in strictly increasing order; the list
        /// holds one entry fewer than the matching ordered association list.
        /// </summary>
        Dictionary<AnchorInfo, List<DateTime>> dicAnchorDates;
        /// <summary>
        /// Checked associations for each anchor, in branching order; list index i matches list view
        /// row i.
        /// </summary>
        Dictionary<AnchorInfo, List<AssociationInfo>> dicAnchorOrderedAssociations;
        /// <summary>
        /// Points at the dictionary list of the marker being shown, not at a copy.
        /// </summary>
        List<DateTime> currentDateList;
        List<AssociationInfo> currentOrderedList;
        /// <summary>
        /// Set only while an in-cell editor is open, so the combo and date pickers write into the
        /// lists only for changes the user makes.
        /// </summary>
        bool bComboWatchForChange;
        ListViewItem itemEditing;
        /// <summary>
        /// Blocks listView_ItemChecked while rows are being added or moved in code, so those
        /// changes are not treated as user checks.
        /// </summary>
        bool bIgnoreCheckedItem;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.GroupBox groupBoxTask;
        private StepViewSelectorTaskControl stepViewSelector;
        private System.Windows.Forms.GroupBox groupBoxAssociations;
        private ListViewEx listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.DateTimePicker dateTimeBegin;
        private System.Windows.Forms.ComboBox comboBoxIndex;
        private System.Windows.Forms.DateTimePicker dateTimeEnd;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;

        /// <summary>
        /// Creates a new dialog to view and edit conditional branchings.
        /// </summary>
        public DialogConditionalBranching()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }
        /// <summary>
        /// The associations rendered by the user.
        /// </summary>
        public List<AssociationInfo> SelectedAssociations
        {
            get
            {
                return this.selectedAssociations;
            }
        }
        /// <summary>
        /// Dates selected by the user.
        /// </summary>
        public List<DateTime> SelectedDates
        {
            get
            {
                return this.selectedDates;
            }
        }

        IFormController<DialogConditionalBranching> FormController
        {
            get
            {
                return this.formController;
            }
        }

        List<DateTime> CurrentDateList
        {
            get
            {
                return this.currentDateList;
            }
        }

        /// <summary>
        /// Returns the dictionary's own list for the current anchor, so Add, Remove and index
        /// writes made through it change that anchor's stored branching.
        /// </summary>
        List<AssociationInfo> CurrenOrderedAssociationList
        {
            get
            {
                return this.currentOrderedList;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an anchor that is not in the container passed to the
        /// dialog.
        /// </summary>
        List<DateTime> DateListFor(AnchorInfo anchor)
        {
            return this.dicAnchorDates[anchor];
        }

        List<AssociationInfo> OrderedAssociationListFor(AnchorInfo anchor)
        {
            return this.dicAnchorOrderedAssociations[anchor];
        }

        /// <summary>
        /// Shows the dialog to view, add and edit conditional branchings.
        /// </summary>
        /// <param name="formController"> Form controller that returns the list of allowed transitions. </param>
        /// <param name="anchorContainer"> AnchorContainerInfo is the task that was clicked on in the diagram. </param>
        /// <param name="associations">It is the list the <see cref="AssociationInfo"/> associated with the container. </param>
        /// <param name="existingBranchingAssociations">Existing conditional branchings to which the dialog is initialized. </param>
        /// <param name="existingBranchingDates">Existing conditional branchings to which the dialog is initialized.</param>
        /// <param name="colorContainer1">Color used to render the task and milestones. </param>
        /// <param name="colorContainer2">Second Color used to render the milestones.</param>
        public DialogResult DoDialogConditionalBranching(IFormController<DialogConditionalBranching> formController, AnchorContainerInfo anchorContainer, IList<AssociationInfo> associations,
                                                          IList<AssociationInfo> existingBranchingAssociations, IList<DateTime> existingBranchingDates, Color colorContainer1, Color colorContainer2)
        {
            // Milestones and tasks share the same two colors; the other overload then does all the
            // setup and shows the form.
            stepViewSelector.ColorMilestone = colorContainer1;
            stepViewSelector.ColorMilestone2 = colorContainer2;
            stepViewSelector.ColorTask = colorContainer1;
            stepViewSelector.ColorTask2 = colorContainer2;
            return DoDialogConditionalBranching(formController, anchorContainer, associations, existingBranchingAssociations, existingBranchingDates);
        }

        /// <summary>
        /// Shows the dialog to view, add and edit conditional branchings.
        /// </summary>
        /// <param name="formController"> Form controller to return allowed transitions. </param>
        /// <param name="anchorContainer"> AnchorContainerInfo is the task that was clicked on in the diagram. </param>
        /// <param name="associations">It is the list the <see cref="AssociationInfo"/> associated with the container. </param>
        /// <param name="existingBranchingAssociations">Existing conditional branchings to which the dialog is initialized. </param>
        /// <param name="existingBranchingDates">Existing conditional branchings to which the dialog is initialized.</param>
        public DialogResult DoDialogConditionalBranching(IFormController<DialogConditionalBranching> formController, AnchorContainerInfo anchorContainer, IList<AssociationInfo> associations,
                                                         IList<AssociationInfo> existingBranchingAssociations, IList<DateTime> existingBranchingDates)
        {
            // The selected lists are created here and filled only by cmdOK_Click, so after Cancel
            // they stay empty.
            this.formController = formController;
            this.anchorContainer = anchorContainer;
            selectedAssociations = new List<AssociationInfo>();
            selectedDates = new List<DateTime>();
            dateListPreChange = new List<DateTime>();
            phantomAssociations = new List<AssociationInfo>();

            IList<AnchorInfo> anchors = anchorContainer.Anchors;
            dicAnchorDates = new Dictionary<AnchorInfo, List<DateTime>>();
            dicAnchorOrderedAssociations = new Dictionary<AnchorInfo, List<AssociationInfo>>();

            // Pre-check parameters
            if (existingBranchingAssociations.Count != 0 || existingBranchingDates.Count != 0)
            {
                // A valid branching with n associations has n - 1 boundaries. For example, 3
                // associations need 2 dates, and an association list with no dates is rejected.
                if (existingBranchingAssociations.Count - 1 != existingBranchingDates.Count)
                {
                    throw new ArgumentException("Date and associations list must be empty, or have associations.count - 1 = dates.count ");
                }
            }

            // Pre-check parameters
            AnchorInfo existingBranchingAnchor = null;
            // Each association is compared with the first, so the loop throws as soon as a
            // different source appears; when the list is empty the anchor stays null.
            for (int i = 0; i < existingBranchingAssociations.Count; i++)
            {
                if (existingBranchingAssociations[i].From != existingBranchingAssociations[0].From)
                {
                    throw new ArgumentException("Existing associations must have the same source");
                }
                existingBranchingAnchor = existingBranchingAssociations[i].From;
            }

            // Dates must rise strictly; two equal neighbouring dates throw as well.
            for (int i = 0; i < existingBranchingDates.Count - 1; i++)
            {
                if (existingBranchingDates[i] >= existingBranchingDates[i + 1])
                {
                    throw new ArgumentException("Date list must be in order");
                }
            }

            dicAnchors = new Dictionary<AnchorInfo, List<AssociationInfo>>();
            List<AssociationInfo> list;
            foreach (AnchorInfo anchor in anchors)
            {
                list = new List<AssociationInfo>();
                foreach (AssociationInfo association in associations)
                {
                    if (association.From == anchor)
                    {
                        list.Add(association);
                    }
                }
                // Perform the merging of the existing conditional branchings within the merged subtask associations
                foreach (AssociationInfo association in existingBranchingAssociations)
                {
                    // An existing branching association that is missing from the associations
                    // passed in is still offered as a row and is marked as a phantom.
                    if (association.From == anchor && !associations.Contains(association))
                    {
                        list.Add(association);
                        phantomAssociations.Add(association);
                    }
                }
                dicAnchors[anchor] = list;
                dicAnchorDates[anchor] = new List<DateTime>();
                dicAnchorOrderedAssociations[anchor] = new List<AssociationInfo>();

                // We need existing branching information on the anchor same as existing associations from which the information was sent.
                if (existingBranchingAnchor == anchor)
                {
                    dicAnchorDates[anchor].AddRange(existingBranchingDates);
                    dicAnchorOrderedAssociations[anchor].AddRange(existingBranchingAssociations);
                }
            }

            // The flag passed is true when the container has only one anchor.
            stepViewSelector.ResetMarkers(anchorContainer.Anchors.Count == 1);
            if (anchors.Count >= 2)
            {
                // Markers go only on the inner anchors, 1 to Count - 2, placed by their position
                // relative to the last anchor's position, which is taken as the full length.
                for (int i = 1; i < anchorContainer.Anchors.Count - 1; i++)
                {
                    stepViewSelector.AddMarker(ToPixel(anchorContainer.Anchors[anchorContainer.Anchors.Count - 1].Position, anchorContainer.Anchors[i].Position));
                }
                groupBoxTask.Text = String.Format(Properties.Resources.dialogBranching_taskTitle, AnchorContainer.Name);
            }
            else
            {
                groupBoxTask.Text = String.Format(Properties.Resources.dialoglBranching_milestoneTitle, AnchorContainer.Name);
            }
            // The marker is chosen before ShowDialog; LoadListView fills the list view from the
            // MarkerSelected handler.
            this.stepViewSelector.SelectedMarker = BestAnchorForMakingAssociations(anchorContainer, existingBranchingAssociations);
            this.Text = this.Text + " - " + AnchorContainer.Name;
            // The dialog's result comes from cmdOK_Click setting OK, or from the designer's Cancel
            // result on cmdCancel.
            return base.ShowDialog();
        }

        private int BestAnchorForMakingAssociations(AnchorContainerInfo anchorContainer, IList<AssociationInfo> existingBranchingAssociations)
        {
            // This value is replaced in both branches below.
            int bestAnchor = anchorContainer.Anchors.Count - 1; // By default we will assume the last anchor, because it is the only one that can only have the termination as end point.
            if (existingBranchingAssociations.Count > 0)
            {
                // We pick the first anchor from the existing branchings, because that is all we'll recieve in order to show the available associations for the dialog.
                bestAnchor = existingBranchingAssociations[0].From.AnchorContainer.Anchors.IndexOf(existingBranchingAssociations[0].From);
            }
            else
            {
                // With no existing branching, the anchor with the most associations wins, and a
                // tie goes to the later anchor because of >=. For example, counts of 2, 3 and 3
                // give index 2.
                bestAnchor = 0;
                int max = dicAnchors[anchorContainer.Anchors[0]].Count;
                for (int i = 0; i < anchorContainer.Anchors.Count; i++)
                {
                    int count = dicAnchors[anchorContainer.Anchors[i]].Count;
                    if (count >= max)
                    {
                        max = count;
                        bestAnchor = i;
                    }
                }
            }
            return bestAnchor;
        }

        /// <summary>
        /// AnchorContainerInfo is the task that was clicked on in the diagram.
        /// </summary>
        public AnchorContainerInfo AnchorContainer
        {
            get
            {
                return this.anchorContainer;
            }
        }

        /// <summary>
        /// Converts the specified length and location into pixel location to render the marker on the screen.
        /// </summary>
        /// <param name="length">Length of the task division.</param>
        /// <param name="location">Location of the marker within the length.</param>
        /// <returns>Pixel length on the screen.</returns>
        protected int ToPixel(long length, long location)
        {
            // The multiplication runs in long before the division, which then truncates. For
            // example, a width of 300, a length of 1000 and a location of 250 give 75 pixels. A
            // length of zero throws DivideByZeroException.
            long p = location * stepViewSelector.Width / length;
            return (int)p;
        }

        private void stepViewSelector_MarkerSelected(object sender, MarkerEventArgs e)
        {
            // Negative marker numbers are ignored, so the list view keeps its current rows.
            if (e.Marker >= 0)
            {
                LoadListView(e.Marker);
            }
        }

        private void LoadListView(int iMarkerNumber)
        {
            AnchorInfo anchor = this.AnchorContainer.Anchors[iMarkerNumber];
            // Rows are rebuilt in two parts: first the checked associations in branching order,
            // then the remaining associations as unchecked rows.
            listView.Items.Clear();
            this.currentDateList = DateListFor(anchor);
            this.currentOrderedList = OrderedAssociationListFor(anchor);

            // Setting Checked below raises ItemChecked, so the handler has to ignore these changes
            // made in code.
            bIgnoreCheckedItem = true;
            for (int i = 0; i < CurrenOrderedAssociationList.Count; i++)
            {
                AssociationInfo association = CurrenOrderedAssociationList[i];
                ListViewItem item = listView.Items.Add(association.To.AnchorContainer.Name + (phantomAssociations.Contains(association) ? " " + Properties.Resources.dialogBranching_notInDiagram : (string)string.Empty));
                // The index column is 1-based.
                item.SubItems.Add((i + 1).ToString());
                item.SubItems.Add(NO_INFO);
                item.SubItems.Add(NO_INFO);
                item.Checked = true;
                item.Tag = association;
            }

            foreach (AssociationInfo association in dicAnchors[anchor])
            {
                if (!CurrenOrderedAssociationList.Contains(association))
                {
                    ListViewItem item = listView.Items.Add(association.To.AnchorContainer.Name + (phantomAssociations.Contains(association) ? " " + Properties.Resources.dialogBranching_notInDiagram : (string)string.Empty));
                    item.SubItems.Add(NO_INFO);
                    item.SubItems.Add(NO_INFO);
                    item.SubItems.Add(NO_INFO);
                    item.Tag = association;
                }
            }
            bIgnoreCheckedItem = false;
            // Fills the begin and end cells of the ordered rows from the anchor's dates.
            ConfigureDatesRanges();
        }

        private void listView_SubItemClicked(object sender, SubItemEventArgs e)
        {
            // The clicked row is kept so that the editors' change handlers know which row and
            // which date index to update.
            itemEditing = e.Item;
            switch (e.SubItem)
            {
                case 0: // Fired when the association name is clicked
                    break;

                case 1: // Fired to handle the dropdown list of the index column.
                    // Only ordered rows can be reordered; unchecked rows further down open no
                    // editor.
                    if (e.Item.Index >= CurrenOrderedAssociationList.Count)
                    {
                        break;
                    }
                    comboBoxIndex.Items.Clear();
                    for (int i = 0; i < CurrenOrderedAssociationList.Count; i++)
                    {
                        // Positions 1 to n are offered, one for each ordered association.
                        comboBoxIndex.Items.Add(i + 1);
                    }
                    // The combo's selection is set while the watch flag is still false, so
                    // comboBoxIndex_SelectedIndexChanged ignores this preselection.
                    comboBoxIndex.SelectedIndex = e.Item.Index;
                    bComboWatchForChange = true;
                    this.listView.StartEditing(comboBoxIndex, e.Item, e.SubItem);
                    break;

                case 2:
                    // A begin date exists only for ordered rows after the first. For row k it is
                    // date k - 1.
                    if (e.Item.Index > 0 && e.Item.Index < CurrenOrderedAssociationList.Count)// We don't allow changing the -infinite ending range of this association.
                    {
                        dateListPreChange.Clear();
                        dateListPreChange.AddRange(CurrentDateList);
                        // The limits are first widened to the full picker range, so that setting
                        // the new MinDate or MaxDate cannot clash with the bounds left over from a
                        // previous edit.
                        dateTimeBegin.MinDate = DateTimePicker.MinimumDateTime;
                        dateTimeBegin.MaxDate = DateTimePicker.MaximumDateTime;
                        // The new date must stay strictly between its neighbours. For example,
                        // with dates of 10, 20 and 30 January, editing row 2 shows 20 January and
                        // allows 11 to 29 January.
                        if (e.Item.Index - 2 >= 0)
                        {
                            DateTime previousDate = CurrentDateList[e.Item.Index - 2];
                            dateTimeBegin.MinDate = previousDate.AddDays(1);
                        }
                        if (e.Item.Index < currentDateList.Count)
                        {
                            DateTime nextDate = CurrentDateList[e.Item.Index];
                            dateTimeBegin.MaxDate = nextDate.AddDays(-1);
                        }
                        dateTimeBegin.Value = CurrentDateList[e.Item.Index - 1];
                        // The flag is raised only after Value is set, so the starting value is not
                        // written back as an edit.
                        bComboWatchForChange = true;
                        this.listView.StartEditing(dateTimeBegin, e.Item, e.SubItem);
                        dateTimeBegin.Focus();
                    }
                    break;

                case 3:
                    // An end date exists for every ordered row but the last. For row k it is date
                    // k, bounded by dates k - 1 and k + 1.
                    if (e.Item.Index < CurrenOrderedAssociationList.Count - 1)// We don't allow changing the +infinite ending range of this association.
                    {
                        dateListPreChange.Clear();
                        dateListPreChange.AddRange(CurrentDateList);
                        dateTimeEnd.MinDate = DateTimePicker.MinimumDateTime;
                        dateTimeEnd.MaxDate = DateTimePicker.MaximumDateTime;
                        if (e.Item.Index - 1 >= 0)
                        {
                            DateTime previousDate = CurrentDateList[e.Item.Index - 1];
                            dateTimeEnd.MinDate = previousDate.AddDays(1);
                        }
                        if (e.Item.Index + 1 < currentDateList.Count)
                        {
                            DateTime nextDate = CurrentDateList[e.Item.Index + 1];
                            dateTimeEnd.MaxDate = nextDate.AddDays(-1);
                        }
                        // The end of row k and the begin of row k + 1 are the same list entry.
                        dateTimeEnd.Value = CurrentDateList[e.Item.Index];
                        bComboWatchForChange = true;
                        this.listView.StartEditing(dateTimeEnd, e.Item, e.SubItem);
                        dateTimeEnd.Focus();
                    }
                    break;
            }
        }

        private void listView_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
        {
            // Sometimes, this function will be called when the ListView control has been disassembled.
            if (e.Item.SubItems.Count != 4)
            {
                return;
            }
            if (bIgnoreCheckedItem)
            {
                return;
            }
            // Moving rows with Remove and Insert can raise ItemChecked again, so the handler
            // blocks re-entry until it ends.
            this.bIgnoreCheckedItem = true;
            if (e.Item.Checked)
            {
                // A newly checked association goes last in the order, and its row moves right
                // after the other ordered rows.
                CurrenOrderedAssociationList.Add((AssociationInfo)e.Item.Tag);
                SwitchListViewItems(e.Item.Index, CurrenOrderedAssociationList.Count - 1);
                // A boundary is added only once there are two or more associations. The first
                // boundary is today, and each later one is a day after the last; for example, a
                // last boundary of 5 March adds 6 March.
                if (CurrenOrderedAssociationList.Count > 1)
                {
                    if (CurrentDateList.Count == 0)
                    {
                        CurrentDateList.Add(DateTime.Today);

                    }
                    else
                    {
                        CurrentDateList.Add(CurrentDateList[CurrentDateList.Count - 1].AddDays(1));
                    }
                }
            }
            else
            {
                CurrenOrderedAssociationList.Remove((AssociationInfo)e.Item.Tag);
                if (CurrentDateList.Count > 0)
                {
                    // Unchecking row k removes its end boundary, date k. The last row has no end
                    // boundary, so it loses its begin boundary, the final date. Either way, one
                    // date fewer than associations is kept.
                    if (e.Item.Index < CurrentDateList.Count)
                    {
                        CurrentDateList.RemoveAt(e.Item.Index);
                    }
                    else
                    {
                        CurrentDateList.RemoveAt(CurrentDateList.Count - 1);
                    }
                }
                // The row moves to the first unchecked position, which is the new ordered count.
                SwitchListViewItems(e.Item.Index, CurrenOrderedAssociationList.Count);
                e.Item.SubItems[1].Text = NO_INFO;
                e.Item.SubItems[2].Text = NO_INFO;
                e.Item.SubItems[3].Text = NO_INFO;
            }
            ConfigureDatesRanges();
            bIgnoreCheckedItem = false;
        }

        private void ConfigureDatesRanges()
        {
            // With nothing checked there is no date range to show, so the method returns at once.
            if (CurrenOrderedAssociationList.Count == 0)
            {
                return;
            }
            // Show or configure the dates
            for (int i = 0; i < CurrentDateList.Count; i++)
            {
                listView.Items[i].SubItems[3].Text = FormatDate(CurrentDateList[i]);
                listView.Items[i + 1].SubItems[2].Text = listView.Items[i].SubItems[3].Text;
            }
            listView.Items[0].SubItems[2].Text = Properties.Resources.dialogConditionalBranching_nInfinite;
            // The row at index dates.Count is the last ordered row, whose range is open-ended.
            listView.Items[CurrentDateList.Count].SubItems[3].Text = Properties.Resources.dialogConditionalBranching_pInfinite;
        }


        private void SwitchListViewItems(int iIndex1, int iIndex2)
        {
            var item1 = listView.Items[iIndex1];
            // Removing the row first shifts later rows up, so inserting at iIndex2 leaves the row
            // at final index iIndex2 whichever direction it moves.
            listView.Items.Remove(item1);
            listView.Items.Insert(iIndex2, item1);

            // Only the ordered rows are renumbered; unchecked rows keep their dash.
            for (int i = 0; i < CurrenOrderedAssociationList.Count; i++)
            {
                ListViewItem item = listView.Items[i];
                item.SubItems[1].Text = (item.Index + 1).ToString();
            }
        }

        private void listView_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
        {
            // The watch flag is cleared, so value changes made in code while no editor is open do
            // not change the lists.
            itemEditing = null;
            bComboWatchForChange = false;
        }

        private String FormatDate(DateTime dateTime)
        {
            return dateTime.ToShortDateString();
        }

        enum DialogConditionalBranchingMessageBox { NotEnoughAssociations, DateOrderError }

        private bool ValidateDialog()
        {
            // A branching needs two or more associations, checked before the dates are checked for
            // order.
            if (CurrenOrderedAssociationList.Count < 2)
            {
                ShowMessagebox(DialogConditionalBranchingMessageBox.NotEnoughAssociations);
                return false;
            }
            for (int i = 0; i < CurrentDateList.Count - 1; i++)
            {
                if (CurrentDateList[i] >= CurrentDateList[i + 1])
                {
                    ShowMessagebox(DialogConditionalBranchingMessageBox.DateOrderError);
                    return false;
                }
            }
            return true;
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            bool validated = ValidateDialog();

            if (validated)
            {
                // The public lists are filled before OnOk, so the controller can read
                // SelectedAssociations and SelectedDates from the dialog it is given.
                this.selectedAssociations.Clear();
                selectedAssociations.AddRange(CurrenOrderedAssociationList);
                this.selectedDates.Clear();
                selectedDates.AddRange(CurrentDateList);

                try
                {
                    // The controller rejects the result by throwing FormControllerException, which
                    // keeps the dialog open.
                    FormController.OnOk(this);
                    validated = true;
                }
                catch (FormControllerException exception)
                {
                    ShowMessagebox(exception);
                    // The named control is looked up only among the form's direct child controls.
                    if (Controls.ContainsKey(exception.ControlAffectedName))
                    {
                        Controls[exception.ControlAffectedName].Focus();
                    }
                    validated = false;
                }
            }

            if (validated)
            {
                // cmdOK sets no DialogResult in the designer, so the form closes with OK only
                // through this line.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private System.Windows.Forms.DialogResult ShowMessagebox(DialogConditionalBranchingMessageBox messageBox)
        {
            // Both overloads return Cancel whatever the user clicks in the message box.
            DialogResult result = DialogResult.Cancel;
            switch (messageBox)
            {
                case DialogConditionalBranchingMessageBox.NotEnoughAssociations:
                    PathManagerMessageBox.Show(Properties.Resources.dialogConditionalBranching_conditionalBranchingNeedsTwoOrMoreAssociations,
                                                 string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    break;

                case DialogConditionalBranchingMessageBox.DateOrderError:
                    PathManagerMessageBox.Show(Properties.Resources.dialogConditionalBranching_dateConditionsMustBeOrdered,
                                                string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    break;

            }
            return result;

        }

        private System.Windows.Forms.DialogResult ShowMessagebox(FormControllerException ex)
        {
            DialogResult result = DialogResult.Cancel;
            PathManagerMessageBox.Show(ex.Message,
                                         string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return result;

        }

        private void DialogConditionalBranching_Load(object sender, System.EventArgs e)
        {
            // The ItemChecked handler is attached only once the form loads, so ItemChecked events
            // raised before that reach no handler.
            listView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
        }

        private void comboBoxIndex_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!bComboWatchForChange)
            {
                return;
            }
            // Clearing the items of the combo can leave it with no selection; that case is
            // ignored.
            if (this.comboBoxIndex.SelectedIndex < 0)
            {
                return;
            }
            // The chosen position is a 0-based row index, matching the 1-based number shown.
            ListViewItem itemSwtich = listView.Items[comboBoxIndex.SelectedIndex];
            for (var i = 0; i < 1; i++)
            {
                string strTemp = itemEditing.SubItems[i].Text;
                itemEditing.SubItems[i].Text = itemSwtich.SubItems[i].Text;
                itemSwtich.SubItems[i].Text = strTemp;
            }

            // The two rows swap their association tags so that each tag matches the swapped name.
            object tag = itemEditing.Tag;
            itemEditing.Tag = itemSwtich.Tag;
            itemSwtich.Tag = tag;

            // The two associations swap places in the branching order, while the dates stay in
            // position, so each association takes the other's date range.
            AssociationInfo assoc = CurrenOrderedAssociationList[itemSwtich.Index];
            CurrenOrderedAssociationList[itemSwtich.Index] = CurrenOrderedAssociationList[itemEditing.Index];
            CurrenOrderedAssociationList[itemEditing.Index] = assoc;
            // The editor closes as soon as a new position is picked.
            listView.EndEditing(false);
        }

        private void dateTimeBegin_ValueChanged(object sender, System.EventArgs e)
        {
            if (!bComboWatchForChange)
            {
                return;
            }
            String formatted = FormatDate(dateTimeBegin.Value);
            DateTime formattedDate = dateTimeBegin.Value;

            // Row k's begin date is boundary k - 1, which is also the end date of row k - 1, so
            // both cells are updated.
            CurrentDateList[itemEditing.Index - 1] = formattedDate;
            listView.Items[itemEditing.Index].SubItems[2].Text = formatted;
            listView.Items[itemEditing.Index - 1].SubItems[3].Text = formatted;
        }

        private void dateTimeEnd_ValueChanged(object sender, System.EventArgs e)
        {
            if (!bComboWatchForChange)
            {
                return;
            }
            String formatted = FormatDate(dateTimeEnd.Value);
            // Row k's end date is boundary k, which is also the begin date of row k + 1.
            CurrentDateList[itemEditing.Index] = dateTimeEnd.Value;
            listView.Items[itemEditing.Index].SubItems[3].Text = formatted;
            listView.Items[itemEditing.Index + 1].SubItems[2].Text = formatted;
        }

    }
}
