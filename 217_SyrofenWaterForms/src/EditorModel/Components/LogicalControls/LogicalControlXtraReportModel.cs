/*
 * Fills a detail band once per control in a report section, using an empty data source whose
 * repeat count equals the control count. The section's first three positional fields give each row
 * a type code, a name and a description. Each BeforePrint reads the row at CurrentPosition, fills
 * the type and description labels, then advances and wraps to 0. The handler is attached in the
 * constructor and removed in Dispose.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;
using System.Drawing.Printing;
namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	public class LogicalControlXtraReportModel : XtraReportModelBase
	{
		/// <summary>
		/// Number of rows to print; it is also the point where CurrentPosition wraps.
		/// </summary>
		private int m_intControlCount;
		private IReportGenerator m_reportGenerator;
		/// <summary>
		/// Row index read by the next BeforePrint.
		/// </summary>
		private int m_intCurrentPosition;
		private string m_stringSimplePrefix;
		private string m_stringCompositePrefix;
		/// <summary>
		/// The handler is attached to the detail band of the report the base exposes, so that
		/// report must already exist at this point.
		/// </summary>
		public LogicalControlXtraReportModel(IProject project, IReportGenerator reportGenerator, int controlCount, string simplePrefix, string compositePrefix, int position) : base(project)
		{
			this.CurrentPosition = position;
			this.m_intControlCount = controlCount;
			this.m_reportGenerator = reportGenerator;
			this.m_stringSimplePrefix = simplePrefix;
			this.m_stringCompositePrefix = compositePrefix;
			base.ReportName = this.ReportGenerator.Label;
			this.LogicalControlsXtraReport.Detail.BeforePrint += new PrintEventHandler(this.Detail_BeforePrint);
		}
		public override void Dispose()
		{
			this.LogicalControlsXtraReport.Detail.BeforePrint -= new PrintEventHandler(this.Detail_BeforePrint);
			base.Dispose();
		}
		public override bool RegenerateReport()
		{
			// Forces generation to run in the foreground before delegating to the base.
			base.RegenerateInBackground = false;
			return base.RegenerateReport();
		}
		protected override int GenerateReport()
		{
			// Example: 4 controls give 4 detail rows, read at positions 0 to 3.
			this.CurrentPosition = 0;
			this.LogicalControlsXtraReport.Detail.RepeatCountOnEmptyDataSource = this.ControlCount;
			return this.ControlCount;
		}
		protected override DevExpress.XtraReports.UI.XtraReport NewXtraReport()
		{
			return new LogicalControlsXtraReport();
		}
		private IReportGenerator ReportGenerator
		{
			get
			{
				return this.m_reportGenerator;
			}
		}
		private int ControlCount
		{
			get
			{
				return this.m_intControlCount;
			}
		}
		private LogicalControlsXtraReport LogicalControlsXtraReport
		{
			get
			{
				return (LogicalControlsXtraReport)base.XtraReport;
			}
		}
		private int CurrentPosition
		{
			get
			{
				return this.m_intCurrentPosition;
			}
			set
			{
				this.m_intCurrentPosition = value;
			}
		}
		private IReportSection ReportSection
		{
			get
			{
				return this.ReportGenerator.ReportSections[0];
			}
		}
		private string SimplePrefix
		{
			get
			{
				return this.m_stringSimplePrefix;
			}
		}
		private string CompositePrefix
		{
			get
			{
				return this.m_stringCompositePrefix;
			}
		}
		private void Detail_BeforePrint(object sender, PrintEventArgs e)
		{
			this.LogicalControlsXtraReport.ControlTypeLabel.Width = XtraReportLibrary.GetPageWidth(base.XtraReport);
			this.LogicalControlsXtraReport.ControlDescriptionLabel.Width = XtraReportLibrary.GetPageWidth(base.XtraReport);
			IPositioningFieldDefinition positioningFieldDefinition = (IPositioningFieldDefinition)this.ReportSection.FieldDefinitions[0];
			IPositioningFieldDefinition positioningFieldDefinition2 = (IPositioningFieldDefinition)this.ReportSection.FieldDefinitions[1];
			IPositioningFieldDefinition positioningFieldDefinition3 = (IPositioningFieldDefinition)this.ReportSection.FieldDefinitions[2];
			// Code 0 uses the simple prefix and code 1 the composite prefix, each formatted with
			// the row's name. Any other code leaves the type label as the previous row set it.
			switch ((int)positioningFieldDefinition.GetValueAt(this.CurrentPosition))
			{
			case 0:
				this.LogicalControlsXtraReport.ControlTypeLabel.Text = TextManager.Current[this.SimplePrefix, new string[]
				{
					(string)positioningFieldDefinition2.GetValueAt(this.CurrentPosition)
				}];
				break;
			case 1:
				this.LogicalControlsXtraReport.ControlTypeLabel.Text = TextManager.Current[this.CompositePrefix, new string[]
				{
					(string)positioningFieldDefinition2.GetValueAt(this.CurrentPosition)
				}];
				break;
			}
			this.LogicalControlsXtraReport.ControlDescriptionLabel.Text = (string)positioningFieldDefinition3.GetValueAt(this.CurrentPosition);
			// With 3 controls, positions run 0, 1, 2 and then wrap to 0 for a following pass.
			this.CurrentPosition++;
			if (this.CurrentPosition == this.ControlCount)
			{
				this.CurrentPosition = 0;
			}
		}
	}
}
