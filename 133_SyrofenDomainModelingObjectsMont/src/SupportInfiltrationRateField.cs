/*
 * Infiltration rate field whose unit conversion depends on each element's exponent. Before every
 * get or set, it reads the element's exponent and assigns it to the KExp of the metric and US
 * per-depth units taken from UnitConversionManager.Current. It then defers to the base field, so
 * the read or write works with that element's exponent.
 */
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class SupportInfiltrationRateField : SupportElementUnitizedFieldBase
    {
        private InfiltrationPerUnitDepthUnit _metricUnit;
        private InfiltrationPerUnitDepthUnit _usUnit;
        private IUnitizedField _KExpField;

        public SupportInfiltrationRateField(
            IDomainDataSet dataSet,
            IFieldType attributeType,
            ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base( dataSet, attributeType, supportElementManagerDataBroker )
        {
            // Both units are looked up once; their KExp is rewritten for each element before use.
            _metricUnit = UnitConversionManager.Current.UnitAt( UnitConversionManager.UnitIndex.CentimeterPerHourPerMeterToKexp ) as InfiltrationPerUnitDepthUnit;
            _usUnit = UnitConversionManager.Current.UnitAt( UnitConversionManager.UnitIndex.InchesPerHourPerFeetToKexp ) as InfiltrationPerUnitDepthUnit;
        }

        public override object GetValue( int elementID )
        {
            // The exponent must be loaded before the base read, so the value is produced with this
            // element's exponent.
            InitializeUnitsForId( elementID );
            return base.GetValue( elementID );
        }

        public override void SetValue( int elementID, object value )
        {
            InitializeUnitsForId( elementID );
            base.SetValue( elementID, value );
        }

        private void InitializeUnitsForId( int id )
        {
            // The exponent field is fetched again on every call.
            InitializeField( id );
            double kexp = _KExpField.GetDoubleValue( id );
            _metricUnit.KExp = kexp;
            // Both units get the same exponent, so either unit system works from it.
            _usUnit.KExp = kexp;
        }

        private void InitializeField( int id )
        {
            _KExpField = ( IUnitizedField ) DomainDataSet.FieldManager.SupportElementField(
                "InfiltrationHeadDepthType_Exponent",
                121 );
        }
    }
}
