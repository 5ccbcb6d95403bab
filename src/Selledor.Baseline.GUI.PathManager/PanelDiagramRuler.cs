/*
 * Draws a millimetre ruler, horizontal or vertical. Ticks and labels are painted once into a
 * bitmap three times the requested length, and a window of it, shifted by the scroll offset, is
 * then copied to the panel. Offset, zoom and marker step are in page millimetres, and the offset
 * becomes a pixel position through the same millimetre scale used to build the cache. Changing
 * orientation, zoom or step rebuilds the cache and invalidates. Changing the offset copies
 * straight to the screen and regrows the cache only when the window would pass its end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
	/// <summary>
	/// Displays a non-tiling ruler using cache
	/// </summary>
	internal class PanelDiagramRuler : Panel
	{
        private const string RULER_FONT_NAME = "Tahoma";
        private const string RULER_X = "x";
		private bool		bVertical;
		private float		fRulerOffset;
		private float		fRulerZoom;
		private float		fRulerMarkerStep;

		/// <summary>
		/// Pre-rendered strip whose long side is three times the size asked for, so scrolling can
		/// copy from it without redrawing; it is replaced, never resized, whenever it must change.
		/// </summary>
		private Bitmap bmpCache;

		/// <summary>
		/// Constructor
		/// </summary>
		public PanelDiagramRuler()
		{
			// Zoom 1 with step 10 gives ticks every 10 page millimetres with labels 1, 2, 3. The
			// cache is built here so that paint and resize find a bitmap already present.
			bVertical		= false;
			fRulerOffset	= 0;
			fRulerZoom		= 1;
			fRulerMarkerStep= 10;

			//	Make cache
			MakeCacheHorizontal(Width,true);
		}

		/// <summary>
		/// Gets/Sets vertical or horizontal orientation
		/// </summary>
		public bool Vertical
		{
			get { return bVertical; }
			set
			{
				// Returning on an unchanged value avoids disposing and redrawing the cache for
				// nothing.
				if (value==Vertical)
					return;
				
				bVertical=value;
				ReMakeCache();
				Invalidate();
			}
		}
		/// <summary>
		/// Gets/Sets ruler offset
		/// </summary>
		public float RulerOffset
		{
			get { return fRulerOffset; }
			set 
			{ 
				if (fRulerOffset==value)
					return;

				fRulerOffset=value;

				#region Calculate offset in cache
				// The offset is in page millimetres, and mapping it through a millimetre page
				// scaled by zoom gives the pixel column in the cache. At 96 dpi, zoom 1 and offset
				// 10: 10 × 96 / 25.4 ≈ 37.8, which +0.5 and truncation turn into 38.
				PointF[] aPts = new PointF[] { new PointF(RulerOffset,0)};
				
				// Drawing straight to the screen instead of invalidating shows the new window at
				// once; this Graphics is disposed at the end of the setter.
				Graphics g = CreateGraphics();
				System.Drawing.Drawing2D.GraphicsState OldState = g.Save();

				g.PageUnit = GraphicsUnit.Millimeter;
				g.PageScale= fRulerZoom;
				g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, aPts);
				// Restoring to device units matters because the DrawImage calls below give their
				// target rectangles in pixels, not millimetres.
				g.Restore(OldState);

				int iOffsetInCache = (int) (aPts[0].X+0.5f);
				#endregion

				if (bVertical)
				{
					// Regrows once the window would pass the cache end; the request is three times
					// the height, or the window end if that is further, and the cache builder triples it.
					if (iOffsetInCache+Height>=bmpCache.Height)
						MakeCacheVertical(Math.Max(Size.Height*3,iOffsetInCache+Height),false);

					Rectangle rcTarget = new Rectangle(0,0,Width,Height);
					g.DrawImage(bmpCache, rcTarget, new Rectangle(new Point(0,iOffsetInCache), rcTarget.Size),GraphicsUnit.Pixel);
				}
				else
				{
					if (iOffsetInCache+Width - 15>=bmpCache.Width)
						MakeCacheHorizontal(Math.Max(Size.Width*3,iOffsetInCache+Width-15),false);					

					// Cache column 0 belongs at screen x 15, to the right of the corner box that
					// PaintHorizontal draws.
					Rectangle rcTarget = new Rectangle(15,0,Width - 15,Height);
					g.DrawImage(bmpCache, rcTarget, new Rectangle(new Point(iOffsetInCache,0), rcTarget.Size),GraphicsUnit.Pixel);
				}
				g.Dispose();
			}
		}
        /// <summary>
        /// Gets/Sets ruler zoom
        /// </summary>
        public float RulerZoom
		{
			get { return fRulerZoom; }
			set 
			{ 
				// There is no equality check, so every assignment rebuilds the cache, even with
				// the same value.
				fRulerZoom = value;

				ReMakeCache();
				Invalidate();
			}
		}
        /// <summary>
        /// Gets/Sets markers interval
        /// </summary>
        public float MarkerStep
		{
			get { return fRulerMarkerStep; }
			set 
			{
				fRulerMarkerStep=value;

				ReMakeCache();
				Invalidate();
			}
		}

		/// <summary>
		/// OnResize
		/// </summary>
		/// <param name="eventargs"></param>
		protected override void OnResize(EventArgs eventargs)
		{
			//	Check type	
			if (Vertical)
			{
				// A vertical cache must match the panel width exactly but only needs to be at
				// least as tall, so shrinking the height keeps the existing strip.
				bool bCheck = (bmpCache.Width!=Width) || (Height>bmpCache.Height);
				if (bCheck)
					MakeCacheVertical(Height,false);
			}
			else
			{
				bool bCheck = bmpCache.Height!=Height || Width>bmpCache.Width;
				if (bCheck)
					MakeCacheHorizontal(Width, false);
			}

			base.OnResize(eventargs);
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (bVertical)
				PaintVertical(e);
			else
				PaintHorizontal(e);

			base.OnPaint(e);
		}

		/// <summary>
		/// Remake cache
		/// </summary>
		private void ReMakeCache()
		{
			// The old bitmap is disposed here, which is why the builders are called with bFirst
			// true and do not dispose it a second time.
			bmpCache.Dispose();
			if (bVertical)
			{
				MakeCacheVertical(Height,true);
				return;
			}

			//	Horizontal
			MakeCacheHorizontal(Width,true);
		}
		/// <summary>
		/// Remake Vertical cache
		/// </summary>
		/// <param name="iSize"></param>
		/// <param name="bFirst"></param>
		private void MakeCacheVertical(int iSize, bool bFirst)
		{
			if (!bFirst)
			{
				if (bmpCache!=null)
					bmpCache.Dispose();

				// Max(..., 1) keeps each side at least one pixel, since a Bitmap with a zero side
				// throws. A size of 100 gives a strip 300 pixels tall.
				bmpCache = new Bitmap(Math.Max(Width,1),Math.Max(iSize*3,1));
			}
			else
				bmpCache = new Bitmap(Math.Max(Width,1),Math.Max(iSize*3,1));

			//	Paint marks
			Graphics g = Graphics.FromImage(bmpCache);
			g.Clear(BackColor);

			//	Border line
			g.DrawLine(Pens.Gray,bmpCache.Width-1,0,bmpCache.Width-1,bmpCache.Height);

			//	Text and marks
			Pen p = new Pen(Color.Black,0);
			Font fText = new Font(RULER_FONT_NAME,7,GraphicsUnit.Point);

			g.PageUnit = GraphicsUnit.Millimeter;
			g.PageScale= fRulerZoom;

			// Tick spacing adapts to zoom. Step 10 becomes 20 below zoom 1, stays 10 from zoom 1
			// up to 2, and becomes 5 from zoom 2 upward.
			float fTick = fRulerMarkerStep;
			if (fRulerZoom<1)
				fTick *= 2;

			if (fRulerZoom>=2)
				fTick /=2;						

			float fSkip = fTick;

			//	Get visible part of ruler
			PointF[] aPts = new PointF[] { new PointF(bmpCache.Width,bmpCache.Height),	// bottom-right corner of cache
										   new PointF(Width-1,Height-1)};	// bottom-right (visible) corner
			// Converts the cache's far corner and the panel's visible corner from pixels to page
			// millimetres. The first bounds the loops, and the second sizes the ticks and label
			// boxes.
			g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, aPts);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;


			//	We rely on RotateTransorm instead of Rectangle rotation
			g.RotateTransform(270);
				
			//	Draw marks
			float fCurrent = fTick/2.0f;
			// After the 270-degree rotation a point (x, y) lands at (y, -x), so drawing at x =
			// -fCurrent puts a mark fCurrent down the strip, and text reads bottom to top. Marks
			// sit at odd half-steps (5, 15, 25 for a tick of 10), midway between labels, and run
			// from a quarter to half of the visible width.
			while (fCurrent<=aPts[0].Y)
			{
				g.DrawLine(p,- fCurrent,aPts[1].X/2.0f-aPts[1].X/4.0f,
							 -fCurrent,aPts[1].X/2.0f );

				fCurrent += fTick; // go to new pos
			}
			#region Draw labels
			//	Draw labels
			fCurrent = fTick;
			while (fCurrent<=aPts[0].Y)
			{
				// Labels are centred on whole steps and show the running value divided by ten: a
				// tick of 10 gives 1, 2, 3, and a tick of 5 gives 0.5, 1, 1.5.
				g.DrawString((fSkip/10).ToString(),fText,Brushes.Black, 
					new RectangleF(- fCurrent - fTick/2f,0, 
					fTick, aPts[1].X ),sf);
				fSkip+= fTick;
				fCurrent += fTick; // go to new pos
			}
			sf.Dispose();
			p.Dispose();
			fText.Dispose();
			g.Dispose();
			#endregion

		}
		/// <summary>
		/// Remake horizontal cache
		/// </summary>
		/// <param name="iSize"></param>
		/// <param name="bFirst"></param>
		private void MakeCacheHorizontal( int iSize, bool bFirst)
		{
			//	Remake cache
			if (!bFirst)
			{
				if (bmpCache!=null)
					bmpCache.Dispose();

				// Horizontal strip three times iSize wide and as tall as the panel, with the same
				// one-pixel floor on each side.
				bmpCache = new Bitmap(Math.Max(iSize*3,1),Math.Max(Height,1));
			}
			else
				bmpCache = new Bitmap(Math.Max(iSize*3,1),Math.Max(Height,1));

			//	Paint marks
			Graphics g = Graphics.FromImage(bmpCache);
			g.Clear(BackColor);

			//	Border line
			g.DrawLine(Pens.Gray,0,bmpCache.Height-1,bmpCache.Width,bmpCache.Height-1);

			//	Text and marks
			Pen p = new Pen(Color.Black,0);
			Font fText = new Font(RULER_FONT_NAME,7,GraphicsUnit.Point);

			g.PageUnit = GraphicsUnit.Millimeter;
			g.PageScale= fRulerZoom;

			float fTick = fRulerMarkerStep;
			if (fRulerZoom<1)
				fTick *= 2;

			if (fRulerZoom>=2)
				fTick /=2;						

			//	Get visible part of ruler
			PointF[] aPts = new PointF[] { new PointF(bmpCache.Width,bmpCache.Height),	// bottom-right corner of cache
										   new PointF(Width-1,Height-1)};	// bottom-right (visible) corner
			g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, aPts);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			//	Draw marks
			float fCurrent = fTick/2.0f;
			while (fCurrent<=aPts[0].X)
			{
				// Each tick runs from a quarter to half of the visible height, at fTick/2,
				// 3·fTick/2 and so on.
				g.DrawLine(p,fCurrent,aPts[1].Y/2.0f-aPts[1].Y/4.0f,
					         fCurrent,aPts[1].Y/2.0f );

				fCurrent += fTick; // go to new pos
			}

			//	Draw labels
			fCurrent = fTick;
			float fDescretePos= fTick;
			while (fCurrent<=aPts[0].X)
			{
				// Each label box is one tick wide, centred on fCurrent, and spans the full visible
				// height.
				g.DrawString((fDescretePos / 10).ToString(),fText,Brushes.Black,
					new RectangleF(fCurrent - fTick/2f ,0, 
							fTick, aPts[1].Y ),sf);
				fDescretePos += fTick;

				fCurrent += fTick;
			}

			sf.Dispose();
			p.Dispose();
			fText.Dispose();
			g.Dispose();
		}

		/// <summary>
		/// Paint vertical ruler
		/// </summary>
		/// <param name="e"></param>
		private void PaintVertical(PaintEventArgs e)
		{	
			#region Calculate offset in cache
			PointF[] aPts = new PointF[] { new PointF(RulerOffset,0)};
				
			System.Drawing.Drawing2D.GraphicsState OldState = e.Graphics.Save();

			e.Graphics.PageUnit = GraphicsUnit.Millimeter;
			e.Graphics.PageScale= fRulerZoom;
			e.Graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, aPts);
			e.Graphics.Restore(OldState);

			// Uses the same offset mapping as the RulerOffset setter, so the paint path and the
			// scroll path copy the same cache window.
			int iOffsetInCache = (int) (aPts[0].X+0.5f);
			#endregion


			Rectangle rcTarget = e.ClipRectangle;
			// Copies only the invalidated region, reading from the cache row at the clip's top
			// shifted down by the offset.
			e.Graphics.DrawImage(bmpCache,rcTarget,new Rectangle(new Point(rcTarget.Left,iOffsetInCache+rcTarget.Top),rcTarget.Size),GraphicsUnit.Pixel);
		}

        /// <summary>
		/// Paint horizontal ruler
		/// </summary>
		/// <param name="e"></param>
		private void PaintHorizontal(PaintEventArgs e)
		{		
			#region Empty 15x15 area on the top-left corner

			Rectangle rc= new Rectangle(0,0,15,15);

			// The corner box is repainted only when the clip rectangle touches it.
			if (rc.IntersectsWith(e.ClipRectangle))
			{
				e.Graphics.FillRectangle(SystemBrushes.GradientActiveCaption,0,0,15,15);
				e.Graphics.DrawLine(Pens.Black,14,0,14,14);
				e.Graphics.DrawLine(Pens.Black,0,14,15,14);
				StringFormat sf = new StringFormat();
				sf.Alignment =StringAlignment.Center;
				sf.LineAlignment= StringAlignment.Center;

				Font f = new Font(RULER_FONT_NAME,7);

				e.Graphics.DrawString(RULER_X,f,Brushes.Black,rc,sf);

				f.Dispose();
				sf.Dispose();
			}
			#endregion

			#region Calculate offset in cache
			PointF[] aPts = new PointF[] { new PointF(RulerOffset,0)};
				
			System.Drawing.Drawing2D.GraphicsState OldState = e.Graphics.Save();

			e.Graphics.PageUnit = GraphicsUnit.Millimeter;
			e.Graphics.PageScale= fRulerZoom;
			e.Graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, aPts);
			e.Graphics.Restore(OldState);

			int iOffsetInCache = (int) (aPts[0].X+0.5f);
			#endregion


			Rectangle rcTarget = new Rectangle(15,0,Width-15,Height);
			rcTarget.Intersect(e.ClipRectangle);

			// Subtracting 15 turns a screen column back into a cache column. A clip starting at x
			// 15 with an offset of 38 reads from cache x 38.
			e.Graphics.DrawImage(bmpCache,rcTarget, new Rectangle(new Point(iOffsetInCache+rcTarget.Left-15,rcTarget.Top),rcTarget.Size),GraphicsUnit.Pixel);
		}
	}
}
