/*
 * Time-variant result field whose value refers to another element, and which can return the
 * manager holding the elements it may refer to. That manager is looked up on the first read of
 * ReferencedElementManager and cached in a field for later reads.
 */
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultTimeVariantReferencedField

	internal sealed class GenericResultTimeVariantReferencedField : ResultTimeVariantFieldBase, IReferenceField
	{
        private IModelingElementManager referencedElementManager;

        #region Public members

        /// <summary>
        /// Gets the model element manager that contains the elements referenced by this field.
        /// </summary>
        [BrowsableAttribute(false)]
        public IModelingElementManager ReferencedElementManager
        {
            get 
            {
                // Null means the manager has not been looked up yet; if the lookup itself returns
                // null, it is repeated on each read.
                if (referencedElementManager == null)
                {
                    referencedElementManager = GetReferencedElementManager();
                }

                return referencedElementManager; 
            }
        }

        #endregion

		#region Constructors

        public GenericResultTimeVariantReferencedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, 
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,  IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
		#endregion
	
        private IModelingElementManager GetReferencedElementManager()
        {
            IElementType referenceElementType = FieldType.GetReferenceElementType();

            // Support element types are served by the support element manager and every other
            // element type by the domain element manager, both looked up by the referenced type's
            // Id.
            if (referenceElementType is ISupportElementType) { return DomainDataSet.SupportElementManager(referenceElementType.Id); }
            else { return DomainDataSet.DomainElementManager(referenceElementType.Id); }
        }
    }

    #endregion GenericResultTimeVariantReferencedField

}
