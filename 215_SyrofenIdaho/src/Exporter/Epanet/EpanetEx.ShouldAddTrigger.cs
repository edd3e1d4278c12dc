/*
 * Supplies two fixed-answer add triggers for the EPANET export: one approves every element and one
 * rejects every element, whatever its manager type, attributes or source ID. Neither one writes to
 * targetElementID, so the caller's value comes back unchanged.
 */
namespace Syrofen.Idaho.Exporter.Epanet
{
    using System.Collections;
    using Syrofen.Domain;
    using Syrofen.Domain.DataExchange;

    public sealed class EpanetExShouldAddTrigger : ShouldAddTriggerBase
    {
        #region Constructors

        /// <summary>
        /// Only forwards the data set and exchange to the base constructor.
        /// </summary>
        public EpanetExShouldAddTrigger(IDomainDataSet ds, DataExchangeBase dataExchange)
            : base(ds, dataExchange)
        {
        }

        #endregion

        #region ShouldAddTriggerBase overrides

        public sealed override bool ShouldAdd(
            string managerType,
            IDictionary managerAttributes,
            int sourceElementID,
            ref int targetElementID)
        {
            // Constant approval, independent of all four arguments.
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Counterpart of the class above, answering no to every request.
    /// </summary>
    public sealed class EpanetExNotShouldAddTrigger : ShouldAddTriggerBase
    {
        #region Constructors

        public EpanetExNotShouldAddTrigger(IDomainDataSet ds, DataExchangeBase dataExchange)
            : base(ds, dataExchange)
        {
        }

        #endregion

        #region ShouldAddTriggerBase overrides

        public sealed override bool ShouldAdd(
            string managerType,
            IDictionary managerAttributes,
            int sourceElementID,
            ref int targetElementID)
        {
            // Constant refusal; targetElementID is left as the caller passed it.
            return false;
        }

        #endregion
    }
}
