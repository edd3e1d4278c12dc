/*
 * Adds reference behaviour to a collection field by finding the manager for the referenced element
 * type on first use and keeping it. Support element types are resolved through the data set's
 * support element manager, and all other types through its domain element manager, both by the
 * type's Id.
 */
using System.Data;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class CollectionReferenceFieldBase:CollectionFieldBase, IReferenceField
    {
        private IModelingElementManager referencedElementManager;

        public CollectionReferenceFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager)
            : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
        {
        }

        #region Reference Field Properties and Methods

        public IModelingElementManager ReferencedElementManager
        {
            get
            {
                // A null result is not remembered, so the lookup runs again on the next access.
                if (referencedElementManager == null) { referencedElementManager = GetReferencedElementManager(); }
                return referencedElementManager;
            }
        }

        private IModelingElementManager GetReferencedElementManager()
        {
            IElementType referenceElementType = FieldType.GetReferenceElementType();

            return referenceElementType is ISupportElementType ? DomainDataSet.SupportElementManager(referenceElementType.Id) : DomainDataSet.DomainElementManager(referenceElementType.Id);
        }
        #endregion
    }
}
