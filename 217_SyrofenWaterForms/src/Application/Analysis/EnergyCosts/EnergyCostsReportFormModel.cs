/*
 * Presents one report editor model as a report form: every element type and element id is answered
 * with that same editor model. The report itself is built by the domain application model's report
 * factory as a basic tabular report over the editor, labelled with the editor's element label and
 * measured with the supplied string-measuring delegate.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
	public class EnergyCostsReportFormModel : ReportFormModelBase
	{
		private IReportEditorModelEx m_editorModelReport;
		private MeasureStringDelegate  m_measureStringDelegate;

		public EnergyCostsReportFormModel(IApplicationModel aapplicationmodel, IReportEditorModelEx aeditorModelReport, string title, MeasureStringDelegate measureStringDelegate)
			: base("EnergyCostsReportFormModel", aapplicationmodel, 2, -1, title)
		{
			m_editorModelReport = aeditorModelReport;
			m_measureStringDelegate = measureStringDelegate;
		}

		public override string HelpKeyword
		{
			get
			{ return "35078"; }
		}

		/// <summary>
		/// Both ids are ignored, because this form only ever works on the editor model passed to
		/// the constructor.
		/// </summary>
		protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
		{
			return (m_editorModelReport);
		}

		protected override IReportModel ReportFor(int elementTypeId)
		{
			// The editor model must also implement ITableEditorModel, or this cast throws
			// InvalidCastException.
			return ((DomainApplicationModel)DomainApplicationModel).ReportFormModelFactory.BasicTabularReportFor(
				(ITableEditorModel)m_editorModelReport, 
				m_editorModelReport.ElementLabel,
				MeasureStringDelegate);
		}

		private MeasureStringDelegate MeasureStringDelegate
		{
			get { return m_measureStringDelegate; }
		}
	}
}
