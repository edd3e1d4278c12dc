/*
 * Numerical engine contract that announces its phases through events. Load, simulation and result
 * persistence each have a Started and a Finished event. Load steps and progress use their own
 * handler types.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer
{
    public interface IGVFPressureNumericalEngine : INumericalEngine, IDisposable
    {
        event EventHandler EngineLoadStarted;
        event EventHandler EngineLoadFinished;
        event EventHandler EngineSimulationStarted;
        event EventHandler EngineSimulationFinished;
        event EventHandler EngineResultsPersistStarted;
        event EventHandler EngineResultsPersistFinished;

        event EngineLoadStepStartedEventHandler EngineLoadStepStarted;
        event EngineLoadProgressEventHandler EngineLoadProgress;
        /// <summary>
        /// EngineSimulationStep reuses the load-progress handler type, so one listener method can
        /// serve both events.
        /// </summary>
        event EngineLoadProgressEventHandler EngineSimulationStep;
        /// <summary>
        /// The calculation type can be asked for a given scenario id or with no argument.
        /// </summary>
        GVFPressureCalculationType GetCalculationType(int scenarioId);
        GVFPressureCalculationType GetCalculationType();
        void Validate(ModelingElementCollection scenarios);
        IList WarningUserNotifications { get; }
    }
}
