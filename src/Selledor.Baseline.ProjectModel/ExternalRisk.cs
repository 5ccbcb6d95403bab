/*
 * Holds one externally defined risk as a plain data object: an identifier, a display name, a
 * colour value, a mute flag and its Distribution. The constructors chain, so every overload starts
 * from the parameterless one, which clears the mute flag and gives the instance its own empty
 * Distribution.
 */
using System;

using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class represents the concept of project risk.
  /// </summary>
  public class ExternalRisk {
    #region Attributes

    private System.Guid id;
    private String name;
    private Int64 colour;
    private Boolean muted;
    private Distribution riskDistribution;

    #endregion

    #region Accessors and Mutators

    public Distribution Distribution {
      get { return riskDistribution; }
      set { riskDistribution = value; }
    }
    public System.Guid Id {
      get { return id; }
      set { id = value; }
    }
    public String Name {
      get { return name; }
      set { name = value; }
    }
    public Int64 Colour {
      get { return colour; }
      set { colour = value; }
    }
    public Boolean Muted {
      get { return muted; }
      set { muted = value; }
    }

    #endregion
    #region Constructors
    /// <summary>
    /// Creating the Distribution here means a new instance never reads a null Distribution unless a
    /// caller sets one.
    /// </summary>
    public ExternalRisk() {
      muted = false;
      riskDistribution = new Distribution();
    }
    /// <summary>
    /// Calls this() first, so the mute default and the Distribution exist before the identity
    /// values are assigned.
    /// </summary>
    public ExternalRisk(System.Guid id, String name, Int64 colour) : this() {
      this.Id = id;
      this.Name = name;
      this.Colour = colour;
    }
    /// <summary>
    /// Runs the three-argument overload, which in turn runs the parameterless one, and only then
    /// replaces the default mute flag with the given value.
    /// </summary>
    public ExternalRisk(System.Guid id, String name, Int64 colour, Boolean mute) : this(id, name, colour) {
      this.Muted = mute;
    }
    #endregion
  }
}
