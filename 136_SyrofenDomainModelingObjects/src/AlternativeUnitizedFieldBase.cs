/*
 * Reads and writes field data scoped to one selected alternative. Callers set ActiveAlternativeID,
 * and both AlternativeRecord and the AlternativeID override read that stored value.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;


namespace Syrofen.Domain.ModelingObjects
{
    public abstract class AlternativeUnitizedFieldBase : DomainElementUnitizedFieldBase, IAlternativeField
    {
        /// <summary>
        /// Holds 0 until ActiveAlternativeID is set, and the setter stores any value unchecked.
        /// </summary>
        int alternativeID;
        /// <summary>
        /// gets or sets alternative
        /// </summary>
        public int ActiveAlternativeID
        {
            get
            {
                return alternativeID;
            }
            set
            {
                alternativeID = value;
            }
        }

        public override Syrofen.Domain.IAlternativeRecord AlternativeRecord()
        {
            // The alternative is looked up by the stored ID within this field's alternative type,
            // and the cast throws InvalidCastException if the element is not an IAlternative.
            IAlternative alt = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            // Selects that alternative's record for this field's domain element type.
            return alt.AlternativeRecord(DomainElementType.Id);
        }
        
        public AlternativeUnitizedFieldBase(
            IDomainDataSet domainDataSet,
            IFieldType fieldType, 
            IDomainElementType domainElementType,
            IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base( domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        /// <summary>
        /// Returns the same stored ID, so both lookups use one alternative.
        /// </summary>
        protected override int AlternativeID()
        {
            return this.ActiveAlternativeID;
        }
    }
}
