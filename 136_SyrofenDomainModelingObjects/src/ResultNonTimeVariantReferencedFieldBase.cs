/*
 * Non-time-variant result fields whose value is an existing element's ID, plus a sealed subclass
 * that only forwards its constructor. On the first read of ReferencedElementManager, the base
 * class finds which element manager holds the elements the field can refer to, then caches it. The
 * lookup chooses between the support element manager and the domain element manager by the kind of
 * the referenced element type, just as the time-variant referenced field does.
 */
using System.ComponentModel;

using Syrofen.Support.Support;

using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region ResultNonTimeVariantReferencedFieldBase

    /// <summary>
    /// Generic field for which the value is an existing element's ID
    /// </summary>
    public class ResultNonTimeVariantReferencedFieldBase : ResultNonTimeVariantFieldBase, IReferenceField
    {
        /// <summary>
        /// Cached result of GetReferencedElementManager; it stays null until the property is first
        /// read.
        /// </summary>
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
                // A null lookup result is not remembered, so the lookup runs again on the next
                // read.
                if (referencedElementManager == null)
                {
                    referencedElementManager = GetReferencedElementManager();
                }

                return referencedElementManager;
            }
        }

        #endregion

        #region Constructors

        public ResultNonTimeVariantReferencedFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) : 
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
        #endregion

        private IModelingElementManager GetReferencedElementManager()
        {
            IElementType referenceElementType = FieldType.GetReferenceElementType();

            // An ISupportElementType goes to the support element manager; any other element type
            // goes to the domain element manager, keyed by the same type Id.
            if (referenceElementType is ISupportElementType) { return DomainDataSet.SupportElementManager(referenceElementType.Id); }
            else { return DomainDataSet.DomainElementManager(referenceElementType.Id); }
        }
    }

    #endregion 

    #region GenericResultNonTimeVariantReferencedField

    /// <summary>
    /// Sealed, internal concrete type that adds nothing to ResultNonTimeVariantReferencedFieldBase.
    /// </summary>
    internal sealed class GenericResultNonTimeVariantReferencedField : ResultNonTimeVariantReferencedFieldBase
    {
        #region Constructors

        public GenericResultNonTimeVariantReferencedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
        #endregion
    }

    #endregion GenericResultNonTimeVariantReferencedField

}
