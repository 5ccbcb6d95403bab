/*
 * Remembers the Pareto control's starting colors and header texts, applies a deserialized
 * paretoDiagram schema to it, and can put the remembered values back. The constructor takes a
 * snapshot through SaveValues. SetSchema overwrites colors, headers and the header font from the
 * schema and then repaints. RestoreSchema writes the snapshot back through LoadValues. GetColor
 * and GetFont turn the schema's color and font records into System.Drawing values.
 */
using System;
using Selledor.Baseline.GUI.Common.LookAndFeel;
using Selledor.Baseline.GUI.Pareto;

namespace Selledor.Baseline.GUI.Pareto.LookAndFeel
{
    internal class ParetoLookAndFeelManager : GenericLookAndFeelManager<GenericControl.WeightedParetoControl>
    {
        /// <summary>
        /// These fields hold the snapshot taken once at construction. RestoreSchema writes them
        /// back, so they must not change after SaveValues runs.
        /// </summary>
        private System.Drawing.Color _taskColor;
        private System.Drawing.Color _benefitColor;
        private System.Drawing.Color _pathColor;
        private System.Drawing.Color _defaultExternalRiskColor;            
        private string _barHeader;
        private string _factorHeader;
        private string _priorityHeader;
        private System.Drawing.Color _headerBackColor;
        private ParetoControl _paretoControl;
        private System.Drawing.Color _backColor1;
        private System.Drawing.Color _backColor2;
        #region ctor

        public ParetoLookAndFeelManager(GenericControl.WeightedParetoControl paretoControl, ParetoControl control)
            :base(paretoControl)
        {
            // This must be set before SaveValues, which reads every saved value from this control.
            _paretoControl = control;
            SaveValues();
        }

        #endregion ctor

        #region private methods

        private void SaveValues()
        {
            _taskColor = _paretoControl.TaskColor;
            _benefitColor = _paretoControl.BenefitColor;
            _pathColor = _paretoControl.PathColor;
            _defaultExternalRiskColor = _paretoControl.DefaultExternalRiskColor;

            _barHeader = _paretoControl.BarHeader;
            _factorHeader = _paretoControl.FactorHeader;
            _priorityHeader = _paretoControl.PriorityHeader;
            _headerBackColor = _paretoControl.HeaderBackColor;
            _backColor1 = _paretoControl.BarBackColor1;
            _backColor2 = _paretoControl.BarBackColor2;
         }

