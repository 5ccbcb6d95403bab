using System;
using System.Windows.Forms;
using System.Drawing;

namespace SelleDor.Components.WinForms.HierarchicalComponent
{
	/// <summary>
	/// Summary description for HierarchicalNode.
	/// </summary>
	public class HierarchicalNode
	{
		#region Constructors
			public HierarchicalNode()
				: this(null)
			{
			
			}

			/// <summary>
			/// A new node is visible, has no owner and no look and feel provider, and allows
			/// automatic look and feel changes.
			/// </summary>
			public HierarchicalNode(object aTag)
			{
				objTag=aTag;
				size = new Size();
				location = new Point();
                padding = new Padding();
				visible = true;
				region = null;
				owner = null;				
				lookAndFeelProvider = null;
				autoChangeLookAndFeel = true;
				parents = new System.Collections.Generic.List<HierarchicalNode>();
				children = new System.Collections.Generic.List<HierarchicalNode>();
				decorators = new System.Collections.Generic.List<HierarchicalNodeDecorator>();
			}
		#endregion Constructors

		#region Members
			#region Properties
			/// <summary>
			/// Tag that identifies this node.
			/// </summary>
			public virtual object Tag
			{
				get
				{
					return objTag;
				}
				set
				{
					objTag=value;
				}
			}

			/// <summary>
			/// Region occupied on screen by this node.
			/// </summary>
			public virtual Region Region
			{
				get
				{
					return region; 
				}
				set
				{
					region=value; 
				}
			}

			/// <summary>
			/// Owner of this node.
			/// </summary>
			public virtual BaseHierarchicalControl Owner
			{
				get
				{
					return owner; 
				}
				set
				{
					owner=value;
                    // The owner's GlassControls is indexed by node, so this assumes the owner
                    // already has an entry for this node.
                    if ((owner != null) && (hierarchicalNodeCursor != null))
                    {
                        owner.GlassControls[this].Cursor = hierarchicalNodeCursor;
                    }
                    // OwnerSet is raised on every assignment, including null.
                    this.OnOwnerSet(new OwnerSetEventArgs(value, this));
				}
			}

			/// <summary>
			/// Collection of all parents of this node.
			/// </summary>
			public virtual System.Collections.Generic.IList<HierarchicalNode> Parents
            {
				get
				{
                    // This returns a read-only view. Changes go through AddChild, RemoveChild,
                    // Link and Unlink.
                    return parents.AsReadOnly();
				}
			}

			/// <summary>
			/// Collection of all child of this node.
			/// </summary>
            public virtual System.Collections.Generic.IList<HierarchicalNode> Children
            {
				get
				{
                    return children.AsReadOnly();
				}
			}

			/// <summary>
			/// Determines whether the <c>HierarchicalControl</c> is 
			/// allowed to automatically change the <ref>LookAndFeelProvider</ref> when this 
			/// node is added into a new owner or removed from an existing owner.
			/// </summary>
			public virtual bool AutoChangeLookAndFeel
			{
				get
				{
					return autoChangeLookAndFeel; 
				}
				set
				{
					autoChangeLookAndFeel=value; 
				}
			}

			/// <summary>
			/// This is the provider used to define how this node looks.
			/// </summary>
			public virtual IHierarchicalNodeLookAndFeelProvider LookAndFeelProvider
			{
				get
				{
					return lookAndFeelProvider; 
				}
				set 
				{
					// This provider doesn't change if AutoChangeLookAndFeel==false and 
					// there's already a provider set for this node.
					if ((lookAndFeelProvider == null) || (autoChangeLookAndFeel)) 
					{
						lookAndFeelProvider=value; 
					}
				}
			}

			/// <summary>
			/// The point in millimeters where this node is located within its owners .
			/// </summary>
			public virtual Point Location
			{
				get
				{
					return location; 
				}
				set
				{
					// Setting Location always repositions the decorators, and so does setting
					// InternalLocation, which goes through here.
					location=value;                     
					// Update the dectorators 
					UpdateDecoratorsPositions();
				}
			}

