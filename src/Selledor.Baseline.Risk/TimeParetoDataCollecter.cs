using Selledor.Baseline.ProjectModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selledor.Baseline.Risk
{
	// Utility class that acts as temporary memory for data collection about durations. 
	// This object lives in the environment and every time a measure is finished the environment executor reinitializes Duration data collecter only.
	internal class TimeParetoDataCollecter
	{
        
		//Time data collecting.
		public IDictionary<Node, PathSetDurarionValue> nodesPathDurationData;
		public IDictionary<Node, EntitySetDurationValue> nodesTaskDurationData;

		public TimeParetoDataCollecter()
		{
			nodesPathDurationData = new Dictionary<Node, PathSetDurarionValue>();
			nodesTaskDurationData = new Dictionary<Node, EntitySetDurationValue>();
		}

		//Stores the time durations of a given wbs path that finishes on this node. 
		public class PathDurationValue
        {
            //List of durations of the path in time units
            public List<double> duration;
            //The planned duration of this path
            public double plannedDuration;
            //Quantity of times that this path ends fewer than planned.
            public double lessThanPlannedTimes;
            //Quantity of times that the path takes more time to end than planned.
            public double moreThanPlannedTimes;
        }

        /// <summary>
        /// This class stores the paths and quantity this path is critical for all simulations in a given scope
        /// </summary>
		public class PathSetDurarionValue 
        {
            //List of the caminhos, never used. For the hypotetical duration calculation would be usefull.
            public IDictionary<Path, PathDurationValue> paths;
            //Percentage of paths contained in this pathSet (used in reports)
            public double percentageRepresented;
		}
		
		//It contains all the task and external risks related with the entity being measured.
        /// <summary>
        /// This class stores all the relevant values in a simulation refering to the wbs entity
        /// </summary>
		public class TaskDurationValue
        {
            //List of durations of the given task in time units
            public List<double> duration;
            //Quantity of times that this task ends fewer than planned.
            public double lessThanPlannedTimes;
            //Quantity of times that the task takes more time to end than planned.
            public double moreThanPlannedTimes;
            //If to is calculated for the entityPareto.
            public bool forEntityPareto;
            //If to is calculated for the varianceParetoin.
            public bool forVariancePareto;
        }
		
		//It contains infomation about the external risk interference (duration with and without/external risk).
        //The external risk generated value in all the simulations.
        /// <summary>
        /// This subitem class stores all the relevant values for the tasks inside a wbs
        /// </summary>
		public class TaskExternalRiskValue
        {
            //Durations of this task without/external risk
            public List<double> taskDuration;
            //Durations of this task with/external risk.
            public List<double> taskDurationWithRiskInfluence;
            //Quantity of the times this task ended fewer than planned.
            public double lessThanPlannedTimes;
            //Quantity of the times this task ended more than planned.
            public double moreThanPlannedTimes;
            //Association between task and external risk.
            public ExternalRiskAssociation taskRiskAssociation;
        }
		
		//It contains the values of external risk factor generation.
        /// <summary>
        /// This subitem class stores all the relevant values of the external risks of the model
        /// </summary>
		public class ExternalRiskFactorValue
        {
            //Store the values referring to the impact of the external risk in the tasks of this wbs in the simulations
            public IDictionary<Task, TaskExternalRiskValue> tasksAffected;
            //Store the values of the generated external risk factors in each simulation
            public List<double> extRiskFactor;
            //If to is calculated for the entityPareto.
            public bool forEntityPareto;
            //If to is calculated for the varianceParetoin.
            public bool forVariancePareto;
        }
		
		//It contains and organize the values for the affected and a wbs wrt all the tasks.
        /// <summary>
        /// This class stores all the relevant values for the tasks and external risks inside a wbs
        /// </summary>
		public class EntitySetDurationValue
		{
			//It contains the values for each task in this wbs.
			public IDictionary<Task, TaskDurationValue> tasks;
            //It contains the values for each external risk that affects (or not) this wbs.
			public IDictionary<ExternalRisk, ExternalRiskFactorValue> externalRisks;
            //Percentage of the simulations that this wbs were responsible by the planned duration of the project (critical).
			public double entityParetoPercentage;
            /// Percentage of the entity in total variance observed in end project task
			public double varianceParetoPercentage;
			
		}
	}
}
