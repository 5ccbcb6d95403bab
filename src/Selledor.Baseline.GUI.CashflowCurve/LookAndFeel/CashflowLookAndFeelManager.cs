/*
 * Applies an S-curve diagram description, read from XML, to a cashflow curve control and its
 * ruler, and can put back the look they had before. The constructor records the control's curve
 * colors and widths and the ruler's colors, grid-line flags and font in private fields. SetSchema
 * then overwrites those properties from the schema, turning schema colors, widths and font heights
 * into drawing values, and RestoreSchema writes the recorded values back. GetSchemaOutOfSchema
 * builds a deep copy of a diagram, so the copy can be edited without touching the source. _control
 * is inherited from the generic base manager.
 */
using System;
using System.Drawing;

namespace Selledor.Baseline.GUI.CashflowCurve.LookAndFeel
{
	internal class CashflowLookAndFeelManager:Selledor.Baseline.GUI.Common.LookAndFeel.GenericLookAndFeelManager<Selledor.Baseline.GUI.CashflowCurve.GenericControl.GenericCashflowCurve>
	{
		/// <summary>
		/// Takes the axis, background, grid and label font settings; SetSchema writes to it without
		/// the null check it applies to _control.
		/// </summary>
		private Selledor.Baseline.GUI.Common.RulerComponent _ruler;

		/// <summary>
		/// These fields are filled once, by SaveValues in the constructor, and read only by
		/// LoadValues, so a restore returns to the look at construction time, not to the look
		/// before the latest SetSchema.
		/// </summary>
		private bool _workAsIfThereAreThreeCurves;
		private Color _worstCurveColor;
		private float _worstCurveWidth;
		private Color _bestCurveColor;
		private float _bestCurveWidth;
		private Color _probableCurveColor;
		private float _probableCurveWidth;
		private Color _rulerAxisColor;
		private Color _rulerBackColor;
		private Color _rulerGridColor;
		private bool _rulerDrawHorizontalBackgroundLines;
		private bool _rulerDrawVerticalBackgroundLines;
		private Font _rulerTextFont;

		public CashflowLookAndFeelManager(Selledor.Baseline.GUI.CashflowCurve.GenericControl.GenericCashflowCurve cfControl, Selledor.Baseline.GUI.Common.RulerComponent ruler):base(cfControl)
		{
			_ruler = ruler;
			// The look before any scheme is applied is what RestoreSchema puts back.
			SaveValues();
		}

		private  void SaveValues()
		{
			_workAsIfThereAreThreeCurves = _control.WorkAsIfThereAreThreeCurves;
			_worstCurveColor = _control.WorstCurveColor;
			_worstCurveWidth = _control.WorstCurveWidth;
			_bestCurveColor = _control.BestCurveColor;
			_bestCurveWidth = _control.BestCurveWidth;
			_probableCurveColor = _control.ProbableCurveColor;
			_probableCurveWidth = _control.ProbableCurveWidth;

			//ruler
			_rulerAxisColor = _ruler.AxisColor;
			_rulerBackColor = _ruler.BackColor;
			_rulerGridColor = _ruler.GridColor;
			_rulerDrawHorizontalBackgroundLines = _ruler.DrawHorizontalBackgroundLines;
			_rulerDrawVerticalBackgroundLines = _ruler.DrawVerticalBackgroundLines;
			_rulerTextFont = _ruler.TextFont;
		}

		/// <summary>
		/// Writes back the values captured by SaveValues when the manager was made.
		/// </summary>
		private void LoadValues()
		{
			_control.WorkAsIfThereAreThreeCurves = _workAsIfThereAreThreeCurves;
			_control.WorstCurveColor = _worstCurveColor;
			_control.WorstCurveWidth = _worstCurveWidth;
			_control.BestCurveColor = _bestCurveColor;
			_control.BestCurveWidth = _bestCurveWidth;
			_control.ProbableCurveColor = _probableCurveColor;
			_control.ProbableCurveWidth = _probableCurveWidth;

			//ruler
			_ruler.AxisColor = _rulerAxisColor;
			_ruler.BackColor= _rulerBackColor;
			_ruler.GridColor = _rulerGridColor;
			_ruler.DrawHorizontalBackgroundLines = _rulerDrawHorizontalBackgroundLines;
			_ruler.DrawVerticalBackgroundLines = _rulerDrawVerticalBackgroundLines;
			_ruler.TextFont = _rulerTextFont;
		}
	
