/*
 * Exponent field for infiltration support elements that keeps an element's infiltration rate
 * unchanged in its working unit when the exponent is edited. When the support object reports that
 * a conversion is needed, SetValue reads the rate, stores the new exponent and writes the same
 * rate back. Otherwise it only stores the value.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class SupportInfiltrationKexpField : SupportElementUnitizedFieldBase
    {
        private InfiltrationFieldsSupportObject _InfiltrationSupportObject;
        private IEditField _InfiltrationRateField;

        public SupportInfiltrationKexpField(
            NumericFormatter infiltrationPerDepth,
            IDomainDataSet dataSet,
            IFieldType attributeType,
            ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base( dataSet, attributeType, supportElementManagerDataBroker )
        {
            // Built from the per-depth formatter; its IsConversionNecessary result decides which
            // SetValue path runs.
            _InfiltrationSupportObject = new InfiltrationFieldsSupportObject( infiltrationPerDepth );
        }

        public override void SetValue( int elementID, object value )
        {
            if ( _InfiltrationSupportObject.IsConversionNecessary() )
            {
                double originalKExp = ( double ) GetValue( elementID );
                // The rate field is fetched again on every such set, with
                // CentimeterPerHourPerMeterToKexp as its working unit.
                InitializeField( elementID );
                // Read before the exponent changes, so it holds the rate as it stood under the old
                // exponent.
                double infiltrationRate = ( double ) _InfiltrationRateField.GetValue( elementID );
                base.SetValue( elementID, value );
                // Written back after the new exponent is stored, so the rate keeps the number it
                // had in the working unit before the edit.
                _InfiltrationRateField.SetValue( elementID, infiltrationRate );
            }
            else
            {
                // no conversion necessary, use generated code
                base.SetValue( elementID, value );
            }
        }

        /// <summary>
        /// Initialize the field transactions for infiltration rate, 
        /// for the unit conversion that occurs when cprj is changed from Us to Metric
        /// </summary>
        private void InitializeField( int elementID )
        {
            _InfiltrationRateField = ( IEditField ) DomainDataSet.FieldManager.SupportElementField(
                "InfiltrationHeadDepthType_InfiltrationRate",
                121 );
            ( ( IUnitizedField ) _InfiltrationRateField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.CentimeterPerHourPerMeterToKexp;
        }
    }
}
