/*
 * Computes the slope of a Conduit element from Physical and geometry fields. GetValue checks the
 * element's SlopeParameters value. In StartInvertStopInvert mode it returns the invert drop
 * divided by the length; otherwise it returns the stored slope from the base field. The inner
 * fields are fetched in InitializeFields, which subclasses override to bind them to specific
 * alternatives through the protected setters. GetValues sends every key through the same
 * computation, so bulk reads agree with single reads.
 */
namespace Syrofen.Domain.ModelingObjects.Montana
{
    /// <summary>
    /// Represents the <c>Slope</c> alternative field on the <c>Conduit</c> element.
    /// </summary>    
    public class SlopeField : DomainElementUnitizedFieldBase
    {
        private Syrofen.Support.Support.IField m_fieldSlopeParameters;
        private Syrofen.Domain.IUnitizedField m_fieldUpstreamInvert;
        private Syrofen.Domain.IUnitizedField m_fieldDownstreamInvert;
        private Syrofen.Support.Support.IField m_fieldIsUserDefinedLength;
        private Syrofen.Domain.IUnitizedField m_fieldUserDefinedLength;
        private Syrofen.Domain.IUnitizedField m_fieldScaledLength;
        /// <summary>
        /// Must be set before InitializeFields runs, because InitializeFields toggles
        /// UseStandardField on it.
        /// </summary>
        private MontanaFieldManager m_fieldManager;

        public SlopeField( MontanaFieldManager fieldManager, IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker ) : base( domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker )
        {
            // This assignment must come first. A subclass override of InitializeFields also runs
            // from here, before the subclass constructor body.
            m_fieldManager = fieldManager;
            InitializeFields();
        }

        #region Methods

        public override double GetDoubleValue( int id )
        {
            // Requires GetValue to return a boxed double, which the computed slope always is; a
            // stored value of another type makes the cast throw.
            return ( double ) this.GetValue( id );
        }

        public override object GetValue( int elementID )
        {
            // Every SlopeParameters value other than StartInvertStopInvert takes the stored-slope
            // path.
            SlopeParametersEnum eSlopeParam = (SlopeParametersEnum)SlopeParametersField.GetValue(elementID);

            if (eSlopeParam == SlopeParametersEnum.StartInvertStopInvert)
            {
                return Compute(elementID);
            }
            else
            {// eSlopeParam.Slope
                return base.GetValue(elementID);
            }
        }

        public override System.Collections.IDictionary GetValues()
        {
            // Only the keys of the base result are kept, and each value is recomputed through
            // GetDoubleValue. Example: the base gives {7: 0.0}, and element 7 is in invert mode
            // with inverts 12.0 and 11.0 over a length of 100, so the result holds {7: 0.01}.
            System.Collections.IDictionary values = base.GetValues();
            System.Collections.IDictionary doubleValues = new System.Collections.Hashtable();

            System.Collections.IDictionaryEnumerator iter = values.GetEnumerator();
            while (iter.MoveNext())
            {
                doubleValues.Add(iter.Key, GetDoubleValue((int)iter.Key));
            }

            return doubleValues;
        }

        public override System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
        {
            // Same recomputation as GetValues(), limited to the IDs that the base returns for ids.
            System.Collections.IDictionary values = base.GetValues(ids);
            System.Collections.IDictionary doubleValues = new System.Collections.Hashtable();

            System.Collections.IDictionaryEnumerator iter = values.GetEnumerator();
            while (iter.MoveNext())
            {
                doubleValues.Add(iter.Key, GetDoubleValue((int)iter.Key));
            }

            return doubleValues;
        }

        /// <summary>
        /// The base lookup ignores alternativeID and asks for the plain Conduit element field;
        /// subclasses override it to look up alternative fields.
        /// </summary>
        protected virtual Syrofen.Support.Support.IField GetField( string fieldName, string alternativeTypeName, int alternativeID )
        {
            return DomainDataSet.FieldManager.DomainElementField( fieldName, alternativeTypeName, "Conduit" );
        }

