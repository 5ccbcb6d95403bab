/*
 * Section-level validators that check a configuration entry by key. One always accepts. The other
 * is a composite that runs its added validators in insertion order.
 */
using System.Collections.Generic;

namespace Selledor.Baseline.Configuration.Dialogs
{
    internal class EmptyConfigDialogSectionValidator : IConfigDialogSectionValidator
    {
        public bool ValidateApply(IConfiguration configuration, string strKey )
        {
            return true;
        }
    }

    internal class MultipleConfigDialogSectionValidator : IConfigDialogSectionValidator
    {
        private List<IConfigDialogSectionValidator> validators;

        public MultipleConfigDialogSectionValidator()
        {
            validators = new List<IConfigDialogSectionValidator>();
        }

        public void AddValidation( IConfigDialogSectionValidator validator )
        {
            validators.Add( validator );
        }

        /// <summary>
        /// Stops at the first validator that returns false. An empty composite accepts. An
        /// exception thrown by a member is not caught here and reaches the caller.
        /// </summary>
        public bool ValidateApply( IConfiguration configuration, string strKey )
        {
            foreach ( IConfigDialogSectionValidator validator in validators )
            {
                if ( !validator.ValidateApply( configuration, strKey ) )
                {
                    return false;
                }
            }

            return true;
        }
    }
}