            /// <summary>
            /// The point in millimeters where this node is located within its owners inner area.
            /// </summary>
            public virtual Point InternalLocation
            {
                get
                {
                    // The inner area is offset by the padding. For example, location (10,5) with
                    // padding left 2 and top 3 gives (12,8).
                    return new Point(location.X + padding.Left, location.Y + padding.Top);
                }
                set
                {
                    Location = new Point(value.X - padding.Left, value.Y - padding.Top);
                }
            }
			/// <summary>
			/// The size of this node within its owners.
			/// </summary>
			public virtual Size Size
			{
				get
				{
					return size; 
				}
				set
				{
					size=value;
				}
			}

            /// <summary>
            /// Padding of this node within its owners.
            /// </summary>
            public virtual Padding Padding
            {
                get
                {
                    return padding;
                }
                set
                {
                    padding =value;
                }
            }

            /// <summary>
            /// The size of this node within its owners plus its padding.
            /// </summary>
            public Size PaddedSize
            {
                get
                {
                    // For example, size 50x20 with padding 2 on every side gives 54x24.
                    return new Size(size.Width + (padding.Horizontal), size.Height + (padding.Vertical));
                }
            }

			/// <summary>
			/// Determines whether this node is visible within its owners.
			/// </summary>
			public virtual bool Visible
			{
				get
				{
					return visible; 
				}
				set
				{
                    bool oldVal = visible;
					visible=value;
                    // The owner and the decorators are notified only when the value actually
                    // changes.
                    if (oldVal != visible)
                    {
                        if (owner != null)
                        {
                            owner.NodeVisibilityChanged(this, value);
                        }
                        foreach (HierarchicalNodeDecorator dec in this.decorators)
                        {
                            dec.Visible = value;
                        }
                    }
				}
			}
		
			/// <summary>
			/// Determines whether this node has passed an Owner's filter and can be display according to HierarchyFilter
			/// attached to Owner
			/// </summary>
			public bool Filtered 
			{
				get 
				{
					// This is always false while the node has no owner.
					return (owner != null && owner.FilteredNodes.Contains(this)); 
				}
			}

            /// <summary>
            /// Cursor to be displayed when this node has an Owner, and the mouse is over the node.
            /// </summary>
            public Cursor HierarchicalNodeCursor 
            {
                get 
                {
                    return hierarchicalNodeCursor;
                }
                set 
                {
                    hierarchicalNodeCursor = value;
                    if (owner != null) 
                    {
                        // The owner's GlassControls must already contain an entry for this node.
                        owner.GlassControls[this].Cursor = value;
                    }
                }
            }
    
		    #endregion Properties         

            #region Methods

			/// <summary>
			/// Get the position of a node that is a direct child of this node, or -1 if the 
			/// node is not a direct child of this node.
			/// </summary>
			public virtual int GetChildPosition(HierarchicalNode aChild)
			{
				if ((aChild != null)&&(children.Contains(aChild)))
				{
					// AddChild and Link never add a duplicate, so LastIndexOf finds the only
					// occurrence.
					return children.LastIndexOf(aChild); 
				}
				return -1;
			}

			/// <summary>
			/// Adds a direct child into this node (Default not to redo the layout after node is inserted)
			/// </summary>
			public virtual void AddChild(HierarchicalNode aChild, bool reLayout)
			{
				// Appends the child at the end of the children.
				AddChild(aChild, children.Count, reLayout); 
			}

			/// <summary>
			/// Inserts a direct child into this node at the position specified.
			/// </summary>
			public virtual void AddChild(HierarchicalNode aChild, int anInteger, bool reLayout) 
			{
				// anInteger must lie between 0 and the child count, or Insert throws
				// ArgumentOutOfRangeException. The owner handling below also runs when the node
				// was already a child.
				if (aChild != null)
				{
					// Only if it's not already a child
					if (!children.Contains(aChild)) 
					{	
						// Add it as a child
						children.Insert(anInteger, aChild);
						// Add this node as parent of the child
						aChild.AddParent(this);
					}
					// If this node has an owner, add the child accordingly.
					if (owner != null)
					{
						// If the child node previously had an owner...
						if (aChild.owner != null)
						{	
							// ...and it's not ours...
							if (owner != aChild.owner)
							{
								// ...then remove it from its previous owner...
								aChild.owner.RemoveNode(aChild, reLayout);
								// ...and add it to its new owner.
								owner.AddNode(this, aChild, reLayout);
							} 
							else
							{
								// It was already a child node, so just add the relationship.
								owner.AddRelationship(this, aChild);
							}
						}
						else
						{	
							// ...else without previous owner, add the node to this owner.
							owner.AddNode(this, aChild, reLayout);
						}
					}
				}
			}
			
