/*
 * Gives the generic numerical engine type for engine members that have no dedicated class. Its one
 * override builds modeling element field types, choosing the concrete class from the modeling
 * element type the broker records for each field type id.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Generic INumericalEngineType implementation.
    /// This class provides support for "unknown" NML members,
    /// to better support application extensibility.
    /// </summary>
    internal sealed class GenericNumericalEngineType : NumericalEngineTypeBase
    {
        public GenericNumericalEngineType(int id, INumericalEngineTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType)
            : base(id, dataBroker, domainDataSetType)
        {
        }

        protected override IFieldType NewModelingElementFieldType(int fieldTypeId,
            IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
        {
            // The broker's record for the id decides the class. A CalculationOptions id gets
            // CalculationOptionsFieldType, and every other id gets
            // GenericModelingElementFieldType, with this engine type as the owner in both cases.
            ModelingElementType type = ModelingElementFieldTypeDataBroker.ModelingElementType( fieldTypeId );

			if( type == ModelingElementType.CalculationOptions )
			{
				return new CalculationOptionsFieldType( fieldTypeId, ModelingElementFieldTypeDataBroker,
					this, parentEnumeratedTypeMember, parentCollectionFieldType );
			}
			else
			{
				return new GenericModelingElementFieldType( fieldTypeId,
					ModelingElementFieldTypeDataBroker, this, parentEnumeratedTypeMember,
					parentCollectionFieldType );
			}
        }
      
    }
}
