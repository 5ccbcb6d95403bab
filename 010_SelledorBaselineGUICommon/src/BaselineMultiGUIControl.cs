using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Shows several result controls of the same data as tabs, one page each.
    /// </summary>
    public class BaselineMultiGUIControl : UserControl
    {
        private readonly TabControl _tabs = new TabControl();
        protected GenericBaselineResultControl _currentControl;
        protected readonly object _lockingObject = new object();

        public BaselineMultiGUIControl()
        {
            _tabs.Dock = DockStyle.Fill;
            _tabs.SelectedIndexChanged += delegate
            {
                _currentControl = _tabs.SelectedTab == null ? null : (GenericBaselineResultControl)_tabs.SelectedTab.Tag;
            };
            Controls.Add(_tabs);
        }

        protected void AddControl(GenericBaselineResultControl control, string name, bool selected)
        {
            TabPage page = new TabPage(name);
            page.Tag = control;
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            _tabs.TabPages.Add(page);
            if (selected || _currentControl == null)
            {
                _tabs.SelectedTab = page;
                _currentControl = control;
            }
        }

        protected void ChangeControlName(GenericBaselineResultControl control, string name)
        {
            foreach (TabPage page in _tabs.TabPages)
                if (page.Tag == control)
                    page.Text = name;
        }

        /// <summary>
        /// Removes every page without disposing the controls.
        /// </summary>
        protected void ClearControls()
        {
            foreach (TabPage page in _tabs.TabPages)
                page.Controls.Clear();
            _tabs.TabPages.Clear();
            _currentControl = null;
        }
    }
}
