using System.Xml.Serialization;

namespace Selledor.Baseline.Parsers
{
    /// <summary>
    /// The look and feel of a histogram, as the look and feel designer writes it: the ruler's
    /// background, axis and grid colours and font, and the bars' border and the two colours of
    /// their gradient fill (top and bottom).
    /// </summary>
    [XmlRoot("histogramDiagram")]
    public class histogramDiagram
    {
        public histogramDiagramColor bkColor;
        public histogramDiagramColor axisColor;
        public histogramDiagramColor gridColor;
        public histogramDiagramColor barBorderColor;
        public histogramDiagramColor barFillColor1;
        public histogramDiagramColor barFillColor2;
        [XmlAttribute]
        public bool gridLines;
        public histogramDiagramFont font;
    }

    public class histogramDiagramColor
    {
        [XmlAttribute]
        public byte red;
        [XmlAttribute]
        public byte green;
        [XmlAttribute]
        public byte blue;
    }

    public class histogramDiagramFont
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public float size;
    }
}
