/*
 * A sealed selection set manager that adds no members. Its constructor passes the data set and
 * selection set broker straight to SelectionSetManagerBase.
 */
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericSelectionSetManager : SelectionSetManagerBase
    {

        #region Constructors

        public GenericSelectionSetManager(IDomainDataSet domainDataSet, ISelectionSetManagerDataBroker selectionSetManagerDataBroker)
            : base(domainDataSet, selectionSetManagerDataBroker)
        {
        }

        #endregion
    }
    #endregion
}
