/*
 * Builds and opens a printable report for one totalizing flow meter from models the editor form
 * model hands over. The constructor only stores them. OpenReport first registers collection field
 * definitions on the editor model from the calculator and detail managers. It then adds five
 * sections to one report generator: element details, selected elements, results, calculator table
 * and element detail table. The report runs behind a progress form and is opened only when the run
 * succeeds.
 */
namespace Syrofen.Water.Forms.Application.Components.Curves
{
	using System;
	using Framework.Application;
	using Framework.Windows.Forms;
	using Framework.Windows.Forms.Support;
	using Water.Forms.EditorModel.Components.Curves;
	using Framework.Windows.Forms.Reporting;
	using Framework.Windows.Forms.Forms;
	using Framework.Support;
	using Syrofen.Support.Support;
	using Framework.Adapting;
	using Framework.Windows.Forms.XtraReports.Support;
	using Framework.Windows.Forms.XtraReports.EditorModel;

	/// <summary>
	/// Holds references to models that the editor form model owns.
	/// </summary>
	public class TotalizingFlowMeterSingleElementReportFormModel : SyrofenFormModel
	{
		private TotalizingFlowMeterSingleElementEditorModel m_reportEditorModel;
		private TotalizingFlowMeterCalculatorTableEditorModel m_tfmCalculatorTable;
		private TotalizingFlowMeterElementDetailTableEditorModel m_elementDetailsTableModel;

		private string m_stringTitle;
		private MeasureStringDelegate m_measureStringDelegate;

		public TotalizingFlowMeterSingleElementReportFormModel(IApplicationModel aapplicationModel, string title, 
			MeasureStringDelegate measureStringDelegate, TotalizingFlowMeterSingleElementEditorModel reportEditorModel,
			TotalizingFlowMeterCalculatorTableEditorModel tfmCalculatorTable,
			TotalizingFlowMeterElementDetailTableEditorModel elementDetailsTableModel)
			: base("TotalizingFlowMeterSingleElementReportFormModel", aapplicationModel)
		{
			m_stringTitle = title;
			m_measureStringDelegate = measureStringDelegate;
			m_reportEditorModel = reportEditorModel;
			m_tfmCalculatorTable = tfmCalculatorTable;
			m_elementDetailsTableModel = elementDetailsTableModel;
		}

		private TotalizingFlowMeterSingleElementEditorModel TotalizingFlowMeterEditorModel
		{
			get { return m_reportEditorModel; }
		}

		private TotalizingFlowMeterCalculatorTableEditorModel TFMCalculatorTable
		{
			get { return m_tfmCalculatorTable; }
		}

		private TotalizingFlowMeterElementDetailTableEditorModel ElementDetailsTable
		{
			get { return m_elementDetailsTableModel; }
		}

		private string ReportTitle
		{
			get { return m_stringTitle; }
		}

		private MeasureStringDelegate MeasureStringDelegate
		{
			get { return m_measureStringDelegate; }
		}

		/// <summary>
		/// Fixed help keyword returned to callers as is.
		/// </summary>
		public string HelpKeyword
		{
			get
			{
				return "35078";
			}
		}

		//STRINGS
		internal const String SK_Report_Section1_Title_Id = "ElementDetailsSection";
		internal const String SK_Report_Section2_Title_Id = "Results";


		/// <summary>
		/// tableEditorModels must hold at least three entries in a fixed order, selected elements,
		/// calculator results and element details, or indexing throws; these supply the table
		/// sections, while the stored table models supply the managers for field definitions.
		/// </summary>
		public void OpenReport(ITableEditorModel[] tableEditorModels)
		{
			ITableEditorModel summaryTableEditorModel = tableEditorModels[0];
			ITableEditorModel tfmCalculatorTableEditorModel = tableEditorModels[1];
			ITableEditorModel elementDetailsTableEditorModel = tableEditorModels[2];
			
			// These definitions are registered on the editor model before any section is built.
			TotalizingFlowMeterEditorModel.AddSelectedElementsCollectionFieldDefinition(TotalizingFlowMeterEditorModel.TotalizingFlowMeter.TotalizingFlowMeterSelectedElementsManager);
			TotalizingFlowMeterEditorModel.AddCalculatorTableCollectionFieldDefinition(TFMCalculatorTable.TotalizingFlowMeterCalculatorManager);
			TotalizingFlowMeterEditorModel.AddElementDetailCollectionFieldDefinition(ElementDetailsTable.TotalizingFlowMeterElementDetailsManager,
				(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);

			//report generator
			IReportGenerator reportGenerator = new XtraReportGenerator(Name, TextManager.Current["TotalizingFlowMeterTitle",
				TotalizingFlowMeterEditorModel.ElementLabel], 0, TotalizingFlowMeterEditorModel.ElementId);
			
			//report section one: element details
			IReportSection reportSection = new XtraReportSection("ElementDetailsSection", TextManager.Current[SK_Report_Section1_Title_Id], reportGenerator);
			// Fields are looked up by name on the editor model, so these names must match its
			// field definitions.
			reportSection.FieldDefinitions.Add(TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "Label" ));
			reportSection.FieldDefinitions.Add(TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "StartTimeIndex" ));
			reportSection.FieldDefinitions.Add(TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "StopTimeIndex" ));
			reportSection.AddPageBreak = false;
			reportGenerator.ReportSections.Add(reportSection);


