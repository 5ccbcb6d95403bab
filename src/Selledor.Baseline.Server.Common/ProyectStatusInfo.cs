using System;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// A project's life-cycle status and the dates it entered it; a date not yet reached is null.
    /// </summary>
    [Serializable]
    public class ProyectStatusInfo : IReadOnlyStatus
    {
        private ProjectStatus status;
        private DateTime? creationDate;
        private DateTime? startDate;
        private DateTime? finishDate;

        public ProjectStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime? CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }

        public DateTime? StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime? FinishDate
        {
            get { return finishDate; }
            set { finishDate = value; }
        }
    }
}
