/*
 * A disposable IStormSewerCalculator that also exposes an IEqtOutputReader.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface ICompositeStructureCalculator : IStormSewerCalculator, IDisposable
    {
        IEqtOutputReader EQTOutputReader
        {
            get;
        }
    }
}
