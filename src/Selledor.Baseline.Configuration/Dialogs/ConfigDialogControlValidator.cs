using System.Collections.Generic;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // EmptyValidator (class EmptyConfigDialogControlValidator)
    //
    internal class EmptyConfigDialgoControlValidator : IConfigDialogControlValidator
    {
        public bool ValidateHide( Control control )
        {
            return true;
        }

        public bool ValidateApply( Control control )
        {
            // Always true - nothing to validate.
            return true;
        }

        public void ConfigureControl( Control control )
        {
            // Do nothing.
        }
    }

    //
    // MultipleValidator (class MultipleConfigDialogControlValidator)
    //
    internal class MultipleConfigDialgoControlValidator : IConfigDialogControlValidator
    {
        private List<IConfigDialogControlValidator> validators;

        public MultipleConfigDialgoControlValidator()
        {
            validators = new List<IConfigDialogControlValidator>();
        }

        public void AddValidation( IConfigDialogControlValidator validator )
        {
            validators.Add( validator );
        }

        /// <summary>
        /// Stops at the first validator that returns false; an exception thrown by one propagates
        /// and skips the later ones.
        /// </summary>
        public bool ValidateHide( Control control )
        {
            foreach ( IConfigDialogControlValidator validator in validators )
            {
                if ( !validator.ValidateHide( control ) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same short-circuit as ValidateHide; with no validators added the result is true.
        /// </summary>
        public bool ValidateApply( Control control )
        {
            foreach ( IConfigDialogControlValidator validator in validators )
            {
                if ( !validator.ValidateApply( control ) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every validator configures the control in turn, so when two set the same property, such
        /// as MaxLength, the last one added wins.
        /// </summary>
        public void ConfigureControl( Control control )
        {
            foreach ( IConfigDialogControlValidator validator in validators )
            {
                validator.ConfigureControl( control );
            }
        }
    }

    //
    // Always Fail Validator  (class AlwaysFailValidator)
    //
    // This will be a mock object for an IConfigDialogControlValidator implementation.
    // No behavior for the ValidateHide and ValidateApply methods can be verified.  Only the ConfigureControl method can.
    //
    internal class AlwaysFailValidator : IConfigDialogControlValidator
    {
        private const string ALWAYS_FAILS_ERROR = "Soy ortiva";

        public bool ValidateHide( Control control )
        {
            return true;
        }

        /// <summary>
        /// Every Apply fails by throwing, so ValidateHide and ValidateApply never give a false
        /// result to check.
        /// </summary>
        public bool ValidateApply( Control control )
        {
            throw new ConfigDialogControlValidatorException( ALWAYS_FAILS_ERROR );
        }

        public void ConfigureControl( Control control )
        {
            // Do nothing.
        }
    }

    //
    // TextContent Validator   (class NoAoHideBDialgoControlValidator)
    //
    // This will be a mock object for an IConfigDialogControlValidator implementation.
    // Behavior for both ValidateHide and ValidateApply method can be verified.  The ConfigureControl method is ignored.
    //
    internal class NoAoHideBDialgoControlValidator : IConfigDialogControlValidator
    {
        public bool ValidateHide( Control control )
        {
            // The casts here assume a TextBox; any other control throws InvalidCastException
            // before the check runs.
            if ( ((TextBox) control).Text == "B" )
            {
                throw new ConfigDialogControlValidatorException( "No me banco la B en un hide" );
            }

            return true;
        }

        public bool ValidateApply( Control control )
        {
            if ( ((TextBox) control).Text == "A" )
            {
                throw new ConfigDialogControlValidatorException( "No me banco las A" );
            }

            return true;
        }

        public void ConfigureControl( Control control )
        {
            // Do nothing.
        }
    }
}
