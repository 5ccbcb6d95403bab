using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Result;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Set of method to facilitate manipulation and extraction of model information.
    /// </summary>
    internal static class ModelUtils
    {

        /// <summary>
        /// Create a list of model anchor references which are represented in the path.
        /// </summary>
        /// <param name="path">critical path</param>
        /// <returns>list of anchor references respective to the path</returns>
        public static List<AnchorReference> CreateAnchorReferenceList(Path path)
        {
            
            // Keeps path order and one entry per task or milestone node, so a task made of several
            // nodes shows up more than once.
            List<AnchorReference> result = new List<AnchorReference>();
            foreach (Node node in path.PathNodes)
            {
                switch (node.type)
                {
                    //We only want to get the task and milestones node types.
                    case NodeType.STEP_MARKER:
                        AnchorReference anchorRef = new AnchorReference();
                        anchorRef.id = node.id.ToString();
                        anchorRef.anchor = node.anchor;
                        anchorRef.name = node.entityName;
                        anchorRef.type = Result.AnchorReferenceType.Task;
                        result.Add(anchorRef);
                        break;
                    case NodeType.MILESTONE:
                        AnchorReference milestoneAnchorRef = new AnchorReference();
                        milestoneAnchorRef.id = node.id.ToString();
                        milestoneAnchorRef.anchor = node.anchor;
                        milestoneAnchorRef.name = node.entityName;
                        milestoneAnchorRef.type = Result.AnchorReferenceType.Milestone;
                        result.Add(milestoneAnchorRef);
                        break;
               }
            }
            return result;
        }

        /// <summary>
        /// Creates a list of task which are participating on the path.
        /// </summary>
        /// <param name="path">set of nodes representing the critical path</param>
        /// <returns>list of task on the path</returns>
        public static List<Task> CreateTaskList(Path path, ProjectDigest projectDigest)
        {
            List<Task> tasks = new List<Task>();

            // Starts from an all-zero Guid, and only repeats of the same id in a row are skipped.
            System.Guid lastProcessed = new System.Guid();
            foreach (Node node in path.PathNodes)
            {
                switch (node.type)
                {
                    //We only want to get the task node types.
                    case NodeType.STEP_MARKER:
                        //If we have already added the anchor don't do it twice.
                        if (lastProcessed.Equals(node.id))
                        {
                            break;
                        }
                        lastProcessed = node.id;
                        // Throws if the task's id is not in guidToTask.
                        Task task = projectDigest.guidToTask[node.id];
                        tasks.Add(task);
                        break;
                }
            }
            return tasks;
        }

        /// <summary>
        /// Generate the list of task which impact critical path to be finished given a timepoint. 
        /// </summary>
        /// <param name="projectModel">the risk model object</param>
        /// <param name="targetNode">the node from the risk network representing the timepoint</param>
        /// <returns>returns the set of hashmap given </returns>
        public static ISet<Task> GetInfluentialTasks(Model projectModel, Node targetNode)
        {
            // Uses all paths, not just the longest ones, so any task upstream of the target
            // counts; the set removes duplicates across paths.
            ISet<Task> tasks = new HashSet<Task>();

            IList<Path> paths = GraphUtils.AllPath(projectModel.graphModel.topologicalOrder, targetNode);
            foreach (Path p in paths)
            {
                tasks.UnionWith(ModelUtils.CreateTaskList(p, projectModel.projectDigest));
            }
            return tasks;
        }
    }
}
