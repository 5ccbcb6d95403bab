/*
 * Builds a TextBoxLengthControlValidator from a schema LengthValidation, casting its min and max
 * to int. Creation casts without a check and throws for any other Validation type, so
 * CanCreateControlValidatorForSchemaValidator must pass first.
 */
using Selledor.Baseline.Configuration.XML.Schema;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
    public class TextBoxLengthControlValidatorFactory : ControlValidatorFactory
    {
        public override IConfigDialogControlValidator CreateControlValidatorFor( Validation validation )
        {
            return new TextBoxLengthControlValidator( (int) ((LengthValidation)validation).min,
                (int) ((LengthValidation)validation).max );
        }

        public override bool CanCreateControlValidatorForSchemaValidator( 
            Validation validation )
        {
            return validation is LengthValidation;
        }

    }
}
