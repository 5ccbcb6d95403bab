/*
 * Wraps a WinForms control so the dialog can toggle its visibility and enabled state, keep an
 * error flag, and listen for edits through one Change event. Each typed subclass subscribes to its
 * control's own change event in its constructor and forwards it as Change with empty event args;
 * the universal wrapper forwards nothing.
 */
using System;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// The dialog's handle on the control that edits an item: its visibility, enabled state and
	/// error mark, and one Change event that the typed wrappers below raise.
	/// </summary>
	public class ConfigDialogControl
	{
		private Control control;
		/// <summary>
		/// Only stored; setting it changes nothing on the wrapped control.
		/// </summary>
		private bool bError;

		public ConfigDialogControl(Control control)
		{
			this.control = control;
		}

		public Control Control
		{
			get { return control; }
		}

		public bool Visible
		{
			get { return control.Visible; }
			set { control.Visible = value; }
		}

		public bool Enabled
		{
			get { return control.Enabled; }
			set { control.Enabled = value; }
		}

		public bool Error
		{
			get { return bError; }
			set { bError = value; }
		}

		public Control.ControlCollection Controls
		{
			get { return control.Controls; }
		}

		public event EventHandler Change;

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		protected void OnChange(EventArgs e)
		{
			if (Change != null)
				Change(this, e);
		}
	}


	/// <summary>
	/// Used for containers such as the section panel; it subscribes to nothing, so it never raises
	/// Change.
	/// </summary>
	public class UniversalConfigDialogControl : ConfigDialogControl
	{
		public UniversalConfigDialogControl(Control control) : base(control)
		{
		}
	}
	
	public class TextBoxConfigDialogControl : ConfigDialogControl
	{
		public TextBoxConfigDialogControl(TextBox textbox) : base(textbox)
		{
			// TextChanged fires on every edit and on programmatic Text assignment, so Change fires
			// per keystroke.
			textbox.TextChanged += new EventHandler(this.textbox_TextChanged);
		}
		
		private void textbox_TextChanged(object sender, EventArgs e)
		{
			OnChange(EventArgs.Empty);
		}
	}
	
	public class CheckBoxConfigDialogControl : ConfigDialogControl
	{
		public CheckBoxConfigDialogControl(CheckBox checkbox) : base(checkbox)
		{
			checkbox.CheckedChanged += new EventHandler(this.checkbox_CheckedChanged);
		}

		private void checkbox_CheckedChanged(object sender, EventArgs e)
		{
			OnChange(EventArgs.Empty);
		}
	}
	
	public class NumericUpDownConfigDialogControl : ConfigDialogControl
	{
		public NumericUpDownConfigDialogControl(NumericUpDown numericUpDown) : base(numericUpDown)
		{
			numericUpDown.ValueChanged += new EventHandler(this.numericUpDown_ValueChanged);
		}

		private void numericUpDown_ValueChanged(object sender, EventArgs e)
		{
			OnChange(EventArgs.Empty);
		}
	}
	
	public class ComboBoxConfigDialogControl : ConfigDialogControl
	{
		private System.Windows.Forms.ComboBox comboBox;

		public ComboBoxConfigDialogControl(System.Windows.Forms.ComboBox comboBox) : base(comboBox)
		{
			this.comboBox = comboBox;
			// Change follows the selected value, so it also fires when code sets the selection.
			this.comboBox.SelectedValueChanged += new EventHandler(this.comboBox_SelectedValueChanged);
		}
		
		private void comboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			OnChange(EventArgs.Empty);
		}
	}
}
