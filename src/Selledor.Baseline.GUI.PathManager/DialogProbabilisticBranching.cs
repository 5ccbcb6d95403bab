/*
 * Lets the user choose which associations leaving one anchor of a task or milestone become
 * probabilistic branches, and give each a percentage. DoDialogProbabilisticBranching builds
 * dicAnchors (outgoing associations per anchor), seeds probabilities and checkedAssociations from
 * the initial values, sets up the marker strip and shows the form modally. Choosing a marker
 * refills the list, checking a row adds it to checkedAssociations and shows its stored
 * probability, and editing the third column updates probabilities. On OK, the checked rows must
 * number at least two and sum to exactly 100; they are then copied to SelectedAssociations before
 * the controller's OnOk runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.PathManager.Properties;

namespace Selledor.Baseline.GUI.PathManager
{
	/// <summary>
	/// Dialog that creates the branch structure
	/// </summary>
	public partial class DialogProbabilisticBranching : System.Windows.Forms.Form
	{
		#region Constructors (1) 

		public DialogProbabilisticBranching()
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Methods (31) 

		#region Public Methods (4) 

		/// <summary>
		/// Dialog that creates the probabilistic branches
		/// </summary>
		public DialogResult DoDialogProbabilisticBranching( IFormController<DialogProbabilisticBranching> formController, AnchorContainerInfo anchorContainer, IList<AssociationInfo> associations, Dictionary<AssociationInfo, double> probabilitiesInit, Color colorContainer1, Color colorContainer2 )
		{
			// Milestone and task colours get the same pair, so the strip looks the same for either
			// kind of container.
			stepViewSelector.ColorMilestone = colorContainer1;
			stepViewSelector.ColorMilestone2 = colorContainer2;
			stepViewSelector.ColorTask = colorContainer1;
			stepViewSelector.ColorTask2 = colorContainer2;
			return DoDialogProbabilisticBranching( formController, anchorContainer, associations, probabilitiesInit );
		}
        
		/// <summary>
		/// Dialog that creates the probabilistic branches
		/// </summary>
		public DialogResult DoDialogProbabilisticBranching( IFormController<DialogProbabilisticBranching> formController, AnchorContainerInfo anchorContainer, IList<AssociationInfo> associations, Dictionary<AssociationInfo, double> probabilitiesInit )
		{
			// All the state below is rebuilt on each call, so a reused dialog does not keep checks
			// or probabilities from an earlier run.
			this.formController = formController;
			
			this.anchorContainer = anchorContainer;
			IList<AnchorInfo> anchors = anchorContainer.Anchors;

			checkedAssociations = new List<AssociationInfo>();
			selectedAssociations = new List<AssociationInfo>();
			phantomAssociations = new List<AssociationInfo>();
			
			probabilities = new Dictionary<AssociationInfo, double>();

			// Every association with an initial probability starts checked, whichever anchor it
			// leaves from.
			foreach(KeyValuePair<AssociationInfo, double> assocProbability in probabilitiesInit)
			{
				probabilities[assocProbability.Key] = assocProbability.Value;
				checkedAssociations.Add(assocProbability.Key);
			}

			dicAnchors = new Dictionary<AnchorInfo, List<AssociationInfo>>();
			
			foreach(AnchorInfo anchor in anchors)
			{
				List<AssociationInfo> lstAssociations = new List<AssociationInfo>();

				// Matches by the association's From anchor being this anchor, so each association
				// lands in the list of the anchor it leaves.
				foreach(AssociationInfo association in associations)
				{
					if(association.From == anchor)
					{
						lstAssociations.Add(association);
					}
				}

				// Add the phantom associations, if it's the case
				foreach(KeyValuePair<AssociationInfo, double> assocProbability in probabilitiesInit)
				{
					// A "phantom" association has an initial probability but is not in the
					// associations list. It is still listed under its anchor and recorded so
					// LoadListView can mark it as not in the diagram.
					if(assocProbability.Key.From == anchor && !associations.Contains(assocProbability.Key))
					{
						lstAssociations.Add(assocProbability.Key);
						phantomAssociations.Add(assocProbability.Key);
					}
				}
				dicAnchors[anchor] = lstAssociations;
			}

			/// Step view stuff
			stepViewSelector.ResetMarkers(AnchorContainer.Anchors.Count==1);

			// Two or more anchors means a task, with a marker per anchor; one anchor means a
			// milestone.
			if(anchors.Count >=2)
			{
				// ResetMarkers has placed the first and last markers; only interior anchors are added here.
				// Each is placed relative to the last anchor's position.
				for(int iMarker=1; iMarker<anchors.Count-1; iMarker++)
				{
					// Marker pixels use the last anchor's position as the full length. For
					// example, with the last anchor at 1000 and an interior anchor at 250, ToPixel
					// gives 250 * Width / 1000.
					stepViewSelector.AddMarker(ToPixel(anchors[anchors.Count-1].Position, anchors[iMarker].Position));
				}
				groupBoxTask.Text = String.Format(Resources.dialogBranching_taskTitle, AnchorContainer.Name);
			}

			else
			{
				groupBoxTask.Text = String.Format(Resources.dialoglBranching_milestoneTitle, AnchorContainer.Name);
			}

			// Runs after dicAnchors is filled, because BestAnchorForMakingAssociations reads the
			// association counts from it.
			stepViewSelector.SelectedMarker = BestAnchorForMakingAssociations(anchorContainer, probabilitiesInit);		

			Text = Text + " - " + AnchorContainer.Name;
			return ShowDialog();
		}

		/// <summary>
		/// Find the best input anchor to start editing the associations:
		/// the anchor of the first already defined probability, if any,
		/// otherwise the last anchor with the most associations.
		/// Runs in O(numAnchors+numAssociations)
		/// </summary>
		/// <param name="anchorContainer">out anchor container</param>
		/// <param name="probabilitiesInit">dictionary with the already defined probabilities</param>
		private int BestAnchorForMakingAssociations(AnchorContainerInfo anchorContainer,
			Dictionary<AssociationInfo, double> probabilitiesInit)
		{
			// This starting value is replaced in both branches below.
			int iIndex = AnchorContainer.Anchors.Count-1;

			if(probabilitiesInit .Count > 0)
			{
				foreach(KeyValuePair<AssociationInfo, double> assocProbability in probabilitiesInit)
				{
					// Only the first entry the dictionary enumerates is used. The index is looked
					// up in the From anchor's own container.
					iIndex = assocProbability.Key.From.AnchorContainer.Anchors.IndexOf(assocProbability.Key.From);

					break;
				}
			} 

			else
			{
				iIndex = 0;
				// Ties go to the later anchor because of >=. For example, counts [2, 3, 3] give
				// index 2.
				int iSummary = dicAnchors[anchorContainer.Anchors[0]].Count;

				for(int iAnchor = 0; iAnchor < anchorContainer.Anchors.Count; iAnchor++)
				{
					int iSummaryTmp = dicAnchors[anchorContainer.Anchors[iAnchor]].Count;

					if(iSummaryTmp >= iSummary)
					{
						iSummary = iSummaryTmp;
						iIndex = iAnchor;
					}
				}
			}
			
			return iIndex;
		}
		#endregion Public Methods 

		#region Private Methods (27) 

		/// <summary>
		/// Returns the form controller
		/// </summary>
		private IFormController<DialogProbabilisticBranching> FormController
		{
			get
			{
				return formController;
			}
		}

		/// <summary>
		/// Returns the anchor container
		/// </summary>
		public AnchorContainerInfo AnchorContainer
		{
			get
			{
				return anchorContainer;
			}
		}

		/// <summary>
		/// Returns the probabilities
		/// </summary>
		public Dictionary<AssociationInfo, double> Probabilities
		{
			get
			{
				return probabilities;
			}
		}
		
		/// <summary>
		/// Returns the associations
		/// </summary>
		public List<AssociationInfo> SelectedAssociations
		{
			get
			{
				return selectedAssociations;
			}
		}

		/// <summary>
		/// Transforms a time position to a point (in pixels)
		/// </summary>
		protected int ToPixel(long length, long location)
		{
			// Multiplies before dividing in long arithmetic, so only the final result is
			// truncated. For example, 250 * 372 / 1000 = 93000 / 1000 = 93.
			long l = location * stepViewSelector.Width / length;
			return (int)l;
		}

		/// <summary>
		/// Load the listview, given the marker selected
		/// </summary>
		private void LoadListView(int iMarkerNumber)
		{
			// Shows only the associations leaving the chosen anchor, and the list is rebuilt on
			// every marker change.
			listView.Items.Clear();
			foreach(AssociationInfo assoc in dicAnchors[AnchorContainer.Anchors[iMarkerNumber]])
			{
				// Phantom associations get an extra resource label after the target container's
				// name.
				ListViewItem item = listView.Items.Add(assoc.To.AnchorContainer.Name+ (phantomAssociations.Contains(assoc)?" "+Resources.dialogBranching_notInDiagram:String.Empty));
				// A target container with one anchor is shown as a milestone; otherwise it is
				// shown as a task.
				item.SubItems.Add(assoc.To.AnchorContainer.Anchors.Count==1? Resources.dialoglBranching_milestoneTitle: Resources.nameTask);
				
				// The probability column starts as "-". For checked rows it is replaced when
				// Checked is set below and listView_ItemChecked runs.
				item.SubItems.Add(NO_INFO);
				// Tag must be set before Checked, because the ItemChecked handler casts Tag to
				// AssociationInfo.
				item.Tag = assoc;
				
				if(checkedAssociations.Contains(assoc))
				{
					item.Checked = true;
				}
			}
		}

		/// <summary>
		/// Validates if a string is a valid probability
		/// </summary>
		private bool ValidateParseProbability(string strProbability)
		{
			try
			{
				// Parse succeeds or throws, and any exception counts as invalid, so empty or
				// non-numeric text returns false.
				double.Parse(strProbability);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses a valid string to its probability value
		/// </summary>
		private double ParseProbability(string strProbability)
		{
			if(!ValidateParseProbability(strProbability))
			{
				// Unparseable text yields 0. listView_SubItemEndEditing checks validity first, so
				// this path does not overwrite a stored value there.
				return 0;
			}

			double d = 0;

			try
			{
				d = double.Parse(strProbability);
			}
			catch (Exception)
			{
			}

			return d;
		}

		/// <summary>
		/// Ok must assure that:
		///	- the number os selected associations must be >= 2
		///	- the sum of probabilities must be 100
		/// </summary>
		/// <returns>returns false if the ok failed</returns>
		private bool ValidateDialog()
		{
			decimal sumProbabilities = 0;
			int count = 0;
			// Only rows currently in the list are counted, which are the associations of the
			// selected marker's anchor.
			foreach(ListViewItem item in listView.Items)
			{
				if(item.Checked)
				{
					count++;
					// Summing in decimal means the total must be exactly 100. For example, 30 + 70
					// passes, but 33.3 + 66.6 = 99.9 fails.
					sumProbabilities += (decimal)probabilities[(AssociationInfo)item.Tag];
				}
			}

			// The count check comes first, so one checked row at 100 still reports too few
			// associations.
			if(count < 2)
			{
				ShowMessagebox(DialogProbabilisticBranchingMessageBox.NotEnoughAssociations);
				return false;
			}

			if(sumProbabilities != 100)
			{
				ShowMessagebox(DialogProbabilisticBranchingMessageBox.ProbabilitiesNot1);
				return false;
			}

			return true;
		}

		#region Enums (1) 

		/// <summary>
		/// Enumeration for the message box
		/// </summary>
		private enum DialogProbabilisticBranchingMessageBox
		{
			ProbabilitiesNot1,
			NotEnoughAssociations,
		}

		#endregion Enums 

		/// <summary>
		/// Format a double to be printed
		/// </summary>
		private string FormatProbability(double d)
		{
			// "0.####" gives at most four decimals and drops trailing zeros. For example, 50 shows
			// as "50" and 33.333333 as "33.3333".
			return d.ToString(PROBABILITY_FORMAT);
		}

		/// <summary>
		/// Message box help function
		/// </summary>
		private DialogResult ShowMessagebox(DialogProbabilisticBranchingMessageBox messageBox)
		{
			DialogResult dr = DialogResult.Cancel;

			switch(messageBox) 
			{
				
				case DialogProbabilisticBranchingMessageBox.ProbabilitiesNot1:
					// Only this case stores the button result; the other case returns the initial
					// Cancel.
					dr = PathManagerMessageBox.Show(
						Resources.dialogProbabilisticBranching_probabilitiesMustSum100,
						String.Empty,
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					break;                
                
				case DialogProbabilisticBranchingMessageBox.NotEnoughAssociations:
					PathManagerMessageBox.Show(
						Resources.dialogProbabilisticBranching_probabilisticBranchingNeedsTwoOrMoreAssociations,
						String.Empty,
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					break;                  
			}

			return dr;
		}
		
		/// <summary>
		/// MessageBox utility
		/// </summary>
		private DialogResult ShowMessagebox(FormControllerException ex)
		{
			DialogResult dr = DialogResult.Cancel;

			PathManagerMessageBox.Show (ex.Message, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
	
			return dr;
		}

		/// <summary>
		/// When a marker is selected, load the associations that leave
		/// from that anchor
		/// </summary>
		private void stepViewSelector_MarkerSelected(object sender, MarkerEventArgs e)
		{
			// A negative marker index is ignored and the list keeps its current rows.
			if(e.Marker>=0)
			{
				LoadListView(e.Marker);
			}
		}

		/// <summary>
		/// If it is the probability column, enable editing of probabilities
		/// </summary>
		private void listView_SubItemClicked(object sender, SubItemEventArgs e)
		{
			// Index 2 is the probability column, the third column; the other columns cannot be
			// edited.
			if(e.SubItem == 2)
			{
				listView.StartEditing(numericUpDownProbability, e.Item, e.SubItem);
			}
		}

		/// <summary>
		/// Probabilties are defined only for checked associations, 
		/// this manages this behaviour
		/// </summary>
		private void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			// Skips items that do not yet have all three columns, so SubItems[2] below always
			// exists.
			if(e.Item.SubItems.Count!=3) { return; }
			if(e.Item.Checked)				
			{
				// A newly checked association gets 0% unless it already has a value. Unchecking
				// keeps its value in probabilities, so checking it again restores it.
				if(!probabilities.ContainsKey((AssociationInfo)e.Item.Tag))
				{
					probabilities[(AssociationInfo)e.Item.Tag]=0;
				}
				e.Item.SubItems[2].Text = FormatProbability(probabilities[(AssociationInfo)e.Item.Tag]);
				if(!checkedAssociations.Contains((AssociationInfo)e.Item.Tag))
				{
					checkedAssociations.Add((AssociationInfo)e.Item.Tag);
				}
			}
			else
			{
				e.Item.SubItems[2].Text =NO_INFO;
				if(checkedAssociations.Contains((AssociationInfo)e.Item.Tag))
				{
					checkedAssociations.Remove((AssociationInfo)e.Item.Tag);
				}
			}
		}

		/// <summary>
		/// Stores the edited probability and shows it formatted
		/// </summary>
		private void listView_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
		{
			if(e.SubItem != 2) { return; }

			// Invalid text leaves the stored probability unchanged, and the cell redisplays the
			// previous value.
			if(ValidateParseProbability(numericUpDownProbability.Text))
			{
				probabilities[(AssociationInfo) e.Item.Tag] = ParseProbability(numericUpDownProbability.Text);
			}
			
			e.DisplayText = FormatProbability(probabilities[(AssociationInfo) e.Item.Tag]);
		}

		/// <summary>
		/// Validates the dialog and populates the output parameters (the associations and their probabilites)
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// bError holds true while the dialog is valid, and it stays true only if OnOk also
			// succeeds.
			bool bError = ValidateDialog();

			if(bError)
			{
				// Rebuilt from the visible checked rows, so only the current anchor's associations
				// are handed to the controller.
				selectedAssociations.Clear();
				foreach(ListViewItem item in listView.Items)
				{
					if(item.Checked)
					{
						selectedAssociations.Add((AssociationInfo)item.Tag);
					}
				}

				try
				{
					// The controller reads the dialog's public properties. A
					// FormControllerException keeps the dialog open and shows its message.
					FormController.OnOk(this); 
					bError = true;
				}
				catch(FormControllerException ex)
				{
					ShowMessagebox(ex);
					// Focus moves only if a control with the exception's named key is found in the
					// form's Controls.
					if(Controls.ContainsKey(ex.ControlAffectedName))
					{
						Controls[ex.ControlAffectedName].Focus();
					}
					bError = false;
				}
			}
            
			if(bError)
			{
				// The dialog closes only after both validation and OnOk have passed.
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Just closes the dialog
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Swallows the Enter key
		/// </summary>
		private void textBoxProbability_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Stops the Enter key from adding a line break in the multiline probability text box.
			if(e.KeyChar=='\r')
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Select probability field
		/// </summary>
		private void numericUpDownProbability_Enter(object sender, System.EventArgs e)
		{
			// Selects the whole value on entry so typing replaces it.
			numericUpDownProbability.Select(0,100);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on explicit disposal, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates and lays out the controls and wires the marker, list-editing and button events
		/// that drive the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBoxTask = new System.Windows.Forms.GroupBox();
            this.stepViewSelector = new Selledor.Baseline.GUI.PathManager.StepViewSelectorTaskControl();
            this.groupBoxAssociations = new System.Windows.Forms.GroupBox();
            this.numericUpDownProbability = new System.Windows.Forms.NumericUpDown();
            this.textBoxProbability = new System.Windows.Forms.TextBox();
            this.listView = new Selledor.Baseline.GUI.PathManager.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.groupBoxTask.SuspendLayout();
            this.groupBoxAssociations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownProbability)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(324, 305);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(96, 24);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(222, 305);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(96, 24);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // groupBoxTask
            // 
            this.groupBoxTask.Controls.Add(this.stepViewSelector);
            this.groupBoxTask.Location = new System.Drawing.Point(7, 12);
            this.groupBoxTask.Name = "groupBoxTask";
            this.groupBoxTask.Size = new System.Drawing.Size(414, 70);
            this.groupBoxTask.TabIndex = 0;
            this.groupBoxTask.TabStop = false;
            this.groupBoxTask.Text = "Task";
            // 
            // stepViewSelector
            // 
            this.stepViewSelector.ColorMilestone = System.Drawing.Color.Pink;
            this.stepViewSelector.ColorMilestone2 = System.Drawing.Color.White;
            this.stepViewSelector.ColorTask = System.Drawing.Color.LightBlue;
            this.stepViewSelector.ColorTask2 = System.Drawing.Color.White;
            this.stepViewSelector.LightedMarker = -1;
            this.stepViewSelector.Location = new System.Drawing.Point(20, 19);
            this.stepViewSelector.MenuSelectedMarker = -1;
            this.stepViewSelector.Name = "stepViewSelector";
            this.stepViewSelector.SelectedMarker = -1;
            this.stepViewSelector.Size = new System.Drawing.Size(372, 37);
            this.stepViewSelector.TabIndex = 0;
            this.stepViewSelector.MarkerSelected += new Selledor.Baseline.GUI.PathManager.MarkerEventHandler(this.stepViewSelector_MarkerSelected);
            // 
            // groupBoxAssociations
            // 
            this.groupBoxAssociations.Controls.Add(this.numericUpDownProbability);
            this.groupBoxAssociations.Controls.Add(this.textBoxProbability);
            this.groupBoxAssociations.Controls.Add(this.listView);
            this.groupBoxAssociations.Location = new System.Drawing.Point(7, 88);
            this.groupBoxAssociations.Name = "groupBoxAssociations";
            this.groupBoxAssociations.Size = new System.Drawing.Size(413, 206);
            this.groupBoxAssociations.TabIndex = 1;
            this.groupBoxAssociations.TabStop = false;
            this.groupBoxAssociations.Text = "&Associations";
            // 
            // numericUpDownProbability
            // 
            this.numericUpDownProbability.Location = new System.Drawing.Point(209, 127);
            this.numericUpDownProbability.Name = "numericUpDownProbability";
            this.numericUpDownProbability.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownProbability.TabIndex = 2;
            this.numericUpDownProbability.Visible = false;
            this.numericUpDownProbability.Enter += new System.EventHandler(this.numericUpDownProbability_Enter);
            // 
            // textBoxProbability
            // 
            this.textBoxProbability.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxProbability.Location = new System.Drawing.Point(29, 160);
            this.textBoxProbability.Multiline = true;
            this.textBoxProbability.Name = "textBoxProbability";
            this.textBoxProbability.Size = new System.Drawing.Size(80, 16);
            this.textBoxProbability.TabIndex = 1;
            this.textBoxProbability.Visible = false;
            this.textBoxProbability.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxProbability_KeyPress);
            // 
            // listView
            // 
            this.listView.AllowColumnReorder = true;
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView.DoubleClickActivation = false;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(19, 25);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(372, 165);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SubItemClicked += new Selledor.Baseline.GUI.PathManager.SubItemEventHandler(this.listView_SubItemClicked);
            this.listView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.listView.SubItemEndEditing += new Selledor.Baseline.GUI.PathManager.SubItemEndEditingEventHandler(this.listView_SubItemEndEditing);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 112;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Probability (%)";
            this.columnHeader3.Width = 86;
            // 
            // DialogProbabilisticBranching
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 344);
            this.Controls.Add(this.groupBoxAssociations);
            this.Controls.Add(this.groupBoxTask);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DialogProbabilisticBranching";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Probabilistic Branching";
            this.groupBoxTask.ResumeLayout(false);
            this.groupBoxAssociations.ResumeLayout(false);
            this.groupBoxAssociations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownProbability)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion Private Methods 

		#endregion Methods 

	}
}
