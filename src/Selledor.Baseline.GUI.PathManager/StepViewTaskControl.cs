using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.GUI.PathManager.Utils;

namespace Selledor.Baseline.GUI.PathManager
{
	public abstract class StepViewTaskControl : UserControl
	{
		private const string STEP_FONTNAME = "Tahoma";
		/// <summary>
		/// These are x positions in pixels, kept ascending by AddMarker. Consecutive pairs bound
		/// the steps. A single entry means milestone.
		/// </summary>
		protected List<int> iMarkers = new List<int>();
		protected List<int> iAllowableMarkers = new List<int>();
		protected List<Rectangle> stepsRectangles = new List<Rectangle>();
		protected List<Rectangle> stepMarkersRectangles = new List<Rectangle>();
		protected GraphicsPath singleStepPath = new System.Drawing.Drawing2D.GraphicsPath();
		protected Region singleStepRegion = new Region();
		Color colorTask;
		Color colorMilestone;
		Color colorTask2;
		Color colorMilestone2;

		protected Size  sizeMarker = new Size(10, 10);
		protected int iTaskTop;	//top y of task
		protected int iTaskHeight;	//height of task

		protected int iLightedMarker = -1;
		protected int iMenuSelectedMarker = -1;

		protected bool bAcceptDragging = false;

		private IContainer components;

		protected class StepLookVariation
		{
			public IList<Brush> StepBrushes = null;
			public IList<Brush> MarkerBrushes = null;

			private List<Brush> brushesToDispose = new List<Brush>();

			public StepLookVariation(IList<Brush> stepBrushes, IList<Brush> markerBrushes)
			{
				this.StepBrushes = stepBrushes;
				this.MarkerBrushes = markerBrushes;

				brushesToDispose.AddRange(stepBrushes);
				brushesToDispose.AddRange(markerBrushes);
			}


			public StepLookVariation(Brush brush)
			{
				StepBrushes = new List<Brush>();
				MarkerBrushes = new List<Brush>();

				StepBrushes.Add(brush);
				MarkerBrushes.Add(brush);

				// The brush is in both lists but is recorded once, so DisposeBrushes disposes it
				// once.
				brushesToDispose.Add(brush);
			}

			public StepLookVariation(Brush stepBrush, Brush markerBrush)
			{
				StepBrushes = new List<Brush>();
				MarkerBrushes = new List<Brush>();

				StepBrushes.Add(stepBrush);
				MarkerBrushes.Add(markerBrush);

				brushesToDispose.Add(stepBrush);
				brushesToDispose.Add(markerBrush);
			}

			public void DisposeBrushes()
			{
				foreach (Brush brush in brushesToDispose)
				{
					brush.Dispose();
				}
			}
		}

		protected abstract StepLookVariation CurrentVariationForStep(int iStep);

		protected abstract StepLookVariation CurrentVariationForMarker(int iMarker);

		protected abstract IList<StepLookVariation> StepLookVariations();

		/// <summary>
		/// Each look variation gets one pre-rendered bitmap of the whole task or milestone.
		/// Painting only copies parts of these. They are rebuilt on every layout or colour change.
		/// </summary>
		protected Dictionary<StepLookVariation, Bitmap> dicShadowsByVariation = new Dictionary<StepLookVariation, Bitmap>();
		/// <summary>
		/// This refers to one of the dictionary bitmaps, the first variation's. It is not a
		/// separate copy, so it is released when the dictionary entries are disposed.
		/// </summary>
		protected Bitmap bmpDefaultShadow = null;

		/// <summary>
		/// constructor
		/// </summary>
		public StepViewTaskControl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			
			// This calls LayoutSteps and through it the derived StepLookVariations. That happens
			// before the derived constructor body has run.
			ResetMarkers(false);
			// The bar starts below a strip one marker high, where the marker tabs are drawn.
			iTaskTop = sizeMarker.Height;
			iTaskHeight = Height - iTaskTop - 1;

			//choose the interesting colours for task and milestone pens
			colorTask = Color.LightBlue;
			colorMilestone = Color.Pink;
			colorTask2 = Color.White;
			colorMilestone2 = Color.White;
		}

		public Size TaskSize
		{
			get
			{
				// This reserves ShadowOffset pixels right and below for the shadow and never
				// returns less than 1. The default 254x150 gives 250x146.
				return new Size(Math.Max(1, Width - ShadowOffset), Math.Max(1, Height - ShadowOffset));
			}
		}

