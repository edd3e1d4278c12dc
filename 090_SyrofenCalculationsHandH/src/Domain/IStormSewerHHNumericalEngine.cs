/*
 * Declares the storm-sewer numerical engine contract. It joins the engine, validation, feedback,
 * licensing and disposal contracts, and adds read access to an LID output manager plus a call that
 * resets it.
 */
using System;

using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Calculations.HandH.Domain
{
    public interface IStormSewerHHNumericalEngine : IHHNumericalEngine, IValidatingNumericalEngine
                                                    , INumericalEngine, IDisposable, IEngineFeedback, ILicensedNumericalEngine
    {
        ILIDOutputManager LIDOutputManager { get; }
        void ResetLIDOutputManager();
    }
}
