/*
 * Turns schema attributes into dialog attributes and the WinForms controls that edit them. Each
 * concrete factory claims one AttributeType through CanCreateAttributeForSchemaAttribute.
 * CreateAttributeForSchemaAttribute then builds a ConfigDialogAttribute from a settings-derived
 * key, a localized description, a validator and a data exchanger seeded with the schema default.
 * The description carries a keyboard accelerator picked to avoid letters already used in the
 * parent section. The factory passes itself as the attribute's control factory, and
 * CreateAttributeControl later builds the matching TextBox, CheckBox, ComboBox or NumericUpDown.
 * Validators come from the validator factories each subclass registers in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selledor.Baseline.Configuration.XML.Schema;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs {
	public abstract class AttributeFactory {
		ConfigDialogSettings settings;
		/// <summary>
		/// Filled only through AddControlValidatorFactory from subclass constructors;
		/// CreateValidatorFor offers every schema validation to every entry.
		/// </summary>
		List<ControlValidatorFactory> controlValidatorFactories;

		public abstract bool CanCreateAttributeForSchemaAttribute(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute);
		public abstract ConfigDialogAttribute CreateAttributeForSchemaAttribute(ConfigDialogSection sectionParent, Selledor.Baseline.Configuration.XML.Schema.Attribute attribute);

		public AttributeFactory(ConfigDialogSettings settings) {
			this.settings = settings;
			this.controlValidatorFactories = new List<ControlValidatorFactory>();
		}

		/// <summary>
		/// Looks up the localized text through settings and attaches an accelerator: either the
		/// chosen title character and its index, or an empty string and -1 when no letter in the
		/// title is free.
		/// </summary>
		protected ConfigDialogItemLocale DescriptionForCurrentLanguage(ConfigDialogSection sectionParent, ConfigurationItem item) {
			ConfigDialogItemLocale locale = settings.DescriptionForCurrentLanguage(item);

			//set the accelerator
			int iAccel = AcceleratorFromTitle(sectionParent, locale.Title);
			locale.SetAccelerator(iAccel >= 0 ? locale.Title[iAccel].ToString() : string.Empty, iAccel);

			return locale;
		}

		/// <summary>
		/// Runs three passes in order and returns the first index whose letter, upper-cased, is not
		/// already a key in sectionParent.Accelerators. The passes check the first character, then
		/// any letter right after a space, then any letter at all. For "Save file" with "S" taken,
		/// pass one fails and pass two returns 5 for 'f'. Returns -1 if every letter is taken; an
		/// empty title throws at strTitle[0].
		/// </summary>
		private int AcceleratorFromTitle(ConfigDialogSection sectionParent, string strTitle) {
			if (AcceptableAcceleratorChar(strTitle[0])) {
				if (!sectionParent.Accelerators.ContainsKey(strTitle[0].ToString().ToUpper())) {
					return 0;
				}
			}
			for (int count = 1; count < strTitle.Length; count++) {
				if (strTitle[count - 1] == ' ' && AcceptableAcceleratorChar(strTitle[count])) {
					if (!sectionParent.Accelerators.ContainsKey(strTitle[count].ToString().ToUpper())) {
						return count;
					}
				}
			}
			for (int count = 0; count < strTitle.Length; count++) {
				if (AcceptableAcceleratorChar(strTitle[count])) {
					if (!sectionParent.Accelerators.ContainsKey(strTitle[count].ToString().ToUpper())) {
						return count;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Only A to Z qualify after upper-casing, so digits, punctuation and accented letters are
		/// never chosen.
		/// </summary>
		private bool AcceptableAcceleratorChar(char c) {
			return ("ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(c.ToString().ToUpper()) >= 0);
		}

		protected string MakeKey(string strName, ConfigDialogSection sectionParent) {
			return settings.MakeKey(strName, sectionParent);
		}

		protected void AddControlValidatorFactory(ControlValidatorFactory controlValidatorFactory) {
			controlValidatorFactories.Add(controlValidatorFactory);
		}

		protected ConfigDialogSettings Settings {
			get { return settings; }
		}

		/// <summary>
		/// Builds one composite validator: each factory that accepts a schema validation adds its
		/// own validator. So one validation may yield several validators and an unmatched one
		/// yields none. With no validations or no registered factories, the composite is empty.
		/// </summary>
		protected IConfigDialogControlValidator CreateValidatorFor(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			MultipleConfigDialgoControlValidator validator = new MultipleConfigDialgoControlValidator();

			foreach (Validation schemaValidation in attribute.validations) {
				foreach (ControlValidatorFactory controlValidatorFactory in this.controlValidatorFactories) {
					if (controlValidatorFactory.CanCreateControlValidatorForSchemaValidator(schemaValidation)) {
						validator.AddValidation(controlValidatorFactory.CreateControlValidatorFor(schemaValidation));
					}
				}
			
			}

			return validator;
		}

	}

	public class StringAttributeFactory : AttributeFactory, IAttributeControlFactory {
		public StringAttributeFactory(ConfigDialogSettings settings)
			: base(settings) {
				// Only string attributes get length checks here; the bool and enum factories
				// register nothing and pass an empty validator instead.
				AddControlValidatorFactory(new TextBoxLengthControlValidatorFactory());
		}
		public override bool CanCreateAttributeForSchemaAttribute(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			return attribute.type == Selledor.Baseline.Configuration.XML.Schema.AttributeType.STRING;
		}

		public override ConfigDialogAttribute CreateAttributeForSchemaAttribute(ConfigDialogSection sectionParent, Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			ConfigDialogAttribute configAttribute = new ConfigDialogAttribute(
				MakeKey(attribute.name, sectionParent),
				DescriptionForCurrentLanguage(sectionParent, attribute),
				this,
				CreateValidatorFor(attribute),
				new StringConfigDialogDataExchanger(attribute.@default)
				);

			return configAttribute;
		}

		public ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute) {
			return new TextBoxConfigDialogControl(new TextBox() {
				Size = new System.Drawing.Size(200, 20)
			});
		}


		/// <summary>
		/// The caption sits left of the text box; the bool factory returns None instead because its
		/// check box shows the title itself.
		/// </summary>
		public TitlePositionEnum TitlePosition {
			get { return TitlePositionEnum.Left; }
		}
	}

	public class BoolAttributeFactory : AttributeFactory, IAttributeControlFactory {
		public BoolAttributeFactory(ConfigDialogSettings settings)
			: base(settings) {
		}

		public override bool CanCreateAttributeForSchemaAttribute(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			return attribute.type == Selledor.Baseline.Configuration.XML.Schema.AttributeType.BOOLEAN;
		}

		public override ConfigDialogAttribute CreateAttributeForSchemaAttribute(ConfigDialogSection sectionParent, Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			ConfigDialogAttribute configAttribute = new ConfigDialogAttribute(
				MakeKey(attribute.name, sectionParent),
				DescriptionForCurrentLanguage(sectionParent, attribute),
				this,
				new EmptyConfigDialgoControlValidator(),
				new CheckBoxConfigDialogDataExchanger(attribute.@default),
				attribute.BoolDisables
				);
			return configAttribute;
		}

		public ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute) {
			// The check box shows the accelerated title as its own text, which is why
			// TitlePosition is None.
			return new CheckBoxConfigDialogControl(new CheckBox() {
				Text = attribute.Locale.AcceleratedTitle,
				AutoSize = true
			});
		}

		public TitlePositionEnum TitlePosition {
			get { return TitlePositionEnum.None; }
		}
	}

	public class EnumAttributeFactory : AttributeFactory, IAttributeControlFactory {
		public EnumAttributeFactory(ConfigDialogSettings settings)
			: base(settings) {
		}

		public override bool CanCreateAttributeForSchemaAttribute(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			return attribute.type == Selledor.Baseline.Configuration.XML.Schema.AttributeType.ENUM;
		}

		public override ConfigDialogAttribute CreateAttributeForSchemaAttribute(ConfigDialogSection sectionParent, Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {

			// EnumerationsValues and EnumDisables go to the attribute; the control later reads its
			// visible options from the attribute's Locale.
			ConfigDialogAttribute configAttribute = new ConfigDialogAttribute(
				MakeKey(attribute.name, sectionParent),
				DescriptionForCurrentLanguage(sectionParent, attribute),
				this,
				new EmptyConfigDialgoControlValidator(),
				new ComboBoxEnumConfigDialogDataExchanger(attribute.@default),
				attribute.EnumerationsValues,
				attribute.EnumDisables
				);
			return configAttribute;
		}

		public ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute) {
			ComboBox comboBox = new ComboBox();
			// DropDownList limits input to the listed options, and a non-empty list starts with
			// its first option selected instead of blank.
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Items.Clear();
			foreach (string strEnumValue in attribute.Locale.EnumOptions) {
				comboBox.Items.Add(strEnumValue);
			}
			if (comboBox.Items.Count > 0) {
				comboBox.SelectedIndex = 0;
			}

			//save the enum appropriate values so that when we have to
			//store the selected item in the configuration, we can easily map it back to the 
			//enum valid value instead of the description on the UI
			comboBox.Tag = attribute.Locale.EnumValuesOrderedAsTheEnumOptions;

			//set the minimum width of the combobox
			int iWidth = comboBox.Width;
			Graphics g = comboBox.CreateGraphics();
			System.Drawing.Font font = comboBox.Font;
			// Widens from the default width to the longest option text plus a vertical scroll bar
			// width. For example, a 120 px string with a 17 px scroll bar gives 137 if the default
			// is narrower.
			foreach (string strItem in comboBox.Items) {
				int iItemWidth = (int) g.MeasureString(strItem, font).Width
									 + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;

				if (iWidth < iItemWidth) {
					iWidth = iItemWidth;
				}
			}
			comboBox.Width = iWidth;

			return new ComboBoxConfigDialogControl(comboBox);
		}

		#region IAttributeControlFactory Members

		public TitlePositionEnum TitlePosition {
			get { return TitlePositionEnum.Left; }
		}

		#endregion
	}

	public class LongAttributeFactory : AttributeFactory, IAttributeControlFactory {
		public LongAttributeFactory(ConfigDialogSettings settings)
			: base(settings) {
				// The false flag matches the one given to NumericUpDownDialogDataExchanger below;
				// the double factory passes true to both.
				AddControlValidatorFactory(new NumericUpDownMinMaxControlValidatorFactory(false));
		}

		public override bool CanCreateAttributeForSchemaAttribute(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			return attribute.type == Selledor.Baseline.Configuration.XML.Schema.AttributeType.INT;
		}

		public override ConfigDialogAttribute CreateAttributeForSchemaAttribute(ConfigDialogSection sectionParent, Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			ConfigDialogAttribute configAttribute = new ConfigDialogAttribute(
				MakeKey(attribute.name, sectionParent),
				DescriptionForCurrentLanguage(sectionParent, attribute),
				this,
				CreateValidatorFor(attribute),
				new NumericUpDownDialogDataExchanger(attribute.@default, false)
				);
			return configAttribute;
		}

		public ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute) {
			// Minimum 0 keeps negative values from being entered through this control;
			// long.MaxValue is widened to decimal for Maximum.
			return new NumericUpDownConfigDialogControl(new NumericUpDown() {
				Minimum = 0,
				Maximum = long.MaxValue, 
				Width = 100
			});
		}

		public TitlePositionEnum TitlePosition {
			get { return TitlePositionEnum.Left; }
		}
	}

	public class DoubleAttributeFactory : AttributeFactory, IAttributeControlFactory {
		public DoubleAttributeFactory(ConfigDialogSettings settings)
			: base(settings) {
				AddControlValidatorFactory(new NumericUpDownMinMaxControlValidatorFactory(true));
		}

		public override bool CanCreateAttributeForSchemaAttribute(Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			return attribute.type == Selledor.Baseline.Configuration.XML.Schema.AttributeType.DOUBLE;
		}

		public override ConfigDialogAttribute CreateAttributeForSchemaAttribute(ConfigDialogSection sectionParent, Selledor.Baseline.Configuration.XML.Schema.Attribute attribute) {
			ConfigDialogAttribute configAttribute = new ConfigDialogAttribute(
				MakeKey(attribute.name, sectionParent),
				DescriptionForCurrentLanguage(sectionParent, attribute),
				this,
				CreateValidatorFor(attribute),
				new NumericUpDownDialogDataExchanger(attribute.@default, true)
				);
			return configAttribute;
		}

		public ConfigDialogControl CreateAttributeControl(ConfigDialogAttribute attribute) {
			// Two decimal places with a 0.01 step, so the control shows and steps values in
			// hundredths.
			ConfigDialogControl control = new NumericUpDownConfigDialogControl(new NumericUpDown() {
				Minimum = 0,
				DecimalPlaces = 2,
				Maximum = decimal.MaxValue,
				Increment = .01M,
				Width = 100
			});
			return control;
		}

		public TitlePositionEnum TitlePosition {
			get { return TitlePositionEnum.Left; }
		}
	}
}
