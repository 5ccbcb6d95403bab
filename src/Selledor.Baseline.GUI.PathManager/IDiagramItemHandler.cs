/*
 * Declares a diagram item handler contract. It marks whether a PathManagerItemInfo is in the
 * diagram, selects or clears items, loads from a PathManager and PathManagerItemLibrary, and
 * raises show, hide and selection events that carry several items.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.PathManager
{
    using Selledor.Baseline.Parsers;

    /// <summary>
    /// ComVisible(false) keeps this interface out of COM even when the assembly is COM-visible.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IDiagramItemHandler
    {
        void UpdateItemStatus(PathManagerItemInfo itemInfo, bool bInDiagram);

        void SelectItems(IList<PathManagerItemInfo> itemInfo);

        void ResetAllItemStatus();

        void LoadFrom(PathManager pathManager, PathManagerItemLibrary itemLibrary);

        void ClearItems();

        event EventHandler<PathManagerMultipleItemInfoEventArgs> ShowItems;

        event EventHandler<PathManagerMultipleItemInfoEventArgs> HideItems;

        event EventHandler<PathManagerMultipleItemInfoEventArgs> SelectedItems;

        bool RenderMenuesOldStyle { get; set; }

        void RefreshLanguage();
    }
}
