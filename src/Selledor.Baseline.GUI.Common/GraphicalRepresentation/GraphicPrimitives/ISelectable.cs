/*
 * Declares a readable and writable flag that marks an element as selected.
 */
namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    public interface ISelectable
    {
        bool Selected
        {
            get;
            set;
        }
    }
}