		/// <summary>
		/// A null schema changes nothing; with a null _control only the ruler part is applied.
		/// </summary>
		public void SetSchema(sCurveDiagram schema)
		{
			if(schema!=null)
			{
				if(_control!=null)
				{
					// Three-curve mode is switched on even when the schema has no curve entries.
					// Each curve is changed only when both its entry and its linelook are present;
					// otherwise that curve keeps its current look.
					_control.WorkAsIfThereAreThreeCurves = true;
					if(schema.sCurveWorst!=null  && schema.sCurveWorst.linelook!=null)
					{
						_control.WorstCurveColor = GetColor(schema.sCurveWorst.linelook.color);
						// The schema width goes through ConvertToPixels and the result is cut to a
						// whole number by the int cast.
						_control.WorstCurveWidth = (int)ConvertToPixels(schema.sCurveWorst.linelook.width);
					}
					if(schema.sCurveBest!=null && schema.sCurveBest.linelook!=null)
					{
						_control.BestCurveColor = GetColor(schema.sCurveBest.linelook.color);
						_control.BestCurveWidth = (int)ConvertToPixels(schema.sCurveBest.linelook.width);
					}
					if(schema.sCurveProb!=null && schema.sCurveProb.linelook!=null)
					{
						_control.ProbableCurveColor = GetColor(schema.sCurveProb.linelook.color);
						_control.ProbableCurveWidth = (int)ConvertToPixels(schema.sCurveProb.linelook.width);
					}
				}
				
				//ruler
				_ruler.AxisColor = GetColor(schema.axisColor);
				_ruler.BackColor = GetColor(schema.bkColor);
				_ruler.GridColor = GetColor(schema.gridColor);
				// Only gridStyle 2 turns on the background lines, and it turns on both directions.
				// Any other value, or no labels at all, turns both off.
				if(schema.labels !=null && schema.labels.gridStyle == 2)
				{
					_ruler.DrawHorizontalBackgroundLines = true;
					_ruler.DrawVerticalBackgroundLines = true;
				}
				else
				{
					_ruler.DrawHorizontalBackgroundLines = false;
					_ruler.DrawVerticalBackgroundLines = false;
				}
				// Without a labelLook the ruler keeps its current font. A labelLook with a null
				// font gives Tahoma 8 through GetFont.
				if(schema.labels!=null && schema.labels.labelLook!=null)
				{
					_ruler.TextFont= GetFont(schema.labels.labelLook.font);
				}
			}
		}

		/// <summary>
		/// Every nested schema object gets a new instance, so edits to the result never reach
		/// originalDiagram. Null sub-objects in the source stay null in the copy.
		/// </summary>
		public sCurveDiagram GetSchemaOutOfSchema(sCurveDiagram originalDiagram)
		{
			sCurveDiagram schema = new sCurveDiagram();
			schema.axisColor = Copycolor(originalDiagram.axisColor);
			schema.bkColor = Copycolor(originalDiagram.bkColor);
			schema.extRisk = originalDiagram.extRisk;
			schema.gridColor = Copycolor(originalDiagram.gridColor);
			schema.type = originalDiagram.type;
			
			if(originalDiagram.sCurveBest!=null)
			{
				schema.sCurveBest = new sCurveDiagramSCurveBest();
				if(originalDiagram.sCurveBest.linelook!=null)
				{
					schema.sCurveBest.linelook = new linelook();
					schema.sCurveBest.linelook = CopyLineLook(originalDiagram.sCurveBest.linelook);
				}
			}

			if(originalDiagram.sCurveBest!=null)
			{
				schema.sCurveBest = new sCurveDiagramSCurveBest();
				if(originalDiagram.sCurveBest.linelook!=null)
				{
					schema.sCurveBest.linelook = new linelook();
					schema.sCurveBest.linelook = CopyLineLook(originalDiagram.sCurveBest.linelook);
				}
			}

			if(originalDiagram.sCurveProb!=null)
			{
				schema.sCurveProb = new sCurveDiagramSCurveProb();
				if(originalDiagram.sCurveProb.linelook!=null)
				{
					schema.sCurveProb.linelook = new linelook();
					schema.sCurveProb.linelook = CopyLineLook(originalDiagram.sCurveProb.linelook);
				}
			}

			if(originalDiagram.sCurveWorst!=null)
			{
				schema.sCurveWorst = new sCurveDiagramSCurveWorst();
				if(originalDiagram.sCurveWorst.linelook!=null)
				{
					schema.sCurveWorst.linelook = new linelook();
					schema.sCurveWorst.linelook = CopyLineLook(originalDiagram.sCurveWorst.linelook);
				}
			}
			if(originalDiagram.labels!=null)
			{
				schema.labels = new sCurveDiagramLabels();
				schema.labels.gridStyle = originalDiagram.labels.gridStyle;
				schema.labels.axisStyle = originalDiagram.labels.axisStyle;
				// Strings are immutable, so sharing them with the source is enough for an
				// independent copy.
				schema.labels.currency = originalDiagram.labels.currency;
				schema.labels.costAxis = originalDiagram.labels.costAxis;
				schema.labels.timeAxis = originalDiagram.labels.timeAxis;

				if(originalDiagram.labels.labelLook!=null)
				{
					schema.labels.labelLook = new sCurveDiagramLabelsLabelLook();
					schema.labels.labelLook.font = CopyFont(originalDiagram.labels.labelLook.font);
				}
			}

			return schema;
		}


