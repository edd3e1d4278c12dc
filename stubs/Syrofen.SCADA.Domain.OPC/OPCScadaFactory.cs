// Stand-in for the OPC DA (real-time) and OPC HDA (historical) clients of the SCADA connectors.
// An OPC server is an outside server that cannot be had here: the factories give a data source
// whose connection always refuses (ConnectionNotAvailable), so the SCADA adapter treats its
// signals as unavailable, as it does for any source it cannot open.
using System;
using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Domain.OPC
{
    public static class OPCScadaFactory
    {
        public static IDataSource NewOPCDataSource(string computerName, string server, bool isRealtime)
        {
            return new RefusedOPCDataSource(computerName, server);
        }
    }

    /// <summary>
    /// An OPC source on a server that cannot be reached: no signals, no values.
    /// </summary>
    internal class RefusedOPCDataSource : DataSourceBase
    {
        public RefusedOPCDataSource(string computerName, string server)
            : base(new RefusedOPCConnection())
        {
        }

        public override IEnumerable<ScadaSignal> GetAvailableSignals()
        {
            return new ScadaSignal[0];
        }

        public override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime)
        {
            return new ISignalValue[0];
        }

        protected override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime, bool isRealtime)
        {
            return new ISignalValue[0];
        }
    }

    internal class RefusedOPCConnection : OPCDataSourceConnectionBase
    {
        public override bool IsOpen
        {
            get { return false; }
        }

        protected override TestConnectionResult TestConnectionPreValidation(IMessageHandler messageHandler)
        {
            return TestConnectionResult.ConnectionNotAvailable;
        }

        protected override bool OpenImpl(IMessageHandler messageHandler, out bool wasOpened)
        {
            wasOpened = false;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}

namespace Syrofen.SCADA.Domain.HOPC
{
    public static class HOPCScadaFactory
    {
        public static IDataSource NewHOPCDataSource(string computerName, string server)
        {
            return OPC.OPCScadaFactory.NewOPCDataSource(computerName, server, false);
        }
    }
}
