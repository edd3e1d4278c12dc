/*
 * A report section that holds a graph, with an optional custom width and height, scaling, legends,
 * saved graph settings as a memory stream, and a refreshed event.
 */
using System.IO;

namespace Syrofen.Framework.Support
{
    public interface IGraphReportSection : IReportSection
    {
        bool CustomSize { get; set; }
        int GraphWidth { get; set; }
        int GraphHeight { get; set; }
        bool Scale { get; set; }

        MemoryStream GraphSettings { get; set; }
        bool UseLegends { get; set; }

        event GraphRefreshedEventHandler GraphRefreshed;
    }
}
