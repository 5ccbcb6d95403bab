/*
 * Declares a dual COM interface whose members take a project string and a SimulationType, then
 * start, poll, abort and release a simulator. No GuidAttribute is given, so the runtime derives
 * the interface id itself.
 */
namespace Selledor.Baseline.Client {
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface INativeRiskClient {
        /// <summary>
        /// The two CreateSimulator overloads carry different DispIds, so a late-bound caller
        /// reaches each one by its own number.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)] 
        void CreateSimulator(string project, SimulationType type, string config);
        [System.Runtime.InteropServices.DispId(2)]
        void CreateSimulator(string project, SimulationType type);
        [System.Runtime.InteropServices.DispId(3)]
        void SetProject(string project);
        [System.Runtime.InteropServices.DispId(4)]
        void SetConfiguration(string config);
        [System.Runtime.InteropServices.DispId(5)]
        void StartTimeSimulation();
        [System.Runtime.InteropServices.DispId(6)]
        void StartCostSimulation();
        [System.Runtime.InteropServices.DispId(7)]
        void StartCashflowSimulation();
        [System.Runtime.InteropServices.DispId(8)]
        string GetResult();
        [System.Runtime.InteropServices.DispId(9)]
        bool NewResultAvailable();
        [System.Runtime.InteropServices.DispId(10)]
        void AbortSimulation();
        [System.Runtime.InteropServices.DispId(11)]
        void ReleaseSimulator();
    }
}
