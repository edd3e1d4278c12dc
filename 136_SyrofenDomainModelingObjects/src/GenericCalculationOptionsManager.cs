/*
 * Calculation options manager that adds nothing to CalculationOptionsManagerBase; the data set,
 * broker and numerical engine type name go straight to the base constructor.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericCalculationOptionsManager : CalculationOptionsManagerBase
    {
        #region Constructors

        public GenericCalculationOptionsManager(IDomainDataSet domainDataSet, IModelingElementManagerDataBroker calculationOptionsManagerDataBroker, string numericalEngineTypeName)
            : base(domainDataSet, calculationOptionsManagerDataBroker, numericalEngineTypeName)
        { }

        #endregion
    }
}