			//selected elements section
			ITableReportSection tableSection = new XtraReportCollectionSection("SelectedElements", summaryTableEditorModel.Label, reportGenerator, summaryTableEditorModel);
			// The selected elements table is printed without group headers, with borders, wrapping
			// and a minimum width of 400.
			tableSection.AddPageBreak = false;
			tableSection.DisplayGroupHeader = false;
			tableSection.UseBorders = true;
			tableSection.UseColumnWidthInCharacters = true;
			tableSection.UseGroupHeader = false;
			tableSection.WrapTable = true;
			tableSection.MinTableWidth = 400;
			reportGenerator.ReportSections.Add(tableSection);

			//results section
			IReportSection resultsSection = new XtraReportSection("Results", TextManager.Current[SK_Report_Section2_Title_Id], reportGenerator);
			// The four volume fields are listed in the order net, positive, negative, total.
			resultsSection.FieldDefinitions.Add( TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "NetVolume" ));
			resultsSection.FieldDefinitions.Add( TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "PositiveVolume" ));
			resultsSection.FieldDefinitions.Add( TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "NegativeVolume" ));
			resultsSection.FieldDefinitions.Add( TotalizingFlowMeterEditorModel.FieldDefinitionNamed( "TotalVolume" ));
			resultsSection.AddPageBreak = false;
			reportGenerator.ReportSections.Add(resultsSection);

			//summary table section
			ITableReportSection summaryTableSection = new XtraReportCollectionSection("TFMResults", tfmCalculatorTableEditorModel.Label, reportGenerator, tfmCalculatorTableEditorModel);
			// Unlike the selected elements section, the calculator and detail tables are printed
			// with group headers.
			summaryTableSection.AddPageBreak = false;
			summaryTableSection.DisplayGroupHeader = true;
			summaryTableSection.UseBorders = true;
			summaryTableSection.UseColumnWidthInCharacters = true;
			summaryTableSection.UseGroupHeader = true;
			summaryTableSection.WrapTable = true;
			reportGenerator.ReportSections.Add(summaryTableSection);

			// element details table section
			ITableReportSection elementDetailsTableSection = new XtraReportCollectionSection("TFMResultsDetails", elementDetailsTableEditorModel.Label, reportGenerator, elementDetailsTableEditorModel);	
			// Same layout settings as the calculator table section.
			elementDetailsTableSection.AddPageBreak = false;
			elementDetailsTableSection.DisplayGroupHeader = true;
			elementDetailsTableSection.UseBorders = true;
			elementDetailsTableSection.UseColumnWidthInCharacters = true;
			elementDetailsTableSection.UseGroupHeader = true;
			elementDetailsTableSection.WrapTable = true;
			reportGenerator.ReportSections.Add(elementDetailsTableSection);

			//overall report
			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
			// The collection holds this single generator.
			reportGeneratorCollection.Add(reportGenerator);

			// The using block disposes the report model once the report has been opened or the run
			// has failed.
			using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
			{
				reportModel.MeasureStringDelegate = MeasureStringDelegate;

				try
				{
					// The progress form is built around the report model and the owner window,
					// then is not referenced again.
					EyeCandyProgressForm progressForm = new EyeCandyProgressForm(reportModel, ApplicationModel.UserInterface.OwnerWindow);
					// The report is opened only when RunReport returns true.
					if (reportModel.RunReport())
					{
						reportModel.OpenReport(new object[] { });
					}
				}
				finally
				{
					// Runs whether RunReport succeeds, returns false or throws.
					FormManager.Current.CloseAll();
				}
			}
		}
	}
}
