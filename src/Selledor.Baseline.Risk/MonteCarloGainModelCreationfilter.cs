/*
 * Builds the project's Monte Carlo gain hierarchy and publishes it, along with a Guid-to-node map
 * and a shared external-risk values dictionary, in the model's property bag. Apply wires this
 * filter's two hooks and its settings into a MonteCarloGainHierarchyFactory, creates the hierarchy
 * from the project and stores three entries in modelProperty.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	internal class MonteCarloGainModelCreationfilter : GainModelCreationfilter
	{
		private ITimeAdapter _timeAdapter = new DurationTimeAdapter();
		private GainHierarchy projectGainHierarchy;
		private IDictionary<Guid, GainHierarchy> guidGainMapping;
        private bool includeExternalRisk;

		public ITimeAdapter TimeAdapter { 
			get {
				return _timeAdapter;
			}
			set {
				_timeAdapter = value;
			}
		}

        public bool IncludeExternalRisk
        {
            get { return includeExternalRisk; }
            set { includeExternalRisk = value; }
        }

        /// <summary>
        /// Identity hook: the factory receives this and gets every risk distribution back
        /// unchanged, whatever external risks are passed.
        /// </summary>
        protected override RiskDistribution ExternalRiskFunctionImpl(RiskDistribution originalRisk,
            List<ExternalRiskValues> externalRisks) {
            return originalRisk;
        }

        /// <summary>
        /// Neutral hook: a factor of 1 leaves any value it multiplies unchanged.
        /// </summary>
        protected override double LocalCorrectionalFactorImpl(List<ExternalRiskValues> externalRisks)
        {
            return 1;
        }

		public override void Apply(Model projectModel)
		{
			// Passes both hooks as delegates, so the factory's external-risk handling goes through
			// the two methods above.
			MonteCarloGainHierarchyFactory factory = new MonteCarloGainHierarchyFactory(ExternalRiskFunctionImpl, LocalCorrectionalFactorImpl);
            factory.IncludeExternalRisks = IncludeExternalRisk;
			factory.TimeAdapter = _timeAdapter;
			// The same instance goes to the factory and into modelProperty, so anything the
			// factory puts into it can be read under "riskAssocValuesDictionary".
			IDictionary<ExternalRiskAssociation, ExternalRiskValues> valuesDict = new Dictionary<ExternalRiskAssociation, ExternalRiskValues>();
			factory.ExternalRiskAssocToValues = valuesDict;
			this.projectGainHierarchy = factory.CreateGainHierarchy(projectModel.project);
			this.guidGainMapping = CreateGuidGainMapping(this.projectGainHierarchy);
			projectModel.modelProperty["idToGainNodeDictionary"] = guidGainMapping;
            projectModel.modelProperty["projectGainHierarchy"] = projectGainHierarchy;
			projectModel.modelProperty["riskAssocValuesDictionary"] = valuesDict;
		}
	}
}
