namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    /// <summary>
    /// This is the base for every shape in a GraphicRepresentation. It carries the location, guid,
    /// read-only flag and owner, and subclasses supply the bounds, drawing, movement and mouse
    /// handling.
    /// </summary>
    public abstract class GraphicPrimitive
    {
        /// <summary>
        /// the location of the <see cref="GraphicPrimitive"/> into the <see cref="GraphicRepresentation"/>
        /// </summary>
        protected System.Drawing.Point _location;

        /// <summary>
        /// Identify if the Location was assigned.
        /// </summary>
        protected bool _locationAssigned = false;

        /// <summary>
        /// the guid that identifies the <see cref="GraphicPrimitive"/> 
        /// </summary>
        protected System.Guid _guid;

        /// <summary>
        /// specify if the element is read only.
        /// </summary>
        protected bool _readOnly = false;

        /// <summary>
        /// the <see cref="GraphicRepresentation"/> owner of the <see cref="GraphicPrimitive"/>
        /// </summary>
        protected GraphicRepresentation _owner;

        /// <summary>
        /// Retrieve the Graphic representation owner of the <see cref="GraphicPrimitive"/>
        /// </summary>
        public GraphicRepresentation Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Bring to Front
        /// </summary>
        public void BringToFront()
        {
            // The order matters: delete first and then add, so the primitive moves to the end of
            // the list. If the primitive has no owner, this throws NullReferenceException.
            _owner.DeletePrimitive(this);
            // Adding runs validation again, so a primitive that has become a hard error throws
            // here after it has already been removed, and it drops out of the list.
            _owner.AddPrimitive(this);
        }

        /// <summary>
        /// assert the <see cref="GraphicPrimitive"/> is in the <seealso cref="BoundedRegion"> bounding box </seealso>
        /// </summary>
        public abstract System.Drawing.Rectangle BoundedRegion
        {
            get;
        }

        /// <summary>
        /// Retrieve and assign the Location of the <see cref="GraphicPrimitive"/> 
        /// </summary>
        public System.Drawing.Point Location
        {
            get
            {                
                return _location;
            }
            set
            {
                // Assigning the location always marks it as assigned, even when the value is
                // Point.Empty. That lets subclasses tell an explicit (0,0) apart from a location
                // that was never set.
                _location = value;
                _locationAssigned = true;
            }
        }

        /// <summary>
        /// move the <see cref="GraphicPrimitive"/> relative.
        /// </summary>
        public abstract void Move(int dx, int dy);
               
        /// <summary>
        /// Retrieve or assign if the element is read only
        /// </summary>
        public bool ReadOnly
        {
            // This is only a stored flag, and nothing in this class enforces it. Move and the
            // mouse handlers must check it themselves.
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Retrieve or assign the GUID value of the <see cref="GraphicPrimitive"/>.
        /// </summary>
        public System.Guid Guid
        {
            // The guid is not generated here, so it stays Guid.Empty until something assigns it.
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Create a new instance of the <see cref="GraphicPrimitive"/>
        /// </summary>
        protected GraphicPrimitive()
        {
        }

        /// <summary>
        /// Draw the Graphic Primitive using the given renderer
        /// </summary>
        /// <param name="renderer">the renderer where it is drawn</param>
        public abstract void Draw(Selledor.Baseline.GUI.Common.GraphicRenderer.AbstractRenderer renderer);

        /// <summary>
        /// Each of these mouse hooks receives the shared MouseHelper and the raw WinForms mouse
        /// arguments. Which hook runs for which event is decided by the caller.
        /// </summary>
        public abstract void OnElementMove(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseMove(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseLeave(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseRightClick(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseLeftClick(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementDoubleClick(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseEnter(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseDown(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnElementMouseUp(MouseHelper mouseHelper, System.Windows.Forms.MouseEventArgs e);
    }
}
