/*
 * Pairs two ProjectStepMarker anchors as the start and end of a step, and the parameterless
 * constructor leaves both null until they are set.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
	public class ProjectStep {
		private ProjectStepMarker start;
		private ProjectStepMarker end;
		
		public ProjectStepMarker Start {
			get { return start;}
			set { start = value;}
		}
		public ProjectStepMarker End {
			get { return end;}
			set { end = value;}
		}
		public ProjectStep() {
		}
	}
}
