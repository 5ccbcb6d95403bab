/*
 * Declares the controller contract for editing relationships between PathManagerItemInfo items. It
 * covers linking and unlinking with anchor indices, changing lag and source or target anchors,
 * changing branching, and configuring path view nodes, step views and relationships. Query methods
 * return related items in either direction, optionally filtered by a BranchingOption, and the
 * ItemsLinked and ItemsUnlinked events report link changes. ComVisible(false) keeps it out of COM.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    using System;
    using System.Collections.Generic;
    using Selledor.Baseline.ProjectModel;

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IPathManagerController
    {
        /// <summary>
        /// Takes both the chosen and the default BranchingOption and reports the outcome as a bool.
        /// </summary>
        bool DoChangeBranching(PathManagerItemInfo itemInfo, BranchingOption branchingOption, BranchingOption branchingOptionDefault);

        DiagramFromResourceInfo DoAddDiagramFromResource();

        ProjectFileSystem MetadataFileSystem { get; }
        /// <summary>
        /// ItemsRelatedFrom and ItemsRelatedTo each have an overload that takes a BranchingOption
        /// to narrow the result.
        /// </summary>
        IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo);

        IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo);

        IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo, BranchingOption branchingOption);

        IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo, BranchingOption branchingOption);
        event EventHandler<PathManagerAssociationEventArgs> ItemsLinked;

        event EventHandler<PathManagerAssociationRemoveEventArgs> ItemsUnlinked;

        bool ConfigurePathViewNode(PathManagerItemInfo itemInfo, PathViewNode pathViewNode);
        bool ConfigureStepViewFor(StepView stepView, PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget);

        bool ConfigurePathViewRelationship(
            PathManagerItemInfo itemInfoSource,
            PathManagerItemInfo itemInfoTarget,
            BranchingOption linkBranchingOption,
            BranchingOption defaultBranchingOption);
        /// <summary>
        /// Anchor indices are Int32 values, one for the source side and one for the target side.
        /// </summary>
        ActionOnPathManagerItemResult DoLink(
            PathManagerItemInfo itemInfoSource,
            PathManagerItemInfo itemInfoTarget,
            Int32 iSourceAnchorIndex,
            Int32 iTargetAnchorIndex);

        UnlinkResult DoUnlink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget);
        void DoRefitProject();

        ActionOnPathManagerItemResult DoChangeAssociationLag(
            PathManagerItemInfo itemInfoSource,
            PathManagerItemInfo itemInfoTarget,
            Int32 iLag);

        ActionOnPathManagerItemResult DoChangeRelationshipSourceAnchor(
            PathManagerItemInfo itemInfoSource,
            PathManagerItemInfo itemInfoTarget,
            Int32 iSourceAnchorIndex);

        ActionOnPathManagerItemResult DoChangeAssociationTargetAnchor(
            PathManagerItemInfo itemInfoSource,
            PathManagerItemInfo itemInfoTarget,
            Int32 iTargetAnchorIndex);
    }
}
