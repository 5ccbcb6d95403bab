/*
 * Builds a tree of Gain nodes that mirrors the project structure: the project node has the WBS and
 * BBS roots as children, summaries recurse, and tasks and benefits become leaves. Every node
 * receives the same ExternalRiskFunction and LocalCorrectionalFactorFunction. Leaves also receive
 * their steps converted to absolute durations. When IncludeExternalRisks is true, each cost-type
 * external risk association on a node gets a fresh ExternalRiskValues, which is attached to that
 * node and recorded in ExternalRiskAssocToValues. The constructor sets neither TimeAdapter nor
 * that map, so both must be assigned before building.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    public class MonteCarloGainHierarchyFactory
    {
        private ExternalRiskFunction externalRiskFunction;
        private LocalCorrectionalFactorFunction localCorrectionalFactorFunction;
        private ITimeAdapter timeAdapter;
        private IDictionary<ExternalRiskAssociation, ExternalRiskValues> externalRiskAssocToValues;
        private bool includeExternalRisks;

        public ITimeAdapter TimeAdapter
        {
            get { return timeAdapter; }
            set { timeAdapter = value; }
        }

        internal ExternalRiskFunction ExternalRiskFunction
        {
            set { externalRiskFunction = value; }
            get { return externalRiskFunction; }
        }

        public IDictionary<ExternalRiskAssociation, ExternalRiskValues> ExternalRiskAssocToValues
        {
            set { externalRiskAssocToValues = value; }
            get { return externalRiskAssocToValues; }
        }

        public bool IncludeExternalRisks
        {
            get { return includeExternalRisks; }
            set { includeExternalRisks = value; }
        }

        public MonteCarloGainHierarchyFactory(ExternalRiskFunction externalRiskFunction, LocalCorrectionalFactorFunction localCorrFactorFunction)
        {
            this.externalRiskFunction = externalRiskFunction;
            this.localCorrectionalFactorFunction = localCorrFactorFunction;
            // External risks are included unless a caller turns this off.
            this.IncludeExternalRisks = true;
        }

        public Gain CreateGainHierarchy(Task task)
        {
            Gain gain = CreateGainHierarchy((LeafEntity)task);
            gain.Type = GainType.Cost;
            return gain;
        }

        public Gain CreateGainHierarchy(Benefit bennefit)
        {
            Gain gain = CreateGainHierarchy((LeafEntity)bennefit);
            gain.Type = GainType.Benefit;
            return gain;
        }

        /// <summary>
        /// Type is left unset here; the Task and Benefit overloads assign it after this returns.
        /// </summary>
        public Gain CreateGainHierarchy(LeafEntity leaf)
        {
            Gain gain = new MonteCarloGain();
            gain.ExternalRiskFunction = externalRiskFunction;
            gain.LocalCorrectionalFactorFunction = localCorrectionalFactorFunction;

            gain.Id = leaf.Id;
            gain.ProjectEntity = leaf;

            AddSteps(leaf, gain);
            AddExternalRisks(leaf, gain);

            return gain;
        }

        private void AddExternalRisks(MetaEntity leaf, GainHierarchy g)
        {
            if (IncludeExternalRisks)
            {
                foreach (ExternalRiskAssociation extR in leaf.ExtarlRisks)
                {
                    // Associations of any other risk type are skipped entirely and appear neither
                    // on the node nor in the map.
                    if (extR.RiskType == ExternalRiskType.CostRisk) //till now we ONLY accept Cost Risks!
                    {
                        ExternalRiskValues val = new ExternalRiskValues();
                        val.risk = extR.ExternalRisk;
                        g.ExternalRisks.Add(val);
                        // Add throws on an association that is already mapped, so one map cannot
                        // take two builds of the same project.
                        ExternalRiskAssocToValues.Add(extR, val);
                    }
                }
            }
        }

        private void AddSteps(LeafEntity leaf, Gain g)
        {
            int stepCount = leaf.Steps.Count;

            for (int i = 0; i < stepCount; i++)
            {
                Step s = leaf.Steps[i];
                GainStep gs = new GainStep();

                // Each step's position is relative to the leaf start, so the leaf's own offset is
                // added to it. For example, a leaf at 100 with a step 20 into it gives 120. Each
                // part is cast to long separately before adding.
                gs.Start = (long)timeAdapter.GetDuration(leaf.Start) + (long)timeAdapter.GetDuration(leaf.Start, s.Start.Position);
                gs.End = (long)timeAdapter.GetDuration(leaf.Start) + (long)timeAdapter.GetDuration(leaf.Start, s.End.Position);

                // CostPercent is divided by 100 to turn a percentage into a fraction.
                gs.StartFactor = s.Start.CostPercent / 100;
                gs.EndFactor = s.End.CostPercent / 100;

                g.Steps.Add(gs);
            }
        }

        public GainSummary CreateGainHierarchy(Summary summary)
        {
            GainSummary gain = new MonteCarloGainSummary();
            gain.ExternalRiskFunction = externalRiskFunction;
            gain.LocalCorrectionalFactorFunction = localCorrectionalFactorFunction;

            gain.Id = summary.Id;
            gain.ProjectEntity = summary;
            gain.Type = GainType.Summary;

            AddExternalRisks(summary, gain);

            foreach (ProjectEntity child in summary.Children)
            {
                // A child that is neither Summary, Task nor Benefit leaves hierarchy null, and the
                // next assignment then throws NullReferenceException.
                GainHierarchy hierarchy = null; ;
                if (child is Summary)
                    hierarchy = CreateGainHierarchy((Summary)child);
                else if (child is Task)
                    hierarchy = CreateGainHierarchy((Task)child);
                else if (child is Benefit)
                    hierarchy = CreateGainHierarchy((Benefit)child);

                hierarchy.Parent = gain;

                gain.Children.Add(hierarchy);
            }

            return gain;
        }


        /// <summary>
        /// Unlike every other node, the project node gets no ProjectEntity, and either root may be
        /// absent, which leaves it with fewer children.
        /// </summary>
        public GainSummary CreateGainHierarchy(Project prj)
        {
            GainSummary gain = new MonteCarloGainSummary();
            gain.ExternalRiskFunction = externalRiskFunction;
            gain.LocalCorrectionalFactorFunction = localCorrectionalFactorFunction;
            gain.Id = prj.Id;
            gain.Type = GainType.Summary;

            AddExternalRisks(prj, gain);
            if (prj.WbsSummaryRoot != null)
            {
                GainHierarchy wbs = CreateGainHierarchy(prj.WbsSummaryRoot);
                wbs.Parent = gain;
                gain.Children.Add(wbs);
            }
            if (prj.BbsSummaryRoot != null)
            {
                GainHierarchy bbs = CreateGainHierarchy(prj.BbsSummaryRoot);
                bbs.Parent = gain;
                gain.Children.Add(bbs);
            }

            return gain;
        }
    }
}
