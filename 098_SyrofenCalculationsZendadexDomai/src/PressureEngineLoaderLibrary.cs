/*
 * Loads the pressure engine for one scenario and pressure subnetwork through a single
 * EngineAdapter held in a static field. The adapter is created on first use and returned to every
 * caller. LoadPressureEngine signals calculation start, points the engine input at the scenario,
 * then calls LoadPressureEngineScenario. That method builds the rpc and out file names from the
 * active scenario, applies licensing and opens the adapter. Fatal engine errors are gathered and
 * rethrown as one EngineFatalErrorException after a forced garbage collection.
 */
using System;

using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex.Domain
{
    using System;
    using System.Collections;

    using Syrofen.Calculations.Pressure.Domain;
    using Syrofen.Calculations.Pressure.NumericalEngine;
    using Syrofen.Calculations.Support;
    using Syrofen.Domain;
    using Syrofen.LicensingFacade;

    public static class PressureEngineLoaderLibrary
    {
        static EngineAdapter m_engineAdapter = null;

        #region Public Methods...
        /// <summary>
        /// Warms pressure engine library.
        /// </summary>
        public static void WarmPressureEngine()
        {
            // Reading Version forces the shared adapter to be created ahead of the first load; the
            // value itself is discarded.
            int version = EngineAdapter.Version;
        }

        /// <summary>
        /// Loads the pressure engine with the given scenario.
        /// </summary>
        public static IPressureEngine LoadPressureEngine(ZendadexNumericEngine numericalEngine, IScenario scenario, int pressureSubNetworkIndex, INumericalEngineInput engineInput, bool onlyValidatePressureData, IDomainDataSet domainDataSet, ILicenseProvider licenseProvider)
        {
            // A null scenario returns null before calculation start is signalled.
            if (scenario == null)
            {
                return null;
            }

            numericalEngine.NotifyCalculationStarted(EventArgs.Empty);

            IScenarioManager scenarioManager = domainDataSet.ScenarioManager;

            ArrayList aggregatedErrors = new ArrayList();
            IPressureEngine engine = null;

            try
            {
                engineInput.SetErrorSource("PressureEngineSource");
                // This must come before loading, because LoadPressureEngineScenario derives both
                // file names from engineInput.ActiveScenario.
                engineInput.SetActiveScenario(scenario.Id, null);

                try
                {
                    engine = LoadPressureEngineScenario(numericalEngine, engineInput, pressureSubNetworkIndex, onlyValidatePressureData, licenseProvider);
                }
                catch (EngineFatalErrorException ex)
                {
                    ArrayList messages = new ArrayList();

                    // GetUpperBound(0) is inclusive, so every notification is copied. If the
                    // exception carries none, nothing is rethrown and the method returns a null
                    // engine.
                    for (int i = 0; i <= ex.UserNotifications.GetUpperBound(0); ++i)
                    {
                        messages.Add(ex.UserNotifications[i]);
                    }

                    aggregatedErrors.AddRange(messages);
                }
            }
            finally
            {
                // This runs whether loading succeeded or threw; exceptions other than
                // EngineFatalErrorException still propagate after it.
                GC.Collect();
            }

            if (aggregatedErrors.Count > 0)
            {
                throw new EngineFatalErrorException((IUserNotification[])aggregatedErrors.ToArray(typeof(IUserNotification)));
            }

            return engine;
        }
        #endregion Public Methods...

        public static IPressureEngine LoadPressureEngineScenario(ZendadexNumericEngine numericalEngine, INumericalEngineInput engineInput, int pressureSubNetworkIndex, bool onlyValidatePressureData, ILicenseProvider licenseProvider)
        {
            string rpcFileName = ZendadexResultDataConnection.GetPressureSubNetworkFileName(engineInput.DomainDataSet, engineInput.ActiveScenario, pressureSubNetworkIndex, "rpc");
            string outputFileName = ZendadexResultDataConnection.GetPressureSubNetworkFileName(engineInput.DomainDataSet, engineInput.ActiveScenario, pressureSubNetworkIndex, "out");
            try
            {
                EngineAdapter.SetLicensingInfo(licenseProvider, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisCompute);
                EngineAdapter.Open(engineInput.DomainDataSet, null, engineInput, rpcFileName, outputFileName, onlyValidatePressureData);
                // The returned engine is the shared adapter itself, so each successful load
                // reopens and hands back the same instance.
                return EngineAdapter;
            }
            catch (Exception)
            {
                // On failure, the finished notification and Close run here before the exception is
                // rethrown to LoadPressureEngine.
                numericalEngine.NotifyCalculationFinished(EventArgs.Empty);
                EngineAdapter.Close();
                throw;
            }
        }

        private static EngineAdapter EngineAdapter 
        {
            get 
            {
                // Created on first access and kept in the static field from then on; nothing in
                // this class clears it.
                if (m_engineAdapter == null)
                {
                    m_engineAdapter = new EngineAdapter();
                }

                return m_engineAdapter;
            }
        }
    }
}
