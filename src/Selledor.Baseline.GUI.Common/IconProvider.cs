/*
 * Draws three 16x16 icons (summary, milestone, task) and appends them to the given ImageList in
 * that fixed order, so their indices follow whatever images the list already holds. Both public
 * builders draw the same base shapes through the private box and diamond helpers; the risk-target
 * builder then overlays nested red and white squares or diamonds. Each Graphics and brush is
 * disposed before its bitmap is added to the list.
 */
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.DataStructures;

namespace Selledor.Baseline.GUI.Common
{
	public class IconProvider
	{
		public static void CreateSmallIconsForProject(
			ImageList imageList,
			Color taskColor,
			Color milestoneColor,
			Color colorSummary)
		{
			// summary image
			Bitmap sumBitmap = new Bitmap(16, 16);
			Brush sumBrush = new SolidBrush(colorSummary);
			Graphics sumGrfx = Graphics.FromImage(sumBitmap);
			// Clearing to the list's transparent color keeps the unpainted corners see-through;
			// the milestone bitmap skips this and keeps a new Bitmap's all-transparent pixels.
			sumGrfx.Clear(imageList.TransparentColor);
			DrawSmallRoundedRect(sumGrfx, 2, 2, 12, 12, Pens.Black, sumBrush);
			sumGrfx.Dispose();
			sumBrush.Dispose();
			imageList.Images.Add(sumBitmap);

			// milestone image
			Bitmap mBitmap = new Bitmap(16, 16);
			Brush mBrush = new SolidBrush(milestoneColor);
			Graphics mGrfx = Graphics.FromImage(mBitmap);
			DrawSmallRoundedRombo(mGrfx, 3, 3, 10, 10, Pens.Black, mBrush);
			mGrfx.Dispose();
			mBrush.Dispose();
			imageList.Images.Add(mBitmap);

			// standard activity image
			Bitmap taskBitmap = new Bitmap(16, 16);
			Brush taskBrush = new SolidBrush(taskColor);
			Graphics taskGrfx = Graphics.FromImage(taskBitmap);
			taskGrfx.Clear(imageList.TransparentColor);
			// An 11-pixel box, one pixel narrower than the summary's, so the border runs from 2 to
			// 13 instead of 2 to 14.
			DrawSmallRoundedRect(taskGrfx, 2, 2, 11, 11, Pens.Black, taskBrush);
			taskGrfx.Dispose();
			taskBrush.Dispose();
			imageList.Images.Add(taskBitmap);
		}

