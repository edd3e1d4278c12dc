/*
 * Result manager for one scenario that builds generic result records; the constructor passes
 * everything to ResultManagerBase and only the record factory is overridden.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultManager

    internal sealed class GenericResultManager : ResultManagerBase
    {
        #region Constructors

        public GenericResultManager(IScenario scenario, IResultDataConnection resultDataConnection, string numericalEngineTypeName, IResultRecordTypeDataBroker resultRecordTypeDataBroker)
            : base(scenario, resultDataConnection, numericalEngineTypeName, resultRecordTypeDataBroker) { }
        #endregion

        #region Protected members

        /// <summary>
        /// Overridden method
        /// </summary>
        protected override IResultRecord NewResultRecord(IResultRecordDataBroker resultRecordDataBroker)
        {
            // Each record gets the owning scenario's Id and the numerical engine field type broker
            // reached through the record type broker's connection.
            return new GenericResultRecord(Scenario.Id, resultRecordDataBroker,               
                ResultRecordTypeDataBroker.Connection.NumericalEngineFieldTypeDataBroker);
        }

        #endregion
    }

    #endregion GenericResultManager

}
