/*
 * Produces normal values with mean mu and deviation sigma via the Box–Muller transform on draws
 * from Uniform01Generator, which must be set first. Single draws come in pairs: one call computes
 * two standard normals, returns one and buffers the other for the next call.
 */
using System;

namespace Selledor.Baseline.Risk.RandomGenerators
{
   public class NormalRandomGenerator : RandomGenerator
   {
      private RandomGenerator uniform01Generator;
      private double mu;
      private double sigma;
      private double bufferedGeneratedNumber;
      private bool returnBufferedGenerated;

      #region constructor
      public RandomGenerator Uniform01Generator
      {
         get
         {
            return uniform01Generator;
         }
         set
         {
            uniform01Generator = value;
         }
      }

      public NormalRandomGenerator(double mu, double sigma)
      {
         this.mu = mu;
         this.sigma = sigma;
      }
      #endregion

      #region methods
      public double GenerateNumber()
      {
         if (returnBufferedGenerated)
         {
            returnBufferedGenerated = false;
            return bufferedGeneratedNumber * sigma + mu;
         }
         else
         {
            // Just to make it readability.
            double u1 = uniform01Generator.GenerateNumber();
            double u2 = uniform01Generator.GenerateNumber();
            // With u1 = e^-0.5 (so the root is 1) and u2 = 0.25, z0 is 1 and the buffered value is
            // 0; for mu 5, sigma 2 this call returns 7 and the next returns 5.
            double z0 = Math.Sqrt(-2 * Math.Log(u1)) * Math.Sin(2 * Math.PI * u2);
            bufferedGeneratedNumber = Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
            returnBufferedGenerated = true;
            return z0 * sigma + mu;
         }

      }

      public Double[] GenerateArray(long size)
      {
         Double[] result = new Double[size];
         // Uses only the cosine half of each pair, so it draws 2*size uniforms for size results
         // and leaves the single-draw buffer untouched.
         Double[] u1Array = uniform01Generator.GenerateArray(size);
         Double[] u2Array = uniform01Generator.GenerateArray(size);

         for (int i = 0; i < size; i++)
         {
            // Just to make it readability.
            double u1 = u1Array[i];
            double u2 = u2Array[i];
            double z0 = Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
            result[i] = z0 * sigma + mu;
         }
         return result;
      }
      #endregion
   }
}
