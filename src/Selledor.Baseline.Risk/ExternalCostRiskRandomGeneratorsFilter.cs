/*
 * Builds one random generator per external cost risk association in the project digest and stores
 * the dictionary in the model under "externalCostRiskRandomGenerator", where
 * ExternalCostRiskFactorFilter and CostParetoDataFilter read it. Each generator takes the
 * association's risk and either the global risk distribution, when the model has one, or the
 * external risk's own distribution.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Initialise the model with all the necessary structures and data for external cost risk calculation.
    /// </summary>
    internal class ExternalCostRiskRandomGeneratorsFilter : ModelFilter {
        public override void Apply(Model projectModel) 
		{
			ICollection<ExternalRiskAssociation> extRiskAssociationCollection = projectModel.projectDigest.externalCostRiskDigest;
            IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extrCostRiskGenerator 
				= new Dictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>();

			Distribution globalDistribution = null;
			if(projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
			{
				globalDistribution = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
			}

			foreach(ExternalRiskAssociation extTaskAssociation in extRiskAssociationCollection)
			{
                ExternalRiskFactorGeneration extrTimeRiskGeneration = new ExternalRiskFactorGeneration();
                // The global distribution overrides every per-risk distribution.
                if(globalDistribution != null)
				{
                    extrTimeRiskGeneration.randomGenerator = 
						RandomGeneratorFactory.GetRandomGenerator(extTaskAssociation.Risk, globalDistribution);
				}
				else
				{
                    extrTimeRiskGeneration.randomGenerator = 
						RandomGeneratorFactory.GetRandomGenerator(extTaskAssociation.Risk, extTaskAssociation.ExternalRisk.Distribution);
				}
                // Each factor holds 0.0 until ExternalCostRiskFactorFilter draws one.
                extrTimeRiskGeneration.generatedFactor = 0.0;
                extrCostRiskGenerator.Add(extTaskAssociation, extrTimeRiskGeneration);
			}
            // A new dictionary is stored under this key, so this filter must run before any filter
            // that reads it.
            projectModel.modelProperty.Add("externalCostRiskRandomGenerator", extrCostRiskGenerator);
		}
    }
}
