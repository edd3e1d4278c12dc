/*
 * Adds a read-only response ID to the scenario graph series model; IResponseGraphModel returns
 * this type when a series is looked up by scenario and response ID.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "<Pending>")]
    public interface IResponseGraphSeriesModel : IScenarioGraphSeriesModel
    {
        int ResponseID { get; }
    }
}
