using Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives;
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation
{
    /// <summary>
    /// Graphic representation of the item to be displayed.
    /// </summary>
    public class GraphicRepresentation : IDisposable
    {        
        /// <summary>
        /// List order is drawing order: later entries are drawn on top, which is why moving a
        /// primitive to the end brings it to the front.
        /// </summary>
        System.Collections.Generic.List<GraphicPrimitives.GraphicPrimitive> _primitives = new System.Collections.Generic.List<GraphicPrimitives.GraphicPrimitive>();

        /// <summary>
        /// create a new instance of the <see cref="GraphicRepresentation"/>
        /// </summary>
        public GraphicRepresentation()
        {
        }

        /// <summary>
        /// Remove a Primitive.
        /// </summary>
        /// <param name="primitive">Primitive to be deleted</param>        
        public void DeletePrimitive(GraphicPrimitives.GraphicPrimitive primitive)
        {
            // Removing something that is not in the list does nothing, so deleting a primitive
            // twice or deleting null is harmless.
            if (_primitives.Contains(primitive))
                _primitives.Remove(primitive);
        }
        
        /// <summary>
        /// Add a primitive to the graph.
        /// </summary>
        /// <param name="primitive">Primitive to be added</param>
        public void AddPrimitive(GraphicPrimitives.GraphicPrimitive primitive)
        {
            if (primitive is GraphicPrimitives.IValidableGraphicPrimitive)
            {
                // Testear si tiene bien formado el objeto.
                GraphicException exception = (primitive as IValidableGraphicPrimitive).IsValid();

                // si existe , ver el importance : harderror , softerror , warning
                if (exception != null)
                {
                    // Only a hard error rejects the primitive. Soft errors and warnings are still
                    // added, and the returned exception is dropped.
                    if (exception.Importance == GraphicException.GraphicExceptionImportance.HaltingException)
                        throw exception;
                    _primitives.Add(primitive);
                }
                else _primitives.Add(primitive); // si no existe exeption, agregar.
            }
            else
            {
                // Ignorar, para los casos en que hay primitives que no corresponden a una assertion.
                _primitives.Add(primitive);
            }

            // Owner is only set once the add has succeeded, so a primitive rejected with a hard
            // error keeps its previous owner.
            primitive.Owner = this;
        }
     
        /// <summary>
        /// Retrieve the list of Primitives
        /// </summary>
        /// <returns>the list of <see cref="GraphicPrimitives.GraphicPrimitive"/> that composes the graph </returns>
        public IList<GraphicPrimitives.GraphicPrimitive> GetPrimitives()
        {
            // This is a read-only view over the live list, so it reflects later adds and removes.
            // Changing the list while enumerating this view throws.
            return _primitives.AsReadOnly();
        }

        public IList<GraphicPrimitives.GraphicPrimitive> GetCopyOfPrimitives()
        {
            // This is a snapshot, so callers can loop over it while they add, delete or bring
            // primitives to the front.
            return new List<GraphicPrimitives.GraphicPrimitive>(_primitives);
        }

        /// <summary>
        /// Release all the contents.
        /// </summary>
        public void CleanPrimitives()
        {
            _primitives.Clear();
        }

        public void Dispose()
        {
            // Only primitives that implement IDisposable are released. The list itself is not
            // cleared.
            foreach (GraphicPrimitives.GraphicPrimitive graphicPrimitive in _primitives)
            {
                if (graphicPrimitive is IDisposable)
                    (graphicPrimitive as IDisposable).Dispose();
            }
        }
    }
}
