/*
 * Connects a path diagram to the model of a single project. It answers which items follow or
 * precede a node by reading associations between anchors, and it sets up path views and step views
 * from those associations. It also runs the edit commands: linking, unlinking, changing anchors,
 * lag or branching, creating and deleting milestones, changing task duration and mute status. Each
 * edit goes through a ProjectController, and model exceptions become message boxes. Every edit
 * first passes CheckReadOnly. Link edits, duration edits and mute edits return the items that
 * DirtItem collects while walking downstream through ItemsRelatedFrom. DirtItem also flags those
 * tasks as session-dirty and refreshes their colours in the item library, which maps entities and
 * anchors to item infos.
 */
namespace Selledor.Baseline.GUI.PathManager {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	
	using Common;
	using ProjectModel;
	using Forms.Common.BaselineResources;
	using Forms.Common;

	/// <summary>
	/// Holds one project schema and one item library. Callers set the ReadOnly, ProjectIsExecuting
	/// and TimeRiskEnabled flags from outside, and these flags change how the edit commands behave.
	/// </summary>
	public class SingleProjectPathManagerController : IPathManagerController {
		#region Fields
		
		/// <summary>
		/// Outcome codes kept in DoUnlink's execution variable. Zero means nothing changed and
		/// becomes UnlinkResult.NotExecuted. Any other value is passed on to
		/// UnlinkResult.ExecutedAffecting.
		/// </summary>
		private const int ExecutedNotSuccessfully = 0;
		private const int ExecutedSuccessfully = 1;
		/// <summary>
		/// Set when a removal succeeded only after the user agreed to rebuild the source item's
		/// branching.
		/// </summary>
		private const int ExecutedSuccessfullyWithWarning = 2;
		
		private ProjectSchema projectSchema;		
		/// <summary>
		/// Built by the ProjectSchema setter. Only DoAddDiagramFromResource reads this field; the
		/// other methods use the ProjectController property.
		/// </summary>
		private ProjectController projectController;
		private SingleProjectPathManagerItemLibrary itemLibrary;
		/// <summary>
		/// Starts as true, so every edit command is refused with the read-only message until a
		/// caller sets ReadOnly to false.
		/// </summary>
		private bool bReadOnly = true;
        private bool bTimeRiskEnabled;
        private bool bProjectIsExecuting;

		/// <summary>
		/// Selects the reason text, buttons and icon that ShowMessagebox uses. Only BranchingDelete
		/// and BranchingBreakFix offer the user a choice; every other value gets an OK button.
		/// </summary>
		public enum PathManagerMessageBoxType {
			NoResourcesToSelect,
			TaskCantBeMuted,
			BranchingDelete,
			BranchingBreak,
			BranchingBreakFix,
			AssociationCreatesCycle,
			MilestoneRemovalWillBreakBranching,
			DurationBeforeLastStep,
			ContainerCannotBeModified,
			ContainerIsMuted,
			RelationshipCannotBeModified,
			ReadOnly,
			MilestonesCannotBeBranchingSources,
			ContainersAlreadyRelated
		}
		
		#endregion

		#region Constructs
        /// <summary>
        /// The schema is assigned through the property rather than the field, so the
        /// projectController field is also built for the new project.
        /// </summary>
        public SingleProjectPathManagerController(ProjectSchema projectSchemaInit, SingleProjectPathManagerItemLibrary itemLibraryInit) {
		    this.ProjectSchema = projectSchemaInit;
			this.ItemLibrary = itemLibraryInit;
		}
		
		#endregion
		
		#region Properties
		
		public bool ReadOnly {
			get { return this.bReadOnly; }
			set {this.bReadOnly = value;}
		}

	    public bool ProjectIsExecuting {
	        get { return bProjectIsExecuting; }
	        set { bProjectIsExecuting = value; }
	    }

	    public bool TimeRiskEnabled {
	        get { return bTimeRiskEnabled; }
	        set { bTimeRiskEnabled = value; }
	    }

	    public SingleProjectPathManagerItemLibrary ItemLibrary {
			get { return this.itemLibrary; }
			set {this.itemLibrary = value;}
		}
		
		public ProjectSchema ProjectSchema {
			get { return this.projectSchema; }
			set {
				this.projectSchema = value;
				// Project is read through projectSchema, so the schema must be stored first.
				// Assigning null throws here when .Project is read.
				this.projectController = new ProjectController(this.Project);
			}
		}
		
		/// <summary>
		/// Every read goes through the current schema, so replacing ProjectSchema changes the
		/// project used by all later calls.
		/// </summary>
		public Project Project {
			get { return this.ProjectSchema.Project; }
		}
		
		/// <summary>
		/// Each read builds a new controller over the current Project, so each command works with
		/// its own instance.
		/// </summary>
		private ProjectController ProjectController {
			get { return new ProjectController(this.Project); }
		}
		
		#endregion

		#region Methods
		
		#region Internal Methods
		
		/// <summary>Get a list of associations from a given anchor node, given a branching option</summary>
		private IList<Association> AssociationsFrom(RelationshipAnchor anchor, BranchingOption branchingOption) {
			// The cast requires a PathManagerBranchingOption; any other BranchingOption type
			// throws InvalidCastException. The option object decides which associations from the
			// anchor belong to it.
			return ((PathManagerBranchingOption)branchingOption).AssociationsFrom(this.Project, anchor);
		}
		
		/// <summary>Get a list of associations to a given anchor node, given a branching option</summary>
		private IList<Association> AssociationsTo(RelationshipAnchor anchor, BranchingOption branchingOption) {
			return ((PathManagerBranchingOption)branchingOption).AssociationsTo(this.Project, anchor);
		}

		/// <summary>Get a list of associations from a particular diagram item</summary>
		private IList<Association> AssociationsFrom(PathManagerItem diagramItem) {
			// Asks the project about the item's whole anchor container in one call, unlike the
			// branching overloads below, which go anchor by anchor.
			return this.Project.AssociationsFrom(diagramItem.AnchorContainer);
		}
		
		/// <summary>Get a list of associations to a particular diagram item</summary>
		private IList<Association> AssociationsTo(PathManagerItem diagramItem) {
			return this.Project.AssociationsTo(diagramItem.AnchorContainer);
		}

		/// <summary>Get a list of associations from a particular diagram item, given a branching option</summary>
		private IList<Association> AssociationsFrom(PathManagerItem diagramItem, BranchingOption branchingOption) {
			// Results are appended in the item's anchor order and are not deduplicated. An item
			// with no anchors gives an empty list.
			List<Association> listNodes = new List<Association>();
			
			foreach (RelationshipAnchor anchor in diagramItem.Anchors) {
				listNodes.AddRange(this.AssociationsFrom(anchor, branchingOption));
			}
						
			return listNodes;
		}
		
