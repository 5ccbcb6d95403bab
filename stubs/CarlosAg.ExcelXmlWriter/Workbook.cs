// Stand-in for the CarlosAg.ExcelXmlWriter library (no registry serves it): only the members that
// Selledor's ExcelPercentileExporter calls. Save writes a SpreadsheetML (Excel 2003 XML) workbook
// with its document properties, styles and worksheets of typed cells.
using System;
using System.Collections.Generic;
using System.Xml;

namespace CarlosAg.ExcelXmlWriter
{
    public enum DataType { String, Number, DateTime }

    public enum StyleHorizontalAlignment { Automatic, Left, Center, Right }

    public enum StyleInteriorPattern { None, Solid }

    public class DocumentProperties
    {
        public string Author;
        public string Title;
        public DateTime Created;
    }

    public class WorksheetStyleFont
    {
        public string FontName;
        public int Size;
        public bool Bold;
        public string Color;
    }

    public class WorksheetStyleAlignment
    {
        public StyleHorizontalAlignment Horizontal;
    }

    public class WorksheetStyleInterior
    {
        public string Color;
        public StyleInteriorPattern Pattern;
    }

    public class WorksheetStyle
    {
        public readonly string ID;
        public readonly WorksheetStyleFont Font = new WorksheetStyleFont();
        public readonly WorksheetStyleAlignment Alignment = new WorksheetStyleAlignment();
        public readonly WorksheetStyleInterior Interior = new WorksheetStyleInterior();
        public string NumberFormat;

        public WorksheetStyle(string id)
        {
            ID = id;
        }
    }

    public class WorksheetStyleCollection : List<WorksheetStyle>
    {
        public WorksheetStyle Add(string id)
        {
            WorksheetStyle style = new WorksheetStyle(id);
            Add(style);
            return style;
        }
    }

    public class WorksheetColumn
    {
        public bool AutoFitWidth;
    }

    public class WorksheetColumnCollection : List<WorksheetColumn>
    {
        public WorksheetColumn Add()
        {
            WorksheetColumn column = new WorksheetColumn();
            Add(column);
            return column;
        }
    }

    public class WorksheetCell
    {
        public string Data;
        public DataType Type;
        public string StyleID;
    }

    public class WorksheetCellCollection : List<WorksheetCell>
    {
        public WorksheetCell Add(string text, DataType type, string styleId)
        {
            WorksheetCell cell = new WorksheetCell { Data = text, Type = type, StyleID = styleId };
            Add(cell);
            return cell;
        }
    }

    public class WorksheetRow
    {
        public readonly WorksheetCellCollection Cells = new WorksheetCellCollection();
        public bool AutoFitHeight;
    }

    public class WorksheetRowCollection : List<WorksheetRow>
    {
        public WorksheetRow Add()
        {
            WorksheetRow row = new WorksheetRow();
            Add(row);
            return row;
        }
    }

    public class WorksheetTable
    {
        public readonly WorksheetColumnCollection Columns = new WorksheetColumnCollection();
        public readonly WorksheetRowCollection Rows = new WorksheetRowCollection();
    }

    public class Worksheet
    {
        public readonly string Name;
        public readonly WorksheetTable Table = new WorksheetTable();

        public Worksheet(string name)
        {
            Name = name;
        }
    }

    public class WorksheetCollection : List<Worksheet>
    {
        public Worksheet Add(string name)
        {
            Worksheet sheet = new Worksheet(name);
            Add(sheet);
            return sheet;
        }
    }

    public class Workbook
    {
        private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        private const string O = "urn:schemas-microsoft-com:office:office";

        public readonly DocumentProperties Properties = new DocumentProperties();
        public readonly WorksheetStyleCollection Styles = new WorksheetStyleCollection();
        public readonly WorksheetCollection Worksheets = new WorksheetCollection();

        public void Save(string filename)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter w = XmlWriter.Create(filename, settings))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", Ss);
                w.WriteAttributeString("xmlns", "o", null, O);
                w.WriteAttributeString("xmlns", "ss", null, Ss);

                w.WriteStartElement("DocumentProperties", O);
                w.WriteElementString("Author", O, Properties.Author);
                w.WriteElementString("Title", O, Properties.Title);
                w.WriteElementString("Created", O, Properties.Created.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                w.WriteEndElement();

                w.WriteStartElement("Styles", Ss);
                foreach (WorksheetStyle style in Styles)
                    WriteStyle(w, style);
                w.WriteEndElement();

                foreach (Worksheet sheet in Worksheets)
                    WriteWorksheet(w, sheet);

                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        private static void WriteStyle(XmlWriter w, WorksheetStyle style)
        {
            w.WriteStartElement("Style", Ss);
            w.WriteAttributeString("ID", Ss, style.ID);
            if (style.Alignment.Horizontal != StyleHorizontalAlignment.Automatic)
            {
                w.WriteStartElement("Alignment", Ss);
                w.WriteAttributeString("Horizontal", Ss, style.Alignment.Horizontal.ToString());
                w.WriteEndElement();
            }
            w.WriteStartElement("Font", Ss);
            if (style.Font.FontName != null)
                w.WriteAttributeString("FontName", Ss, style.Font.FontName);
            if (style.Font.Size > 0)
                w.WriteAttributeString("Size", Ss, style.Font.Size.ToString());
            if (style.Font.Bold)
                w.WriteAttributeString("Bold", Ss, "1");
            if (style.Font.Color != null)
                w.WriteAttributeString("Color", Ss, style.Font.Color);
            w.WriteEndElement();
            if (style.Interior.Color != null || style.Interior.Pattern != StyleInteriorPattern.None)
            {
                w.WriteStartElement("Interior", Ss);
                if (style.Interior.Color != null)
                    w.WriteAttributeString("Color", Ss, style.Interior.Color);
                w.WriteAttributeString("Pattern", Ss, style.Interior.Pattern.ToString());
                w.WriteEndElement();
            }
            if (style.NumberFormat != null)
            {
                w.WriteStartElement("NumberFormat", Ss);
                w.WriteAttributeString("Format", Ss, style.NumberFormat);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteWorksheet(XmlWriter w, Worksheet sheet)
        {
            w.WriteStartElement("Worksheet", Ss);
            w.WriteAttributeString("Name", Ss, sheet.Name);
            w.WriteStartElement("Table", Ss);
            foreach (WorksheetColumn column in sheet.Table.Columns)
            {
                w.WriteStartElement("Column", Ss);
                w.WriteAttributeString("AutoFitWidth", Ss, column.AutoFitWidth ? "1" : "0");
                w.WriteEndElement();
            }
            foreach (WorksheetRow row in sheet.Table.Rows)
            {
                w.WriteStartElement("Row", Ss);
                if (row.AutoFitHeight)
                    w.WriteAttributeString("AutoFitHeight", Ss, "1");
                foreach (WorksheetCell cell in row.Cells)
                {
                    w.WriteStartElement("Cell", Ss);
                    if (cell.StyleID != null)
                        w.WriteAttributeString("StyleID", Ss, cell.StyleID);
                    w.WriteStartElement("Data", Ss);
                    w.WriteAttributeString("Type", Ss, cell.Type.ToString());
                    w.WriteString(cell.Data);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }
    }
}
