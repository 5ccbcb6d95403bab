/*
 * Refreshes every external time risk factor each time Apply runs. The dictionary under
 * "externalTimeRiskRandomGenerator" is fetched once in Initialize and released in Finish, so
 * Initialize must run first.
 */
using Selledor.Baseline.ProjectModel;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    class ExternalTimeRiskFactorFilter : ModelFilter
    {
        private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> externalTimeRiskDigest;

        public override void Initialize(Model projectModel)
        {
            externalTimeRiskDigest = (IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalTimeRiskRandomGenerator"];
        }

        public override void Apply(Model projectModel)
        {

            foreach (KeyValuePair<ExternalRiskAssociation, ExternalRiskFactorGeneration> pair in externalTimeRiskDigest)
            {
                // Assigning through pair.Value compiles only because the entry is a reference
                // type, so the stored entry itself gets the new factor and any holder of the same
                // dictionary sees it.
                pair.Value.generatedFactor = pair.Value.randomGenerator.GenerateNumber();
            }
        }

        public override void Finish()
        {
            this.externalTimeRiskDigest = null;
        }
    }
}
