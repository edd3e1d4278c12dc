/*
 * Returns a conduit's upstream invert. When the slope parameters choose StopInvertSlope, the value
 * is computed as the downstream invert plus length times slope; otherwise the stored value comes
 * from the base field. The constructor looks up the related conduit fields once. Subclasses can
 * replace them through GetField or the setter methods. Length is the user-defined length when that
 * flag is set, and otherwise the scaled geometry length.
 */
namespace Syrofen.Domain.ModelingObjects.Montana
{
    #region Using Directives

    using System.Collections;
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Support;

    #endregion
    public class UpstreamInvertField : DomainElementUnitizedFieldBase
    {
        #region Constructors and Dispose

        /// <summary>
        /// m_fieldManager is stored before InitializeFields, which toggles UseStandardField on it.
        /// Because InitializeFields is virtual and called here, an override runs before a subclass
        /// constructor body.
        /// </summary>
        public UpstreamInvertField(MontanaFieldManager fieldManager, IDomainDataSet domainDataSet, 
            IFieldType fieldType, IDomainElementType domainElementType,
            DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            m_fieldManager = fieldManager;
            InitializeFields();
        }
        #endregion

        #region Public Methods

        public override double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }

        /// <summary>
        /// Only StopInvertSlope triggers the computation; every other setting returns the stored
        /// value.
        /// </summary>
        public override object GetValue(int elementID)
        {
            var slopeParameters = (SlopeParametersEnum)SlopeParametersField.GetValue(elementID);

            if (slopeParameters == SlopeParametersEnum.StopInvertSlope)
            {
                return Compute(elementID);
            }

            return base.GetValue(elementID);
        }

        /// <summary>
        /// Only the keys from the base result are used. Each value is recomputed through
        /// GetDoubleValue, so computed inverts replace stored ones.
        /// </summary>
        public override IDictionary GetValues()
        {
            IDictionary values = base.GetValues();
            IDictionary returnValue = new Hashtable();

            var valueEnumerator = values.GetEnumerator();

            while (valueEnumerator.MoveNext())
            {
                returnValue.Add(valueEnumerator.Key, GetDoubleValue((int)valueEnumerator.Key));
            }

            return returnValue;
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary values = base.GetValues(ids);
            IDictionary returnValue = new Hashtable();

            var valueEnumerator = values.GetEnumerator();

            while (valueEnumerator.MoveNext())
            {
                returnValue.Add(valueEnumerator.Key, GetDoubleValue((int)valueEnumerator.Key));
            }

            return returnValue;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The lookup uses only the field name and the Conduit element type.
        /// </summary>
        protected virtual IField GetField(string fieldName, string alternativeTypeName, int alternativeID)
        {
            return DomainDataSet.FieldManager.DomainElementField(fieldName, alternativeTypeName, "Conduit");
        }

        protected virtual void InitializeFields()
        {
            m_fieldSlopeParameters = GetField("SlopeParameters", "Physical", 0);

            // The flag is reset in finally, so a failed lookup cannot leave it on for other users
            // of the field manager.
            FieldManager.UseStandardField = true;
            try
            {
                m_fieldSlope = GetField("Physical_Slope", "Physical", 0) as IUnitizedField;
            }
            finally
            {
                FieldManager.UseStandardField = false;
            }

            FieldManager.UseStandardField = true;
            try
            {
                m_fieldDownstreamInvert = GetField("Physical_DownstreamInvert", "Physical", 0) as IUnitizedField;
            }
            finally
            {
                FieldManager.UseStandardField = false;
            }

            m_fieldIsUserDefinedLength = GetField("Physical_IsUserDefinedLength", "Physical", 0);
            m_fieldUserDefinedLength = GetField("Physical_UserDefinedLength", "Physical", 0) as IUnitizedField;
            m_fieldScaledLength = GetField("HMIGeometryScaledLength", "HmiDataSetGeometry", 0) as IUnitizedField;
        }

        /// <summary>
        /// These setters let subclasses supply their own source fields in place of the ones found
        /// by InitializeFields.
        /// </summary>
        protected void SetSlopeParametersField(IField slopeParameters)
        {
            this.m_fieldSlopeParameters = slopeParameters;
        }
        protected void SetSlopeField(IUnitizedField slope)
        {
            m_fieldSlope = slope;
        }
        protected void SetDownstreamInvertField(IUnitizedField downstreamInvert)
        {
            m_fieldDownstreamInvert = downstreamInvert;
        }
        protected void SetIsUserDefinedLengthField(IField isUserDefinedLength)
        {
            m_fieldIsUserDefinedLength = isUserDefinedLength;
        }
        protected void SetUserDefinedLengthField(IUnitizedField userDefinedLength)
        {
            m_fieldUserDefinedLength = userDefinedLength;
        }
        protected void SetScaledLengthField(IUnitizedField scaledLength)
        {
            m_fieldScaledLength = scaledLength;
        }

        /// <summary>
        /// Each field is read in its current working unit. For example, a downstream invert of
        /// 100.0, a length of 200 and a slope of 0.01 give 102.0.
        /// </summary>
        protected virtual double Compute(int elementID)
        {
            return DownstreamInvertField.GetDoubleValue(elementID) + GetLength(elementID) * SlopeField.GetDoubleValue(elementID);
        }

        private double GetLength(int elementID)
        {
            // The flag's value is cast straight to bool.
            if ((bool)IsUserDefinedLength.GetValue(elementID))
            {
                return UserDefinedLengthField.GetDoubleValue(elementID);
            }

            return ScaledLengthField.GetDoubleValue(elementID);
        }

        #endregion

        #region Unprotected Fields

        IField m_fieldSlopeParameters;
        IUnitizedField m_fieldSlope;
        IUnitizedField m_fieldDownstreamInvert;

        IField m_fieldIsUserDefinedLength;
        IUnitizedField m_fieldUserDefinedLength;
        IUnitizedField m_fieldScaledLength;

        private MontanaFieldManager m_fieldManager;
        #endregion

        #region Properties

        protected IField SlopeParametersField
        {
            get { return m_fieldSlopeParameters; }
        }
        protected IUnitizedField SlopeField
        {
            get { return m_fieldSlope; }
        }
        protected IUnitizedField DownstreamInvertField
        {
            get { return m_fieldDownstreamInvert; }
        }
        protected IField IsUserDefinedLength
        {
            get { return m_fieldIsUserDefinedLength; }
        }
        protected IUnitizedField UserDefinedLengthField
        {
            get { return m_fieldUserDefinedLength; }
        }
        protected IUnitizedField ScaledLengthField
        {
            get { return m_fieldScaledLength; }
        }

        protected MontanaFieldManager FieldManager
        {
            get { return m_fieldManager; }
        }
        #endregion
    }
}
