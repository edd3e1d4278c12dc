/*
 * Shows the value of a single text field as rich text in an XtraRTFSubreport, preceded by the
 * field's label. IsValid only accepts exactly one field definition of Text or LongText type, and
 * GenerateSection relies on this when it reads FieldDefinitions[0] for ReportGenerator.ElementId.
 * GenerateSection stores the master report from args[1]. RegenerateSection only resizes the text
 * to that stored report's page width, so GenerateSection must have run first.
 */
using System;
using System.Drawing;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	public class XtraReportMemoSection : ReportSectionBase
	{
		private XtraRTFSubreport m_subreport;
		private XtraReport m_masterReport;
		
		
		#region Properties

		private XtraRTFSubreport Subreport
		{
			get
			{
				if (m_subreport == null)
				{
					m_subreport = new XtraRTFSubreport();
				}
				return m_subreport;
			}
		}
		
		private XtraReport MasterReport
		{
			get
			{
				return m_masterReport;
			}
		}
		#endregion  //Properties
		
		
		#region Methods
		
		public XtraReportMemoSection(String  name, String label, IReportGenerator generator) : base(name, label, generator)
		{
		}
		

		public override bool GenerateSection(params object[] args)
		{
			m_masterReport = (XtraReport)args[1];
			
			Subreport.xrRichText.Width = XtraReportLibrary.GetPageWidth(MasterReport) - 5;
			Subreport.xrRichText.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);

			// The label, a colon and a blank line come before the value, so a label of Notes and a
			// value of abc produce Notes:, an empty line, then abc.
			string memoText = ((IDomainFieldDefinition)FieldDefinitions[0]).GetValue(ReportGenerator.ElementId).ToString();
			memoText = ((IFieldDefinition)FieldDefinitions[0]).Label + ":\n\n" + memoText;

			Subreport.xrRichText.Text = memoText;

			// With SetTag, transparent lines two units high mark the start and end of the text.
			// The top line sits at 0, the text starts 10 below it at 12, and the bottom line,
			// which carries Tag, sits 10 below the text's bottom edge. The child indices then put
			// the top line first and the text second.
			if (SetTag)
			{
				XRLine topLine = new XRLine();
				topLine.Location = new Point(0, 0);
				topLine.Size = new Size(Subreport.xrRichText.Width, 2);
				topLine.AnchorVertical = VerticalAnchorStyles.Top;
				topLine.ForeColor = Color.Transparent;
				topLine.BackColor = Color.Transparent;
				Subreport.Bands[BandKind.Detail].Controls.Add(topLine);

				Subreport.xrRichText.Location = new Point(0, topLine.Top + topLine.Height + 10);

				XRLine bottomLine = new XRLine();
				bottomLine.Location = new Point(0, Subreport.xrRichText.Top + Subreport.xrRichText.Height + 10);
				bottomLine.Size = new Size(Subreport.xrRichText.Width, 2);
				bottomLine.AnchorVertical = VerticalAnchorStyles.Bottom;
				bottomLine.Tag = Tag;
				bottomLine.ForeColor = Color.Transparent;
				bottomLine.BackColor = Color.Transparent;
				Subreport.Bands[BandKind.Detail].Controls.Add(bottomLine);
				Subreport.Bands[BandKind.Detail].Controls.SetChildIndex(Subreport.xrRichText, 1);
				Subreport.Bands[BandKind.Detail].Controls.SetChildIndex(topLine, 0);
			}
			
			return true;
		}

		public override bool RegenerateSection(params object[] args)
		{
			Subreport.xrRichText.Width = XtraReportLibrary.GetPageWidth(MasterReport) - 5;
			return true;
		}


		public override bool IsValid
		{
			get
			{
				return (FieldDefinitions.Count == 1 
					&& (((IFieldDefinition)FieldDefinitions[0]).FieldDataType == FieldDataType.Text ||
						((IFieldDefinition)FieldDefinitions[0]).FieldDataType == FieldDataType.LongText));
			}
		}

		public override Object Section
		{
			get
			{
				return Subreport;
			}
		}
		#endregion  //Methods
	}
}