		/// <summary>Get a list of associations to a particular diagram item, given a branching option</summary>
		private IList<Association> AssociationsTo(PathManagerItem diagramItem, BranchingOption branchingOption) {
			// Mirror of the overload above for incoming associations, with the same anchor-order
			// concatenation.
			List<Association> listNodes = new List<Association>();
			
			foreach (RelationshipAnchor anchor in diagramItem.Anchors) {
				listNodes.AddRange(this.AssociationsTo(anchor, branchingOption));
			}
						
			return listNodes;
		}
		
		#endregion

        /// <summary>
        /// Lets the user pick a resource and returns a diagram description that holds the resource
        /// name and one item info per task allocated to it. Returns null when the pool is empty or
        /// no resource was chosen.
        /// </summary>
        public DiagramFromResourceInfo DoAddDiagramFromResource() {
            // Stops before opening the selector when the project has no resources, and shows the
            // no-resources message instead.
            if (this.projectSchema.Project.ResourcePool.Count <= 0) {
                this.ShowMessagebox(PathManagerMessageBoxType.NoResourcesToSelect);
                return null;
            }

            // The descriptor delegate reads the resource colour as a packed number, 65536×red +
            // 256×green + blue. For example, 1,056,816 gives red 16, green 32 and blue 48. Any
            // part above 24 bits is dropped by the modulo on red.
            Resource resource = ResourceSelectorDialog.ShowDialog(delegate(Resource r) {
                Int64 colourCode = r.Colour;
                int red = (int) ((colourCode / (256 * 256)) % 256);
                int green = (int) ((colourCode / 256) % 256);
                int blue = (int) (colourCode % 256);
                return new ResourceSelectorDialog.ResourceDescriptor(System.Drawing.Color.FromArgb(red, green, blue), r.Name);
            }, this.projectSchema.Project.ResourcePool, Properties.Resources.nameResources, Properties.Resources.msgSelectAResourceFromTheListToCreateADiagram);


            // A null resource means the dialog closed without a choice, so the method returns
            // null, as it does for an empty pool.
            if (resource != null) {
                List<PathManagerItemInfo> newInfoList = new List<PathManagerItemInfo>();
                // Uses the field built by the ProjectSchema setter. Tasks keep the order in which
                // the controller returns them.
                foreach (Task task in projectController.TaskWhereResourceIsAllocated(resource)) {
                    newInfoList.Add(this.ItemLibrary.ItemInfoFromProjectEntity(task));
                }
                return new DiagramFromResourceInfo(resource.Name, newInfoList);
            }
            return null;
        }

	    /// <summary>
		/// Configures a path view node for a given diagram item.
		/// </summary>
		/// <param name="itemInfo">diagram item</param>
		/// <param name="pathViewNode">pathview node</param>
		public bool ConfigurePathViewNode(PathManagerItemInfo itemInfo, PathViewNode pathViewNode) {
			// Compares the item with the library's RiskTarget by reference. The method returns
			// true whether or not the risk icon attribute was added.
			if (this.ItemLibrary.RiskTarget == itemInfo.PathManagerItem) {
				pathViewNode.AddAttribute(new PathViewNodeRiskTargetAttribute(this.ItemLibrary.RiskTargetIcon));
			}
			return true;
		}
		
		/// <summary>
		/// Configures the path view relationship between two diagram items.
		/// </summary>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		/// <param name="linkBranchingOption">branching option of the link</param>
		/// <param name="defaultBranchingOption">default branching option</param>
		public bool ConfigurePathViewRelationship(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, BranchingOption linkBranchingOption, BranchingOption defaultBranchingOption) {
			// Links that keep the default option add nothing. For any other option, the target
			// node is registered in the source node's branching along with the association between
			// the two containers. The cast requires that branching to be an AssociationBranching.
			if (linkBranchingOption != defaultBranchingOption) {
				((AssociationBranching)itemInfoSource.PathViewNode.Branching).AddAssociationNode(itemInfoTarget.PathViewNode, this.Project.AssociationFor(itemInfoSource.PathManagerItem.AnchorContainer, itemInfoTarget.PathManagerItem.AnchorContainer));
			}
			return true;
		}

		/// <summary>
		/// Returns a list of Diagram Items that are related to the diagram item given as parameter, 
		/// in the order of execution.
		/// </summary>
		/// <param name="itemInfo">reference diagram item</param>
		public IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo) {
			// Takes association.Anchor, the target end, so the result lists successor items in the
			// order of Project.AssociationsFrom. DirtItem walks downstream through this method.
			IList<Association> associations = this.AssociationsFrom(itemInfo.PathManagerItem);
			List<PathManagerItemInfo> retValue = new List<PathManagerItemInfo>();
			foreach (Association association in associations) {
				retValue.Add(this.ItemLibrary.ItemInfoFromAnchor(association.Anchor));
			}
			return retValue;
		}
		
