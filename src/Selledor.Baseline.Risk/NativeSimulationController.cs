/*
 * String-based variant of SimulationController, where the target, configuration and result all
 * pass as strings.
 */
namespace Selledor.Baseline.Risk
{
    public interface NativeSimulationController : SimulationController
    {

        void SetTarget(string target);

        void SetConfiguration(string config);

        string GetResult();
    }
}
