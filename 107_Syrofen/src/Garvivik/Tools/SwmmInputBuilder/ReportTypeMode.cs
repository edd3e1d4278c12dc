using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Application;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Selects which elements are reported.
    /// </summary>
    public enum ReportTypeMode
    {
        All,
        None,
        SelectionSet
    }
}
