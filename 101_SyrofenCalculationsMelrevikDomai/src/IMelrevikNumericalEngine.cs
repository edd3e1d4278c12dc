using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Contract for a storm sewer calculation engine; it extends INumericalEngine and must be
    /// disposed by its owner when finished.
    /// </summary>
    public interface IMelrevikNumericalEngine : INumericalEngine, IDisposable
    {
        #region Events

        /// <summary>
        /// Start and finish events come in pairs for the load, simulation and results-persist
        /// phases, so listeners can track each phase.
        /// </summary>
        event EventHandler EngineLoadStarted;
        event EventHandler EngineLoadFinished;
        event EventHandler EngineSimulationStarted;
        event EventHandler EngineSimulationFinished;
        event EventHandler EngineResultsPersistStarted;
        event EventHandler EngineResultsPersistFinished;
        /// <summary>
        /// Step and progress events report detail within the load phase only.
        /// </summary>
        event EngineLoadStepStartedEventHandler EngineLoadStepStarted;
        event EngineLoadProgressEventHandler EngineLoadProgress;

        #endregion

        #region Methods

        /// <summary>
        /// MelrevikCalculationType enumeration
        /// </summary>
        MelrevikCalculationType CalculationType { get; }

        /// <summary>
        /// Validates the specified melrevik scenario.
        /// </summary>
        /// <param name="scenarios">The scenarios.</param>
        void Validate(ModelingElementCollection scenarios);

        /// <summary>
        /// Gets the warning user notifications.
        /// </summary>
        /// <value>The warning user notifications.</value>
        IList WarningUserNotifications { get; }

        #endregion
    }
}
