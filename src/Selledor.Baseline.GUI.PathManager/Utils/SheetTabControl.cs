/*
 * Draws a row of sheet tabs, each with two pre-rendered bitmaps (selected and unselected) built by
 * TabImageForSize. ArrangeTabs sets each tab's Location so neighbours overlap, and panelTabs_Paint
 * draws them shifted left by Offset, which comes from iTabMostLeftIndex, the index of the first
 * visible tab. The four arrow buttons and the SelectedTab setter move that index, and each change
 * must be followed by an invalidate or refresh of panelTabs to show. A mouse down selects the tab
 * under the cursor. F2, or AddTab with its flag set, starts an in-place rename through a temporary
 * TextBox, which raises AfterLabelEdit and re-renders the tab unless a handler cancels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selledor.Utils.Events;
using Selledor.Baseline.GUI.Common.Events;

namespace Selledor.Baseline.GUI.PathManager.Utils
{
   public partial class SheetTabControl : UserControl
   {
      List<SheetTab> tabs = new List<SheetTab>();
      private Font fontTab = (Font)SystemFonts.StatusFont.Clone();
      /// <summary>
      /// The bold font is also the one TabImageForSize measures text with, so a tab's selected and
      /// unselected bitmaps get the same size.
      /// </summary>
      private Font fontTabSelected = new Font(SystemFonts.StatusFont, FontStyle.Bold);
      private SheetTab selectedTab;
      /// <summary>
      /// Index into tabs of the leftmost visible tab; Offset, TabFromPoint and painting all depend
      /// on it, so it must stay below tabs.Count whenever tabs exist.
      /// </summary>
      private int iTabMostLeftIndex;

      public SheetTabControl()
      {
         InitializeComponent();
         // The designer places the buttons and border at fixed spots; they are moved to the top
         // here, and OnSizeChanged later sizes and spaces them from the control height.
         buttonFullLeft.Top = 0;
         buttonLeft.Top = 0;
         buttonRight.Top = 0;
         buttonFullRight.Top = 0;
         panelBorder.Location = new Point(0, 0);
         // panelBorder becomes a one-pixel line at the top, which OnSizeChanged widens to span the
         // buttons.
         panelBorder.Height = 1;
         ArrangeTabs();
      }

      public SheetTab AddTab(string str, bool tabEditName)
      {
         SheetTab tab = InsertTab(tabs.Count, str);
         // On the first tab the control takes that tab's height; the height change then runs
         // OnSizeChanged, which makes the buttons square.
         if (tabs.Count == 1)
         {
            Height = tabs[0].Bounds.Height;
         }
         if (tabEditName)
         {
            StartRenameTab(tab);
         }
         return tab;
      }

      public SheetTab AddTab(string str)
      {
         return AddTab(str, false);
      }

      public SheetTab InsertTab(int iIndex, string str)
      {
         // Both bitmaps are rendered up front, so painting never measures text; the new tab is not
         // selected and no selection event is raised.
         SheetTab tab = new SheetTab(TabImageForSize(true, str), TabImageForSize(false, str), str);
         tabs.Insert(iIndex, tab);
         ArrangeTabs();
         panelTabs.Refresh();
         return tab;
      }

      public void RemoveTab(SheetTab tab)
      {
         bool bSelectionChanged = false;

         int iIndex = tabs.IndexOf(tab);
         tabs.Remove(tab);
         // Keeps the scroll index inside the shrunken list: with 3 tabs and index 2, removing one
         // gives Min(2, 1) = 1; with no tabs left it becomes 0.
         iTabMostLeftIndex = Math.Min(iTabMostLeftIndex, Math.Max(0, tabs.Count - 1));

         // if we're removing the selected tab, need to pick a new tab to select.
         if (SelectedTab == tab)
         {
            // select previous tab, or none if no tabs remain
            selectedTab = tabs.Count > 0 ? tabs[Math.Min(Math.Max(0, iIndex - 1), tabs.Count - 1)] : null;
            bSelectionChanged = true;
         }

         ArrangeTabs();
         panelTabs.Refresh();
         if (bSelectionChanged)
         {
            // Raised after the layout and repaint so handlers see the control in its new state;
            // the argument may hold null.
            OnSheetTabSelectionChanged(new ItemEventArgs<SheetTab>(selectedTab));
         }
      }

      public void ClearTabs()
      {
         // Unlike RemoveTab, no selection-changed event is raised here even if a tab was selected.
         iTabMostLeftIndex = 0;
         selectedTab = null;
         tabs.Clear();
         panelTabs.Refresh();
      }

      internal void RefreshImages(SheetTab tab, string s)
      {
         // The new text changes the tab width, so the tabs after it must be re-laid out.
         tab.RefreshImages(TabImageForSize(true, s), TabImageForSize(false, s), s);
         ArrangeTabs();
         panelTabs.Invalidate();
      }

      /// <summary>
      /// Callers get a read-only view; tabs can only be changed through AddTab, InsertTab,
      /// RemoveTab and ClearTabs.
      /// </summary>
      public IList<SheetTab> Tabs { get { return tabs.AsReadOnly(); } }

      public SheetTab SelectedTab
      {
         get
         {
            return selectedTab;
         }
         set
         {
            if (selectedTab == value)
            {
               return; // we're done...
            }
            selectedTab = value;
            // Scrolls right one tab at a time until the selected tab's right edge fits in the
            // panel, or the selected tab itself is the leftmost one; a tab left of the visible
            // range does not scroll the view back.
            while (selectedTab.Bounds.Right - tabs[iTabMostLeftIndex].Bounds.Left > panelTabs.Width
               && tabs[iTabMostLeftIndex] != selectedTab)
            {
               iTabMostLeftIndex++;
            }
            Refresh();       // causes border to be drawn correctly, invalidate doesn't do it all the time.
            OnSheetTabSelectionChanged(new ItemEventArgs<SheetTab>(selectedTab));
         }
      }

      private void OffsetTo(SheetTab tab)
      {
         // If everything from this tab to the last one fits in the panel, the view is pulled back
         // to show as many earlier tabs as still fit. E.g. panel 300 wide, last right edge 500:
         // for a tab at left 250 the span is 250 < 300, so earlier tabs are tried, and one at left
         // 150 gives 350 > 300, so the leftmost becomes the tab after it.
         if (tabs.Last().Bounds.Right - tab.Bounds.Left < panelTabs.Width)
         {
            for (int iTabIndex = tabs.IndexOf(tab) - 1; iTabIndex >= 0; --iTabIndex)
            {
               if (tabs.Last().Bounds.Right - tabs[iTabIndex].Bounds.Left > panelTabs.Width)
               {
                  iTabMostLeftIndex = iTabIndex + 1;
                  return;
               }
            }
            iTabMostLeftIndex = 0;
         }
         else
         {
            // Otherwise the requested tab simply becomes the leftmost visible one.
            iTabMostLeftIndex = tabs.IndexOf(tab);
         }
      }

      private SheetTab LeftMostVisibleTab
      {
         get
         {
            if (tabs.Count > 0)
            {
               return tabs[iTabMostLeftIndex];
            }
            return null;
         }
      }

      private int Offset
      {
         get
         {
            if (LeftMostVisibleTab == null)
            {
               return 0;
            }
            else
            {
               // Negative, so drawing at Location.X + Offset puts the leftmost visible tab at
               // panel x 0; a leftmost tab at x 120 gives Offset -120.
               return -LeftMostVisibleTab.Bounds.Left;
            }
         }
      }

      private Point PointTabZero
      {
         get
         {
            return new Point(Offset, 0);
         }
      }

      private void InvalidateSelection()
      {
         panelTabs.Invalidate();
      }

      private void ArrangeTabs()
      {
         int iWidth = 0;
         foreach (SheetTab tab in tabs)
         {
            tab.Location = new Point(iWidth, 0);
            // Each tab starts RightMargin pixels before the previous one ends, which makes
            // neighbouring tabs overlap.
            iWidth = iWidth + tab.SelectedImage.Width - tab.RightMargin;
         }
      }

      private SheetTab TabFromPoint(Point ptMouseDown)
      {
         // Turns panel coordinates into tab-strip coordinates; with Offset -120, a click at x 10
         // is tested at x 130.
         ptMouseDown.X -= Offset;

         // Tabs overlap and the selected one is painted on top, so it wins any click in the shared
         // area.
         if (SelectedTab != null && SelectedTab.Bounds.Contains(ptMouseDown))
         {
            return SelectedTab;
         }
         foreach (SheetTab tab in tabs)
         {
            if (tab == SelectedTab)
            {
               continue;
            }
            if (tab.Bounds.Contains(ptMouseDown))
            {
               return tab;
            }
         }
         return null;
      }

      private Image TabImageForSize(bool bSelected, string s)
      {
         Color colorTop = bSelected ? Color.White : SystemColors.Control;

         Graphics gTemp = CreateGraphics();
         // Height and width come from the bold font for both states; width is capped at 250, and
         // longer text is cut with an ellipsis by the StringFormat below.
         Size sizeTab = Size.Ceiling(gTemp.MeasureString(s, fontTabSelected));
         gTemp.Dispose();

         int iMargin1 = 2;
         int iMargin2 = 2;
         int iTopInset = 0;
         int iBottomInset = 0;

         int iH = sizeTab.Height + iTopInset + iBottomInset + 1;
         int iW1 = Math.Min(sizeTab.Width, 250);
         int iWTotal = iW1 + iMargin1 + iMargin2;
         // The extra iH gives room for the slanted sides. E.g. text 40x13: iH 14, iW1 40, iWTotal
         // 44, iW 58, so the polygon runs (1,0), (8,13), (50,13), (56,0), wide at the top and
         // narrow at the bottom.
         int iW = iWTotal + iH;
         Bitmap bm = new Bitmap(iW, iH);
         Graphics g = Graphics.FromImage(bm);

         var brush = new SolidBrush(colorTop);

         g.Clear(Color.Transparent);

         // code to draw polygonal background.
         Point[] points = new Point[4];
         points[0] = new Point(1, 0);
         points[1] = new Point(iH / 2 + 1, iH - 1);
         points[2] = new Point(iH / 2 + iWTotal - 1, iH - 1);
         points[3] = new Point(iW - 2, 0);
         g.FillPolygon(brush, points);

         var format = new StringFormat();
         format.Alignment = StringAlignment.Center;
         format.LineAlignment = StringAlignment.Center;
         format.Trimming = StringTrimming.EllipsisCharacter; // give us an ellipsis!

         g.DrawString(s, bSelected ? fontTabSelected : fontTab, Brushes.Black,
             new Rectangle(iH / 2 + iMargin1, iTopInset, iW1, sizeTab.Height), format);
         format.Dispose();

         g.DrawLine(Pens.Black, 0, 0, iH / 2, iH - 1);

         // for polygonal we start at 1.
         g.DrawLine(Pens.White, points[0], points[1]);

         g.DrawLine(Pens.Black, iH / 2 + iWTotal, iH - 1, iW - 1, 0);

         // These are "right outline" parts.
         g.DrawLine(Pens.DarkGray, points[2], points[3]);

         g.DrawLine(Pens.DarkGray, iH / 2, iH - 1, iH / 2 + iWTotal, iH - 1);

         if (bSelected == false)
         {
            // Unselected tabs get a black top edge; the selected tab has none, so it reads as open
            // toward the top border line.
            g.DrawLine(Pens.Black, 0, 0, iW - 1, 0);
         }

         brush.Dispose();
         g.Dispose();

         return bm;
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
      }

      private void panelTabs_Paint(object sender, PaintEventArgs e)
      {
         for (int i = 0; i < tabs.Count; i++)
         {
            SheetTab tab = tabs[i];
            // Unselected tabs are drawn first and the selected one last, so it overlaps its
            // neighbours.
            if (tab == selectedTab)
            {
               continue;
            }
            e.Graphics.DrawImage(tab.UnselectedImage, tab.Location.X + Offset, tab.Location.Y);
         }
         if (selectedTab != null)
         {
            e.Graphics.DrawImage(selectedTab.SelectedImage,
               selectedTab.Location.X + Offset, selectedTab.Location.Y);
         }
         Point pointStart, pointEnd;
         if (tabs.Count > 0)
         {
            // Continues the top black line from the last tab's right edge to the end of the panel,
            // or across the whole panel when there are no tabs.
            pointStart = new Point(tabs.Last().Bounds.Right + Offset, 0);
            pointEnd = new Point(panelTabs.Width - 1, 0);
            e.Graphics.DrawLine(Pens.Black, pointStart, pointEnd);
         }
         else
         {
            pointStart = new Point(0, 0);
            pointEnd = new Point(panelTabs.Width - 1, 0);
            e.Graphics.DrawLine(Pens.Black, pointStart, pointEnd);
         }
      }

      private void panelTabs_MouseDown(object sender, MouseEventArgs e)
      {
         // A rename still open when the strip is clicked is committed and the click is consumed.
         if (TabRenaming)
         {
            // should be impossible....
            EndRenameTab(false);
            return;
         }

         var tab = TabFromPoint(e.Location);

         // note: allow SelectedTab to be assigned to null.
         if (tab != null)
         {
            // A click on empty strip space leaves the current selection as it is, but the event
            // below is still raised with a null tab.
            SelectedTab = tab;
         }

         // tab may be null...no big deal.
         OnSheetTabMouseDown(new ItemMouseEventArgs<SheetTab>(tab, e));
      }

      private void buttonRight_Click(object sender, EventArgs e)
      {
         var tab = LeftMostVisibleTab;
         if (tab == null)
         {
            return;
         }

         // Scrolls one tab right, clamped at the last tab; OffsetTo may then pull back so the end
         // of the strip is not left empty.
         OffsetTo(tabs[Math.Min(tabs.IndexOf(tab) + 1, tabs.Count - 1)]);
         panelTabs.Invalidate();
      }

      private void buttonLeft_Click(object sender, EventArgs e)
      {
         var tab = LeftMostVisibleTab;
         if (tab == null)
         {
            return;
         }

         OffsetTo(tabs[Math.Max(tabs.IndexOf(tab) - 1, 0)]);
         panelTabs.Invalidate();
      }

      private void buttonFullLeft_Click(object sender, EventArgs e)
      {
         if (tabs.Count > 0)
         {
            OffsetTo(tabs[0]);
            panelTabs.Invalidate();
         }
      }

      private void buttonFullRight_Click(object sender, EventArgs e)
      {
         if (tabs.Count > 0)
         {
            OffsetTo(tabs[tabs.Count - 1]); // Last tab
            panelTabs.Invalidate();
         }
      }

      /// <summary>
      /// Lets OnSizeChanged redo the button layout only when the height changes; width-only changes
      /// skip it.
      /// </summary>
      private int iLastHeight = -1;

      protected override void OnSizeChanged(EventArgs e)
      {
         if (iLastHeight != Height)
         {
            // To prevent exceptions during debugging: the layout causes layout 
            // which changes width, which recalculates layout, etc.
            SuspendLayout();
            // Make buttons square based on height.
            buttonFullLeft.Size = new Size(Height, Height);
            buttonLeft.Size = buttonFullLeft.Size;
            buttonRight.Size = buttonFullLeft.Size;
            buttonFullRight.Size = buttonFullLeft.Size;

            // Arrange buttons so they don't overlap.
            buttonFullLeft.Left = 0;
            buttonLeft.Left = buttonFullLeft.Right;
            buttonRight.Left = buttonLeft.Right;
            buttonFullRight.Left = buttonRight.Right;

            // Tab area needs to be recalculated.
            panelTabs.Left = buttonFullRight.Right;
            // The tab panel fills whatever width remains right of the four square buttons.
            panelTabs.Width = Width - panelTabs.Left;

            panelBorder.Width = buttonFullRight.Right;

            ResumeLayout();
         }
         iLastHeight = Height;
         base.OnSizeChanged(e);
      }

      private void SheetTabControl_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.F2
            && SelectedTab != null)
         {
            StartRenameTab(SelectedTab);
         }
      }

      #region Tab Renaming support
      private TextBox textBoxDiagramName;
      private SheetTab tabPageRenaming;

      /// <summary>
      /// Losing focus commits the rename, the same as pressing Enter.
      /// </summary>
      private void textBoxDiagramName_Leave(object sender, EventArgs e)
      {
         if (TabRenaming == false)
         {
            return;
         }
         EndRenameTab(false);
      }

      private void textBoxDiagramName_KeyPress(object sender, KeyPressEventArgs e)
      {
         if (TabRenaming == false)
         {
            return;
         }

         // return key -> commit rename.
         if (e.KeyChar == '\r')
         {
            EndRenameTab(false);
         }
         // esc key -> cancel rename.
         if (e.KeyChar == 27)
         {
            EndRenameTab(true);
         }
      }

      public void StartRenameTab(SheetTab tabPageRenaming)
      {
         // Only one rename at a time; a rename already open is committed first.
         if (TabRenaming)
         {
            EndRenameTab(false);
         }

         // create a textbox on top of the tab page for now...
         textBoxDiagramName = new TextBox();
         textBoxDiagramName.Font = fontTab;
         textBoxDiagramName.Multiline = true;
         textBoxDiagramName.BorderStyle = BorderStyle.None;
         // Allows at most 50 characters of typed text.
         textBoxDiagramName.MaxLength = 50;
         Controls.Add(textBoxDiagramName);
         textBoxDiagramName.Leave += textBoxDiagramName_Leave;
         textBoxDiagramName.KeyPress += textBoxDiagramName_KeyPress;

         // cache the renamed tab so we can store the renamed text back into it when renaming.
         this.tabPageRenaming = tabPageRenaming;

         // orient the text box to the "label" spot on the tab, since we don't know at what point 
         // on the tab the user actually right clicked on yet.
         Point pt = tabPageRenaming.InnerBounds.Location;
         // InnerBounds is in tab-strip coordinates, so the panel position and Offset map it into
         // control coordinates; the -1 raises the box by a pixel.
         pt.Offset(panelTabs.Location.X + Offset, panelTabs.Location.Y - 1);
         textBoxDiagramName.Text = tabPageRenaming.Text;
         textBoxDiagramName.Location = pt;
         textBoxDiagramName.Size = tabPageRenaming.InnerBounds.Size;

         textBoxDiagramName.BringToFront();
         textBoxDiagramName.Visible = true;
         textBoxDiagramName.SelectAll();
         textBoxDiagramName.Focus();
      }

      protected bool TabRenaming
      {
         get
         {
            // A rename is in progress exactly while the renamed tab is cached; the event handlers
            // check this before acting.
            return tabPageRenaming != null;
         }
      }

      protected void EndRenameTab(bool bCancel)
      {
         if (bCancel == false)
         {
            // Handlers receive the tab and the typed text and may set Cancel to keep the old
            // label.
            var e = new SheetTabControlLabelEditEventArgs(tabPageRenaming, textBoxDiagramName.Text);
            OnAfterLabelEdit(e);
            // fix up tab: set new text for label.
            if (e.Cancel == false)
            {
               RefreshImages(tabPageRenaming, textBoxDiagramName.Text);
            }
         }
         // Cleared before the box is hidden and removed, so a Leave raised during that finds
         // TabRenaming false and returns at once.
         tabPageRenaming = null;
         textBoxDiagramName.Visible = false;
         Controls.Remove(textBoxDiagramName);
         Refresh();
         textBoxDiagramName.Leave -= textBoxDiagramName_Leave;
         textBoxDiagramName.KeyPress -= textBoxDiagramName_KeyPress;
         textBoxDiagramName.Dispose();
         // Set to null so the next StartRenameTab creates a new box; handlers were detached first
         // so the disposed box holds no references to this control.
         textBoxDiagramName = null;
      }
      #endregion

      #region Events to support
      public event EventHandler<SheetTabControlLabelEditEventArgs> AfterLabelEdit;
      /// <summary>
      /// Virtual so derived controls can handle a commit before or instead of the event handlers.
      /// </summary>
      protected virtual void OnAfterLabelEdit(SheetTabControlLabelEditEventArgs e)
      {
         if (AfterLabelEdit != null)
         {
            AfterLabelEdit(this, e);
         }
      }

      public event EventHandler<ItemEventArgs<SheetTab>> SheetTabSelectionChanged;
      protected void OnSheetTabSelectionChanged(ItemEventArgs<SheetTab> e)
      {
         if (SheetTabSelectionChanged != null)
         {
            SheetTabSelectionChanged(this, e);
         }
      }

      public event EventHandler<ItemMouseEventArgs<SheetTab>> SheetTabMouseDown;
      protected void OnSheetTabMouseDown(ItemMouseEventArgs<SheetTab> e)
      {
         if (SheetTabMouseDown != null)
         {
            SheetTabMouseDown(this, e);
         }
      }
      #endregion
   }
}
