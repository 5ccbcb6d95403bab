/*
 * Extension helpers that convert GDI+ images into WPF BitmapSource objects and push an
 * access-rights object down a logical tree. The image path copies into a Bitmap, turns its GDI
 * handle into a BitmapSource and deletes the handle. The access path starts from a control or
 * element, skips anything marked with AttachedProperties.OverrideAccessControl, and sets read-only
 * or enabled state on editors from the rights' CanUpdate, recursing into every other element.
 */
namespace WPF {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;

    public static class Extensions {
        public static BitmapSource ToBitmapSource(this System.Drawing.Image source) {
            // Copying into a Bitmap lets any Image subtype reuse the Bitmap overload; the copy is
            // disposed once converted.
            Bitmap bitmap = new Bitmap(source);
            BitmapSource result = ToBitmapSource(bitmap);
            bitmap.Dispose();
            return result;
        }

        public static BitmapSource ToBitmapSource(this System.Drawing.Bitmap source) {
            BitmapSource result = null;

            // GetHbitmap allocates a GDI object that the finally block deletes whether conversion
            // succeeds or fails; a Win32Exception during conversion yields null.
            IntPtr hBitmap = source.GetHbitmap();

            try { result = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()); } catch (Win32Exception) { result = null; } finally { NativeMethods.DeleteObject(hBitmap); }

            return result;
        }

        public static void ApplyAccessOnChildren(this IAccessRightControl source) {
            // Nothing happens unless the control is also a DependencyObject and already has rights
            // assigned.
            if (source is DependencyObject && source.Access != null) {
                (source as DependencyObject).ApplyAccessOnChildren(source.Access);
            }
        }

        public static void ApplyAccessOnChildren(this DependencyObject source, DependencyObject target, Utilities.ICRUD access) {
            if (access == null) { return; }
            if (target == null) { return; }
            target.ApplyAccessOnChildren(access);
        }

        public static void ApplyAccessOnChildren(this DependencyObject source, Utilities.ICRUD access) {
            if (access == null) { return; }
            source.ApplyAccessOnChildren(access, 0);
        }

        private static void ApplyAccessOnChildren(this DependencyObject visual, Utilities.ICRUD access, int indent) {
            IEnumerable children = LogicalTreeHelper.GetChildren(visual);
            if (children == null) { return; }
            // A marked element shields its whole subtree, including when the starting element
            // itself is marked.
            if ((bool)visual.GetValue(AttachedProperties.OverrideAccessControlProperty)) { return; }
            foreach (object obj in children) {
                if (obj is DependencyObject) {
                    DependencyObject uiElement = (DependencyObject)obj;
                    if ((bool)uiElement.GetValue(AttachedProperties.OverrideAccessControlProperty)) { continue; }
                    // DatePicker is handled outside the else-if chain, so after being enabled or
                    // disabled it is still walked as a container.
                    if (uiElement is DatePicker) {
                        (uiElement as DatePicker).IsEnabled = access.CanUpdate;
                    }
                    // Nested rights-aware controls receive the same rights object and are still
                    // recursed into unless they are one of the editor types below.
                    if (uiElement is IAccessRightControl) { (uiElement as IAccessRightControl).Access = access; }
                    // Editors are set read-only or disabled and not descended into; any other
                    // element, such as a panel, is walked one level deeper.
                    if (uiElement is TextBoxBase) {
                        (uiElement as TextBoxBase).IsReadOnly = !access.CanUpdate;
                    } else if (uiElement is ComboBox) {
                        (uiElement as ComboBox).IsEnabled = access.CanUpdate;
                    } else if (uiElement is CheckBox) {
                        (uiElement as CheckBox).IsEnabled = access.CanUpdate;
                    } else if (uiElement is RadioButton) {
                        (uiElement as RadioButton).IsEnabled = access.CanUpdate;
                    } else { uiElement.ApplyAccessOnChildren(access, indent + 2); }
                }
            }
        }
    }
}
