/*
 * A result record broker made by GenericResultDataConnection for a named record type. Its two
 * value reads, one for a single time step and one across all time steps, both throw
 * NotSupportedException.
 */
using System;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericResultRecordDataBroker : ResultRecordDataBrokerBase
    {
        #region Functions

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            throw new NotSupportedException();
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The connection and record type name are forwarded unchanged to
        /// ResultRecordDataBrokerBase.
        /// </summary>
        public GenericResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
        }

        #endregion
    }
    #endregion
}
