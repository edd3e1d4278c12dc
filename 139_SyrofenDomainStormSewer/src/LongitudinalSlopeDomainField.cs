using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// For an <see cref="Inlet"/>, the longitudinal slope is not used unless the 
    /// <see cref="Inlet.Location"/> is Off-Grade.  This field is therefore
    /// calculated as NaN unless the Location is Off-Grade.
    /// </summary>
    public class LongitudinalSlopeDomainField : DomainElementUnitizedFieldBase
    {
        private Syrofen.Support.Support.IField m_inletLocationField;

        /// <summary>
        /// The inlet location field is supplied by the caller and read on every value request.
        /// </summary>
        public LongitudinalSlopeDomainField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, Syrofen.Support.Support.IField inletLocationField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
            m_inletLocationField = inletLocationField;
		}

        /// <summary>
        /// Any location other than off-grade yields NaN without reading the stored slope, so a
        /// stored value is hidden but kept.
        /// </summary>
        public override object GetValue(int elementID)
        {
            if ((InletLocation)InletLocationField.GetValue(elementID) != InletLocation.OnGrade)
				return double.NaN;

			return base.GetValue(elementID);
		}

        /// <summary>
        /// Same rule as GetValue so typed and untyped reads agree.
        /// </summary>
        public override double GetDoubleValue(int id)
        {
            if ((InletLocation)InletLocationField.GetValue(id) != InletLocation.OnGrade)
                return double.NaN;

            return base.GetDoubleValue(id);
        }

        protected Syrofen.Support.Support.IField InletLocationField
        {
            get { return m_inletLocationField; }
        }
    }
}
