/*
 * Defines a bool attached property, false by default, that marks an element so the access-rights
 * walk in Extensions leaves it and its whole subtree alone; the static Set and Get methods are its
 * accessors.
 */
using System.Windows;
namespace WPF {
    public class AttachedProperties {
        public static readonly DependencyProperty OverrideAccessControlProperty =
            DependencyProperty.RegisterAttached("OverrideAccessControl", typeof(bool), typeof(AttachedProperties),
                new UIPropertyMetadata(false));

        public static void SetOverrideAccessControl(DependencyObject obj, bool value) {
            obj.SetValue(OverrideAccessControlProperty, value);
        }

        public static bool GetOverrideAccessControl(DependencyObject obj) {
            return (bool)obj.GetValue(OverrideAccessControlProperty);
        }
    }
}
