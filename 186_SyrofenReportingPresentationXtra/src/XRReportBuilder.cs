/*
 * Turns a report definition file into an opened report. It parses the file into a definition and
 * builds the generator collection with the section factory. The collection is then run through an
 * XRReportModel while a progress form is created, and the report is opened on success or the error
 * log on failure. The measure-string delegate and section factory come from the constructor and
 * are cleared on Dispose. FormManager's CloseAll runs in a finally block whatever the outcome.
 */
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.XtraReports.Reports;
using Syrofen.Support.Support;
using Syrofen.Reporting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;

namespace Syrofen.Reporting.Presentation.XtraReports
{
	/// <summary>
	/// Builds, runs and opens an XtraReport from a report definition file.
	/// </summary>
	public class XRReportBuilder : ReportBuilderBase
	{
		private Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate MeasureStringDelegate { get; set; }
		private IReportSectionFactory ReportSectionFactory { get; set; }

		// Constructor
		public XRReportBuilder(IDomainProject project, object ownerWindow,
         Framework.Windows.Forms.Support.MeasureStringDelegate measureStringDelegate, IReportSectionFactory reportSectionFactory) : base(project, ownerWindow)
		{
         MeasureStringDelegate = measureStringDelegate;
         ReportSectionFactory = reportSectionFactory;
		}

		public void BuildAndOpenReport(string filename, IReportDefinitionSectionFactory factory, params object[] args)
		{
			// Provide the definition by parsing an xml file...
			IReportDefinition reportDefinition = new ReportProvider(Project, factory, false).GetReport(filename);

         bool borderAllControls = false;

         // Only a single bool argument is honoured: (true) borders all controls, while two
         // arguments or a non-bool leave it false.
         if ((null != args) && (args.Length == 1) && (args[0] is bool))
            borderAllControls = (bool)args[0];

         // Generate the reportSections based upon the reportDefinition...
			XRReportGeneratorCollection collection = new XRReportGeneratorCollection(reportDefinition, ReportSectionFactory);
         // The returned table count is not used here.
         collection.BuildReportGenerators();

			using (XRReportModel model = new XRReportModel(Project, collection))
			{
            try
            {
               model.MeasureStringDelegate = MeasureStringDelegate;
               model.BorderAllControls = borderAllControls;

               new EyeCandyProgressForm(model, OwnerWindow);

               // Run the report...
               if (model.RunReport())
                  model.OpenReport();
               else
               {
                  // After a failed run, the log opens in Notepad only if the logger recorded
                  // errors; otherwise the failure gives no message here.
                  if (ErrorLogger.Instance.Errors.Count > 0)
                     ErrorLogger.Instance.OpenLogInNotePad();
               }
            }
			   finally
			   {
			      // Runs whether the run succeeded, failed or threw, and before the using block
			      // disposes the model.
			      Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
			   }
			}
		}

		protected override void Dispose(bool disposing)
		{
         // The references are cleared before base disposal runs.
         MeasureStringDelegate = null;
         ReportSectionFactory = null;

         base.Dispose(disposing);
      }

      private bool HasData(IReportDefinitionSection definition, IReportSection reportSection)
      {
         switch (definition.SectionType)
         {
            case SectionType.SectionTitle:
            case SectionType.PageBreak:

            case SectionType.ElementSummary:
            case SectionType.FlexTable:
            case SectionType.TabularTimeSeriesElementSummary:

            case SectionType.MapView:
            case SectionType.Graph:

            case SectionType.TRVProfile:
               return true;
         }

         return (reportSection.FieldDefinitions.Count > 0);
      }
	}
}
