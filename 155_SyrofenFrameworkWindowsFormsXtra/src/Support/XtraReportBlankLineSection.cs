/*
 * Produces a report section made of empty vertical space. GenerateSection puts one empty panel,
 * whose height scales with nBlankLines, into the Detail band of a private subreport, and Section
 * returns that subreport.
 */
using System;
using System.Drawing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.Reporting.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	public class XtraReportBlankLineSection : ReportSectionBase
	{
		XtraReport m_report;

		public int nBlankLines { get; set; }


		#region Methods

		public XtraReportBlankLineSection(string name, string label, IReportGenerator generator)
			: base(name, label, generator)
		{
		}

		public override bool GenerateSection(params object[] args)
		{
			if (args.Length != 0)
			{
				MasterReport = args[0] as XtraReport;
			}

			XRPanel result = new XRPanel();
			string line = TextManager.Current["AllCharactersMeasurementSampler"];

			// A screen Graphics with inch page units makes GetHeight return the font's line height
			// in inches. Multiplying by 100 and then by nBlankLines gives the panel height, so a
			// line height of 0.14 inch and 3 blank lines yield 42.
			using (Graphics graph = Graphics.FromHwnd(System.IntPtr.Zero))
			{
				graph.PageUnit = GraphicsUnit.Inch;
				Font useFont = new Font("Tahoma", 8.25f);
				float returnHeight = useFont.GetHeight(graph);
				float maxWidth = returnHeight * 100;
				float panelHeight = maxWidth * nBlankLines;

				#region Panel
				result.Size = new Size(100, Convert.ToInt32(panelHeight));
				result.Location = new Point(0, 0);
				#endregion //Panel

				#region Report
				if (Subsection.Bands[BandKind.Detail] == null)
				{
					Subsection.Bands.Add(new DetailBand());
				}
				// Clearing the band first means each generation replaces the previous panel
				// instead of adding another one, and the band height is set to match the panel.
				Subsection.Bands[BandKind.Detail].Controls.Clear();
				Subsection.Bands[BandKind.Detail].Height = result.Height;
				Subsection.Bands[BandKind.Detail].Controls.Add(result);
				#endregion //Report
			}

			return true;
		}

		public override bool RegenerateSection(params object[] args)
		{
			return GenerateSection(args);
		}
		#endregion  //Methods


		#region Properties

		public override object Section
		{
			get
			{
				return Subsection;
			}
		}

		public override bool IsValid
		{
			get { return true; }
		}

		XtraReport Subsection
		{
			get
			{
				if (m_report == null)
				{
					m_report = new XtraReport();
				}
				return m_report;
			}
		}

		private XtraReport MasterReport { get; set; }
		#endregion  //Properties
	}
}
