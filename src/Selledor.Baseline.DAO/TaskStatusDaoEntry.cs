using System;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// One task status row: the project it belongs to and the status as an XML document.
    /// </summary>
    public class TaskStatusDaoEntry
    {
        private Guid projectId;
        private string xmlDoc;

        public Guid ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }

        public string XmlDoc
        {
            get { return xmlDoc; }
            set { xmlDoc = value; }
        }
    }
}
