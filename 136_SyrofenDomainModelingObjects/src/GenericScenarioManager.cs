/*
 * A scenario manager that supplies the concrete objects its base class builds: a GenericScenario
 * for each scenario ID and a GenericCalculationOptionsManager for each numerical engine type.
 */
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericScenarioManager : ScenarioManagerBase
    {
        #region Functions
        protected override IModelingElement NewModelingElement(int id)
        {
            return new GenericScenario(id, this, ScenarioManagerDataBroker);
        }
        protected override ICalculationOptionsManager NewCalculationOptionsManager(string numericalEngineTypeName)
        {
            // This first turns the engine type name into an ID through the numerical engine type
            // broker. It uses that ID to get a calculation options broker from the data
            // connection, then passes that broker, the data set and the name to the new manager.
            return new GenericCalculationOptionsManager(DomainDataSet,
                DataConnection.ModelingElementManagerDataBroker(ModelingElementType.CalculationOptions,
                DataConnection.NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName)), numericalEngineTypeName);
        }
        #endregion

        #region Constructors

        public GenericScenarioManager(IDomainDataSet domainDataSet, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, modelingElementManagerDataBroker)
        {
        }

        #endregion
    }
    #endregion
}
