using System;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.PathManager.Properties;

namespace Selledor.Baseline.GUI.PathManager
{
	/// <summary>
	/// Dialog for creating a new milestone.
	/// </summary>
	public partial class DialogNewMilestone : System.Windows.Forms.Form
	{
		#region Methods (24) 

		#region Constructors (1) 

		public DialogNewMilestone()
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Event Handlers (4) 

		private void txtName_GotFocus(object sender, EventArgs e)
		{
		}

		private void txtName_Enter(object sender, EventArgs e)
		{
			txtName.SelectAll();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
	
			// Focusing the name box on load and on every activation raises its Enter event. Enter
			// selects the text, so typing replaces the suggested name.
			txtName.Focus();
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			
			txtName.Focus();
		}

		#endregion Event Handlers 

		#region Private Methods (6) 

		private Selledor.Baseline.GUI.Common.IFormController<DialogNewMilestone> FormController
		{
			get
			{
				return formController;
			}
		}

		/// <summary>
		/// Return the new step's name
		/// </summary>
		public string MilestoneName
		{
			get
			{
				return strMilestoneName;
			}
		}

		/// <summary>
		/// Return the new step's start date
		/// </summary>
		public DateTime MilestoneDate
		{
			get
			{
				return dateMilestone;
			}
		}

		/// <summary>
		/// Return the new step's parent's Id
		/// </summary>
		public Guid MilestoneParentId
		{
			get
			{
				return projectEntityMilestoneParentId;
			}
		}

		/// <summary>
		/// Dialog for selecting the name of the new step and its parent
		/// </summary>
		public DialogResult DoDialogNewMilestone( IFormController<DialogNewMilestone> controller, ITreeViewFiller treeViewFiller, string strName, DateTime date)
		{
			formController = controller;

			txtName.Text = strName;
			datePickerDate.Value = date;

			treeViewFiller.Fill(treeView, imageList);

			// Blocks until the dialog closes. The caller reads MilestoneName, MilestoneDate and
			// MilestoneParentId after an OK result.
			return ShowDialog();
		}

		/// <summary>
		/// If the dialog is valid, set the output parameters
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// bError is true while the dialog is valid. The dialog closes with OK only if both
			// validation and the controller's OnOk succeed.
			bool bError = ValidateDialog();

			// The outputs are stored before OnOk because the controller reads them through this
			// form. The name is kept untrimmed.
			strMilestoneName = txtName.Text;
			dateMilestone = datePickerDate.Value;

			// With no selection the parent Id keeps its previous value, which is Guid.Empty on
			// first use.
			if(treeView.SelectedNode != null)
			{
				// Every node the tree filler adds must carry a Guid in Tag, or this cast throws.
				projectEntityMilestoneParentId = (Guid)treeView.SelectedNode.Tag;
			}

			if(bError)
			{
				try
				{
					// The controller rejects by throwing FormControllerException. The message is
					// then shown and the dialog stays open.
					FormController.OnOk(this); 
					bError = true;
				}
				catch(FormControllerException ex)
				{
					ShowMessagebox(ex);
					// Only the form's direct children are looked up by name. A name that doesn't
					// match leaves focus where it is.
					if(Controls.ContainsKey(ex.ControlAffectedName))
					{
						Controls[ex.ControlAffectedName].Focus();
					}
					bError = false;
				}
			}
            
			if(bError)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// If the name of the new step is empty, or the summary task wasn't defined, show a dialog box
		/// </summary>
		/// <returns>Returns false if the dialog is invalid</returns>
		private bool ValidateDialog()
		{
			// A name of only whitespace counts as empty.
			if(this.txtName.Text.Trim()==String.Empty) 
			{ 
				ShowMessagebox(DialogNewMilestoneMessageBox.EmptyName); 
				return false;
			}

			if(treeView.SelectedNode==null)
			{
				ShowMessagebox(DialogNewMilestoneMessageBox.EmptySummary);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Show FormController exceptions
		/// </summary>
		private DialogResult ShowMessagebox(FormControllerException ex)
		{
			DialogResult dr = DialogResult.Cancel;

			PathManagerMessageBox.Show (ex.Message, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
	
			return dr;
		}

		#region Enums (1) 

		/// <summary>
		/// Enumeration for the message box
		/// </summary>
		private enum DialogNewMilestoneMessageBox
		{
			EmptyName,
			EmptySummary,
			MilestoneDateBeforeProjectStartDate,
		}

		#endregion Enums 

		/// <summary>
		/// MessageBox utility
		/// </summary>
		private DialogResult ShowMessagebox(DialogNewMilestoneMessageBox messageBox)
		{
			DialogResult dr = DialogResult.Cancel;

			switch(messageBox) 
			{
				case DialogNewMilestoneMessageBox.MilestoneDateBeforeProjectStartDate:
					dr = PathManagerMessageBox.Show (
						Resources.dialogNewMilestone_MilestoneDateGreaterThanProjectStart,
						String.Empty,
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					break;  
                
				case DialogNewMilestoneMessageBox.EmptyName:
					dr = PathManagerMessageBox.Show (
						Resources.dialogNewMilestone_milestoneNameIsEmtpty,
						String.Empty,
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					break;  
                
				case DialogNewMilestoneMessageBox.EmptySummary:
					PathManagerMessageBox.Show (
						Resources.dialogNewMilestone_milestoneParentIsNull,
						String.Empty,
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					break;                  
			}

			return dr;
		}

		#endregion Private Methods 

		#endregion Methods 
    

	}
}
