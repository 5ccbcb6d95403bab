/*
 * Declares a validity check whose outcome comes back as a GraphicException.
 */
namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    public interface IValidableGraphicPrimitive
    {
        GraphicException IsValid();
    }
}
