namespace Selledor.Baseline.Risk.RandomGenerators
{
    /// <summary>
    /// Generators that shape draws from Uniform01Generator; that property must be set before
    /// generating.
    /// </summary>
    public interface RandomGenerator
    {
        RandomGenerator Uniform01Generator { get; set; }

        /// <summary>
        /// Generate a random number.
        /// </summary>
        /// <returns>the generated pseudo random number.</returns>
        double GenerateNumber();

        double[] GenerateArray(long size);
    }
}
