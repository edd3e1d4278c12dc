/*
 * Builds map-view report sections for the current graphical project. NewMapViewSection reads a
 * map-view section definition, turns its symbology name into an id with GetSymbologyDefinitionID
 * and its alignment into a report alignment with GetAlignment. It then passes these, together with
 * the metafile callback kept from construction, into a new XMLMapViewReportSection.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Mapping.Support;
using Syrofen.Reporting;
using Syrofen.Reporting.Presentation.XtraReports.Reports;

namespace Syrofen.Drawing.Control.Reports
{
    public class DrawingReportSectionFactory : XRReportSectionFactoryBase
    {
        /// <summary>
        /// The callback is stored once here and handed to every map-view section this factory
        /// creates.
        /// </summary>
        public DrawingReportSectionFactory(IApplicationModel applicationModel, GetMetafileFromBoundsCallback getMetaFileFromBoundsCallback)
            : base(applicationModel)
        {
            GetMetafileFromBoundsCallback = getMetaFileFromBoundsCallback;
        }

        protected override IReportSection NewMapViewSection(IReportGenerator generator, IReportDefinitionSection sectionDefinition)
        {
            // Callers must pass a map-view definition, because the as cast yields null for any
            // other kind and the next lines read from it.
            IMapViewReportDefinitionSection mavDef = sectionDefinition as IMapViewReportDefinitionSection;

            // Requires the application model to be a domain model whose current project is
            // graphical.
            IGraphicalProject graphicalProject = (this.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IGraphicalProject;
            // The id is 0 when the definition has no symbology name or no definition carries that
            // label.
            int symbologyDefinitionID = GetSymbologyDefinitionID(mavDef.SymbologyDefinition, graphicalProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager);

            return new XMLMapViewReportSection("MapView", mavDef.SectionTitle, graphicalProject, generator, mavDef.GetScenarioID(), mavDef.MapView.LowerLeftX, mavDef.MapView.LowerLeftY, mavDef.MapView.UpperRightX, mavDef.MapView.UpperRightY, mavDef.WidthOfPageFactor, mavDef.TimeStepIndex, GetMetafileFromBoundsCallback,
                 GetAlignment(mavDef.Alignment), symbologyDefinitionID, mavDef.UseBorder);
        }

        /// <summary>
        /// Right and Center map directly, and Left or any unlisted value becomes Left.
        /// </summary>
        protected ReportTextAlignment GetAlignment(ReportingAlignment reportingAlignment)
        {
            switch (reportingAlignment)
            {
                case ReportingAlignment.Right:
                    return ReportTextAlignment.Right;
                case ReportingAlignment.Center:
                    return ReportTextAlignment.Center;
                case ReportingAlignment.Left:
                default:
                    return ReportTextAlignment.Left;
            }
        }

        /// <summary>
        /// Scans the definitions in order and returns the ID of the first whose Label equals the
        /// name exactly, so matching is case-sensitive and duplicate labels resolve to the earliest
        /// one.
        /// </summary>
        private int GetSymbologyDefinitionID(string name, SymbologyDefinitionsManager symbologyDefinitionsManager)
        {
            if (string.IsNullOrEmpty(name))
                return 0;

            foreach (SymbologyDefinition sd in symbologyDefinitionsManager.Elements())
            {
                if (sd.Label == name)
                    return sd.ID;
            }
            return 0;
        }

        private GetMetafileFromBoundsCallback GetMetafileFromBoundsCallback { get; set; }
    }
}
