/*
 * Hosts the designer-created PathManager and configures it with two branching options whose icons
 * come from the image list. Each LoadPortfolio call rebuilds the item library, controller and tree
 * view, then hands them to the path manager. Tree view events are relayed outward through this
 * control's own events via the protected On* methods. ReadOnly and BackColor are stored here and
 * pushed to the path manager and, once one exists, the tree view; LoadPortfolio copies both onto
 * each new tree view.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Selledor.Baseline.ProjectModel;
using System.Drawing;
using Selledor.Baseline.GUI.Common.Events;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.GUI.PathManager
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class EnterprisePathManager : UserControl
    {
        /// <summary>
        /// Backing value for ReadOnly, kept here so a tree view created later by LoadPortfolio can
        /// be given the same setting.
        /// </summary>
        private bool bReadOnly;
        private PathManagerBranchingOption branchingConditional;
        private PathManagerBranchingOption branchingProbabilistic;
        /// <summary>
        /// This field, treeView and itemLibrary stay null until the first LoadPortfolio, and every
        /// later call replaces all three.
        /// </summary>
        private MultipleProjectPathManagerController currentController;
        private MultipleProjectTreeView treeView;
        private MultipleProjectPathManagerItemLibrary itemLibrary;
        public event EventHandler<ItemMouseEventArgs<PortfolioEntityWithRect>> PortfolioEntityMouseUp;
        public event EventHandler<Selledor.Utils.Events.ItemEventArgs<PortfolioEntity>> PortfolioEntitySelected;
        public event EventHandler<ItemKeyEventArgs<PortfolioEntity>> PortfolioEntityKeyDown;
        public event EventHandler<Selledor.Utils.Events.ItemEventArgs<PortfolioEntityWithRect>> PortfolioEntityDoubleClick;

        public EnterprisePathManager()
        {
            // Must run first, because the branching options below read their icons from imageList,
            // which is created and filled here.
            InitializeComponent();

            // Index 0 and index 1 match the key names set on the image list in
            // InitializeComponent.
            this.branchingConditional = new ConditionalBranchingOption((System.Drawing.Image)imageList.Images[0]);
            this.branchingProbabilistic = new ProbabilisticBranchingOption((System.Drawing.Image)imageList.Images[1]);

            List<BranchingOption> options = new List<BranchingOption>();

            options.Add(branchingConditional);
            options.Add(branchingProbabilistic);

            this.pathManager.ConfigureAvailableBranchingOptions(options);
            this.pathManager.AllowStepViewRelationshipDrag = false;
            this.pathManager.ShowAddDiagramFromResouce = false;

            // Set through the type name, so this changes a static setting shared by every user of
            // PathManagerMessageBox, not only this instance.
            PathManagerMessageBox.UseBaselineEEMessageBoxes = true;
        }

        public bool ReadOnly
        {
            get
            {
                return this.bReadOnly;
            }
            // The path manager always receives the value; the tree view receives it only once
            // LoadPortfolio has created one.
            set
            {
                this.bReadOnly = value;
                this.pathManager.ReadOnly = value;

                if (this.treeView != null)
                    treeView.ReadOnly = value;
            }
        }
        /// <summary>
        /// The getter returns the local field, and the setter never calls the base property, so the
        /// colour goes only to the child controls.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return fakeBackColor;
            }
            set
            {
                fakeBackColor = value;
                if (treeView != null)
                {
                    treeView.BackColor = value;
                }
                pathManager.BackColor = value;
            }
        }

        /// <summary>
        /// Starts as White, so a tree view loaded before any BackColor assignment is given White.
        /// </summary>
        private Color fakeBackColor = Color.White;

        public void LoadPortfolio(IEnterprisePathManagerPortfolioController portfolioController, PortfolioSchema portfolioSchema, IList<Project> projectsInPortfolio, IList<Project> projectsToShow)
        {
            this.LoadPortfolio(portfolioController, portfolioSchema, projectsInPortfolio, projectsToShow, null);
        }

        /// <summary>
        /// Shows every project in the portfolio, with no colour schema.
        /// </summary>
        public void LoadPortfolio(IEnterprisePathManagerPortfolioController portfolioController, PortfolioSchema portfolioSchema, IList<Project> projectsInPortfolio)
        {
            this.LoadPortfolio(portfolioController, portfolioSchema, projectsInPortfolio, projectsInPortfolio, null);
        }

        /// <summary>
        /// The item library is loaded with only projectsToShow, while the controller receives the
        /// full projectsInPortfolio. A null colors array skips SetProjectColors and leaves the new
        /// library's own colours in place.
        /// </summary>
        public void LoadPortfolio(IEnterprisePathManagerPortfolioController portfolioController, PortfolioSchema portfolioSchema, IList<Project> projectsInPortfolio, IList<Project> projectsToShow, PathManagerProjectColorSchema[] colors)
        {
            // The previous controller is disposed before its replacement is built; the first call
            // has none to dispose.
            if (this.currentController != null)
            {
                this.currentController.Dispose();
            }

            this.itemLibrary = new MultipleProjectPathManagerItemLibrary();
            if (colors != null)
            {
                this.itemLibrary.SetProjectColors(colors);
            }
            itemLibrary.LoadPortfolio(pathManager, portfolioSchema, projectsToShow);
            this.currentController = new MultipleProjectPathManagerController(portfolioSchema, projectsInPortfolio, itemLibrary, portfolioController);

            if (treeView != null)
            {
                // Handlers are detached before disposal so the old view holds no references back
                // to this control.
                treeView.PortfolioEntityMouseUp -= this.treeView_PortfolioEntityMouseUp;
                treeView.PortfolioEntitySelected -= this.treeView_PortfolioEntitySelected;
                treeView.PortfolioEntityKeyDown -= this.treeView_PortfolioEntityKeyDown;
                treeView.PortfolioEntityDoubleClick -= this.treeView_PortfolioEntityDoubleClick;

                treeView.Dispose();
            }
            // The new view copies the current BackColor and ReadOnly, because those setters may
            // have run before it existed.
            treeView = new MultipleProjectTreeView(currentController);
            treeView.BackColor=this.BackColor;
            treeView.ReadOnly = ReadOnly;
            treeView.PortfolioEntityMouseUp += this.treeView_PortfolioEntityMouseUp;
            treeView.PortfolioEntitySelected += this.treeView_PortfolioEntitySelected;
            treeView.PortfolioEntityKeyDown += this.treeView_PortfolioEntityKeyDown;
            treeView.PortfolioEntityDoubleClick += this.treeView_PortfolioEntityDoubleClick;
            // The same tree view is passed for two parameters of LoadComponents.
            pathManager.LoadComponents(currentController, itemLibrary, treeView, treeView);
        }

        private void treeView_PortfolioEntityDoubleClick(object sender, Selledor.Utils.Events.ItemEventArgs<PortfolioEntityWithRect> e)
        {
            this.OnPortfolioEntityDoubleClick(e);
        }
        private void treeView_PortfolioEntityKeyDown(object sender, ItemKeyEventArgs<PortfolioEntity> e)
        {
            this.OnPortfolioEntityKeyDown(e);
        }
        private void treeView_PortfolioEntityMouseUp(object sender, ItemMouseEventArgs<PortfolioEntityWithRect> e)
        {
            this.OnPortfolioEntityMouseUp(e);
        }
        private void treeView_PortfolioEntitySelected(object sender, Selledor.Utils.Events.ItemEventArgs<PortfolioEntity> e)
        {
            this.OnPortfolioEntitySelected(e);
        }
        /// <summary>
        /// Raises the event with this control as sender, so subscribers see the
        /// EnterprisePathManager rather than the inner tree view.
        /// </summary>
        protected virtual void OnPortfolioEntityMouseUp(ItemMouseEventArgs<PortfolioEntityWithRect> e)
        {
            if (this.PortfolioEntityMouseUp != null)
                this.PortfolioEntityMouseUp(this, e);
        }
        protected virtual void OnPortfolioEntitySelected(Selledor.Utils.Events.ItemEventArgs<PortfolioEntity> e)
        {
            if (this.PortfolioEntitySelected != null)
                this.PortfolioEntitySelected(this, e);
        }
        protected virtual void OnPortfolioEntityKeyDown(ItemKeyEventArgs<PortfolioEntity> e)
        {
            if (this.PortfolioEntityKeyDown != null)
                this.PortfolioEntityKeyDown(this, e);
        }
        protected virtual void OnPortfolioEntityDoubleClick(Selledor.Utils.Events.ItemEventArgs<PortfolioEntityWithRect> e)
        {
            if (this.PortfolioEntityDoubleClick != null)
                this.PortfolioEntityDoubleClick(this, e);
        }
        /// <summary>
        /// treeView is null until LoadPortfolio has run, so calling this earlier throws a
        /// NullReferenceException.
        /// </summary>
        public void SelectPortfolioEntity(PortfolioEntity portfolioEntity)
        {
            treeView.SelectPortfolioEntity(portfolioEntity);
        }

        /// <summary>
        /// Forwards the key code and modifiers to the tree view; before the first load there is no
        /// tree view and the key is ignored.
        /// </summary>
        private void pathManager_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.treeView != null)
                this.treeView.TryKeyboardDown(e.KeyCode, e.Modifiers);
        }
    }
    /// <summary>
    /// Pairs an entity with a rectangle and serves as the payload of the mouse-up and double-click
    /// events; as a struct it is copied by value.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct PortfolioEntityWithRect
    {
        public PortfolioEntity PortfolioEntity;
        public Rectangle Rectangle;
        
        public PortfolioEntityWithRect(PortfolioEntity portfolioEntity, Rectangle rectangle)
        {
            this.PortfolioEntity = portfolioEntity;
            this.Rectangle = rectangle;
        }
    }
}
