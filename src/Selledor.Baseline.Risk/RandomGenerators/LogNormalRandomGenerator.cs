/*
 * Samples a log-normal distribution from its own mean and standard deviation by converting them to
 * the parameters of the underlying normal and exponentiating normal draws. A zero standard
 * deviation makes it a constant generator that returns the mean on every draw.
 */
using System;

namespace Selledor.Baseline.Risk.RandomGenerators
{
   /// <summary>
   /// This is a lognormal random generator.
   /// </summary>
   public class LogNormalRandomGenerator : RandomGenerator
   {
      private RandomGenerator _uniform01Generator;

      public RandomGenerator Uniform01Generator
      {
         get { return _uniform01Generator; }
         set { _uniform01Generator = value; }
      }

      private RandomGenerator _normalGenerator;

      private double _muLog;
      private double _sigmaLog;
      private bool _definedWithNormalGenerator = false;

      private const int ROUND_DECIMAL_DIGITS = 6;
      private const string ERROR_MSG_HEADER = "LOGNORMAL RANDOM GENERATOR: ";
      private const string ERROR_MSG_MEAN_VARIANCE_ZERO = "There exists a risk definition error that produce a mean equals zero and standar deviation greater than zero. This condition should not happen unless an error exists.";


      public LogNormalRandomGenerator(double mu, double sigma)
      {
         // Calculate mu-log and sigma-log from mu and sigma
         if (sigma != 0)
         {
            // Moment matching: sigmaLog² = ln(1 + (sigma/mu)²) and muLog = ln(mu) − sigmaLog²/2;
            // e.g. mu 10, sigma 5 gives ln 1.25 ≈ 0.2231, sigmaLog ≈ 0.472, muLog ≈ 2.191.
            var varianceLog = Math.Log(1 + Math.Pow(sigma / mu, 2));
            _sigmaLog = Math.Sqrt(varianceLog);
            _muLog = Math.Log(mu) - (0.5 * varianceLog);

            _normalGenerator = RandomGeneratorFactory.CreateNormalRandomGenerator(_muLog, _sigmaLog);
            _definedWithNormalGenerator = true;
         }
         else
         {
            // In this case _muLog holds the plain mean, not a log, and both generation methods
            // return it unchanged.
            _muLog = mu;
            _definedWithNormalGenerator = false;
         }

      }


      public double GenerateNumber()
      {
         if (_definedWithNormalGenerator)
         {
            // Draws come from the normal generator built by the factory, which carries its own
            // uniform source; each result is rounded to six decimals.
            var base2 = Math.Round(Math.Exp(this._normalGenerator.GenerateNumber()), ROUND_DECIMAL_DIGITS);
            return base2;
         }
         else
            return _muLog;
      }


      public Double[] GenerateArray(long size)
      {
         if (!_definedWithNormalGenerator)
         {
            double[] result = new double[size];
            for (int i = 0; i < result.Length; i++)
            {
               result[i] = _muLog;
            }
            return result;
         }
         else
         {
            double[] resultArray = _normalGenerator.GenerateArray(size);

            for (int i = 0; i < resultArray.Length; i++)
            {
               resultArray[i] = Math.Exp(resultArray[i]);
            }

            return resultArray;
         }
      }


   }
}
