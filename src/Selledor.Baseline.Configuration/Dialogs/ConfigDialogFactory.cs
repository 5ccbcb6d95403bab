/*
 * Turns a configuration schema into a ConfigDialog. Starting at the schema root, it recurses over
 * sections, building a ConfigDialogSection for each one and recording its parent in a map; only
 * after the whole tree is walked are the sections added to the dialog. Within each section,
 * visible attributes become ConfigDialogAttribute items through the first attribute factory that
 * accepts them, and child sections matched by a hint are folded into one attribute instead of
 * getting their own page. Banned section keys, and everything beneath them, are skipped.
 */
using System.Collections.Generic;
using Selledor.Baseline.Configuration.XML.Schema;
using Attribute = Selledor.Baseline.Configuration.XML.Schema.Attribute;

namespace Selledor.Baseline.Configuration.Dialogs
{
	public class ConfigDialogFactory
	{
		private List<AttributeFactory> attributeFactories;
		private ConfigDialogSettings settings;
		
		public ConfigDialogFactory(ConfigDialogSettings settings)
		{
			this.settings = settings;
			// Order matters: CreateControlForAttribute takes the first factory that accepts an
			// attribute.
			attributeFactories = new List<AttributeFactory>();
			attributeFactories.Add(new StringAttributeFactory(this.Settings));
			attributeFactories.Add(new BoolAttributeFactory(this.Settings));
			attributeFactories.Add(new EnumAttributeFactory(this.Settings));
			attributeFactories.Add(new LongAttributeFactory(this.Settings));
			attributeFactories.Add(new DoubleAttributeFactory(this.Settings));
		}
		
		private IList<AttributeFactory> AttributeFactories
		{
			get {
				return attributeFactories;
			}
		}
		
		private ConfigDialogSettings Settings
		{
			get {
				return settings;
			}
		}
		
		public ConfigDialog CreateConfigDialog(string strConfigDescription, ConfigurationSchema configurationSchema)
		{
			ConfigDialog dialog = new ConfigDialog(strConfigDescription, this.settings);
			Dictionary<ConfigDialogSection, ConfigDialogSection> dicSectionsParents = new Dictionary<ConfigDialogSection, ConfigDialogSection>();
			this.CreateDialogControlsForSection(dicSectionsParents, null, configurationSchema.root);

			// Each section is added with its parent, which is null for the root.
			foreach (KeyValuePair<ConfigDialogSection, ConfigDialogSection> pair in dicSectionsParents) {
				dialog.AddConfigDialogSection(pair.Key, pair.Value);
			}
			return dialog;
		}
		
		private void CreateDialogControlsForSection(Dictionary<ConfigDialogSection, ConfigDialogSection> dicSectionsParents, ConfigDialogSection configDialogSectionParent, Section section)
		{
			// The key chains the parent's key with a dot, e.g. root "General" gives "General" and
			// its child "Net" gives "General.Net".
			ConfigDialogSection configurationSection = new ConfigDialogSection(this.Settings.MakeKey(section.name, configDialogSectionParent), this.Settings.DescriptionForCurrentLanguage(section), section.icon == null ? string.Empty : section.icon);
			
			// A banned key stops the recursion here, so its subsections are never built either.
			if (this.Settings.SectionsToBanFromCreation.Contains(configurationSection.Key)) {
				return;
			}

			dicSectionsParents[configurationSection] = configDialogSectionParent;
			// The returned list holds every item that produced an attribute, so sections folded by
			// a hint are skipped by the loop below.
			IList<ConfigurationItem> itemsAlreadyProcessedByHints = this.CreateChildrenControlsForSection(section, configurationSection);
			
			foreach (ConfigurationItem item in section.items)
			{
				if (item is Section && !itemsAlreadyProcessedByHints.Contains(item)) // I don't know why when I foreach over section.items, and founds an XmlAttribute, it appears as a ConfigurationItem, instead of an Atribute
				{
					this.CreateDialogControlsForSection(dicSectionsParents, configurationSection, item as Section);
				}
			}
		}

		private IList<ConfigurationItem> CreateChildrenControlsForSection(Section section, ConfigDialogSection dialogSection)
		{	
			List<IConfigDialogFactorySectionHint> lstFactorySectionHints = new List<IConfigDialogFactorySectionHint>();
			lstFactorySectionHints.Add(new DistributionHint());
			List<ConfigurationItem> itemsHandledByHints = new List<ConfigurationItem>();
			
			foreach (ConfigurationItem item in section.items)
			{
				ConfigDialogAttribute attributeControl = null;
				if (item is Selledor.Baseline.Configuration.XML.Schema.Attribute)
				{
					if (!((Selledor.Baseline.Configuration.XML.Schema.Attribute) item).hide)
					{
						// Hidden attributes get no control and are not added.
						attributeControl = this.CreateControlForAttribute(dialogSection, item as Attribute);
					}
				}
				else 
				{
					Section hinttedSection = (Section) item;
					IConfigDialogFactorySectionHint hint = lstFactorySectionHints.Find(new System.Predicate<IConfigDialogFactorySectionHint>(delegate(IConfigDialogFactorySectionHint aHint) { return aHint.AppliesToItem(hinttedSection); }));
					if (hint != null) {
						// The hinted section gets a dialog section of its own, keyed under this
						// one, whose children the next call fills before the hint reads them; it
						// is never put in dicSectionsParents, so it gets no page.
						ConfigDialogSection parsedSection = new ConfigDialogSection(this.Settings.MakeKey(hinttedSection.name, dialogSection), this.Settings.DescriptionForCurrentLanguage(hinttedSection), hinttedSection.icon == null ? string.Empty : hinttedSection.icon);
						this.CreateChildrenControlsForSection(hinttedSection, parsedSection); // does nothing with the result because he lost his only chance. Its children will be ignored
						attributeControl = hint.CreateSingleControlForSection(this.Settings, dialogSection, hinttedSection, parsedSection);
					}
				}
				
				if (attributeControl != null) {
					dialogSection.AddConfigDialogAttribute(attributeControl);
					itemsHandledByHints.Add(item);
				}
			}
			
			return itemsHandledByHints;
		}

		private ConfigDialogAttribute CreateControlForAttribute(ConfigDialogSection sectionParent, Attribute attribute)
		{
			foreach (AttributeFactory factory in this.AttributeFactories)
			{
				if (factory.CanCreateAttributeForSchemaAttribute(attribute))
				{
					return factory.CreateAttributeForSchemaAttribute(sectionParent, attribute);
				}
			}
			// No factory accepts the attribute, so building the dialog fails.
			throw new System.Exception();
		}
	}
}
