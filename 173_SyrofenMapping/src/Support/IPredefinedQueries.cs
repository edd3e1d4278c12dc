/*
 * Runs a drawing query over a project, returning matching ids and an error message through out,
 * with message and progress handlers passed in. Also maps a query shape type id, such as AllNodes
 * or AllLinks, to domain element type ids for a data set.
 */
using Syrofen.Support.Support;
using Haframework = Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using SupportUser = Syrofen.Support.User;


namespace Syrofen.Mapping.Support
{
    public interface IPredefinedQueries
    {
        // for use by the drawing code.
        HmIDCollection ExecuteQuery(DrawingQueryType queryType, IDomainProject project,
            IQueryParameter[] queryParameters,
            SupportUser.IMessageHandler messageHandler, SupportUser.IProgressIndicator progressIndicator,
            out string errorMessage);

        int[] GetDomainElementTypeIdsForQueryParameterElementShapeTypeId(
                QueryParameterElementShapeTypeId customDuplicateLabelsTypeId, IDomainDataSet idomainDataSet);
    }
}
