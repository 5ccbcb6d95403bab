/*
 * Builds a tree of GainSummary and Gain nodes that mirrors a project. The project node gets the
 * WBS and BBS roots as children, summaries recurse into their children, and each task or benefit
 * becomes a leaf. Leaves copy the planned cost and distribution, turn cost steps into absolute
 * times through the time adapter, and collect the cost-type external risks attached directly to
 * the entity. Each leaf then receives a risk distribution with best and worst case shares. Every
 * node is handed the factory's external-risk and local-correction delegates. ProjectModel must be
 * set before tasks or benefits are built, because its "globalRiskDistribution" entry, when
 * present, overrides each entity's own distribution.
 */
using System;
using System.Diagnostics;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Utils.Statistics;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
    public class GainHierarchyFactory
    {

        /// <summary>
        /// Delegate copied onto every node built. Leaves call it while their risk distribution is
        /// set up, so it must be set before building.
        /// </summary>
        ExternalRiskFunction externalRiskFunction;

        /// <summary>
        /// Copied onto every node, replacing that node's default function, which returns 1. The
        /// one-argument constructor leaves this null.
        /// </summary>
        LocalCorrectionalFactorFunction localCorrectionalFactoryFunction;

        Model projectModel;

        /// <summary>
        /// Both constructors set this to true. When it is false, no node receives external risks
        /// from the factory and every ExternalRisks list stays empty.
        /// </summary>
        bool includeExternalRisks;

        /// <summary>
        /// Converts model dates and step positions into the long time values stored in GainStep.
        /// Replace it before building to change the time basis.
        /// </summary>
        ITimeAdapter timeAdapter = new DurationTimeAdapter();

        bool _larsUseMeanAsBestcaseWorstcaseReference;
        
        
        public ITimeAdapter TimeAdapter
        {
            get { return this.timeAdapter; }
            set { this.timeAdapter = value; }
        }

        public Model ProjectModel
        {
            get { return projectModel; }
            set
            {
                projectModel = value;
            }
        }

        public LocalCorrectionalFactorFunction LocalCorrectionalFactoryFunction
        {
            get { return localCorrectionalFactoryFunction; }
            set
            {
                localCorrectionalFactoryFunction = value;

            }
        }

        public ExternalRiskFunction ExternalRiskFunction
        {
            get { return externalRiskFunction; }
            set
            {
                externalRiskFunction = value;
            }
        }

        public bool IncludeExternalRisks
        {
            get { return includeExternalRisks; }
            set { includeExternalRisks = value; }
        }

        public bool LarsUseMeanAsBestcaseWorstcaseReference
        {
            get { return this._larsUseMeanAsBestcaseWorstcaseReference; }
            set { this._larsUseMeanAsBestcaseWorstcaseReference = value; }
        }

        public GainHierarchyFactory(ExternalRiskFunction externalRiskFunction, LocalCorrectionalFactorFunction localCorrectionalFactoryFunction)
        {
            this.externalRiskFunction = externalRiskFunction;
            this.localCorrectionalFactoryFunction = localCorrectionalFactoryFunction;
            this.includeExternalRisks = true;
        }

        public GainHierarchyFactory(ExternalRiskFunction externalRiskFunction)
        {
            this.externalRiskFunction = externalRiskFunction;
            this.includeExternalRisks = true;
        }

        public virtual Gain CreateGainHierarchy(Task task)
        {
            // The shared leaf builder fills id, cost, steps and external risks. Only after that
            // are type and risk set, because CreateRiskDistribution evaluates the affected risk
            // over the external risks already added.
            Gain returnValue = CreateGainHierarchy(task as LeafEntity);
            returnValue.Type = GainType.Cost;
            Selledor.Baseline.ProjectModel.Distribution distType;
            // A model-wide "globalRiskDistribution" entry takes precedence here, while
            // OriginalDistribution still keeps the task's own distribution, which
            // GetEffectiveCostVariation reads for its percentiles.
            if (this.projectModel.modelProperty.ContainsKey("globalRiskDistribution")) distType = (Selledor.Baseline.ProjectModel.Distribution)projectModel.modelProperty["globalRiskDistribution"];
            else distType = (task as LeafEntity).Distribution;
            CreateRiskDistribution(returnValue, distType, task.CostRisk);
            return returnValue;
        }

        public virtual Gain CreateGainHierarchy(Benefit bennefit)
        {
            Gain returnValue = CreateGainHierarchy(bennefit as LeafEntity);
            returnValue.Type = GainType.Benefit;
            Selledor.Baseline.ProjectModel.Distribution distType;
            if (this.projectModel.modelProperty.ContainsKey("globalRiskDistribution")) distType = (Selledor.Baseline.ProjectModel.Distribution)projectModel.modelProperty["globalRiskDistribution"];
            else distType = (bennefit as LeafEntity).Distribution;
            // Benefits take their parameters from GainRisk, where tasks use CostRisk.
            CreateRiskDistribution(returnValue, distType, bennefit.GainRisk);
            return returnValue;
        }

        /// <summary>
        /// Builds a leaf without type or risk; the Task and Benefit overloads complete it. Parent
        /// stays unset until a summary builder links the leaf.
        /// </summary>
        public Gain CreateGainHierarchy(LeafEntity leaf)
        {
            Gain gain = new Gain();
            gain.ExternalRiskFunction = this.externalRiskFunction;
            gain.LocalCorrectionalFactorFunction = this.localCorrectionalFactoryFunction;
            gain.Id = leaf.Id;
            gain.ProjectEntity = leaf;
            gain.PlannedCost = leaf.PlannedCost;

            gain.OriginalDistribution = leaf.Distribution;
            
            AddSteps(leaf, gain);
            AddExternalRisks(leaf, gain);
            return gain;
        }

        private void CreateRiskDistribution(Gain g, Selledor.Baseline.ProjectModel.Distribution distType, Selledor.Baseline.ProjectModel.Risk risk)
        {
            // Converts the chosen distribution type and risk into a pair whose A is used as the
            // mean and B as the standard deviation.
            Pair<double, double> distValues = RandomGeneratorFactory.GetDistributionValues(distType, risk);
            g.Risk = new RiskDistribution(distValues.A, distValues.B );
            // Calculamos los coeficientes de contribuciones ya que el mean se debe de haber calculado ya para poder hacer la comparacion.
            g.GetAffectedInherentRisk();
            double d_plannedCost;
            d_plannedCost = (double)g.PlannedCost;
            // The best case share is derived from the leaf's risk, taken as a normal distribution,
            // together with its planned cost. The worst case share is its complement, so the two
            // always sum to 1: a best share of 0.3 gives a worst share of 0.7.
            g.BestCaseContribution = LichtenbergHelper.CalculateBestCaseContribution(g.Risk.GetNormalDistribution(), d_plannedCost);
            g.WorstCaseContribution = 1 - g.BestCaseContribution;
            Trace.WriteLine(string.Format("GainHierarchyFactory::CreateRiskDistribution: projectentity={0} BestCaseContribution={1} WorstCaseContribution={2}", ((MetaEntity)g.ProjectEntity).Name ,g.BestCaseContribution, g.WorstCaseContribution));
        }

        /// <summary>
        /// Esta función añade todas las ExternalRisks que afectan directamente a esta partida. Es decir no se añaden las externalRisks que pueda tener la entidad
        /// padre, la entidad abuela y demás.
        /// </summary>
        /// <param name="leaf"></param>
        /// <param name="g"></param>
        private void AddExternalRisks(MetaEntity leaf, GainHierarchy g)
        {
            // With external risks disabled, the node's ExternalRisks list stays empty.
            if (includeExternalRisks)
            {
                foreach (ExternalRiskAssociation ex in leaf.ExtarlRisks)
                {
                    // Only cost external risks are modelled; other types are skipped.
                    if (ex.RiskType == ExternalRiskType.CostRisk)
                    {
                        ExternalRiskValues erv = new ExternalRiskValues();
                        Selledor.Baseline.ProjectModel.Distribution distType;
                        // The global distribution override applies here too, replacing the
                        // external risk's own distribution type.
                        if (projectModel.modelProperty.ContainsKey("globalRiskDistribution")) distType = (Selledor.Baseline.ProjectModel.Distribution)projectModel.modelProperty["globalRiskDistribution"];
                        else distType = ex.ExternalRisk.Distribution;
                        Pair<double, double> distValues = RandomGeneratorFactory.GetDistributionValues(distType, ex.Risk);
                        erv.risk = ex.ExternalRisk;
                        erv.inherentMean = distValues.A;
                        erv.inherentStd = distValues.B;
                        // Variance is stored next to the std (std 3 gives 9); the Pareto
                        // aggregation sums these variances per risk.
                        erv.inherentVar = distValues.B * distValues.B;

                        // Each call wraps the same (mean, std) pair in a new RiskDistribution to
                        // obtain the positive and negative influence shares.
                        erv.bestCaseContribution = LichtenbergExternalRiskFunctions.PositiveInfluence(new RiskDistribution(distValues));
                        erv.worstCaseContribution = LichtenbergExternalRiskFunctions.NegativeInfluence(new RiskDistribution(distValues));
                        Trace.WriteLine(string.Format("GainHierarchyFactory::AddExternalRisk: er {0}: bestCaseContribution={1} worstCaseContribution={2}", erv.risk.Name, erv.bestCaseContribution, erv.worstCaseContribution));
                        g.ExternalRisks.Add(erv);
                    }
                }
            }
        }

        private void AddSteps(LeafEntity leaf, Gain g)
        {
            // Steps are copied in the leaf's order without sorting. GainStepList.factor reads the
            // first step's start and the last step's end, so that order must be chronological.
            int stepCount = leaf.Steps.Count;

            for (int i = 0; i < stepCount; i++)
            {
                Step projectStep = leaf.Steps[i];


                GainStep s = new GainStep();
                // Absolute time is the duration of the leaf start plus the step position's offset
                // from the leaf start, each truncated to long before adding. For example, 10.7 and
                // 3.6 give 13.
                s.Start = (long)timeAdapter.GetDuration(leaf.Start) + (long)timeAdapter.GetDuration(leaf.Start, projectStep.Start.Position);
                s.End = (long)timeAdapter.GetDuration(leaf.Start) + (long)timeAdapter.GetDuration(leaf.Start, projectStep.End.Position);
                // CostPercent is a percentage, so 25 becomes the factor 0.25.
                s.StartFactor = projectStep.Start.CostPercent / 100d;
                s.EndFactor = projectStep.End.CostPercent / 100d;

                g.Steps.Add(s);
            }
        }

        /// <summary>
        /// Recursively mirrors a summary. The node first gets its own cost-type external risks,
        /// then one child for each Summary, Task or Benefit, and each child is linked back through
        /// Parent.
        /// </summary>
        public GainSummary CreateGainHierarchy(Summary summary)
        {
            GainSummary returnValue = new GainSummary();
            returnValue.ExternalRiskFunction = this.externalRiskFunction;
            returnValue.LocalCorrectionalFactorFunction = this.localCorrectionalFactoryFunction;
            returnValue.Id = summary.Id;
            returnValue.ProjectEntity = summary;
            returnValue.Type = GainType.Summary;
            AddExternalRisks(summary, returnValue);

            foreach (ProjectEntity childEntity in summary.Children)
            {
                GainHierarchy child = null;
                // Children must be one of these three types. Any other type leaves child null, and
                // the Parent assignment below then throws NullReferenceException.
                if (childEntity is Summary)
                {
                    child = CreateGainHierarchy((Summary)childEntity);
                }
                else if (childEntity is Task)
                {
                    child = CreateGainHierarchy((Task)childEntity);
                }
                else if (childEntity is Benefit)
                {
                    child = CreateGainHierarchy((Benefit)childEntity);
                }
                child.Parent = returnValue;
                returnValue.Children.Add(child);
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the root node. It has no ProjectEntity and no parent, so its
        /// ParentTotalCorrectionalFactor is 1.
        /// </summary>
        public GainSummary CreateGainHierarchy(Project prj)
        {
            GainSummary returnValue = new GainSummary();
            returnValue.Id = prj.Id;
            returnValue.ExternalRiskFunction = this.externalRiskFunction;
            returnValue.LocalCorrectionalFactorFunction = this.localCorrectionalFactoryFunction;
            returnValue.Type = GainType.Summary;
            AddExternalRisks(prj, returnValue);
            // Either root may be missing, in which case the project node ends up with one child or
            // none.
            if (prj.WbsSummaryRoot != null)
            {
                GainHierarchy wbsGainSummary = CreateGainHierarchy(prj.WbsSummaryRoot);
                wbsGainSummary.Parent = returnValue;
                returnValue.Children.Add(wbsGainSummary);
            }
            if (prj.BbsSummaryRoot != null)
            {
                GainHierarchy bbsGainSummary = CreateGainHierarchy(prj.BbsSummaryRoot);
                bbsGainSummary.Parent = returnValue;
                returnValue.Children.Add(bbsGainSummary);
            }
            // Only the root gets this flag, so only its GetAffectedInherentRisk runs the extra
            // pass with absolute child means.
            returnValue.AbsoluteParettoValue = true;
            return returnValue;
        }

    }
}