		#region utlities for schema handling

		/// <summary>
		/// Converts a schema font into a drawing font, taking the schema height as a pixel height.
		/// </summary>
		protected Font GetFont(font font)
		{			
			if(font!=null)
			{
				System.Windows.Forms.Control c = new System.Windows.Forms.Control();
				// A temporary control is created only to read the screen's vertical DPI, and it is
				// disposed straight after.
				float dpiY = c.CreateGraphics().DpiY;
				c.Dispose();
				// The pixel height becomes a point size. For example, at 96 DPI a height of -11
				// gives 72 / 96 * 11 = 8.25 points. Abs means a negative height gives the same
				// size as a positive one.
				float size = ((float)72 / dpiY) * System.Math.Abs(font.height);
				// FontStyle.Regular is zero, so an unset flag adds nothing to the combined style.
				return new Font(font.fontName, size , (font.bold?FontStyle.Bold:FontStyle.Regular)|(font.italic?FontStyle.Italic:FontStyle.Regular)|(font.underline?FontStyle.Underline:FontStyle.Regular));
			}
			else
			{
				return new Font("Tahoma", 8F);
			}
		}

		/// <summary>
		/// The caller must pass a non-null look, because its color is read with no check.
		/// </summary>
		protected linelook CopyLineLook(linelook look)
		{
			linelook newLook = new linelook();
			newLook.color = Copycolor(look.color);
			newLook.style = look.style;
			newLook.width = look.width;
			return newLook;
		}

		protected font CopyFont(font font)
		{
			if(font!=null)
			{
				font newFont = new  font();
				newFont.bold = font.bold;
				newFont.boldSpecified = font.boldSpecified;
				newFont.fontName = font.fontName;
				newFont.height = font.height;
				newFont.italic = font.italic;
				newFont.italicSpecified = font.italicSpecified;
				newFont.pitchAndFamily = font.pitchAndFamily;
				newFont.underline = font.underline;
				newFont.underlineSpecified = font.underlineSpecified;
				newFont.width = font.width;
				newFont.color = Copycolor(font.color);
				return newFont;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// FromArgb with three components gives a fully opaque color.
		/// </summary>
		protected Color GetColor( color color)
		{
			if(color!=null)
			{
				return Color.FromArgb(Convert.ToInt32(color.r),Convert.ToInt32(color.g),Convert.ToInt32(color.b));
			}
			else
			{
				return Color.Black;
			}
		}

		protected color Copycolor( color color)
		{
			if(color!=null)
			{
				color newColor = new color();
				newColor.r = color.r;
				newColor.g = color.g;
				newColor.b = color.b;
				return newColor;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Overrides the base method so that it restores the values recorded in the constructor.
		/// </summary>
		public override void RestoreSchema()
		{
			LoadValues();
		}

		#endregion

	}
	
	
}
