using Selledor.Baseline.Risk.Result;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Implementation of the IMultiTargetResult.
    /// </summary>
    public class MultiTargetResult : Dictionary<Target, RiskResult>, IMultiTargetResult
    {
    }
}
