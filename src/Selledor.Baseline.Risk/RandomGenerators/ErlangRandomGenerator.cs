/*
 * Draws Erlang values shifted by an origin: each value is origin minus the log of a product of
 * shape uniform draws, divided by rate. Uniform01Generator must be set before either method is
 * called.
 */
using System;

namespace Selledor.Baseline.Risk.RandomGenerators
{
   public class ErlangRandomGenerator : RandomGenerator
   {
      private RandomGenerator uniform01Generator;
      private int shape;
      private double rate;
      private double origin;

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
      public ErlangRandomGenerator(int shape, double rate, double origin)
      {
         this.shape = shape;
         this.rate = rate;
         this.origin = origin;
      }
      #endregion

      #region methods
      public double GenerateNumber()
      {
         double product = 1;
         for (int i = 0; i < shape; i++)
         {
            product *= uniform01Generator.GenerateNumber();
         }
         // Minus the log of a product of shape uniforms is a sum of shape unit exponentials; e.g.
         // shape 2, rate 0.5, origin 1 and draws 0.5 and 0.5 give product 0.25 and 1 + 1.386/0.5 ≈
         // 3.77.
         double result = origin + (-(1 / rate) * Math.Log(product));
         return result;
      }

      public Double[] GenerateArray(long size)
      {
         Double[] result = new Double[size];
         // All size*shape uniforms are fetched in one call, and k walks through them taking shape
         // per result.
         Double[] uniformsArray = uniform01Generator.GenerateArray(size * this.shape);
         int k = 0;
         for (int j = 0; j < size; j++)
         {
            double product = 1;
            for (int i = 0; i < shape; i++)
            {
               product *= uniformsArray[k++];
            }
            result[j] = origin + (-(1 / rate) * Math.Log(product));
         }
         return result;
      }

      #endregion
   }
}
