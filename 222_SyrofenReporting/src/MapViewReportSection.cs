/*
 * Holds the settings for drawing one named view into a report: the view, a symbology definition
 * name, the share of page width, alignment, border and time step index. The values are fixed at
 * construction and read-only.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// A named view of the drawing, drawn with a symbology definition at a time step.
    /// </summary>
    public class MapViewReportSection : ReportSectionBase, IMapViewReportDefinitionSection
    {
        public MapViewReportSection(IDomainProject domainProject, int scenarioID, NamedViewElement mapView, string symbologyDefinition,
            double widthOfPageFactor, ReportingAlignment alignment, bool useBorder, int timeStepIndex, int timeInSeconds)
            : base(domainProject, scenarioID, SectionType.MapView)
        {
            MapView = mapView;
            SymbologyDefinition = symbologyDefinition;
            WidthOfPageFactor = widthOfPageFactor;
            Alignment = alignment;
            UseBorder = useBorder;
            TimeStepIndex = timeStepIndex;
        }

        public override string SectionTitle
        {
            // Read on each access, so the title shows the view's current label in the localized
            // format.
            get { return TextManager.Current["hr_MapViewLabel", MapView.Label]; }
        }

        public int GetScenarioID()
        {
            // Returns the scenario id given to the base constructor.
            return ScenarioID;
        }

        public NamedViewElement MapView { get; private set; }
        public string SymbologyDefinition { get; private set; }
        public double WidthOfPageFactor { get; private set; }
        public ReportingAlignment Alignment { get; private set; }
        public bool UseBorder { get; private set; }
        public int TimeStepIndex { get; private set; }
    }
}
