/*
 * Groups the attribute items of one schema section into one dialog page. Attributes are added in
 * schema order and indexed by accelerator, and CreateControl makes the panel that hosts them.
 * Hide, Show and ApplyTo run over the children in that order, and ApplyTo also runs the section
 * validator once every child has written its value. Failures come out as
 * ConfigDialogSectionApplyException, holding per-child exceptions or the section validator's.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
	public class ConfigDialogSection : IConfigDialogItem
	{
		public ConfigDialogSection(string strKey, ConfigDialogItemLocale locale, string strIcon)
		{
			this.bError = false;
			this.control = null;
			this.validator = new EmptyConfigDialogSectionValidator();
			this.children = new List<ConfigDialogAttribute>();
			this.dicAccelerators = new Dictionary<string, ConfigDialogAttribute>();
			this.strKey = strKey;
			this.locale = locale;
			this.strIcon = strIcon;
		}

		public void AddConfigDialogAttribute(ConfigDialogAttribute attribute)
		{
			if (attribute.Locale.AcceleratorIndex >= 0)
			{
				// Dictionary.Add throws on a duplicate, so two attributes with the same
				// accelerator letter in one section fail here.
				dicAccelerators.Add(attribute.Locale.Accelerator, attribute);
			}
			this.children.Add(attribute);
		}
		

		private string strIcon;
		public string Icon
		{
			get {
				return strIcon;
			}
		}
		
		private Dictionary<string, ConfigDialogAttribute> dicAccelerators;

		public Dictionary<string, ConfigDialogAttribute> Accelerators
		{
			get {
				return dicAccelerators;
			}
		}
		
		private ConfigDialogControl control;

		private IConfigDialogSectionValidator validator;

		protected IConfigDialogSectionValidator Validator
		{
			get {
				return validator;
			}
		}
		
		private List<ConfigDialogAttribute> children;
		
		private ConfigDialogItemLocale locale;
		public ConfigDialogItemLocale Locale
		{
			get {
				return locale;
			}
		}
		
		private string strKey;
		public string Key
		{
			get {
				return strKey;
			}
		}

		private bool bError;
		private string strError;

		
		public IList<ConfigDialogAttribute> Children
		{
			get {
				return this.children.AsReadOnly();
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
			TableLayoutPanel panel = new TableLayoutPanel();
			panel.AutoSize = true;
			panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			// Captions go in column 0 and controls in column 1. The third column stays empty: a caption
			// spanning the first two is sized only where a column follows them, so a section of such
			// captions alone would otherwise come out with no width.
			panel.ColumnCount = 3;
			this.control = new UniversalConfigDialogControl(panel);
			return this.control;
		}

		public bool Show()
		{
			foreach (ConfigDialogAttribute attribute in children)
			{
				// Stops at the first child that refuses; the attribute's Show always returns true.
				if (!attribute.Show())
				{
					return false;
				}
			}
			return true;
		}

		public bool Hide()
		{
			foreach (ConfigDialogAttribute attribute in children)
			{
				try
				{
					// A refusal stops the walk before the panel is hidden, leaving the page
					// visible and later children unchecked.
					if (!attribute.Hide()) {
						return false;
					}
				}
				catch (ConfigDialogControlValidatorException exception)
				{
					// A throwing validator is wrapped twice so the caller gets the same shape
					// ApplyTo throws, naming this one child.
					throw new ConfigDialogSectionApplyException(attribute, new ConfigDialogAttributeApplyException(exception));
				}
			}
			this.Control.Control.Hide();
			return true;
		}

		public bool ApplyTo(IHierarchicalConfiguration configuration, string strKey, bool bValidate)
		{
			bool bResult = true;
			
			Dictionary<ConfigDialogAttribute, ConfigDialogApplyException> childrenExceptions = new Dictionary<ConfigDialogAttribute, ConfigDialogApplyException>();
			ConfigDialogSectionValidatorException validatorException = null;
			
			// Every child is tried even after a failure, so all errors are gathered; children that
			// passed have already written their values.
			foreach (ConfigDialogAttribute child in this.children)
			{
				try
				{
					child.ApplyTo(configuration, child.Key, bValidate);
					// Skipped when ApplyTo throws, so a failed child keeps its old inheritance
					// status in the configuration.
					child.ApplyInheritanceStatusTo(configuration, child.Key);
				}
				catch (ConfigDialogApplyException exception)
				{
					bResult = false;
					childrenExceptions[child] = exception;
				}
			}
			
			// The section check runs only on a fully written section, so a section exception never
			// carries both kinds of failure.
			if (bResult) {
				try
				{
					if (!this.validator.ValidateApply(configuration, strKey))
					{
						throw new ConfigDialogSectionValidatorException(string.Empty);
					}
				}
				catch (ConfigDialogSectionValidatorException exception)
				{
					validatorException = exception;
					bResult = false;
				}
			}
			
			if (!bResult) {
				// Failure is always reported by throwing, so a returned value is always true.
				throw new ConfigDialogSectionApplyException(childrenExceptions, validatorException);
			}
			
			return bResult;
		}

		public void SetError(string strError)
		{
			this.bError = true;
			// The Error setter changes only the flag, leaving any earlier message in place.
			this.strError = strError;
		}
		
		public bool Error {
			get {
				return this.bError;
			}
			set {
				this.bError = value;
			}
		}
		
		public string ErrorLocalizedMessage {
			get {
				return this.strError;
			}
		}
	}

	internal class ConfigDialogSectionApplyException : ConfigDialogApplyException
	{
		public Dictionary<ConfigDialogAttribute, ConfigDialogApplyException> ChildrenExceptions;
		public ConfigDialogSectionValidatorException ValidatorException;
		
		public ConfigDialogSectionApplyException()
		{
			this.ChildrenExceptions = new Dictionary<ConfigDialogAttribute, ConfigDialogApplyException>();
		}
		
		public ConfigDialogSectionApplyException(ConfigDialogAttribute child, ConfigDialogApplyException childException)
		{
			this.ChildrenExceptions = new Dictionary<ConfigDialogAttribute, ConfigDialogApplyException>();
			this.ChildrenExceptions[child] = childException;
		}
		
		public ConfigDialogSectionApplyException(Dictionary<ConfigDialogAttribute, ConfigDialogApplyException> childrenExceptions, ConfigDialogSectionValidatorException validatorException)
		{
			this.ChildrenExceptions = childrenExceptions;
			this.ValidatorException = validatorException;
		}
		
		/// <summary>
		/// With the three-argument constructor ChildrenExceptions may be empty; these flags tell
		/// the two cases apart.
		/// </summary>
		public bool IsValidatorException
		{
			get {
				return this.ValidatorException != null;
			}
		}
		
		public bool IsChildrenException
		{
			get {
				return this.ChildrenExceptions.Count > 0;
			}
		}
	}
}
