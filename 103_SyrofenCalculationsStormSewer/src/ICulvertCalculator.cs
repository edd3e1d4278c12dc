/*
 * Same shape as ICompositeStructureCalculator: a disposable calculator that exposes an
 * IEqtOutputReader.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface ICulvertCalculator : IStormSewerCalculator, IDisposable
    {
        IEqtOutputReader EQTOutputReader
        {
            get;
        }
    }
}
