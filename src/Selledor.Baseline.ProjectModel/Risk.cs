using System;

using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class represents the concept of project risk.
  /// </summary>
  /// <remarks>
  /// A project risk is a ∆cost due to hazards, meaning delay or wasted resources, with its respective probability.
  /// </remarks>
  public class Risk {
    /// <value>The best case cost for the risk</value>
    private Decimal best = 0, probable = 0, worst = 0;
    /// <value>Best Cost for the risk</value>
    public Decimal Best {
      get { return best; }
      set { best = value; }
    }
    /// <value>Probable Cost for the risk</value>
    public Decimal Probable {
      get { return probable; }
      set { probable = value; }
    }
    /// <value>Worst Cost for the risk</value>
    public Decimal Worst {
      get { return worst; }
      set { worst = value; }
    }

    public Double BestCaseContribution {
      get {
        // Squared distances of the probable value from each end. Example: best 10, probable 20,
        // worst 50 gives 100 + 900 = 1000, so best contributes 0.1 and worst 0.9.
        Double div = Math.Pow((Double)(probable - best), 2) + Math.Pow((Double)(worst - probable), 2);
        if (div == 0) {
          // All three values equal: both sides split evenly at 0.5.
          return 0.5;
        } else {
          return Math.Pow((Double)(probable - best), 2) / div;
        }
      }
    }

    /// <summary>
    /// Always equals 1 minus BestCaseContribution, up to rounding.
    /// </summary>
    public Double WorstCaseContribution {
      get {
        Double div = Math.Pow((Double)(probable - best), 2) + Math.Pow((Double)(worst - probable), 2);
        if (div == 0) {
          return 0.5;
        } else {
          return Math.Pow((Double)(worst - probable), 2) / div;
        }
      }
    }
    #region Constructors
    public Risk() {
      best = worst = probable = 0;
    }
    public Risk(Decimal best, Decimal probable, Decimal worst) {
      this.best = best;
      this.probable = probable;
      this.worst = worst;
    }
    #endregion
    #region Operators
    public override bool Equals(Object anObject) {
      if (anObject == null) return false;
      if (this.GetType() != anObject.GetType()) return false;
      Risk other = (Risk)anObject;

      if (!this.best.Equals(other.best)) return false;
      if (!this.worst.Equals(other.worst)) return false;
      if (!this.probable.Equals(other.probable)) return false;

      return true;
    }

    public override Int32 GetHashCode() {
      // Casting to Int32 drops fractions, so values differing only in decimals share a hash; equal
      // risks still hash equally.
      return (Int32)(this.best * 3) ^ (Int32)(this.probable * 2) ^ (Int32)this.worst;
    }
    #endregion
  }
}
