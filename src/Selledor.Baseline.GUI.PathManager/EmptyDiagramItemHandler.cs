/*
 * Placeholder diagram panel that implements IDiagramItemHandler without handling any items: it
 * fills its client area black and draws a red X from corner to corner, repainting on every resize.
 * Its item methods do nothing, RenderMenuesOldStyle always reads false and ignores writes, and its
 * three events can be raised only through the protected On helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
    public class EmptyDiagramItemHandler : Panel, IDiagramItemHandler
    {
        #region Constructor

        public EmptyDiagramItemHandler()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.Black, ClientRectangle);
            // new Point(Size) turns the size's width and height into X and Y, so the two lines
            // join opposite corners; on a 200x100 panel they run (0,0)-(200,100) and
            // (0,100)-(200,0).
            e.Graphics.DrawLine(Pens.Red, new Point(0, 0), new Point(Size));
            e.Graphics.DrawLine(Pens.Red, new Point(0, Height), new Point(Width, 0));

            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            // A Panel does not repaint its whole area on resize by default, so without this the
            // old diagonals would stay and only the newly exposed strips would be painted.
            this.Invalidate();
            base.OnResize(eventargs);
        }

        #endregion

        #region Properties

        public bool RenderMenuesOldStyle
        {
            get { return false; }
            set { }
        }

        #endregion

        #region Events

        public event EventHandler<PathManagerMultipleItemInfoEventArgs> ShowItems;

        protected void OnShowItems(PathManagerMultipleItemInfoEventArgs e)
        {
            // Raising with no subscribers would throw a NullReferenceException, so each On helper
            // checks the delegate first.
            if (ShowItems != null)
                ShowItems(this, e);
        }

        public event EventHandler<PathManagerMultipleItemInfoEventArgs> HideItems;

        protected void OnHideItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (HideItems != null)
                HideItems(this, e);
        }

        public event EventHandler<PathManagerMultipleItemInfoEventArgs> SelectedItems;

        protected void OnSelectedItems(PathManagerMultipleItemInfoEventArgs e)
        {
            if (SelectedItems != null)
                SelectedItems(this, e);
        }

        #endregion Events

        #region Methods

        public void UpdateItemStatus(PathManagerItemInfo itemInfo, bool bInDiagram)
        {
        }

        public void SelectItems(IList<PathManagerItemInfo> itemInfo)
        {
        }

        public void ResetAllItemStatus()
        {
        }

        public void LoadFrom(PathManager pathManager, PathManagerItemLibrary itemLibrary)
        {
        }

        public void ClearItems()
        {
        }

        public void RefreshLanguage()
        {
        }

        #endregion
    }
}
