/*
 * A disposable factory that returns a data loader for a given data header and any extra arguments.
 * It also exposes a data loader cache.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Common.Hydrology;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading {
    public interface IDataLoaderFactory : IDisposable {
        IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments);

        IDataLoaderCache DataLoaderCache { get; }
    }
}
