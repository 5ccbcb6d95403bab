/*
 * Keeps only the most recently added ResultCollection, replacing any earlier one. The consolidated
 * result stays null until a result is added.
 */
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    public class SingleResultBag : ResultBag
    {
        private ResultCollection currentResult;

        protected override void AddNewResultImpl(ResultCollection result)
        {
            currentResult = result;
        }

        protected override ResultCollection GetConsolidatedResultImpl()
        {
            return currentResult;
        }
    }
}
