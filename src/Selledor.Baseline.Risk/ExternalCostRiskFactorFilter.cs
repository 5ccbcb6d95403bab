/*
 * Draws a fresh multiplier for every external cost risk association on each Apply call and stores
 * it in the generator dictionary that ExternalCostRiskRandomGeneratorsFilter placed in the model.
 * Before drawing, each set of correlated associations in the project gets one shared list of
 * uniform numbers. Every generator in the set is given a fixed-list source built from that list,
 * so correlated risks draw from the same randomness. Initialize also keeps the optional global
 * distribution, whose profile decides the list length.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// This filter asks for random generation for every external cost risk from the project.
    /// </summary>
    internal class ExternalCostRiskFactorFilter : ModelFilter {
        private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extrCostRiskGenerator;
        private Distribution globalDistr;

        public override void Initialize(Model projectModel)
        {
            extrCostRiskGenerator =
                ((IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalCostRiskRandomGenerator"]);
            if(projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
			{
				globalDistr = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
			}
        }

        public override void Apply(Model projectModel) 
		{         
            foreach (ISet<ExternalRiskAssociation> randomVariables in 
                projectModel.project.CorrelatedExternalRisks)
			{
                // A new list is generated for each correlated set on every pass, so different sets
                // do not share numbers.
                List<double> commonRandomness = preprocessCorrelatedExternalRisks();
                bool fail = false;
                foreach (ExternalRiskAssociation externalRisk in randomVariables)
                {
                    // The uniform source is replaced before the draw loop below, so these
                    // associations use the shared numbers in this same pass.
                    extrCostRiskGenerator[externalRisk].randomGenerator.Uniform01Generator =
                        new FixedListRandomGenerator(commonRandomness, fail);
                }
            }

            foreach (ExternalRiskAssociation extrAssoc in projectModel.projectDigest.externalCostRiskDigest)
            {
                // Every association in the digest must be a key here, which holds when
                // ExternalCostRiskRandomGeneratorsFilter built the dictionary from the same
                // digest.
                extrCostRiskGenerator[extrAssoc].generatedFactor = 
					extrCostRiskGenerator[extrAssoc].randomGenerator.GenerateNumber();
            }
        }

        private List<double> preprocessCorrelatedExternalRisks()
        {
            List<double> commonRandomNumbers = new List<double>();
            int desiredSize = 0;
            
            if (globalDistr != null)
            {
                // A LogNormal global distribution asks for 2 uniform numbers; Normal, any other
                // profile or no global distribution asks for 10.
                switch (globalDistr.Profile)
                {
                    case (DistributionProfile.Normal):
                        desiredSize = 10;
                        break;
                    case (DistributionProfile.LogNormal):
                        desiredSize = 2;
                        break;
                    default:
                        desiredSize = 10;
                        break;
                }
            }
            else
            {
                desiredSize = 10;
            }

            commonRandomNumbers = new List<double>(Uniform01RandomGenerator.GetInstance().GenerateArray(desiredSize));
            return commonRandomNumbers;
        }

        public override void Finish()
        {
            extrCostRiskGenerator = null;
        }
	}
}
