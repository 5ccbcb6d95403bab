using System.Drawing;

namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    /// <summary>
    /// Represents a bordered graphical primitive.
    /// </summary>
    public abstract class BorderedGraphicPrimitive : GraphicPrimitive, IValidableGraphicPrimitive
    {
        /// <summary>
        /// The width of the border of the GraphicPrimtive
        /// </summary>
        protected double _borderWidth;
        /// <summary>
        /// The Pen used for drawing the border
        /// </summary>
        protected Pen _borderPen;


        /// <summary>
        /// Returns or sets The Pen used for drawing the border.
        /// </summary>
        public Pen BorderPen
        {
            get { return _borderPen; }
            set { this._borderPen = value; }
        }

        /// <summary>
        /// Returns or sets the width of the border of the GraphicPrimtive
        /// </summary>
        public double BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        /// <summary>
        /// Verifies if aGraficPrimitive is valid.
        /// if the BorderedGraphicPrimitive is valid, the result will be null.
        /// if not, the result will be a GraphicException object
        /// </summary>
        /// <returns></returns>
        GraphicException IValidableGraphicPrimitive.IsValid()
        {
            // Width is checked before the pen, so a primitive with both problems reports only the
            // width. A width of zero passes. This is an explicit interface implementation, so it
            // runs only through an IValidableGraphicPrimitive reference whose mapping was not
            // re-made by a subclass.
            if (_borderWidth < 0)
            {
                return new GraphicException("Pen border can't be negative",
                    GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.HaltingException, this);
            }
            else if (_borderPen == null)
            {
                return new GraphicException("The Pen has not been assigned",
                    GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.HaltingException, this);
            }
            // Null means valid. Callers test the result against null; nothing is thrown.
            return null;
        }
    }
}
