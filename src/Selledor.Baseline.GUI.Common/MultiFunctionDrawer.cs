using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Draws multiple functions (line graphs).
    /// </summary>
    public class MultiFunctionDrawer
    {
        /// <summary>
        /// Draws the specified functions. The limit is based on percentage of max x and y.
        /// </summary>
        /// <param name="functions">Functions.</param>
        /// <param name="color">Color.</param>
        /// <param name="drawingRectangle">Drawing rectangle.</param>
        /// <param name="penWidth">Pen width.</param>
        /// <param name="minX">Minimum x.</param>
        /// <param name="maxX">Max x.</param>
        /// <param name="minY">Minimum y.</param>
        /// <param name="maxY">Max y.</param>
        public static List<GraphicsPath> DrawFunctions(List<FunctionDefinition.IFunctionDefinition> functions, 
                                                       Color color, 
                                                       Rectangle drawingRectangle, 
                                                       float penWidth,
                                                       double minX,
                                                       double maxX,
                                                       double minY,
                                                       double maxY)
        {
            List<GraphicsPath> paths = new List<GraphicsPath>();
            foreach(FunctionDefinition.IFunctionDefinition functionDefinition in functions)
            {
                // Each function gets its own sub-rectangle from its first and last points, so
                // functions sharing one range line up in the same drawing area.
                Rectangle graphicsRectangleForPenWidth = new Rectangle();
                //check to ensure we don't divide by zero error
                double xRatio = functionDefinition.GetLastX() - functionDefinition.GetFirstX();
                double maxXRatio = maxX - minX;
                double yRatio = functionDefinition.GetLastY() - functionDefinition.GetFirstY();
                double maxYRatio = maxY - minY;
                // A zero overall range on either axis would divide by zero, so every function is
                // skipped and an empty list comes back.
                if ((maxXRatio != 0) && (maxYRatio != 0))
                {
                    // Scale each function's first and last point into pixel space. For example,
                    // with a drawing rectangle of X=10 and Width=200, a range of 0..100 and a
                    // function from 25 to 75, this gives X=60 and Width=100.
                    graphicsRectangleForPenWidth.X = (int)Math.Round(drawingRectangle.X + ((functionDefinition.GetFirstX() - minX) * drawingRectangle.Width / maxXRatio));
                    graphicsRectangleForPenWidth.Width = (int)Math.Round(xRatio * drawingRectangle.Width / maxXRatio);
                    graphicsRectangleForPenWidth.Y = (int)Math.Round(drawingRectangle.Top + ((functionDefinition.GetFirstY() - minY) * drawingRectangle.Height / maxYRatio));
                    graphicsRectangleForPenWidth.Height = (int)Math.Round(yRatio * drawingRectangle.Height / maxYRatio);

                    //it is technically an exception to divide by zero, but it is a valid use case, so we work around it
                    if (graphicsRectangleForPenWidth.Width != 0)
                    {
                        paths.Add(FunctionDrawer.DrawFunction(functionDefinition, color, graphicsRectangleForPenWidth, penWidth));
                    }
                    else
                    {
                        //if the line is vertical, then the graphics rectangle is a flat rectangle, so it's impossible to draw a 
                        //function... but we can draw a line
                        GraphicsPath path = new GraphicsPath();
                        // The line runs from Y to Bottom, which is Y plus the scaled height, so
                        // its length follows the function's y span.
                        path.AddLine(new Point(graphicsRectangleForPenWidth.X,graphicsRectangleForPenWidth.Y), new Point(graphicsRectangleForPenWidth.X,graphicsRectangleForPenWidth.Bottom)); 
                        paths.Add(path);
                        
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// Draws the specified functions.
        /// </summary>
        /// <param name="functions">Functions.</param>
        /// <param name="color">Color.</param>
        /// <param name="drawingRectangle">Drawing rectangle.</param>
        /// <param name="penWidth">Pen width.</param>
        public static List<GraphicsPath> DrawFunctions(List<FunctionDefinition.IFunctionDefinition> functions, 
                                                       Color color, 
                                                       Rectangle drawingRectangle, 
                                                       float penWidth)
        {
            // Start from the extreme opposites so that the first function's values always replace
            // them. With an empty list, max minus min is negative rather than zero, but the loop
            // over the empty list in the other overload still returns an empty result.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;
            foreach (FunctionDefinition.IFunctionDefinition functionDefinition in functions)
            {
                // Both ends are compared, because a function's last value may be smaller than its
                // first.
                minX = Math.Min(functionDefinition.GetLastX(),Math.Min(functionDefinition.GetFirstX(),minX));
                maxX = Math.Max(functionDefinition.GetLastX(),Math.Max(functionDefinition.GetFirstX(),maxX));
                minY = Math.Min(functionDefinition.GetLastY(),Math.Min(functionDefinition.GetFirstY(),minY));
                maxY = Math.Max(functionDefinition.GetLastY(),Math.Max(functionDefinition.GetFirstY(),maxY));
            }
            // The range is the union of all functions' end points, so together they fill the
            // drawing rectangle.
            return DrawFunctions(functions, color, drawingRectangle, penWidth, minX, maxX, minY, maxY);
        }
    }
 }
