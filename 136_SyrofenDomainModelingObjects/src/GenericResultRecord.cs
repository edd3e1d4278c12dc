/*
 * Result record with no behaviour of its own: it passes the scenario ID and both data brokers to
 * ResultRecordBase, and GenericResultManager creates it.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Provides lists of element type field lists
    /// </summary>
    internal class GenericResultRecord : ResultRecordBase
    {
        #region Constructors

        public GenericResultRecord (int scenarioID, IResultRecordDataBroker resultRecordDataBroker, INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker ) :
            base (scenarioID, resultRecordDataBroker, numericalEngineFieldTypeDataBroker ) {}
        #endregion
    }
}
