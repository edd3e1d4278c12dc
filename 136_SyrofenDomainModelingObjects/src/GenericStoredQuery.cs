/*
 * A sealed stored query that adds no behaviour. The ID and type broker go straight to
 * StoredQueryBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericStoredQuery : StoredQueryBase
    {
        #region Constructors

        public GenericStoredQuery(int id, ITypeDataBroker dataBroker)
            : base(id, dataBroker)
        {
        }

        #endregion
    }
    #endregion
}
