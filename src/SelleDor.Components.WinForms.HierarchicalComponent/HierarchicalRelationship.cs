/*
 * Represents a link from a source node to a target node inside an owning control, together with a
 * GraphicsPath that describes its drawn shape. Location and Size are recomputed from the path
 * bounds on every read, and Dispose releases the path.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SelleDor.Components.WinForms.HierarchicalComponent
{
	/// <summary>
	/// Summary description for HierarchicalRelationship.
	/// </summary>
	public class HierarchicalRelationship : IDisposable
	{
		#region Constructors
		public HierarchicalRelationship(HierarchicalNode aSource,HierarchicalNode aTarget, BaseHierarchicalControl anOwner)
		{
			source=aSource;
			target=aTarget;
			// The relationship owns this path. Path hands out this same instance so callers can
			// add figures to it, and Dispose frees it.
			aPath=new System.Drawing.Drawing2D.GraphicsPath();
			visible=true;
			owner = anOwner;
		}

		#endregion Constructors

		#region Members
		
			#region Methods
				public void Dispose()
				{
					aPath.Dispose();
				}
			#endregion Methods
		
			#region Properties
				public BaseHierarchicalControl Owner
				{
					get
					{
						return owner;
					}
				}

				public bool Visible
				{
					get
					{
						return visible;
					}
					set
					{
						visible=value;
					}
				}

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
				/// The minimum point of the region occupied by this relationship.
				/// </summary>
				public System.Drawing.Point Location
				{
					get
					{
						RectangleF bounds = aPath.GetBounds();
						int x, y;
						// Floors the fractional bound, so an X of 2.4 yields 2 and an X of -2.4
						// yields -3.
						x=((int)Math.Floor(bounds.Location.X));
						y=((int)Math.Floor(bounds.Location.Y));
						return new Point(x, y); 
					}
				}
		
				/// <summary>
				/// The size of the region occupied by this relationship.
				/// </summary>
				public System.Drawing.Size Size
				{
					get
					{
						RectangleF bounds = aPath.GetBounds();
						int x, y;
						// Rounds each extent up, so a width of 5.3 becomes 6 while a width of 5.0
						// stays 5.
						x= ((int)Math.Ceiling(bounds.Size.Width));
						y=((int)Math.Ceiling(bounds.Size.Height));
						return new Size(x,y); 
					}
				}

				public System.Drawing.Drawing2D.GraphicsPath Path
				{
					get
					{
						return aPath; 
					}
				}

				public virtual HierarchicalNode Source
				{
					get
					{
						return source;
					}
				}

				public virtual HierarchicalNode Target
				{
					get
					{
						return target;
					}
				}
			#endregion Properties
		
			#region Private
				private System.Drawing.Drawing2D.GraphicsPath aPath;
				private BaseHierarchicalControl owner;
				private HierarchicalNode source;
				private HierarchicalNode target;
				private object objTag;
				private bool visible;
			#endregion Private
		
		#endregion Members

	}
}
