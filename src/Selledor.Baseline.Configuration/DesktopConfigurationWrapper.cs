/*
 * Wraps one XMLBasedConfiguration for desktop use: one of three initializers builds it from XML
 * strings, the typed getters and setters pass straight through to it, and
 * SerializeCurrentConfiguration writes it back out. ShowConfigurationDialogOnSection builds a
 * dialog from its schema, using the locale and disabled keys stored earlier by SetLanguage and
 * SetKeysToDisable. It then records the last selected section and the dialog's changed flag. An
 * initializer must run before any other member, since until then the wrapped field is null and
 * every access to it throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Util;
using Selledor.Baseline.Configuration.Dialogs;
using Selledor.Baseline.Configuration.XML.Schema;
using System.Threading;
using System.Text;
using Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.Configuration
{
	public class DesktopConfigurationWrapper : IDesktopConfigurationWrapper
	{
		/// <summary>
		/// Starts empty and is overwritten after every dialog show, OK or not, so
		/// ShowConfigurationDialog reopens on the section last selected.
		/// </summary>
		private string strLastSectionKey = string.Empty;
		private string strKeysToDisable = string.Empty;
		/// <summary>
		/// Empty until SetLanguage runs, and read only when a dialog is built, so a language change
		/// applies from the next show.
		/// </summary>
		private string currentLocale = string.Empty; 

		public XMLBasedConfiguration wrappedConfiguration;
		/// <summary>
		/// Set only from the dialog, so values changed through the setters below never affect it.
		/// </summary>
		private bool bConfigurationChangedOnLastShow;

		public bool InitializeDesktopConfigurationFor(string strConfigurationXMLAsString)
		{
			
				// Returns true whenever it returns at all; a parse failure comes out as an
				// exception from Serialization, not as false.
				wrappedConfiguration = Serialization.DeserializeFromString<XMLBasedConfiguration>(strConfigurationXMLAsString);
				return true;
		}

		public bool InitializeDesktopConfigurationForWithReconciliation(string strConfigurationXMLAsString, string strSchemaAsString)
		{
			
				// Only ConfigurationData is kept from the parsed XML; it is combined with the
				// separately parsed schema through the two-argument constructor.
				XMLBasedConfiguration baseConfiguration = Serialization.DeserializeFromString<XMLBasedConfiguration>(strConfigurationXMLAsString);
				wrappedConfiguration = new XMLBasedConfiguration(baseConfiguration.ConfigurationData, Serialization.DeserializeFromString<ConfigurationSchema>(strSchemaAsString));
				
			
			return true;
		}

		public bool InitializeDefaultDesktopConfigurationFor(string strSchemaAsString)
		{
			
				wrappedConfiguration = new XMLBasedConfiguration(Serialization.DeserializeFromString<ConfigurationSchema>(strSchemaAsString));

			return true;
		}

		public string SerializeCurrentConfiguration()
		{
			// The text is written with the Windows-1252 encoding, so whoever reads it back should
			// decode with that same encoding.
			return Serialization.SerializeToString<XMLBasedConfiguration>(wrappedConfiguration, Encoding.GetEncoding("Windows-1252"));
		}

		public bool ShowConfigurationDialogOnSection(string strTitle, string strSectionKey)
		{
			bool configChangeAccepted = false;

			ConfigDialogSettings dialogSettings = new ConfigDialogSettings(currentLocale);
			//--PMA#17 Hide revisions configuration
			dialogSettings.SectionsToBanFromCreation = new string []{ ConfigurationConst.PROGRESS_TRACKING_CONFIG_SECTION_KEY};
			ConfigDialogFactory factory = new ConfigDialogFactory(dialogSettings);
			ConfigDialog dialog = factory.CreateConfigDialog(strTitle, ConfigurationSchema);

			// Split keeps empty entries, so the default empty string gives a one-item list holding
			// "" rather than an empty list, while "A;B" gives A and B.
			List<string> keysToDIasble = new List<string>(strKeysToDisable.Split(';'));

			dialog.KeysToDisable = keysToDIasble;

			// Only DialogResult.OK counts as accepted; any other result, such as Cancel, returns
			// false.
			if (dialog.DoConfigurationDialogFor(CurrentConfiguration, strSectionKey, true) == DialogResult.OK)
			{
				configChangeAccepted = true;
			}
			else
			{
				configChangeAccepted = false;
			}

			this.strLastSectionKey = dialog.SectionSelectedKey;
			bConfigurationChangedOnLastShow = dialog.ConfigurationChanged;

			
			

			return configChangeAccepted;
		}

		public bool ShowConfigurationDialog(string strTitle)
		{
			return ShowConfigurationDialogOnSection(strTitle, strLastSectionKey);
		}

		public bool HasConfigurationChanged()
		{
			return bConfigurationChangedOnLastShow;
		}

		private ConfigurationSchema ConfigurationSchema
		{
			get { return wrappedConfiguration.ConfigurationSchema; }
		}

		private IHierarchicalConfiguration CurrentConfiguration
		{
			get { return wrappedConfiguration; }
		}

		public string StringValue(string key)
		{
			return CurrentConfiguration.StringValue(key);
		}

		public long LongValue(string key)
		{
			return CurrentConfiguration.LongValue(key);
		}

		public double DoubleValue(string key)
		{
			return CurrentConfiguration.DoubleValue(key);
		}

		public bool BooleanValue(string key)
		{
			return CurrentConfiguration.BooleanValue(key);
		}

		public void SetStringValue(string key, string value)
		{
			CurrentConfiguration.SetValue(key, value);
		}

		public void SetLongValue(string key, long value)
		{
			CurrentConfiguration.SetValue(key, value);
		}

		public void SetIntValue(string key, int value)
		{
			CurrentConfiguration.SetValue(key, value);
		}

		public void SetDoubleValue(string key, double value)
		{
			CurrentConfiguration.SetValue(key, value);
		}

		public void SetFloatValue(string key, float value)
		{
			CurrentConfiguration.SetValue(key, value);
		}

		public void SetBooleanValue(string key, bool value)
		{
			CurrentConfiguration.SetValue(key, value);
		}

		public bool IsMandatory(string key)
		{
			return CurrentConfiguration.IsMandatory(key);
		}

		public void SetMandatoryStatus(string key, bool value)
		{
			CurrentConfiguration.SetMandatoryStatus(key, value);
		}

		public bool IsReadOnly(string key)
		{
			return CurrentConfiguration.IsReadOnly(key);
		}

		public void ResetToDefault(string key)
		{
			CurrentConfiguration.ResetToDefault(key);
		}

		public void SetKeysToDisable(string keysSeparatedBySemiColon)
		{
			strKeysToDisable = keysSeparatedBySemiColon;
		}

		public void SetLanguage(int lang)
		{
			LanguageManager.SetLanguage(lang);
			
			// Reads the calling thread's UI culture after the language call and stores it for the
			// next dialog; for example, en-US gives "en".
			currentLocale = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

		}
		
	}
}
