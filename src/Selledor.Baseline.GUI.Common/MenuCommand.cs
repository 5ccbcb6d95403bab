/*
 * Describes a menu command: its caption, shortcut keys, icon and the icon color to treat as
 * transparent. MenuCommandInstance reads these values when it builds a menu item.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common
{
	public class MenuCommand
	{
		private string strCaption;
		private Keys shortcutKeys;
		private Image imgIcon;
		private Color transparentImgIcon;

		public MenuCommand(string strCaption, Keys shortcutKeys, Image imgIcon)
		{
			this.strCaption = strCaption;
			this.shortcutKeys = shortcutKeys;
			this.imgIcon = imgIcon;
			// Yellow is the default transparent icon color for this constructor.
			this.transparentImgIcon = Color.Yellow;
		}

		public MenuCommand(string strCaption, Keys shortcutKeys, Image imgIcon, Color transparentImgIcon)
		{
			this.strCaption = strCaption;
			this.shortcutKeys = shortcutKeys;
			this.imgIcon = imgIcon;
			this.transparentImgIcon = transparentImgIcon;
		}

        /// <summary>
        /// This constructor sets no shortcut and leaves the transparent color as Color.Empty, which
        /// is then passed on to the menu item's ImageTransparentColor.
        /// </summary>
        public MenuCommand(string strCaption, Image imgIcon)
        {
            this.strCaption = strCaption;
            this.shortcutKeys = Keys.None;
            this.imgIcon = imgIcon;
        }


		public Color TransparentImgIcon
		{
			get { return transparentImgIcon; }
			set { transparentImgIcon = value; }
		}

		public string Caption
		{
			get { return strCaption; }
			set { strCaption = value; }
		}

		public Keys ShortcutKeys 
		{
			get { return shortcutKeys; }
			set { shortcutKeys = value; }
		}

		public Image Icon
		{
			get { return imgIcon; }
			set { imgIcon = value; }
		}
	}
}