		/// <summary>
		/// Returns a list of Diagram Items related to the diagram item given as parameter, 
		/// in the order of execution.
		/// </summary>
		/// <param name="itemInfo">reference diagram item</param>
		public IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo) {
			// Takes association.From, the source end, so the result lists predecessor items.
			IList<Association> associations = this.AssociationsTo(itemInfo.PathManagerItem);
			List<PathManagerItemInfo> retValue = new List<PathManagerItemInfo>();
			foreach (Association association in associations) {
				retValue.Add(this.ItemLibrary.ItemInfoFromAnchor(association.From));
			}
			return retValue;
		}
		
		/// <summary>
		/// Returns a list of Diagram Items that are related to the diagram item given as parameter, with a
		/// given branching option, in the order of execution.
		/// </summary>
		/// <param name="itemInfo">reference diagram item</param>
		/// <param name="branchingOption">given branching option</param>
		public IList<PathManagerItemInfo> ItemsRelatedFrom(PathManagerItemInfo itemInfo, BranchingOption branchingOption) {
			// Same as the one-argument form, but only associations selected by the branching
			// option are used, gathered anchor by anchor over the item's anchors.
			IList<Association> associations = this.AssociationsFrom(itemInfo.PathManagerItem, branchingOption);
			List<PathManagerItemInfo> retValue = new List<PathManagerItemInfo>();
			foreach (Association association in associations) {
				retValue.Add(this.ItemLibrary.ItemInfoFromAnchor(association.Anchor));
			}
			return retValue;
		}
		
		/// <summary>
		/// Returns a list of Diagram Items related to the diagram item given as parameter, with a
		/// given branching option, in the order of execution.
		/// </summary>
		/// <param name="itemInfo">reference diagram item</param>
		/// <param name="branchingOption">given branching option</param>
		public IList<PathManagerItemInfo> ItemsRelatedTo(PathManagerItemInfo itemInfo, BranchingOption branchingOption) {
			// Predecessor counterpart of the branching-filtered overload above, mapping each
			// association's From anchor to its item info.
			IList<Association> associations = this.AssociationsTo(itemInfo.PathManagerItem, branchingOption);
			List<PathManagerItemInfo> retValue = new List<PathManagerItemInfo>();
			foreach (Association association in associations) {
				retValue.Add(this.ItemLibrary.ItemInfoFromAnchor(association.From));
			}
			return retValue;
		}
		
		/// <summary>
		/// Configures a step view for a given pair of diagram items.
		/// </summary>
		/// <param name="stepView">step view</param>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		public bool ConfigureStepViewFor(StepView stepView, PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget) {
			// Draws at most one link between the two items. It takes the first pair found while
			// walking source anchors in order, and for each source anchor it tries simple, then
			// conditional, then probabilistic associations. The kind found decides the pen.
			PathManagerItem sourceItem = itemInfoSource.PathManagerItem;
			PathManagerItem targetItem = itemInfoTarget.PathManagerItem;
			
			// Must run before the search, because LinkStepMarkers indexes markers by anchor
			// position and marker k only matches anchor k after the reset.
			ResetStepViewFor(stepView, itemInfoSource, itemInfoTarget);
			
			// The first linked pair found ends the method, so the lowest source anchor wins. For
			// example, a simple link from anchor 2 and a conditional link from anchor 0 draw the
			// conditional link, because anchor 0 is tried first.
			for (int sourceAnchorIndex = 0; sourceAnchorIndex < sourceItem.AnchorContainer.GetAnchors().Count; sourceAnchorIndex++) {
				RelationshipAnchor sourceAnchor = sourceItem.AnchorContainer.GetAnchors()[sourceAnchorIndex];
				
				List<RelationshipAnchor> fromList = new List<RelationshipAnchor>();
				// Maps each reached anchor to its association so that the matched association's
				// Lag can be passed to LinkStepMarkers. Dictionary.Add throws ArgumentException if
				// two associations of one kind from this anchor reach the same anchor.
				Dictionary<RelationshipAnchor, Association> fromDestinationList = new Dictionary<RelationshipAnchor, Association>();
				
				fromList.Clear();
				fromDestinationList.Clear();
				foreach (Association association in this.Project.SimpleAssociationsFrom(sourceAnchor)) {
					fromList.Add(association.Anchor);
					fromDestinationList.Add(association.Anchor, association);
				}
				for (int targetAnchorIndex = 0; targetAnchorIndex < targetItem.AnchorContainer.GetAnchors().Count; targetAnchorIndex++) {
					RelationshipAnchor targetAnchor = targetItem.AnchorContainer.GetAnchors()[targetAnchorIndex];
					// Target anchors are scanned in order, so among several linked target anchors
					// the lowest index is drawn.
					if (fromList.Contains(targetAnchor)) {
						System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2.0f);
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
						stepView.UsePenSettings(pen);
						stepView.LinkStepMarkers(stepView.SourceMarkerContainer.StepMarkers[sourceAnchorIndex], stepView.TargetMarkerContainer.StepMarkers[targetAnchorIndex], fromDestinationList[targetAnchor].Lag);
						pen.Dispose();						
						return true;
					}
				}
				
				fromList.Clear();
				fromDestinationList.Clear();
				// Conditional associations from the same source anchor are drawn as red dotted
				// lines, and are tried only when no simple association reached the target item.
				foreach (ConditionalAssociation association in this.Project.ConditionalAssociationsFrom(sourceAnchor)) {
					fromList.Add(association.Anchor);
					fromDestinationList.Add(association.Anchor, association);
				}
				for (int targetAnchorIndex = 0; targetAnchorIndex < targetItem.AnchorContainer.GetAnchors().Count; targetAnchorIndex++) {
					RelationshipAnchor targetAnchor = targetItem.AnchorContainer.GetAnchors()[targetAnchorIndex];
					if (fromList.Contains(targetAnchor)) {
						System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Red, 2.0f);
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						stepView.UsePenSettings(pen);
						stepView.LinkStepMarkers(stepView.SourceMarkerContainer.StepMarkers[sourceAnchorIndex], stepView.TargetMarkerContainer.StepMarkers[targetAnchorIndex], fromDestinationList[targetAnchor].Lag);
						pen.Dispose();						
						return true;
					}
				}

				fromList.Clear();
				fromDestinationList.Clear();
				// Probabilistic associations are tried last and drawn as blue dashed lines.
				foreach (ProbabilisticAssociation association in this.Project.ProbabilisticAssociationsFrom(sourceAnchor)) {
					fromList.Add(association.Anchor);
					fromDestinationList.Add(association.Anchor, association);
				}
				for (int targetAnchorIndex = 0; targetAnchorIndex < targetItem.AnchorContainer.GetAnchors().Count; targetAnchorIndex++) {
					RelationshipAnchor targetAnchor = targetItem.AnchorContainer.GetAnchors()[targetAnchorIndex];
					if (fromList.Contains(targetAnchor)) {
						System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Blue, 2.0f);
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						stepView.UsePenSettings(pen);
						stepView.LinkStepMarkers(stepView.SourceMarkerContainer.StepMarkers[sourceAnchorIndex], stepView.TargetMarkerContainer.StepMarkers[targetAnchorIndex], fromDestinationList[targetAnchor].Lag);
						pen.Dispose();						
						return true;
					}
				}
			}
			
			// solid black
			System.Drawing.Pen pendefault = new System.Drawing.Pen(System.Drawing.Color.Black, 2.0f);
			// Reached only when no anchor of the source links to any anchor of the target. The
			// view gets a plain black pen, no markers are linked, and the method still returns
			// true.
			stepView.UsePenSettings(pendefault);
			pendefault.Dispose();
			
			return true;
		}
		
		/// <summary>
		/// Shows the two items in the step view: their colors, names and durations, and one step
		/// marker per anchor, in anchor order, tagged with its anchor. The multiple project
		/// controller shows its items the same way.
		/// </summary>
		internal static void ResetStepViewFor(StepView stepView, PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget) {
			// The shared helper also sets each container's two colours and hands ResetFor the
			// names, the durations and the milestone and fixed-start flags.
			PathManagerItem sourceItem = itemInfoSource.PathManagerItem;
			PathManagerItem targetItem = itemInfoTarget.PathManagerItem;
			
			stepView.SourceContainerColor1 = itemInfoSource.PathManagerItem.Color;
			stepView.SourceContainerColor2 = itemInfoSource.PathManagerItem.Color2;
			stepView.TargetContainerColor1 = itemInfoTarget.PathManagerItem.Color;
			stepView.TargetContainerColor2 = itemInfoTarget.PathManagerItem.Color2;
			
			IAnchorContainer container1 = sourceItem.AnchorContainer;
			IAnchorContainer container2 = targetItem.AnchorContainer;
			// A container with exactly one anchor is treated as a milestone: its duration is 0 and
			// fixed-start is false. Any other count casts the container to Task, so a non-Task
			// with several anchors throws InvalidCastException.
			bool isMilestoneSource = container1.GetAnchors().Count == 1;
			bool isMilestoneTarget = container2.GetAnchors().Count == 1;
			stepView.ResetFor(false, isMilestoneSource ? 0 : ((Task)(container1)).PlannedDuration,
			                  container1.AnchorContainerName,
			                  isMilestoneSource, !isMilestoneSource && ((Task)(container1)).FixedStart,
			                  isMilestoneTarget ? 0 : ((Task)(container2)).PlannedDuration,
			                  container2.AnchorContainerName, isMilestoneTarget,
			                  !isMilestoneTarget && ((Task)(container2)).FixedStart);
			
			// Each marker container is tagged with its item info, and each marker below is tagged
			// with its anchor, so later handlers can get back to the model.
			stepView.SourceMarkerContainer.Tag = itemInfoSource;
			stepView.TargetMarkerContainer.Tag = itemInfoTarget;
			
            // Adds markers only for inner anchors, from 1 to Count−2, each cast to StepMarker for
            // its position. For example, a task with 4 anchors gets added markers for anchors 1
            // and 2. The first and last anchors get no marker here.
            for (int i = 1; i < sourceItem.AnchorContainer.GetAnchors().Count - 1; i++) {
				stepView.SourceMarkerContainer.AddStepMarker(new StepViewMeasure(((StepMarker)(sourceItem.AnchorContainer.GetAnchors()[i])).Position));
			}

			for (int j = 1; j < targetItem.AnchorContainer.GetAnchors().Count - 1; j++) {
				stepView.TargetMarkerContainer.AddStepMarker(new StepViewMeasure(((StepMarker)(targetItem.AnchorContainer.GetAnchors()[j])).Position));
			}
			
			// Tags markers 0 to Count−1 with the anchor at the same index. After ResetFor and the
			// inner markers, each container must hold a marker for every anchor, or the indexing
			// fails.
			for (int k = 0; k < sourceItem.AnchorContainer.GetAnchors().Count; k++) {
				stepView.SourceMarkerContainer.StepMarkers[k].Tag = sourceItem.AnchorContainer.GetAnchors()[k];
			}
			
			for (int l = 0; l < targetItem.AnchorContainer.GetAnchors().Count; l++) {
				stepView.TargetMarkerContainer.StepMarkers[l].Tag = targetItem.AnchorContainer.GetAnchors()[l];
			}
		}
		
		/// <summary>Changes the source anchor of a relationship between two items.</summary>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		/// <param name="iSourceAnchorIndex">index of the source anchor</param>
		public ActionOnPathManagerItemResult DoChangeRelationshipSourceAnchor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex) {
			// CheckReadOnly shows its own message, so a refused call just reports NotExecuted.
			if (this.CheckReadOnly()) {
				return ActionOnPathManagerItemResult.NotExecuted;
			}
			
			// The relationship is reached through the association that joins the two containers,
			// and the new source applies to that whole relationship.
			Relationship relationship = this.Project.AssociationFor(itemInfoSource.PathManagerItem.AnchorContainer, itemInfoTarget.PathManagerItem.AnchorContainer).Relationship;

			try {
				// A non-null result from the controller counts as success. Only
				// ContainerCannotBeModifiedException is caught; other exceptions, including a bad
				// anchor index, propagate.
				bool bSuccessful = (this.ProjectController.ChangeRelationshipSource(relationship, itemInfoSource.PathManagerItem.AnchorContainer.GetAnchors()[iSourceAnchorIndex]) != null);
				// The affected list is collected from the target item downward, as in the other
				// link edits.
				return bSuccessful ? ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(itemInfoTarget)) : ActionOnPathManagerItemResult.NotExecuted;
			} catch (ContainerCannotBeModifiedException e) {
				this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, e.Container);
				return ActionOnPathManagerItemResult.NotExecuted;
			}
		}
		
		/// <summary>Changes the target anchor of a relationship between two items.</summary>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		/// <param name="iTargetAnchorIndex">index of the target anchor</param>
		public ActionOnPathManagerItemResult DoChangeAssociationTargetAnchor(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iTargetAnchorIndex) {
			if (this.CheckReadOnly()) {
				return ActionOnPathManagerItemResult.NotExecuted;
			}
			
			Association association = this.Project.AssociationFor(itemInfoSource.PathManagerItem.AnchorContainer, itemInfoTarget.PathManagerItem.AnchorContainer);
			try {
				// The new target is the target item's anchor at the given index. The controller's
				// bool result decides between an affected list and NotExecuted.
				bool bSuccessful = this.ProjectController.ChangeAssociationTarget(association, itemInfoTarget.PathManagerItem.AnchorContainer.GetAnchors()[iTargetAnchorIndex]);
				return bSuccessful ? ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(itemInfoTarget)) : ActionOnPathManagerItemResult.NotExecuted;
			} catch (ContainerCannotBeModifiedException e) {
				this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, e.Container);
				return ActionOnPathManagerItemResult.NotExecuted;
			}
		}
		
		/// <summary>Refit the whole project's dates.</summary>
		public void DoRefitProject() {
			// Refits the whole schema with minimizing on, level-zero entities left unminimized,
			// and existing lags kept. No item is marked dirty here.
			DefaultRefiter refiter = new DefaultRefiter();
			refiter.Minimize = true;
			refiter.MinimizeLevelZeroEntities = false;
			refiter.LagSettings = DefaultRefiter.LagSettingsEnum.MaintainLag;
			
			refiter.RefitWbs(this.projectSchema);
		}
						
		/// <summary>Creates a relationship between two items; in case of failure, displays an appropriate message.</summary>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		/// <param name="iSourceAnchorIndex">index of anchor one</param>
		/// <param name="iTargetAnchorIndex">index of anchor two</param>
		public ActionOnPathManagerItemResult DoLink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iSourceAnchorIndex, int iTargetAnchorIndex) {
			if (this.CheckReadOnly()) {
				return ActionOnPathManagerItemResult.NotExecuted;
			}
			
			// Built before the try so that every failure message starts with the same sentence
			// naming both items. The trailing space separates it from the reason text.
			string strBeginning = String.Format(Properties.Resources.msgCannotCreateRelationship, itemInfoSource.PathManagerItem.Name, itemInfoTarget.PathManagerItem.Name) + " ";
			
			try {
				// Anchors are picked by index in each item's anchor list. A null relationship from
				// the controller counts as not executed and shows no message.
				Relationship relationship = this.ProjectController.CreateRelationship(itemInfoSource.PathManagerItem.AnchorContainer.GetAnchors()[iSourceAnchorIndex], itemInfoTarget.PathManagerItem.AnchorContainer.GetAnchors()[iTargetAnchorIndex]);
				return (relationship != null) ? ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(itemInfoTarget)) : ActionOnPathManagerItemResult.NotExecuted;
			} catch (RelationshipCreatesCycleException) {
				this.ShowMessagebox(strBeginning, PathManagerMessageBoxType.AssociationCreatesCycle);
				return ActionOnPathManagerItemResult.NotExecuted;
            } catch(ContainersAlreadyRelatedException) {
                // An already related pair returns NotExecuted silently; no message box is shown.
                return ActionOnPathManagerItemResult.NotExecuted;
            }catch(ContainerCannotBeModifiedException exception){
				// BecauseIsMuted chooses the muted text over the tracking-status text, and the
				// container from the exception fills in its name.
				this.ShowMessagebox(strBeginning, exception.BecauseIsMuted ? PathManagerMessageBoxType.ContainerIsMuted : PathManagerMessageBoxType.ContainerCannotBeModified, exception.Container);
				return ActionOnPathManagerItemResult.NotExecuted;
			}
		}
		
		/// <summary>Removes a relationship between two items; in case of failure, displays an appropriate message.</summary>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		public UnlinkResult DoUnlink(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget) {
			if (this.CheckReadOnly()) {
				return UnlinkResult.NotExecuted;
			}
			
			Association association = this.Project.AssociationFor(itemInfoSource.PathManagerItem.AnchorContainer, itemInfoTarget.PathManagerItem.AnchorContainer);
			int execution = 0;
			Relationship relationship = association.Relationship;
			// One target means the relationship holds only this association, so the whole
			// relationship is removed. More targets mean a branching, so only this association is
			// removed.
			if (relationship.To.Count == 1) {
				// 1. Simple relationship
				try {
					this.ProjectController.RemoveRelationship(relationship);
					execution = ExecutedSuccessfully;
				} catch (ContainerCannotBeModifiedException exc) {
					this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, exc.Container);
					execution = ExecutedNotSuccessfully;
				}
			} else {
				// 2. Multiple relationship
				try {
					// 2.a - Try to remove the association
					this.ProjectController.RemoveAssociation(association);
					execution = ExecutedSuccessfully;
				} catch (CannotRemoveAssociationException) {
					// 2.b - Removal will break all associations
					this.ShowMessagebox(PathManagerMessageBoxType.BranchingBreak);
					execution = ExecutedNotSuccessfully;
				} catch (RemoveWillBreakAssociationException) {
					// 2.c - Removal not possible, however maybe it's possible to reconfigure the
					// branching and make it work
					if (this.ShowMessagebox(PathManagerMessageBoxType.BranchingBreakFix) == DialogResult.Yes) {
						// Exceptions thrown inside this catch block are not handled by the sibling
						// catch clauses below and leave the method.
						if (itemInfoSource.PathViewNode != null) {
							// Create the alternative branching
							bool bSuccessful = ((PathManagerBranchingOption)itemInfoSource.PathViewNode.Branching.BranchingOption).TryCreate(
								this.Project, association.From.Container, this.AssociationsForBranchingDialog(itemInfoSource), association,
								itemInfoSource.PathManagerItem.Color, itemInfoSource.PathManagerItem.Color2);
							if (bSuccessful) {
								// Once we managed to branch to the new branching option, remove the original
								// association
								this.ProjectController.RemoveRelationship(this.Project.AssociationFor(association.From, association.Anchor).Relationship);
								execution = ExecutedSuccessfullyWithWarning;
							}
						}
					}					
				} catch (ContainerCannotBeModifiedException exc) {
					this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, exc.Container);
					execution = ExecutedNotSuccessfully;
				} catch (RelationshipCannotBeModifiedException exc) {
					this.ShowMessagebox(PathManagerMessageBoxType.RelationshipCannotBeModified, new object[] { exc.Source, exc.Target });
					execution = ExecutedNotSuccessfully;
				}
			}
			// ExecutedSuccessfully (1) or ExecutedSuccessfullyWithWarning (2) is passed on, so the
			// caller can tell a plain removal from one that needed a rebuilt branching.
			return (execution == ExecutedNotSuccessfully) ? UnlinkResult.NotExecuted : UnlinkResult.ExecutedAffecting(this.DirtItem(itemInfoTarget), execution);
		}
		
		/// <summary>
		/// Replaces the item's branching through TryCreate, passing the associations to the item's
		/// children in the path view and excluding none (null). Returns TryCreate's result without
		/// marking anything dirty.
		/// </summary>
		public bool DoChangeBranching(PathManagerItemInfo itemInfo, BranchingOption branchingOption, BranchingOption branchingOptionDefault) {
			if (this.CheckReadOnly()) {
				return false;
			}
			
			PathManagerItem item = itemInfo.PathManagerItem;
			
			bool bSuccessful = false;
			
			// Prompt message box to user about destroying the current branching
			if (itemInfo.PathViewNode.Branching.BranchingOption != branchingOptionDefault && itemInfo.PathViewNode.Branching.BranchingOption != branchingOption) {
				if (this.ShowMessagebox(PathManagerMessageBoxType.BranchingDelete) == DialogResult.Cancel) {
					return false;
				}
			}
			
			// Try to create the new branching
			try {
				// The cast requires a PathManagerBranchingOption. The item's two colours are
				// handed to the new branching.
				bSuccessful = ((PathManagerBranchingOption)branchingOption).TryCreate(
					this.Project, item.AnchorContainer, this.AssociationsForBranchingDialog(itemInfo), null, item.Color, item.Color2);
				            					
				return bSuccessful;
			
			} catch (ContainerCannotBeModifiedException exc) {
				this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, exc.Container);
				return false;
			} catch (RelationshipCannotBeModifiedException exc) {
				this.ShowMessagebox(PathManagerMessageBoxType.RelationshipCannotBeModified, new object[] { exc.Source, exc.Target });
				return false;
			}
		}
		
		/// <summary>Changes the lag of an 'association' between two items; in case of failure, displays an appropriate message.</summary>
		/// <param name="itemInfoSource">diagram item source</param>
		/// <param name="itemInfoTarget">diagram item target</param>
		/// <param name="iLag">lag in days</param>
		public ActionOnPathManagerItemResult DoChangeAssociationLag(PathManagerItemInfo itemInfoSource, PathManagerItemInfo itemInfoTarget, int iLag) {
			if (this.CheckReadOnly()) {
				return ActionOnPathManagerItemResult.NotExecuted;
			}
			
            // The lag goes to the association between the two containers. iLag is passed
            // unchanged, in the unit the controller expects.
            Association association = this.Project.AssociationFor(itemInfoSource.PathManagerItem.AnchorContainer, itemInfoTarget.PathManagerItem.AnchorContainer);
            try {
                // On success the target item and everything downstream of it is reported as
                // affected; a false result gives NotExecuted with no message.
                bool bSuccessful = this.ProjectController.ChangeAssociationLag(association, iLag);
                if (bSuccessful) {
                    return ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(itemInfoTarget));
                }
                return ActionOnPathManagerItemResult.NotExecuted;
            } catch (ContainerCannotBeModifiedException e) {
				this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, e.Container);
				return ActionOnPathManagerItemResult.NotExecuted;
			}            
		}

		public ProjectFileSystem MetadataFileSystem {
			// Exposes the schema's file system, read through the current ProjectSchema at each
			// call.
			get {return this.ProjectSchema.ProjectFileSystem;}
		}

		public event EventHandler<PathManagerAssociationEventArgs> ItemsLinked;
		
		/// <summary>
		/// Raises ItemsLinked with this controller as the sender when at least one handler is
		/// attached.
		/// </summary>
		protected void OnItemsLinked(PathManagerAssociationEventArgs e) {
			if (this.ItemsLinked != null) {
				this.ItemsLinked(this, e);
			}
		}

		public event EventHandler<PathManagerAssociationRemoveEventArgs> ItemsUnlinked;
		
		/// <summary>
		/// Raises ItemsUnlinked with this controller as the sender when at least one handler is
		/// attached.
		/// </summary>
		protected void OnItemsUnlinked(PathManagerAssociationRemoveEventArgs e) {
			if (this.ItemsUnlinked != null) {
				this.ItemsUnlinked(this, e);
			}
		}
		
		/// <summary>
		/// Collects the associations from the item to each child node in the path view, in child
		/// order. Each child's Tag must be a PathManagerItemInfo. Children with no association are
		/// skipped, and a null node gives an empty list.
		/// </summary>
		private List<Association> AssociationsForBranchingDialog(PathManagerItemInfo itemInfo) {
			PathManagerItem item = itemInfo.PathManagerItem;
			List<Association> associations = new List<Association>();
			PathViewNode node = itemInfo.PathViewNode;
			if (node != null) {
				foreach (PathViewNode child in node.Children) {
					Association relationship = this.Project.AssociationFor(item.AnchorContainer, ((PathManagerItemInfo)child.Tag).PathManagerItem.AnchorContainer);
					if (relationship != null) {
						associations.Add(relationship);
					}
				}
			}
			return associations;
		}
		
		/// <summary>Shows a message box in the diagram manager controller, with a desired message.</summary>
		/// <param name="messageBox">desired messagebox</param>
		public DialogResult ShowMessagebox(PathManagerMessageBoxType messageBox, string msgBeggining, object[] args) {
			DialogResult result = DialogResult.Cancel;
			
			switch (messageBox) {
				case PathManagerMessageBoxType.TaskCantBeMuted: {
					// Needs an IAnchorContainer in args[0]; an empty array throws
					// IndexOutOfRangeException.
					string reason = string.Format(Properties.Resources.pathManagerController_theTaskCannotBeMutedBecauseItContainsAndInternalStepInvolvedInARelationship, ((IAnchorContainer)args[0]).AnchorContainerName);
					result = PathManagerMessageBox.Show(msgBeggining + reason,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.ContainersAlreadyRelated: {
                    result =
                        PathManagerMessageBox.Show(
                            msgBeggining + Properties.Resources.pathManagerController_theItemsAreAlreadyRelated,
                            string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.MilestonesCannotBeBranchingSources: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_milestonesBranchingsLimitInThisVersion,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.ReadOnly: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_noChangesCanBeMadeWhileOnReadOnlyMode,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.ContainerIsMuted: {
					// With no argument, falls back to the generic muted text, which has no item
					// name.
					string name = args.Length > 0 ? string.Format(Properties.Resources.pathManagerController_theItemNameCanNotBeModifiedBecauseItIsMuted, ((IAnchorContainer)args[0]).AnchorContainerName) :
						Properties.Resources.pathManagerController_theItemCanNotBeModifiedBecauseItIsMuted;
					result = PathManagerMessageBox.Show(msgBeggining + name,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.ContainerCannotBeModified: {
					// Same pattern as the muted case: the tracking-status text names the container
					// when one is given, and otherwise the generic text is used.
					string name = args.Length > 0 ? string.Format(Properties.Resources.pathManagerController_theTrackingStatusOfItemDoesNotPermitTheRequestedActionToBeMade, ((IAnchorContainer)args[0]).AnchorContainerName) :
						Properties.Resources.pathManagerController_theItemCanNotBeModifiedBecauseOfItsTrackingStatus;
					result = PathManagerMessageBox.Show(msgBeggining + name,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);

					break;
				}
				case PathManagerMessageBoxType.AssociationCreatesCycle: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_theAssociationWillCreateACycleAndCannotBeCreated,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.BranchingDelete: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_theCurrentBranchingWillBeDestroyedDoYouWantToContinue,
					                                    string.Empty, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
					break;
				}
				case PathManagerMessageBoxType.BranchingBreak: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_removingTheAssociationWillBreakTheCurrentBranching,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					break;
				}
				case PathManagerMessageBoxType.BranchingBreakFix: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_removingTheAssociationWillBreakTheCurrentBranchingReconfigure,
					                                    string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					break;
				}
				case PathManagerMessageBoxType.MilestoneRemovalWillBreakBranching: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_theMilestoneIsTheTargetOfAConditionalOrProbabilisticBranchingAndCannotBeDeleted,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.DurationBeforeLastStep: {
					result = PathManagerMessageBox.Show(msgBeggining + Properties.Resources.pathManagerController_theDurationCantBeLessThanTheStartOfTheLastStep,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.RelationshipCannotBeModified: {
					// Names both sides only when at least two containers are given; otherwise the
					// generic tracking text is used.
					string namesRelated = (args.Length > 1) ? string.Format(Properties.Resources.pathManagerController_relationshipNoModificationTrackingNames, ((IAnchorContainer)args[0]).AnchorContainerName, ((IAnchorContainer)args[1]).AnchorContainerName) :
						Properties.Resources.pathManagerController_relationshipNoModificationTracking;
					result = PathManagerMessageBox.Show(msgBeggining + namesRelated,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				case PathManagerMessageBoxType.NoResourcesToSelect: {
					// The prefix is ignored here, so this message is shown on its own.
					result = PathManagerMessageBox.Show(Properties.Resources.msgNoResourcesWereDefinedInThisProject,
					                                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				}
				default: {
					// Any type without a case of its own gets a generic message that includes the
					// enum value's name, with the default buttons.
					result = PathManagerMessageBox.Show(msgBeggining + String.Format(Properties.Resources.pathManagerController_unknownPathManagerMessage, messageBox.ToString()));
					break;
				}
			}
			return result;
		}

        /// <summary>
        /// These overloads only package their arguments: a missing prefix becomes string.Empty and
        /// a missing object becomes an empty array, so the name-taking cases fall back to their
        /// generic text.
        /// </summary>
        public DialogResult ShowMessagebox(String strBeginning, PathManagerMessageBoxType messageBox) {
            return this.ShowMessagebox(messageBox, strBeginning, new object[] { });
        }

        public DialogResult ShowMessagebox(String strBeginning, PathManagerMessageBoxType messageBox, object obj) {
            return this.ShowMessagebox(messageBox, strBeginning, new object[] { obj });
        }

        public DialogResult ShowMessagebox(PathManagerMessageBoxType messageBox) {
            return this.ShowMessagebox(messageBox, string.Empty, new object[] { });
        }

        public DialogResult ShowMessagebox(PathManagerMessageBoxType messageBox, object obj) {
            return this.ShowMessagebox(messageBox, string.Empty, new object[] { obj });
        }

		/// <summary>
		/// Returns true, after showing the read-only message, when editing is blocked. The edit
		/// commands call it first and stop on true.
		/// </summary>
		private bool CheckReadOnly() {
			if (this.ReadOnly) {
				this.ShowMessagebox(PathManagerMessageBoxType.ReadOnly);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the new-milestone dialog. The delegate creates the milestone when the user
		/// confirms. On OK the milestone is added to the library and its item info is returned;
		/// otherwise the method returns null.
		/// </summary>
		public PathManagerItemInfo DoCreateMilestone(PathManagerItemInfo parentItemInfo) {
			if (this.CheckReadOnly()) {
				return null;
			}

			// The tree filler gets the first summary, task and milestone colours from the library
			// and the parent entity's id.
			ITreeViewFiller treeViewFiller = new ProjectTreeViewFiller(this.Project, this.ItemLibrary.ColorsSummary[0], this.ItemLibrary.ColorsTask[0], this.ItemLibrary.ColorsMilestone[0], false, parentItemInfo.PathManagerItem.ProjectEntity.Id);
			DelegateFormController<DialogNewMilestone, Milestone> formController = new DelegateFormController<DialogNewMilestone, Milestone>(
				delegate (DialogNewMilestone form) {
					try {
						// The dialog date is converted through Project.Start.NewTimePoint, and the
						// parent is looked up by id in the project's WBS.
						Milestone milestone = this.ProjectController.CreateMilestone(form.MilestoneName, this.Project.Start.NewTimePoint(form.MilestoneDate), (ProjectEntity) this.Project.FindWbsEntity(form.MilestoneParentId));
						return milestone;
					} catch (DateOutOfProjectRange drex) {						
						// Each model exception is wrapped with the name of the dialog control it
						// concerns: the date picker for the two date errors and the tree view for
						// a missing parent.
						throw new FormControllerException(drex, "datePickerDate");
					} catch (DateIsntAWorkingDay nwdex) {						
						throw new FormControllerException(nwdex, "datePickerDate");
					} catch (ParentEntityNotInProjectException pnipex) {						
						throw new FormControllerException(pnipex, "treeView");
					}
				}
			);
			
            DialogNewMilestone dialog = new DialogNewMilestone();
            if (dialog.DoDialogNewMilestone(formController, treeViewFiller, Properties.Resources.pathManager_defaultNewMilestoneName, this.Project.Start.GetRealDate()) == DialogResult.OK) {
				// ReturnValue holds the milestone that the delegate created and is read only after
				// an OK result.
				this.ItemLibrary.AddMilestone(formController.ReturnValue);
				PathManagerItemInfo newInfo = this.ItemLibrary.ItemInfoFromAnchor(formController.ReturnValue);
				return newInfo;
			}
			return null;
		}

		public bool DoDeleteMilestone(PathManagerItemInfo milestoneItemInfo) {
			if (this.CheckReadOnly()) {
				return false;
			}

			// A milestone has a single anchor, so index 0 is the anchor that other associations
			// reach.
			RelationshipAnchor anchor = milestoneItemInfo.PathManagerItem.AnchorContainer.GetAnchors()[0];
			
			try {
                // A dry run: CanRemoveAssociation throws RemoveAssociationException for any
                // conditional or probabilistic association into this milestone that cannot go. The
                // first throw aborts before anything is deleted.
                foreach (ConditionalAssociation association in this.Project.ConditionalAssociationsTo(anchor)) {
                    association.Relationship.CanRemoveAssociation(association);
                }
                foreach (ProbabilisticAssociation association in this.Project.ProbabilisticAssociationsTo(anchor)) {
                    association.Relationship.CanRemoveAssociation(association);
                }
            }
            catch (RemoveAssociationException) {
                this.ShowMessagebox(PathManagerMessageBoxType.MilestoneRemovalWillBreakBranching);
                return false;
            }

			try {
				// The cast requires the container to be a Milestone.
				this.ProjectController.DeleteMilestone((Milestone)milestoneItemInfo.PathManagerItem.AnchorContainer);
			} catch (ContainerCannotBeModifiedException exc) {
				this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, exc.Container);
				return false;
			}
			// The library is updated only after the model deletion succeeded. Nothing is marked
			// dirty.
			this.ItemLibrary.RemoveMilestone(milestoneItemInfo);
			return true;
		}

		public ActionOnPathManagerItemResult DoChangeTaskDuration(PathManagerItemInfo taskItemInfo) {
			if (this.CheckReadOnly()) {
				return ActionOnPathManagerItemResult.NotExecuted;
			}

			// The entity is cast to Task, so a milestone item throws InvalidCastException.
			Task task = (Task)taskItemInfo.PathManagerItem.ProjectEntity;
			
			try {
				// Checked before the dialog opens, so a locked or muted task is refused without
				// showing the dialog; the exception's flag chooses the message.
				this.ProjectController.TestCanChangeTaskDuration(task);
			} catch (ContainerCannotBeModifiedException exc) {
				this.ShowMessagebox(exc.BecauseIsMuted ? PathManagerMessageBoxType.ContainerIsMuted : PathManagerMessageBoxType.ContainerCannotBeModified, task);
				return ActionOnPathManagerItemResult.NotExecuted;
			}

			DialogTaskDuration taskDurationDialog = new DialogTaskDuration();
			// The current duration and a copy of every step marker position are captured so that
			// the dialog can show them and check the new duration against them.
			long originalDuration = task.PlannedDuration;
			List<long> originalStepMarkersPosition = new List<long>();
			for (int i = 0; i < task.StepMarkers.Count; i++) {
				originalStepMarkersPosition.Add(task.StepMarkers[i].Position);
			}

			DelegateFormControllerWithNoReturnValue<DialogTaskDuration> formController = new DelegateFormControllerWithNoReturnValue<DialogTaskDuration>(
				delegate (DialogTaskDuration form) {
					try {
                        // Runs when the user confirms and reads the values from
                        // taskDurationDialog, the same instance the dialog is shown on. Without
                        // time risk only the duration is applied; with it, best, probable, worst
                        // and the risk-muted flag are applied too.
                        if (!this.TimeRiskEnabled) {
                            this.ProjectController.ChangeTaskDuration(task, taskDurationDialog.SelectedDurationInDays);                            
                        } else {
                            this.ProjectController.ChangeTaskDurationWithRisk(task,
                                taskDurationDialog.SelectedDurationInDays,
                                taskDurationDialog.BestInDays,
                                taskDurationDialog.ProbableInDays,
                                taskDurationDialog.WorstInDays,
                                taskDurationDialog.RiskMuted);
                        }
                    } catch (ArgumentException) {
						// An ArgumentException is reported as the duration having to reach the
						// position of StepMarkers[Count−2]. For example, with 3 markers that is
						// marker 1. The error is tied to the duration control.
						throw new FormControllerException(String.Format(Properties.Resources.pathManagerController_taskDurationEqualOrGreaterLastStepMarkerPos, task.StepMarkers[task.StepMarkers.Count - 2].Position), "numericUpDownDuration");			
					} catch (ContainerCannotBeModifiedException exc) {
						// No control name is given, so this error is not tied to a single field.
						throw new FormControllerException(exc, string.Empty);
					}
				});

		    // Both dialog calls get the task name, the duration, the step count and the captured
		    // positions. The risk call also gets best, probable and worst, cast to long, and the
		    // muted flag.
		    if (!this.TimeRiskEnabled) {
                // Any result other than Cancel counts as done, and the task plus everything
                // downstream of it is reported as affected.
                if (taskDurationDialog.DoDurationDialog(formController, String.Format(Properties.Resources.nameTaskWithName, task.Name), originalDuration, task.StepCount(), originalStepMarkersPosition) != DialogResult.Cancel) {
                    return ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(taskItemInfo));
                }
            } else {
                // The probable value is tied to the duration only while the project is not
                // executing.
                taskDurationDialog.ProbableFixedToDurationValue = !ProjectIsExecuting;
                if (taskDurationDialog.DoDurationDialog(formController, String.Format(Properties.Resources.nameTaskWithName, task.Name), originalDuration, (long) task.DurationRisk.Best, (long) task.DurationRisk.Probable, (long) task.DurationRisk.Worst, task.DurationRiskMuted, task.StepCount(), originalStepMarkersPosition) != DialogResult.Cancel) {
                    return ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(taskItemInfo));
                }
            }

            return ActionOnPathManagerItemResult.NotExecuted;
        }

		public bool IsMuted(PathManagerItemInfo taskItemInfo) {
			// The entity is cast to Task, so this applies only to task items.
			Task task = (Task)taskItemInfo.PathManagerItem.ProjectEntity;
			return task.Muted;
		}

		public ActionOnPathManagerItemResult DoChangeMuteStatus(PathManagerItemInfo pathManagerItemInfo) {
			if (this.CheckReadOnly()) {
				return ActionOnPathManagerItemResult.NotExecuted;
			}

			try {
				// The cast requires a task item. On success the task and everything downstream of
				// it is reported as affected.
				this.ProjectController.ChangeMuteStatus((Task)pathManagerItemInfo.PathManagerItem.ProjectEntity);
				return ActionOnPathManagerItemResult.ExecutedAffecting(this.DirtItem(pathManagerItemInfo));
			} catch (TaskCantBeMuted exc1) {
				// The message names the container carried by the exception, which may differ from
				// the item that was clicked.
				this.ShowMessagebox(PathManagerMessageBoxType.TaskCantBeMuted, exc1.Container);
				return ActionOnPathManagerItemResult.NotExecuted;
			} catch (ContainerCannotBeModifiedException exc) {
				this.ShowMessagebox(PathManagerMessageBoxType.ContainerCannotBeModified, exc.Container);
				return ActionOnPathManagerItemResult.NotExecuted;
			}
		}

		/// <summary>
		/// Depth-first walk over successors using an explicit stack. Items with more than one
		/// anchor are tasks; each is flagged session-dirty and collected once. Milestones are
		/// walked through but never collected, so a milestone reached twice is expanded twice. For
		/// example, with A→M→B and A→B, and A's successors listed as M then B, the walk pops A,
		/// then B, then M, and skips B the second time, giving [A, B].
		/// </summary>
		private IList<PathManagerItemInfo> DirtItem(PathManagerItemInfo itemInfo) {
			// In here we mark as dirty all affected tasks downstream
			List<PathManagerItemInfo> founds = new List<PathManagerItemInfo>();
			Stack<PathManagerItemInfo> stack = new Stack<PathManagerItemInfo>();
			
			stack.Push(itemInfo);
			while (stack.Count > 0) {
				PathManagerItemInfo current = stack.Pop();
				if (!founds.Contains(current)) {
					// An anchor count above one is the same milestone-or-task test that
					// ResetStepViewFor uses, and the cast to Task relies on it.
					if (current.PathManagerItem.AnchorContainer.AnchorsCount > 1 && !founds.Contains(current)) {
						((Task)current.PathManagerItem.ProjectEntity).Internal_SetSessionDirtyTo(true);
						founds.Add(current);
					}
					// Successors are pushed in the order ItemsRelatedFrom returns them, so the
					// last one listed is visited first.
					foreach (PathManagerItemInfo child in this.ItemsRelatedFrom(current)) {
						stack.Push(child);
					}
				}
			}
			
			// Colours are refreshed only for the collected tasks, after the whole walk, using the
			// same library object that ItemLibrary returns.
			this.itemLibrary.RefreshColors(founds);
			
			return founds;
		}

		#endregion
	}
}
