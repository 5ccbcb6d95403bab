namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// Holds the values for a value inheritance status within a <see cref="ConfigDialogAttribute"/>.
	/// </summary>
	public enum ValueInheritanceStatusEnum
	{
		/// <summary>
		/// Value inheritance is on and we're inheriting from the parent.
		/// </summary>
		ValueFromParent,

		/// <summary>
		/// Value is enforced from the parent.
		/// </summary>
		ValueFromParentForced,
		
		/// <summary>
		/// Value is from myself.
		/// </summary>
		ValueFromMySelf,
		
		/// <summary>
		/// Value is from myself and enforced to my children.
		/// </summary>
		ValueFromMySelfEnforceOnChildren,
	}
}
