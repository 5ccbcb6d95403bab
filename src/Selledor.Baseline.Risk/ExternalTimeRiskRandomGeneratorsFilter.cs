/*
 * Builds one random generator per external time risk association and stores the map under
 * "externalTimeRiskRandomGenerator", where the factor and WBS-level filters later read or extend
 * it. A model-wide "globalRiskDistribution", when present, replaces every association's own
 * distribution.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    class ExternalTimeRiskRandomGeneratorsFilter : ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> ris2riskGen = new Dictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>();

            Distribution globalRisk = null;
            if (projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
            {
                globalRisk = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
            }

            foreach (ExternalRiskAssociation ris in projectModel.projectDigest.externalTimeRiskDigest)
            {

                ExternalRiskFactorGeneration factorGen = new ExternalRiskFactorGeneration();

                // Example: with a global distribution set, two associations whose own
                // distributions differ both get generators built from the global one.
                if (globalRisk != null)
                {
                    factorGen.randomGenerator = RandomGeneratorFactory.GetRandomGenerator(ris.Risk, globalRisk);
                }
                else
                {
                    factorGen.randomGenerator = RandomGeneratorFactory.GetRandomGenerator(ris.Risk, ris.ExternalRisk.Distribution);         
                }

                // Zero marks the factor as not yet drawn. Dictionary.Add throws if the same
                // association appears twice in the digest.
                factorGen.generatedFactor = 0;
                ris2riskGen.Add(ris, factorGen);
            }

            projectModel.modelProperty.Add("externalTimeRiskRandomGenerator", ris2riskGen);
        }
    }
}
