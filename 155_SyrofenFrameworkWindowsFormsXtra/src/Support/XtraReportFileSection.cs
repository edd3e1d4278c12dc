/*
 * Prints a text file one line per detail repetition. GenerateSection opens the file, counts its
 * lines to set the repeat count, rewinds, and hooks Line_BeforePrint, which reads the next line
 * each time the label prints. One StreamReader stays open across the count, the printing and
 * RegenerateSection, which rewinds it; Dispose closes it.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	#region "XtraReportFileSection"
	public class XtraReportFileSection : ReportSectionBase
	{
		#region "Private Member Variables"
		private XtraFileSubreport m_subreport;
		private XtraReport m_masterReport;
		private string m_stringFilename;
		private StreamReader m_reader;
		private int m_intLineNumber;
		private int m_intTotalLines;
		private float m_fontSize = 9.75F;
		#endregion

		#region "Constructor"
		public XtraReportFileSection(string name, string label,
			IReportGenerator generator, string filename, float fontSize)
			: base(name, label, generator)
		{
			Filename = filename;
			m_fontSize = fontSize;
			SupportsRegeneration = true;
		}
		#endregion

		#region "Overriden Base Section Methods"
		public override void  Dispose()
		{
			if (m_reader != null)
			{
				m_reader.Close();
			}
			m_reader = null;
			base.Dispose();
		}

		public override bool GenerateSection(params object[] args)
		{
			// args[1] must be the master XtraReport; its page width, less 5, sizes the single line
			// label.
			m_masterReport = (XtraReport)args[1];
			Subreport.xrFileLine.Width = XtraReportLibrary.GetPageWidth(MasterReport) - 5;
			m_reader = new StreamReader(Filename, System.Text.Encoding.Default);
			Reader.BaseStream.Position = 0;

			// Cancellation is checked after each line is counted; a cancelled count returns false
			// without setting the repeat count or hooking the print handler.
			int numberOfLines = 0;
			string line = Reader.ReadLine();

			while (line != null)
			{
				numberOfLines++;
				line = Reader.ReadLine();
				if(IsCancelled)
				{
					break;
				}
			}
			if (!IsCancelled)
			{
				// For example, a 120-line file repeats the detail 120 times, and TotalLines of 120
				// is the denominator for progress.
				Subreport.Detail.RepeatCountOnEmptyDataSource = numberOfLines;
				m_intTotalLines = numberOfLines;
				// Rewinding after reading to the end lets the printing pass start again from the
				// first line.
				Reader.BaseStream.Position = 0;
				// A monospaced font keeps the column alignment of the file's text.
				Subreport.xrFileLine.Font = new Font("Courier New", FontSize, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
				Subreport.xrFileLine.BeforePrint += new PrintEventHandler(Line_BeforePrint);
				return true;
			}
			else
			{
				return false;
			}
		}

		public override bool RegenerateSection(params object[] args)
		{
			LineNumber = 0;
			Subreport.xrFileLine.Width = XtraReportLibrary.GetPageWidth(MasterReport) - 5;
			// DiscardBufferedData is needed because moving the base stream alone would leave
			// characters the reader has already buffered to be returned first.
			Reader.BaseStream.Position = 0;
			Reader.DiscardBufferedData();
			return true;
		}
		#endregion


		#region "Public Member Properties"
		public override bool IsValid
		{
			get { return Filename != null && File.Exists(Filename); }
		}

        public override object Section
		{
			get { return Subreport; }
		}
		#endregion

		#region "Private Member Properties"
		private XtraFileSubreport Subreport
		{
			get
			{
				if (m_subreport == null)
				{
					m_subreport = new XtraFileSubreport();
				}
				return m_subreport;
			}
		}

		private XtraReport MasterReport
		{
			get { return m_masterReport; }
		}

		private string Filename
		{
			get { return m_stringFilename; }
			set { m_stringFilename = value; }
		}

		private float  FontSize
		{
			get { return m_fontSize; }
		}

		private StreamReader Reader
		{
			get { return m_reader; }
		}

		private int LineNumber
		{
			get { return m_intLineNumber; }
			set { m_intLineNumber = value; }
		}

		private int TotalLines
		{
			get { return m_intTotalLines; }
		}
		#endregion

		#region "Private Methods"
		private void Line_BeforePrint(object sender, PrintEventArgs e)
		{
			string line = Reader.ReadLine();
			// Only a line whose first character is a form feed is cleaned, and then every
			// form-feed character (code 12) in that line is dropped; form feeds inside other lines
			// print as they are.
			if (line.StartsWith("\f"))
			{
				StringBuilder tempString = new StringBuilder(line.Length);
				char[] charArray = line.ToCharArray();
				for (int i = 0; i < charArray.Length; i++)
				{
					if (charArray[i] != 12)
					{
						tempString.Append(charArray[i]);
					}
				}

				line = tempString.ToString();

			}
			((XRLabel)sender).Text = line;
			// LineNumber counts printed lines for the progress percentage against TotalLines and
			// is reset by RegenerateSection.
			LineNumber++;
			OnReportProgressUpdated(MathLibrary.ComputePercentage(LineNumber, TotalLines));
		}
		#endregion
	}
	#endregion
}
