/*
 * Adds one random generator per benefit to the "leafEntityRandomGenerator" map that
 * PortfolioCostRandomGeneratorsFilter creates, so that filter's Apply must run first. Benefit
 * generators end up in the same map as task cost generators. Their values come from
 * "benefitProjectsData", looked up by benefit Id.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
	internal class PortfolioGainRandomGeneratorsFilter : ModelFilter
	{
		LeafEntityProjectData benefitProjectData;
		
		#region ModelFilter implementation
		public override void Initialize (Model projectModel)
		{
			benefitProjectData = (LeafEntityProjectData) projectModel.modelProperty[ "benefitProjectsData" ];
		}

		public override void Apply (Model projectModel)
		{
			IDictionary<LeafEntity, LeafEntityRiskGeneration> taskCostGenerators = (IDictionary<LeafEntity, LeafEntityRiskGeneration>)projectModel.modelProperty["leafEntityRandomGenerator"];
			ICollection<Benefit> benefits = projectModel.projectDigest.benefitDigest.Keys;
			
			LeafEntityRiskGeneration ler;
			foreach(Benefit b in benefits)
			{
				ler = new LeafEntityRiskGeneration();

				// Values are negated and then reversed, so a benefit is sampled as a negative
				// value and ascending percentiles stay ascending. For example, 10, 20, 30 become
				// -10, -20, -30 and then -30, -20, -10.
				double[] percentilesValues = Array.ConvertAll(benefitProjectData[b.Id].percentiles, 
				                                              percValue => -percValue.value );
				
				Array.Reverse( percentilesValues );
				
				ler.randomGenerator = RandomGeneratorFactory.GetRandomGenerator( percentilesValues );
				
				// Add throws if the benefit is already a key in the shared map.
				taskCostGenerators.Add( b, ler );
			}
		}

		#endregion

		#region ModelFilter implementation

		public override void Finish ()
		{
			benefitProjectData = null;
		}

		#endregion
	}
}
