/*
 * Walks a summary tree depth first from a given root, letting AcceptSummary decide which summaries
 * to open and passing each non-summary entity to ProcessLeafEntity as a LeafEntity. Unlike the
 * project-wide navigators, it takes any root and can leave the root itself out of the walk.
 */
using System.Collections.Generic;

namespace Selledor.Baseline.ProjectModel
{
    public class ProjectSummaryNavigator
    {
        Summary summaryRoot;
        AcceptSummary acceptSummary;
	    ProcessLeafEntity procLeafEntity;
        bool includeRootSummary = true; 
        
        public ProjectSummaryNavigator(Summary summaryRoot, AcceptSummary acceptSummary,
            ProcessLeafEntity procLeafEntity, bool includeRootSummary)
        {
            this.summaryRoot = summaryRoot;
            this.acceptSummary = acceptSummary;
            this.procLeafEntity = procLeafEntity;
            this.includeRootSummary = includeRootSummary; 
        }

        public void Navigate()
        {
            Stack<ProjectEntity> stack = new Stack<ProjectEntity>();
            // When the root is excluded it is never offered to acceptSummary; its children are
            // pushed directly, so the first level is always visited.
            if (includeRootSummary)
            {
                stack.Push(summaryRoot);
            }
            else
            {
                // Reverse pushing makes the children pop in their list order.
                for (int i = summaryRoot.Children.Count - 1; i >= 0; i--)
                {
                    stack.Push(summaryRoot.Children[i]);
                }
            }

            while (stack.Count > 0)
            {
                MetaEntity entity = stack.Pop();
                if (entity is Summary)
                {
                    Summary summary = entity as Summary;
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
                    // Any entity that is not a Summary reaches this branch, whatever its actual
                    // type.
                    procLeafEntity(entity as LeafEntity);
                }
            }
        }

        public static void Navigate(Summary summaryRoot, 
            AcceptSummary acceptSummary, 
            ProcessLeafEntity procLeafEntity, bool includeRootSummary)
        {
            ProjectSummaryNavigator nav = new ProjectSummaryNavigator(summaryRoot, acceptSummary, procLeafEntity, includeRootSummary); 
            nav.Navigate(); 

        }
    }
}
