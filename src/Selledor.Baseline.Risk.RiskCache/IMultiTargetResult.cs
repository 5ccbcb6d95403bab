using Selledor.Baseline.Risk.Result;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// The risk results of a simulation, one for each target.
    /// </summary>
    public interface IMultiTargetResult : IDictionary<Target, RiskResult>
    {
    }
}
