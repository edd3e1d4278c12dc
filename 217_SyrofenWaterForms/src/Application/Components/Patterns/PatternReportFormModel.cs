/*
 * Report form model for one pattern. It hands the base report machinery the editor model it was
 * given. It then builds a generic detailed report through the application's report form model
 * factory, attaching the supplied graph when that graph is a TeeChart chart.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Steema.TeeChart;

namespace Syrofen.Water.Forms.Application.Components.Patterns
{
	public class PatternReportFormModel : Syrofen.Framework.Windows.Forms.Reporting.Application.ReportFormModelBase
	{
		#region Fields
		IReportEditorModelEx m_editorModelReport;
		object m_objectGraphImage;
		#endregion

		#region Constructors

		public PatternReportFormModel(IApplicationModel aapplicationmodel,
			IReportEditorModelEx aeditorModelReport,
			string title,
			object graph)
			: base("PatternReportFormModel", aapplicationmodel, (int)SupportElementType.IdahoPatternElementManager, -1, title)
		{
			m_objectGraphImage = graph;
			m_editorModelReport = aeditorModelReport;
		}
		#endregion

		#region Properties
		public override string HelpKeyword
		{
			get
			{
				return string.Empty;
			}
		}
		private Steema.TeeChart.TChart Graph
		{
			get
			{
				// Any other object, including null, gives a null graph in the report.
				if (m_objectGraphImage is TChart)
				{
					return (TChart) m_objectGraphImage;
				}
				else
				{
					return null;
				}
			}
		}
		#endregion

		#region Methods
		#region Overridden methods
		protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
		{
			// Both arguments are ignored; the editor model given to the constructor is always
			// returned.
			return m_editorModelReport;
		}

		protected override IReportModel ReportFor(int elementTypeId)
		{			
			// The editor model's current Position selects which pattern row the detailed report
			// covers.
			return ((DomainApplicationModel)base.DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(m_editorModelReport, Title, ((IDomainElementEditorModel)m_editorModelReport).Position, Graph);
		}
		#endregion
		#endregion
	}
}
