/*
 * Extends SimulationController with a typed target entity, a RiskConfig configuration and
 * retrieval of results as a ResultCollection.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    public interface ManagedSimulationController : SimulationController
    {
        void SetTarget(MetaEntity target);

        void SetConfiguration(RiskConfig target);

        ResultCollection GetResult();
    }
}
