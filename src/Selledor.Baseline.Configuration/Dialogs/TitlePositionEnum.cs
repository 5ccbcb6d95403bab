namespace Selledor.Baseline.Configuration.Dialogs
{
	///<summary>
	///Specifies the position of a the title of a control for a 
	///<see cref="ConfigDialogAttribute"/>/
	///<see cref="IAttributeControlFactory"/>.
	/// </summary>
	public enum TitlePositionEnum
	{
		///<summary>
		///Specifies that the title is to the left of the control.
		/// </summary>
		Left,
		/// <summary>
		/// Specifies that the title is not present
		/// </summary>
		None
	}
}
