using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Holds the random generator for an external risk along with the factor it most recently drew.
    /// </summary>
    public class ExternalRiskFactorGeneration
    {
        
		//Gerador do valor do risco externo.
		public RandomGenerator randomGenerator;

		//Valor gerado para o fator de risco externo.
		public double generatedFactor;
    }
}
