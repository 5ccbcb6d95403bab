/*
 * Exception carrying localized text for a failed control validation. The text is kept in its own
 * field and read back through LocalizedMessage; it is not passed to the base Exception message.
 */
using System;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // Exception (class ConfigDialogControlValidatorException )
    //
    public class ConfigDialogControlValidatorException : Exception
    {
        private string strLocalizedMessage;
        public ConfigDialogControlValidatorException( string strLocalizedMessage )
        {
            this.strLocalizedMessage = strLocalizedMessage;
        }

        public string LocalizedMessage
        {
            get { return strLocalizedMessage; }
        }
    }
}
