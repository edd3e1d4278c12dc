/*
 * Reference node field whose values refer to elements of another type, and which exposes the
 * manager of that referenced type. Unlike GenericModelingElementReferenceField, it caches nothing,
 * so every read of ReferencedElementManager repeats the lookup.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    internal sealed class GenericReferenceNodeReferenceField : ReferenceNodeFieldBase, IReferenceField
    {
        #region Public Members:
        public IModelingElementManager ReferencedElementManager
        {
            get
            {
                return GetReferencedElementManager();
            }
        }
        #endregion


        #region Private Members:
        /// <summary>
        /// A support element type is resolved through SupportElementManager and any other element
        /// type through DomainElementManager, each by the type's Id.
        /// </summary>
        private IModelingElementManager GetReferencedElementManager()
        {
            IElementType elementType = FieldType.GetReferenceElementType();
            if (elementType is ISupportElementType)
            {
                return DomainDataSet.SupportElementManager(elementType.Id);
            }
            else
            {
                return DomainDataSet.DomainElementManager(elementType.Id);
            }
        }
        #endregion


        //Constructor:
        public GenericReferenceNodeReferenceField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryReferenceNodeField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, geometryReferenceNodeField)
        { }
    }    
}
