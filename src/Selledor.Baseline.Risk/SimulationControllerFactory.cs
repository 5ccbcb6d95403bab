/*
 * Declares creation of two simulation controller kinds, each returned as SimulationController.
 */
namespace Selledor.Baseline.Risk
{
    public interface SimulationControllerFactory
    {
        SimulationController NewMontecarloSimulationController();

        SimulationController NewLichtenbergSimulationController();
    }
}
