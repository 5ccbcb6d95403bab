/*
 * Exception carrying only a message, constructible solely from inside this assembly.
 */
using System;

namespace Selledor.Baseline.GUI.Pareto.GenericControl
{
    class ParetoException : Exception
    {
        #region Public methods

        #region Constructors

        internal ParetoException(String aMessage)
            : base(aMessage)
        { }

        #endregion

        #endregion//Public methods
    }
}
