/*
 * Produces the cashflow risk result for the project model and hands the shared result collection
 * to the output bag.
 */
namespace Selledor.Baseline.Risk
{
    using Selledor.Baseline.ProjectModel;
    using Selledor.Baseline.Risk.Result;
    using Selledor.Baseline.Risk.Config;
    using Selledor.Baseline.Parsers;

    internal class LichtenberCashflowResultFilter : LichtenbergGainResultFilter
    {
        public override void Apply(Model projectModel)
        {
            this.ApplyCashflow(projectModel);
            // OutputResultBag must be assigned before Apply runs.
            this.OutputResultBag.AddNewResult(this.globalResult);
        }
    }
}
