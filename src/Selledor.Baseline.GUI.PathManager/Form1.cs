using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using Selledor.Util;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// The test window Program.Main starts: one tab hosts SingleProjectPathManager on a project
    /// XML file, the other EnterprisePathManager on a portfolio XML file and the project files
    /// beside it, through EnterprisePathManagerPortfolioController.
    /// </summary>
    public class Form1 : Form
    {
        private SingleProjectPathManager singleProjectPathManager = new SingleProjectPathManager();
        private EnterprisePathManager enterprisePathManager = new EnterprisePathManager();
        private TabControl tabControl = new TabControl();

        public Form1()
        {
            Size = new System.Drawing.Size(1000, 700);
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open project...", null, delegate { OpenProject(); });
            file.DropDownItems.Add("&Save project as...", null, delegate { SaveProject(); });
            file.DropDownItems.Add("Open &portfolio...", null, delegate { OpenPortfolio(); });
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            menu.Items.Add(file);

            // The pages start at the window's size: a path manager docked in a page narrower than
            // its layout keeps a wrong right margin when the page grows.
            TabPage pageProject = new TabPage("Project") { Size = ClientSize };
            singleProjectPathManager.Dock = DockStyle.Fill;
            pageProject.Controls.Add(singleProjectPathManager);
            TabPage pagePortfolio = new TabPage("Portfolio") { Size = ClientSize };
            enterprisePathManager.Dock = DockStyle.Fill;
            pagePortfolio.Controls.Add(enterprisePathManager);
            tabControl.TabPages.Add(pageProject);
            tabControl.TabPages.Add(pagePortfolio);
            tabControl.Dock = DockStyle.Fill;

            Controls.Add(tabControl);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Text = Properties.Resources.namePathManager;
        }

        private static string AskFile(FileDialog dialog, string strTitle)
        {
            dialog.Title = strTitle;
            dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        private void OpenProject()
        {
            string strFile = AskFile(new OpenFileDialog(), "Open project");
            if (strFile == null)
            {
                return;
            }
            try
            {
                singleProjectPathManager.SetProjectSchemaAsString(File.ReadAllText(strFile));
            }
            catch (InvalidOperationException e)
            {
                ShowParserError(e);
                return;
            }
            singleProjectPathManager.SetReadOnly(false);
            tabControl.SelectedIndex = 0;
            Text = Properties.Resources.namePathManager + " - " + Path.GetFileName(strFile);
        }

        private void SaveProject()
        {
            string strFile = AskFile(new SaveFileDialog(), "Save project as");
            if (strFile != null)
            {
                File.WriteAllText(strFile, singleProjectPathManager.GetProjectSchemaAsString());
            }
        }

        /// <summary>
        /// Loads the portfolio and every project file in its folder that the portfolio links.
        /// </summary>
        private void OpenPortfolio()
        {
            string strFile = AskFile(new OpenFileDialog(), "Open portfolio");
            if (strFile == null)
            {
                return;
            }
            PortfolioSchema portfolioSchema;
            try
            {
                portfolioSchema = Serialization.DeserializeFromString<PortfolioSchema>(File.ReadAllText(strFile));
            }
            catch (InvalidOperationException e)
            {
                ShowParserError(e);
                return;
            }
            EnterprisePathManagerPortfolioController portfolioController = new EnterprisePathManagerPortfolioController(portfolioSchema);
            List<Project> projects = new List<Project>();
            foreach (string strProjectFile in Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(strFile)), "*.xml"))
            {
                Project project = ReadProject(singleProjectPathManager, strProjectFile);
                if (project != null && portfolioSchema.Root.ProjectLinkFor(project.Id) != null)
                {
                    projects.Add(project);
                    portfolioController.TestAddProject(project);
                }
            }
            enterprisePathManager.LoadPortfolio(portfolioController, portfolioSchema, projects);
            tabControl.SelectedIndex = 1;
        }

        /// <summary>
        /// A file that is not of the kind asked for leaves what is open as it was.
        /// </summary>
        private void ShowParserError(InvalidOperationException e)
        {
            MessageBox.Show(this, e.InnerException != null ? e.Message + "\n" + e.InnerException.Message : e.Message,
                Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The project in a project XML file, or null for a file of another kind.
        /// </summary>
        private static Project ReadProject(SingleProjectPathManager pathManager, string strFile)
        {
            try
            {
                return pathManager.ParseProject(strFile).Project;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