		public int ShadowOffset
		{
			get
			{
				return 4;
			}
		}

		public virtual void AddAllowable(int iMarker)
		{
			iAllowableMarkers.Add(iMarker);
		}

		public virtual void ResetAllowables()
		{
			iAllowableMarkers.Clear();
		}


		/// <summary>
		/// how many steps in this control
		/// </summary>
		public int StepCount
		{
			get
			{
				return iMarkers.Count - 1;
			}
		}

		/// <summary>
		/// add marker at iMarker position
		/// </summary>
		/// <param name="iMarker">marker position</param>
		public void AddMarker(int iMarker)
		{
			iMarkers.Add(iMarker);
			// Sorting keeps step widths in LayoutSteps non-negative. A duplicate position gives a
			// zero-width step.
			iMarkers.Sort();

			LayoutSteps();
		}

		/// <summary>
		/// remove marker
		/// </summary>
		/// <param name="iIndex">marker index</param>
		public void RemoveMarker(int iIndex)
		{
			// iIndex is an index into the sorted list, not an x position.
			iMarkers.RemoveAt(iIndex);
			LayoutSteps();
		}

		/// <summary>
		/// reset markers
		/// </summary>
		/// <param name="bSingleMarker">true for reset to one marker, false for reset to two markers</param>
		public void ResetMarkers(bool bSingleMarker)
		{
			iMarkers.Clear();
			iMarkers.Add(0);
			if (!bSingleMarker)
				iMarkers.Add(TaskSize.Width - 1);
			LayoutSteps();
		}

		/// <summary>
		/// Marker i closes step i - 1, so marker 0 maps to -1 and has no step. Painting,
		/// invalidation and hit testing all go through this mapping and MainMarkerForStep, which is
		/// its inverse.
		/// </summary>
		protected virtual int StepForMarker(int iMarker)
		{
			return iMarker - 1;
		}

		protected virtual int MainMarkerForStep(int iStep)
		{
			return iStep + 1;
		}

		/// <summary>
		/// overriden paint method
		/// </summary>
		/// <param name="e">paint args</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (iMarkers.Count == 1)	//if only one marker (Target or Reference), paint milestone
			{
				PaintMilestone(e);
			}
			else	//paint steps
			{
				PaintTask(e);
			}