        /// <summary>
        /// Every inner field comes from the Physical type except the scaled length, which comes
        /// from HmiDataSetGeometry.
        /// </summary>
        protected virtual void InitializeFields()
        {
            m_fieldSlopeParameters = GetField( "SlopeParameters", "Physical", 0 );
            // The flag is on only around the two invert lookups, and the finally turns it off even
            // when a lookup throws.
            FieldManager.UseStandardField = true;
            try
            {
                m_fieldUpstreamInvert = GetField( "Physical_UpstreamInvert", "Physical", 0 ) as Syrofen.Domain.IUnitizedField;
            }
            finally
            {
                FieldManager.UseStandardField = false;
            }
            FieldManager.UseStandardField = true;
            try
            {
                m_fieldDownstreamInvert = GetField( "Physical_DownstreamInvert", "Physical", 0 ) as Syrofen.Domain.IUnitizedField;
            }
            finally
            {
                FieldManager.UseStandardField = false;
            }
            m_fieldIsUserDefinedLength = GetField( "Physical_IsUserDefinedLength", "Physical", 0 );
            m_fieldUserDefinedLength = GetField( "Physical_UserDefinedLength", "Physical", 0 ) as Syrofen.Domain.IUnitizedField;
            m_fieldScaledLength = GetField( "HMIGeometryScaledLength", "HmiDataSetGeometry", 0 ) as Syrofen.Domain.IUnitizedField;
        }

        /// <summary>
        /// These setters let subclass InitializeFields overrides store the fields they looked up
        /// themselves.
        /// </summary>
        protected void SetSlopeParametersField( Syrofen.Support.Support.IField slopeParameters )
        {
            m_fieldSlopeParameters = slopeParameters;
        }

        protected void SetUpstreamInvertField( Syrofen.Domain.IUnitizedField upstreamInvert )
        {
            m_fieldUpstreamInvert = upstreamInvert;
        }

        protected void SetDownstreamInvertField( Syrofen.Domain.IUnitizedField downstreamInvert )
        {
            m_fieldDownstreamInvert = downstreamInvert;
        }

        protected void SetIsUserDefinedLengthField( Syrofen.Support.Support.IField isUserDefinedLength )
        {
            m_fieldIsUserDefinedLength = isUserDefinedLength;
        }

        protected void SetUserDefinedLengthField( Syrofen.Domain.IUnitizedField userDefinedLength )
        {
            m_fieldUserDefinedLength = userDefinedLength;
        }

        protected void SetScaledLengthField( Syrofen.Domain.IUnitizedField scaledLength )
        {
            m_fieldScaledLength = scaledLength;
        }

        /// <summary>
        /// Slope is (upstream invert - downstream invert) / length, so a higher upstream invert
        /// gives a positive slope. Example: inverts 105.0 and 104.0 with a length of 50 give 0.02.
        /// </summary>
        protected virtual double Compute(int elementID)
        {
            double length = GetLength(elementID);

            // A length within 1e-9 of zero returns NaN instead of dividing, so the result is never
            // an infinity.
            if (Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance(length, 0, 1e-9))
            {
                return double.NaN;
            }

            return (UpstreamInvertField.GetDoubleValue(elementID) - DownstreamInvertField.GetDoubleValue(elementID)) / length;
        }

        /// <summary>
        /// Uses the user-defined length when the element's IsUserDefinedLength value is true, and
        /// the scaled geometry length otherwise; the flag must be a boxed bool.
        /// </summary>
        private double GetLength(int elementID)
        {
            if ((bool)IsUserDefinedLength.GetValue(elementID))
            {
                return UserDefinedLengthField.GetDoubleValue(elementID);
            }
            return ScaledLengthField.GetDoubleValue(elementID);
        }
        #endregion

        #region Properties

        protected Syrofen.Support.Support.IField SlopeParametersField
        {
            get
            {
                return m_fieldSlopeParameters;
            }
        }

        protected Syrofen.Domain.IUnitizedField UpstreamInvertField
        {
            get
            {
                return m_fieldUpstreamInvert;
            }
        }

        protected Syrofen.Domain.IUnitizedField DownstreamInvertField
        {
            get
            {
                return m_fieldDownstreamInvert;
            }
        }

        protected Syrofen.Support.Support.IField IsUserDefinedLength
        {
            get
            {
                return m_fieldIsUserDefinedLength;
            }
        }

        protected Syrofen.Domain.IUnitizedField UserDefinedLengthField
        {
            get
            {
                return m_fieldUserDefinedLength;
            }
        }

        protected Syrofen.Domain.IUnitizedField ScaledLengthField
        {
            get
            {
                return m_fieldScaledLength;
            }
        }

        /// <summary>
        /// The MontanaFieldManager passed to the constructor; the base GetField looks fields up
        /// through DomainDataSet.FieldManager instead.
        /// </summary>
        protected MontanaFieldManager FieldManager
        {
            get
            {
                return m_fieldManager;
            }
        }
        #endregion
    }
}
