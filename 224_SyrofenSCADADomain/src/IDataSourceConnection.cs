/*
 * Defines a disposable data-source connection that opens, closes and flushes, is checked through a
 * message handler, and reports both IsOpen and a ScadaConnectionState.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Domain
{
    public interface IDataSourceConnection : IDisposable
    {
        TestConnectionResult ValidateConnection(
            IMessageHandler messageHandler);

        TestConnectionResult TestConnection(
            IMessageHandler messageHandler);

        bool Open();

        void Close();

        bool IsOpen { get; }

        ScadaConnectionState ScadaConnectionState { get; }

        void Flush();

    }
}
