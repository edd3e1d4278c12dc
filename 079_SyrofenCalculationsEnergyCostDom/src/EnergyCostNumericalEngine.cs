using System;
using System.Collections.Generic;

using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.EnergyCost;
using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    /// <summary>
    /// Runs the energy cost calculation for each requested scenario in turn and writes each
    /// scenario's results to its own file through EnergyCostResultDataConnection.
    /// </summary>
    public class EnergyCostNumericalEngine : NumericalEngineBase
    {
        public EnergyCostNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName) { }

        #region NumericalEngineBase overrides

        /// <summary>
        /// RunImpl casts ResultDataConnection to EnergyCostResultDataConnection to get output file
        /// names, so this must keep returning that type or a subclass of it.
        /// </summary>
        protected override IResultDataConnection NewResultDataConnection()
        {
            return new EnergyCostResultDataConnection(DomainDataSet, this);

        }// end NewResultDataConnection

        /// <summary>
        /// Generate IDEAL energy consumption and cost results.
        /// </summary>
        /// <param name="scenarios">Scenarios to generate results for.</param>
        protected override void RunImpl(ModelingElementCollection scenarios)
        {
            // Notifications are gathered across all scenarios so that one scenario's warnings do
            // not stop the others from running.
            List<IUserNotification> userNotifications = new List<IUserNotification>();

            // Remembered so the user's active scenario can be put back after the run, even if a
            // scenario throws or is cancelled.
            int initialScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;

            try
            {
                foreach (IModelingElement scenario in scenarios)
                {
                    // set up domain envIRonment before calc
                    int scenarioId = scenario.Id;
                    // Each scenario is made active before its engine is built, and the outer
                    // finally block restores the original one.
                    DomainDataSet.ScenarioManager.ActiveScenarioID = scenarioId;
                    OnCalculationStarted(EventArgs.Empty);

                    // The file name is per scenario, for example
                    // "<project>_<dataSetId>_<scenarioId>.nrg".
                    EnergyCostEngine energyCostEngine = new EnergyCostEngine(DomainDataSet, ((EnergyCostResultDataConnection)ResultDataConnection).OutputFileName(scenarioId));

                    // first notify of starting a step for this scenario.
                    OnCalculationStepStarted(EventArgs.Empty);
                    try
                    {
                        // begin calc for this scenario via loading network
                        bool engineLoadSuccess = energyCostEngine.LoadEngine(scenarioId, NewEnergyCostAdapterFactory(scenarioId));

                        // If loading fails, nothing is calculated or committed, so no result file
                        // is written for this scenario. Its notifications are still collected
                        // below.
                        if (engineLoadSuccess)
                        {
                            // Calculate ENERGY COST CALCULATIONS.
                            CalculateAllCostsWithEvents(energyCostEngine);

                            // Write the EnergyCostEngine to file.  
                            energyCostEngine.Commit();
                        }
                    }
                    finally
                    {
                        // Step through to end of calc for this scenario
                        // done for each scenario
                        OnCalculationFinished(EventArgs.Empty);
                        // Collected in the finally block so that notifications are kept when
                        // loading fails as well as when it succeeds.
                        userNotifications.AddRange(energyCostEngine.UserNotifications);
                    }
                }
            }
            finally
            {
                // Restores the active scenario no matter how the loop ended, including after a
                // cancellation.
                DomainDataSet.ScenarioManager.ActiveScenarioID = initialScenarioId;
            }

            // Raised only after every scenario has run, so the results already committed stay on
            // disk while the warnings are reported.
            if (userNotifications.Count > 0)
            {
                throw new EngineWarningsException(userNotifications.ToArray());
            }
        }// end RunImpl

        #endregion

        #region Factory methods

        /// <summary>
        /// Virtual so that a subclass can supply a different adapter factory. The default is the
        /// water adapter factory.
        /// </summary>
        protected virtual IEnergyCostAdapterFactory NewEnergyCostAdapterFactory(int scenarioID)
        {
            return new EnergyCostAdapterFactoryWater(DomainDataSet, scenarioID);
        }// end NewEnergyCostAdapterFactory

        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates all costs similar to energyCostEngine.CalculateAllCosts(), except throws CalculationStepProgress-related
        /// events to track progress. 
        /// </summary>
        /// <param name="energyCostEngine"></param>
        private void CalculateAllCostsWithEvents(EnergyCostEngine energyCostEngine)
        {
            // Elements are processed in a fixed order: pumps, VSPBs, tanks, turbines, then system
            // totals, then pump stations. Each element is one progress step. The args carry a
            // 1-based index in exactly one position, with zeros elsewhere, plus the totals. For
            // example, the 3rd of 10 pumps gives (3, 0, 0, 0, 0, 10, ...).
            EnergyCostCalculationStepProgressEventArgs eventArgs = null;

            int numberOfPumps = energyCostEngine.PumpRecords.Length;
            int numberOfVSPBs = energyCostEngine.VspbRecords.Length;
            int numberOfTurbines = energyCostEngine.TurbineRecords.Length;
            int numberOfTanks = energyCostEngine.StorageRecords.Length;
            int numberOfPstns = energyCostEngine.PumpStationRecords.Length;

            // calculate pump costs.
            for (int i = 0; i < numberOfPumps; i++)
            {
                OnCalculationStepStarted(EventArgs.Empty);

                // init event args with updated progress for this calc step.
                eventArgs = new EnergyCostCalculationStepProgressEventArgs(i + 1, 0, 0, 0, 0,
                    numberOfPumps, numberOfVSPBs, numberOfTanks, numberOfTurbines, numberOfPstns, string.Empty, false);

                // Progress handlers ask for cancellation by setting Cancel on these args. It is
                // checked right after the event is raised.
                OnCalculationStepProgress(eventArgs);

                // quit and throw if calc was cancelled by user.
                if (eventArgs.Cancel)
                {
                    // A cancellation throws out of the whole run. This scenario is not committed,
                    // and later scenarios are not started.
                    OnCalculationFinished(EventArgs.Empty);
                    throw new Exception(TextManager.Current["energycosts.calculationcanceledbyuser"]);
                }

                // validate pump before calculating energy cost
                if (!energyCostEngine.ValidatePumpForDataErrors(i))
                {
                    OnCalculationFinished(EventArgs.Empty);
                }

                // begin calc for this pump
                energyCostEngine.CalculateCostsForPump(i);

                OnCalculationStepFinished(EventArgs.Empty);
            }

            // VSPB energy costs
            for (int i = 0; i < numberOfVSPBs; i++)
            {
                OnCalculationStepStarted(EventArgs.Empty);

                // init event args with updated progress for this calc step.
                eventArgs = new EnergyCostCalculationStepProgressEventArgs(0, i + 1, 0, 0, 0,
                    numberOfPumps, numberOfVSPBs, numberOfTanks, numberOfTurbines, numberOfPstns, string.Empty, false);

                OnCalculationStepProgress(eventArgs);

                // quit and throw if calc was cancelled by user.
                if (eventArgs.Cancel)
                {
                    OnCalculationFinished(EventArgs.Empty);
                    throw new Exception(TextManager.Current["energycosts.calculationcanceledbyuser"]);
                }

                // validate vspb before calculating energy cost
                if (!energyCostEngine.ValidateVSPBForDataErrors(i))
                {
                    OnCalculationFinished(EventArgs.Empty);
                }

                // begin calc for this vspb
                energyCostEngine.CalculateCostsForVspb(i);

                OnCalculationStepFinished(EventArgs.Empty);
            }


            // storage tank costs
            for (int i = 0; i < numberOfTanks; i++)
            {
                OnCalculationStepStarted(EventArgs.Empty);

                // init event args with updated progress for this calc step.
                eventArgs = new EnergyCostCalculationStepProgressEventArgs(0, 0, i + 1, 0, 0,
                    numberOfPumps, numberOfVSPBs, numberOfTanks, numberOfTurbines, numberOfPstns, string.Empty, false);

                OnCalculationStepProgress(eventArgs);

                // quit and throw if calc was cancelled by user.
                if (eventArgs.Cancel)
                {
                    OnCalculationFinished(EventArgs.Empty);
                    throw new Exception(TextManager.Current["energycosts.calculationcanceledbyuser"]);
                }

                // begin calc for this tank
                energyCostEngine.CalculateCostsForTank(i);

                OnCalculationStepFinished(EventArgs.Empty);
            }

            // turbine costs
            for (int i = 0; i < numberOfTurbines; i++)
            {
                OnCalculationStepStarted(EventArgs.Empty);
                eventArgs = new EnergyCostCalculationStepProgressEventArgs(0, 0, 0, i + 1, 0,
                    numberOfPumps, numberOfVSPBs, numberOfTanks, numberOfTurbines, numberOfPstns, string.Empty, false);
                OnCalculationStepProgress(eventArgs);

                if (eventArgs.Cancel)
                {
                    OnCalculationFinished(EventArgs.Empty);
                    throw new Exception(TextManager.Current["energycosts.calculationcanceledbyuser"]);
                }

                if (!energyCostEngine.ValidateTurbineForDataErrors(i))
                {
                    OnCalculationFinished(EventArgs.Empty);
                }

                energyCostEngine.CalculateCostsForTurbine(i);

                OnCalculationStepFinished(EventArgs.Empty);
            }

            // calculate system Cost Totals
            OnCalculationStepStarted(EventArgs.Empty);
            // The totals step uses zero for every index and carries a status message in place of
            // an element index.
            eventArgs = new EnergyCostCalculationStepProgressEventArgs(0, 0, 0, 0, 0,
                numberOfPumps, numberOfVSPBs, numberOfTanks, numberOfPstns, numberOfTurbines, TextManager.Current["energycosts.calculatingsystemcosts"], false);
            OnCalculationStepProgress(eventArgs);

            if (eventArgs.Cancel)
            {
                OnCalculationFinished(EventArgs.Empty);
                throw new Exception(TextManager.Current["energycosts.calculationcanceledbyuser"]);
            }

            // Runs once, after every pump, VSPB, tank and turbine has been costed, and before the
            // pump stations.
            energyCostEngine.CalculateSystemCostTotals();

            OnCalculationStepFinished(EventArgs.Empty);

            // pump Station Costs
            for (int i = 0; i < numberOfPstns; i++)
            {
                OnCalculationStepStarted(EventArgs.Empty);
                eventArgs = new EnergyCostCalculationStepProgressEventArgs(0, 0, 0, 0, i + 1,
                    numberOfPumps, numberOfVSPBs, numberOfTanks, numberOfPstns, numberOfTurbines, string.Empty, false);
                OnCalculationStepProgress(eventArgs);

                if (eventArgs.Cancel)
                {
                    OnCalculationFinished(EventArgs.Empty);
                    throw new Exception(TextManager.Current["energycosts.calculationcanceledbyuser"]);
                }

                energyCostEngine.CalculateCostsForPumpStation(i);

                OnCalculationStepFinished(EventArgs.Empty);
            }
        }// end CalculateAllCostsWithEvents

        #endregion
    }// end EnergyCostNumericalEngine
}
