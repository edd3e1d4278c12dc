using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Represents a generic support element type.  The generic support element type type defines characteristics for all support elements, specialized support
    /// element types simply override methods defined in this class.  General elements themselves, always have a type of this class,
    /// as opposed to a specialized type.
    /// </summary>
    internal sealed class GenericSupportElementType : SupportElementTypeBase
    {
        #region Constructors

        /// <summary>
        /// All arguments go to SupportElementTypeBase unchanged.
        /// </summary>
        public GenericSupportElementType(int id, ISupportElementTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType) : 
            base(id, dataBroker, domainDataSetType) { }
        #endregion

        /// <summary>
        /// Constructs new instance of a ISupportElementFieldType.  This enables this class and all base classes within an assembly to construct
        /// objects of the appropriate return type.
        /// </summary>
        /// <param name="id">ID associated with the new field type object</param>
        /// <returns>The newly created IFieldType object.</returns>
        protected override ISupportElementFieldType NewSupportElementFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
        {
            // Passes this type as the owner, so each new field type reports this instance as its
            // SupportElementType and uses this type's field type broker.
            return new GenericSupportElementFieldType(id, SupportElementFieldTypeDataBroker, this, parentEnumeratedTypeMember, parentCollectionFieldType);
        }
    }
}
