/*
 * Exception for a failed section validation. It holds a localized message, exposed read-only
 * through LocalizedMessage rather than through the base Exception message.
 */
using System;

namespace Selledor.Baseline.Configuration.Dialogs
{
    public class ConfigDialogSectionValidatorException : Exception
    {
        private string strLocalizedMessage;
        public ConfigDialogSectionValidatorException( string strLocalizedMessage )
        {
            this.strLocalizedMessage = strLocalizedMessage;
        }

        public string LocalizedMessage
        {
            get { return strLocalizedMessage; }
        }
    }
}
