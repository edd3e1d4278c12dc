/*
 * Extends the solver engine adapter contract with disposal and a read-only LID output manager,
 * whose type is written with its full namespace.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Calculations.HandH
{
    public interface IStormSewerHHSolverEngineAdapter : IHHSolverEngineAdapter, IDisposable
    {
        Syrofen.Calculations.SWMM5.ILIDOutputManager LIDOutputManager { get; }
    }
}
