/*
 * Carries a SheetTab and a proposed label string to event handlers, and inherits Cancel from
 * CancelEventArgs so a handler can veto the edit.
 */
#region Namespaces

using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion


namespace Selledor.Baseline.GUI.PathManager.Utils
{
    #region Class SheetTabControlLabelEditEventArgs

    public class SheetTabControlLabelEditEventArgs : CancelEventArgs
    {
        #region Declarations

        SheetTab tabPage;
        string strText;

        #endregion

        #region Constructors

        /// <summary>
        /// Passing false to the base constructor starts Cancel as false, so the edit stands unless
        /// a handler sets Cancel to true.
        /// </summary>
        public SheetTabControlLabelEditEventArgs(SheetTab tabPage, string strText) : base(false)
        {
            this.tabPage = tabPage;
            this.strText = strText;
        }

        #endregion

        #region Properties

        public virtual SheetTab TabPage
        {
            get
            {
                return tabPage;
            }
        }

        /// <summary>
        /// Returns the string given to the constructor, which may differ from the tab's own Text.
        /// </summary>
        public virtual string Label
        {
            get
            {
                return strText;
            }
        }

        #endregion
    }
    #endregion
}
