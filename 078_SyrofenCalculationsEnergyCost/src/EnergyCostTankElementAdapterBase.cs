/*
 * Gives energy-cost tank adapters a common shape: subclasses supply the start and end RENDATIA and
 * volume values and the carbon flag, while Id comes from an optional domain element.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost
{
    public abstract class EnergyCostTankElementAdapterBase : IEnergyCostTankElementAdapter
    {
        private IDomainElement m_tankDomainElement;
        #region Constructors
        public EnergyCostTankElementAdapterBase()
        { }

        public EnergyCostTankElementAdapterBase(IDomainElement atankDomainElement)
            : this()
        {
            m_tankDomainElement = atankDomainElement;
        }
        #endregion

        #region Properties
        public virtual int Id
        {
            get
            {
                // This reads the element passed to the second constructor. The parameterless
                // constructor leaves it null, so subclasses built that way override Id.
                return m_tankDomainElement.Id;
            }
        }

        public abstract double BeginningRENDATIA { get; }

        public abstract double EndRENDATIA { get; }

        public abstract double BeginningVolume { get; }

        public abstract double EndVolume { get; }

        public abstract bool IncludeInCarbonEmissionsCalc { get; }

        #endregion
    }
}
