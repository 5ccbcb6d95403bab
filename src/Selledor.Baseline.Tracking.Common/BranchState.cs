/*
 * Branch selection state; None is zero, so unset values default to it.
 */
namespace Selledor.Baseline.Tracking.Common {
    using System.Xml.Serialization;

    public enum BranchState {
        None = 0,
        Selected = 1,
        Discarded = 2
    }
}
