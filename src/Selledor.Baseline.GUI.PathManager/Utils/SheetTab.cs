#region Namespaces

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion


namespace Selledor.Baseline.GUI.PathManager.Utils
{
    #region Class SheetTab

    /// <summary>
    /// A tab drawn from a pair of images; its size always comes from the selected image, so both
    /// images are expected to share one size.
    /// </summary>
    public class SheetTab
    {
        #region Declarations

        Image imgSelected;
        Image imgUnselected;

        int iLeftMargin;
        int iRightMargin;

        Point ptLocation;
        string strText;
        object objTag;

        #endregion

        #region Initialization

        public SheetTab(Image imgSelected, Image imgUnselected, string s)
        {
            RefreshImages(imgSelected, imgUnselected, s);
        }

        /// <summary>
        /// The selected image must not be null, since its height sets the margins and its size sets
        /// both bounds.
        /// </summary>
        public void RefreshImages(Image imgSelected, Image imgUnselected, string s)
        {
            this.imgSelected = imgSelected;
            this.imgUnselected = imgUnselected;

            // Each side margin is half the image height, e.g. a 20-pixel-high image gives 10
            // pixels on each side for the slanted edges.
            this.iLeftMargin = imgSelected.Height / 2;
            this.iRightMargin = imgSelected.Height / 2;

            strText = s;
        }
        #endregion

        #region Properties

        public Image SelectedImage
        {
            get
            {
                return imgSelected;
            }
        }

        public Image UnselectedImage
        {
            get
            {
                return imgUnselected;
            }
        }

        public int LeftMargin
        {
            get
            {
                return iLeftMargin;
            }
        }

        public int RightMargin
        {
            get
            {
                return iRightMargin;
            }
        }

        /// <summary>
        /// Gets or sets the value for the tag.  Can be any object reference.
        /// </summary>
        public object Tag
        {
            get
            {
                return objTag;
            }
            set
            {
                objTag = value;
            }
        }

        /// <summary>
        /// Gets or sets the location of the tab
        /// </summary>
        public Point Location
        {
            get
            {
                return ptLocation;
            }
            set
            {
                ptLocation = value;
            }
        }

        /// <summary>
        /// Gets the inner bounds of the tab, minus the sides of the images.
        /// </summary>
        public Rectangle InnerBounds
        {
            get
            {
                // Inset by the margins horizontally and one pixel top and bottom, e.g. a 100x20
                // image at (0,0) gives (10,1,80,18). A width below twice the margins yields a
                // negative width.
                return new Rectangle(new Point(ptLocation.X + LeftMargin, ptLocation.Y + 1), 
                    new Size(imgSelected.Size.Width - LeftMargin - RightMargin, imgSelected.Size.Height - 2));
            }
        }

        /// <summary>
        /// Gets the bounds including the right and left images
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // The unselected image is never used for bounds, so a differently sized unselected
                // image will not match hit testing.
                return new Rectangle(ptLocation, imgSelected.Size);
            }
        }

        /// <summary>
        /// Gets the text to be displayed in the tab.
        /// </summary>
        public string Text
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
