using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost
{
    public abstract class EnergyCostPumpElementAdapterBase : IEnergyCostPumpElementAdapter
    {
        #region Fields
        private IDomainElement m_pumpDomainElement;
        private Hashtable m_timesToPricesMap;
        #endregion

        #region Methods
        public EnergyCostPumpElementAdapterBase()
        { }

        public EnergyCostPumpElementAdapterBase(IDomainElement apumpDomainElement)
            : this()
        {
            m_pumpDomainElement = apumpDomainElement;
        }

        public double EnergyPriceAtTime(double atime)
        {
            // Runs InitializeTimesToPricesMap on first use. Throws NullReferenceException if atime
            // is not one of the curve times, because a missing Hashtable key unboxes null.
            // The lookup is an exact double match, so a time that differs by rounding also misses.
            if (m_timesToPricesMap == null) InitializeTimesToPricesMap();
            return (double)m_timesToPricesMap[atime];
        }

        public abstract double MotorAndDriveEfficiencyAtSpeed(double aspeed);

        #endregion

        #region Properties
        public abstract double[] FlowsForAllTimeSteps { get; }

        public abstract double[] SettingsForAllTimeSteps { get; }

        public abstract double[] HeadlossForAllTimeSteps { get; }

        public abstract int[] StatusForAllTimeSteps { get; }

        public abstract double[] PumpEfficiencyForAllTimeSteps { get; }

        public abstract double[] EnergyPricePatternCurveTimes { get; }

        public abstract double[] EnergyPricePatternCurvePrices { get; }

        public abstract bool IncludePeakDemandCharge { get; }

        public abstract double PeakDemandCharge { get; }

        public abstract double BillingPeriod { get; }

        public abstract bool HasEnergyPricing { get; }

        public abstract bool HasPeakDemandPricing { get; }

        public abstract double StartTime { get; }

        public abstract double StartEnergyPrice { get; }

        public abstract bool IncludeInCarbonEmissionsCalc { get; }

        public abstract double CarbonEmission { get; }

        public abstract TariffType TariffType { get; }

        public virtual int Id
        {
            get
            {
                // Throws if the adapter was built with the parameterless constructor, because no
                // domain element is set.
                return PumpDomainElement.Id;
            }
        }

        protected IDomainElement PumpDomainElement
        {
            get
            {
                return m_pumpDomainElement;
            }
        }
        /// <summary>
        /// EnergyPriceAtTime calls this once the curve properties are readable. The times and
        /// prices arrays are paired by index, so prices must be at least as long as times. A
        /// repeated time makes Hashtable.Add throw ArgumentException.
        /// </summary>
        protected void InitializeTimesToPricesMap()
        {
            m_timesToPricesMap = new Hashtable(EnergyPricePatternCurveTimes.Length);

            //Tie prices to times
            for (int k = 0; k < EnergyPricePatternCurveTimes.Length; k++)
            {
                m_timesToPricesMap.Add(EnergyPricePatternCurveTimes[k], EnergyPricePatternCurvePrices[k]);
            }
        }

        public abstract int EnergyPriceId { get; }

        #endregion
    }
}
