/*
 * Renames the project's BBS summary root and also overwrites its Id with the given values. No
 * lookup is done, so the existing root object is always the one changed.
 */
using System;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class UpdateBbsRootBpmCommand: BpmCommand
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

        public UpdateBbsRootBpmCommand(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;            
        }

        protected override bool ExecuteInternal()
        {
            // Replaces the root's Id itself; code that matches the root by Id must use the new
            // value afterwards.
            this.Project.BbsSummaryRoot.Id = this.Id;
            this.Project.BbsSummaryRoot.Name = this.Name;
            return true;   
        }
    }
}
