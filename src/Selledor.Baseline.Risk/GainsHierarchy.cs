/*
 * Defines the gain tree that the risk analysis evaluates. GainHierarchy holds what every node
 * shares: its directly attached external risks, the risks inherited from ancestors, the two
 * correction delegates, and the local and total correctional factors, which
 * CalculateTotalCorrectionalFactor propagates from root to leaves. Gain is a leaf with a normal
 * risk and a list of cost steps that spread that risk over time. GainSummary has no risk of its
 * own. It derives each figure by summing its children and, for affected and cashflow risks,
 * passing that sum through its own external risks. GainStep and GainStepList turn a time into the
 * cumulative share of cost reached by then.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Utils.Statistics;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// A cost step over the half-open interval [Start, End) whose factor moves linearly from
    /// StartFactor to EndFactor.
    /// </summary>
    public struct GainStep
    {
        private long start;
        private long end;
        private double startFactor;
        private double endFactor;

        public long Start
        {
            get { return start; }
            set { start = value; }
        }

        public long End
        {
            get { return end; }
            set { end = value; }
        }

        public double StartFactor
        {
            get { return startFactor; }
            set { startFactor = value; }
        }

        public double EndFactor
        {
            get { return endFactor; }
            set { endFactor = value; }
        }

        public bool corresponds(long t)
        {
            return (start <= t && t < end);
        }

        public double factor(long t)
        {
            // Linear interpolation: start 0, end 10 and factors 0 and 0.5 give 0.2 at t = 4. A
            // zero-length step would divide by zero, but corresponds never matches one, so
            // GainStepList never calls this for it.
            return startFactor + (t - start) * (endFactor - startFactor) / (end - start);
        }

    }

    public class GainStepList : List<GainStep>
    {
        /// <param name="t">The given time step</param>
        /// <returns>The amount of cost that must be accounted for until the given time step</returns>
        public double factor(long t)
        {
            // Steps are read in list order and must be chronological. Before the first start the
            // result is 0, and from the last end on it is 1 regardless of that step's EndFactor.
            // Inside a step the value is interpolated; in a gap between steps it holds the
            // EndFactor of the last step already ended. For steps [0,10) 0→0.4 and [20,30) 0.6→1,
            // t = 15 gives 0.4.
            if (this.Count == 0)
                return 0;
            if (t < this[0].Start)
                return 0.0d;
            if (t >= this[this.Count - 1].End)
                return 1;
            double previous = 0;
            // If steps overlap, the first one containing t wins.
            foreach (GainStep s in this)
            {
                if (s.corresponds(t))
                    return s.factor(t);
                if (s.End <= t)
                    previous = s.EndFactor;
            }
            return previous;
        }

    }

    public abstract class GainHierarchy
    {

        protected List<ExternalRiskValues> externalRisks;
        // todas las externalRisks que la padre, abuela y demás entidades que engloban esta partida van a enviar hacia esta partida.
        private List<ExternalRiskValues> foreignExternalRisks = new List<ExternalRiskValues>();
        /// <summary>
        /// Maps a base risk and a list of external risks to an affected risk; both leaves and
        /// summaries call it.
        /// </summary>
        protected ExternalRiskFunction externalRiskFunction;
        /// <summary>
        /// Computes this node's local factor from its own external risks.
        /// </summary>
        protected LocalCorrectionalFactorFunction localCorrectionalFactorFunction;
        /// <summary>
        /// Product of the local factors from the root down to this node. It stays 1 until
        /// CalculateTotalCorrectionalFactor runs.
        /// </summary>
        protected double totalCorrectionalFactor = 1;
        protected double localCorrectionalFactor = 1;
        protected Guid id;
        protected IList<GainHierarchy> children;
        protected ProjectEntity projectEntity;
        protected GainType type;
        protected GainHierarchy parent;
        /// <summary>
        /// The factory sets this only on the project root. It makes a summary's
        /// GetAffectedInherentRisk run an extra pass with absolute child means.
        /// </summary>
        protected bool absoluteParettoValue;
        private decimal plannedCost = 0;

        public abstract RiskDistribution GetInherentRisk();

        public abstract RiskDistribution GetAffectedInherentRisk();

        public abstract RiskDistribution GetForeignAffectedInherentRisk();

        public abstract RiskDistribution GetCashflowDistribution(long t);

        public abstract double GetEffectiveCostVariation();

        public virtual decimal PlannedCost
        {
            get { return this.plannedCost; }
            set { this.plannedCost = value; }
        }

        public List<ExternalRiskValues> ForeignExternalRisks
        {
            get { return this.foreignExternalRisks; }
            set { this.foreignExternalRisks = value; }
        }

        public bool AbsoluteParettoValue
        {
            get { return absoluteParettoValue; }
            set { absoluteParettoValue = value; }
        }

        public LocalCorrectionalFactorFunction LocalCorrectionalFactorFunction
        {
            get { return localCorrectionalFactorFunction; }
            set { localCorrectionalFactorFunction = value; }
        }

        public double TotalCorrectionalFactor
        {
            get { return totalCorrectionalFactor; }
            set { totalCorrectionalFactor = value; }
        }

        public double LocalCorrectionalFactor
        {
            get { return localCorrectionalFactor; }
            set { localCorrectionalFactor = value; }
        }

        public GainHierarchy Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public ProjectEntity ProjectEntity
        {
            get { return projectEntity; }
            set { projectEntity = value; }
        }

        public virtual GainType Type
        {
            get { return type; }
            set { type = value; }
        }

        public virtual IList<GainHierarchy> Children
        {
            get { return children; }
            set { children = value; }
        }

        public Guid Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// A root behaves as if its parent's total were 1, so a root's total equals its local
        /// factor.
        /// </summary>
        public double ParentTotalCorrectionalFactor
        {
            get
            {
                if (parent != null)
                {
                    return parent.totalCorrectionalFactor;
                }
                else
                {
                    return 1;
                }
            }
        }

        public ExternalRiskFunction ExternalRiskFunction
        {
            get { return externalRiskFunction; }
            set { externalRiskFunction = value; }
        }

        public List<ExternalRiskValues> ExternalRisks
        {
            get { return externalRisks; }
            set { externalRisks = value; }
        }

        /// <summary>
        /// This method should be called AFTER the whole tree is created.
        /// </summary>
        public void CalculateTotalCorrectionalFactor()
        {
            // Recomputes the local factor from the current external risks, then multiplies it into
            // the parent's total. Parents are processed before children, so each child reads an
            // updated value: root local 0.9 and child local 0.5 give a child total of 0.45.
            localCorrectionalFactor = localCorrectionalFactorFunction(externalRisks);
            this.totalCorrectionalFactor = ParentTotalCorrectionalFactor * localCorrectionalFactor;
            // Leaves hold an empty read-only list, which ends the recursion.
            foreach (GainHierarchy child in children)
            {
                child.CalculateTotalCorrectionalFactor();
            }
        }

        public GainHierarchy()
        {
            this.externalRisks = new List<ExternalRiskValues>();
            // Default local factor of 1, so a node keeping this delegate is not corrected. The
            // factory replaces it with its own function.
            this.localCorrectionalFactorFunction = delegate(List<ExternalRiskValues> ers)
            {
                return 1;
            };
        }

        public void ResetExternalRisks()
        {
            // Clears the per-risk results across the whole subtree so the next evaluation starts
            // from zero. ForeignExternalRisks are not walked here.
            foreach (ExternalRiskValues ev in externalRisks)
            {
                ev.efectiveVar = 0;
                ev.priorityFigure = 0;
                ev.effectiveValue = 0;
            }
            foreach (GainHierarchy gh in children)
            {
                gh.ResetExternalRisks();
            }
        }

    }


    public class Gain : GainHierarchy
    {
        private RiskDistribution risk;
        private GainStepList steps;

        private Selledor.Baseline.ProjectModel.Distribution originalDistribution;

        /// <summary>
        /// La probabilidad que que nos lleva a buscar en la mejor área
        /// </summary>
        private double bestCaseContribution;
        /// <summary>
        /// Esta es la probabilidad que que nos lleva a buscar en la peor área
        /// </summary>
        private double worstCaseContribution;

        /// <summary>
        /// Contribución al desarrollo a clampear en la zona positiva.
        /// </summary>
        public double BestCaseContribution
        {
            get { return bestCaseContribution; }
            set { bestCaseContribution = value; }
        }

        /// <summary>
        /// Contribución al desarrollo a clampear en la zona negativa.
        /// </summary>
        public double WorstCaseContribution
        {
            get { return worstCaseContribution; }
            set { worstCaseContribution = value; }
        }

        public Selledor.Baseline.ProjectModel.Distribution OriginalDistribution
        {
            get { return originalDistribution; }
            set { originalDistribution = value; }
        }

        /// <summary>
        /// Leaves expose the empty read-only list created in the constructor, and assignments are
        /// ignored.
        /// </summary>
        public override IList<GainHierarchy> Children
        {
            get
            {
                return children;
            }
            set { }
        }

        public GainStepList Steps
        {
            get { return steps; }
            set { steps = value; }
        }

        public RiskDistribution Risk
        {
            get { return risk; }
            set { risk = value; }
        }


        public Gain()
        {
            // Zero risk until the factory sets Risk.
            this.risk = new RiskDistribution(0, 0);
            steps = new GainStepList();
            this.children = new List<GainHierarchy>().AsReadOnly();
        }

        public override RiskDistribution GetInherentRisk()
        {
            return risk;
        }

        public override RiskDistribution GetAffectedInherentRisk()
        {
            // Applies only the risks attached directly to this leaf.
            return externalRiskFunction(risk, externalRisks);
        }

        public override RiskDistribution GetForeignAffectedInherentRisk()
        {
            // Copies the leaf's own list before appending the inherited risks, so neither stored
            // list changes.
            List<ExternalRiskValues> allErs = new List<ExternalRiskValues>(this.externalRisks);
            allErs.AddRange(this.ForeignExternalRisks);
            return externalRiskFunction(risk, allErs);
        }

        public override RiskDistribution GetCashflowDistribution(long t)
        {
            // Scales the affected risk by the cumulative cost share at t. The operator scales the
            // variance by that same share, so mean 100 and std 10 at share 0.25 give mean 25 and
            // std 5.
            return GetAffectedInherentRisk() * steps.factor(t);
        }

        public override double GetEffectiveCostVariation()
        {
            // Builds a zero-mean normal from the foreign-affected variance. The result is twice
            // the chosen upper quantile, which is the distance between the symmetric lower and
            // upper percentiles (0.2–0.8, 0.1–0.9, otherwise 0.01–0.99).
            NormalDist riskNormal = new NormalDist(0, this.GetForeignAffectedInherentRisk().Var);
            if (this.originalDistribution.Percentiles == DistributionPercentiles.Item80_20) return riskNormal.InvCDF(80/100d) * 2;
            if (this.originalDistribution.Percentiles == DistributionPercentiles.Item90_10) return riskNormal.InvCDF(90/100d) * 2;
            return riskNormal.InvCDF(99 / 100d) * 2;
        }
    }

    public class GainSummary : GainHierarchy
    {
        public GainSummary()
        {
            this.children = new List<GainHierarchy>();
            // Sets the base field as well as overriding the getter, so code reading the field also
            // sees Summary.
            base.Type = GainType.Summary;
        }

        public override GainType Type
        {
            get
            {
                return GainType.Summary;
            }
            set { }
        }

        public override decimal PlannedCost
        {
            get
            {
                // Summed recursively over the whole subtree each time it is read.
                decimal acum = 0;
                foreach (GainHierarchy child in children)
                {
                    acum = acum + child.PlannedCost;
                }
                return acum;
            }
            set { }
        }

        public override RiskDistribution GetInherentRisk()
        {
            // Adding children sums their means and variances: N(10, 3) + N(5, 4) = N(15, 5), with
            // std as the second figure.
            RiskDistribution r = new RiskDistribution(0, 0);
            foreach (GainHierarchy child in children)
            {
                r += child.GetInherentRisk();
            }
            return r;
        }

        public override RiskDistribution GetAffectedInherentRisk()
        {
            RiskDistribution r = new RiskDistribution(0, 0);
            foreach (GainHierarchy child in children)
            {
                r += child.GetAffectedInherentRisk();
            }
            // The children's affected risks are combined first, and this summary's own external
            // risks are then applied once to the sum.
            RiskDistribution returnValue = (externalRiskFunction(r, externalRisks));
            // The returned value is fixed above. The extra pass re-evaluates every child, calls
            // the delegate again with absolute child means and discards the result.
            if (absoluteParettoValue)
                ComputesAbsoluteParetoValue();
            return returnValue;
        }

        public override RiskDistribution GetForeignAffectedInherentRisk()
        {
            // Only sums the children. Each leaf already applies its own and inherited risks, so
            // this summary's risks are not applied again here.
            RiskDistribution r = new RiskDistribution(0, 0);
            foreach (GainHierarchy child in children)
            {
                r += child.GetForeignAffectedInherentRisk();
            }
            return r;
        }

        private void ComputesAbsoluteParetoValue()
        {
            RiskDistribution r = new RiskDistribution(0, 0);
            foreach (GainHierarchy child in children)
            {
                RiskDistribution c = child.GetAffectedInherentRisk();
                // c is a struct copy, so taking the absolute mean leaves the child unchanged.
                c.Mean = Math.Abs(c.Mean);
                r += c;
            }
            externalRiskFunction(r, externalRisks);
        }

        public override RiskDistribution GetCashflowDistribution(long t)
        {
            RiskDistribution r = new RiskDistribution(0, 0);
            foreach (GainHierarchy child in children)
            {
                r += child.GetCashflowDistribution(t);
            }
            return externalRiskFunction(r, externalRisks);
        }

        public override double GetEffectiveCostVariation()
        {
            double value = 0d;
            foreach (GainHierarchy child in children)
            {
                // Widths add linearly across children, unlike variances.
                value += child.GetEffectiveCostVariation(); 
            }
            return value;
        }
    }

}
