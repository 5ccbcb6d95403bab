/*
 * Declares an internal contract that holds a logger together with five settable visibility
 * switches, one for each level from debug through info, warning and error to fatal.
 */
using Aga.Controls.Tree;

using Selledor.Baseline.Log;

namespace Selledor.Baseline.GUI.Common.Log
{
    internal interface ILoggerTreeModel
    {
        ILogger Logger
        {
            get;
            set;
        }

        bool ShowDebug
        {
            get;
            set;
        }

        bool ShowInfo
        {
            get;
            set;
        }

        bool ShowWarning
        {
            get;
            set;
        }

        bool ShowError
        {
            get;
            set;
        }

        bool ShowFatal
        {
            get;
            set;
        }
    }
}
