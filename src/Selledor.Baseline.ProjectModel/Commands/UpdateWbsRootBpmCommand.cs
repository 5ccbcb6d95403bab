/*
 * Renames the project's WBS summary root and overwrites its Id with the given values. The existing
 * root object is changed in place, and no lookup or validation is done.
 */
using System;

namespace Selledor.Baseline.ProjectModel.Commands
{    
    public class UpdateWbsRootBpmCommand : BpmCommand 
    {
        private Guid id;
        private string name;

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public UpdateWbsRootBpmCommand(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;            
        }

        protected override bool ExecuteInternal()
        {
            // Replacing the Id means later matches against the WBS root must use this new value.
            this.Project.WbsSummaryRoot.Id = this.Id;
            this.Project.WbsSummaryRoot.Name = this.Name;
            return true;                        
        }
    }
}
