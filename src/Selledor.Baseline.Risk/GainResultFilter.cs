/*
 * Turns a built gain tree into result data for a concrete filter. ComputeEntityParetto walks the
 * tree depth first and merges every occurrence of the same external risk into one cause, keyed by
 * the risk's Guid. It also adds one cause per task or benefit leaf, normalizes each cause's
 * variance contribution into shares, sorts them and keeps the top k. ComputeCashflowFunction
 * samples the tree's cashflow distribution at each distinct step boundary time. Subclasses supply
 * only ComputeEfectiveCost, which feeds the cost or duration figure of external causes.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    internal abstract class GainResultFilter : ModelFilter
    {
        /// <summary>
        /// Cost figure for one occurrence of an external risk. It is summed over every node where
        /// that risk appears.
        /// </summary>
        protected abstract double ComputeEfectiveCost(ExternalRiskValues externalRiskValue);

        /// <summary>
        /// Reads efectiveVar and the correctional factors as they currently stand. After
        /// ResetExternalRisks and before any recomputation, every external contribution is
        /// therefore zero.
        /// </summary>
        protected Entity[] ComputeEntityParetto(GainHierarchy gainSummary, int k, bool useInherentRiskForTasks)
        {
            // An explicit stack gives an iterative depth-first walk. Children are pushed in order,
            // so the last child is visited first.
            Stack<GainHierarchy> L = new Stack<GainHierarchy>();
            double totalPercentage = 0d;

            // Usada para la creación de la lista con las causas enlazadas.
            LinkedList<Entity> ll_causes = new LinkedList<Entity>();

            // Usada para acceder a las causas que se han creado fácilmente con el Id de la causa.
            Dictionary<Guid, Entity> dict_causes = new Dictionary<Guid, Entity>();

            Dictionary<Entity, WorstBest> causeToWorstBest = new Dictionary<Entity, WorstBest>();

            L.Push(gainSummary);
            while (L.Count != 0)
            {
                GainHierarchy gNode = L.Pop();
                foreach (ExternalRiskValues externalRiskValue in gNode.ExternalRisks)
                {
                    // Buscamos la causa en el catálogo.
                    // Si no está, se crea.
                    Entity r = null;
                    // Repeated occurrences of one risk across nodes accumulate into the same
                    // Entity. The first occurrence fixes that Entity's position in ll_causes.
                    if (dict_causes.ContainsKey(externalRiskValue.risk.Id))
                    {
                        r = dict_causes[externalRiskValue.risk.Id];
                    }
                    else
                    {
                        r = new Entity();
                        r.id = externalRiskValue.risk.Id.ToString();
                        r.type = EntityType.External;
                        dict_causes[externalRiskValue.risk.Id] = r;
                        r.name = externalRiskValue.risk.Name;
                        ll_causes.AddLast(r);
                        r.lars_mean = 0d;
                        r.lars_stddev = 0d;
                        causeToWorstBest.Add(r, new WorstBest());
                    }

                    double value;
                    // At a leaf, the effective variance is scaled by the square of parent total
                    // times local factor; at a summary, only by the square of the local factor.
                    // With efectiveVar 4, parent total 0.5 and local 0.8, a leaf gives 4 × 0.16 =
                    // 0.64 and a summary gives 4 × 0.64 = 2.56.
                    if (gNode.Type == GainType.Benefit || gNode.Type == GainType.Cost)
                        value = externalRiskValue.efectiveVar * Math.Pow(gNode.ParentTotalCorrectionalFactor * gNode.LocalCorrectionalFactor, 2);
                    else
                        value = externalRiskValue.efectiveVar * Math.Pow(gNode.LocalCorrectionalFactor, 2);
                    r.percentage += value;
                    // The signed parts split the contribution by the risk's worst and best case
                    // shares.
                    r.negative_percentage += value * externalRiskValue.worstCaseContribution;
                    r.positive_percentage += value * externalRiskValue.bestCaseContribution;
                    r.lars_stddev_percentage += value;
                    r.lars_stddev_negative_percentage += Math.Sqrt(value) * externalRiskValue.worstCaseContribution;
                    r.lars_stddev_positive_percentage += Math.Sqrt(value) * externalRiskValue.bestCaseContribution;
                    r.cost_or_duration += ComputeEfectiveCost(externalRiskValue);
                    r.cost_or_durationSpecified = true;
                    // Inherent means and variances are summed across occurrences. The variance sum
                    // is turned into a std after the walk.
                    r.lars_mean += externalRiskValue.inherentMean;
                    r.lars_stddev += externalRiskValue.inherentVar;
                    // Every raw contribution also goes into the normalization total, so the
                    // normalized percentages sum to 1.
                    totalPercentage += value;

                }

                if ((gNode.Type == GainType.Benefit) || (gNode.Type == GainType.Cost))
                {
                    Gain g = (Gain)gNode;
                    Entity partialEffect = new Entity();
                    partialEffect.id = g.Id.ToString();
                    partialEffect.name = (g.ProjectEntity as ProjectModel.MetaEntity).Name;
                    partialEffect.lars_mean = g.GetAffectedInherentRisk().Mean;
                    // The leaf cause reports its own inherent mean and std, before any external
                    // effect.
                    partialEffect.lars_mean = g.GetInherentRisk().Mean;
                    partialEffect.lars_stddev = Math.Sqrt(g.GetInherentRisk().Var);
                    double gVar;
                    // si el nodo es una tarea (o sea que use la inherentRisk para el pareto) entonces hacemos Var de la inherentRisk y sino la ForeignAffectedInherentRisk.
                    if (useInherentRiskForTasks)
                    {
                        gVar = g.GetInherentRisk().Var;
                    }
                    else
                    {
                        gVar = g.GetForeignAffectedInherentRisk().Var;
                    }
                    // Same squared full-factor scaling as external risks receive at a leaf.
                    double efectiveContriburion = gVar * Math.Pow(g.LocalCorrectionalFactor * g.ParentTotalCorrectionalFactor, 2);
                    partialEffect.percentage = efectiveContriburion;
                    // The stddev values set here and below are replaced in the normalization loop.
                    partialEffect.lars_stddev_percentage = Math.Sqrt(partialEffect.percentage);
                    partialEffect.negative_percentage = partialEffect.percentage * g.WorstCaseContribution;
                    partialEffect.positive_percentage = partialEffect.percentage * g.BestCaseContribution;
                    partialEffect.lars_stddev_negative_percentage = partialEffect.lars_stddev_percentage * g.WorstCaseContribution;
                    partialEffect.lars_stddev_positive_percentage = partialEffect.lars_stddev_percentage * g.BestCaseContribution;
                    if (gNode.Type == GainType.Benefit)
                        partialEffect.type = EntityType.Benefit;
                    else if (gNode.Type == GainType.Cost)
                        partialEffect.type = EntityType.Task;

                    // The cost column for a leaf is its effective cost variation, the width
                    // between symmetric percentiles of its risk.
                    partialEffect.cost_or_duration = g.GetEffectiveCostVariation();
                    partialEffect.cost_or_durationSpecified = true;
                    ll_causes.AddLast(partialEffect);
                    totalPercentage += partialEffect.percentage;
                }
                else if (gNode.Type == GainType.Summary)
                {
                    foreach (GainHierarchy gChild in gNode.Children)
                    {
                        // Only summaries expand; leaves push nothing.
                        L.Push(gChild);
                    }
                }
            }
            // Normalizing values into [0,1]
            double sqrt_total_percentage = 0;
            foreach (Entity p in ll_causes)
            {
                // Sum of the square roots of the raw contributions, used as the denominator for
                // the stddev shares.
                sqrt_total_percentage += Math.Sqrt(p.percentage);
            }
            foreach (Entity p in ll_causes)
            {
                double gVar = p.percentage;
                // Two causes with raw contributions 9 and 16 get percentages 0.36 and 0.64 and
                // stddev shares 3/7 and 4/7. If every contribution is 0, totalPercentage is 0 and
                // these divisions give NaN.
                p.percentage = p.percentage / totalPercentage;
                p.positive_percentage = p.positive_percentage / totalPercentage;
                p.negative_percentage = p.negative_percentage / totalPercentage;
                double tmp_sqrt = Math.Sqrt(gVar);
                double sqrt_fraction = tmp_sqrt / sqrt_total_percentage;
                p.lars_stddev_percentage = sqrt_fraction;
                // Scales the positive and negative parts by the same ratio as the stddev share, so
                // each split keeps its proportion. If p.percentage is 0 both parts are 0.
                double stddevRatio = p.percentage != 0d ? p.lars_stddev_percentage / p.percentage : 0d;
                p.lars_stddev_positive_percentage = p.positive_percentage * stddevRatio;
                p.lars_stddev_negative_percentage = p.negative_percentage * stddevRatio;
            }
            foreach (Entity r in dict_causes.Values)
            {
                // Converts each external cause's summed inherent variances into a std; leaf causes
                // already hold a std.
                r.lars_stddev = Math.Sqrt(r.lars_stddev);
            }
            Entity[] paretoArray = new Entity[ll_causes.Count];
            ll_causes.CopyTo(paretoArray, 0);
            // Sorting Descending
            Array.Sort<Entity>(paretoArray, delegate(Entity a, Entity b)
            {
                // Sorts descending by normalized share. Causes with equal shares have no
                // guaranteed order, because Array.Sort is not stable.
                if (a.percentage > b.percentage)
                    return -1;
                if (a.percentage < b.percentage)
                    return 1;
                return 0;
            }
                );
            // Keeps the k largest shares; if k is at least the number of causes, all of them are
            // returned.
            if (paretoArray.Length > k)
                Array.Resize<Entity>(ref paretoArray, k);
            return paretoArray;
        }

        /// <summary>
        /// Returns one point per distinct time, in ascending order, holding the mean and variance
        /// of the node's cashflow distribution at that time. For example, times 0, 5, 5 and 10 give
        /// points at 0, 5 and 10.
        /// </summary>
        protected CashflowValue[] ComputeCashflowFunction(GainHierarchy node)
        {
            List<CashflowValue> list = new List<CashflowValue>();
            List<long> sorted_stepWorkingDays = RecopileStepsWorkingDays(node);
            long count = sorted_stepWorkingDays.Count;
            // Sentinel so the first time differs from lastValue. Sorting puts duplicates next to
            // each other, so each one after the first is skipped.
            long lastValue = Int64.MinValue;
            for (int x = 0; x < count; x++)
            {
                long t = sorted_stepWorkingDays[x];
                if (t != lastValue)
                {
                    CashflowValue cashflow = new CashflowValue();
                    RiskDistribution riskdist = node.GetCashflowDistribution(t);
                    cashflow.working_day = t;
                    cashflow.mean = riskdist.Mean;
                    cashflow.variance = riskdist.Var;
                    list.Add(cashflow);
                }
                lastValue = t;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Collects the start of every leaf step plus each leaf's final step end, then sorts them
        /// with repeats kept.
        /// </summary>
        private List<long> RecopileStepsWorkingDays ( GainHierarchy g)
        {
            List<long> list = new List<long>();
            Stack<GainHierarchy> s = new Stack<GainHierarchy>();
            s.Push(g);
            while (s.Count > 0)
            {
                GainHierarchy gainH = s.Pop();
                if (gainH.Type == GainType.Summary)
                {
                    foreach (GainHierarchy gh in gainH.Children)
                    {
                        s.Push(gh);
                    }
                }
                else
                {
                    // Non-summary nodes are read as Gains. Each must hold at least one step, or
                    // the last-step index throws ArgumentOutOfRangeException.
                    Gain gain = gainH as Gain;
                    foreach (GainStep gs in gain.Steps)
                    {
                        list.Add(gs.Start);
                    }
                    list.Add(gain.Steps[gain.Steps.Count - 1].End);
                }
            }
            list.Sort();
            return list;
        }
    }
}
