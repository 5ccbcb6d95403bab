/*
 * Walks the project's WBS summary tree depth first from WbsSummaryRoot, opening only the summaries
 * AcceptSummary approves and passing each non-summary entity to ProcessTask as a Task. Children
 * are pushed in reverse so they are visited in list order, and the static Navigate runs a walk in
 * one call.
 */
using System.Collections.Generic;

namespace Selledor.Baseline.ProjectModel
{
    public class ProjectWbsNavigator
    {
        Project prj;
        AcceptSummary acceptSummary;
        ProcessTask procTask;

        public ProjectWbsNavigator(Project prj, 
            AcceptSummary acceptSummary,
            ProcessTask procTask)
        {
            this.prj = prj;
            this.acceptSummary = acceptSummary;
            this.procTask = procTask; 
        }

        public void Navigate()
        {
            Stack<ProjectEntity> stack = new Stack<ProjectEntity>(); 
            stack.Push(prj.WbsSummaryRoot);
            while (stack.Count > 0)
            {
                ProjectEntity entity = stack.Pop();
                if (entity is Summary)
                {
                    Summary summary = entity as Summary; 
                    // Returning false prunes that summary's whole subtree, and that includes the
                    // root if it is rejected.
                    if (acceptSummary(summary))
                    {
                        for (int i = summary.Children.Count - 1; i >= 0; i--) 
                        {
                            stack.Push(summary.Children[i]);
                        }
                    }
                }
                else
                {
                    procTask(entity as Task); 
                }
            }
        }
        
        public static void Navigate(Project prj, AcceptSummary acceptSummary, ProcessTask procTask)
        {
            ProjectWbsNavigator nav = new ProjectWbsNavigator(prj, acceptSummary, procTask); 
            nav.Navigate(); 
        }
    }
}
