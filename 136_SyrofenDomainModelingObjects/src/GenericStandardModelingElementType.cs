/*
 * A modeling element type that chooses which field type class to create whenever its base class
 * asks for a field type by ID.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericStandardModelingElementType : StandardModelingElementTypeBase
    {
        #region Functions

        protected override IFieldType NewModelingElementFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
        {
            // The element type that owns the field, looked up by field ID through the field type
            // broker, picks the class. Calculation options fields get CalculationOptionsFieldType,
            // and any other element type falls through to GenericModelingElementFieldType. Both
            // receive the same ID, broker, owner and parent arguments.
            ModelingElementType modElemType = ModelingElementFieldTypeDataBroker.ModelingElementType(fieldTypeId);
            if (modElemType == ModelingElementType.CalculationOptions)
                return new CalculationOptionsFieldType(fieldTypeId, ModelingElementFieldTypeDataBroker, this, parentEnumeratedTypeMember, parentCollectionFieldType);
            // default catch all
            return new GenericModelingElementFieldType(fieldTypeId, ModelingElementFieldTypeDataBroker, this, parentEnumeratedTypeMember, parentCollectionFieldType);
        }
        #endregion

        #region Constructors

        public GenericStandardModelingElementType(ITypeDataBroker dataBroker, IDomainDataSetType domainDataSetType, ModelingElementType modelingElementType)
            : base(dataBroker, domainDataSetType, modelingElementType)
        {
        }
        #endregion
    }
    #endregion
}
