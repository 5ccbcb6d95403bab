using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Holds the generator for a leaf entity along with its latest draw, both raw and adjusted by
    /// the external risk factor.
    /// </summary>
    public class LeafEntityRiskGeneration
    { 
		//Gerador de números para a leaf entity
		public RandomGenerator randomGenerator;
		
		// número gerado para este leaf entity.
		public double generatedNumber;
		//número gerado, mas corrigido pelo fator de risco externo.
		public double generatedNumberWithExtRiskInfluence;
	}
}
