using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// This interface represents a validator for a
	/// <see cref="Control"/>.
	/// </summary>
	public interface IConfigDialogControlValidator
	{
		///<summary>
		///Validates that the control is not hidden in the dialog.
		/// </summary>
		/// <param name="control">The control to validate.</param>
		/// <remarks>
		/// An implementor of this interface should validate that the 
		/// specified <see cref="Control"/> can be or should be hidden 
		/// in the configuration dialog.
		/// </remarks>
		/// <returns>
		/// <code>true</code> if the <see cref="Control"/> can be hidden within the configuration
		/// dialog; otherwise, <code>false</code>.
		/// </returns>
		bool ValidateHide(Control control);

		///<summary>
		///Validates the control to be applied in the dialog.
		/// </summary>
		/// <param name="control">The control to validate.</param>
		/// <returns>
		/// <code>true</code> if the <see cref="Control"/> is valid to be applied in the configuration.
		/// </returns>
		/// <remarks>
		/// An implementor of the interface should validate that the <see cref="Control"/> of a 
		/// <see cref="ConfigDialogControl"/> is valid to be applied in the configuration, in other words
		/// the control value is a valid value.
		/// </remarks>
		bool ValidateApply(Control control);

		/// <summary>
		/// Configures the control when it's being initalized.
		/// </summary>
		/// <param name="control">The control to configure.</param>
		/// <remarks>
		/// The implementor of this method can add/remove configure the state of the control
		/// being passed in.  This method will be called when the <see cref="Control"/> is
		/// created.
		/// </remarks>
		void ConfigureControl(Control control);

	}
}
