/*
 * Checks and configures NumericUpDown controls against a schema min/max range. The factory turns a
 * NumericMinMaxValidation into a validator, and the validator sets the control's range, increment
 * and decimal places when the control is created, then checks the value on apply.
 */
using System.Windows.Forms;
using Selledor.Baseline.Configuration.XML.Schema;

using Selledor.Baseline.Configuration.Properties;


namespace Selledor.Baseline.Configuration.Dialogs
{
	public class NumericUpDownMinMaxControlValidator : IConfigDialogControlValidator
	{
		private decimal decimalMax;
		private decimal decimalMin;
		private decimal decimalStep;
		private int iDecimalPlaces;
		
		public NumericUpDownMinMaxControlValidator(decimal decimalMin, decimal decimalMax, decimal decimalStep, int iDecimalPlaces)
		{
			// The sign of the step is dropped, e.g. -0.5 becomes 0.5.
			if (decimalStep < 0) {
				decimalStep = -decimalStep;
			}
			this.decimalMin = decimalMin;
			this.decimalMax = decimalMax;
			this.decimalStep = decimalStep;
			this.iDecimalPlaces = iDecimalPlaces;
		}

		public bool ValidateHide(Control control)
		{
			return true;
		}

		public bool ValidateApply(Control control)
		{
			// A disabled control always passes, whatever its value.
			if (!control.Enabled) {
				return true;
			}
			
			decimal decimalValue = ((NumericUpDown)control).Value;
			
			// A value out of range throws with a localized message rather than returning false;
			// both bounds are inclusive.
			if (!((decimalMin <= decimalValue) && (decimalValue <= decimalMax))) {
				throw new ConfigDialogControlValidatorException(string.Format(Resources.validation_valueMustBeBetweenAandB, decimalMin, decimalMax)); 
			}
			
			return true;
		}

		public void ConfigureControl(Control control)
		{
			((NumericUpDown)control).Minimum = decimalMin;
			((NumericUpDown)control).Maximum = decimalMax;
			((NumericUpDown)control).Increment = decimalStep;
			((NumericUpDown)control).DecimalPlaces = iDecimalPlaces;
		}
	}
	
	public class NumericUpDownMinMaxControlValidatorFactory : ControlValidatorFactory
	{
		private bool bDecimals;
		public NumericUpDownMinMaxControlValidatorFactory(bool bDecimals)
		{
			this.bDecimals = bDecimals;
		}
		
		public override IConfigDialogControlValidator CreateControlValidatorFor(Selledor.Baseline.Configuration.XML.Schema.Validation validation)
		{
			decimal decimalIncrement = ((NumericMinMaxValidation) validation).step;
			// Without decimals the step is floored and is at least 1, and decimal places are 0: a
			// step of 2.7 gives 2, 0.5 gives 1, and -3 gives 1.
			return new NumericUpDownMinMaxControlValidator(((NumericMinMaxValidation) validation).min, ((NumericMinMaxValidation) validation).max, bDecimals ? decimalIncrement : decimalIncrement >= 1 ? decimal.Floor(decimalIncrement) : 1, bDecimals ? ((NumericMinMaxValidation) validation).decimalPlaces : 0);
		}

		public override bool CanCreateControlValidatorForSchemaValidator(Validation validation)
		{
			return validation is NumericMinMaxValidation;
		}
	}
}
