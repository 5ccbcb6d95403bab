/*
 * Base user control for a decorator attached to a node. It records its containing node, the side
 * of the node it sits on (Right by default), a separation distance, and whether it may ask the
 * owner to redo layout. HierarchicalNode.AddDecorator subscribes to ForceLayout only when
 * ForceReLayout is already true at that moment, and DecoratorPositionsFromLocation reads
 * NodeRelatedLocation and DecoratorSeparation to place the decorator.
 */
namespace SelleDor.Components.WinForms.HierarchicalComponent
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for HierarchicalNodeDecorator.
	/// </summary>
	public class HierarchicalNodeDecorator : System.Windows.Forms.UserControl
	{
		#region Types
		public enum DecoratorLocation
		{
			Left,
			Right,
			Top,
			Bottom,
		}

		#endregion

		#region Class constructors
		public HierarchicalNodeDecorator() : base()
		{			
		}
		#endregion

		#region Members
		protected HierarchicalNode aNode;
        protected Size originalSize;
        protected int decoratorSeparation;

		protected bool forceReLayout = false;
		private EventHandler ForceLayoutEvent;

		#region Properties
            /// <summary>
            /// Added to the offset away from the node's edge in DecoratorPositionsFromLocation; for
            /// Left and Top it pushes the decorator further left or further up.
            /// </summary>
            public int DecoratorSeparation
            {
                get
                {
                    return decoratorSeparation;
                }
                set
                {
                    decoratorSeparation = value;
                }
            }
		
            public bool ForceReLayout
            {
                get
                {
                    return forceReLayout;
                }
                set
                {
                    forceReLayout = value;
                }
            }
		
			public Size OriginalSize
			{
				get
				{
					return originalSize;
				}
				set
				{
					originalSize = value;
				}
			}

			public DecoratorLocation NodeRelatedLocation
			{
				get
				{
					return nodeRelatedLocation;
				}
				set
				{
					nodeRelatedLocation = value;
				}
			}
			
			public virtual HierarchicalNode ContainingNode
			{
				get
				{
					return aNode;
				}
				set
				{
					aNode = value;
				}
			}
		#endregion Properties

		#region Methods
			
            /// <summary>
            /// Adding this so that the decoratator can require a Layout to be performed on the Owner.
            /// 'Force a layout if you change the bounds of the decorator in such a way that the layout of the decorators changes.'
            /// </summary>
			public event EventHandler ForceLayout
			{
				add
				{
					ForceLayoutEvent += value;
				}
				remove
				{
					ForceLayoutEvent -= value;
				}
			}

			protected virtual void OnForceLayout()
			{
				// Nothing is raised unless a handler exists and ForceReLayout is true, so
				// subclasses can call this freely after changing their bounds.
				if ((this.ForceLayoutEvent != null)&& (forceReLayout == true))
				{
					this.ForceLayoutEvent(this, EventArgs.Empty);
				}
			}

            /// <summary>
            /// The default returns a 0 by 0 size and ignores the suggestion; subclasses override it
            /// to report a real size.
            /// </summary>
            public virtual Size PreferredDecoratorSize(Size suggestedSize)
            {
                return new Size();
            }

		#endregion Methods

		#region Protected Members
			protected DecoratorLocation nodeRelatedLocation = HierarchicalNodeDecorator.DecoratorLocation.Right;
		#endregion Protected Members

		#endregion Members
	}
}
