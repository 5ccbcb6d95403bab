/*
 * Builds random generators for risk simulation: each Create method constructs a
 * distribution-specific generator and wires it to the uniform source returned by
 * Uniform01RandomGenerator.GetInstance(). GetRandomGenerator turns best, probable and worst
 * values, optionally converted to durations from a base date, into a mean and standard deviation
 * through the Distribution, then picks a generator by its profile. GetDistributionValues returns
 * the same mean and standard deviation as a pair without building a generator.
 */
using System;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;
using Selledor.Utils;
using Selledor.Utils.Time;

namespace Selledor.Baseline.Risk.RandomGenerators
{
   public abstract class RandomGeneratorFactory
   {
      public static RandomGenerator CreateLogNormalRandomGenerator(double mu, double sigma)
      {
         RandomGenerator result = new LogNormalRandomGenerator(mu, sigma);
         // Setting Uniform01Generator here is what makes the generator usable, since the normal
         // and Erlang generators read it on every draw.
         result.Uniform01Generator = Uniform01RandomGenerator.GetInstance();
         return result;
      }

      public static RandomGenerator CreateUniformRandomGenerator(double a, double b)
      {
         RandomGenerator result = new UniformRandomGenerator(a, b);
         result.Uniform01Generator = Uniform01RandomGenerator.GetInstance();
         return result;
      }

      public static RandomGenerator CreateTriangularRandomGenerator(double a, double c, double b)
      {
         RandomGenerator result = new TriangularRandomGenerator(a, c, b);
         result.Uniform01Generator = Uniform01RandomGenerator.GetInstance();
         return result;
      }

      public static RandomGenerator CreateNormalRandomGenerator(double mu, double sigma)
      {
         RandomGenerator result = new NormalRandomGenerator(mu, sigma);
         result.Uniform01Generator = Uniform01RandomGenerator.GetInstance();
         return result;
      }

      private static RandomGenerator CreateSampleDistributionGenerator(Double[] samplePercentiles)
      {
         SampleRandomGenerator result = new SampleRandomGenerator();
         // The percentiles are copied into a new list, so later changes to the caller's array do
         // not reach the generator.
         result.SamplePercentiles = new System.Collections.Generic.List<double>(samplePercentiles);
         result.Uniform01Generator = Uniform01RandomGenerator.GetInstance();
         return result;
      }

      private static RandomGenerator CreateErlangGenerator(double rate, Int32 shape, double origin)
      {
         // The constructor takes shape before rate while this method takes rate first, so keep the
         // order when calling it.
         RandomGenerator generator = new ErlangRandomGenerator(shape, rate, origin);
         generator.Uniform01Generator = Uniform01RandomGenerator.GetInstance();
         return generator;
      }

      private static RandomGenerator CreateErlang2Generator(double mean, double sigma)
      {
         int shape = 2;
         // An Erlang with shape k and rate λ has mean k/λ and standard deviation √k/λ, so rate
         // matches sigma and origin shifts the mean; e.g. mean 10, sigma 2 gives rate ≈ 0.707 and
         // origin 10 − 2.828 ≈ 7.17.
         double rate = Math.Sqrt(shape) / sigma;
         double origin = mean - shape / rate;
         return CreateErlangGenerator(rate, shape, origin);
      }

      private static RandomGenerator CreateErlang10Generator(double mean, double sigma)
      {
         int shape = 10;
         double rate = Math.Sqrt(shape) / sigma;
         // Same matching with shape 10: mean 10, sigma 2 gives rate ≈ 1.581 and origin 10 − 6.325
         // ≈ 3.68.
         double origin = mean - shape / rate;
         return CreateErlangGenerator(rate, shape, origin);
      }

      public static Pair<double, double> GetDistributionValues(Distribution dist, ProjectModel.Risk risk)
      {
         return GetDistributionValues(dist, (double) risk.Best, (double) risk.Probable, (double) risk.Worst);
      }

      public static Pair<double, double> GetDistributionValues(Distribution dist, ProjectModel.Risk risk, Task task, ITimeAdapter timeAdapter)
      {
         // The best, probable and worst time points become durations measured from the task's
         // start before the mean and deviation are computed.
         return GetDistributionValues(dist
                                         , timeAdapter.GetDuration(task.Start, risk.Best)
                                         , timeAdapter.GetDuration(task.Start, risk.Probable)
                                         , timeAdapter.GetDuration(task.Start, risk.Worst)
                                     );
      }

      public static Pair<double, double> GetDistributionValues(Distribution dist, double best, double probable, double worst, TimePoint baseDate, ITimeAdapter timeAdapter)
      {
         return GetDistributionValues(dist, timeAdapter.GetDuration(baseDate, best), timeAdapter.GetDuration(baseDate, probable), timeAdapter.GetDuration(baseDate, worst));
      }

      public static Pair<double, double> GetDistributionValues(Distribution dist, double best, double probable, double worst)
      {
         // The first item of the pair is the mean and the second is the standard deviation, both
         // as the Distribution computes them from the three estimates.
         return new Pair<double, double>(dist.GetMean(best, probable, worst), dist.GetStdev(best, probable, worst));
      }

      public static RandomGenerator GetRandomGenerator(ProjectModel.Risk risk, Distribution distribution, TimePoint baseDate, ITimeAdapter timeAdapter)
      {
         // Each estimate becomes a duration from baseDate through the time adapter, so the
         // generator samples durations rather than time points.
         double best = timeAdapter.GetDuration(baseDate, risk.Best);
         double probable = timeAdapter.GetDuration(baseDate, risk.Probable);
         double worst = timeAdapter.GetDuration(baseDate, risk.Worst);
         return GetRandomGenerator(best, probable, worst, distribution);
      }

      public static RandomGenerator GetRandomGenerator(ProjectModel.Risk risk, Distribution distribution)
      {
         double best = (double)risk.Best;
         double probable = (double)risk.Probable;
         double worst = (double)risk.Worst;
         return GetRandomGenerator(best, probable, worst, distribution);
      }

      public static RandomGenerator GetRandomGenerator(double best, double probable, double worst, Distribution distribution)
      {
         double mean = distribution.GetMean(best, probable, worst);
         double stdev = distribution.GetStdev(best, probable, worst);

         // Only the Normal, Erlang2, Erlang10 and LogNormal profiles map to a generator, and any
         // other profile throws.
         switch (distribution.Profile)
         {
            case DistributionProfile.Normal:
               return RandomGeneratorFactory.CreateNormalRandomGenerator(mean, stdev);
            case DistributionProfile.Erlang2:
               return RandomGeneratorFactory.CreateErlang2Generator(mean, stdev);
            case DistributionProfile.Erlang10:
               return RandomGeneratorFactory.CreateErlang10Generator(mean, stdev);
            case DistributionProfile.LogNormal:
               return RandomGeneratorFactory.CreateLogNormalRandomGenerator(mean, stdev);
            default:
               throw new Exception("Distribution not supported.");
         }
      }

      public static RandomGenerator GetRandomGenerator(Double[] samplePercentiles)
      {
         return CreateSampleDistributionGenerator(samplePercentiles);
      }
   }
}
