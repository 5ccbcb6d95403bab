/*
 * Draws random numbers from an empirical distribution held as a list of sample percentiles, where
 * list index i is read as percentile position i. A uniform [0,1] generator must be assigned
 * through Uniform01Generator before any draw. Each uniform draw is scaled to a 0–100 position and
 * mapped onto the list either by direct lookup or by linear interpolation between neighbours.
 * GenerateArray repeats GenerateNumber once per element.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk.RandomGenerators
{
    public class SampleRandomGenerator : RandomGenerator{

        /// <summary>
        /// Uniform[0,1] random generator.
        /// </summary>
        private RandomGenerator uniform01Generator;

        /// <summary>
        /// List of the percentiles of the sampled distribution. How it works: uniform01Generator
        /// generates a real number in [0,1]. This number is multiplied by 100 to determine the 
        /// percentile this number belongs to; values lying between two percentiles are
        /// interpolated linearly.
        /// </summary>
        private List<double> samplePercentiles;

        public RandomGenerator Uniform01Generator
        {
            get { return uniform01Generator; }
            set { uniform01Generator = value; }
        }

        public List<double> SamplePercentiles
        {
            get { return samplePercentiles; }
            set { samplePercentiles = value; }
        }

        public SampleRandomGenerator()
        {
        }

        public SampleRandomGenerator(List<double> samplePercentiles)
        {
            this.samplePercentiles = samplePercentiles;
        }

	    /// <see cref="RandomGenerator.GenerateNumber"/>
	    public double GenerateNumber()
        {
            int intPercentile;
            double leftPercentile;
            double rightPercentile;
            // Scaling by 100 turns the uniform draw into a fractional percentile position; for
            // example, 0.105 becomes 10.5.
            double uniform01 = uniform01Generator.GenerateNumber()*100;
            if (uniform01 == Math.Floor(uniform01)){
			    intPercentile = (int)uniform01;
                // An exact integer position past the end of the list is clamped to the last entry,
                // so position 100 on a 99-entry list reads index 98.
                if (intPercentile > samplePercentiles.Count-1) {
                    intPercentile = samplePercentiles.Count-1;
                }
			    return samplePercentiles[intPercentile];
		    }else{
			    leftPercentile = Math.Floor(uniform01);
                rightPercentile = leftPercentile+1;
			    // When the upper neighbour lies past the end of the list, the last entry is
			    // returned without interpolating.
			    if (rightPercentile > samplePercentiles.Count-1){
				    return samplePercentiles[samplePercentiles.Count-1];
			    }else{
				    double leftPercentileValue = samplePercentiles[(int)leftPercentile];
				    double rightPercentileValue = samplePercentiles[(int)rightPercentile];
				    // Equal neighbours are returned directly, which also keeps the division below
				    // from dividing by zero.
				    if (leftPercentileValue == rightPercentileValue){
					    return leftPercentileValue;
				    }else{
					    // acPercentile equals 1/(right value − left value), so the return reduces
					    // to right value − (right − position)·(right value − left value). For
					    // entries 5.0 at index 10 and 7.0 at index 11, position 10.5 gives
					    // acPercentile 0.5 and a result of (10.5 − 11 + 3.5)/0.5 = 6.0.
					    double acPercentile = ((leftPercentile-rightPercentile)/(leftPercentileValue-rightPercentileValue));
					    return (uniform01-rightPercentile+acPercentile*rightPercentileValue)/acPercentile;
				    }
			    }
		    }
	    }
        public double[] GenerateArray(long size)
        {
            double[] result = new double[size];
            for (int i = 0; i < size; i++)
            {
                result[i] = GenerateNumber();
            }
            return result; 
        }
    }
}
