/*
 * Builds and opens the continuity summary report and lazily provides a calculation summary form
 * model for the same scenario. ShowReport creates generators from the active scenario and global
 * storm event summaries. It then moves their sections into three new single-section generators, so
 * the report's order differs from the order in which the summaries produce them. The report runs
 * through a generic report model, and CloseAll follows in every case.
 */
using System;

namespace Syrofen.StormSewer.Application.Scenarios
{
	#region using

	using Syrofen.Framework.Application;
    using Syrofen.StormSewer.EditorModel.Scenarios;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
    using Syrofen.Framework.Windows.Forms.XtraReports.Support;
    using Syrofen.Support.User;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Support.Support;

	#endregion

	public class ContinuitySummaryViewerFormModel : ContinuitySummaryViewerFormModelBase
	{
		/// <summary>
		/// Created on the first read of the CalculationSummaryViewerFormModel property and then
		/// reused.
		/// </summary>
		private CalculationSummaryViewerFormModel		m_summaryCalculation;

		public ContinuitySummaryViewerFormModel(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName) : base(aapplicationmodel, aintActiveScenarioId, astringEngineTypeName)
		{
		}

		/// <summary>
		/// Only generators 3, 4 and 5 go into the collection; generators 1 and 2 are built just to
		/// supply sections. For example, if generator 1 yields sections [A, B] and generator 2
		/// yields [C], the report holds B under the ContinuitySummaryViewerForm title, then C, then
		/// A.
		/// </summary>
		public override void ShowReport(object aobjectOwnerWindow, object measureStringDelegate)
        {
            ReportGeneratorCollection arrayreportgenerator = new ReportGeneratorCollection();

            IReportGenerator reportgenerator1 = XtraReportGenerator.NewReportGenerator(ActiveScenarioSummary.Name, String.Empty, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID, ActiveScenarioSummary.ElementId, ActiveScenarioSummary.ReportFieldDefinitions(), true);
            IReportGenerator reportgenerator2 = XtraReportGenerator.NewReportGenerator("ContinuitySummaryViewerForm", TextManager.Current["ContinuitySummaryViewerForm"], (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID, GlobalStormEventSummary.ElementId, GlobalStormEventSummary.ReportFieldDefinitions(), true);
            IReportGenerator reportgenerator3 = new XtraReportGenerator(reportgenerator1.Name, TextManager.Current["ContinuitySummaryViewerForm"], reportgenerator1.ScenarioId, reportgenerator1.ElementId);
            // Index 1 requires generator 1 to have produced at least two sections. The new
            // generator copies name, scenario id and element id from generator 1 but carries the
            // continuity title.
            reportgenerator3.ReportSections.Add(reportgenerator1.ReportSections[1]);
            arrayreportgenerator.Add(reportgenerator3);
            IReportGenerator reportgenerator4 = new XtraReportGenerator(reportgenerator2.Name, String.Empty, reportgenerator2.ScenarioId, reportgenerator2.ElementId);
            // Index 0 requires generator 2 to have produced at least one section.
            reportgenerator4.ReportSections.Add(reportgenerator2.ReportSections[0]);
            arrayreportgenerator.Add(reportgenerator4);
            IReportGenerator reportgenerator5 = new XtraReportGenerator(reportgenerator1.Name, String.Empty, reportgenerator1.ScenarioId, reportgenerator1.ElementId);
            reportgenerator5.ReportSections.Add(reportgenerator1.ReportSections[0]);
            arrayreportgenerator.Add(reportgenerator5);
            using (XtraGenericReportModel modelgenericreport = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, arrayreportgenerator))
            {
                modelgenericreport.UsePageBreak = false;
                modelgenericreport.MeasureStringDelegate = (MeasureStringDelegate)measureStringDelegate;

                // CloseAll runs in the finally whether RunReport succeeds, returns false or
                // throws; the using block then disposes the report model.
                try
                {
                    EyeCandyProgressForm formEyeCandyProgress = new EyeCandyProgressForm(modelgenericreport, aobjectOwnerWindow);
                    if (modelgenericreport.RunReport() == true)
                        modelgenericreport.OpenReport();
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
		}

		public override SyrofenFormModel CalculationSummaryViewerFormModel
		{
			get
			{
				// Built from this model's DomainApplicationModel, scenario id and engine name. The
				// base Dispose reaches it through this property.
				if (m_summaryCalculation == null)
				{
					m_summaryCalculation = new CalculationSummaryViewerFormModel(DomainApplicationModel, ActiveScenarioId, EngineTypeName);
				}
				return m_summaryCalculation;
			}
		}
		/// <summary>
		/// Returns true in every case.
		/// </summary>
		public override bool CanReport
		{
			get { return true; }
		}
	}
}
