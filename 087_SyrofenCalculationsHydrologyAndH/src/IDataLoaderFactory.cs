using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain.Netsolving;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain.TimeSteps;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Common.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.HydraulicsLoaders;
using Syrofen.Calculations.Hydrology.Nrcs;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading {
    /// <summary>
    /// Creates data loaders from headers and exposes the cache they share; disposable.
    /// </summary>
    public interface IDataLoaderFactory : IDisposable {
        /// <summary>
        /// Extra arguments are passed as params and may be empty.
        /// </summary>
        IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments);

        IDataLoaderCache DataLoaderCache { get; }
    }
}
