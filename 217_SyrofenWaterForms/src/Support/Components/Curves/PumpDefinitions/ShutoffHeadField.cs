/*
 * Supplies a pump's shutoff head that is either read from the stored shutoff head field or, when
 * the element's pump definition type is the design-point type, derived as four thirds of the
 * design head. Three wrapped fields are shared: the pump definition type field chooses the case
 * for each element id, the design head field supplies the base value, and the shutoff head field
 * supplies every other member and value. Reads, writes, labels and units all pass straight to the
 * shutoff head field, so only GetDoubleValue and GetValue can give a derived number.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    // This class represents a field that retrieves the value for the value if there is 
    // one, if not it derives its values based on the design value and the pump target ratio.
    public class ShutoffHeadField : IUnitizedField, IEditField
    {
        private IUnitizedField m_fieldShutoffHeadField;
        private IField m_fieldPumpDefinitionTypeField;
        private IUnitizedField m_fieldDesignHeadField;

        public ShutoffHeadField( IUnitizedField shutoffHeadField, IField pumpDefinitionTypeField, IUnitizedField designHeadField )
        {
            m_fieldShutoffHeadField = shutoffHeadField;
            m_fieldPumpDefinitionTypeField = pumpDefinitionTypeField;
            m_fieldDesignHeadField = designHeadField;
        }
        #region IUnitizedField Members

        public double GetDoubleValue( int id )
        {
            // The ratio 1/3 becomes the multiplier 1 + 1/3; for example, a design head of 90 gives
            // a shutoff head of 90 × 1.3333 = 120 in the same unit.
            double minHeadRatioFactor = 0.3333333333333333;

            // Elements that are not of the design-point type return their stored shutoff head
            // unchanged.
            if ( !ComputeValue( id ) )
                return ShutoffHead.GetDoubleValue( id );

            double volumeFactor = 1 + minHeadRatioFactor;
            // The design head is read in this field's working unit, so the result carries that unit.
            Syrofen.Support.Units.UnitConversionManager.UnitIndex designUnit = DesignHead.WorkingUnitIndex;
            // The design head field is shared, so its unit is swapped only for this read and put
            // back in the finally block, even if the read throws, so that other users still see
            // their own unit.
            DesignHead.WorkingUnitIndex = ShutoffHead.WorkingUnitIndex;
            try
            {
                return DesignHead.GetDoubleValue( id ) * volumeFactor;
            }
            finally
            {
                DesignHead.WorkingUnitIndex = designUnit;
            }
        }

        /// <summary>
        /// Boxes the possibly derived double, so object readers get the same value as
        /// GetDoubleValue.
        /// </summary>
        public object GetValue( int id )
        {
            return GetDoubleValue( id );
        }

        /// <summary>
        /// Reads the wrapped shutoff head field directly, so these dictionaries hold stored values
        /// and not derived ones.
        /// </summary>
        public System.Collections.IDictionary GetValues( HmIDCollection ids )
        {
            return ShutoffHead.GetValues( ids );
        }

        public System.Collections.IDictionary GetValues()
        {
            return ShutoffHead.GetValues();
        }

        /// <summary>
        /// Writes go to the stored shutoff head field, so a derived value is not overwritten by
        /// them.
        /// </summary>
        public void SetValues( SetValuesOperation operation, object value )
        {
            ((IEditField)ShutoffHead).SetValues( operation, value );
        }

        public void SetValue( int id, object value )
        {
            ((IEditField)ShutoffHead).SetValue( id, value );
        }

        public int Id
        {
            get { return ShutoffHead.Id; }
        }

        public string Notes
        {
            get
            {
                return ShutoffHead.Notes;
            }
            set
            {
                ShutoffHead.Notes = value;
            }
        }

        public string Category
        {
            get
            {
                return ShutoffHead.Category;
            }
            set
            {
                ShutoffHead.Category = value;
            }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return ShutoffHead.WorkingUnitIndex; }
            set { ShutoffHead.WorkingUnitIndex = value; }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return ShutoffHead.StorageUnitIndex; }
        }

        #endregion

        #region IField Members

        public string Name
        {
            get { return ShutoffHead.Name; }
        }

        public FieldDataType FieldDataType
        {
            get { return ShutoffHead.FieldDataType; }
        }

        public string Label
        {
            get
            {
                return ShutoffHead.Label;
            }
            set
            {
                ShutoffHead.Label = value;
            }
        }

        public object DefaultValue
        {
            get
            {
                return ((IEditField)ShutoffHead).DefaultValue;
            }
        }

        #endregion

        // Computed if 1.
        private bool ComputeValue( int id )
        {
            // The field's object value is cast to the enum, so it must hold a value convertible to
            // PumpDefinitionTypeEnum for this element.
            return (PumpDefinitionTypeEnum)(PumpDefinitionType.GetValue( id )) == PumpDefinitionTypeEnum.DesignPointType;
        }

        private IUnitizedField ShutoffHead
        {
            get { return m_fieldShutoffHeadField; }
        }

        private IUnitizedField DesignHead
        {
            get { return m_fieldDesignHeadField; }
        }

        private IField PumpDefinitionType
        {
            get { return m_fieldPumpDefinitionTypeField; }
        }
    }
}
