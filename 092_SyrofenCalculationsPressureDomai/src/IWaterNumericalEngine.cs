/*
 * Defines what a water pressure engine offers on top of the base numerical engine: read-only run
 * settings, checking scenarios, loading a scenario into an IPressureEngine (with a scheduler
 * variant), licensing and option setters, a SCADA import observer hook, and lifecycle events.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.LicensingFacade;


namespace Syrofen.Calculations.Pressure.Domain
{
    #region INumericalEngine

    public interface IWaterNumericalEngine : INumericalEngine
    {       
        #region Properties

        int SimulationDuration { get; }
        int SimulationStartTime { get; }
        int NumberOfFireFlowNodes { get; }
        int NumberOfFlushingEvents { get; }
        int CalculationType { get; }

        #endregion

        #region Methods
        void Validate( ModelingElementCollection scenarios );
        IPressureEngine Load( IScenario scenario );
        /// <summary>
        /// Scheduler variant of Load that also takes a set of decision pump IDs and a callback for
        /// engine use notifications.
        /// </summary>
        IPressureEngine LoadForScheduler(IScenario scenario, HmIDCollection decisionPumpIDs, IEngineUseNotificationCallBack engineUseNotificationCallBack );

        void SetLicensingInfo(License license);
        void SetLicenseKey(string licenseKey);
        bool ValidateLicensingInfo(License license, int pipeCount);
        void SetEngineGlobalUserOptions(int parallelFireFlowCalculations);

        void SetSCADAImportActionObserver(ISCADAImportActionObserver actionObserver);

        #endregion

        #region Events

        /// <summary>
        /// The new modifier hides the same-named base events, so subscribers through this interface
        /// and through INumericalEngine reach different declarations unless one implementing event
        /// serves both.
        /// </summary>
        new event EventHandler EngineLoadStarted;
        new event EngineLoadStepStartedEventHandler EngineLoadStepStarted;
        new event EngineLoadProgressEventHandler EngineLoadProgress;
        new event EventHandler EngineLoadFinished;
        new event EventHandler EngineSimulationStarted;
        new event EventHandler EngineSimulationFinished;
        new event EventHandler EngineResultsPersistStarted;
        new event EventHandler EngineResultsPersistFinished;
        #endregion
    }

    #endregion
}
