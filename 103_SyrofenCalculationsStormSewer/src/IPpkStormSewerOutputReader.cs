/*
 * Base per-scenario output-reader lifecycle: open, close, deactivate, an active check, and a
 * results check per id.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface IPpkStormSewerOutputReader : IDisposable
    {
        bool HasResults(int id, int scenarioId);
        bool IsActive(int scenarioID);
        void Open(int scenarioID);
        void Close(int scenarioID);
        void Deactivate(int scenarioID);
    }
}
