using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// This interface represents a configuration item in the configuration dialog.  A 
	/// configuration item when asked to create its control/control sets will pass
	/// the reference to the instance of the relative <see cref="ConfigDialogFactory"/>.  This
	/// is a callback mechanism where the instances of the dialog are alowed to create
	/// new instances of the dialog items.
	/// </summary>
	public interface IConfigDialogItem
	{
		/// <summary>
		/// Gets the child attributes.
		/// </summary>
		/// <value>
		/// The child attributes.
		/// </value>
		[ComVisible(false)]
		IList<ConfigDialogAttribute> Children
		{
			// Hidden from COM because a generic list cannot be exposed through COM interop.
			get;
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>
		/// The key.
		/// </value>
		string Key
		{
			get;
		}

		/// <summary>
		/// Gets the control.
		/// </summary>
		/// <value>
		/// The control.
		/// </value>
		ConfigDialogControl Control
		{
			// Holds the control of this item; CreateControl returns a newly created one.
			get;
		}

		/// <summary>
		/// Creates the control.
		/// </summary>
		/// <returns>
		/// The newly created control.
		/// </returns>
		ConfigDialogControl CreateControl();

		/// <summary>
		/// Gets the locale.
		/// </summary>
		/// <value>
		/// The locale.
		/// </value>
		ConfigDialogItemLocale Locale
		{
			get;
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		/// <returns></returns>
		bool Show();

		/// <summary>
		/// Hides this instance.
		/// </summary>
		/// <returns></returns>
		bool Hide();

		/// <summary>
		/// Applies to.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		/// <param name="strKey">The key.</param>
		/// <param name="bValidate">if set to <c>true</c> [b validate].</param>
		/// <returns></returns>
		bool ApplyTo(IHierarchicalConfiguration configuration, string strKey, bool bValidate);
	}
}
