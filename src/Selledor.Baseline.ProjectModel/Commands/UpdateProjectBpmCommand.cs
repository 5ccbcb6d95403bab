/*
 * Overwrites the project's own Id and Name with the values captured at construction. It returns
 * true without any validation or refresh.
 */
using System;

namespace Selledor.Baseline.ProjectModel.Commands
{    
    public class UpdateProjectBpmCommand : BpmCommand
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

        public UpdateProjectBpmCommand(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;            
        }

        protected override bool ExecuteInternal()
        {
            // The project Id is replaced, not looked up, so any Guid is accepted.
            this.Project.Id = this.Id;
            this.Project.Name = this.Name;
            return true;                        
        }
    }
}
