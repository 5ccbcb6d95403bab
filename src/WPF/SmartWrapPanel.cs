using System;
namespace WPF {
    using System.Windows;
    using System.Windows.Controls;

    /// Measures each child and determines the height of each row based on <see cref="SmartWrapPanel.DesiredHeight"/>
    public class SmartWrapPanel : WrapPanel {
        /// <summary>
        /// NaN is the default and leaves WrapPanel's own sizing unchanged. Any other value is a
        /// minimum row height.
        /// </summary>
        public static readonly DependencyProperty DesiredHeightProperty =
            DependencyProperty.Register("DesiredHeight", typeof(double), typeof(SmartWrapPanel), new FrameworkPropertyMetadata(Double.NaN,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public double DesiredHeight {
            get { return (double)GetValue(DesiredHeightProperty); }
            set { SetValue(DesiredHeightProperty, value); }
        }

        /// <summary>
        /// Each child is measured with unbounded height to fill in its DesiredSize. The height is then the larger of
        /// DesiredHeight and the tallest child, and it is applied as the item height before the panel is measured again. With
        /// DesiredHeight 30 and a 42-high child, rows get 42.
        /// </summary>
        protected override Size MeasureOverride(Size constraint) {
            Size desiredSize = base.MeasureOverride(constraint);
            double actualHeight = desiredSize.Height;
            if (!double.IsNaN(DesiredHeight)) {
                actualHeight = DesiredHeight;
                foreach (UIElement item in Children) {
                    item.Measure(new Size(double.IsNaN(ItemWidth) ? constraint.Width : ItemWidth, double.PositiveInfinity));
                    if (item.DesiredSize.Height > actualHeight) {
                        actualHeight = item.DesiredSize.Height;
                    }
                }
                SetCurrentValue(ItemHeightProperty, actualHeight);
            } else {
                InvalidateProperty(ItemHeightProperty);
            }

            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Uses the same height rule as measuring, so arrange matches the measured rows.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            double actualHeight = finalSize.Height;
            if (!double.IsNaN(DesiredHeight)) {
                actualHeight = DesiredHeight;
                foreach (UIElement item in Children) {
                    if (item.DesiredSize.Height > actualHeight) {
                        actualHeight = item.DesiredSize.Height;
                    }
                }
            }
            return base.ArrangeOverride(new Size(finalSize.Width, actualHeight));
        }
    }
}
