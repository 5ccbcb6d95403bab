/*
 * Exercises the path manager controls end to end on sample files found in PathManagerSamples under
 * the test run's base directory. Each test opens a project or portfolio, then acts through
 * simulated mouse input, menu clicks, dialog handlers or private methods reached by reflection,
 * and finally checks the view and the saved schema. The text saved by GetProjectSchemaAsString is
 * read back through Parse, which runs the deserializer directly, so the checks look at the model
 * rather than the view's own state. Message boxes are answered by AnsweringMessages, which must
 * wrap the action that opens them. Other dialogs are handled by a callback given to Dialogs.OnNext
 * before the action that shows them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common.InformationDialog;
using Selledor.Baseline.GUI.PathManager;
using Selledor.Baseline.GUI.PathManager.Utils;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using Selledor.Util;
using Selledor.Utils.Time;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Xunit;
using XML = Selledor.Baseline.XMLEntities;

namespace Selledor.Tests.Gui
{
    /// <summary>
    /// The path manager's jobs on the sample project and portfolio the PathManager program ships,
    /// driven as the user drives them: links are drawn by dragging one node onto another.
    /// </summary>
    public class PathManagerTests
    {
        private static string Sample(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PathManagerSamples", name);
        }

        private static ProjectSchema Parse(string xml)
        {
            // Each parse gets a fresh calendar and factory, so reading one file shares no calendar
            // marks with another.
            return new PortfolioDeserializer(new IntervalBasedWorkingCalendar(), new IntervalBasedWorkingCalendarFactory())
                .Deserialize(Serialization.DeserializeFromString<XML.Schema>(xml));
        }

        private static PathViewNode Node(PathView view, string name)
        {
            // Single fails the test when no node, or more than one, has the name.
            return view.Nodes.Cast<PathViewNode>().Single(n => n.Name == name);
        }

        /// <summary>
        /// Presses the right button on one node, drags it onto the other and releases it there.
        /// </summary>
        private static void DragLink(PathView view, PathViewNode from, PathViewNode to)
        {
            System.Drawing.Rectangle rcFrom = view.NodeNotPaddedClientRectangleOnView(from);
            System.Drawing.Rectangle rcTo = view.NodeNotPaddedClientRectangleOnView(to);
            // The press and release points are the centres of the two nodes' unpadded rectangles.
            int x0 = rcFrom.X + rcFrom.Width / 2, y0 = rcFrom.Y + rcFrom.Height / 2;
            int x1 = rcTo.X + rcTo.Width / 2, y1 = rcTo.Y + rcTo.Height / 2;
            ChartTestData.Raise(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, x0, y0, 0));
            // A first move just off the press point, then a move onto the target, each followed by
            // a repaint.
            ChartTestData.Raise(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Right, 0, x0 + 10, y0 + 10, 0));
            view.Refresh();
            ChartTestData.Raise(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Right, 0, x1, y1, 0));
            view.Refresh();
            // 0x0205 is the Win32 right-button-up message. Its lParam packs y into the high word
            // and x into the low word.
            Message up = Message.Create(view.Handle, 0x0205, IntPtr.Zero, new IntPtr((y1 << 16) | x1));
            object[] args = { up };
            // The release is delivered through the non-public WndProc declared on
            // BaseHierarchicalControl, reached by reflection, rather than through an OnMouseUp
            // call.
            typeof(BaseHierarchicalControl).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, args);
        }

        /// <summary>
        /// Runs the action, answering with OK the message dialogs it opens, and returns their texts.
        /// </summary>
        private static List<string> AnsweringMessages(Action action)
        {
            // The static flag on the internal message box class is switched on first, because the
            // timer below looks only for InformationDialog forms.
            typeof(PathManager).Assembly.GetType("Selledor.Baseline.GUI.PathManager.PathManagerMessageBox")
                .GetProperty("UseBaselineEEMessageBoxes").SetValue(null, true, null);
            List<string> messages = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so it still fires every 50 ms while a
            // modal dialog runs its own message loop inside action().
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // ToList copies the open forms first, because closing a dialog changes
                    // Application.OpenForms while it is being walked.
                    foreach (InformationDialog dialog in Application.OpenForms.OfType<InformationDialog>().ToList())
                    {
                        // Each dialog is expected to carry exactly one label, which holds its
                        // text.
                        messages.Add(dialog.Controls.OfType<Label>().Single().Text);
                        // Setting DialogResult on a modal dialog closes it and returns OK to the
                        // code that showed it.
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                // The timer is disposed when the action returns, so dialogs opened later are not
                // answered.
                action();
            }
            return messages;
        }

        private static SingleProjectPathManager Open(string xml)
        {
            SingleProjectPathManager manager = new SingleProjectPathManager();
            manager.SetProjectSchemaAsString(xml);
            // Projects open editable; tests that need read-only mode set it again afterwards.
            manager.SetReadOnly(false);
            return manager;
        }

        [Fact]
        public void ALinkDrawnInTheDiagramIsInTheSavedProjectAndOpensAgain()
        {
            SingleProjectPathManager manager = Open(File.ReadAllText(Sample("sample-project.xml")));
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                PathView view = ChartTestData.Find<PathView>(manager);
                // Five nodes, compared by sorted name so that their layout order does not matter.
                Assert.Equal(new[] { "Build", "Design", "Document", "Release", "Test" }, view.Nodes.Cast<PathViewNode>().Select(n => n.Name).OrderBy(n => n));

                DragLink(view, Node(view, "Test"), Node(view, "Document"));
                // The view records the drawn link at once.
                Assert.NotNull(view.RelationshipFor(Node(view, "Test"), Node(view, "Document")));

                string saved = manager.GetProjectSchemaAsString();
                Project project = Parse(saved).Project;
                Task test = (Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Test");
                Task document = (Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Document");
                // The saved schema holds the same link as an association between the two tasks.
                Assert.NotNull(project.AssociationFor(test, document));

                SingleProjectPathManager reopened = Open(saved);
                // The reopened manager replaces the first one on the same form, and DoEvents lets
                // it load and lay out before its view is searched.
                form.Controls.Clear();
                form.Controls.Add(reopened);
                Application.DoEvents();
                PathView reopenedView = ChartTestData.Find<PathView>(reopened);
                Assert.NotNull(reopenedView.RelationshipFor(Node(reopenedView, "Test"), Node(reopenedView, "Document")));
            }
        }

        [Fact]
        public void ALinkClosingACycleIsRefusedWithTheModelsError()
        {
            string xml = File.ReadAllText(Sample("sample-project.xml"));
            SingleProjectPathManager manager = Open(xml);
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                PathView view = ChartTestData.Find<PathView>(manager);
                // Test to Design would close a cycle in the sample, so the model refuses the link
                // and its single message names the cycle.
                List<string> messages = AnsweringMessages(() => DragLink(view, Node(view, "Test"), Node(view, "Design")));

                Assert.Contains("cycle", Assert.Single(messages));
                Assert.Null(view.RelationshipFor(Node(view, "Test"), Node(view, "Design")));
                Project project = Parse(manager.GetProjectSchemaAsString()).Project;
                // After the refusal, the simple links leaving the tasks' last step markers add up
                // to 2 in the saved model.
                Assert.Equal(2, project.WbsSummaryRoot.Children.OfType<Task>().Sum(t => project.SimpleAssociationsFrom(t.StepMarkers.Last()).Count));
            }
        }

        [Fact]
        public void ADiagramShownByPathIsSavedInTheProjectAndComesBack()
        {
            string xml = File.ReadAllText(Sample("sample-project.xml"));
            SingleProjectPathManager manager = Open(xml);
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                Project project = Parse(xml).Project;
                // ShowPath takes the tasks as a comma-separated list of their ids, here Design
                // then Build, and opens them on a tab named Critical.
                string path = string.Join(",", new[] { "Design", "Build" }.Select(n => project.WbsSummaryRoot.Children.Single(c => c.Name == n).Id.ToString()));
                manager.ShowPath("Critical", path);
                PathView view = ChartTestData.Find<PathView>(manager);
                Assert.Equal(2, view.Nodes.Count);
                // Zoom and selection are set so that their return after reopening can be checked.
                view.Zoom = 0.5f;
                view.SelectNode(Node(view, "Build"), true);

                string saved = manager.GetProjectSchemaAsString();
                // The diagrams are stored as the only file in the project's file system, in group
                // PathManager under the name Diagrams.
                ProjectFile diagrams = Parse(saved).ProjectFileSystem.Files.Single();
                Assert.Equal("PathManager", diagrams.Group);
                Assert.Equal("Diagrams", diagrams.Name);

                SingleProjectPathManager reopened = Open(saved);
                form.Controls.Clear();
                form.Controls.Add(reopened);
                Application.DoEvents();
                SheetTabControl tabs = ChartTestData.Find<SheetTabControl>(reopened);
                // On reopening, the default tab comes first and the saved tab is restored and
                // selected, with its two nodes, its zoom and its selected node.
                Assert.Equal(new[] { "Branching Diagram", "Critical" }, tabs.Tabs.Select(t => t.Text));
                Assert.Equal("Critical", tabs.SelectedTab.Text);
                PathView reopenedView = ChartTestData.Find<PathView>(reopened);
                Assert.Equal(2, reopenedView.Nodes.Count);
                Assert.Equal(0.5f, reopenedView.Zoom);
                Assert.Equal("Build", ((PathViewNode)reopenedView.SelectedNodes.Single()).Name);
            }
        }

        [Fact]
        public void ADiagramsFileHoldingAnotherTypeIsNotReadAndTheDefaultDiagramOpens()
        {
            ProjectSchema schema = Parse(File.ReadAllText(Sample("sample-project.xml")));
            ProjectFile diagrams = schema.ProjectFileSystem.Files.Single(f => f.Name == "Diagrams");
            // The sample's Diagrams file is overwritten with a binary-serialized list of strings
            // in place of diagram data, and closed with StopWriting before the schema is written
            // out.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(diagrams.GetWriteStream(true), new List<string> { "not a diagram" });
            diagrams.StopWriting();

            // The changed schema is serialized back to text, so the manager opens it like any
            // other file.
            SingleProjectPathManager manager = Open(Serialization.SerializeToString(new PortfolioSerializer().Serialize(schema)));
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                // Only the default tab opens.
                Assert.Equal(new[] { "Branching Diagram" }, ChartTestData.Find<SheetTabControl>(manager).Tabs.Select(t => t.Text));
            }
        }
        [Fact]
        public void TheProgramsMinimapOpensInsideTheDiagramsCornerAndStaysOpenUnderThePointer()
        {
            // Form1 is the program's main window and holds the manager, so the minimap is checked
            // inside the real layout.
            using (Form form = new Form1())
            {
                form.Show();
                SingleProjectPathManager manager = ChartTestData.Find<SingleProjectPathManager>(form);
                manager.SetProjectSchemaAsString(File.ReadAllText(Sample("sample-project.xml")));
                Application.DoEvents();
                Minimap minimap = ChartTestData.Find<Minimap>(manager);
                System.Drawing.Rectangle inactive = minimap.Bounds;
                // Activating the minimap widens it, and the wider bounds must still fit inside its
                // parent's client area.
                minimap.Active = true;
                Assert.True(minimap.Width > inactive.Width);
                Assert.True(minimap.Parent.ClientRectangle.Contains(minimap.Bounds));

                // The real cursor is moved over the minimap's centre, so the leave event arrives
                // with the pointer still inside and the minimap stays active.
                Cursor.Position = minimap.PointToScreen(new System.Drawing.Point(minimap.Width / 2, minimap.Height / 2));
                ChartTestData.Raise(minimap, "OnMouseLeave", EventArgs.Empty);
                Assert.True(minimap.Active);
            }
        }

        [Fact]
        public void OpeningAFileThatIsNotAProjectSaysSoAndKeepsTheOpenProject()
        {
            // A temporary file holding plain text, deleted in the finally block whatever the
            // outcome.
            string notes = Path.GetTempFileName();
            File.WriteAllText(notes, "not a project");
            try
            {
                using (Form form = new Form1())
                {
                    form.Show();
                    SingleProjectPathManager manager = ChartTestData.Find<SingleProjectPathManager>(form);
                    manager.SetProjectSchemaAsString(File.ReadAllText(Sample("sample-project.xml")));
                    string shown = null;
                    // The user types the file's name in the file dialog, opens it and closes the
                    // message that follows.
                    Dialogs.OnNext(files =>
                    {
                        // The file name box is the control whose type is exactly ComboBox and
                        // whose style is the editable drop-down, which sets it apart from derived
                        // types and other combo boxes in the dialog.
                        files.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = notes;
                        // The handler for the following message is registered before Open is
                        // pressed, because that message opens during the click.
                        Dialogs.OnNext(box =>
                        {
                            shown = box.Text;
                            box.Close();
                        });
                        files.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                    });
                    ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();

                    // The message carries the main window's title as its caption, the window stays
                    // open, and the saved project is still the sample.
                    Assert.Equal(form.Text, shown);
                    Assert.True(form.Visible);
                    Assert.Equal("Sample project", Parse(manager.GetProjectSchemaAsString()).Project.Name);
                }
            }
            finally
            {
                File.Delete(notes);
            }
        }

        [Fact]
        public void AMilestoneDeletedFromTheTreeMenuLeavesTheTreeAndTheProject()
        {
            SingleProjectPathManager manager = Open(File.ReadAllText(Sample("sample-project.xml")));
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                SingleProjectTreeView treeView = ChartTestData.Find<SingleProjectTreeView>(manager);
                TreeView tree = ChartTestData.Find<TreeView>(treeView);
                TreeNode release = All(tree.Nodes).Single(n => n.Text == "Release");
                // A right-click on Release, delivered through the tree's node-click handler, comes
                // before the delete-milestone menu item is clicked.
                ChartTestData.Raise(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(release, MouseButtons.Right, 1, release.Bounds.X, release.Bounds.Y));
                ChartTestData.Field<ToolStripMenuItem>(treeView, "toolStripMenuItem_deleteMilestone").PerformClick();

                Assert.DoesNotContain(All(tree.Nodes), n => n.Text == "Release");
                // The node is gone from the tree, and the saved project has no milestones left.
                Assert.Empty(Parse(manager.GetProjectSchemaAsString()).Project.Milestones);
            }
        }

        /// <summary>
        /// The portfolio host's controller: it makes the relationships in the portfolio schema and
        /// records each call.
        /// </summary>
        private class RecordingPortfolioController : IEnterprisePathManagerPortfolioController
        {
            /// <summary>
            /// Relationships are built by a real PortfolioSchemaController over the test's schema,
            /// so the schema can be inspected afterwards.
            /// </summary>
            private readonly PortfolioSchemaController inner;
            private readonly List<Project> projects;
            /// <summary>
            /// One line for each create, remove or lag call, in call order. Lookups are not
            /// recorded.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            public RecordingPortfolioController(PortfolioSchema schema, List<Project> projects)
            {
                inner = new PortfolioSchemaController(schema);
                this.projects = projects;
            }

            public PortfolioRelationship CreateProjectToProjectRelationship(ProjectLink sourceProject, ProjectLink targetProject)
            {
                Calls.Add("projects " + sourceProject.Name + " " + targetProject.Name);
                // DateTime.MinValue is passed as the date of each new relationship.
                return inner.CreateProjectToProjectRelationship(sourceProject, targetProject, DateTime.MinValue);
            }

            public AnchorToAnchorRelationship CreateAnchorToAnchorRelationship(ProjectLink sourceProject, ProjectLink targetProject, Selledor.Baseline.Portfolio.Anchor sourceAnchor, Selledor.Baseline.Portfolio.Anchor targetAnchor)
            {
                // Anchor calls record both project names and the two anchor indexes.
                Calls.Add("anchors " + sourceProject.Name + " " + sourceAnchor.AnchorIndex + " " + targetProject.Name + " " + targetAnchor.AnchorIndex);
                return inner.CreateAnchorToAnchorRelationship(sourceProject, targetProject, sourceAnchor, targetAnchor, DateTime.MinValue);
            }

            public void RemoveRelationship(PortfolioRelationship rel)
            {
                Calls.Add("remove");
                inner.RemoveRelationship(rel);
            }

            public void ChangeRelationshipLag(PortfolioRelationship relationship, int lag)
            {
                Calls.Add("lag " + lag);
                inner.ChangeRelationshipLag(relationship, lag);
            }

            public Project GetProject(Guid projectId)
            {
                // Projects are looked up in the list the test passed in, not in the schema.
                return projects.Single(p => p.Id == projectId);
            }

            public ProjectLink GetProjectLink(Guid projectId)
            {
                return inner.GetProjectLink(projectId);
            }

            /// <summary>
            /// The events are declared for the interface; this class never raises them.
            /// </summary>
            public event AddProjectEventHandler AddProject;
            public event RemoveProjectEventHandler RemoveProject;
            public event AddEnterpriseRelationshipEventHandler AddEnterpriseRelationship;
            public event RemoveEnterpriseRelationshipEventHandler RemoveEnterpriseRelationship;
            public event ChangeProjectPropertiesEventHandler ChangeProjectProperties;
            public event PortfolioSchemaChangeEventHandler PortfolioSchemaChange;
            public event ProjectSchemaChangeEventHandler ProjectSchemaChange;
            public event PortfolioAndProjectsInternalChangesEventHandler PortfolioAndProjectsInternalChanges;
        }

        /// <summary>
        /// Ticks every node with the given text in every tree view below root, then pumps pending
        /// messages.
        /// </summary>
        private static void Check(Control root, string item)
        {
            foreach (TreeView tree in FindAll<TreeView>(root))
            {
                foreach (TreeNode node in All(tree.Nodes).Where(n => n.Text == item))
                {
                    node.Checked = true;
                }
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Depth-first search of the control tree that yields each match before the matches inside
        /// it.
        /// </summary>
        private static IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T found in FindAll<T>(child))
                {
                    yield return found;
                }
            }
        }

        /// <summary>
        /// Pre-order walk of a tree's nodes at every depth.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        [Fact]
        public void LinksBetweenTwoProjectsOfThePortfolioReachThePortfolioController()
        {
            PortfolioSchema schema = Serialization.DeserializeFromString<PortfolioSchema>(File.ReadAllText(Sample("portfolio/portfolio.xml")));
            // The two member projects are parsed as plain projects and handed to both the
            // controller and the manager.
            List<Project> projects = new[] { "alpha.xml", "beta.xml" }.Select(f => Parse(File.ReadAllText(Sample("portfolio/" + f))).Project).ToList();
            RecordingPortfolioController portfolioController = new RecordingPortfolioController(schema, projects);
            EnterprisePathManager manager = new EnterprisePathManager();
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                manager.LoadPortfolio(portfolioController, schema, projects);
                Application.DoEvents();
                // Ticking Deliver, Receive and Develop in the trees brings their nodes into the
                // path view.
                Check(manager, "Deliver");
                Check(manager, "Receive");
                Check(manager, "Develop");
                PathView view = ChartTestData.Find<PathView>(manager);

                // Deliver to Receive links anchors across the two projects. The second drag,
                // Develop onto Deliver, is refused with one message.
                DragLink(view, Node(view, "Deliver"), Node(view, "Receive"));
                List<string> refused = AnsweringMessages(() => DragLink(view, Node(view, "Develop"), Node(view, "Deliver")));

                // Only the first drag reached the controller: Alpha's anchor 1 to Beta's anchor 0.
                Assert.Equal(new[] { "anchors Alpha 1 Beta 0" }, portfolioController.Calls);
                AnchorToAnchorRelationship link = (AnchorToAnchorRelationship)schema.Relationships.Single();
                // The portfolio schema's only relationship starts at the anchor of Deliver's item.
                Assert.Equal(((PathManagerItemInfo)Node(view, "Deliver").Tag).PathManagerItem.Guid, link.SourceAnchor.EntityId);
                Assert.NotNull(view.RelationshipFor(Node(view, "Deliver"), Node(view, "Receive")));
                Assert.Null(view.RelationshipFor(Node(view, "Develop"), Node(view, "Deliver")));
                // The refusal message mentions projects.
                Assert.Contains("projects", Assert.Single(refused));

                Dependencies dependencies = ChartTestData.Find<Dependencies>(manager);
                // The private TryAddDependency joins the first two nodes of the dependency view,
                // and that ends in the controller's project-to-project create call.
                typeof(Dependencies).GetMethod("TryAddDependency", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dependencies, new object[] { dependencies.DependencyNodes[0], dependencies.DependencyNodes[1] });
                Assert.Equal("projects Alpha Beta", portfolioController.Calls.Last());
                Assert.NotNull(dependencies.DependencyFor(dependencies.DependencyNodes[0], dependencies.DependencyNodes[1]));
            }
        }

        [Fact]
        public void AProbableCopiedFromTheDurationInWeeksKeepsItsDaysWhenSwitchedToDays()
        {
            DialogTaskDuration dialog = new DialogTaskDuration();
            Dialogs.OnNext(form =>
            {
                // The handler runs when the duration dialog opens: it sets the two unit boxes by
                // index and confirms with OK.
                form.Find<ComboBox>("comboBoxDurationUnits").SelectedIndex = 1;
                form.Find<ComboBox>("comboBoxProbableUnits").SelectedIndex = 0;
                form.Find<Button>("cmdOK").PerformClick();
            });
            // The dialog is shown for task Build with the values given here and an empty list.
            dialog.DoDurationDialog(new Selledor.Baseline.GUI.Common.DelegateFormControllerWithNoReturnValue<DialogTaskDuration>(f => { }),
                "Build", 10, 10, 10, 21, false, 1, new List<long>());

            Assert.Equal(7, dialog.ProbableInDays);
        }

        [Fact]
        public void AConditionalBranchingStaysWhenItsChangeIsRefusedAndTheDialogCancelled()
        {
            Project project = Parse(File.ReadAllText(Sample("sample-project.xml"))).Project;
            ProjectController controller = new ProjectController(project);
            Task design = (Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Design");
            Task build = (Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Build");
            Task document = (Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Document");
            Task test = (Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Test");
            // Design's last step marker is the source of every link built below.
            RelationshipAnchor end = design.StepMarkers.Last();
            // Design's existing link to Build and a new link to Document become one conditional
            // branching with a single time point on 10 March.
            controller.AddConditionalBranching(new List<SimpleRelationship> {
                    (SimpleRelationship)project.AssociationFor(end, build.StepMarkers.First()).Relationship,
                    (SimpleRelationship)controller.CreateRelationship(end, document.StepMarkers.First()) },
                new List<TimePoint> { project.Start.NewTimePoint(new DateTime(2026, 3, 10)) });
            // A plain link from Design to Test, after which Test is set in progress.
            controller.CreateRelationship(end, test.StepMarkers.First());
            test.Tracking = new Selledor.Baseline.ProjectModel.Tracking.TrackingProperties { Status = Selledor.Baseline.Tracking.Common.TaskStates.InProgress };
            // The internal branching option is created through reflection with a null constructor
            // argument.
            PathManagerBranchingOption option = (PathManagerBranchingOption)Activator.CreateInstance(
                typeof(PathManager).Assembly.GetType("Selledor.Baseline.GUI.PathManager.ConditionalBranchingOption"), new object[] { null });

            List<string> refused = null;
            Dialogs.OnNext(dialog =>
            {
                // Ticking Test and pressing OK brings one message, which is answered with OK, and
                // then the dialog is cancelled.
                dialog.Find<ListView>("listView").Items.Cast<ListViewItem>().Single(i => i.Text == "Test").Checked = true;
                refused = AnsweringMessages(() => dialog.Find<Button>("cmdOK").PerformClick());
                dialog.Find<Button>("cmdCancel").PerformClick();
            });
            // The option is given the conditional and simple associations that leave Design's end.
            bool created = option.TryCreate(project, design, project.ConditionalAssociationsFrom(end).Concat(project.SimpleAssociationsFrom(end)).ToList(), null, System.Drawing.Color.Blue, System.Drawing.Color.White);

            Assert.False(created);
            Assert.Single(refused);
            // TryCreate reports that nothing was created, and the branching still goes to exactly
            // two targets.
            Assert.Equal(2, project.ConditionalRelationshipFrom(design).To.Count);
        }

        [Fact]
        public void UnlinkingANodeDropsItFromTheDefaultBranchingWhenNoOtherIsSet()
        {
            SingleProjectPathManager manager = Open(File.ReadAllText(Sample("sample-project.xml")));
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                PathView view = ChartTestData.Find<PathView>(manager);
                PathViewNode design = Node(view, "Design"), build = Node(view, "Build");
                // Build is added to Design's default branching as a read-only association before
                // the two are unlinked.
                design.DefaultBranching.AddReadOnlyAssociationNode(build);

                view.UnlinkPathViewNodes(design, build);
                // Unlinking takes Build out of the private list of read-only association nodes.
                Assert.DoesNotContain(build, ChartTestData.Field<List<PathViewNode>>(design.DefaultBranching, "readOnlyAssociationNodes"));
            }
        }

        [Fact]
        public void AllowableMarkersAreDrawnUnlikeTheOthers()
        {
            // The source and the target kind of task bar are both checked in the same way.
            foreach (StepViewTaskControl bar in new StepViewTaskControl[] { new StepViewSourceTaskControl(), new StepViewTargetTaskControl() })
            using (Form form = ChartTestData.Host(bar, 400, 80))
            {
                // Markers are cleared, then one marker is added at the middle of the bar.
                bar.ResetMarkers(false);
                bar.AddMarker(bar.Width / 2);
                // The bar keeps one shaded bitmap per variation. The normal and allowable bitmaps
                // are compared at one point of the first step, centred across it and a quarter of
                // the way down.
                System.Collections.IDictionary looks = ChartTestData.Field<System.Collections.IDictionary>(bar, "dicShadowsByVariation");
                System.Drawing.Bitmap normal = (System.Drawing.Bitmap)looks[ChartTestData.Field<object>(bar, "variationNormal")];
                System.Drawing.Bitmap allowable = (System.Drawing.Bitmap)looks[ChartTestData.Field<object>(bar, "variationAllowable")];
                System.Drawing.Rectangle step = ChartTestData.Field<List<System.Drawing.Rectangle>>(bar, "stepsRectangles")[0];
                int x = step.X + step.Width / 2, y = step.Y + step.Height / 4;
                Assert.NotEqual(normal.GetPixel(x, y), allowable.GetPixel(x, y));
            }
        }

        [Fact]
        public void MutingATaskWhileReadOnlyIsRefusedAndTheTaskStaysUnmuted()
        {
            SingleProjectPathManager manager = Open(File.ReadAllText(Sample("sample-project.xml")));
            using (Form form = ChartTestData.Host(manager, 1000, 700))
            {
                manager.SetReadOnly(true);
                PathView view = ChartTestData.Find<PathView>(manager);
                MethodInfo mute = typeof(SingleProjectPathManager).GetMethod("DoMuteChangeFor", BindingFlags.NonPublic | BindingFlags.Instance);
                List<string> messages = AnsweringMessages(() => mute.Invoke(manager, new object[] { Node(view, "Test") }));

                // With the manager read-only, muting brings one message, and the saved project
                // still has Test unmuted.
                Assert.Single(messages);
                Project project = Parse(manager.GetProjectSchemaAsString()).Project;
                Assert.False(((Task)project.WbsSummaryRoot.Children.Single(c => c.Name == "Test")).Muted);
            }
        }

        [Fact]
        public void RemovingTheLastTabWhileTheStripIsScrolledToItKeepsTheStripUsable()
        {
            SheetTabControl strip = new SheetTabControl();
            using (Form form = ChartTestData.Host(strip, 150, 40))
            {
                // Six long tab titles on a 150-pixel strip, so selecting the sixth tab scrolls the
                // strip to it.
                List<SheetTab> added = Enumerable.Range(1, 6).Select(i => strip.AddTab("Diagram number " + i)).ToList();
                strip.SelectedTab = added[5];
                strip.SelectedTab = added[4];
                // The last tab is removed while the fifth is selected, and after the left scroll
                // button is clicked the fifth must still be selected.
                strip.RemoveTab(added[5]);
                ChartTestData.Field<Button>(strip, "buttonLeft").PerformClick();
                Assert.Same(added[4], strip.SelectedTab);
            }
        }

        [Fact]
        public void AFolderWithoutAChildrenListAddsNoProjects()
        {
            PortfolioSchema schema = Serialization.DeserializeFromString<PortfolioSchema>(File.ReadAllText(Sample("portfolio/portfolio.xml")));
            // The added folder is given only a name.
            schema.Root.Children.Add(new Selledor.Baseline.Portfolio.Portfolio { Name = "Empty" });

            // Projects still lists just the two sample projects, and an unknown id finds no
            // entity.
            Assert.Equal(new[] { "Alpha", "Beta" }, schema.Root.Projects.Select(p => p.Name).OrderBy(n => n));
            Assert.Null(schema.Root.ProjectEntityFor(Guid.NewGuid()));
        }
    }
}
