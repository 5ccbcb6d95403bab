using System;
using System.Collections.Generic;

using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class wraps the concept of a logical dependency between two points
  /// in a tasks or project level.
  /// </summary>
  /// <remarks>
  /// A relationship consists of two main identifiers: a relationship origin, or From; and a collection of associations, or To.
  /// </remarks>
  public abstract class Relationship {
    /// <summary>
    /// RelationshipAnchor. This instance can be a TaskStep, a Cost, a Resource or a Task
    /// </summary>
    private RelationshipAnchor from;
    private List<Association> to;
    #region Properties
    public IList<Association> To {
      get { return to;}
      // The setter copies the given items, so later changes to the passed list are not seen; a
      // null value throws.
      set { to = new List<Association>(value);}
    }
    /// <summary>
    /// Gets the id for the relationship instance.
    /// </summary>
    private System.Guid id = System.Guid.NewGuid();
    public Guid Id {
      get { return id; }
      set { id = value; }
    }
    #endregion

    #region Accesors / Mutators
    public RelationshipAnchor From {
      get { return from; }
      set { from = value; }
    }
    public abstract RelationshipType Type {
      get; }
    #endregion
    #region Methods
    public virtual void RemoveAssociation(Association anAssociation) {
      if(CanRemoveAssociation(anAssociation)) {
        // Removal happens only when the subclass allows it; otherwise the call does nothing.
        To.Remove(anAssociation);
      }
    }
    public abstract bool CanRemoveAssociation(Association anAssociation);
    #endregion
    #region Constructors
    public Relationship() {
      this.to = new List<Association>();
    }
    #endregion
  }
}
