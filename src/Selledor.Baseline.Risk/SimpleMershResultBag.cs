/*
 * Merges results into one collection. The first ResultCollection added is kept by reference, and
 * each later one copies only its non-null time, cost and cashflow results into it, so partial
 * results from separate runs build up in that first object.
 */
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    public class SimpleMershResultBag : ResultBag
    {
        private ResultCollection lastResult;

        protected override void AddNewResultImpl(ResultCollection result)
        {
            if (lastResult == null)
            {
                lastResult = result;
            }
            else
            {
                // A null part leaves the earlier value in place, so adding a time-only result and
                // then a cost-only result yields both.
                if (result.cashflow_risk_result != null)
                {
                    lastResult.cashflow_risk_result = result.cashflow_risk_result;
                }
                if (result.cost_risk_result != null)
                {
                    lastResult.cost_risk_result = result.cost_risk_result;
                }
                if (result.time_risk_result != null)
                {
                    lastResult.time_risk_result = result.time_risk_result;
                }
            }
        }

        protected override ResultCollection GetConsolidatedResultImpl()
        {
            return lastResult;
        }
    }
}
