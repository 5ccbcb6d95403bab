/*
 * Makes a panel that enlarges while active and returns to its saved bounds when inactive. Setting
 * Active to true gets the grown size from the subclass's ActivateGrow, stores the inactive size
 * and position, and shifts Left and Top so the panel grows toward GrowDirection. Setting it to
 * false restores those bounds and then calls DeactivateShrink. Mouse enter and leave drive Active
 * unless ActivationOwner is set, and while inactive InactiveImage is stretched over the client
 * area.
 */
namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// Summary description for GrowablePanel.
    /// </summary>
    public abstract class GrowablePanel : Panel
    {
        private GrowDirectionEnum growDirection;
        private GrowDirectionEnum lastGrowDirection;
        private bool bActive;
        private Size lastInactiveSize;
        private Point lastInactivePosition;
        private Image imgInactive;
        private bool bActivationOwner;
        /// <summary>
        /// Signed pixel offsets added to Left and Top on activation and subtracted on deactivation;
        /// a negative value moves the panel left or up.
        /// </summary>
        private int lastLeftGrow;
        private int lastTopGrow;
        protected abstract Size ActivateGrow();
        protected abstract void DeactivateShrink();

        public GrowablePanel()
        {
            // Directions combine as flags, which the Active setter tests with bitwise AND when
            // activating.
            GrowDirection = GrowDirectionEnum.Right | GrowDirectionEnum.Up;
        }
        protected bool ActivationOwner { 
            get {
                return bActivationOwner;
            }
            set {
                bActivationOwner = value;
            }
        
        }
        [Browsable(true)]
        [Description("Image to display when the control is inactive")]
        [Category("Appearance")]
        public Image InactiveImage { 
            get
            {
                return imgInactive;

            }
            set { 
                imgInactive = value;
            }
        }

        [Category("Appearance")]
        [Description("Grow Direction")]
        [Browsable(true)]
        public GrowDirectionEnum GrowDirection {
            
            get { 
                return growDirection;
            }
            set {
                growDirection = value;
            }
        }

        public bool Active {

            get
            {
                return bActive;
            }
            set
            {
                // Skipping a repeated value keeps the saved bounds intact and stops the offsets
                // from being applied twice.
                if (this.Active == value)
                    return;
                if (value)
                {
                    Size newSize;
                    newSize = this.ActivateGrow();
                    lastInactiveSize = this.Size;
                    lastInactivePosition = new Point(Left, Top);
                    lastGrowDirection = GrowDirection;
                    // Example: a width of 100 growing to 160 gives (100-160)/2 = -30, so the panel
                    // moves 30 pixels left and widens evenly on both sides. A Left flag is tested
                    // next and replaces this with -60.
                    if ((this.GrowDirection & GrowDirectionEnum.Center) == GrowDirectionEnum.Center)
                    {
                        lastLeftGrow = (this.Width - newSize.Width) / 2;
                    }
                    if ((this.GrowDirection & GrowDirectionEnum.Left) == GrowDirectionEnum.Left)
                    {
                        lastLeftGrow = this.Width - newSize.Width;
                    }
                    if ((this.GrowDirection & GrowDirectionEnum.Up) == GrowDirectionEnum.Up)
                    {
                        // Example: a height of 20 growing to 80 gives -60, so the panel rises 60
                        // pixels and its bottom edge stays where it was.
                        lastTopGrow = this.Height - newSize.Height;
                    }
                    this.Left += this.lastLeftGrow;
                    this.Top += this.lastTopGrow;
                    this.Size = newSize;
                }
                else
                {
                    this.Size = lastInactiveSize;
                    this.Left -= lastLeftGrow;
                    this.Top -= lastTopGrow;
                    this.DeactivateShrink();
                }
                // Stored only after resizing, so Active still reports the old state during
                // ActivateGrow and DeactivateShrink. Invalidate then repaints with the image for
                // the new state.
                this.bActive = value;
                this.Invalidate();
            }
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
        }

      
        protected override void OnMouseEnter(EventArgs e)
        {
            if(!ActivationOwner)
                this.Active = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if(!ActivationOwner)
                this.Active = false;
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.Active)
            {
                if (InactiveImage != null)
                {
                    // Drawn before base.OnPaint, so Paint event handlers draw on top of the image.
                    e.Graphics.DrawImage(InactiveImage, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, InactiveImage.Width, InactiveImage.Height), GraphicsUnit.Pixel);
                }
            }
            base.OnPaint(e);
        }
    }
}
