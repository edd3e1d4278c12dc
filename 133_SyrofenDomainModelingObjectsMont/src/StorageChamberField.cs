/*
 * Reference field that, whenever it is set to a support element ID, also copies that support
 * element's default spacing into the same element's row spacing field.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class StorageChamberField : DomainElementReferenceFieldBase
    {
        private IField _SupportDefaultSpacingField;
        private IEditField _DomainRowSpacingField;

        public StorageChamberField( IDomainDataSet dataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker ) : base( dataSet, fieldType, domainElementType, alternativeRecordDataBroker )
        {
            InitializeFields( dataSet );
        }

        /// <summary>
        /// Both helper fields are fetched once, and both use meters as their working unit, so the
        /// spacing passes through without a unit change.
        /// </summary>
        private void InitializeFields( IDomainDataSet dataSet )
        {
            _SupportDefaultSpacingField = dataSet.FieldManager.SupportElementField( "StorageChamber_DefaultSpacing", 124 );
            ( ( Syrofen.Domain.IUnitizedField ) _SupportDefaultSpacingField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;

            _DomainRowSpacingField = ( IEditField ) dataSet.FieldManager.DomainElementField( "StorageChamberSystemType_RowSpacing", 4, 7 );
            ( ( Syrofen.Domain.IUnitizedField ) _DomainRowSpacingField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
        }

        public override void SetValue( int elementID, object value )
        {
            // The reference is stored first. A null value clears it and leaves the row spacing as
            // it was. A non-null value must be a boxed int, because it is used as the support
            // element ID.
            base.SetValue( elementID, value );
            if ( value != null )
            {
                _DomainRowSpacingField.SetValue( elementID, _SupportDefaultSpacingField.GetValue( ( int ) value ) );
            }
        }
    }
}
