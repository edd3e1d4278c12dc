using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Steema.TeeChart;

namespace Syrofen.Drawing.Control.Application
{
	/// <summary>
	/// The detailed reports of a field, a list of fields or a report editor model, and the report
	/// window over a report already made.
	/// </summary>
	public partial class GraphicalReportFormModelFactory
	{
		public IReportModel GenericDetailedReportFor(IFieldDefinition fieldDefinition, int position)
		{
			return GenericDetailedReportFor(fieldDefinition, position, fieldDefinition.Label);
		}

		/// <summary>
		/// A collection field reports its rows as a table; any other field is reported as a list
		/// of one field.
		/// </summary>
		public IReportModel GenericDetailedReportFor(IFieldDefinition fieldDefinition, int position, string reportTitle)
		{
			if (!(fieldDefinition is ICollectionFieldDefinition))
				return GenericDetailedReportFor(new ArrayList { fieldDefinition }, reportTitle);
			IReportGenerator reportGenerator = new XtraReportGenerator(reportTitle, reportTitle, -1, position);
			reportGenerator.ReportSections.Add(new XtraReportCollectionSection(fieldDefinition.Name, reportTitle, reportGenerator, (ICollectionFieldDefinition)fieldDefinition));
			return NewReportModel(reportGenerator);
		}

		public IReportModel GenericDetailedReportFor(IReportEditorModel reportEditorModel, string reportTitle, int position, object graphImage)
		{
			IReportGenerator reportGenerator = ((IReportEditorModelEx)reportEditorModel).NewReportGenerator(position);
			if (graphImage != null)
			{
				IGraphReportSection graphSection = new XtraReportGraphSection("Graph", TextManager.Current["Graph"], reportGenerator, ChartType.Bar, (TChart)graphImage);
				graphSection.Scale = true;
				reportGenerator.ReportSections.Add(graphSection);
			}
			return NewReportModel(reportGenerator);
		}

		public IReportModel GenericDetailedReportFor(IList fieldDefinitions, string reportTitle)
		{
			IReportGenerator reportGenerator = new XtraReportGenerator(reportTitle, reportTitle);
			XtraReportDualSection section = new XtraReportDualSection(reportTitle, reportTitle, reportGenerator);
			section.LeftSideTitle = reportTitle;
			foreach (object fieldDefinition in fieldDefinitions)
				section.LeftFieldDefinitions.Add(fieldDefinition);
			reportGenerator.ReportSections.Add(section);
			return NewReportModel(reportGenerator);
		}

		public virtual SyrofenFormModel NewCollectionDetailedReportFormModel(CollectionDomainFieldDefinition cfd, int position, string title, string reportTitle)
		{
			return NewGenericReportFormModel(GenericDetailedReportFor(cfd, position, reportTitle), reportTitle, title);
		}

		public virtual SyrofenFormModel NewGenericReportFormModel(IReportModel reportModel, string reportTitle, string title)
		{
			PreparedReportFormModel formModel = new PreparedReportFormModel(DomainApplicationModel, reportModel, title);
			formModel.ReportTitle = reportTitle;
			return formModel;
		}

		private IReportModel NewReportModel(IReportGenerator reportGenerator)
		{
			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
			reportGeneratorCollection.Add(reportGenerator);
			return new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection);
		}

		/// <summary>The report window's model over a report that is already made.</summary>
		private class PreparedReportFormModel : ReportFormModelBase
		{
			private readonly IReportModel m_reportModel;

			public PreparedReportFormModel(IApplicationModel applicationModel, IReportModel reportModel, string title)
				: base("GenericReportFormModel", applicationModel, -1, -1, title ?? string.Empty)
			{
				m_reportModel = reportModel;
			}

			public override string HelpKeyword
			{
				get { return string.Empty; }
			}

			protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
			{
				return null;
			}

			protected override IReportModel ReportFor(int elementTypeId)
			{
				return m_reportModel;
			}
		}
	}
}
