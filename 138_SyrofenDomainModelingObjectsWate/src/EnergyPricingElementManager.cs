/*
 * Exposes the fields of energy pricing support elements as properties. Each getter looks its field
 * up through the base class's SupportElementField on first read and caches it in a backing field.
 * A setter replaces the cached field, and setting null makes the next read look it up again.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.DataObjects;

    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    public class EnergyPricingElementManager : SupportElementManagerBase
    {
        public EnergyPricingElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) { }

        /// <summary>
        /// Cache for the start time field; the ?? in the getter calls SupportElementField only
        /// while this is null.
        /// </summary>
        private IEditField m_startTimeField;
        public IEditField EnergyPricing_StartTimeField
        {
            // The explicit cast throws InvalidCastException if the field returned for this
            // constant is not an IEditField.
            get { return m_startTimeField ?? (m_startTimeField = (IEditField)this.SupportElementField(DomainFieldTypeConstants.EnergyPricing_EnergyPricingStartTime)); }
            set { m_startTimeField = value; }
        }


        private IEditField m_energyPriceCurveField;
        public IEditField EnergyPricing_EnergyPriceCurveField
        {
            // Unlike most of the other lookups, this one passes the field name as a string literal
            // rather than a DomainFieldTypeConstants value.
            get { return m_energyPriceCurveField ?? (m_energyPriceCurveField = (IEditField)this.SupportElementField("EnergyPriceCurve")); }
            set { m_energyPriceCurveField = value; }
        }

        private IField m_energyPriceCurveCountField;
        public IField EnergyPricing_EnergyPriceCurveCountField
        {
            // Kept as a plain IField with no cast, so this getter does not require the count field
            // to be editable.
            get { return m_energyPriceCurveCountField ?? (m_energyPriceCurveCountField = this.SupportElementField("EnergyPriceCurveCount")); }
            set { m_energyPriceCurveCountField = value; }
        }

        private IEditField m_includePeakDemandChargeField;
        public IEditField EnergyPricing_IncludePeakDemandChargeField
        {
            // Same lazy pattern; after a caller assigns a field through the setter, reads return
            // that field and the lookup is skipped.
            get { return m_includePeakDemandChargeField ?? (m_includePeakDemandChargeField = (IEditField)this.SupportElementField(DomainFieldTypeConstants.EnergyPricing_IncludePeakDemandCharge)); }
            set { m_includePeakDemandChargeField = value; }
        }

        private IEditField m_useAdvancedPeakChargesField;
        public IEditField EnergyPricing_UseAdvancedPeakChargesField
        {
            get { return m_useAdvancedPeakChargesField ?? (m_useAdvancedPeakChargesField = (IEditField)this.SupportElementField(DomainFieldTypeConstants.EnergyPricing_UseAdvancedPeakCharges)); }
            set { m_useAdvancedPeakChargesField = value; }
        }

        private IEditField m_peakDemandChargeField;
        public IEditField EnergyPricing_PeakDemandChargeField
        {
            get { return m_peakDemandChargeField ?? (m_peakDemandChargeField = (IEditField)this.SupportElementField(DomainFieldTypeConstants.EnergyPricing_PeakDemandCharge)); }
            set { m_peakDemandChargeField = value; }
        }

        private IEditField m_billingPeriodField;
        public IEditField EnergyPricing_BillingPeriodField
        {
            // Looked up once, like the others; the cached field is reused for the life of this
            // manager unless reassigned.
            get { return m_billingPeriodField ?? (m_billingPeriodField = (IEditField)this.SupportElementField(DomainFieldTypeConstants.EnergyPricing_BillingPeriod)); }
            set { m_billingPeriodField = value; }
        }
    }
}
