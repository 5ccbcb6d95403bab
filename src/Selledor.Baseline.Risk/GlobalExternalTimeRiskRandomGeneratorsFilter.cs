/*
 * Extends the generator map that the external time risk generator filter stored, adding entries
 * for the WBS-level time risk associations, so this filter must run after that one. Generators are
 * chosen by the same rule: a global risk distribution, when present, overrides each association's
 * own distribution.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    class GlobalExternalTimeRiskRandomGeneratorsFilter : ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> ris2riskGen = (IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalTimeRiskRandomGenerator"];

            Distribution globalRisk = null;
            if (projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
            {
                globalRisk = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
            }

            foreach (ExternalRiskAssociation ris in projectModel.projectDigest.WBSLevelTimeRiskDigest)
            {
                ExternalRiskFactorGeneration factorGen = new ExternalRiskFactorGeneration();

                if (globalRisk != null)
                {
                    factorGen.randomGenerator = RandomGeneratorFactory.GetRandomGenerator(ris.Risk, globalRisk);
                }
                else
                {
                    factorGen.randomGenerator = RandomGeneratorFactory.GetRandomGenerator(ris.Risk, ris.ExternalRisk.Distribution); 
                }

                factorGen.generatedFactor = 0;
                // The map is changed in place and not stored again. An association already added
                // from the external digest makes Add throw.
                ris2riskGen.Add(ris, factorGen);
            }
        }
    }
}
