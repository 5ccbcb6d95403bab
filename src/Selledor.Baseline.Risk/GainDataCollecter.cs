using Selledor.Baseline.ProjectModel;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selledor.Baseline.Risk
{
	// Utility class that acts as temporary memory for data collection about costs. 
	// This object lives in the environment and every time a measure is finished the environment executor reinitializes this whole data collecter.
	internal class GainDataCollecter
	{
		//Gain, a double value is all it takes to store (no statistics until now).
		public List<double> gainCollecter;
		//It stores the gain simulation values of the summaries (wbs and costAccount)
		public IDictionary<Summary, List<double>> summaryCollecter;
		// It store the values for the simulation of cost and gains in the leaf entities (both benefit and cost)
        public IDictionary<LeafEntity, LeafEntityValues> leafEntityCollecter;
		// It stores the values for the collection of cost objects (in general the cost with external risk influence)
		public IDictionary<ExternalRisk, ExternalRiskGainValue> extRiskCollecter;
		
		/// <summary>
		/// listSize only sets the initial capacity of gainCollecter; the list grows beyond that
		/// size if needed.
		/// </summary>
		public GainDataCollecter(int listSize)
		{
			gainCollecter = new List<Double>(listSize);
			summaryCollecter = new Dictionary<Summary, List<double>>();
			leafEntityCollecter = new Dictionary<LeafEntity, LeafEntityValues>();
			extRiskCollecter = new Dictionary<ExternalRisk, ExternalRiskGainValue>();
		}
    }                                 
}
