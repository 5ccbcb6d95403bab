/*
 * Maps each probabilistic relationship to a list of branch edges, each paired with a double.
 */
using System.Collections.Generic;
using PMR = Selledor.Baseline.ProjectModel;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
    public class BranchMap : Dictionary<PMR.ProbabilisticRelationship, List<Pair<Edge, double>>>
    { }
}
