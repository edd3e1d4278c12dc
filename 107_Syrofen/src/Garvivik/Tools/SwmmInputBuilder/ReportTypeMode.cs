/*
 * Report scope choice: every element, no element, or a selection set.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public enum ReportTypeMode
    {
        All,
        None,
        SelectionSet
    }
}
