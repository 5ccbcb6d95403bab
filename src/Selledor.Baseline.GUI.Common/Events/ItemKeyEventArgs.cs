using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.Events
{
    /// <summary>
    /// Key event arguments that also carry the item the key acted on.
    /// </summary>
    public class ItemKeyEventArgs<T> : KeyEventArgs
    {
        private readonly T item;

        public ItemKeyEventArgs(T item, Keys keyData)
            : base(keyData)
        {
            this.item = item;
        }

        public T Item
        {
            get { return item; }
        }
    }
}
