/*
 * Declares a manager for support elements of one type ID that adds elements from an engineering
 * reference, looks up fields by attribute name and builds cross-element field list managers.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    public interface ISupportElementManager : IModelingElementManager, IListManager, ISelectableManager
    {
        int SupportElementTypeID { get; }
        IField SupportElementField( string attributeName );
        int Add( IEngineeringReference engineeringReference );
        ICrossElementFieldListManager CrossElementFieldListManager( string collectionFieldName, SortContextCollection sortContexts, FilterContextCollection filterContexts );
    }
}
