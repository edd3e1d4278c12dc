/*
 * Calculator exposing its results through an IStorageChamberOutputReader, parallel to the pipe
 * volume calculator.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface IStorageChamberVolumeCalculator : IStormSewerCalculator, IDisposable
    {
        IStorageChamberOutputReader StorageChamberOutputReader
        {
            get;
        }
    }
}
