namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Returns a new controller on every call; instances are not shared.
    /// </summary>
    public class SimulationControllerFactoryImpl : SimulationControllerFactory
    {
        /// <summary>
        /// Create a new Montecarlo SimulationController instance.
        /// </summary>
        /// <returns><see cref="SimulationControllerFactory.NewMontecarloSimulationController"/></returns>
        public SimulationController NewMontecarloSimulationController()
        {
            return new MontecarloSimulationController();
        }

        /// <summary>
        /// Create a new Lichtenberg SimulationController instance.
        /// </summary>
        /// <returns><see cref="SimulationControllerFactory.NewLichtenbergSimulationController"/></returns>
        public SimulationController NewLichtenbergSimulationController()
        {
            return new LichtenbergSimulationController();
        }
    }
}
