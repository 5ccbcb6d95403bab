/*
 * Binds one configuration value to one dialog control and moves it both ways through a data
 * exchanger. CreateControl must run first: it builds the control through the control factory and
 * lets the validator configure it, and every later call reads or writes that control. ReadFrom,
 * ReadParentValueFrom and ReadInheritanceStatusFrom fill the control and the inheritance status
 * from a hierarchical configuration, and ApplyTo and ApplyInheritanceStatusTo write them back.
 * Validator failures come out as ConfigDialogAttributeApplyException, which the section collects
 * per child.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Baseline.Configuration.Properties;

namespace Selledor.Baseline.Configuration.Dialogs
{
	/// <summary>
	/// Common base of the apply failures, so a section can catch attribute and section failures
	/// with one catch clause.
	/// </summary>
	internal class ConfigDialogApplyException : System.Exception
	{
		public ConfigDialogApplyException()
		{
		}
	}
	
	public class ConfigDialogAttribute : IConfigDialogItem
	{
		private string strKey;
		private List<string> enumOptions;
		private Dictionary<string, List<string>> dicDisables;
		private ConfigDialogItemLocale locale;
		private IAttributeControlFactory controlFactory;
		private IConfigDialogControlValidator validator;
		private ConfigDialogDataExchanger dataExchanger;
		private ConfigDialogControl control;

		public ConfigDialogAttribute(string strKey, ConfigDialogItemLocale locale, IAttributeControlFactory controlFactory, IConfigDialogControlValidator validator, ConfigDialogDataExchanger dataExchanger, IList<string> enumOptions, IDictionary<string, List<string>> dicDisables)
		{
			this.strKey = strKey;
			// The outer list and dictionary are copied, so later changes to the caller's
			// containers don't reach this attribute; the inner lists of the dictionary stay
			// shared.
			this.enumOptions = new List<string>(enumOptions);
			this.dicDisables = new Dictionary<string, List<string>>(dicDisables);
			this.controlFactory = controlFactory;
			this.validator = validator;
			this.dataExchanger = dataExchanger;
			this.locale = locale;
		}

		public ConfigDialogAttribute(string strKey, ConfigDialogItemLocale locale, IAttributeControlFactory controlFactory, IConfigDialogControlValidator validator, ConfigDialogDataExchanger dataExchanger, IDictionary<string, List<string>> dicDisables)
		{
			this.strKey = strKey;
			this.enumOptions = new List<string>();
			this.dicDisables = new Dictionary<string, List<string>>(dicDisables);
			this.controlFactory = controlFactory;
			this.validator = validator;
			this.dataExchanger = dataExchanger;
			this.locale = locale;
		}
		
		public ConfigDialogAttribute(string strKey, ConfigDialogItemLocale locale, IAttributeControlFactory controlFactory, IConfigDialogControlValidator validator, ConfigDialogDataExchanger dataExchanger)
		{
			this.strKey = strKey;
			this.enumOptions = new List<string>();
			this.dicDisables = new Dictionary<string, List<string>>();
			this.controlFactory = controlFactory;
			this.validator = validator;
			this.dataExchanger = dataExchanger;
			this.locale = locale;
		}

		/// <summary>
		/// Asks the exchanger which sibling keys to disable for the control's current value, given
		/// the disable map; it reads Control, so it needs CreateControl first.
		/// </summary>
		public IList<string> SibilingsShouldDisable
		{
			get {
				return DataExchanger.SibilingsShouldDisable(this.Control.Control, this.Disables);
			}
		}
		
		public IDictionary<string, List<string>> Disables
		{
			get {
				return dicDisables;
			}
		}
		
		public IList<string> EnumOptions
		{
			get {
				return enumOptions;
			}
		}
		
		public TitlePositionEnum TitlePosition
		{
			get {
				return controlFactory.TitlePosition;
			}
		}

		/// <summary>
		/// Stays ValueFromMySelf until ReadInheritanceStatusFrom or the setter changes it.
		/// </summary>
		private ValueInheritanceStatusEnum valueInheritanceStatus = ValueInheritanceStatusEnum.ValueFromMySelf;
		public ValueInheritanceStatusEnum ValueInheritanceStatus
		{
			get {
				return this.valueInheritanceStatus;
			}
			set {
				this.valueInheritanceStatus = value;
			}
		}

		public ConfigDialogDataExchanger DataExchanger
		{
			get {
				return dataExchanger;
			}
		}

		protected IConfigDialogControlValidator Validator
		{
			get {
				return validator;
			}
		}

		public ConfigDialogItemLocale Locale
		{
			get {
				return locale;
			}
		}

		public string Key
		{
			get {
				return strKey;
			}
		}

		/// <summary>
		/// An attribute has no children: each call returns a fresh empty list.
		/// </summary>
		public IList<ConfigDialogAttribute> Children
		{
			get {
				return new List<ConfigDialogAttribute>();
			}
		}

		public ConfigDialogControl Control
		{
			get {
				return control;
			}
		}

		public ConfigDialogControl CreateControl()
		{
			// The validator configures the control right after it is created, for example setting
			// a numeric range, so the limits are in place before any value is read into it.
			control = controlFactory.CreateAttributeControl(this);
			this.Validator.ConfigureControl(control.Control);
			return this.Control;
		}

		public bool Show()
		{
			return true;
		}

		public bool Hide()
		{
			return this.Validator.ValidateHide(Control.Control);
		}

		public void ReadFrom(IHierarchicalConfiguration configuration, string strKey)
		{
			DataExchanger.ValueToControl(configuration, strKey, Control.Control);
		}

		/// <summary>
		/// Returns true on every path that doesn't throw; a failed check throws instead of
		/// returning false.
		/// </summary>
		public bool ApplyTo(IHierarchicalConfiguration configuration, string strKey, bool bValidate)
		{
			bool bConfigurationHasChanged = true;

			// Read-only keys are left untouched, with no validation and no write, and the call
			// counts as success.
			if (configuration.IsReadOnly(strKey)) {
				return true;
			}

			if (bValidate) {
				try {
					// Validation comes before the write, so a value that fails the check, by
					// throwing or by returning false, never reaches the configuration.
					if (!this.Validator.ValidateApply(Control.Control)) {
						// A false result becomes the same exception a throwing validator raises,
						// so both reach the catch below alike.
						throw new ConfigDialogControlValidatorException(string.Empty);
					}
				} catch (ConfigDialogControlValidatorException exception) {
					// Wrapped so the section can record it against this attribute.
					throw new ConfigDialogAttributeApplyException(exception);
				}
			}
			
			DataExchanger.ValueToConfiguration(configuration, strKey, Control.Control);

			return bConfigurationHasChanged;
		}

		public void ApplyInheritanceStatusTo(IHierarchicalConfiguration configuration, string strKey)
		{
			// ValueFromMySelf writes (true, false), ValueFromMySelfEnforceOnChildren writes (true,
			// true), and any other status writes (false, false).
			DataExchanger.InheritanceToConfiguration(configuration, strKey, this.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromMySelf || this.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren, this.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren);
		}
		
		public void ResetToDefault()
		{
			DataExchanger.ResetControlToDefault(Control.Control);
		}
		
		public void ReadParentValueFrom(IHierarchicalConfiguration CurrentConfiguration, string strKey)
		{
			DataExchanger.ParentValueToControl(CurrentConfiguration, strKey, Control.Control);
		}
		
		public void ReadInheritanceStatusFrom(IHierarchicalConfiguration configuration, string strKey)
		{
			this.ValueInheritanceStatus = DataExchanger.InheritanceFromConfiguration(configuration, strKey);
		}

		/// <summary>
		/// Uses this attribute's own Key rather than a key passed in, unlike the read and apply
		/// methods.
		/// </summary>
		public bool HasParentOnConfiguration(IHierarchicalConfiguration configuration)
		{
			return DataExchanger.HasParentOnConfiguration(configuration, this.Key);
		}
	}

	/// <summary>
	/// Carries the validator failure of one attribute; the section stores it per child.
	/// </summary>
	internal class ConfigDialogAttributeApplyException : ConfigDialogApplyException
	{
		public ConfigDialogControlValidatorException ValidatorException;
		
		public ConfigDialogAttributeApplyException(ConfigDialogControlValidatorException validatorException)
		{
			this.ValidatorException = validatorException;
		}
		
		public string LocalizedMessage
		{
			get {
				return ValidatorException.LocalizedMessage;
			}
		}
	}
}
