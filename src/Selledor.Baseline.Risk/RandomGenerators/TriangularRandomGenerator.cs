/*
 * Draws numbers from a triangular distribution by passing uniform [0,1] draws from an assigned
 * Uniform01Generator through the piecewise inverse of its cumulative distribution. GenerateArray
 * applies the same transform to a whole array of uniform draws.
 */
using System;

namespace Selledor.Baseline.Risk.RandomGenerators
{
    public class TriangularRandomGenerator : RandomGenerator
    {
        /// <summary>
        /// Uniform[0,1] random generator.
        /// </summary>
        private RandomGenerator uniform01Generator;

        private double a;

        private double b;

        private double c;

        public RandomGenerator Uniform01Generator
        {
            get { return uniform01Generator; }
            set { uniform01Generator = value; }
        }

        /// <summary>
        /// Parameters arrive in the order a, c, b. The transforms give a for a draw of 0, b for a
        /// draw of 1 and c at the split point.
        /// </summary>
        public TriangularRandomGenerator(double a, double c, double b)
        {
            this.a = a;
            this.c = c;
            this.b = b;
        }

	    /// <see cref="RandomGenerator.GenerateNumber"/>
	    public double  GenerateNumber(){
		    double uniform01 = this.uniform01Generator.GenerateNumber();
		    double result;
		    // The split point (c−a)/(b−a) chooses between the rising and falling sides. With a=0,
		    // c=1 and b=4 the split is 0.25, a draw of 0.25 yields 1, and a draw of 0.5 yields 4 −
		    // √6 ≈ 1.55.
		    if (0 <= uniform01 && uniform01 <= (c-a) / (b-a)){
			    result = a + Math.Sqrt(uniform01 * (b-a) * (c-a));
		    }else{
			    result = b - Math.Sqrt((1-uniform01) * (b-a) * (b-c));
		    }
            return result;
	    }

        public double[] GenerateArray(long size)
        {
            double[] result = new double[size];
            double[] uniform01 = uniform01Generator.GenerateArray(size);
            for (int i = 0; i < size; i++)
            {
                if (0 <= uniform01[i] && uniform01[i] <= (c - a) / (b - a))
                {
                    result[i] = a + Math.Sqrt(uniform01[i] * (b - a) * (c - a));
                }
                else
                {
                    result[i] = b - Math.Sqrt((1 - uniform01[i]) * (b - a) * (b - c));
                }
            }
            return result; 
        }
    }
}
