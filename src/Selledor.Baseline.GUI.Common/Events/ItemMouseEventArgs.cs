using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.Events
{
    /// <summary>
    /// Mouse event arguments that also carry the item the mouse acted on.
    /// </summary>
    public class ItemMouseEventArgs<T> : MouseEventArgs
    {
        private readonly T item;

        public ItemMouseEventArgs(T item, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            this.item = item;
        }

        public ItemMouseEventArgs(T item, MouseButtons button, int clicks, int x, int y, int delta)
            : base(button, clicks, x, y, delta)
        {
            this.item = item;
        }

        public T Item
        {
            get { return item; }
        }
    }
}
