/*
 * Builds the project inventory report and opens it. One XtraReportGenerator for the active
 * scenario receives project and scenario summary sections, the network inventory sections, a pipe
 * inventory section per conduit shape code, and pipe and lateral inventory sections. Each
 * single-section append is followed by a check that removes the section again when the factory
 * returned null. The generator is wrapped in a ReportGeneratorCollection and run through an
 * XtraGenericReportModel. Returns true only when the report runs and is opened.
 */
using System.Collections.Generic;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
    public class OpenStormSewerProjectInventoryReportAction : ActionBase<bool, IQueryApplicationState>
    {
        public OpenStormSewerProjectInventoryReportAction(IQueryApplicationState queryApplicationState)
            : base("OpenStormSewerProjectInventoryReportAction", queryApplicationState) { }


        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            StormSewerProductApplicationModel stormSewerProductApplicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

            // The direct cast throws InvalidCastException if the application's factory is not a
            // StormSewerProductReportSectionFactory.
            StormSewerProductReportSectionFactory reportSectionFactory = (StormSewerProductReportSectionFactory)stormSewerProductApplicationModel.ReportSectionFactory;

            // The report title is the "ProjectInventoryReport" text filled with the project label;
            // the generator is tied to the active scenario, and the final 0 is passed through
            // unchanged.
            IReportGenerator stormSewerReportGenerator = new XtraReportGenerator("ProjectInventoryReport",
                                                                                 TextManager.Current["ProjectInventoryReport",domainProject.Label],
                                                                                 domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID,
                                                                                 0);

            stormSewerReportGenerator.ProjectSummarySection = reportSectionFactory.NewProjectPropertiesSection(stormSewerReportGenerator);
            stormSewerReportGenerator.ScenarioSummarySection = reportSectionFactory.NewScenarioSummarySection(stormSewerReportGenerator);

            // These sections are appended as a range with no null check, unlike the single
            // sections that follow.
            stormSewerReportGenerator.ReportSections.AddRange(reportSectionFactory.NewNetworkInventorysection(stormSewerReportGenerator));
            
            // The order of these calls is the order of the shape sections in the report; the shape
            // codes are passed as given.
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 4);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 3);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 13);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 2);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 7);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 5);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 14);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 6);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 0);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 22);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 15);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 19);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 10);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 18);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 21);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 16);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 17);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 12);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 8);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 1);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 20);
            AddConduitShapeSection(reportSectionFactory, stormSewerReportGenerator, 11);

            // Shape 9 is added here, after the other shapes.
            stormSewerReportGenerator.ReportSections.Add(reportSectionFactory.PipeInventoryReportSection(9));
            // Same null removal as in AddConduitShapeSection, inlined for shape 9.
            if (stormSewerReportGenerator.ReportSections[stormSewerReportGenerator.ReportSections.Count-1] == null)
            {
                stormSewerReportGenerator.ReportSections.RemoveAt(stormSewerReportGenerator.ReportSections.Count-1);
            }

            stormSewerReportGenerator.ReportSections.Add(reportSectionFactory.PipeInventorySection());
            if (stormSewerReportGenerator.ReportSections[stormSewerReportGenerator.ReportSections.Count-1] == null)
            {
                stormSewerReportGenerator.ReportSections.RemoveAt(stormSewerReportGenerator.ReportSections.Count-1);
            }

            stormSewerReportGenerator.ReportSections.Add(reportSectionFactory.LateralInventorySection());
            if (stormSewerReportGenerator.ReportSections[stormSewerReportGenerator.ReportSections.Count-1] == null)
            {
                stormSewerReportGenerator.ReportSections.RemoveAt(stormSewerReportGenerator.ReportSections.Count-1);
            }



            // The collection holds only this one generator.
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            reportGeneratorCollection.Add(stormSewerReportGenerator);

            

            // The using block disposes the report model whether the report opened, was not
            // produced, or an exception occurred.
            using (
                XtraGenericReportModel reportModel = new XtraGenericReportModel(domainProject,
                                                                                reportGeneratorCollection))
            {
                EyeCandyProgressForm candyForm = new EyeCandyProgressForm(reportModel);

                try
                {
                    // When RunReport returns false, nothing is opened and control falls through to
                    // return false.
                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                        return true;
                    }
                } 
                finally
                {
                    // Runs on success, failure and exceptions, closing every form FormManager
                    // tracks before the method returns.
                    FormManager.Current.CloseAll();
                }

            }
            return false;
        }

        /// <summary>
        /// Appends the factory's section for conduitShape, then removes it if it is null. The check
        /// relies on Add placing the item last: with 5 sections, a null added at index 4 is removed
        /// by RemoveAt(4), leaving 5 again.
        /// </summary>
        private void AddConduitShapeSection(StormSewerProductReportSectionFactory reportSectionFactory,
                                            IReportGenerator generator, int conduitShape)
        {
            generator.ReportSections.Add(reportSectionFactory.PipeInventoryReportSection(conduitShape));

            if (generator.ReportSections[generator.ReportSections.Count - 1] == null)
            {
                generator.ReportSections.RemoveAt(generator.ReportSections.Count - 1);
            }
        }
    }
}