			/// <summary>
			/// Removes a direct child.
			/// </summary>
			public virtual void RemoveChild(HierarchicalNode aChild, bool reLayout)
			{
				// Remove does nothing if the node is not a child, but the owner is still asked to
				// remove it.
				if (aChild != null)
				{
					// Remove the child from our children...
					children.Remove(aChild);
					// ...and remove us as parent of the child.
					aChild.RemoveParent(this);

					// If this node has an owner...
					if (owner != null)
					{
						// ...remove the child node from the owner.
						owner.RemoveNode(aChild, reLayout);
					}
				}
			}

			/// <summary>
			/// Creates a parent-child relationship between this node and a child, without creating 
			/// any actual visual element.
			/// </summary>
			/// <param name="aChild">
			/// Node to become a child of this node. Does nothing if null.
			/// </param>
			internal void Link(HierarchicalNode aChild)
			{
				// Do nothing if child is null or already a child of this node.
				if ((aChild != null)&&(!children.Contains(aChild)))
				{
					// These touch the lists directly, bypassing AddParent and any owner, so no
					// visual element is created.
					children.Add(aChild);
					aChild.parents.Add(this);
				}
			}

			/// <summary>
			/// Breaks a parent-child relationship between this node and a child, without removing any visual elements.
			/// </summary>
			/// <param name="aChild">
			/// Node to remove as child of this node. Does nothing if null.
			/// </param>
			internal void Unlink(HierarchicalNode aChild)
			{
				// Do nothing if child is null or if it's not a child of this node.
				if ((aChild != null)&&(children.Contains(aChild)))
				{
					children.Remove(aChild);
					aChild.parents.Remove(this);
				}
			}

			/// <summary>
			/// Checks whether this node is a child of the argument node.
			/// </summary>
			public virtual bool IsChild(HierarchicalNode aNode)
			{
				// This is true when aNode is among this node's parents.
				return parents.Contains(aNode); 
			}

			/// <summary>
			/// Checks whether this node is a parent of the argument node.
			/// </summary>
			public virtual bool IsParent(HierarchicalNode aNode)
			{
				return children.Contains(aNode); 
			}
			
			/// <summary>
			/// Adds an indirect parent node.
			/// </summary>
			protected virtual void AddParent(HierarchicalNode aParent)
			{
				// This keeps the parents list free of duplicates.
				if (!parents.Contains(aParent))
					parents.Add(aParent); 
			}
			
			/// <summary>
			/// Removes an indirect parent node without redoing the layout afterwards.
			/// </summary>
			protected virtual void RemoveParent(HierarchicalNode aParent)
			{
				parents.Remove(aParent); 
			}

			/// <summary>
			/// Adds a decorator (Default not to redo the layout after node is inserted)
			/// </summary>
			public virtual void AddDecorator(HierarchicalNodeDecorator aDecorator, bool reLayout)
			{
				AddDecorator(aDecorator, decorators.Count, reLayout);
			}
	
			/// <summary>
			/// Inserts a decorator at the position specified
			/// </summary>
			public virtual void AddDecorator(HierarchicalNodeDecorator aDecorator, int anInteger, bool reLayout)
			{	
				if (aDecorator != null)
				{
					if (!decorators.Contains(aDecorator))
					{
						// A decorator joins the owner's Controls only when this node already has
						// an owner.
						if (owner != null)
						{
							aDecorator.Parent = owner;
							owner.Controls.Add(aDecorator);
						}
						aDecorator.ContainingNode = this;

						decorators.Insert(anInteger, aDecorator);

						if (aDecorator.ForceReLayout == true) 
						{
							// Unsubscribing first guarantees the handler is attached only once.
							aDecorator.ForceLayout -= new EventHandler(this.aDecorator_ForceLayout);
							aDecorator.ForceLayout += new EventHandler(this.aDecorator_ForceLayout);
						}
					}
				}
				// The layout is redone even when the decorator was null or already present.
				if ((reLayout) && (owner != null))
				{
					owner.ForceLayout();
				}
			}

