/*
 * Two contracts for calculation options: a per-field flag for showing in the compute center, and a
 * manager exposing its numerical engine type ID.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataObjects
{
    public interface ICalculationOptionsFieldTypeDataBroker
    {
        bool GetShowInComputeCenter( int fieldTypeID );
        void SetShowInComputeCenter( int fieldTypeID, bool value );
    }

    public interface ICalculationOptionsManagerDataBroker : IModelingElementManagerDataBroker
    {
        int NumericalEngineTypeID { get; }
    }
}
