/*
 * Builds an Excel XML workbook with one worksheet that lists percentiles 1 to 99, each paired with
 * the x value that the first function returns for that fraction, and saves it to the stored path.
 * The constructor only stores its inputs, and ExportPercentiles does all the work. It calls
 * InitializeWorkbook before any rows are added, so the named styles exist before the header and
 * data cells refer to them. The value handler decides whether a value is written as a time or as a
 * number, and save failures are shown in a message box rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.FunctionDefinition;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using CarlosAg.ExcelXmlWriter;


namespace Selledor.Baseline.GUI.Gauss
{
    /// <summary>
    /// This class will export an Excel workbook of the 99 percentiles of the first function defined in a GaussCurve file
    /// </summary>
    public class ExcelPercentileExporter
    {
        private List<IFunctionDefinition> _functions;
        private String _outputFile;

        private IValueHandler _handler;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="functions">The functions to export</param>
        /// <param name="outputFile">The file path to save to</param>
        /// <param name="handler">The value handler to use</param>
        public ExcelPercentileExporter(List<IFunctionDefinition> functions, String outputFile, IValueHandler handler)
        {
            _functions = functions;
            _outputFile = outputFile;
            _handler = handler;
        }

        /// <summary>
        /// This method creates an Excel 2003 workbook with a row for each of the 99 percentiles and the respective value of the first function
        /// </summary>
        public void ExportPercentiles()
        {
            // With a null or empty function list the method returns silently, and no file is
            // written.
            if (_functions != null && _functions.Count > 0)
            {
                Workbook book = new Workbook();
                InitializeWorkbook(book);

                // AddHeaderRow indexes Columns[0] and Columns[1], so both columns must be added
                // before it is called.
                Worksheet sheet = book.Worksheets.Add("Sample");
                sheet.Table.Columns.Add();
                sheet.Table.Columns.Add();

                AddHeaderRow(sheet);

                //store to string like in the summary
                NumberFormatInfo ni = CultureInfo.GetCultureInfo("en-US").NumberFormat;
                for (Int32 i = 1; i <= 99; i++)
                {
                    WorksheetRow row = sheet.Table.Rows.Add();
                    // Maps the percentile to a fraction: for example, i = 25 gives 0.25, which is
                    // passed to GetXFromY.
                    Double perc = i / 100.0;

                    row.Cells.Add(i.ToString(), DataType.Number, "Default");
                    // Loading the handler only matters for the time-only branch below, because the
                    // number branch calls GetXFromY again and formats the result directly.
                    _handler.LoadValue(_functions[0].GetXFromY(perc));

                    // Only the TimeOnly mode of either handler type produces a DateTime cell, and
                    // every other handler or mode falls through to a number cell.
                    if ((_handler is DateValueHandler && (_handler as DateValueHandler).Mode == TimeMode.TimeOnly) ||
                        (_handler is NumberAndDateValueHandler && (_handler as NumberAndDateValueHandler).Mode == TimeMode.TimeOnly))
                    {
                        DateTime time;
                        // If parsing fails, TryParse leaves time at DateTime.MinValue, and that
                        // value is still written.
                        DateTime.TryParse(_handler.ConvertToLargestString(), out time);
                        row.Cells.Add(time.ToString("s"), DataType.DateTime, "DefaultDate");
                    }
                    else
                    {
                        // The en-US format makes the decimal separator "." whatever the current
                        // culture is, and the empty format string gives the general numeric form.
                        row.Cells.Add(_functions[0].GetXFromY(perc).ToString("", ni), DataType.Number, "Default");
                    }
                }

                // Save file
                try
                {
                    book.Save(_outputFile);
                }
                catch (IOException ex)
                {
                    // Only IOException and UnauthorizedAccessException are caught here, so any
                    // other exception from Save reaches the caller.
                    MessageBox.Show("Can not write to file " + _outputFile + ": " + ex.Message, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("You are not authorized to create the file: " + _outputFile, "Unauthorized Access", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
        }

        private void AddHeaderRow(Worksheet sheet)
        {
            WorksheetRow row = sheet.Table.Rows.Add();
            row.Cells.Add("Percentile", DataType.String, "HeaderStyle");
            row.Cells.Add("Value", DataType.String, "HeaderStyle");
            row.AutoFitHeight = true;

            sheet.Table.Columns[0].AutoFitWidth = true;
            sheet.Table.Columns[1].AutoFitWidth = true;

        }

        /// <summary>
        /// The style names added here must match the style strings passed to the cell Add calls:
        /// HeaderStyle, Default and DefaultDate.
        /// </summary>
        private void InitializeWorkbook(Workbook book)
        {
            book.Properties.Author = "Baseline";
            book.Properties.Title = "99 Percentiles";
            book.Properties.Created = DateTime.Now;
            //style "header" cells as bold and extra large font
            WorksheetStyle style;
            style = book.Styles.Add("HeaderStyle");
            style.Font.FontName = "Tahoma";
            style.Font.Size = 12;
            style.Font.Bold = true;
            style.Alignment.Horizontal = StyleHorizontalAlignment.Center;
            style.Font.Color = "White";
            style.Interior.Color = "Black";
            style.Interior.Pattern = StyleInteriorPattern.Solid;

            style = book.Styles.Add("Default");
            style.Font.FontName = "Tahoma";
            style.Font.Size = 10;

            style = book.Styles.Add("DefaultDate");
            style.Font.FontName = "Tahoma";
            style.Font.Size = 10;
            style.NumberFormat = "Short Date";
        }
    }
}
