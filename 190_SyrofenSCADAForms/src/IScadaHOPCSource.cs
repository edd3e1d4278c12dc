/*
 * Exposes the OPC HDA server object behind a source.
 */
using Syrofen.SCADA.Domain;
using OPCHDA.NET;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms
{
    public interface IScadaHOPCSource
    {
        OpcHDAServer OpcServer { get; }
    }
}
