/*
 * IScadaOPCSource exposes the OPC DA server object, while IScadaOPCSourceAdapter extends the
 * source adapter with server and host lists and settable host and server names.
 */
using System;
using System.Collections.Generic;
using Syrofen.SCADA.Domain;
using OPCDA.NET;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms
{
    public interface IScadaOPCSource
    {
        OpcServer OpcServer { get; }
    }

    public interface IScadaOPCSourceAdapter : IScadaSourceAdapter
    {
        System.Collections.Generic.IList<String> GetServerList();
        System.Collections.Generic.IList<String> GetHostList();

        string HostName { get; set; }
        string OPCServerName { get; set; }
    }
}
