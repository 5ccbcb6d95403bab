namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// This interface represents a factory responsible for creating controls for an attribute of an
	/// Hierarchical configuration.
	/// </summary>
	public interface IAttributeControlFactory
	{
		/// <summary>
		/// Creates the attribute control for the specified attribute
		/// </summary>
		/// <param name="attribute">attribute.</param>
		/// <returns> A <see cref="ConfigDialogControl"/> with the required controls for the attribute.</returns>
        ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute);

        ///<summary>
        ///Gets the position of the title of the controls created by this factory in the layout. If
        ///<see cref = "TitlePositionEnum.None"/> the title should be directly composed by the control,
        ///otherwise it is responsability of the layout to put the title in the <see cref="TitlePositionEnum"/>
        ///position.
        /// </summary>
        /// <value> The title position.</value>
        TitlePositionEnum TitlePosition { get;}
	}
}
