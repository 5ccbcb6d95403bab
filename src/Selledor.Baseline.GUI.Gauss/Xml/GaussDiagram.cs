using System.Xml.Serialization;

namespace Selledor.Baseline.Gui.Gauss.Xml
{
    /// <summary>
    /// The look and feel of a Gauss chart, as the look and feel designer writes it: the ruler's
    /// background, axis and grid colours and font, the curve's colour and width (in the designer's
    /// units, see GenericLookAndFeelManager.ConvertToPixels), and the percentiles to indicate.
    /// </summary>
    [XmlRoot("gaussDiagram")]
    public class gaussDiagram
    {
        public gaussDiagramColor bkColor;
        public gaussDiagramColor axisColor;
        public gaussDiagramColor gridColor;
        public gaussDiagramColor curveColor;
        [XmlAttribute]
        public sbyte curveWidth;
        [XmlAttribute]
        public bool gridLines;
        public gaussDiagramFont font;
        public quantiles quantiles;
    }

    public class gaussDiagramColor
    {
        [XmlAttribute]
        public byte red;
        [XmlAttribute]
        public byte green;
        [XmlAttribute]
        public byte blue;
    }

    public class gaussDiagramFont
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public float size;
    }

    /// <summary>
    /// A list of percentiles (whole percents) with the value each has on the chart.
    /// </summary>
    [XmlRoot("quantiles")]
    public class quantiles
    {
        [XmlElement("quantile")]
        public quantilesQuantile[] quantile;
    }

    public class quantilesQuantile
    {
        [XmlAttribute]
        public int percentile;
        [XmlAttribute]
        public string value;
    }
}