        /// <summary>
        /// The four colors go back to _paretoControl, and the header texts and background colors go
        /// to _control. The header font is not in the snapshot, so a font set by SetSchema stays
        /// after a restore.
        /// </summary>
        private void LoadValues()
        {
            _paretoControl.TaskColor = _taskColor;
            _paretoControl.BenefitColor = _benefitColor;
            _paretoControl.PathColor = _pathColor;
            _paretoControl.DefaultExternalRiskColor = _defaultExternalRiskColor;
            _control.BarHeader = _barHeader;
            _control.FactorHeader = _factorHeader;
            _control.PriorityHeader = _priorityHeader;
            _control.HeaderBackColor = _headerBackColor;
            _control.BarBackColor1 = _backColor1;
            _control.BarBackColor2 = _backColor2;               
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// Restores the look and feel of the Pareto diagram
        /// </summary>
        public override void RestoreSchema()
        {
            LoadValues();
        }

        /// <summary>
        /// Applies the given look and feel schema to the Pareto diagram
        /// </summary>
        /// <param name="schema"></param>
        public void SetSchema(paretoDiagram schema)
        {
            // These three colors are read without null checks, so the schema must carry
            // bodyBackgroundColor, bodyBackgroundColor2 and headerBackgroundColor. The nested look
            // sections below are optional, and when one is absent the current color stays as it
            // is.
            _control.BarBackColor1 = GetColor(schema.bodyBackgroundColor);
            _control.BarBackColor2 = GetColor(schema.bodyBackgroundColor2);
            if (schema.cashflowlook != null && schema.cashflowlook.polygonlook != null)
                _paretoControl.BenefitColor = GetColor(schema.cashflowlook.polygonlook.backColor);
            if (schema.externalRisklook != null && schema.externalRisklook.polygonlook != null)
                _paretoControl.DefaultExternalRiskColor = GetColor(schema.externalRisklook.polygonlook.backColor);
            // Header texts are copied exactly as given, including null.
            _control.FactorHeader = schema.factorHeader;
            _control.HeaderBackColor = GetColor(schema.headerBackgroundColor);
            if (schema.headerFont != null && schema.headerFont.labelLook != null)
                _control.HeaderFont = GetFont(schema.headerFont.labelLook.font);
            _control.PriorityHeader = schema.priorityHeader;
            _control.BarHeader = schema.profileHeader;
            if (schema.tasklook != null && schema.tasklook.polygonlook != null)
                _paretoControl.TaskColor = GetColor(schema.tasklook.polygonlook.backColor);
            // Repaints the control and its children so the new colors and headers show at once.
            _paretoControl.Invalidate(true);
        }

        /// <summary>
        /// Gets a schema out of the given schema. Not supported, always returns null.
        /// </summary>
        /// <param name="originalDiagram"></param>
        public paretoDiagram GetSchemaOutOfSchema(paretoDiagram originalDiagram)
        {
            paretoDiagram paretoDiagram = null;
            return paretoDiagram;
        }

        /// <summary>
        /// Gets the font object
        /// </summary>
        /// <param name="font"></param>
        /// <returns></returns>
        protected System.Drawing.Font GetFont(font font)
        {
            System.Windows.Forms.Control control = new System.Windows.Forms.Control();
            // A throwaway control supplies the screen's vertical DPI for the point conversion.
            float dpiVertical = control.CreateGraphics().DpiY;
            control.Dispose();
            // The height is treated as pixels and may be negative, so its absolute value is
            // converted to points. For example, a height of -16 at 96 DPI gives 72 / 96 * 16 = 12
            // points.
            float fontHeight = 72f / dpiVertical * Math.Abs(font.height);
            // FontStyle.Regular is zero, so each flag adds only its own style. For example, bold
            // and italic give Bold | Italic.
            return new System.Drawing.Font(font.fontName, fontHeight, (font.bold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular) | (font.italic ? System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular) | (font.underline ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular));
        }

        /// <summary>
        /// Copies the information of one font into another font.
        /// </summary>
        /// <param name="font"></param>
        /// <returns>The cloned font object</returns>
        protected font CopyFont(font font)
        {
            if (font != null)
            {
                font clonedFont = new font();
                clonedFont.bold = font.bold;
                // The Specified flags are copied too, so the copy keeps which optional values are
                // marked as set.
                clonedFont.boldSpecified = font.boldSpecified;
                clonedFont.fontName = font.fontName;
                clonedFont.height = font.height;
                clonedFont.italic = font.italic;
                clonedFont.italicSpecified = font.italicSpecified;
                clonedFont.pitchAndFamily = font.pitchAndFamily;
                clonedFont.underline = font.underline;
                clonedFont.underlineSpecified = font.underlineSpecified;
                clonedFont.width = font.width;
                return clonedFont;
            }
            return null;            
        }

        /// <summary>
        /// Gets the color
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        protected System.Drawing.Color GetColor(color color)
        {
            // Alpha is always 255, so schema colors are fully opaque. Each channel must lie
            // between 0 and 255, or FromArgb throws ArgumentException.
            return System.Drawing.Color.FromArgb(color.r, color.g, color.b);
        }

        /// <summary>
        /// Copies the color
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        protected color Copycolor(color color)
        {
            // Null input gives null. Otherwise the result is a new color with the same r, g and b,
            // so changes to the copy leave the original as it is.
            if (color != null)
            {
                color clonedColor = new color();
                clonedColor.r = color.r;
                clonedColor.g = color.g;
                clonedColor.b = color.b;
                return clonedColor;
            }
            return null; 
        }

       #endregion public methods
    }
}
