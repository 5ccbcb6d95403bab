namespace Selledor.Baseline.Configuration.Dialogs
{
    /// <summary>
    /// This interface represents a validator for a section inside a configuration dialog.
    /// </summary>
    public interface IConfigDialogSectionValidator
    {
        ///<summary>
        ///Validates that the section is valid to be applied inside the configuration.
        /// </summary>
        /// <param name="strKey">The full key of the item to validate.</param>
        /// <remarks>
        /// An implementor of this interface should validate that the 
        /// specified section is valid for the configuration.
        /// </remarks>
        /// <returns>
        /// <code>true</code> if the section is valid; otherwise, <code>false</code>.
        /// </returns>
        bool ValidateApply(IConfiguration configuration, string strKey);
    }
}
