/*
 * A result connection for which all scenario-level operations throw NotSupportedException, so no
 * result data can be read through it. These operations are opening, closing, deactivating,
 * activity and result checks, time steps, result file naming and connection IDs. Its one working
 * path is the broker factory: the base class calls NewResultRecordDataBroker with a record type
 * name and receives a GenericResultRecordDataBroker bound to this connection.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericResultDataConnection : ResultDataConnectionBase
    {
        #region Functions

        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            throw new NotSupportedException();
        }

        public override void Close(int scenarioID)
        {
            throw new NotSupportedException();
        }

        public override void Open(int scenarioID)
        {
            throw new NotSupportedException();
        }

        public override void Deactivate(int scenarioID)
        {
            throw new NotSupportedException();
        }

        public override bool HasResults(int scenarioID)
        {
            throw new NotSupportedException();
        }

        public override bool IsActive(int scenarioID)
        {
            throw new NotSupportedException();
        }

        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            throw new NotSupportedException();
        }

        public override string NewResultPathAndFileNameFor(string currentResultFileAndPathName, string databasePathAndFileName)
        {
            throw new NotSupportedException();
        }

        public override HmIDCollection ResultConnectionIDs()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This connection is passed to the broker so the broker's base keeps a reference back to
        /// it. The broker's own value reads throw NotSupportedException, so a broker obtained here
        /// yields no values either.
        /// </summary>
        protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            return new GenericResultRecordDataBroker(this, resultRecordTypeName);
        }
        #endregion

        #region Constructors

        public GenericResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine)
        {
        }

        #endregion
    }
    #endregion
}
