/*
 * Holds what a calculation summary report needs and builds that report in OpenReport. It creates a
 * report generator whose title is a localized text built from the scenario ID and the element
 * label, then adds one bordered, wrapping table section drawn from the report editor model. When
 * asked to show the report, it wraps the generator in a report model that carries the
 * measure-string delegate, shows a progress form, and runs and opens the report. Afterwards it
 * closes the forms held by the form manager.
 */
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Application.Scenarios
{
    /// <summary>
    /// View model for
    /// <see cref="PressureCalculationResultsSummaryReportForm"/>.
    /// </summary>
    public class PressureCalculationResultsSummaryReportFormModel : SyrofenFormModel
    {
        #region Fields (4) 

        /// <summary>
        /// OpenReport also casts this to ITableEditorModel, so the object passed in must implement
        /// both interfaces.
        /// </summary>
        private IReportEditorModel m_editorModelReport;
        private string m_stringTitle;
        /// <summary>
        /// Formatted with the invariant culture into the report title, so scenario 1234 always
        /// shows as "1234", whatever the user's locale.
        /// </summary>
        private int m_intScenarioId;
        private string m_stringReportTitle;
        private IGraphModel m_graphModel;
        private MeasureStringDelegate m_measureStringDelegate;

        #endregion Fields 

        #region Constructors (1) 

        public PressureCalculationResultsSummaryReportFormModel(IApplicationModel aapplicationmodel, IReportEditorModel aeditorModelReport, string title, IGraphModel graphModel, MeasureStringDelegate measureStringDelegate, int scenarioID)
            : base("PressureCalculationResultsSummaryReportFormModel", aapplicationmodel)
		{
            m_editorModelReport = aeditorModelReport;

            m_graphModel = graphModel;
            m_measureStringDelegate = measureStringDelegate;   //462155 -- Show the Graph Image in the Report.

            ReportTitle = title;
            Title = title;
            m_intScenarioId = scenarioID;
		}

        #endregion Constructors 

        #region Properties (6) 

		public IReportGenerator OpenReport(bool showReport)
		{
			// The title comes from the "CalculationSummaryForm" text, filled with the scenario ID
			// and the element label of the report editor model.
			IReportGenerator reportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name,
				TextManager.Current["CalculationSummaryForm", m_intScenarioId.ToString(System.Globalization.CultureInfo.InvariantCulture), m_editorModelReport.ElementLabel], 0, 0);
			// A single table section is built from the editor model; the cast throws
			// InvalidCastException if that model is not an ITableEditorModel.
			ITableReportSection section = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(this.Name, m_editorModelReport.ElementLabel, reportGenerator, (ITableEditorModel)m_editorModelReport);
			section.AddPageBreak = false;
			section.DisplayGroupHeader = false;
			section.UseBorders = true;
			section.UseColumnWidthInCharacters = true;
			section.UseGroupHeader = false;
			section.WrapTable = true;
			reportGenerator.ReportSections.Add(section);

			// With false, the configured generator is returned without running anything, leaving
			// any further use to the caller.
			if (showReport)
			{
				Syrofen.Framework.Support.ReportGeneratorCollection reports = new Syrofen.Framework.Support.ReportGeneratorCollection();
				reports.Add(reportGenerator);
                // The using block disposes the report model once the run ends, whether it succeeds
                // or throws.
                using (Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel reportModel = new XtraGenericReportModel(this.DomainApplicationModel.ProjectManager.CurrentProject, reports))
				{
                    //462155 -- Show the Graph Image in the Report.
                    reportModel.MeasureStringDelegate = this.MeasureStringDelegate;
					try
					{
						Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm progressForm = new Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm(reportModel, this.ApplicationModel.UserInterface.OwnerWindow);
						// The report is opened only when RunReport returns true; otherwise nothing
						// is shown.
						if (reportModel.RunReport())
						{
							reportModel.OpenReport();
						}
					}
					finally
					{
						// Runs in finally, so the forms managed by FormManager are closed after
						// both a normal run and an exception.
						Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
					}
				}
			}

			// The same generator is returned whether or not the report was shown.
			return reportGenerator;
		}

        public string HelpKeyword
        {
            get
            {
                return "35078";
            }
        }

        private string Title
        {
            get
            {
                return m_stringTitle;
            }
            set
            {
                m_stringTitle = value;
            }
        }

        private string ReportTitle
        {
            get
            {
                return m_stringReportTitle;
            }
            set
            {
                m_stringReportTitle = value;
            }
        }

        /// <summary>
        /// Gets the graph model used for the graphing page.
        /// </summary>
        private IGraphModel GraphModel
        {
            get
            {
                return m_graphModel;
            }
        }

        private MeasureStringDelegate MeasureStringDelegate
        {
            get
            {
                return m_measureStringDelegate;
            }
        }
        #endregion Properties 
    }
}
