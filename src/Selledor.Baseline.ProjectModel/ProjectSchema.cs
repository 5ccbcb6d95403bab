using Selledor.Baseline.ProjectModel.Tracking;
using Selledor.Baseline.Tracking.Common;
using System;
using System.Collections.Generic;

using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class encapsulates the main information of the project.
  /// </summary>
  public class ProjectSchema {
    public IDictionary<String,String> ProjectProperties {
      get { return projectProperties; }
    }

    public IDictionary<String, Byte[]> BinaryData {
      get { return binaryData; }
    }

    #region Accesors/Mutators

    public Double TimeEarnedValue {
      get { return timeEarnedValue; }
      set { timeEarnedValue = value; }
    }

    /// <summary>
    /// Non-null values are converted to UTC on the way in, so the stored value is always UTC.
    /// </summary>
    public DateTime? Snapshot_timestamp {
      get { return snapshot_timestamp; }
      set {
        if (value != null) {
          this.snapshot_timestamp = Timestamp.ToUTC(value.Value);
        } else {
          this.snapshot_timestamp = null;
        }
      }
    }

    public System.Boolean ReadOnly {
      get { return readOnly; }
      set { readOnly = value; }
    }

    public Guid Id {
      get { return this.id; }
      set { this.id = value; }
    }

    public Project Project {
      get { return this.project; }
      set { this.project = value; }
    }

    public List<IncomingRelationship> IncomingRelationships {
      get { return this.incomingRelationships; }
      set { this.incomingRelationships = value; }
    }

    public List<OutgoingRelationship> OutgoingRelationships {
      get { return this.outgoingRelationships; }
      set { this.outgoingRelationships = value; }
    }

    public ProjectFileSystem ProjectFileSystem {
      get { return this.projectFileSystem; }
      set { this.projectFileSystem = value; }
    }
    #endregion

    #region Attributes
    /// <value>The unique identifier for the project, handled by Baseline.</value>
    private Guid id = Guid.NewGuid();
    private Boolean readOnly;
    /// <value>The timestamp for the project snaphot, set by either remote baseline or locale.</value>
    /// <remarks>
    /// Note that the setter for this timestamp converts the date to utc, so you can introduce any timestamp and it will be an utc timestamp.
    /// </remarks>
    private DateTime? snapshot_timestamp;
    /// <value>The project properties for this project.</value>
    /// <remarks>
    /// A project properties is represented as a indentifier and a value, both always typed as String.
    /// </remarks>
    private IDictionary<String, String> projectProperties = new Dictionary<String, String>();
    /// <value>Default or other custom data files for the project.</value>
    private IDictionary<String, Byte[]> binaryData = new Dictionary<String, Byte[]>();
    private Double timeEarnedValue;
    /// <value>The schedule for this baseline.</value>
    /// <remarks>
    /// This is the main part of the project. A project's schedule it built from entities that are by default composed from tasks and groupings of tasks.
    /// </remarks>
    private Project project;
    /// <value>Incoming relationships to this snapshot.</value>
    private List<IncomingRelationship> incomingRelationships;
    /// <value>Outgoing relationships to this snapshot.</value>
    private List<OutgoingRelationship> outgoingRelationships;
    /// <value> files for the project.</value>
    /// <remarks>
    /// This structure contains all the files within this project, not documentation, but general purpose data required by the user.
    /// </remarks>
    private ProjectFileSystem projectFileSystem;
    #endregion

    #region Methods

    public ProjectSchema() {
      incomingRelationships = new List<IncomingRelationship>();
      outgoingRelationships = new List<OutgoingRelationship>();
      this.project = new Project();
      // Assigned to the field directly, which skips the UTC conversion the setter applies.
      this.snapshot_timestamp = Timestamp.Now;
      this.projectFileSystem = new ProjectFileSystem();
    }

    /// <summary>
    /// Gives the schedule, its entities and the snapshot new identities, so a copy no longer shares
    /// ids with its source.
    /// </summary>
    public void ChangeProjectGuids() {
      AcceptSummary acceptSummary = delegate(Summary s) {
        s.Id = Guid.NewGuid();
        // Returning true lets the navigator descend into every summary.
        return true;
      };

      ProcessTask processTask = delegate(Task t) {
        t.Id = Guid.NewGuid();
        return;
      };

      ProcessBenefit processBenefit = delegate(Benefit b) {
        b.Id = Guid.NewGuid();
        return;
      };

      ProjectWbsNavigator projectWbsWalker = new ProjectWbsNavigator(this.project, acceptSummary, processTask);
      ProjectBbsNavigator projectBbsWalker = new ProjectBbsNavigator(this.project, acceptSummary, processBenefit);

      // Summaries are visited by both walks, so each receives a new id twice; only the last one
      // remains.
      projectWbsWalker.Navigate();
      projectBbsWalker.Navigate();

      // Project and snapshot ids change last, after all children.
      this.project.Id = Guid.NewGuid();
      this.id = Guid.NewGuid();
    }
    #endregion
  }
}
