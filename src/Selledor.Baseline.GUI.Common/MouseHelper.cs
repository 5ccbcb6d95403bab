/*
 * Routes mouse input from a WinForms UserControl to the graphic primitives of a
 * GraphicRepresentation. Each event is hit-tested against the primitive list from its last entry
 * to its first, so the last listed clickable under the cursor wins. The down, move and up handlers
 * share state: the screen position of the press, the pressed element, the element being dragged,
 * and a right-button linking gesture. That gesture runs from a press on a linkable source, through
 * moves that pick a candidate target, to a release that raises the link. Element notifications go
 * first to the helper's subscribers and then back to the primitive itself, while the line, line
 * path, fillable rectangle and polygon raisers only forward to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


using Selledor.Baseline.GUI.Common.GraphicalRepresentation;
using Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Every handler reads the primitive list from the GraphicRepresentation, so one must be set
    /// before the control delivers its first mouse event.
    /// </summary>
    public class MouseHelper : IDisposable
    {
        /// <summary>
        /// Plain sender-and-args shape, also reused for ElementLinkFinished, which is raised with
        /// the helper itself as sender.
        /// </summary>
        public delegate void NothingMouseLeftClickCallBack(object sender, EventArgs e);

        public event NothingMouseLeftClickCallBack NothingMouseLeftClick;

        /// <summary>
        /// Raised by a left release that lands on no clickable primitive, with the control passed
        /// as sender rather than the helper.
        /// </summary>
        protected virtual void OnNothingMouseLeftClick(object sender, MouseEventArgs e)
        {
            if (NothingMouseLeftClick != null)
            {
                NothingMouseLeftClick(sender, e);
            }
        }


        private UserControl _control;
        private GraphicRepresentation _graphics;
        /// <summary>
        /// Primitive pressed with the left button; it receives ElementMove on each drag move and is
        /// cleared at every press and release.
        /// </summary>
        private GraphicPrimitive _elementMoved = null;
        /// <summary>
        /// Primitive the cursor is currently over for hover tracking, or null; it pairs each
        /// ElementMouseEnter with a later ElementMouseLeave.
        /// </summary>
        private GraphicPrimitive _elementMouseMove = null;
        /// <summary>
        /// Primitive pressed with either button; it receives ElementMouseUp on release wherever the
        /// cursor is released.
        /// </summary>
        private GraphicPrimitive _elementClicked = null;
        /// <summary>
        /// Source of a right-button link gesture, set at the press only when the topmost clickable
        /// under the cursor is linkable and reports IsLinkeable.
        /// </summary>
        private ILinkeableGraphicPrimitive _elementLinked = null;
        /// <summary>
        /// Current candidate target while dragging a link; it never equals the source and is
        /// swapped or cleared as the cursor moves.
        /// </summary>
        private ILinkeableGraphicPrimitive _elementToBeLinked = null;
        /// <summary>
        /// Becomes true on the first move after the right press that armed linking; only then does
        /// release try to link and raise ElementLinkFinished.
        /// </summary>
        private bool _linking = false;
        /// <summary>
        /// Armed by a right press on a linkable source and cleared on release; while set, moves
        /// feed link tracking instead of hover tracking.
        /// </summary>
        private bool _isGoingToLink = false;

        /// <summary>
        /// Set by a left press on a clickable and cleared on release; while true, moves raise
        /// ElementMove and hover enter or leave events are not produced.
        /// </summary>
        private bool _movingElement = false;
        /// <summary>
        /// Pointer X and the pressed primitive's Location.X, captured together at the left press.
        /// </summary>
        private int _horizontalPosition;
        private int _originalHorizontalElementPosition;

        /// <summary>
        /// Set by the owner and read only at a right release that completes a link, where true
        /// raises ElementInternalLink instead of ElementLink.
        /// </summary>
        private bool _controlPressed = false;


        public bool ControlPressed
        {
            get
            {
                return _controlPressed;
            }
            set
            {
                _controlPressed = value;
            }
        }

        /// <summary>
        /// Assigning a control moves all five mouse subscriptions from the old control to the new
        /// one.
        /// </summary>
        public UserControl Control
        {
            get
            {
                return _control;
            }

            set
            {
                if (_control != value)
                {
                    if (_control != null)
                    {
                        // Each new delegate instance compares equal to the one added earlier,
                        // because it has the same target and method, so these removals detach the
                        // original handlers.
                        _control.MouseDown -= new MouseEventHandler(_gantt_MouseDown);
                        _control.MouseMove -= new MouseEventHandler(_gantt_MouseMove);
                        _control.MouseUp -= new MouseEventHandler(_gantt_MouseUp);
                        _control.MouseDoubleClick -= new MouseEventHandler(_control_MouseDoubleClick);
                        _control.MouseLeave -= new System.EventHandler(_control_MouseLeave);
                    }
                }

                _control = value;
                _control.MouseDown += new MouseEventHandler(_gantt_MouseDown);
                _control.MouseUp += new MouseEventHandler(_gantt_MouseUp);
                _control.MouseMove += new MouseEventHandler(_gantt_MouseMove);
                _control.MouseDoubleClick += new MouseEventHandler(_control_MouseDoubleClick);
                _control.MouseLeave += new System.EventHandler(_control_MouseLeave);

            }
        }

        /// <summary>
        /// When the cursor leaves the control, the hovered element would otherwise never get its
        /// leave notification, because no further moves arrive.
        /// </summary>
        private void _control_MouseLeave(object sender, EventArgs e)
        {
            if (_elementMouseMove != null)
            {
                // Synthesised arguments with no button and location (-1,-1), so receivers get a
                // point outside the control's client area.
                MouseEventArgs me = new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0);
                OnElementMouseLeave(_elementMouseMove, me);
                _elementMouseMove = null;
            }

        }

        /// <summary>
        /// Only the last listed clickable containing the point gets the double-click; the search
        /// stops at the first match.
        /// </summary>
        private void _control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            IList<GraphicPrimitive> primitives = _graphics.GetPrimitives();
            for (int i = 0; i < primitives.Count; i++)
            {
                // Index Count-1-i walks the list backwards; with three primitives, i = 0,1,2
                // visits indices 2,1,0.
                GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                if (primitive is IClickable)
                {
                    if ((primitive as IClickable).Contains(e.Location))
                    {
                        OnElementDoubleClick(primitive, e);
                        return;

                    }
                }
            }
        }

        /// <summary>
        /// Three modes, chosen in this order: dragging an element, tracking a link gesture, or
        /// plain hover tracking that produces enter, move and leave notifications.
        /// </summary>
        private void _gantt_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_movingElement)
            {
                if (!_isGoingToLink)
                {
                    bool contained = false;
                    IList<GraphicPrimitive> primitives = _graphics.GetCopyOfPrimitives();
                    for (int i = 0; i < primitives.Count; i++)
                    {
                        GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                        if (primitive is IClickable)
                        {
                            if ((primitive as IClickable).Contains(e.Location))
                            {
                                contained = true;
                                // Hover transitions: nothing hovered gives Enter, a different
                                // primitive gives Leave on the old one then Enter on the new, and
                                // the same primitive gives Move.
                                if (_elementMouseMove == null)
                                {
                                    OnElementMouseEnter(primitive, e);
                                }
                                else if (_elementMouseMove != primitive)
                                {
                                    OnElementMouseLeave(_elementMouseMove, e);
                                    OnElementMouseEnter(primitive, e);
                                }
                                else
                                {
                                    OnElementMouseMove(primitive, e);
                                }

                                _elementMouseMove = primitive;
                                break;
                            }
                        }

                    }

                    // The cursor is over no clickable, so the previously hovered primitive is told
                    // it was left.
                    if (!contained && _elementMouseMove != null)
                    {
                        OnElementMouseLeave(_elementMouseMove, e);
                        _elementMouseMove = null;
                    }
                }
                else
                {
                    // _positionClicked and Control.MousePosition are both screen coordinates, so
                    // any one-pixel move after the press starts linking; for example, a press at
                    // (400,300) and a move to (401,300). Once _linking is set, later moves
                    // continue even if the cursor returns to the press point.
                    if (_positionClicked != System.Windows.Forms.Control.MousePosition || _linking)
                    {
                        _linking = true;

                        // Raised on every move while linking, not only on the first one.
                        OnElementLinkStarted(_elementLinked, e);

                        //check if there is an element to link
                        bool contained = false;
                        IList<GraphicPrimitive> primitives = _graphics.GetPrimitives();
                        for (int i = 0; i < primitives.Count; i++)
                        {
                            GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                            if (primitive is IClickable && primitive is ILinkeableGraphicPrimitive)
                            {
                                // The source is excluded, so hovering back over it counts as
                                // having no candidate.
                                if (primitive != _elementLinked && (primitive as IClickable).Contains(e.Location))
                                {
                                    contained = true;
                                    // Switching directly from one candidate to another abandons
                                    // the old one before the new one is announced.
                                    if (_elementToBeLinked != primitive && _elementToBeLinked != null)
                                    {
                                        OnElementPossibleLinkAbandoned(_elementLinked, _elementToBeLinked);
                                    }

                                    // Raised on every move over a candidate, including repeated
                                    // moves over the same one.
                                    OnElementPossibleLink(_elementLinked, primitive as ILinkeableGraphicPrimitive);
                                    _elementToBeLinked = primitive as ILinkeableGraphicPrimitive;
                                    break;
                                }
                            }

                        }

                        // Leaving all candidates abandons the last one, so each PossibleLink run
                        // ends in an Abandoned or a completed link.
                        if (!contained && _elementToBeLinked != null)
                        {
                            OnElementPossibleLinkAbandoned(_elementLinked, _elementToBeLinked);
                            _elementToBeLinked = null;
                        }
                    }
                }
            }
            else
            {
                if (_elementMoved != null)
                {
                    // Compares screen positions, so the drag only reports moves once the cursor
                    // has left the exact press point.
                    if (_positionClicked != System.Windows.Forms.Control.MousePosition)
                    {
                        OnElementMove(_elementMoved, e);
                    }
                }
            }
        }

        /// <summary>
        /// The order on release is button-specific click or link events, then ElementMouseUp for
        /// the pressed element, then ElementLinkFinished, then the gesture state is reset.
        /// </summary>
        private void _gantt_MouseUp(object sender, MouseEventArgs e)
        {
            // Dragging ends on any button release, before any events are raised.
            _movingElement = false;
            _elementMoved = null;
            if (e.Button == MouseButtons.Right)
            {
                IList<GraphicPrimitive> primitives = _graphics.GetPrimitives();
                for (int i = 0; i < primitives.Count; i++)
                {
                    GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                    if (primitive is IClickable)
                    {
                        if ((primitive as IClickable).Contains(e.Location))
                        {
                            // When a link gesture is active, a right release links instead of
                            // right-clicking; a hit that is not linkable or fails CanLinkTo keeps
                            // searching primitives further back in the list.
                            if (_linking)
                            {
                                if (primitive is ILinkeableGraphicPrimitive)
                                {
                                    // _elementLinked is non-null here, because _linking is only
                                    // set while _isGoingToLink is armed, and arming also sets the
                                    // source.
                                    if (_elementLinked.CanLinkTo(primitive as ILinkeableGraphicPrimitive))
                                    {
                                        if (_controlPressed)
                                        {
                                            OnElementInternalLink(_elementLinked, primitive as ILinkeableGraphicPrimitive);
                                        }
                                        else
                                        {
                                            OnElementLink(_elementLinked, primitive as ILinkeableGraphicPrimitive);
                                        }
                                        // Only the first acceptable target is linked; an active
                                        // gesture that finds none raises no right-click either.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                OnElementMouseRightClick(primitive, e);
                                break;
                            }
                        }
                    }
                }
                // The cursor is reset after every right release, whether or not a link or click
                // happened.
                Control.Cursor = Cursors.Default;


            }
            else if (e.Button == MouseButtons.Left)
            {
                // A left click is reported on release over whatever clickable is under the cursor
                // then, even if the press started elsewhere or the element was dragged.
                bool contained = false;
                IList<GraphicPrimitive> primitives = _graphics.GetCopyOfPrimitives();
                for (int i = 0; i < primitives.Count; i++)
                {
                    GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                    if (primitive is IClickable)
                    {
                        if ((primitive as IClickable).Contains(e.Location))
                        {
                            contained = true;

                            OnElementMouseLeftClick(primitive, e);

                            break;
                        }
                    }
                }
                if (!contained)
                {
                    OnNothingMouseLeftClick(_control, e);
                }
            }
            // The element pressed at mouse-down gets its mouse-up even when released over another
            // primitive or over nothing.
            if (_elementClicked != null)
                OnElementMouseUp(_elementClicked, e);

            _isGoingToLink = false;
            // ElementLinkFinished is raised only if the cursor moved during the gesture, whether
            // or not a link was made.
            if (_linking)
            {
                OnElementLinkFinished(EventArgs.Empty);
            }

            // Resetting all gesture state here means each press starts clean; a right press and
            // release without moving never raises any link event.
            _linking = false;
            _elementLinked = null;
            _elementClicked = null;


        }



        /// <summary>
        /// Screen coordinates of the last press, used by the move handler as the threshold for
        /// starting a drag or a link.
        /// </summary>
        Point _positionClicked;
        private void _gantt_MouseDown(object sender, MouseEventArgs e)
        {
            // Control.MousePosition is in screen coordinates, whereas hit tests below use
            // e.Location, which is in client coordinates.
            _positionClicked = System.Windows.Forms.Control.MousePosition;
            _elementMoved = null;
            _elementClicked = null;
            // A left press on a clickable arms dragging and records it as pressed; a press on
            // nothing leaves both cleared.
            if (e.Button == MouseButtons.Left)
            {
                IList<GraphicPrimitive> primitives = _graphics.GetCopyOfPrimitives();
                for (int i = 0; i < primitives.Count; i++)
                {
                    GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                    if (primitive is IClickable)
                    {
                        if ((primitive as IClickable).Contains(e.Location))
                        {
                            _movingElement = true;
                            _horizontalPosition = e.Location.X;
                            _originalHorizontalElementPosition = primitive.Location.X;
                            _elementMoved = primitive;
                            OnElementMouseDown(primitive, e);
                            _elementClicked = primitive;
                            return;
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                IList<GraphicPrimitive> primitives = _graphics.GetPrimitives();
                for (int i = 0; i < primitives.Count; i++)
                {
                    GraphicPrimitive primitive = primitives[primitives.Count - 1 - i];
                    // For each primitive, the linkable check runs before the return below, so the
                    // source is set only when the first clickable containing the point is itself
                    // linkable and IsLinkeable; clickables further back in the list are never
                    // reached.
                    if (primitive is IClickable && primitive is ILinkeableGraphicPrimitive)
                    {
                        if ((primitive as ILinkeableGraphicPrimitive).IsLinkeable() && (primitive as IClickable).Contains(e.Location))
                        {
                            _isGoingToLink = true;
                            _elementLinked = primitive as ILinkeableGraphicPrimitive;
                        }
                    }
                    // A right press on any clickable also raises ElementMouseDown, so the source
                    // of a link sees a mouse-down before the gesture begins.
                    if (primitive is IClickable)
                    {
                        if ((primitive as IClickable).Contains(e.Location))
                        {
                            OnElementMouseDown(primitive, e);
                            _elementClicked = primitive;
                            return;
                        }
                    }
                }
            }

        }



        /// <summary>
        /// Shared signature for the element notifications, carrying the hit primitive and the
        /// original mouse arguments.
        /// </summary>
        public delegate void ElementMoveCallBack(GraphicPrimitive primitive, MouseEventArgs e);
        public delegate void ElementLinkStartedCallBack(ILinkeableGraphicPrimitive source, MouseEventArgs e);
        /// <summary>
        /// Source and target of a link; it is also used for candidate and abandoned notifications
        /// during the drag.
        /// </summary>
        public delegate void ElementLinkCallBack(ILinkeableGraphicPrimitive source, ILinkeableGraphicPrimitive target);

        /// <summary>
        /// Raised once per gesture at release, after the link events, with the helper as sender.
        /// </summary>
        public event NothingMouseLeftClickCallBack ElementLinkFinished;

        public event ElementLinkStartedCallBack ElementLinkStarted;
        public event ElementLinkCallBack ElementLink;
        public event ElementLinkCallBack ElementPossibleLink;
        public event ElementLinkCallBack ElementPossibleLinkAbandoned;
        public event ElementLinkCallBack ElementInternalLink;
        public event ElementMoveCallBack ElementMouseRightClick;
        public event ElementMoveCallBack ElementMouseLeftClick;
        public event ElementMoveCallBack ElementMouseDoubleClick;
        public event ElementMoveCallBack ElementMouseDown;
        public event ElementMoveCallBack ElementMouseUp;
        public event ElementMoveCallBack ElementMouseEnter;
        public event ElementMoveCallBack ElementMouseLeave;
        public event ElementMoveCallBack ElementMouseMove;
        public event ElementMoveCallBack ElementMove;

        protected virtual void OnElementLinkStarted(ILinkeableGraphicPrimitive source, MouseEventArgs e)
        {
            if (ElementLinkStarted != null)
            {
                ElementLinkStarted(source, e);
            }

        }

        protected virtual void OnElementLinkFinished(EventArgs e)
        {
            if (ElementLinkFinished != null)
            {
                ElementLinkFinished(this, e);
            }
        }

        protected virtual void OnElementLink(ILinkeableGraphicPrimitive source, ILinkeableGraphicPrimitive target)
        {
            if (ElementLink != null)
            {
                ElementLink(source, target);
            }
        }

        protected virtual void OnElementInternalLink(ILinkeableGraphicPrimitive source, ILinkeableGraphicPrimitive target)
        {
            if (ElementInternalLink != null)
            {
                ElementInternalLink(source, target);
            }
        }

        protected virtual void OnElementPossibleLink(ILinkeableGraphicPrimitive source, ILinkeableGraphicPrimitive target)
        {
            if (ElementPossibleLink != null)
            {
                ElementPossibleLink(source, target);
            }
        }

        protected virtual void OnElementPossibleLinkAbandoned(ILinkeableGraphicPrimitive source, ILinkeableGraphicPrimitive target)
        {
            if (ElementPossibleLinkAbandoned != null)
            {
                ElementPossibleLinkAbandoned(source, target);
            }
        }

        /// <summary>
        /// Element raisers call subscribers first and then the primitive's own handler with the
        /// helper as sender, so the primitive reacts after external listeners.
        /// </summary>
        protected virtual void OnElementDoubleClick(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseDoubleClick != null)
            {
                ElementMouseDoubleClick(primitive, e);
            }
            // Called even when no one subscribes, so primitives still receive their notification.
            primitive.OnElementDoubleClick(this, e);
        }

        protected virtual void OnElementMouseLeftClick(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseLeftClick != null)
            {
                ElementMouseLeftClick(primitive, e);
            }
            primitive.OnElementMouseLeftClick(this, e);
        }

        protected virtual void OnElementMove(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMove != null)
            {
                ElementMove(primitive, e);
            }
            primitive.OnElementMove(this, e);
        }

        protected virtual void OnElementMouseMove(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseMove != null)
            {
                ElementMouseMove(primitive, e);
            }
            primitive.OnElementMouseMove(this, e);
        }

        protected virtual void OnElementMouseLeave(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseLeave != null)
            {
                ElementMouseLeave(primitive, e);
            }
            primitive.OnElementMouseLeave(this, e);
        }

        protected virtual void OnElementMouseEnter(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseEnter != null)
            {
                ElementMouseEnter(primitive, e);
            }
            primitive.OnElementMouseEnter(this, e);
        }

        protected virtual void OnElementMouseUp(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseUp != null)
            {
                ElementMouseUp(primitive, e);
            }
            primitive.OnElementMouseUp(this, e);
        }

        protected virtual void OnElementMouseDown(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseDown != null)
            {
                ElementMouseDown(primitive, e);
            }
            primitive.OnElementMouseDown(this, e);
        }

        protected virtual void OnElementMouseRightClick(GraphicPrimitive primitive, MouseEventArgs e)
        {
            if (ElementMouseRightClick != null)
            {
                ElementMouseRightClick(primitive, e);
            }
            primitive.OnElementMouseRightClick(this, e);
        }

        /// <summary>
        /// Line, line path, fillable rectangle and polygon raisers are internal and only invoke
        /// their event; unlike the element raisers, they do not call back into the primitive.
        /// </summary>
        public delegate void LineMoveCallBack(GLine line, MouseEventArgs e);

        public event LineMoveCallBack LineMove;
        public event LineMoveCallBack LineMouseMove;
        public event LineMoveCallBack LineMouseRightClick;
        public event LineMoveCallBack LineMouseLeave;
        public event LineMoveCallBack LineMouseEnter;
        public event LineMoveCallBack LineMouseUp;
        public event LineMoveCallBack LineMouseDown;
        public event LineMoveCallBack LineMouseLeftClick;
        public event LineMoveCallBack LineMouseDoubleClick;

        /// <summary>
        /// Each raiser checks for subscribers first, because invoking a null event would throw.
        /// </summary>
        internal virtual void OnLineMove(GLine gLine, MouseEventArgs e)
        {
            if (LineMove != null)
            {
                LineMove(gLine, e);
            }
        }

        internal virtual void OnLineMouseMove(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseMove != null)
            {
                LineMouseMove(gLine, e);
            }
        }

        internal virtual void OnLineMouseRightClick(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseRightClick != null)
            {
                LineMouseRightClick(gLine, e);
            }
        }

        internal virtual void OnLineMouseLeave(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseLeave != null)
            {
                LineMouseLeave(gLine, e);
            }
        }

        internal virtual void OnLineMouseEnter(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseEnter != null)
            {
                LineMouseEnter(gLine, e);
            }
        }

        internal virtual void OnLineMouseUp(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseUp != null)
            {
                LineMouseUp(gLine, e);
            }
        }

        internal virtual void OnLineMouseDown(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseDown != null)
            {
                LineMouseDown(gLine, e);
            }
        }

        internal virtual void OnLineMouseLeftClick(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseLeftClick != null)
            {
                LineMouseLeftClick(gLine, e);
            }
        }

        internal virtual void OnLineMouseDoubleClick(GLine gLine, MouseEventArgs e)
        {
            if (LineMouseDoubleClick != null)
            {
                LineMouseDoubleClick(gLine, e);
            }
        }

        /// <summary>
        /// Same pattern as the line events, typed for GSelectableLinePath.
        /// </summary>
        public delegate void LinePathMoveCallBack(GSelectableLinePath linePath, MouseEventArgs e);

        public event LinePathMoveCallBack LinePathMove;

        public event LinePathMoveCallBack LinePathMouseMove;
        public event LinePathMoveCallBack LinePathMouseRightClick;
        public event LinePathMoveCallBack LinePathMouseLeave;
        public event LinePathMoveCallBack LinePathMouseEnter;
        public event LinePathMoveCallBack LinePathMouseUp;
        public event LinePathMoveCallBack LinePathMouseDown;
        public event LinePathMoveCallBack LinePathMouseLeftClick;
        public event LinePathMoveCallBack LinePathMouseDoubleClick;

        internal virtual void OnLinePathMove(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMove != null)
            {
                LinePathMove(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseMove(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMouseMove != null)
            {
                LinePathMouseMove(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseRightClick(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMouseRightClick != null)
            {
                LinePathMouseRightClick(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseLeave(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMouseLeave != null)
            {
                LinePathMouseLeave(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseEnter(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMouseEnter != null)
            {
                LinePathMouseEnter(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseUp(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMouseUp != null)
            {
                LinePathMouseUp(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseDown(GSelectableLinePath gSelectableLinePath, MouseEventArgs e)
        {
            if (LinePathMouseDown != null)
            {
                LinePathMouseDown(gSelectableLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseLeftClick(GSelectableLinePath gLinePath, MouseEventArgs e)
        {
            if (LinePathMouseLeftClick != null)
            {
                LinePathMouseLeftClick(gLinePath, e);
            }
        }

        internal virtual void OnLinePathMouseDoubleClick(GSelectableLinePath gLinePath, MouseEventArgs e)
        {
            if (LinePathMouseDoubleClick != null)
            {
                LinePathMouseDoubleClick(gLinePath, e);
            }
        }

        /// <summary>
        /// Same pattern, typed for GFillableRectangle.
        /// </summary>
        public delegate void FillableRectangleMoveCallBack(GFillableRectangle fillableRectangle, MouseEventArgs e);

        public event FillableRectangleMoveCallBack FillableRectangleMove;

        public event FillableRectangleMoveCallBack FillableRectangleMouseMove;
        public event FillableRectangleMoveCallBack FillableRectangleMouseRightClick;
        public event FillableRectangleMoveCallBack FillableRectangleMouseLeave;
        public event FillableRectangleMoveCallBack FillableRectangleMouseEnter;
        public event FillableRectangleMoveCallBack FillableRectangleMouseDown;
        public event FillableRectangleMoveCallBack FillableRectangleMouseUp;
        public event FillableRectangleMoveCallBack FillableRectangleMouseLeftClick;
        public event FillableRectangleMoveCallBack FillableRectangleMouseDoubleClick;

        internal virtual void OnFillableRectangleMove(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMove != null)
            {
                FillableRectangleMove(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseMove(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseMove != null)
            {
                FillableRectangleMouseMove(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseRightClick(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseRightClick != null)
            {
                FillableRectangleMouseRightClick(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseLeave(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseLeave != null)
            {
                FillableRectangleMouseLeave(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseUp(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseUp != null)
            {
                FillableRectangleMouseUp(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseDown(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseDown != null)
            {
                FillableRectangleMouseDown(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseEnter(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseEnter != null)
            {
                FillableRectangleMouseEnter(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseLeftClick(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseLeftClick != null)
            {
                FillableRectangleMouseLeftClick(gFillableRectangle, e);
            }
        }

        internal virtual void OnFillableRectangleMouseDoubleClick(GFillableRectangle gFillableRectangle, MouseEventArgs e)
        {
            if (FillableRectangleMouseDoubleClick != null)
            {
                FillableRectangleMouseDoubleClick(gFillableRectangle, e);
            }
        }

        /// <summary>
        /// Same pattern, typed for GPolygon; PolygonMouseDown and PolygonMouseUp are declared with
        /// the element delegate, so their handlers receive a GraphicPrimitive.
        /// </summary>
        public delegate void PolygonMoveCallBack(GPolygon polygon, MouseEventArgs e);

        public event PolygonMoveCallBack PolygonMove;

        public event PolygonMoveCallBack PolygonMouseMove;
        public event PolygonMoveCallBack PolygonMouseRightClick;
        public event PolygonMoveCallBack PolygonMouseLeave;
        public event PolygonMoveCallBack PolygonMouseEnter;
        public event ElementMoveCallBack PolygonMouseDown;
        public event ElementMoveCallBack PolygonMouseUp;
        public event PolygonMoveCallBack PolygonMouseLeftClick;
        public event PolygonMoveCallBack PolygonMouseDoubleClick;

        internal virtual void OnPolygonMove(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMove != null)
            {
                PolygonMove(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseMove(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseMove != null)
            {
                PolygonMouseMove(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseLeave(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseLeave != null)
            {
                PolygonMouseLeave(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseEnter(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseEnter != null)
            {
                PolygonMouseEnter(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseDown(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseDown != null)
            {
                PolygonMouseDown(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseUp(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseUp != null)
            {
                PolygonMouseUp(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseRightClick(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseRightClick != null)
            {
                PolygonMouseRightClick(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseLeftClick(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseLeftClick != null)
            {
                PolygonMouseLeftClick(gPolygon, e);
            }
        }

        internal virtual void OnPolygonMouseDoubleClick(GPolygon gPolygon, MouseEventArgs e)
        {
            if (PolygonMouseDoubleClick != null)
            {
                PolygonMouseDoubleClick(gPolygon, e);
            }
        }

        /// <summary>
        /// Hooks the control's mouse events through the Control setter, then stores the graphics
        /// that those handlers hit-test against.
        /// </summary>
        public MouseHelper(UserControl control, GraphicRepresentation graphics)
        {
            Control = control;

            _graphics = graphics;

        }


        #region IDisposable Members

        /// <summary>
        /// Removes only the down, move and up handlers from the current control; the helper's own
        /// subscribers are left untouched.
        /// </summary>
        public void Dispose()
        {
            if (_control != null)
            {
                _control.MouseDown -= new MouseEventHandler(_gantt_MouseDown);
                _control.MouseMove -= new MouseEventHandler(_gantt_MouseMove);
                _control.MouseUp -= new MouseEventHandler(_gantt_MouseUp);
            }
        }



        /// <summary>
        /// Replacing the representation changes which primitives the next mouse event hit-tests;
        /// gesture state already in progress is kept.
        /// </summary>
        public GraphicRepresentation Graphics
        {
            get
            {
                return _graphics;
            }
            set
            {
                _graphics = value;
            }
        }

        #endregion
    }
}
