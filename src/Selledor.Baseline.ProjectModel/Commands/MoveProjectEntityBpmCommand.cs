using System;
using System.Collections.Generic;
using Selledor.Utils.Graph;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// Moves the <seealso cref="ProjectEntity"/> to the provided parent.
    /// If the new parent equals the actual parent, nothing is done.
    /// </summary>
    public class MoveProjectEntityBpmCommand : BpmCommand
    {
        #region Parameters

        private Guid id;
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        private Guid newParentId;
        public Guid NewParentId
        {
            get { return newParentId; }
            set { newParentId = value; }
        }

        #endregion

        #region Constructor
        public MoveProjectEntityBpmCommand(Guid id, Guid newParentId)
        {
            Id = id;
            NewParentId = newParentId;
        }

        #endregion

        protected override bool ExecuteInternal()
        {
            // Throws InvalidCastException if the id names an entity that is not a ProjectEntity.
            ProjectEntity entity = (ProjectEntity)(Project.FindEntity(id));
            // check if its in the new location (same summary => nothing to do)
            if (entity.ParentSummary.Id != NewParentId)
            {
                // retrieve the new parent
                Summary newParent = FindNewParent();
                // The entity is removed from its old parent before being added to the new one,
                // then its parent link is updated, so it is never listed under two summaries.
                entity.ParentSummary.Children.Remove(entity);
                newParent.Children.Add(entity);
                entity.ParentSummary = newParent;
            }

            return true;
        }

        /// <summary>
        /// Finds the parent summary of the target entity.
        /// </summary>
        private Summary FindNewParent()
        {
            // The two roots are checked by id before findSummary is called.
            if(Project.WbsSummaryRoot.Id == NewParentId)
            {
                return Project.WbsSummaryRoot;
            }
            else if(Project.BbsSummaryRoot.Id == NewParentId)
            {
                return Project.BbsSummaryRoot;
            }
            else
            {
                return Project.findSummary(NewParentId);
            }
        }
    }
}
