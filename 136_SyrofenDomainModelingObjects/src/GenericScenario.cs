using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// A data object that contains scenario data, stores result data and elements that are affected by the scenario.
    /// </summary>
    internal sealed class GenericScenario : ScenarioBase
    {
        #region Constructors

        /// <summary>
        /// All arguments go to ScenarioBase unchanged; id must identify an existing scenario of
        /// this manager.
        /// </summary>
        public GenericScenario(int id, IScenarioManager manager, IScenarioManagerDataBroker dataBroker)
            : base(id, manager, dataBroker) { }
        #endregion

        #region Protected members

        /// <summary>
        /// Constructs new instance of a ModelingElement.  This enables this class and all base classes within an assembly to construct
        /// objects of the appropriate return type.
        /// </summary>
        /// <param name="id">Existing ID for new ModelingElement object</param>
        /// <returns>The newly created ModelingElement object.</returns>
        protected override ITreeElement NewTreeElement(int id)
        {
            // New tree nodes share this scenario's manager and broker, so children of this
            // scenario are generic scenarios too.
            return new GenericScenario(id, ScenarioManager, ScenarioManagerDataBroker);
        }

        /// <summary>
        /// Each result manager is built for one numerical engine type name and gets its record type
        /// broker from the same connection as the engine type broker.
        /// </summary>
        protected override IResultManager NewResultManager(IResultDataConnection resultDataConnection, string numericalEngineTypeName)
        {
            return new GenericResultManager(this, resultDataConnection, numericalEngineTypeName,
                NumericalEngineTypeDataBroker.Connection.ResultRecordTypeDataBroker);
        }
        #endregion Protected members
    }

}
