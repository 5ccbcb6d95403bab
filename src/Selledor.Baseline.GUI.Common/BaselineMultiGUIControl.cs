using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Shows several result controls of the same data as tabs, one page each. Loads, the project
    /// name and the COM calls go to every control.
    /// </summary>
    public class BaselineMultiGUIControl : UserControl
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly List<TabPage> _pages = new List<TabPage>();
        protected GenericBaselineResultControl _currentControl;
        protected readonly object _lockingObject = new object();
        private string _projectName = "";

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
            _pages.Add(page);
            _tabs.TabPages.Add(page);
            if (selected || _currentControl == null)
            {
                _tabs.SelectedTab = page;
                _currentControl = control;
            }
        }

        protected void ChangeControlName(GenericBaselineResultControl control, string name)
        {
            foreach (TabPage page in _pages)
                if (page.Tag == control)
                    page.Text = name;
        }

        /// <summary>
        /// Removes every page without disposing the controls; InitializeControl shows them again.
        /// </summary>
        protected void ClearControls()
        {
            _tabs.TabPages.Clear();
            _currentControl = null;
        }

        /// <summary>
        /// Shows the pages of the controls again, the first one selected, after ClearControls.
        /// </summary>
        public void InitializeControl()
        {
            if (_tabs.TabPages.Count == 0 && _pages.Count > 0)
            {
                _tabs.TabPages.AddRange(_pages.ToArray());
                _tabs.SelectedTab = _pages[0];
                _currentControl = (GenericBaselineResultControl)_pages[0].Tag;
            }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                foreach (TabPage page in _pages)
                    ((GenericBaselineResultControl)page.Tag).ProjectName = value;
            }
        }

        public void LoadResultCollection(ResultCollection aResult, GenericBaselineResultControl.TypeOfRisk type, Guid target)
        {
            foreach (TabPage page in _pages)
                InvokeMethods.LoadResultCollectionNet((GenericBaselineResultControl)page.Tag, aResult, type, target);
        }

        /// <summary>
        /// The COM form: the result collection as XML, the kind of risk as its number, the target
        /// as a Guid string (empty for the project).
        /// </summary>
        public void LoadResultCollection(string aResult, int type, string target)
        {
            foreach (TabPage page in _pages)
                InvokeMethods.LoadResultCollection((GenericBaselineResultControl)page.Tag, aResult, type, target);
        }

        public void LoadListOfResultCollections(Dictionary<DateTime, ResultCollection> revisions, GenericBaselineResultControl.TypeOfRisk type, Guid target)
        {
            foreach (TabPage page in _pages)
                ((GenericBaselineResultControl)page.Tag).LoadListOfResultCollections(revisions, type, target);
        }

        /// <summary>
        /// The COM form: parallel arrays of revision dates and result collection XML strings.
        /// </summary>
        public void LoadListOfResultCollections(ref object[] datetimes, ref object[] results, int typeOfRisk, string target)
        {
            foreach (TabPage page in _pages)
                InvokeMethods.LoadListOfResultCollection((GenericBaselineResultControl)page.Tag, ref datetimes, ref results, typeOfRisk, target);
        }
    }
}
