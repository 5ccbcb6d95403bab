using System;

namespace Selledor.Baseline.Risk.RandomGenerators
{
    /// <summary>
    /// Process-wide source of uniform [0,1) draws that the other generators can share.
    /// </summary>
    public class Uniform01RandomGenerator : RandomGenerator
    {
        Random rand;

        private static Uniform01RandomGenerator u01;

        // Private constructor to ensure one instance only.
        private Uniform01RandomGenerator()
        {
            // Seeded from the clock so each run differs unless SetGeneratorSeed is called.
            rand = new Random((int)DateTime.Now.Ticks);
        }

        /// <summary>
        /// Set the generator seed.
        /// </summary>
        /// <param name="seed"></param>
        internal void SetGeneratorSeed(int seed)
        {
            // Replaces the generator, so a fixed seed makes every later draw sequence repeatable.
            rand = new Random(seed);
        }

        /// <summary>
        /// Get the only instance of Uniform01RandomGenerator.
        /// </summary>
        /// <returns>Uniform01RandomGenerator instance</returns>
        public static Uniform01RandomGenerator GetInstance()
        {
            // Lazy creation is not guarded by a lock.
            if (u01 == null)
            {
                u01 = new Uniform01RandomGenerator();
            }
            return u01;
        }

	    /// <summary>
	    /// To generate the random number.
	    /// </summary>
	    /// <see cref="RandomGenerator.GenerateNumber"/>
	    public double GenerateNumber(){
		    return rand.NextDouble();
	    }

        public double[] GenerateArray(long size)
        {
            double[] result = new double[size];
            for (int i = 0; i < size; i++)
            {
                result[i] = rand.NextDouble();
            }
            return result; 
        }


        /// <summary>
        /// This is the base uniform source itself, so it has no uniform source of its own to get or
        /// set.
        /// </summary>
        public RandomGenerator Uniform01Generator
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
