using System;

namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Works as a indexer to find a risk result according to the parameters of a target.
    /// </summary>
    public struct Target
    {
        #region Attributes

        /// <summary>
        /// Identifier of the project based on the risk result that will be identified.
        /// </summary>
        private Guid projectId;

        /// <summary>
        /// Type of the target.
        /// </summary>
        private TargetType type;

        /// <summary>
        /// Identifier of the entity that will be used if the target type is not TargetType.Project.
        /// </summary>
        private Guid entityId;
        #endregion

        #region Properties
        /// <summary>
        /// Identifier of the project based on the risk result that will be identified.
        /// </summary>
        public Guid ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }

        /// <summary>
        /// Identifier of the entity that will be used if the target type is not TargetType.Project.
        /// </summary>
        public Guid EntityId
        {
            get { return entityId; }
            set { entityId = value; }
        }

        /// <summary>
        /// Type that the target is simulating.
        /// </summary>
        public TargetType Type
        {
            get { return type; }
            set { type = value; }
        }
        #endregion


        /// <summary>
        /// Constructor of the class using the parameters as initialization.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="entityId">Identifier of the entity for the target.</param>
        public Target(Guid projectId, TargetType targetType, Guid entityId)
        {
            this.projectId = projectId;
            this.type = targetType;
            this.entityId = entityId;
        }

        /// <summary>
        /// Checks if the object parameter is a target and has the values of this target.
        /// </summary>
        /// <param name="obj">Object to check.</param>
        /// <returns>True is the object is a target and it's values are the same.</returns>
        public override bool Equals(object obj)
        {
            if (obj is Target)
            {
                Target target = (Target)obj;
                // Two targets are equal only when project id, entity id and type all match, so a
                // task and a milestone with the same id are different keys.
                return this.entityId == target.entityId && this.projectId == target.projectId && this.type == target.type;
            }
            return false;
        }

        /// <summary>
        /// Utility function that creates a different hashcode for this object.
        /// </summary>
        /// <returns>A hashcode based on the values of it's attributes.</returns>
        public override int GetHashCode()
        {
            // The sum of the three hashes is consistent with Equals; it can overflow and wrap,
            // which is harmless for a hash.
            return projectId.GetHashCode() + type.GetHashCode() + entityId.GetHashCode();
        }

        /// <summary>
        /// Creates a printable string of this object.
        /// </summary>
        /// <returns>String that represents this object.</returns>
        public override string ToString()
        {
            // Summary targets have no case here and produce an empty string, which also appears in
            // restriction error messages.
            switch (type)
            {
                case TargetType.Project:
                    {
                        return "Target[Project " + projectId + "]";
                    }
                case TargetType.Milestone:
                    {
                        return "Target[Milestone " + entityId + " in project " + projectId+ "]";
                    }
                case TargetType.Task:
                    {
                        return "Target[Task " + entityId + " in project " + projectId + "]";
                    }
            }
            return "";
        }
    }
}
