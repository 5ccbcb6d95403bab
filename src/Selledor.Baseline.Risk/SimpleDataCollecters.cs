using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Statistics;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selledor.Baseline.Risk
{
    /// <summary>
	///  Utility class that stores the means and variances of values that are "necessary as they come", thing that does not occur in the others collecters.
	/// </summary>
	internal class EntityGainValue
	{
        //The information about mean and variance of this entity
		public IncrementalMeanAndVariance entityData = new IncrementalMeanAndVariance();
        //The percentiles along the simulations for the values in this entity
        public PercentileEstimator entityPercentiles = new PercentileEstimator();
        public double moreThanPlanned;
        public double lessThanPlanned;
	}
	
    /// <summary>
    /// This class encapsulates the consolidation of percentiles values that are identified in the following table:
    /// 1%, 10%, 20%, 80%, 90%, 99%
    /// </summary>
    public class PercentileEstimator
    {
        private const int QUANTILE_01 = 0;
        private const int QUANTILE_10 = 1;
        private const int QUANTILE_20 = 2;
        private const int QUANTILE_80 = 3;
        private const int QUANTILE_90 = 4;
        private const int QUANTILE_99 = 5;

        //This is the phisical estimator
        private StochasticMultiQuantilesEstimator estimator = 
            new StochasticMultiQuantilesEstimator( new double[]{ 0.01, 0.1, 0.2, 0.8, 0.9, 0.99 } );

        //Feed the estimator
        public void AddObservation(double x)
        {
            estimator.RegisterObservation(x);
        }

        public double Percentile_01
        {
            get { return estimator.Estimation(QUANTILE_01);  }
        }

        public double Percentile_10
        {
            get { return estimator.Estimation(QUANTILE_10);  }
        }

        public double Percentile_20
        {
            get { return estimator.Estimation(QUANTILE_20);  }
        }

        public double Percentile_80
        {
            get { return estimator.Estimation(QUANTILE_80);  }
        }

        public double Percentile_90
        {
            get { return estimator.Estimation(QUANTILE_90);  }
        }

        public double Percentile_99
        {
            get { return estimator.Estimation(QUANTILE_99);  }
        }
    }

	
	/// <summary>
	///  Utility class that stores the external risk information.
	/// </summary>
	internal class ExternalRiskGainValue
	{
		//It stores the gain values for the affected leaf entities
		public IDictionary<LeafEntity, ExternalRiskLeafValues> benefitAffected;
		//It stores the gain values for the external risk association for gain calculation
		public IDictionary<ExternalRiskAssociation, EntityGainValue> extRiskAssocData;
	}
	
	/// <summary>
	/// Utility class to store the values of the cost calculation that are affected by external risk
	/// </summary>
	internal class ExternalRiskLeafValues
	{
		public ExternalRiskAssociation externalRiskAssociation;
		public IncrementalMeanAndVariance meanAndVariance = new IncrementalMeanAndVariance();
        public PercentileEstimator percentileEstimator = new PercentileEstimator();
		
		public ExternalRiskLeafValues(ExternalRiskAssociation externalRiskAssociation)
		{
			this.externalRiskAssociation = externalRiskAssociation;
		}
	}
	
	/// <summary>
	/// It contains both the inherent and the affected cost/gain values calculation by external risk
	/// </summary>
	internal class LeafEntityValues
	{
		public EntityGainValue inherentValues = new EntityGainValue();
		public EntityGainValue affectedValues = new EntityGainValue();
	}
}
