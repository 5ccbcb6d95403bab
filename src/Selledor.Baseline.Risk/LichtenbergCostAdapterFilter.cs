/*
 * Replaces the model's gain hierarchy with its first child during Apply. The original hierarchy is
 * kept from Initialize so that Reset can reattach the child and restore it; Initialize must
 * therefore run before Reset.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
  internal class LichtenbergCostAdapterFilter : ModelFilter
  {
    GainHierarchy originalGainhierarchy = null;

    public override void Initialize(Model projectModel)
    {
      this.originalGainhierarchy = projectModel.gains;
    }

    public override void Apply(Model projectModel)
    {
      projectModel.gains = (GainSummary)projectModel.gains.Children[0];
      projectModel.gains.Parent = null;
    }

    public override void Reset(Model projectModel)
    {
      projectModel.gains.Parent = this.originalGainhierarchy;
      projectModel.gains = (GainSummary)this.originalGainhierarchy;
    }
  }
}
