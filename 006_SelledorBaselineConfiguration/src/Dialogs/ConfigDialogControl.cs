using System;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{

	/// <summary>
	/// Wraps any control and raises no change events of its own. Sections use it for their layout
	/// panel.
	/// </summary>
	public class UniversalConfigDialogControl : ConfigDialogControl
	{
		public UniversalConfigDialogControl(Control control) : base(control)
		{
		}
	}
	
	/// <summary>
	/// Each typed wrapper forwards its control's own change event as one OnChange. Callers then get
	/// a single change signal whatever the control type.
	/// </summary>
	public class TextBoxConfigDialogControl : ConfigDialogControl
	{
		public TextBoxConfigDialogControl(TextBox textbox) : base(textbox)
		{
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
			this.comboBox.SelectedValueChanged += new EventHandler(this.comboBox_SelectedValueChanged);
		}
		
		private void comboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			OnChange(EventArgs.Empty);
		}
	}
}
