using System.IO;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Reporting
{
    /// <summary>
    /// A graph drawn at a share of the page width, with the given aspect ratio ("width:height")
    /// and alignment.
    /// </summary>
    public class GraphReportSection : ReportSectionBase, IGraphableReportDefinitionSection
    {
        public GraphReportSection(IDomainProject domainProject, int scenarioID, string label, IGraphModel graphModel,
            double widthOfPageFactor, string aspectRatio, ReportingAlignment alignment)
            : base(domainProject, scenarioID, SectionType.Graph)
        {
            m_label = label;
            GraphModel = graphModel;
            WidthOfPageFactor = widthOfPageFactor;
            Alignment = alignment;
            // The reader has already replaced a ratio that is not two integers with "3:2".
            string[] tokens = aspectRatio.Split(':');
            AspectRatioWidth = int.Parse(tokens[0]);
            AspectRatioHeight = int.Parse(tokens[1]);
        }

        public override string SectionTitle
        {
            get { return m_label; }
        }

        public IGraphModel GraphModel { get; private set; }
        public double WidthOfPageFactor { get; private set; }
        public int AspectRatioWidth { get; private set; }
        public int AspectRatioHeight { get; private set; }
        public ReportingAlignment Alignment { get; private set; }

        /// <summary>
        /// The settings the graph was saved with; graphs that are no stored graph have none.
        /// </summary>
        public Stream GraphSettings
        {
            get
            {
                DomainGraphModel domainGraph = GraphModel as DomainGraphModel;
                return domainGraph == null ? null : domainGraph.GraphElement.SettingsStream;
            }
        }

        private string m_label;
    }
}
