/*
 * Extends the graph model with response data: the list of response IDs, a response-mode flag, the
 * initially selected responses, the active response, and a series model looked up by scenario and
 * response ID.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "<Pending>")]
    public interface IResponseGraphModel : IGraphModel
    {
        List<int> ResponseIDs { get; }
        bool IsResponseMode { get; }
        List<int> GetInitiallySelectedResponses();
        int GetActiveResponseID();
        IResponseGraphSeriesModel GetGraphSeriesModelForResponseID(int scenarioID, int responseID);
    }
}
