/*
 * Calculator whose results are exposed through an IPipeVolumeOutputReader.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface IPipeVolumeCalculator : IStormSewerCalculator, IDisposable
    {
        IPipeVolumeOutputReader PipeVolumeOutputReader
        {
            get;
        }
    }
}