			private void aDecorator_ForceLayout(object sender, EventArgs e)
			{
				// This relies on the node having an owner when a decorator raises ForceLayout.
				owner.ForceLayout();
			}
	
			/// <summary>
			/// Get a list of all the decorators of this node.
			/// </summary>
			public virtual System.Collections.Generic.IList<HierarchicalNodeDecorator> Decorators
            {
				get
				{
                    return decorators.AsReadOnly();
				}
			}
            
			/// <summary>
			/// Removes the argument decorator without redoing the layout of its owner after removing the decorator.
			/// </summary>	
			public virtual void RemoveDecorator(HierarchicalNodeDecorator aDecorator)
			{
				RemoveDecorator(aDecorator, false);
			}


			/// <summary>
			/// Removes the argument decorator redoing the layout of its owner after removing the decorator, if forceLayout is true.
			/// </summary>	
			public virtual void RemoveDecorator(HierarchicalNodeDecorator aDecorator, bool forceLayout)
			{
				if (aDecorator != null)
				{
					if (owner != null)
					{
						aDecorator.Parent = null;
						owner.Controls.Remove(aDecorator);
		 
					}

					// Removing a handler that was never added has no effect.
					aDecorator.ForceLayout -= new EventHandler(this.aDecorator_ForceLayout);

					decorators.Remove(aDecorator);

					if ((forceLayout == true) && (owner != null)) owner.ForceLayout();
				}
			}

			protected virtual void UpdateDecoratorsPositions()
			{
				if ((decorators.Count > 0) && (owner != null)) 
				{
                    // Every stack starts at offset 0 from the inner location, and each decorator's
                    // pixel position comes from the computed map.
                    System.Collections.Generic.Dictionary<HierarchicalNodeDecorator, Point> decoratorPosition =
                        this.DecoratorPositionsFromLocation(0,0,0,0, this.InternalLocation);
                    foreach (HierarchicalNodeDecorator deco in decorators)
					{
				        deco.Location = decoratorPosition[deco];
	                }
				}
			}

