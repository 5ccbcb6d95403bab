using Selledor.Baseline.Configuration.XML.Schema;
using System.Windows.Forms;
using Selledor.Baseline.Configuration.Properties;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // ConfigDialog Text Box Length Control Validator  (class TextBoxLengthControlValidator)
    //
    public class TextBoxLengthControlValidator : IConfigDialogControlValidator
    {
        private int iMaxLength;
        private int iMinLength;

        /// <summary>
        /// Both bounds are inclusive, so a text whose length equals either bound passes; min above
        /// max makes every length fail.
        /// </summary>
        public TextBoxLengthControlValidator( int iMinLength, int iMaxLength )
        {
            this.iMinLength = iMinLength;
            this.iMaxLength = iMaxLength;
        }

        public bool ValidateHide( Control control )
        {
            return true;        // Can always hide this control.
        }

        public bool ValidateApply( Control control )
        {
            // A disabled control is skipped entirely, so an out-of-range text in it never blocks
            // Apply.
            if ( !control.Enabled )
            {
                return true;    // If control is not enabled, there is no problem - content doesn't matter.
            }

            int iTextLength = ((TextBox) control).Text.Length;
            // Failure is reported by throwing, not by returning false, so callers must catch
            // ConfigDialogControlValidatorException to show the localized message.
            if ( iTextLength < iMinLength || iTextLength > iMaxLength )
            {
                throw new ConfigDialogControlValidatorException(
                    string.Format( Resources.validation_lengthMustBeBetweenAandB, iMinLength.ToString(), iMaxLength.ToString() ) );
            }

            return true;        // Success if we made it here.
        }

        /// <summary>
        /// Setting MaxLength stops typing past the maximum, but nothing here enforces the minimum
        /// until Apply.
        /// </summary>
        public void ConfigureControl( Control control )
        {
            ((TextBox) control).MaxLength = iMaxLength;
        }
    }
}
