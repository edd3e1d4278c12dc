/*
 * Builds and opens the calculation summary report for a storm sewer scenario. ShowReport assembles
 * two report generators. The first comes from the calculation options summary. The second holds
 * four table sections fed by the catchment, general, node and gutter summary models, which the
 * base class creates on first read and owns. Both generators go into a generic report model, which
 * runs the report and opens it only when the run succeeds; FormManager.Current.CloseAll follows in
 * every case.
 */
using System;

namespace Syrofen.StormSewer.Application.Scenarios
{
	#region using

	using Syrofen.Framework.Application;
    using Syrofen.StormSewer.EditorModel.Scenarios;

    using Syrofen.Support.Support;
    using Syrofen.Framework.Support;
    using Syrofen.Support.User;
    using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
    using Syrofen.Framework.Windows.Forms.XtraReports.Support;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Windows.Forms.Support;

	#endregion

	public class CalculationSummaryViewerFormModel : CalculationSummaryViewerFormModelBase
	{
		/// <summary>
		/// Returns true in every case; this override adds no condition of its own.
		/// </summary>
		public override bool CanReport
		{
			get { return true; }
		}

		public CalculationSummaryViewerFormModel(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName) : base(aapplicationmodel, aintActiveScenarioId, astringEngineTypeName)
		{
		}

		/// <summary>
		/// The delegate arrives as object and is cast to MeasureStringDelegate further down, so a
		/// non-null value of any other type throws InvalidCastException there.
		/// </summary>
		public override void ShowReport(object aobjectOwnerWindow, object measureStringDelegate)
		{
            ReportGeneratorCollection arrayreportgenerator = new ReportGeneratorCollection();

            // The scenario id is read from the project's scenario manager at call time, not from
            // the ActiveScenarioId given to the constructor. The as-cast assumes the current
            // project implements IDomainProject; otherwise it yields null and the member access
            // throws.
            IReportGenerator reportgenerator1 = XtraReportGenerator.NewReportGenerator(CalculationOptionsSummary.Name, TextManager.Current["CalculationSummaryViewerForm"], (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID, CalculationOptionsSummary.ElementId, CalculationOptionsSummary.ReportFieldDefinitions(), true);

            // Named after this form model, with an empty title and element id -1, this generator
            // serves as the container for the four table sections below.
            IReportGenerator reportgenerator2 = new XtraReportGenerator(Name, String.Empty, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID, -1);

            // Reading CatchmentSummary here builds that summary model if it does not exist yet.
            // Each section gets the same five table flags through an ITableReportSection cast,
            // which throws if the created section does not implement that interface.
            IReportSection collectionsection1 = new XtraReportCollectionSection(CatchmentSummary.Name, CatchmentSummary.Label, reportgenerator2, CatchmentSummary);
            ((ITableReportSection)collectionsection1).DisplayGroupHeader = true;
            ((ITableReportSection)collectionsection1).UseBorders = true;
            ((ITableReportSection)collectionsection1).UseColumnWidthInCharacters = true;
            ((ITableReportSection)collectionsection1).UseGroupHeader = true;
            ((ITableReportSection)collectionsection1).WrapTable = true;
            reportgenerator2.ReportSections.Add(collectionsection1);

            IReportSection collectionsection2 = new XtraReportCollectionSection(GeneralSummary.Name, GeneralSummary.Label, reportgenerator2, GeneralSummary);
            ((ITableReportSection)collectionsection2).DisplayGroupHeader = true;
            ((ITableReportSection)collectionsection2).UseBorders = true;
            ((ITableReportSection)collectionsection2).UseColumnWidthInCharacters = true;
            ((ITableReportSection)collectionsection2).UseGroupHeader = true;
            ((ITableReportSection)collectionsection2).WrapTable = true;
            reportgenerator2.ReportSections.Add(collectionsection2);

            // Sections are added in the order catchment, general, node, gutter, which differs from
            // the order the summary properties are declared in the base class.
            IReportSection collectionsection3 = new XtraReportCollectionSection(NodeSummary.Name, NodeSummary.Label, reportgenerator2, NodeSummary);
            ((ITableReportSection)collectionsection3).DisplayGroupHeader = true;
            ((ITableReportSection)collectionsection3).UseBorders = true;
            ((ITableReportSection)collectionsection3).UseColumnWidthInCharacters = true;
            ((ITableReportSection)collectionsection3).UseGroupHeader = true;
            ((ITableReportSection)collectionsection3).WrapTable = true;
            reportgenerator2.ReportSections.Add(collectionsection3);

            IReportSection collectionsection4 = new XtraReportCollectionSection(GutterSummary.Name, GutterSummary.Label, reportgenerator2, GutterSummary);
            ((ITableReportSection)collectionsection4).DisplayGroupHeader = true;
            ((ITableReportSection)collectionsection4).UseBorders = true;
            ((ITableReportSection)collectionsection4).UseColumnWidthInCharacters = true;
            ((ITableReportSection)collectionsection4).UseGroupHeader = true;
            ((ITableReportSection)collectionsection4).WrapTable = true;
            reportgenerator2.ReportSections.Add(collectionsection4);

            // The calculation options generator is added ahead of the section generator.
            arrayreportgenerator.Add(reportgenerator1);
            arrayreportgenerator.Add(reportgenerator2);

            using (XtraGenericReportModel modelgenericreport = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject,
                                                                                          arrayreportgenerator))
            {
                modelgenericreport.UsePageBreak = false;
                modelgenericreport.MeasureStringDelegate = (MeasureStringDelegate)measureStringDelegate;

                // The finally runs whether RunReport returns false or throws, so CloseAll always
                // follows; the using block then disposes the report model.
                try
                {
                    EyeCandyProgressForm formEyeCandyProgress = new EyeCandyProgressForm(modelgenericreport, aobjectOwnerWindow);
                    // OpenReport is reached only when RunReport returns true.
                    if (modelgenericreport.RunReport() == true)
                        modelgenericreport.OpenReport();
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
		}
	}
}
