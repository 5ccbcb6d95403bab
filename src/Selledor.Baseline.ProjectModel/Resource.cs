using Selledor.Baseline.ProjectModel;
using System;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class represents a source for materials and/or workers of a project.
  /// </summary>
  /// <remarks>
  /// This resource has two important attributes: availability and costs.
  /// <seealso cref="ResourceAssociation"/> for information on how a resource is assigned to a ProjectEntity
  /// </remarks>
  public class Resource {
    #region Enums
    /// <summary>
    /// Unit the cost applies to; Use means charged per use rather than per time period.
    /// </summary>
    public enum TimeUnit {Use, Hour, Day, Week, Month, Year};
    #endregion
	
    #region Atributes
    private Guid id;
    private String name;
    private Decimal maxUnits;
    private Decimal cost;
    private Decimal costPerUse;
    private TimeUnit time;
    private Int64 colour;
    private Boolean local;
    #endregion

    #region Accessors and Mutators
    public Boolean Local {
      get { return this.local;}
      set { this.local = value;}
    }
    public Guid Id {
      get { return this.id;}
      set { this.id = value;}
    }
    public String Name {
      get { return this.name;}
      set { this.name = value;}
    }
    public Decimal MaxUnits {
      get { return this.maxUnits;}
      set { this.maxUnits = value;}
    }
    public Decimal Cost {
      get { return this.cost;}
      set { this.cost = value;}
    }
    public Decimal CostPerUse {
      get { return this.costPerUse;}
      set { this.costPerUse = value;}
    }
    public TimeUnit Time {
      get { return this.time;}
      set { this.time = value;}
    }
    public Int64 Colour {
      get { return this.colour;}
      set { this.colour = value;}
    }
    #endregion

    #region Constructors
    public Resource() {
    }
    /// <summary>
    /// Takes unsigned max units so a negative value cannot be passed here; the property setter has
    /// no such limit.
    /// </summary>
    public Resource(String name, UInt32 maxUnits, Decimal cost, TimeUnit time) {
      this.name = name;
      this.maxUnits = maxUnits;
      this.cost = cost;
      this.time = time;
      this.local = false;
    }
    /// <summary>
    /// Runs the four-argument constructor first, then sets the colour.
    /// </summary>
    public Resource(String name, UInt32 maxUnits, Decimal cost, TimeUnit time, Int64 color) : this(name, maxUnits, cost, time) {
      this.colour = color;
    }
    #endregion
  }
}
