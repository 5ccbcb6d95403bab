/*
 * Drives HistogramAndGaussControl through a visual test. Callers set Filenames, Type and Guid,
 * then call BeginTest, which reads each named file, gives the control a weekend-free calendar and
 * a project name, deserializes the first file into a ResultCollection and loads it with the stored
 * risk type and Guid, then adds and queries quantiles. The button switches the control's language.
 */
namespace Selledor.Baseline.GUI.GaussHistogram.VisualTest {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	using Selledor.Baseline.GUI.Common;
	using Selledor.Baseline.Risk.Result;
	using Selledor.Util;

	using Selledor.Utils.Time;
	using Selledor.Baseline.GUI.GaussHistogram;

	public class HistogramAndGaussTestForm : System.Windows.Forms.Form {

		/// <summary>
		/// File names relative to the VisualTest folder, read in order by BeginTest.
		/// </summary>
		List<string> filenames = new List<string>();
		GenericBaselineResultControl.TypeOfRisk type;
		Guid guid;
		public HistogramAndGaussTestForm() {
			InitializeComponent();
		}
		/// <summary>
		/// Filenames must hold at least one entry, since only expected[0] is deserialized and
		/// loaded.
		/// </summary>
		public void BeginTest() {
			string[] expected = new string[filenames.Count];
			string[] timestamps = new string[filenames.Count];

			int i = 0;
			foreach (string fname in filenames) {
				// The path is resolved against the process's working directory.
				StreamReader reader = new StreamReader(@"VisualTest\" + fname);
				string text = reader.ReadToEnd();
				expected[i] = text;
				// File i gets a time 3*i days before now, e.g. the third file (i=2) is six days
				// back.
				timestamps[i] = DateTime.Now.AddDays(-3 * i).ToString();
				++i;
			}

			IntervalBasedWorkingCalendar calendar = new IntervalBasedWorkingCalendar();
			calendar.AddDayOff( DayOfWeek.Saturday );
			calendar.AddDayOff( DayOfWeek.Sunday );
			histogramAndGaussControl1.SetCalendar( calendar );
			histogramAndGaussControl1.ProjectName = "A Project";
			{
				// Run a test for one result collection
				ResultCollection results = Serialization.DeserializeFromString<ResultCollection>( expected[0] );

				histogramAndGaussControl1.LoadResultCollection(results, this.type, this.guid);

				// Clearing first leaves only 10, 50 and 90 as quantiles; 20 is then queried
				// without having been added.
				histogramAndGaussControl1.ClearQuantiles();
				histogramAndGaussControl1.AddQuantile( 10 );
				histogramAndGaussControl1.AddQuantile( 50 );
				histogramAndGaussControl1.AddQuantile( 90 );
				histogramAndGaussControl1.GetQuantile( 10 );
				histogramAndGaussControl1.GetQuantile( 20 );
				histogramAndGaussControl1.GetQuantile( 50 );
				histogramAndGaussControl1.GetQuantile( 90 );
			}
		}

		private void button1_Click(object sender, EventArgs e) {
			histogramAndGaussControl1.SetLanguage( 4 );
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.histogramAndGaussControl1 = new HistogramAndGaussControl();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// histogramAndGaussControl1
			// 
			this.histogramAndGaussControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.histogramAndGaussControl1.Location = new System.Drawing.Point(0, 0);
			this.histogramAndGaussControl1.Name = "histogramAndGaussControl1";
			this.histogramAndGaussControl1.ProjectName = "";
			this.histogramAndGaussControl1.Size = new System.Drawing.Size(483, 416);
			this.histogramAndGaussControl1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(364, 152);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(59, 94);
			this.button1.TabIndex = 1;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// HistogramAndGaussTestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(483, 416);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.histogramAndGaussControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "HistogramAndGaussTestForm";
			this.Text = "HistogramAndGaussTestForm";
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;
		public List<string> Filenames {
			get { return filenames; }
			set { filenames = value; }
		}
		public GenericBaselineResultControl.TypeOfRisk Type {
			get { return type; }
			set { type = value; }
		}
		public Guid Guid {
			get { return guid; }
			set { guid = value; }
		}
		private HistogramAndGaussControl histogramAndGaussControl1;
		private Button button1;
	}
}
