/*
 * Builds and opens a summary report for one scenario, with the scenario's label in its title.
 * ExecuteImpl creates an XtraReportGenerator with a scenario summary section, then appends the
 * report sections that the calculation-options editor produces for the scenario's engine options,
 * except the first one. The combined generator runs inside an XtraGenericReportModel whose text is
 * measured with a Graphics from the UI adapter. The report opens only if the run succeeds, and
 * every form in FormManager is closed afterwards.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Support.Actions.Reports
{
    /// <summary>
    /// An action for opening a scenario summary report.
    /// </summary>
    public class OpenScenarioSummaryReportAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Constructs a new <see cref="OpenScenarioSummaryReportAction"/>.
        /// </summary>
        /// <param name="queryApplicationState">The query application state.</param>
        public OpenScenarioSummaryReportAction(IQueryGraphicalApplicationState queryApplicationState, int scenarioID)
            : base("OpenScenarioSummaryAction", queryApplicationState)
        {
            ScenarioID = scenarioID;
        }
        /// <summary>
        /// See <see cref="ActionBase.ExecuteImpl(object)"/>.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            var currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            var model = queryApplicationState.QueryApplicationModel<GraphicalApplicationModel>();

            var fieldLabel = currentProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0);

            // The label is read from the scenario Label field by scenario ID and passed as the
            // format argument of the localized report title.
            string label = (string)fieldLabel.GetValue(ScenarioID);
            
            var scenario = (IScenario)currentProject.DomainDataSet.ScenarioManager.Element(ScenarioID);
            var calculationOptionsType = "IxsalioProductEngine";
            // The scenario supplies one calculation-options ID for this options type, and that ID
            // feeds both the report generator and the editor model below.
            var calculationOptionsId = scenario.CalculationOptionsID(calculationOptionsType);
            var calcOptionsManager = currentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(calculationOptionsType);

            var reportGenerator = new XtraReportGenerator("ScenarioSummaryReport", Syrofen.Support.Support.TextManager.Current["ScenarioSummaryReport", label], ScenarioID, calculationOptionsId);

            reportGenerator.ScenarioSummarySection = model.ReportSectionFactory.NewScenarioSummarySection(reportGenerator);

            var generators = new ReportGeneratorCollection();
            generators.Add(reportGenerator);
            IReportEditorModelEx editor = (IReportEditorModelEx)((GraphicalEditorModelFactory)model.EditorModelFactory).NewCalculationOptionsPropertyGridEditorModel(calculationOptionsId);

            IReportGenerator calcGenerator = editor.NewReportGenerator(calculationOptionsId);

            // Starting at 1 skips the first section of the calculation-options report, so with 4
            // sections, indices 1 to 3 are appended. Each appended section loses its page break so
            // it runs on after the scenario summary.
            for (int i = 1; i < calcGenerator.ReportSections.Count; i++)
            {
                var section = calcGenerator.ReportSections[i];
                section.AddPageBreak = false;
                reportGenerator.ReportSections.Add(section);
            }
 
            var uiAdapter = queryApplicationState.QueryUIAdapter<IGraphicalUIAdapter>();
            using (XtraGenericReportModel reportModel = new XtraGenericReportModel(currentProject, generators))
            {
                // Page breaks are turned off at the model level as well, matching the per-section
                // setting above.
                reportModel.UsePageBreak = false;
                EyeCandyProgressForm frm = new EyeCandyProgressForm(reportModel);

                using (var graphics = uiAdapter.NewGraphics())
                {
                    try
                    {
                        reportModel.MeasureStringDelegate = graphics.MeasureString;
                        // OpenReport is called only when RunReport returns true; otherwise nothing
                        // is shown and the method still returns true.
                        if (reportModel.RunReport())
                            reportModel.OpenReport();
                    }
                    finally
                    {
                        // This runs even if the report throws and closes every form FormManager
                        // holds, not only those opened here. The graphics and report model are
                        // then disposed by their using blocks.
                        FormManager.Current.CloseAll();
                    }
                }

            }
        
            return true;
        }


        private int ScenarioID { get; set; }
    }
}
