using System;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// A simulation could not run or failed; the controllers hand it to the caller.
    /// </summary>
    [Serializable]
    public class SimulationException : Exception
    {
        public SimulationException(string message)
            : base(message)
        {
        }

        public SimulationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected SimulationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The project model holds something the simulation can't work with.
    /// </summary>
    [Serializable]
    public class ModelException : Exception
    {
        public ModelException(string message)
            : base(message)
        {
        }
    }
}
