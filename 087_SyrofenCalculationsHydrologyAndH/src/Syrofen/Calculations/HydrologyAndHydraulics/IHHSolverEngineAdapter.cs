/*
 * A disposable solver engine adapter that is loaded, with a flag for validation, then run for a
 * given number of ticks, validated, and closed. Validation results are kept apart, as lists of
 * fatal errors and warnings.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.User;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics
{
    public interface IHHSolverEngineAdapter : IDisposable
    {
        void Load(bool isValidating);
        void Run(long ticks);
        void Validate();
        void Close();
    }

    public interface IValidationResults
    {
        IList<IUserNotification> FatalErrors { get; }
        IList<IUserNotification> Warnings { get; }
    }
}