		public static void CreateSmallIconsWithRiskTargetForProject(
			ImageList imageList,
			Color taskColor,
			Color milestoneColor,
			Color colorSummary)
		{
			// summary image
			Bitmap sumBitmap = new Bitmap(16, 16);
			Brush sumBrush = new SolidBrush(colorSummary);
			Graphics sumGrfx = Graphics.FromImage(sumBitmap);
			sumGrfx.Clear(imageList.TransparentColor);
			DrawSmallRoundedRect(sumGrfx, 2, 2, 12, 12, Pens.Black, sumBrush);
			// add risk target
			sumGrfx.FillRectangle(Brushes.Red, 4, 4, 9, 9);
			// With the red 9x9 fill above, each fill shrinks by one pixel per side: red 4..12,
			// white 5..11, red 6..10, white 7..9, then a single red pixel at 8,8, giving a
			// bullseye centred in the summary box.
			sumGrfx.FillRectangle(Brushes.White, 5, 5, 7, 7);
			sumGrfx.FillRectangle(Brushes.Red, 6, 6, 5, 5);
			sumGrfx.FillRectangle(Brushes.White, 7, 7, 3, 3);
			sumGrfx.FillRectangle(Brushes.Red, 8, 8, 1, 1);

			sumGrfx.Dispose();
			sumBrush.Dispose();
			imageList.Images.Add(sumBitmap);

			// milestone image
			Bitmap mBitmap = new Bitmap(16, 16);
			Brush mBrush = new SolidBrush(milestoneColor);
			Graphics mGrfx = Graphics.FromImage(mBitmap);
			DrawSmallRoundedRombo(mGrfx, 3, 3, 10, 10, Pens.Black, mBrush);
			// add risk target
			DrawSmallRoundedRombo(mGrfx, 5, 5, 6, 6, Pens.Red, Brushes.Red);
			// Diamonds of width 6, 4 and 2 at offsets 5, 6 and 7 all put their tips at pixels 7
			// and 8, the same centre as the milestone drawn at 3 with width 10.
			DrawSmallRoundedRombo(mGrfx, 6, 6, 4, 4, Pens.White, Brushes.White);
			DrawSmallRoundedRombo(mGrfx, 7, 7, 2, 2, Pens.Red, Brushes.Red);
			mGrfx.Dispose();
			mBrush.Dispose();
			imageList.Images.Add(mBitmap);

			// standard activity image
			Bitmap taskBitmap = new Bitmap(16, 16);
			Brush taskBrush = new SolidBrush(taskColor);
			Graphics taskGrfx = Graphics.FromImage(taskBitmap);
			taskGrfx.Clear(imageList.TransparentColor);
			DrawSmallRoundedRect(taskGrfx, 2, 2, 11, 11, Pens.Black, taskBrush);
			// add risk target
			taskGrfx.FillRectangle(Brushes.Red, 4, 4, 8, 8);
			// The even 8x8 start gives rings 4..11, 5..10, 6..9 and 7..8 with no single centre
			// pixel, centred on the task box spanning 2..13.
			taskGrfx.FillRectangle(Brushes.White, 5, 5, 6, 6);
			taskGrfx.FillRectangle(Brushes.Red, 6, 6, 4, 4);
			taskGrfx.FillRectangle(Brushes.White, 7, 7, 2, 2);
			taskGrfx.Dispose();
			taskBrush.Dispose();
			imageList.Images.Add(taskBitmap);
		}


		private static void DrawSmallRoundedRect(Graphics grfx,
			int x, int y, int width, int height, Pen penBorder, Brush brushFill)
		{
			int x1 = x + width;
			int y1 = y + height;

			// The fill covers x+1 to x+width-1, inside the border. Each edge stops one pixel short
			// of the corners, leaving them unpainted so the box looks rounded. For example, x=2
			// and width=12 give a fill of 3..13 and borders at 2 and 14.
			grfx.FillRectangle(brushFill, x + 1, y + 1, width - 1, height - 1);

			grfx.DrawLine(penBorder, x + 1, y, y1 - 1, y);
			grfx.DrawLine(penBorder, x + 1, y1, y1 - 1, y1);
			grfx.DrawLine(penBorder, x, y + 1, x, y1 - 1);
			grfx.DrawLine(penBorder, x1, y + 1, x1, y1 - 1);
		}

		private static void DrawSmallRoundedRombo(Graphics grfx,
			int x, int y, int width, int height,
			Pen penBorder, Brush brushFill)
		{
			// round off the edges of the quad
			int x1 = x + width - 1;
			int y1 = y + height - 1;

			// Two points per tip flatten each corner of the diamond into a two-pixel edge. For
			// example, x=3 and width=10 give top tips at 7 and 8 on row 3 and right tips on column
			// 12.
			Point[] points = {
							new Point(x + width / 2 - 1, y),
							new Point(x + width / 2, y),
							new Point(x1, y + height / 2 - 1),
							new Point(x1, y + height / 2),
							new Point(x + width / 2, y1),
							new Point(x + width / 2 - 1, y1),
							new Point(x, y + height / 2),
							new Point(x, y + height / 2 - 1)
			};

			// Filling before outlining lets the border pen draw over the fill's edge.
			grfx.FillPolygon(brushFill, points);
			grfx.DrawPolygon(penBorder, points);
		}
	}
}
