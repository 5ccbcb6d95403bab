/*
 * Carries the dialog language and the list of section keys to leave out, and builds the dotted
 * keys that name sections and attributes. DescriptionForCurrentLanguage picks the description
 * entry for the language and wraps it in a ConfigDialogItemLocale.
 */
using System.Collections.Generic;
using Selledor.Baseline.Configuration.XML.Schema;

namespace Selledor.Baseline.Configuration.Dialogs
{
	public class ConfigDialogSettings
	{
		private string strLocale;
		
		public ConfigDialogSettings()
		{
			strLocale = string.Empty;
		}
		
		public ConfigDialogSettings(string strLocale)
		{
			this.strLocale = strLocale;
		}
		
		public string Locale
		{
			get {
				return strLocale;
			}
			set {
				strLocale = value;
			}
		}
		
		private IList<string> sectionsToBanFromCreation = new List<string>();

		public IList<string> SectionsToBanFromCreation
		{
			get
			{
				return sectionsToBanFromCreation;
			}
			set
			{
				// The setter copies, but the getter hands out the live list, so callers may also
				// add keys in place.
				this.sectionsToBanFromCreation = new List<string>(value);
			}
		}
		
		public string MakeKey(string strName, string strParentName)
		{
			return strParentName + "." + strName;
		}

		public string MakeKey(string strName, ConfigDialogSection sectionParent)
		{
			if (sectionParent == null) {
				return strName;
			}
			return this.MakeKey(strName, sectionParent.Key);
		}
		
		public string NameFromKey(string strKey)
		{
			string[] components = strKey.Split('.');
			// Returns the last segment, e.g. "General.Net.Port" gives "Port".
			return components[components.Length - 1];
		}
		
		public ConfigDialogItemLocale DescriptionForCurrentLanguage(ConfigurationItem item)
		{
			DescriptionLocale found = null;
			DescriptionLocale firstDefault = null;
			if (item.description != null)
			{
				foreach (DescriptionLocale candidate in item.description)
				{
					// Later matches overwrite earlier ones, so the last default and the last
					// language match win; the language test ignores case.
					if (candidate.@default) {
						firstDefault = candidate;
					}
					if (candidate.languaje.ToUpper() == this.Locale.ToUpper())
					{
						found = candidate;
					}
				}
				if (found == null)
				{
					if (firstDefault == null) {
						// With neither a match nor a default the first entry is used; with no
						// entries the locale is null and the raw name becomes the title.
						if (item.description.Length > 0) {
							found = item.description[0];
						}
					} else {
						found = firstDefault;
					}
				}
			}
			return new ConfigDialogItemLocale(item.name, item, found);
		}
	}
}
