/*
 * Maps uniform [0,1] draws from an assigned Uniform01Generator linearly onto the range from limitA
 * to limitB. It produces one value per call or a whole array at once.
 */
namespace Selledor.Baseline.Risk.RandomGenerators
{
    public class UniformRandomGenerator : RandomGenerator
    {
        /// <summary>
        /// Uniform[0,1] random generator.
        /// </summary>
        private RandomGenerator uniform01Generator;

        private double limitA;

        private double limitB;

        public RandomGenerator Uniform01Generator
        {
            get { return uniform01Generator; }
            set { uniform01Generator = value; }
        }

        public UniformRandomGenerator(double a, double b)
        {
            limitA = a;
            limitB = b;
        }

	    /// <see cref="RandomGenerator.GenerateNumber"/>
	    public double GenerateNumber(){
            double uniform01 = this.uniform01Generator.GenerateNumber();
		    // With limitA 2, limitB 6 and a draw of 0.25, the result is 2 + 4·0.25 = 3.
		    return limitA + (limitB-limitA)*uniform01;
	    }

        public double[] GenerateArray(long size)
        {
            double[] result = new double[size];
            double[] uniform01Array = this.uniform01Generator.GenerateArray(size);
            for (int i = 0; i < size; i++)
            {
                result[i] = limitA + (limitB - limitA) * uniform01Array[i];
            }
            return result; 
        }
    }
}
