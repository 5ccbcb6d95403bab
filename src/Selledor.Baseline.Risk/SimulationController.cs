/*
 * Declares the shared controls for a simulation run: start a time, cost or cashflow simulation,
 * stop it, and poll for new results.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    public interface SimulationController
    {

        void StartTimeSimulation();

        void StartCostSimulation();

        void StartCashflowSimulation();

        void StopSimulation();

        bool NewResultAvailable();   
    }
}
