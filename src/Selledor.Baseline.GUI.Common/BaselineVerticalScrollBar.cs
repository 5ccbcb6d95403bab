using System;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// A vertical scroll bar set in content units: MaximumCount is the whole content,
    /// ViewableCount the part in view (the thumb), and ValSmallChange/ValLargeChange the steps of
    /// the arrows and of a click beside the thumb. Value runs from 0 to MaximumCount less
    /// ViewableCount.
    /// </summary>
    public class BaselineVerticalScrollBar : VScrollBar
    {
        private long _viewableCount = 1;
        private long _maximumCount = 1;
        private int _valSmallChange = 1;
        private int _valLargeChange = 1;

        public long ViewableCount
        {
            get { return _viewableCount; }
            set { _viewableCount = Math.Max(1, value); UpdateRange(); }
        }

        public long MaximumCount
        {
            get { return _maximumCount; }
            set { _maximumCount = Math.Max(1, value); UpdateRange(); }
        }

        public int ValSmallChange
        {
            get { return _valSmallChange; }
            set { _valSmallChange = value; }
        }

        public int ValLargeChange
        {
            get { return _valLargeChange; }
            set { _valLargeChange = value; }
        }

        private int MaximumValue
        {
            get { return (int)Math.Max(0, _maximumCount - _viewableCount); }
        }

        private void UpdateRange()
        {
            LargeChange = (int)Math.Min(int.MaxValue, _viewableCount);
            Maximum = (int)Math.Min(int.MaxValue, _maximumCount - 1);
            if (Value > MaximumValue)
                Value = MaximumValue;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            int step = 0;
            switch (se.Type)
            {
                case ScrollEventType.SmallIncrement: step = _valSmallChange; break;
                case ScrollEventType.SmallDecrement: step = -_valSmallChange; break;
                case ScrollEventType.LargeIncrement: step = _valLargeChange; break;
                case ScrollEventType.LargeDecrement: step = -_valLargeChange; break;
            }
            if (step != 0)
                se.NewValue = Math.Max(0, Math.Min(MaximumValue, se.OldValue + step));
            base.OnScroll(se);
        }
    }
}
