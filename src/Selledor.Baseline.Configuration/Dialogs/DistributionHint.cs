/*
 * Folds a schema section named exactly "Distribution" into one dialog attribute whose control
 * edits all of that section's values together. The children's data exchangers are keyed by their
 * last key segment and handed to one composite exchanger.
 */
using System.Collections.Generic;
using Selledor.Baseline.Configuration.XML.Schema;

namespace Selledor.Baseline.Configuration.Dialogs
{
	public class DistributionHint : IConfigDialogFactorySectionHint
	{
		private const string DISTRIBUTION_KEY = "Distribution";
		private const string INHERITANCE_KEY = "StatisticsDistribution";
		
		public bool AppliesToItem(Section section)
		{
			return section.name == DISTRIBUTION_KEY;
		}

		public ConfigDialogAttribute CreateSingleControlForSection(ConfigDialogSettings settings, ConfigDialogSection parentSection, Section section, ConfigDialogSection parsedSection)
		{
			Dictionary<string, ConfigDialogDataExchanger> dicDataExchanger = new Dictionary<string, ConfigDialogDataExchanger>();
			foreach (ConfigDialogAttribute attribute in parsedSection.Children) {
				// Dictionary.Add throws if two children share a last key segment.
				dicDataExchanger.Add(settings.NameFromKey(attribute.Key), attribute.DataExchanger);
			}
			
			// The composite item takes the hinted section's key and locale and has no disable
			// rules.
			return new ConfigDialogAttribute(parsedSection.Key, parsedSection.Locale, new DistributionControl.DistributionControlFactory(parsedSection, settings), new DistributionControl.DistributionControlValidator(), new DistributionControl.DistributionDialogDataExchanger(settings, dicDataExchanger, INHERITANCE_KEY), new Dictionary<string, List<string>>());
		}
	}
}
