using System.Collections.Generic;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class wraps a collection of ProjectEntity objects.
  /// </summary>
  /// <remarks>
  /// This collection is hold within the MultipleEntity instance as a list of ProjectEntity objects. This list represents the subobjects of the multiple entity. If the MultipleEntity is a grandmother of ProjeEntity, like a MultipleEntity or a Project, the first generation -just its children- are the elements within this entity.
  /// <para>
  /// This is a multiple entity, so it can encapsulate any other ProjectEntity, depending on what the multiple entity should represent. Multiple entities are portfolios (collection of projects, each is a list of collections of projects and works), Projects (collection of works and tasks under the same task schedule or planning) and planned items (collection of tasks and works under the same...)
  /// </para>
  /// <para>
  /// This class offers an accesor and mutator for the list of subprojects.
  /// </para>
  /// </remarks>
  public class ProjectPortfolio : MultipleEntity {
    #region Properties
    /// <value>The subprojects within this project</value>
    ICollection<MultipleEntity> subprojects;
    #endregion
    #region Accesors/Mutators
    /// <summary>
    /// The setter can replace the collection, including with null.
    /// </summary>
    public ICollection<MultipleEntity> Subprojects {
      get { return subprojects; } 
      set { subprojects = value; }
    }
    #endregion

    #region Constructors
    public ProjectPortfolio() {
      // Starts with an empty linked list of children.
      subprojects = new LinkedList<MultipleEntity>();
    }
    #endregion

    #region Public Methods
    public override EntityType Type {
      get {
        return EntityType.Portfolio;
      }
    }
    #endregion
  }
}
