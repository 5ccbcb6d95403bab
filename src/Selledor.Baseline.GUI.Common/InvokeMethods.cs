/*
 * Lets code on any thread change Windows Forms controls, tool strip items and result views by
 * running each change on the thread that owns the control's handle. Each public method checks
 * InvokeRequired. If it is true, the method wraps a private ...Internal method in a matching
 * private delegate type and posts it with BeginInvoke, or with Invoke in the case of Refresh;
 * otherwise it applies the change directly. Posted changes run later, in the order they were
 * posted, on the UI thread's message loop, so a caller cannot rely on the new state being in place
 * when the method returns. The size, location and scroll-bar setters first compare the requested
 * value with the current one and post nothing when it is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.GUI.Common
{
    public static class InvokeMethods
    {
        /// <summary>
        /// Each delegate type mirrors the signature of its ...Internal method. BeginInvoke takes a
        /// Delegate plus an object array, and a method group needs a concrete delegate type before
        /// it can be passed that way.
        /// </summary>
        private delegate void LoadResultCollectionNetCallBack(GenericBaselineResultControl control, ResultCollection result, GenericBaselineResultControl.TypeOfRisk type, Guid target);
        private delegate void LoadResultCollectionCallBack(GenericBaselineResultControl control, String result, int type, String target);
        /// <summary>
        /// On the posted path this runs on the UI thread, with its arguments unpacked from
        /// BeginInvoke's object array, so their order there must match this parameter list.
        /// </summary>
        private static void LoadResultCollectionNetInternal(GenericBaselineResultControl control, ResultCollection result, GenericBaselineResultControl.TypeOfRisk type, Guid target)
        {
            control.LoadResultCollection(result, type, target);
        }

        /// <summary>
        /// Off the UI thread this returns before the control has loaded the results. A caller that
        /// reads the control straight afterwards may still see the previous data.
        /// </summary>
        public static void LoadResultCollectionNet(GenericBaselineResultControl control, ResultCollection result, GenericBaselineResultControl.TypeOfRisk type, Guid target)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new LoadResultCollectionNetCallBack(LoadResultCollectionNetInternal), control, result, type, target);
            }
            else
            {
                control.LoadResultCollection(result, type, target);
            }

        }

        private static void LoadResultCollectionInternal(GenericBaselineResultControl control, String result, int type, String target)
        {
            control.LoadResultCollection(result, type, target);
        }

        /// <summary>
        /// Same pattern as LoadResultCollectionNet, but the results, risk type and target are given
        /// as a string, an int and a string.
        /// </summary>
        public static void LoadResultCollection(GenericBaselineResultControl control, String result, int type, String target)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new LoadResultCollectionCallBack(LoadResultCollectionInternal), control, result, type, target);
            }
            else
            {
                LoadResultCollectionInternal(control, result, type, target);
            }
        }

        /// <summary>
        /// The ref parameters let the direct path pass array reassignments made by
        /// LoadListOfResultCollections back to the caller.
        /// </summary>
        private delegate void LoadListOfResultCollectionCallBack(GenericBaselineResultControl control, ref object[] datetimes, ref object[] results, int typeOfRisk, String target);
        private static void LoadListOfResultCollectionInternal(GenericBaselineResultControl control, ref object[] datetimes, ref object[] results, int typeOfRisk, String target)
        {
            control.LoadListOfResultCollections(ref datetimes, ref results, typeOfRisk, target);
        }
        /// <summary>
        /// Off the UI thread the posted delegate is this public method itself; when it runs there,
        /// InvokeRequired is false, so it takes the direct call. The arrays then travel inside
        /// BeginInvoke's argument array, so any reassignment of the ref parameters on that path
        /// never reaches the caller's variables; only a call made on the UI thread passes such
        /// changes back.
        /// </summary>
        public static void LoadListOfResultCollection(GenericBaselineResultControl control, ref object[] datetimes, ref object[] results, int typeOfRisk, String target)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new LoadListOfResultCollectionCallBack(LoadListOfResultCollection), control, datetimes, results, typeOfRisk, target);
            }
            else
            {
                LoadListOfResultCollectionInternal(control, ref datetimes, ref results, typeOfRisk, target);
            }
        }

        private delegate void RefreshControlCallBack(Control control);

        private static void RefreshControlInternal(Control control)
        {
            control.Refresh();
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so a worker thread blocks until the UI thread has
        /// invalidated and synchronously repainted the control. The UI thread must not itself be
        /// waiting on that worker, or both threads wait forever.
        /// </summary>
        public static void RefreshControl(Control control)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new RefreshControlCallBack(RefreshControlInternal), control);
            }
            else
            {
                control.Refresh();
            }
        }

        private delegate void ForceInvalidateCallBack(Control control);

        private static void ForceInvalidateInternal(Control control)
        {
            // Passing true also invalidates every child control, so the whole subtree is repainted
            // when the UI thread next handles paint messages.
            control.Invalidate(true);
        }

        /// <summary>
        /// Only marks the control for repainting and never waits, unlike RefreshControl, which
        /// paints before it returns.
        /// </summary>
        public static void ForceInvalidate(Control control)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new ForceInvalidateCallBack(ForceInvalidateInternal), control);
            }
            else
            {
                control.Invalidate();
            }
        }

        private delegate void SetControlVisibleCallBack(Control control, bool value);

        private static void SetControlVisibleInternal(Control control, bool value)
        {
            control.Visible = value;
        }

        /// <summary>
        /// Unlike the size and location setters, this does not compare against the current value,
        /// so every call off the UI thread posts a message even when Visible already holds that
        /// value.
        /// </summary>
        public static void SetControlVisible(Control control, bool value)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new SetControlVisibleCallBack(SetControlVisibleInternal), control, value);
            }
            else
            {
                SetControlVisibleInternal(control, value);
            }
        }

        private delegate void UpdateAutoScrollMinSizeCallBack(ScrollableControl control, Size size);

        private static void UpdateAutoScrollMinSizeInternal(ScrollableControl control, Size size)
        {
            control.AutoScrollMinSize = size;
        }

        /// <summary>
        /// The comparison runs on the calling thread and sees only the value already applied, not
        /// one still queued. For example, with the size at 100x100, posting 200x200 and then asking
        /// for 100x100 before the first post runs finds no change for the second call, so the
        /// control ends at 200x200.
        /// </summary>
        public static void UpdateAutoScrollMinSize(ScrollableControl control, Size size)
        {
            if (size != control.AutoScrollMinSize)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new UpdateAutoScrollMinSizeCallBack(UpdateAutoScrollMinSizeInternal), control, size);
                }
                else
                {
                    control.AutoScrollMinSize = size;
                }
            }
        }

        private delegate void SetControlSizeCallBack(Control control, Size size);

        private static void SetControlSizeInternal(Control control, Size size)
        {
            control.Size = size;
        }

        /// <summary>
        /// Setting Size raises resize and layout work on the UI thread, so the equality check skips
        /// both that work and the post when the width and height already match.
        /// </summary>
        public static void SetControlSize(Control control, Size size)
        {
            if (size != control.Size)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetControlSizeCallBack(SetControlSizeInternal), control, size);
                }
                else
                {
                    control.Size = size;
                }
            }
        }

        private delegate void SetControlLocationCallBack(Control control, Point location);

        private static void SetControlLocationInternal(Control control, Point location)
        {
            control.Location = location;
        }

        /// <summary>
        /// Point equality compares X and Y, so a move to the current position posts nothing.
        /// </summary>
        public static void SetControlLocation(Control control, Point location)
        {
            if (location != control.Location)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetControlLocationCallBack(SetControlLocationInternal), control, location);
                }
                else
                {
                    control.Location = location;
                }
            }
        }

        /// <summary>
        /// One delegate type serves all five scroll bar setters below, because they share the
        /// (BaselineVerticalScrollBar, int) signature.
        /// </summary>
        private delegate void SetVerticalScrollBarCallBack(BaselineVerticalScrollBar control, int value);

        private static void SetVerticalScrollBarInternal(BaselineVerticalScrollBar control, int value)
        {
            control.Value = value;
        }

        public static void SetVerticalScrollBarValue(BaselineVerticalScrollBar control, int value)
        {
            if (value != control.Value)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetVerticalScrollBarCallBack(SetVerticalScrollBarInternal), control, value);
                }
                else
                {
                    control.Value = value;
                }
            }
        }

        private static void SetVerticalScrollBarViewableCountInternal(BaselineVerticalScrollBar control, int value)
        {
            control.ViewableCount = value;
        }

        public static void SetVerticalScrollBarViewableCount(BaselineVerticalScrollBar control, int value)
        {
            if (value != control.ViewableCount)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetVerticalScrollBarCallBack(SetVerticalScrollBarViewableCountInternal), control, value);
                }
                else
                {
                    control.ViewableCount = value;
                }
            }
        }

        private static void SetVerticalScrollBarMaximumCountInternal(BaselineVerticalScrollBar control, int value)
        {
            control.MaximumCount = value;
        }

        /// <summary>
        /// Each scroll bar property is checked and posted on its own. A caller setting
        /// MaximumCount, ViewableCount and Value together therefore has them applied one at a time,
        /// in the order of its calls.
        /// </summary>
        public static void SetVerticalScrollBarMaximumCount(BaselineVerticalScrollBar control, int value)
        {
            if (value != control.MaximumCount)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetVerticalScrollBarCallBack(SetVerticalScrollBarMaximumCountInternal), control, value);
                }
                else
                {
                    control.MaximumCount = value;
                }
            }
        }

        private static void SetVerticalScrollBarValLargeChangeInternal(BaselineVerticalScrollBar control, int value)
        {
            control.ValLargeChange = value;
        }

        public static void SetVerticalScrollBarValLargeChange(BaselineVerticalScrollBar control, int value)
        {
            if (value != control.ValLargeChange)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetVerticalScrollBarCallBack(SetVerticalScrollBarValLargeChangeInternal), control, value);
                }
                else
                {
                    control.ValLargeChange = value;
                }
            }
        }

        private static void SetVerticalScrollBarValSmallChangeInternal(BaselineVerticalScrollBar control, int value)
        {
            control.ValSmallChange = value;
        }

        public static void SetVerticalScrollBarValSmallChange(BaselineVerticalScrollBar control, int value)
        {
            if (value != control.ValSmallChange)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new SetVerticalScrollBarCallBack(SetVerticalScrollBarValSmallChangeInternal), control, value);
                }
                else
                {
                    control.ValSmallChange = value;
                }
            }
        }

        private delegate void DisposeControlCallBack(Control control);

        private static void DisposeControlInternal(Control control)
        {
            control.Dispose();
        }

        /// <summary>
        /// On the posted path the control is disposed later on the UI thread, so the caller should
        /// not use it after this call. Control.Dispose also removes the control from its parent and
        /// disposes its children.
        /// </summary>
        public static void DisposeControl(Control ctrl)
        {
            if (ctrl.InvokeRequired)
            {
                ctrl.BeginInvoke(new DisposeControlCallBack(DisposeControlInternal), ctrl);
            }
            else
            {
                ctrl.Dispose();
            }
        }

        private delegate void RemoveControlFromControlCallBack(Control control, Control ctrlToRemove);

        private static void RemoveControlFromControlInternal(Control control, Control ctrlToRemove)
        {
            control.Controls.Remove(ctrlToRemove);
        }

        /// <summary>
        /// ControlCollection.Remove only detaches the child without disposing it, so pair it with
        /// DisposeControl when the child is no longer needed. Removing a control that is not in the
        /// collection does nothing.
        /// </summary>
        public static void RemoveControlFromControl(Control ctrl, Control ctrlToRemove)
        {
            if (ctrl.InvokeRequired)
            {
                ctrl.BeginInvoke(new RemoveControlFromControlCallBack(RemoveControlFromControlInternal), ctrl, ctrlToRemove);
            }
            else
            {
                ctrl.Controls.Remove(ctrlToRemove);
            }
        }

        private delegate void AddControlToControlCallBack(Control control, Control ctrlToAdd);

        private static void AddControlToControlInternal(Control control, Control ctrlToAdd)
        {
            control.Controls.Add(ctrlToAdd);
        }

        /// <summary>
        /// InvokeRequired is checked on the parent only. Adding triggers a layout of the parent
        /// unless layout is suspended, which SuspendControlLayout and ResumeControlLayout can wrap
        /// around several adds.
        /// </summary>
        public static void AddControlToControl(Control ctrl, Control ctrlToAdd)
        {
            if (ctrl.InvokeRequired)
            {
                ctrl.BeginInvoke(new AddControlToControlCallBack(AddControlToControlInternal), ctrl, ctrlToAdd);
            }
            else
            {
                ctrl.Controls.Add(ctrlToAdd);
            }
        }

        private delegate void ResumeControlLayoutCallBack(Control control);

        private static void ResumeControlLayoutInternal(Control control)
        {
            // Passing true performs at once any layout requested while layout was suspended.
            control.ResumeLayout(true);
        }

        /// <summary>
        /// Layout suspension nests by count, so each SuspendControlLayout needs exactly one
        /// matching call here before layout resumes. Pairs posted from the same thread run in the
        /// order they were queued.
        /// </summary>
        public static void ResumeControlLayout(Control ctrl)
        {
            if (ctrl.InvokeRequired)
            {
                ctrl.BeginInvoke(new ResumeControlLayoutCallBack(ResumeControlLayoutInternal), ctrl);
            }
            else
            {
                ctrl.ResumeLayout(true);
            }
        }

        private delegate void SuspendControlLayoutCallBack(Control control);

        private static void SuspendControlLayoutInternal(Control control)
        {
            control.SuspendLayout();
        }

        public static void SuspendControlLayout(Control ctrl)
        {
            if (ctrl.InvokeRequired)
            {
                ctrl.BeginInvoke(new SuspendControlLayoutCallBack(SuspendControlLayoutInternal), ctrl);
            }
            else
            {
                ctrl.SuspendLayout();
            }
        }

        private delegate void SetMenuItemVisibleCallBack(ToolStripItem item, bool value);

        private static void SetMenuItemVisibleInternal(ToolStripItem item, bool value)
        {
            item.Visible = value;
        }

        /// <summary>
        /// ToolStripItem is not a Control, so its Owner strip supplies InvokeRequired and
        /// BeginInvoke. The item must already belong to a strip, because a null Owner throws here.
        /// </summary>
        public static void SetMenuItemVisible(ToolStripItem item, bool value)
        {
            if (item.Owner.InvokeRequired)
            {
                item.Owner.BeginInvoke(new SetMenuItemVisibleCallBack(SetMenuItemVisibleInternal), item, value);
            }
            else
            {
                item.Visible = value;
            }
        }

        private delegate void SetMenuItemCheckedCallBack(ToolStripMenuItem item, bool value);

        private static void SetMenuItemCheckedInternal(ToolStripMenuItem item, bool value)
        {
            item.Checked = value;
        }

        public static void SetMenuItemChecked(ToolStripMenuItem item, bool value)
        {
            if (item.Owner.InvokeRequired)
            {
                item.Owner.BeginInvoke(new SetMenuItemCheckedCallBack(SetMenuItemCheckedInternal), item, value);
            }
            else
            {
                item.Checked = value;
            }
        }

        private delegate void SetMenuItemEnabledCallBack(ToolStripItem item, bool value);

        private static void SetMenuItemEnabledInternal(ToolStripItem item, bool value)
        {
            item.Enabled = value;
        }
        
        public static void SetMenuItemEnabled(ToolStripItem item, bool value)
        {
            if (item.Owner.InvokeRequired)
            {
                item.Owner.BeginInvoke(new SetMenuItemEnabledCallBack(SetMenuItemEnabledInternal), item, value);
            }
            else
            {
                item.Enabled = value;
            }
        }

        private delegate void SetMenuItemTextCallBack(ToolStripItem item, String text);

        private static void SetMenuItemTextInternal(ToolStripItem item, String text)
        {
            item.Text = text;
        }

        public static void SetMenuItemText(ToolStripItem item, String text)
        {
            if (item.Owner.InvokeRequired)
            {
                item.Owner.BeginInvoke(new SetMenuItemTextCallBack(SetMenuItemTextInternal), item, text);
            }
            else
            {
                item.Text = text;
            }
        }

        private delegate void SetMenuItemToolTipTextCallBack(ToolStripItem item, String text);

        private static void SetMenuItemToolTipTextInternal(ToolStripItem item, String text)
        {
            item.ToolTipText = text;
        }

        /// <summary>
        /// The posted delegate wraps this public method rather than SetMenuItemToolTipTextInternal,
        /// reusing the text delegate type because the signature matches. When the posted call
        /// re-enters here on the UI thread, InvokeRequired is false and ToolTipText is set
        /// directly.
        /// </summary>
        public static void SetMenuItemToolTipText(ToolStripItem item, String text)
        {
            if (item.Owner.InvokeRequired)
            {
                item.Owner.BeginInvoke(new SetMenuItemTextCallBack(SetMenuItemToolTipText), item, text);
            }
            else
            {
                item.ToolTipText = text;
            }
        }

        private delegate void SetProgressBarValueCallBack(ToolStripProgressBar progress, int value);

        private static void SetProgressBarValueInternal(ToolStripProgressBar progress, int value)
        {
            progress.Value = value;
        }

        /// <summary>
        /// ToolStripProgressBar.Value throws ArgumentOutOfRangeException for values outside
        /// Minimum..Maximum. On the posted path that exception surfaces on the UI thread, not to
        /// this caller.
        /// </summary>
        public static void SetProgressBarValue(ToolStripProgressBar progress, int value)
        {
            if (progress.Owner.InvokeRequired)
            {
                progress.Owner.BeginInvoke(new SetProgressBarValueCallBack(SetProgressBarValueInternal), progress, value);
            }
            else
            {
                progress.Value = value;
            }
        }
    }
}
