using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// Rewrites a summary's child list so that the ids in Order appear last, in the order given,
    /// after every child that Order does not mention.
    /// </summary>
    public class ReorderSummaryChildrenBpmCommand : BpmCommand
    {        
        private Guid summary;
        private IList<Guid> order;

        public Guid Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        public IList<Guid> Order
        {
            get { return order; }
            set { order = value; }
        }              

        public ReorderSummaryChildrenBpmCommand(Guid summary, IList<Guid> order)
        {
            this.Summary = summary;
            this.Order = order;
        }

        protected override bool ExecuteInternal()
        {
            // Children are indexed by id before the list is cleared, because once cleared they can
            // only be found again through this dictionary.
            Dictionary<Guid, ProjectEntity> dicProjectEntities = new Dictionary<Guid, ProjectEntity>();                    
            ISet<Guid> setOrder = new HashSet<Guid>(Order);
            List<Guid> lstToKeepAtTheEnd = new List<Guid>();

            Summary summary = this.FindSummary();

            // Fill the maintain existing list (those who will be kept at the end)
            foreach (ProjectEntity child in summary.Children)
            {
                dicProjectEntities[child.Id] = child;

                if (!setOrder.Contains(child.Id))
                {
                    // Children left out of Order keep their relative order and are placed before
                    // the ordered ones.
                    lstToKeepAtTheEnd.Add(child.Id);
                }
            }

            // Each id in Order must be an existing child. An unknown id throws here, before the
            // list is cleared, so the summary keeps its children.
            foreach (Guid id in this.Order)
            {
                if (!dicProjectEntities.ContainsKey(id))
                {
                    throw new ArgumentException("The entity " + id.ToString() + " is not a child of the summary.");
                }
            }

            // Clear all
            summary.Children.Clear();

            // Add based on preferred order
            foreach (Guid id in lstToKeepAtTheEnd)
            {
                summary.Children.Add(dicProjectEntities[id]);
            }

            // Then add on the sent order
            foreach (Guid id in this.Order)
            {
                // A duplicate id in Order adds the same child twice.
                summary.Children.Add(dicProjectEntities[id]);
            }

            return true;
        }

        /// <summary>
        /// The WBS and BBS roots are checked first, so their ids can be reordered as well as those
        /// of ordinary summaries.
        /// </summary>
        private Summary FindSummary()
        {
            if (this.Project.WbsSummaryRoot.Id == this.Summary)
            {
                return this.Project.WbsSummaryRoot;
            }
            
            if (this.Project.BbsSummaryRoot.Id == this.Summary)
            {
                return this.Project.BbsSummaryRoot;
            }

            return this.Project.findSummary(this.Summary);
        }
    }    
}
