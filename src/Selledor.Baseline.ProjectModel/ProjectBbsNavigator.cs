/*
 * Walks the project's BBS summary tree depth first from BbsSummaryRoot. At each summary it asks
 * AcceptSummary whether to descend, and it passes every non-summary entity to the ProcessBenefit
 * callback. An explicit stack replaces recursion, so a deep tree does not deepen the call stack.
 */
using System.Collections.Generic;

namespace Selledor.Baseline.ProjectModel
{
    public class ProjectBbsNavigator
    {
        Project prj;
        AcceptSummary acceptSummary;
        ProcessBenefit procBenefit;

        public ProjectBbsNavigator(Project prj, 
            AcceptSummary acceptSummary,
            ProcessBenefit procBenefit)
        {
            this.prj = prj;
            this.acceptSummary = acceptSummary;
            this.procBenefit = procBenefit; 
        }

        public void Navigate()
        {
            Stack<MetaEntity> stack = new Stack<MetaEntity>(); 
            stack.Push(prj.BbsSummaryRoot);
            while (stack.Count > 0)
            {
                MetaEntity entity = stack.Pop();
                // A rejected summary's whole subtree is skipped, and the root itself is also
                // offered to acceptSummary.
                if (entity is Summary)
                {
                    Summary summary = entity as Summary; 
                    if (acceptSummary(summary))
                    {
                        // Children are pushed last to first so they pop in list order; for
                        // example, children A, B, C are visited as A, B, C.
                        for (int i = summary.Children.Count - 1; i >= 0; --i)
                        {
                            stack.Push(summary.Children[i]);
                        }
                    }
                }
                else
                {
                    procBenefit(entity as Benefit); 
                }
            }
        }
        
        public static void Navigate(Project prj, AcceptSummary acceptSummary, ProcessBenefit procBenefit)
        {
            ProjectBbsNavigator nav = new ProjectBbsNavigator(prj, acceptSummary, procBenefit); 
            nav.Navigate(); 
        }
    }
}
