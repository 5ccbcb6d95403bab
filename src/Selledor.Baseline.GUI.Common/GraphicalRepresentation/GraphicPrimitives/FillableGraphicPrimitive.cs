using System.Drawing;

namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    /// <summary>
    /// A GraphicPrimitive that has filling capabilities
    /// </summary>
    public abstract class FillableGraphicPrimitive : BorderedGraphicPrimitive, IValidableGraphicPrimitive
    {
        /// <summary>
        /// The brush for filling the GraphicPrimitive
        /// </summary>
        protected Brush _fillBrush;


        /// <summary>
        /// Returns or sets the brush for filling the graphic primitive
        /// </summary>
        public Brush FillBrush
        {
            get { return _fillBrush; }
            set { this._fillBrush = value; }
        }

        /// <summary>
        /// Verifies that anGraphicPrimitive is Valid
        /// </summary>
        /// <returns>Null if the GraphicPrimitive is valid or a new GraphicException otherwise.</returns>
        public GraphicException IsValid()
        {
            // FillableGraphicPrimitive lists IValidableGraphicPrimitive again, so interface calls
            // on fillable primitives land on this method. The border width and pen checks in
            // BorderedGraphicPrimitive are not run for them.
            if (_fillBrush == null)
            {
                return new GraphicException("The Filling brush must be assigned",
                    GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.HaltingException, this);
            } 
            // Only the brush decides validity at this level.
            return null;
        }
    }
}
