/*
 * Puts a log list viewer in a shown form and checks which logged entries its tree shows as the
 * level switches change. It also checks that selecting a row raises the entry-selected event. Each
 * tree row carries its LogEntry as its tag, which is how Shown reads back the visible messages in
 * row order.
 */
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Selledor.Baseline.GUI.Common.Log;
using Selledor.Baseline.Log;
using Xunit;

namespace Selledor.Tests.Gui
{
    public class LogViewerTests
    {
        private static string[] Shown(TreeViewAdv tree)
        {
            return tree.Rows.Select(r => ((LogEntry)r.Tag).Message).ToArray();
        }

        [Fact]
        public void TheLevelButtonsFilterTheEntriesInLoggingOrder()
        {
            var logger = new MemoryLogger();
            logger.Warn("w1");
            logger.Debug("d1");
            logger.Fatal("f1");
            // Logs one entry at each level, in an order that differs from the level order, so the
            // assertions also check that rows follow the logging order.
            logger.Info("i1");
            logger.Error("e1");
            using (var form = new Form())
            {
                var viewer = new LogListViewer();
                form.Controls.Add(viewer);
                form.Show();
                viewer.ShowErrors = true;
                // Errors are switched on before the logger is attached, and the info switch is
                // never set, so i1 stays hidden throughout.
                viewer.Logger = logger;
                TreeViewAdv tree = viewer.Controls.OfType<TreeViewAdv>().Single();

                // The error button covers fatal entries too.
                Assert.Equal(new[] { "f1", "e1" }, Shown(tree));

                viewer.ShowDebugs = true;
                viewer.ShowWarnings = true;
                Assert.Equal(new[] { "w1", "d1", "f1", "e1" }, Shown(tree));

                // A hidden button hides its levels even while checked.
                viewer.ShowErrorButton = false;
                Assert.Equal(new[] { "w1", "d1" }, Shown(tree));

                LogViewerEventArgs selected = null;
                viewer.EntrySelected += (s, e) => selected = e;
                // Row 1 is d1 because only w1 and d1 are shown at this point.
                tree.SelectedNode = tree.Rows[1];
                Assert.Equal("d1", selected.LogEntry.Message);
            }
        }
    }
}
