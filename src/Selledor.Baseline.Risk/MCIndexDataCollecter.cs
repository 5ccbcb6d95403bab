using System.Collections.Generic;

using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    // Utility class that acts as temporary memory for data collection about durations. 
	// This object lives in the environment and every time a measure is finished the environment executor reinitializes the whole data collecter.
    internal class MCIndexDataCollecter
    {
        public IDictionary<Node, PathSetValue> nodesPathData;
        public IDictionary<Node, TaskSetValue> nodesTaskData;

        public MCIndexDataCollecter()
        {
            nodesPathData = new Dictionary<Node, PathSetValue>();
            nodesTaskData = new Dictionary<Node, TaskSetValue>();
        }

        /// <summary>
        /// This class stores all the relevant values in a simulation refering to the wbs entity
        /// </summary>
        public class PathSetValue
        {
            /// <summary>
            /// Maps each path to the number of times it was counted; Path equality is decided by
            /// its node id string.
            /// </summary>
            public IDictionary<Path, int> paths;
            
            /// <summary>
            /// Num of times wbs is in critical path.
            /// </summary>
            public int criticalPathQuantity;
            
        }

        /// <summary>
        /// This subitem class stores all the relevant values for the tasks inside a wbs
        /// </summary>
        public class TaskSetValue
        {
            public IDictionary<Task, int> tasks;
            public int criticalTasksQuantity;
        }

    }
}
