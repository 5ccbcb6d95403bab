/*
 * Pairs a test for which schema validation a factory handles with the method that builds the
 * matching control validator.
 */
using Selledor.Baseline.Configuration.XML.Schema;

namespace Selledor.Baseline.Configuration.Dialogs
{
	public abstract class ControlValidatorFactory
	{
		public abstract IConfigDialogControlValidator CreateControlValidatorFor(Validation validation);
		
		public abstract bool CanCreateControlValidatorForSchemaValidator(Validation validation);
	}
}
