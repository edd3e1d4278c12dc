/*
 * Adds elevation–volume results per id and scenario, returned as object[].
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface IPipeVolumeOutputReader : IPpkStormSewerOutputReader, IDisposable
    {
        object[] ReadElevVolumeResults(int id, int scenarioId);
    }
}
