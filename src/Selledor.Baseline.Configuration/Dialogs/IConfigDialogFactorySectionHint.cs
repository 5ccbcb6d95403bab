namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// Hint interface for <see cref="ConfigDialogFactory"/>, which allows to the creator of a dialog
	/// modify the way a control corresponding to a section is created.
	/// </summary>
	public interface IConfigDialogFactorySectionHint
	{
		/// <summary>
		/// Returns true when this hint should replace the control normally built for the given
		/// section.
		/// </summary>
		bool AppliesToItem(XML.Schema.Section section);

		/// <summary>
		/// Create an override of the single control that is generated for a given section.
		/// </summary>
		/// <param name="settings">The configuration of the dialog.</param>
		/// <param name="parentSection">The parent section created for this specific section.</param>
		/// <param name="section">The corresponding Section for this element.</param>
		/// <param name="parsedSection">Already parsed Dialog Section.</param>
		/// <returns>The configdialogattribute corresponding to the section.</returns>
		ConfigDialogAttribute CreateSingleControlForSection(ConfigDialogSettings settings, ConfigDialogSection parentSection, XML.Schema.Section section, ConfigDialogSection parsedSection);
	}
}