			base.OnPaint(e);
		}


		//	Rebuild the shadow images for milestone or task
		private void RefreshShadowBitmaps()
		{
			// Old bitmaps are disposed here. bmpDefaultShadow may still refer to one of them until
			// the milestone or task refresh resets it.
			foreach (var kvp in dicShadowsByVariation)
				kvp.Value.Dispose();
			dicShadowsByVariation.Clear();

			if (iMarkers.Count == 1)
				RefreshShadowBitmapsForMilestone();
			else
				RefreshShadowBitmapsForTask();
		}

		private void RefreshShadowBitmapsForMilestone()
		{
			bmpDefaultShadow = null;

			var variations = StepLookVariations();

			//Create the diamond shape
			Point[] pt = new Point[5];
			// The diamond is TaskSize.Height wide and starts at x 0, so with the 4 px shadow it
			// fits the Height x Height bitmap. Example: Height 150 gives a diamond from 0 to 146,
			// plus the shadow 150.
			int iX = TaskSize.Height / 2;
			pt[0] = new Point(iX, 0);
			pt[1] = new Point(iX + TaskSize.Height / 2, TaskSize.Height / 2);
			pt[2] = new Point(iX, TaskSize.Height);
			pt[3] = new Point(iX - TaskSize.Height / 2, TaskSize.Height / 2);
			// The first point is repeated to close the outline passed to Corners.
			pt[4] = pt[0];

			GraphicsPath  path = new GraphicsPath();
			Corners corners = new Corners(pt, TaskSize.Height / 15);
			corners.Execute(path);
			path.CloseFigure();
			// The shadow is the same shape shifted by ShadowOffset. It is filled before the body
			// so the body covers it.
			var pathShadow = (GraphicsPath)path.Clone();
			var matrix = new Matrix();
			matrix.Translate(ShadowOffset, ShadowOffset);
			pathShadow.Transform(matrix);

			foreach (var variation in variations)
			{
				var shadow = new Bitmap(Height, Height);
				var g = Graphics.FromImage(shadow);

				g.Clear(BackColor);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillPath(Brushes.Gray, pathShadow);
				// Only the first step brush is used; the list must not be empty.
				g.FillPath(variation.StepBrushes[0], path);
				g.DrawPath(Pens.Black, path);
				g.Dispose();

				dicShadowsByVariation[variation] = shadow;

				if (bmpDefaultShadow == null)
					bmpDefaultShadow = shadow;
			}

			path.Dispose();
			pathShadow.Dispose();
		}

		private void RefreshShadowBitmapsForTask()
		{
			bmpDefaultShadow = null;
			var variations = StepLookVariations();

			//for each variation create a shadow image
			foreach (var variation in variations)
			{
				//create shadow images
				Bitmap shadow = new Bitmap(Width, Height);
				var g = Graphics.FromImage(shadow);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.Clear(BackColor);
				Font font = new Font(STEP_FONTNAME, 8, FontStyle.Bold);
				Brush blackGloomBrush = new SolidBrush(Color.FromArgb(64, Color.Black));
				int iRadius = 10;
				int iMarkerRadius = 4;

				Matrix matrixShadow = new Matrix();
				matrixShadow.Translate(ShadowOffset, ShadowOffset);

				//paint step shadows
				GraphicsPath path = new GraphicsPath();
				// This is the bar outline: a flat top at the bottom of the marker strip and bottom
				// corners rounded inside an iRadius box. It is filled shifted for the shadow and
				// stroked last, over the step fills.
				path.AddLine(0, sizeMarker.Height, TaskSize.Width - 1, sizeMarker.Height);
				path.AddLine(TaskSize.Width - 1, sizeMarker.Height, TaskSize.Width - 1, TaskSize.Height - 1 - iRadius);
				path.AddArc(TaskSize.Width - 1 - iRadius, TaskSize.Height - 1 - iRadius, iRadius, iRadius, 0.0F, 90.0F);
				path.AddLine(TaskSize.Width - 1 - iRadius, TaskSize.Height - 1, iRadius, TaskSize.Height - 1);
				path.AddArc(0, TaskSize.Height - 1 - iRadius, iRadius, iRadius, 90.0F, 90.0F);
				path.AddLine(0, TaskSize.Height - 1 - iRadius, 0, sizeMarker.Height);

				GraphicsPath pathShadow = (GraphicsPath)path.Clone();
				pathShadow.Transform(matrixShadow);

				g.FillPath(Brushes.Gray, pathShadow);

				pathShadow.Dispose();

				for (int iMarker = 0; iMarker < iMarkers.Count; iMarker++)
				{
					//shadow
					Brush brush = variation.MarkerBrushes[0];
					Rectangle rect = stepMarkersRectangles[iMarker];
					var pathMarker = new GraphicsPath();
					pathMarker.AddArc(rect.Left, rect.Top, iMarkerRadius, iMarkerRadius, 180.0F, 90.0F);
					pathMarker.AddLine(rect.Left + iMarkerRadius, rect.Top, rect.Right - iMarkerRadius, rect.Top);
					pathMarker.AddArc(rect.Right - iMarkerRadius, rect.Top, iMarkerRadius, iMarkerRadius, 270.0F, 90.0F);
					pathMarker.AddLine(rect.Right, rect.Top + iMarkerRadius, rect.Right, rect.Bottom);
					pathMarker.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);
					pathMarker.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Top + iMarkerRadius - 1);

					var pathMarkerShadow = (GraphicsPath)pathMarker.Clone();
					var matrixShadowMarker = new Matrix();
					// The tab shadow sits one pixel lower than the bar shadow.
					matrixShadowMarker.Translate(ShadowOffset, ShadowOffset + 1);
					pathMarkerShadow.Transform(matrixShadowMarker);

					g.FillPath(Brushes.Gray, pathMarkerShadow);
					pathMarkerShadow.Dispose();

					g.FillPath(brush, pathMarker);
					g.DrawPath(Pens.Black, pathMarker);

					pathMarker.Dispose();
				}

				//fill steps and add index numbers
				for (int iMarker = 0; iMarker < iMarkers.Count; iMarker++)
				{
					// Marker 0 yields step -1 and fills nothing. Every other marker fills the step
					// to its left.
					int iStep = StepForMarker(iMarker);

					bool bEnabled = (iStep >= 0) && (iStep < StepCount);

					if (bEnabled)
					{
						Brush brush = variation.StepBrushes[0];
						// Inner steps are plain rectangles. Step 0 gets a rounded bottom-left
						// corner and the last step a rounded bottom-right one. With a single step,
						// the step 0 branch draws both corners, so the final branch runs only when
						// StepCount is at least 2.
						if ((iStep > 0) && (iStep < StepCount - 1))
						{
							//normal fill
							g.FillRectangle(brush, stepsRectangles[iStep]);
							//add index number
							g.DrawString(iStep.ToString(), font, blackGloomBrush, stepsRectangles[iStep]);
						}
						else if (iStep == 0)
						{
							//add index number
							var pathRect = new GraphicsPath();
							if (StepCount == 1)
							{
								pathRect.AddLine(0, sizeMarker.Height, TaskSize.Width - 1, sizeMarker.Height);
								pathRect.AddLine(TaskSize.Width - 1, sizeMarker.Height, TaskSize.Width - 1, TaskSize.Height - 1 - iRadius);
								pathRect.AddArc(TaskSize.Width - 1 - iRadius, TaskSize.Height - 1 - iRadius, iRadius, iRadius, 0.0F, 90.0F);
								pathRect.AddLine(TaskSize.Width - 1 - iRadius, TaskSize.Height - 1, iRadius, TaskSize.Height - 1);
								pathRect.AddArc(0, TaskSize.Height - 1 - iRadius, iRadius, iRadius, 90.0F, 90.0F);
								pathRect.AddLine(0, TaskSize.Height - 1 - iRadius, 0, sizeMarker.Height);
							}
							else
							{
								Rectangle rect = stepsRectangles[iStep];
								pathRect.AddLine(rect.Left, rect.Top, rect.Right, rect.Top);
								pathRect.AddLine(rect.Right, rect.Top, rect.Right, rect.Bottom);
								pathRect.AddLine(rect.Right, rect.Bottom, rect.Left + iRadius, rect.Bottom);
								pathRect.AddArc(rect.Left, rect.Bottom - iRadius, iRadius, iRadius, 90.0F, 90.0F);
								pathRect.AddLine(rect.Left, rect.Bottom - iRadius, rect.Left, rect.Top);
							}
							//normal fill
							g.FillPath(brush, pathRect);
							//add index number
							g.DrawString(iStep.ToString(), font, blackGloomBrush, stepsRectangles[iStep]);
							pathRect.Dispose();
						}
						else
						{
							Rectangle rect = stepsRectangles[iStep];

							var pathRect = new GraphicsPath();
							pathRect.AddLine(rect.Left, rect.Top, rect.Right, rect.Top);
							pathRect.AddLine(rect.Right, rect.Top, rect.Right, rect.Bottom - iRadius);
							pathRect.AddArc(rect.Right - iRadius, rect.Bottom - iRadius, iRadius, iRadius, 0.0F, 90.0F);
							pathRect.AddLine(rect.Right - iRadius, rect.Bottom, rect.Left, rect.Bottom);
							pathRect.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Top);
							//normal fill
							g.FillPath(brush, pathRect);
							//add index number
							g.DrawString(iStep.ToString(), font, blackGloomBrush, stepsRectangles[iStep]);
							pathRect.Dispose();
						}//if
					}//if
				}//for

				//draw markers over steps
				Pen pen = new Pen(Color.FromArgb(64, Color.Black));
				pen.DashStyle = DashStyle.Dash;
				for (int iMarker = 0; iMarker < iMarkers.Count; iMarker++)
				{
					// A faint dashed line marks each marker position across the bar.
					g.DrawLine(pen, iMarkers[iMarker], iTaskTop, iMarkers[iMarker], iTaskTop + iTaskHeight);
				}
				pen.Dispose();

				g.DrawPath(Pens.Black, path);

				font.Dispose();
				blackGloomBrush.Dispose();
				path.Dispose();
				g.Dispose();

				dicShadowsByVariation[variation] = shadow;

				if (bmpDefaultShadow == null)
					bmpDefaultShadow = shadow;
			}//for
		}

		/// <summary>
		/// paint milestone (one marker)
		/// </summary>
		/// <param name="e">paint args</param>
		protected virtual void PaintMilestone(PaintEventArgs e)
		{
			// The dictionary is keyed by reference. CurrentVariationForStep must return one of the
			// instances produced by StepLookVariations, or this lookup throws
			// KeyNotFoundException. The same applies to the lookups in PaintTask.
			var shadow = dicShadowsByVariation[CurrentVariationForStep(0)];

			// The square bitmap is centred horizontally in the control.
			e.Graphics.DrawImage(shadow, (Width - shadow.Width) / 2, 0);
		}

		/// <summary>
		/// paint task (steps)
		/// </summary>
		/// <param name="e">paint args</param>
		protected virtual void PaintTask(PaintEventArgs e)
		{
			// All variation bitmaps are control-sized, so source and destination rectangles are
			// the same. The clip area gets the default look first, then tab and step areas are
			// overlaid from the bitmap of their own variation.
			e.Graphics.DrawImage(bmpDefaultShadow, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);

			for (int iMarker = 0; iMarker < iMarkers.Count; iMarker++)
			{
				int iStep = StepForMarker(iMarker);
				bool bEnabled = (iStep >= 0) && (iStep < StepCount);

				//paint the marker
				var rect = e.ClipRectangle;
				rect.Intersect(stepMarkersRectangles[iMarker]);
				if (!rect.IsEmpty)
				{
					// Rectangle.Right and Bottom lie one pixel past the area, but the tab and step
					// outlines are drawn on those coordinates. Growing the copy by one pixel
					// brings the border line along.
					rect.Width += 1;
					rect.Height += 1;
					var bmp = dicShadowsByVariation[CurrentVariationForMarker(iMarker)];
					e.Graphics.DrawImage(bmp, rect, rect, GraphicsUnit.Pixel);
				}

				//paint the step
				if (bEnabled)
				{
					rect = e.ClipRectangle;
					rect.Intersect(stepsRectangles[iStep]);
					if (!rect.IsEmpty)
					{
						rect.Width += 1;
						rect.Height += 1;
						var bmp = dicShadowsByVariation[CurrentVariationForStep(iStep)];

						e.Graphics.DrawImage(bmp, rect, rect, GraphicsUnit.Pixel);
					}
				}
			}//for marker
		}



		///////////////////////////////////////////
		/// PROPERTIES
		///////////////////////////////////////////

		/// <summary>
		/// overriden base class's BackColor property
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				// Any colour change rebuilds every variation bitmap.
				RefreshShadowBitmaps();
				Invalidate();
			}
		}

		/// <summary>
		/// property for color of tasks (steps marked lighter blue)
		/// </summary>
		public Color ColorTask
		{
			get
			{
				return colorTask;
			}
			set
			{
				colorTask = value;
				RefreshShadowBitmaps();
				Invalidate();
			}
		}

		/// <summary>
		/// property for color of milestones (task with one mark pink)
		/// </summary>
		public Color ColorMilestone
		{
			get
			{
				return colorMilestone;
			}
			set
			{
				colorMilestone = value;
				RefreshShadowBitmaps();
				Invalidate();
			}
		}

		/// <summary>
		/// property for second color of step (for gradient)
		/// </summary>
		public Color ColorTask2
		{
			get
			{
				return colorTask2;
			}
			set
			{
				colorTask2 = value;
				RefreshShadowBitmaps();
				Invalidate();
			}
		}

		/// <summary>
		/// property for second color of milestone (for gradient)
		/// </summary>
		public Color ColorMilestone2
		{
			get
			{
				return colorMilestone2;
			}
			set
			{
				colorMilestone2 = value;
				RefreshShadowBitmaps();
				Invalidate();
			}
		}



		/// <summary>
		/// property for MenuSelectedMarker
		/// 
		/// if -1 no marker selected
		/// if >=0 marker at index iMenuSelectedMarker will be painted differently
		/// 
		/// this allows caller (parent) to show user last selected marker, so (s)he can easily identify on which marker to apply menu action
		/// </summary>
		public int MenuSelectedMarker
		{
			get
			{
				return iMenuSelectedMarker;
			}
			set
			{
				if (value == iMenuSelectedMarker)
					return;

				// The previous value is kept so that both the old and the new marker get
				// repainted.
				int iRedrawMarker = MenuSelectedMarker;

				iMenuSelectedMarker = value;

				//refresh marker
				InvalidateMarker(iMenuSelectedMarker);
				InvalidateMarker(iRedrawMarker);
			}
		}

		/// <summary>
		/// property for LightedMarker
		/// 
		/// if -1 no marker lighted
		/// if >=0 marker at index iLightedMarker will be painted (lighted) differently
		/// 
		/// this allows caller (parent) to show user where the marker will get moved or inserted
		/// </summary>
		public int LightedMarker
		{
			get
			{
				return iLightedMarker;
			}
			set
			{
				if (value == iLightedMarker)
					return;

				int iRedrawMarker = LightedMarker;

				iLightedMarker = value;

				//refresh marker
				InvalidateMarker(iLightedMarker);
				InvalidateMarker(iRedrawMarker);
			}
		}


		///////////////////////////////////////////////////////////////
		/// Invalidates marker and optionaly also the steps rectangles

		protected void InvalidateMarker(int iMarker)
		{
			InvalidateMarker(iMarker, true);
		}

		/// <summary>
		/// invalidate marker and optionaly also step rectangles
		/// </summary>
		/// <param name="iMarker">marker index</param>
		/// <param name="bIncludeStepRectangles">refresh also steps rectangles</param>
		protected void InvalidateMarker(int iMarker, bool bIncludeStepRectangles)
		{
			// -1 means no marker, so nothing is invalidated.
			if (iMarker == -1)
				return;

			// A milestone repaints the whole diamond whatever the index.
			if (iMarkers.Count == 1)
			{
				Invalidate(singleStepRegion);
				return;
			}

			//invalidate marker div
			Invalidate(stepMarkersRectangles[iMarker]);
			if (bIncludeStepRectangles)
			{
				int iStep = StepForMarker(iMarker);
				if ((iStep >= 0) && (iStep < StepCount))
					Invalidate(stepsRectangles[iStep]);
			}
		}

		///////////////////////////////////////
		/// Layout division of steps and markers
		///////////////////////////////////////

		/// <summary>
		/// organize steps and markers
		/// 
		/// this method works based on markers position
		/// allows painting, which is based on simple Rectangle objects
		/// </summary>
		protected void LayoutSteps()
		{
			stepMarkersRectangles.Clear();
			stepsRectangles.Clear();

			// The hit-test diamond is centred on TaskSize.Width / 2, which matches where
			// PaintMilestone puts the bitmap. With 254x150 the bitmap is drawn at x = (254 - 150)
			// / 2 = 52, and its diamond centre is at 52 + 146 / 2 = 125 = 250 / 2.
			if (iMarkers.Count == 1)	//Milestone shape
			{
				Point[] pt = new Point[4];
				int iX = TaskSize.Width / 2;
				pt[0] = new Point(iX, 0);
				pt[1] = new Point(iX + TaskSize.Height / 2, TaskSize.Height / 2);
				pt[2] = new Point(iX, TaskSize.Height);
				pt[3] = new Point(iX - TaskSize.Height / 2, TaskSize.Height / 2);

				singleStepPath.Reset();
				singleStepPath.AddPolygon(pt);

				// The old region is disposed before it is replaced, because InvalidateMarker uses
				// this field.
				singleStepRegion.Dispose();
				singleStepRegion = new Region(singleStepPath);

				// The bitmaps must be rebuilt before Invalidate, or the next paint copies from the
				// old layout.
				RefreshShadowBitmaps();
				Invalidate();

				return;
			}

			//markers
			int iX1 = 0;
			for (int iMarker = 0; iMarker < iMarkers.Count; iMarker++)
			{
				//marker pictures
				//markers pictures ends in marker div
				if (iMarker == 0)
				{
					// The first and last tabs are pinned to the task edges whatever their marker
					// positions. Only inner tabs follow their marker.
					stepMarkersRectangles.Add(new Rectangle(new Point(0, iTaskTop - sizeMarker.Height), sizeMarker));
				}
				else if (iMarker == iMarkers.Count - 1)
				{
					stepMarkersRectangles.Add(new Rectangle(new Point(TaskSize.Width - sizeMarker.Width - 1, iTaskTop - sizeMarker.Height), sizeMarker));
				}
				else
				{
					stepMarkersRectangles.Add(new Rectangle(new Point(iMarkers[iMarker] - sizeMarker.Width / 2 - 1, iTaskTop - sizeMarker.Height), sizeMarker));
				}//if

				//steps rectangles
				if (iMarker > 0)
				{
					stepsRectangles.Add(new Rectangle(iX1, iTaskTop, iMarkers[iMarker] - iX1, iTaskHeight));
				}

				iX1 = iMarkers[iMarker];
			}//for

			// reset the bitmaps
			RefreshShadowBitmaps();

			//redraw
			Invalidate();
		}

		//////////////////////////////////////////
		/// Position in and get rectangles for steps and markers
		//////////////////////////////////////////

		/// <summary>
		/// get information if iX position is in marker
		/// 
		/// for milestone marker is actually tested if iX is between step division and markers, because this is common behaviour for special milestone task iMarker=0
		/// (the rectangle is much smaller than the task value)
		/// 
		/// for others this method works correctly just for markers (MarkerDiv[iMaker] = markers rectangle 
		/// </summary>
		/// <param name="iMarker">marker index</param>
		/// <param name="iX">position</param>
		/// <returns></returns>
		public bool PositionInStepMarkerRectangle(int iMarker, int iX)
		{
			if (iMarkers.Count == 1)
			{
				// A milestone ignores iMarker. It tests a band of width Height around the control
				// centre.
				int iXMiddle = Width / 2;
				return (iXMiddle - (Height / 2) <= iX) && (iX <= iXMiddle + (Height / 2));
			}

			bool bValue = false;
			// The hit is true if x lies in the marker's tab or in the step that this marker
			// closes.
			if (StepForMarker(iMarker) < stepsRectangles.Count && StepForMarker(iMarker) >= 0)
			{
				//value is true if iX is between left and right division
				bValue = (stepsRectangles[StepForMarker(iMarker)].Left <= iX) && (iX <= stepsRectangles[StepForMarker(iMarker)].Right);
			}

			//value is true if iX is between left and right marker
			return (stepMarkersRectangles[iMarker].Left <= iX) && (iX <= stepMarkersRectangles[iMarker].Right) || bValue;
		}

		/// <summary>
		/// get marker x location
		/// 
		/// for milestone it is the middle, for others it is the left
		/// </summary>
		/// <param name="iMarker">marker index</param>
		/// <returns>marker x location</returns>
		public int StepMarkerLocation(int iMarker)
		{
			if (iMarkers.Count == 1)
				return Width / 2;
			else
				return stepMarkersRectangles[iMarker].Left + stepMarkersRectangles[iMarker].Width / 2;

		}



		/// <summary>
		/// get marker or step rectangle based on point x
		/// 
		/// only for task
		/// </summary>
		/// <param name="pt">point</param>
		/// <returns>marker index</returns>
		public int PointToMarker(Point pt)
		{
			return PointToMarker(pt, true);
		}

		/// <summary>
		/// get marker or step rectangle based on point x
		/// 
		/// only for task
		/// </summary>
		/// <param name="pt">point</param>
		/// <param name="bIncludeStepRectangles">  specifies if step rectangles should be also included in search</param>
		/// <returns>marker index</returns>
		public int PointToMarker(Point pt, bool bIncludeStepRectangles)
		{
			int iMarker = -1;

			if (iMarkers.Count == 1)
			{
				Region region = new Region(singleStepPath);
				if (region.IsVisible(pt))
				{
					iMarker = 0;
				}
				region.Dispose();
				return iMarker;
			}

			//if position belongs to a step rectangle, take the step's main marker
			if (bIncludeStepRectangles)
			{
				// Steps are searched first. Marker tabs are only searched when no step contains
				// the point.
				for (int iIndex = 0; iIndex < stepsRectangles.Count; iIndex++)
				{
					var rect = stepsRectangles[iIndex];
					if (rect.Contains(pt))
					{
						iMarker = MainMarkerForStep(iIndex);
						break;
					}
				}
			}

			if (iMarker == -1)
			{
				for (int iIndex = 0; iIndex < stepMarkersRectangles.Count; iIndex++)
				{
					if (stepMarkersRectangles[iIndex].Contains(pt))
					{
						//marker on iIndex position
						iMarker = iIndex;
						break;
					}
				}
			}

			return iMarker;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			//adjust taskTop and taskHeight
			iTaskTop = sizeMarker.Height;
			// The bar height leaves room for the shadow below it. For Height 150: 150 - 10 - 1 - 4
			// = 135.
			iTaskHeight = Height - iTaskTop - 1 - ShadowOffset;

			//need to rearrange the layout
			LayoutSteps();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "StepViewTaskControl";
			this.Size = new Size(254, 150);
			this.ResumeLayout(false);
		}
	}
}
