/*
 * Draws one item's pair of horizontal bars and, when asked, a text label centred over each half.
 * The right bar uses the negative colour and the left bar the positive colour, each filled with a
 * brush from the caller's getItemBrush factory. Each label shows either a cost/duration amount
 * from the relative percentage, or a number derived from the total percentages and item.Value and
 * formatted with the given format string. Both labels take their vertical placement from leftRect,
 * so the two rectangles are expected to share a row.
 */
using System;
using System.Drawing;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.Pareto.GenericControl
{
    class ParetoControlHelper
    {
        /// <summary>
        /// This method isn't refactored, it is just put in this place to atone this package dependencies
        /// </summary>
        public void DrawParetoBars(WeightedParetoControl.WeightedParetoItem item, int i, Graphics g, Font theFont, StringFormat sf, String format, Rectangle rightRect, Rectangle leftRect, int middlePoint, int horizontalStartPosition, bool drawPercentages, bool displayCostOrDuration, double data_Percentage, double data_RelativeNegativePercentage, double data_TotalNegativePercentage, double data_RelativePositivePercentage, double data_TotalPositivePercentage, Color negativeColor, Color positiveColor, NumberValueHandler costValueHandler, Func<Rectangle, int, WeightedParetoControl.WeightedParetoItem, Color, int, LinearGradientBrush> getItemBrush)
        {
            //Draw Right bar
            if (rightRect.Width > 0)
            {
                // The factory gets the negative colour and an offset of -20; the brush is disposed
                // right after the rounded fill.
                LinearGradientBrush rightBrotche = getItemBrush(rightRect, i, item, negativeColor, -20);
                SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, rightBrotche, rightRect, 5, false, true);
                rightBrotche.Dispose();
            }

            //Draw the right percentage
            if (drawPercentages)
            {
                String toDraw = "";
                if (displayCostOrDuration)
                {
                    if (item.CostOrDuration.HasValue)
                    {
                        // Cost/duration mode scales the item's amount by the relative negative
                        // share, e.g. 0.25 × 400 = 100, then formats it through the value handler;
                        // items without an amount show "-".
                        costValueHandler.LoadValue(data_RelativeNegativePercentage * item.CostOrDuration.Value);
                        toDraw = costValueHandler.ConvertToString();
                    }
                    else
                    {
                        toDraw = "-";
                    }
                }
                else
                {
                    double aux = 0;
                    if (!Double.IsNaN(data_TotalNegativePercentage))
                    {
                        // A Value of -1 stands for no value, so the raw total share is shown;
                        // otherwise the total share is taken as a fraction of the item's
                        // percentage and applied to Value, e.g. 0.3 / 0.6 × 50 = 25.
                        if (item.Value != -1)
                        {
                            aux = (data_TotalNegativePercentage / data_Percentage) * item.Value;
                        }
                        else
                        {
                            aux = data_TotalNegativePercentage;
                        }
                    }
                    else if (Double.IsNaN(data_TotalPositivePercentage) && !Double.IsNaN(data_Percentage))
                    {
                        // Reached only when both side totals are NaN but the percentage is not:
                        // the percentage is split evenly, so with a Value this reduces to Value /
                        // 2. If the percentage is NaN as well, aux stays 0.
                        if (item.Value != -1)
                        {
                            aux = ((data_Percentage / 2) / data_Percentage) * item.Value;
                        }
                        else
                        {
                            aux = data_Percentage / 2;
                        }
                    }
                    toDraw = aux.ToString(format);
                }

                SizeF size = g.MeasureString(toDraw, theFont);
                float width = size.Width;

                // Centres the label on half the span from horizontalStartPosition to middlePoint,
                // measured from the right bar's left edge; the integer halving drops the remainder
                // on odd spans.
                float x = (rightRect.X) + ((middlePoint - horizontalStartPosition) / 2) - width / 2;
                RectangleF r = new RectangleF(x, leftRect.Top, width, leftRect.Height);

                // r covers the full row height for DrawString with the caller's StringFormat,
                // while r2 is only the text height, centred vertically, and holds the translucent
                // backdrop and its grey border.
                RectangleF r2 = new RectangleF(x, leftRect.Top + (leftRect.Height - size.Height) / 2, width, size.Height);
                using (Brush b = new SolidBrush(Color.FromArgb(150, 250, 250, 250)))
                {
                    g.FillRectangle(b, r2);
                }
                using (var cp = new Pen(Color.FromArgb(120, 200, 200, 200)))
                {
                    g.DrawRectangle(cp, r2.Left, r2.Top, r2.Width, r2.Height);
                }
                g.DrawString(toDraw, theFont, Brushes.Black, r, sf);
            }
            //****Draw Left bar
            if (leftRect.Width > 0)
            {
                // Mirrors the right bar with the positive colour and an offset of +20.
                LinearGradientBrush leftBrotche = getItemBrush(leftRect, i, item, positiveColor, 20);
                SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, leftBrotche, leftRect, 5, true, false);
                leftBrotche.Dispose();
            }



            //Draw the left percentage
            if (drawPercentages)
            {
                String toDraw = "";
                if (displayCostOrDuration)
                {
                    if (item.CostOrDuration.HasValue)
                    {
                        costValueHandler.LoadValue(data_RelativePositivePercentage * item.CostOrDuration.Value);
                        toDraw = costValueHandler.ConvertToString();
                    }
                    else
                    {
                        toDraw = "-";
                    }
                }
                else
                {
                    double aux = 0;
                    if (!Double.IsNaN(data_TotalPositivePercentage))
                    {
                        if (item.Value != -1)
                        {
                            // Same rules as the right label with the positive and negative totals
                            // swapped.
                            aux = (data_TotalPositivePercentage / data_Percentage) * item.Value;
                        }
                        else
                        {
                            aux = data_TotalPositivePercentage;
                        }
                    }
                    else if (Double.IsNaN(data_TotalNegativePercentage) && !Double.IsNaN(data_Percentage))
                    {
                        if (item.Value != -1)
                        {
                            aux = ((data_Percentage / 2) / data_Percentage) * item.Value;
                        }
                        else
                        {
                            aux = data_Percentage / 2;
                        }
                    }
                    toDraw = aux.ToString(format);
                }

                SizeF size = g.MeasureString(toDraw, theFont);
                float width = size.Width;

                // Unlike the right label, this one is centred from horizontalStartPosition rather
                // than from the bar's own edge.
                float x = horizontalStartPosition + ((middlePoint - horizontalStartPosition) / 2) - width / 2;
                RectangleF r = new RectangleF(x, leftRect.Top, width, leftRect.Height);

                RectangleF r2 = new RectangleF(x, leftRect.Top + (leftRect.Height - size.Height) / 2, width, size.Height);
                using (Brush b = new SolidBrush(Color.FromArgb(150, 250, 250, 250)))
                {
                    g.FillRectangle(b, r2);
                }
                using (var cp = new Pen(Color.FromArgb(120, 200, 200, 200)))
                {
                    g.DrawRectangle(cp, r2.Left, r2.Top, r2.Width, r2.Height);
                }
                g.DrawString(toDraw, theFont, Brushes.Black, r, sf);
            }
        }
    }
}
