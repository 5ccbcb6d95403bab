/*
 * Sets the lag of the association between two anchors and then asks the project controller to
 * refresh. The association is found by the (FromId, ToId) pair through Project.AssociationFor.
 */
using System;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class UpdateAssociationLagBpmCommand : BpmCommand
    {
        private int lag;
        private Guid fromId;
        private Guid toId;

        public int Lag
        {
            get { return lag; }
            set { lag = value; }
        }

        public Guid FromId
        {
            get { return fromId; }
            set { fromId = value; }
        }

        public Guid ToId
        {
            get { return toId; }
            set { toId = value; }
        }

        public UpdateAssociationLagBpmCommand(Guid fromId, Guid toId, int lag)
        {
            this.FromId = fromId;
            this.ToId = toId;
            this.Lag = lag;
        }

        protected override bool ExecuteInternal()
        {
            Association association = this.Project.AssociationFor(this.FromId, this.ToId);
            association.Lag = this.Lag;
            // Refresh runs after the new lag is stored, so the recalculation sees it.
            this.ProjectController.Refresh();
            return true;
        }
    }
}
