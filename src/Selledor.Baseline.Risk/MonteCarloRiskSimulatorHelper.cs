using System;
using System.Collections.Generic;

using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Runs the shared Monte Carlo loop: initialization filters run once, main filters run on every
    /// iteration, and the result filter produces partial and final snapshots.
    /// </summary>
    public sealed class MonteCarloRiskSimulatorHelper
    {
        /// <summary>
        /// The projectModel's property dictionary receives a "riskSimulationConfig" entry, so
        /// running the same model twice would add the key twice.
        /// </summary>
        internal void PerformMonteCarloSimulation(Model projectModel, RiskConfig config, Simulation simulation,
                                                    List<ModelFilter> initFilters, List<ModelFilter> filters, MonteCarloResultFilter resultFillingFilter,
                                                    ResultBag resultBag)
        {
            int iterations = simulation.iterations;
            int partialIterations = simulation.partial_iterations;
            projectModel.modelProperty.Add("riskSimulationConfig", config);

            //Apply initialization filters
            foreach (ModelFilter filter in initFilters)
            {
                filter.Initialize(projectModel);
                filter.Apply(projectModel);
                filter.Finish();
            }

            //Initialize main filters
            foreach (ModelFilter filter in filters)
            {
                filter.Initialize(projectModel);
            }
            resultFillingFilter.Initialize(projectModel);

            int i = 0;
            //Iterate the Monte Carlo simulation
            for (; i < iterations; i++)
            {
                foreach (ModelFilter filter in filters)
                {
                    filter.Apply(projectModel);
                }

                // IEEERemainder(i, p) rounds i/p to the nearest integer, so a zero result means i
                // is a multiple of p. For example, with p=500 partial results are taken at i=500,
                // 1000 and so on, and i=0 is excluded. When p is 0 the remainder is NaN, so no
                // partial results are produced.
                if (Math.IEEERemainder(i, partialIterations) == 0 && i > 0)
                {
                    ResultCollection rc = new ResultCollection();
                    resultFillingFilter.Result = rc;
                    resultFillingFilter.Apply(projectModel);
                    resultBag.AddNewResult(rc);
                    // The reset clears only the sums the result filter built for this snapshot. The
                    // collecters keep every draw, so each snapshot covers all iterations so far.
                    resultFillingFilter.Reset(projectModel);
                }

                //Reset the environment to use the model in the next iteration
                foreach (ModelFilter filter in filters)
                {
                    // Filters are reset after the optional snapshot, so the snapshot still sees
                    // this iteration's filter state.
                    filter.Reset(projectModel);
                }
            }

            {
                // A final result is always added, even when iterations is zero, and it covers all
                // the iterations.
                ResultCollection rc = new ResultCollection();
                resultFillingFilter.Result = rc;
                resultFillingFilter.Apply(projectModel);
                resultBag.AddNewResult(rc);
                foreach (ModelFilter filter in filters)
                {
                    // The main filters are finished only after the last result has been read from
                    // the model.
                    filter.Finish();
                }
                resultFillingFilter.Finish();

            }
        } 
    }
}
