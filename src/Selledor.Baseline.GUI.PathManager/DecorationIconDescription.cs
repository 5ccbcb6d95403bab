/*
 * Bundles what a path decoration shows: a list of images, a separate icon, a color key and a
 * display name. Knots hand the image list and color key to the canvas when they draw a decorated
 * sign.
 */
using System.Drawing;
using System.Collections.Generic;

using Selledor.Baseline.GUI.PathManager.Properties;

namespace Selledor.Baseline.GUI.PathManager {
    public class DecorationIconDescription {
        public List<Image> Images;
        public Image Icon;
        public Color ColorKey;
        public string Name;
        /// <summary>
        /// Copies the items of the given list into a new list, so later adds or removes on the
        /// caller's list don't affect Images.
        /// </summary>
        public DecorationIconDescription(IList<Image> images, Image icon, Color colorKey, string strName) {
            
            Images = new List<Image>();
            Images.AddRange(images);
            Icon = icon;
            ColorKey = colorKey;
            Name = strName;

        }
        /// <summary>
        /// Images gets two entries, the image first and then the icon, and the icon is also kept in
        /// Icon.
        /// </summary>
        public DecorationIconDescription(Image image, Image icon, Color colorKey, string strName) {
            Images = new List<Image>();
            Images.Add(image);
            Images.Add(icon);
            Icon = icon;
            ColorKey = colorKey;
            Name = strName;
        }
    }
}
