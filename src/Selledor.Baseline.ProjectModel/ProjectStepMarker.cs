/*
 * Declares the relationship-anchor type that ProjectStep holds as its start and end markers. It
 * overrides the timestamp, container, order and progress members of RelationshipAnchor and adds no
 * state of its own.
 */
using System;

using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
	public class ProjectStepMarker : RelationshipAnchor {
		public override TimePoint GetTimeStamp(){
			throw new Exception("The method or operation is not implemented.");
		}

		public override IAnchorContainer Container {
			get { throw new Exception("The method or operation is not implemented.");}
		}

		public override Int32 Order {
			get{ throw new Exception("The method or operation is not implemented.");}
			set { throw new Exception("The method or operation is not implemented.");}
		}

		public override Boolean IsFinished(){
			throw new Exception("The method or operation is not implemented.");
		}

		public override Boolean IsInProgress(){
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Runs only the base constructor, and since the marker keeps no fields there is nothing
		/// more to set.
		/// </summary>
		public ProjectStepMarker() : base() {
		}
	}
}
