/*
 * Creates a random generator for every benefit and adds it to the leaf entity generator dictionary
 * that TaskCostRandomGeneratorsFilter stores in the model, so this filter must run after that one.
 * Each generator is built from the benefit's gain risk with every value negated. It uses the
 * global risk distribution when the model has one and the benefit's own distribution otherwise.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// For each benefit the gain risk generators are constructed and added to the leaf entity generator dictionary.
    /// </summary>
	internal class BenefitGainRandomGeneratorsFilter : ModelFilter {
		public override void Apply(Model projectModel) 
		{
            IDictionary<LeafEntity, LeafEntityRiskGeneration> genCollecter =
                (IDictionary<LeafEntity, LeafEntityRiskGeneration>)projectModel.modelProperty["leafEntityRandomGenerator"];
            
            Distribution globalDistribution = null;
			if(projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
			{
				globalDistribution = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
			}

			ICollection<Benefit> benefitCollection = projectModel.projectDigest.benefitDigest.Keys;
			foreach(Benefit benefit in benefitCollection)
			{
                LeafEntityRiskGeneration lerGeneration = new LeafEntityRiskGeneration();
                // Negating each value lets a gain be handled like a cost, e.g. a gain risk of 50,
                // 80 and 120 becomes -50, -80 and -120.
                ProjectModel.Risk invertedRisk = new ProjectModel.Risk(-benefit.GainRisk.Worst, -benefit.GainRisk.Probable, -benefit.GainRisk.Best);
                // The benefit's planned cost is flipped in place to match the negated risk, so a
                // second call of Apply would flip it back.
                benefit.PlannedCost *= -1;
				if(globalDistribution != null)
				{
                    lerGeneration.randomGenerator = 
						RandomGeneratorFactory.GetRandomGenerator(invertedRisk, globalDistribution);
				}
				else
				{
                    lerGeneration.randomGenerator =
						RandomGeneratorFactory.GetRandomGenerator(invertedRisk, benefit.Distribution);
				}
                genCollecter.Add(benefit, lerGeneration);
			}
		}
	}
}
