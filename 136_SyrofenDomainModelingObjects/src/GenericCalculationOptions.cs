/*
 * Calculation options element with no behaviour of its own; the id, owning manager and data broker
 * are all passed straight to CalculationOptionsBase.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericCalculationOptions : CalculationOptionsBase
    {
        #region Constructors

        public GenericCalculationOptions(int id, IModelingElementManager manager, ICalculationOptionsManagerDataBroker calculationOptionsManagerDataBroker)
            : base(id, manager, calculationOptionsManagerDataBroker)
        { }

        #endregion
    }
}
