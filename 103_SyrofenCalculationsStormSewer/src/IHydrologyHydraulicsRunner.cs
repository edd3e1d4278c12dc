/*
 * Groups five calculators behind one disposable runner: composite structure, culvert, pipe volume,
 * catchment and storage chamber. Close takes a single id.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface IHydrologyHydraulicsRunner : IDisposable
    {
        void Close(int id);
        ICompositeStructureCalculator CompositeStructureCalculator
        {
            get;
        }
        
        ICulvertCalculator CulvertCalculator
        {
            get;
        }

        IPipeVolumeCalculator PipeVolumeCalculator
        {
            get;
        }

        ICatchmentCalculator CatchmentCalculator
        {
            get;
        }

        IStorageChamberVolumeCalculator StorageChamberVolumeCalculator
        {
            get;
        }

    }
}
