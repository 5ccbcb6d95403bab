using System;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// GUI information used to identify an anchor container
    /// in time series path panel.
    /// </summary>
    public class AnchorContainerInfo
    {
        /// <summary>
        /// Creates a new instance given the parameters.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="anchors"></param>
        public AnchorContainerInfo(Guid id, string name, IList<AnchorInfo> anchors)
        {
            // Anchors may be null while the converter is still building the list, which is set
            // afterward.
            Id = id;
            Name = name;
            // The list is stored as given; each AnchorInfo in it points back to this container.
            Anchors = anchors;
        }

        /// <summary>
        /// Name of the anchor container
        /// </summary>
        public string Name;

        /// <summary>
        /// List of available anchors in this anchor container
        /// </summary>
        public IList<AnchorInfo> Anchors;

        /// <summary>
        /// The Id of the anchor container.
        /// Used internall in the path view to identify the containers
        /// </summary>
        public Guid Id;
    }
}
