using System;
using System.Linq;

using Selledor.Utils.Graph;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// Crates a simple relathonship between the specified project entities.
    /// </summary>
    public class CreateSimpleRelationshipBpmCommand : BpmCommand
    {
        #region Parameters

        /// <summary>
        /// The id of the source project entity
        /// </summary>
        private Guid fromId;
        public Guid FromId
        {
            get
            {
                return fromId;
            }
            set
            {
                fromId = value;
            }
        }

        /// <summary>
        /// The order of the anchor of the source project entity
        /// </summary>
        private int fromAnchorOrder;
        public int FromAnchorOrder
        {
            get { return fromAnchorOrder; }
            set { fromAnchorOrder = value; }
        }

        /// <summary>
        /// The id of the target project entity
        /// </summary>
        private Guid toId;
        public Guid ToId
        {
            get { return toId; }
            set { toId = value; }
        }

        /// <summary>
        /// The order fo the anchor of the target project entity
        /// </summary>
        private int toAnchorOrder;
        public int ToAnchorOrder
        {
            get { return toAnchorOrder; }
            set { toAnchorOrder = value; }
        }

        /// <summary>
        /// The lag between the source and target entities.
        /// </summary>
        private int lag;
        public int Lag
        {
            get { return lag; }
            set { lag = value; }
        }

        #endregion

        public CreateSimpleRelationshipBpmCommand(
            Guid fromId, int fromAnchorOrder,
            Guid toId, int toAnchorOrder, int lag)
        {
            FromId = fromId;
            FromAnchorOrder = fromAnchorOrder;
            ToId = toId;
            ToAnchorOrder = toAnchorOrder;
            Lag = lag;
        }

        /// <summary>
        /// Links the two anchors and sets the lag. Returns false with a warning if the link would
        /// form a cycle or the entities are already related.
        /// </summary>
        protected override bool ExecuteInternal()
        {
            // Anchor orders beyond the container's range are clamped to its last anchor. Example:
            // order 5 with 3 anchors gives 2. Negative orders are not clamped.
            int fromA =
                Math.Min(FromAnchorOrder, Project.FindAnchorContainer(FromId).AnchorsCount - 1);
            int toA = Math.Min(ToAnchorOrder, Project.FindAnchorContainer(ToId).AnchorsCount - 1);
            RelationshipAnchor from = Project.FindAnchor(FromId, fromA);
            RelationshipAnchor to = Project.FindAnchor(ToId, toA);

            try
            {
                Relationship rel =
                    ProjectController.CreateRelationship(
                        from, to, false);
                // The lag is set on the first target association of the new relationship.
                rel.To[0].Lag = Lag;
            }
            catch (RelationshipCreatesCycleException)
            {
                Logger.WarnFormat("Relathionship between {0} and {1} can not be created" +
                    " because it causes a cycle.",
                    from.Container.AnchorContainerName,
                    to.Container.AnchorContainerName);
                return false;
            }
            catch (ContainersAlreadyRelatedException)
            {
                Logger.WarnFormat("Relathionship between {0} and {1} can not be created" +
                    " because these elements are already related.",
                    from.Container.AnchorContainerName,
                    to.Container.AnchorContainerName);
                return false;
            }

            return true;
        }
    }
}
