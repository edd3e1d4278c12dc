/*
 * Declares the delegate types and the engine interface through which a hydrology and hydraulics
 * numerical engine reports loading, with separate step and progress notifications, as well as
 * simulation and results persistence, each with start and finish events.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
    public delegate void EngineLoadProgressEventHandler(object sender, EngineLoadProgressEventArgs e);
    public delegate void EngineLoadStepStartedEventHandler(object sender, EngineLoadStepStartedEventArgs e);
    /// <summary>
    /// Adds eight lifecycle events to the validation, feedback and licensing contracts of its base
    /// interfaces.
    /// </summary>
    public interface IHHNumericalEngine : IValidatingNumericalEngine, IEngineFeedback, ILicensedNumericalEngine
    {
        event EventHandler EngineLoadStarted;
        event EngineLoadStepStartedEventHandler EngineLoadStepStarted;
        event EngineLoadProgressEventHandler EngineLoadProgress;
        event EventHandler EngineLoadFinished;
        event EventHandler EngineSimulationStarted;
        event EventHandler EngineSimulationFinished;
        event EventHandler EngineResultsPersistStarted;
        event EventHandler EngineResultsPersistFinished;
    }
}
