/*
 * Edit field whose values refer to elements of another element type, and which exposes the manager
 * for that referenced type. The manager is looked up on the first read of ReferencedElementManager
 * and then cached in a private field.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    
    internal sealed class GenericModelingElementReferenceField : ModelingElementEditFieldBase, IReferenceField
    {
        #region Public/Internal:
        public IModelingElementManager ReferencedElementManager
        {
            get
            {
                // The cache is tested against null, so a lookup that returns null is tried again
                // on the next read.
                if (referencedElementManager == null)
                {
                    referencedElementManager = GetReferencedElementManager();
                }
                return referencedElementManager;
            }
        }
        #endregion


        #region Private:
        /// <summary>
        /// The referenced element type from the field type decides where the manager comes from.
        /// Support element types use SupportElementManager and every other type uses
        /// DomainElementManager, both keyed by the type's Id.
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

        /// <summary>
        /// Stays null until the first read of ReferencedElementManager fills it.
        /// </summary>
        IModelingElementManager referencedElementManager = null;
        #endregion


        //Constructor:
        public GenericModelingElementReferenceField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, attributeType, modelingElementManagerDataBroker)
        { }
    }    
}
