/*
 * A field type for calculation options that reads and writes a compute-center visibility flag
 * through its broker and builds its own collection children and enumerated members. The element
 * type given at construction is returned as an INumericalEngineType, so it must implement that
 * interface or the getter throws InvalidCastException.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public class CalculationOptionsFieldType : ModelingElementFieldTypeBase, ICalculationOptionsFieldType
    {
        #region ICalculationOptionsFieldType Members

        public INumericalEngineType NumericalEngineType
        {
            get { return (INumericalEngineType)IModelingElementType; }
        }

        public bool ShowInComputeCenter
        {
            // The broker is cast to ICalculationOptionsFieldTypeDataBroker on each access, so a
            // broker without that interface makes both the getter and the setter throw
            // InvalidCastException.
            get { return ((ICalculationOptionsFieldTypeDataBroker)ModelingElementFieldTypeDataBroker).GetShowInComputeCenter(Id); }
            set { ((ICalculationOptionsFieldTypeDataBroker)ModelingElementFieldTypeDataBroker).SetShowInComputeCenter(Id, value); }
        }

        #endregion

        public CalculationOptionsFieldType(int id, IModelingElementFieldTypeDataBroker dataBroker,
            IModelingElementType imodelingElementType, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
            :base(id, dataBroker, imodelingElementType, parentEnumeratedTypeMember, parentCollectionFieldType)
        {
        }

        /// <summary>
        /// Collection children are generic modeling element field types that share this type's
        /// broker and element type, with the given enumerated and collection parents passed through
        /// unchanged.
        /// </summary>
        protected override IFieldType NewCollectionFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent)
        {
            return new GenericModelingElementFieldType(fieldTypeId, ModelingElementFieldTypeDataBroker, IModelingElementType, parentEnumeratedTypeMember, collectionFieldTypeParent);
        }

        protected override IEnumeratedTypeMember NewEnumeratedTypeMember(int id, IFieldType parentFieldType)
        {
            // Members use the support element enumerated member broker.
            return new GenericModelingElementEnumeratedTypeMember(id,
                TypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker,
                parentFieldType,
                this.ElementTypeID,
                this.ModelingElementType,
                this.IModelingElementType);
        }
    }
}
