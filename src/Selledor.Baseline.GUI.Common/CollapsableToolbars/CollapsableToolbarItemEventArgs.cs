using System.ComponentModel;

namespace Selledor.Baseline.GUI.Common.CollapsableToolbars
{
    /// <summary>
    /// The toolbar item an event is about; setting Cancel keeps a closing item open.
    /// </summary>
    public class CollapsableToolbarItemEventArgs : CancelEventArgs
    {
        private readonly CollapsableToolbarItem _item;

        public CollapsableToolbarItemEventArgs(CollapsableToolbarItem item)
        {
            _item = item;
        }

        public CollapsableToolbarItem Item
        {
            get { return _item; }
        }
    }
}
