namespace Selledor.Baseline.GUI.Common.FunctionDefinition
{
    /// <summary>
    /// Function that can be plotted. Each X and its Y map both ways, and the first and last values
    /// give the plotted range on each axis.
    /// </summary>
    public interface IFunctionDefinition
    {
        double GetFirstX();
        double GetLastX();
        double GetFirstY();
        double GetLastY();
        
        /// <summary>
        /// Do the inverse operation
        /// </summary>
        /// <param name="y">The position vertically</param>
        /// <returns>The position horizontally calculated</returns>
        double GetXFromY(double y);

        /// <summary>
        /// Do the operation
        /// </summary>
        /// <param name="x">The position horizontally</param>
        /// <returns>The position vertically calculated</returns>
        double GetYFromX(double x);

        /// <summary>
        /// Flag whether to draw the function vertically
        /// </summary>
        bool DrawVertically();
        bool FinishInTopRightCorner();
        bool CanBeDrawn();
    }
}