            public System.Collections.Generic.Dictionary<HierarchicalNodeDecorator, Point> DecoratorPositionsFromLocation(int topStartPosition, int rightStartPosition, int bottomStartPosition, int leftStartPosition, Point nodeLocation)
            {
                System.Collections.Generic.Dictionary<HierarchicalNodeDecorator, Point> points = new System.Collections.Generic.Dictionary<HierarchicalNodeDecorator, Point>();

                if (owner != null)
                {
                    System.Collections.Generic.Dictionary<HierarchicalNodeDecorator.DecoratorLocation, int> decoratorStartPositions = new System.Collections.Generic.Dictionary<HierarchicalNodeDecorator.DecoratorLocation, int>();
					      
				    // The scroll position is in pixels and is converted to millimeters so it can
				    // be added to node coordinates, which are in millimeters.
				    Point origin = owner.AutoScrollPosition;
                    UnitConverter convert = owner.CreateCanvas().Converter;
					origin = convert.PixelsToMillimiters( origin);

                    // Left and right decorators stack vertically, so they start from the Y offset.
                    // Top and bottom decorators stack horizontally, so they start from X.
                    decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Right] = origin.Y + rightStartPosition;
                    decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Left] = origin.Y + leftStartPosition; 
                    decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Bottom] = origin.X + bottomStartPosition;
                    decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Top] = origin.X + topStartPosition;
                					
					Point newLocation;
					foreach (HierarchicalNodeDecorator deco in this.Decorators)
					{
						newLocation = nodeLocation;
						switch(deco.NodeRelatedLocation)	
						{
							case HierarchicalNodeDecorator.DecoratorLocation.Right:
								// A right decorator sits past the node width plus its separation.
								// The next one on that side starts lower by this one's height in
								// millimeters.
								newLocation.X += this.Size.Width + origin.X + deco.DecoratorSeparation;
								newLocation.Y += decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Right];
								decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Right] +=
									convert.PixelsToMillimiters(deco.Size.Height, UnitConverter.Direction.Vertical);
										break;
							case HierarchicalNodeDecorator.DecoratorLocation.Left:
							{
								// A left decorator sits its own width to the left of the node,
								// adjusted by the scroll X and its separation.
								newLocation.X -= convert.PixelsToMillimiters(deco.Size.Width, UnitConverter.Direction.Horizontal) 
								- origin.X + deco.DecoratorSeparation;
								newLocation.Y += decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Left];
								decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Left] +=
									convert.PixelsToMillimiters(deco.Size.Height, UnitConverter.Direction.Vertical);
								break;								  
							}
							case HierarchicalNodeDecorator.DecoratorLocation.Bottom:
							{
								newLocation.X += decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Bottom];
								// A bottom decorator sits below the node height plus its
								// separation, and the next one shifts right by this one's width.
								newLocation.Y += this.Size.Height + origin.Y + deco.DecoratorSeparation;
								decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Bottom] +=
									convert.PixelsToMillimiters(deco.Size.Width, UnitConverter.Direction.Horizontal);
								break;									  
							}
							case HierarchicalNodeDecorator.DecoratorLocation.Top:
							{
								newLocation.X += decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Top];
								// A top decorator sits its own height above the node, and the next
								// one shifts right by this one's width.
								newLocation.Y -= convert.PixelsToMillimiters(deco.Size.Height, UnitConverter.Direction.Vertical) 
									- origin.Y + deco.DecoratorSeparation;
								decoratorStartPositions[HierarchicalNodeDecorator.DecoratorLocation.Top] +=
									convert.PixelsToMillimiters(deco.Size.Width, UnitConverter.Direction.Horizontal);
											break;
							}
									
						}
                        // Positions are computed in millimeters and returned in pixels for
                        // Control.Location.
                        points[deco] = convert.MillimitersToPixels(newLocation);
					}
				}

                // Without an owner, the returned map is empty.
                return points;
            }

			/// <summary>
			/// Paint itself at argument location, it uses its lookAndFeelProvider to draw itself.
			/// </summary>
			public void Paint(Canvas aCanvas)
			{
                // Without a provider, nothing is drawn.
                if (lookAndFeelProvider != null) 
				{
					lookAndFeelProvider.NodeLookAndFeel.DrawNode(this, aCanvas);
				}
			}
            #endregion Methods

        #endregion Members

		#region Events
		public delegate void OwnerSetEventHandler (object sender, OwnerSetEventArgs e);
        
		public event OwnerSetEventHandler OwnerSet;

			#region Raising Events

            protected virtual void OnOwnerSet(OwnerSetEventArgs e)
            {
                if (OwnerSet != null)
                {
                    OwnerSet(this, e);
                }
            }
            #endregion Raising Events
		#endregion Events

        #region Attributes

            private object objTag;
            private Point location;
            private Size size;
            private System.Windows.Forms.Padding padding;
            private bool visible;
            private Region region;
            private BaseHierarchicalControl owner;
            private bool autoChangeLookAndFeel;
            private IHierarchicalNodeLookAndFeelProvider lookAndFeelProvider;
            private System.Collections.Generic.List<HierarchicalNode> parents;
            private System.Collections.Generic.List<HierarchicalNode> children;
            private System.Collections.Generic.List<HierarchicalNodeDecorator> decorators;
            private Cursor hierarchicalNodeCursor;
            protected int decoratorSeparation;

        #endregion Attributes
    }

	#region OwnerSetEventArgs
	public class OwnerSetEventArgs : EventArgs
	{
		#region Constructors

        public OwnerSetEventArgs(BaseHierarchicalControl anOwner, HierarchicalNode aNode)
        {
            this.node = aNode;
            this.owner = anOwner;
        }

		#endregion Constructors

		#region Properties
        /// <summary>
        /// Gets the <see cref="HierarchicalNode"/> whose owner was set.
        /// </summary>
        public virtual HierarchicalNode Node 
        {
            get 
            {
                return this.node;
            }
        }

        /// <summary>
        /// Gets the new <see cref="BaseHierarchicalControl"/> owner of the node.
        /// </summary>
        public virtual BaseHierarchicalControl Owner
        {
            get
            {
                return this.owner;
            }
        }
		#endregion Properties


        #region Attributes

        private HierarchicalNode node;
        private BaseHierarchicalControl owner;

        #endregion Attributes
    }
	#endregion OwnerSetEventArgs
}
