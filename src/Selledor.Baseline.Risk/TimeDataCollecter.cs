using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
	// Utility class that acts as temporary memory for data collection about durations. 
	// This object lives in the environment and every time a measure is finished the environment executor reinitializes Duration data collecter only.
	internal class TimeDataCollecter
	{
		//Duration data collecting.
		public IDictionary<Node, List<double> > nodesDurationData;
		
		public TimeDataCollecter()
		{
			nodesDurationData = new Dictionary<Node, List<double> >();
		}
	}
}
