/*
 * Prepares SCADA-driven calculation runs by turning closed-element collections for power outages,
 * pipe shutdowns and pipe breaks into timed status overrides on the injected overrides loader,
 * built on top of the inherited engine-loading adapter. Each of the three closed-element overloads
 * validates every referenced element, records the validated IDs on its input object and hands
 * closures to the loader; isolation valves in shutdowns and breaks are redirected to their pipe
 * first. The status helpers translate schema pump, valve, flow control valve and pipe states into
 * engine status codes and throw on unmapped values. The inherited engine input must be ready
 * before any overload runs, since each one reads its calculation options and domain data set.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support;

using ResultsReader = Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class SCADADomainEngineAdapterImpl : IdahoDomainEngineAdapterImpl
    {
        															
		#region Construction/Initialization

		/// <summary>
		/// Only stores the two collaborators without checking them, so a null overrides loader
		/// shows up later as a NullReferenceException when the first override is added.
		/// </summary>
		public SCADADomainEngineAdapterImpl(IEngineOverridesLoader operatorOverridesLoader, ISCADAResultsWriter scadaResultsWriter)
        {
            m_operatorOverridesLoader = operatorOverridesLoader;
            m_scadaResultsWriter = scadaResultsWriter;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Power-outage overload: each row's element is validated, recorded and, when its ID is
        /// positive, closed for the given duration with the closed status for its own type. Unlike
        /// the other two overloads, no isolation valve is redirected to a pipe here.
        /// </summary>
        private void LoadClosedElementsAsControlOverrides(ICollectionFieldListManager closedElementsCollection, System.DateTime startTime, double duration, PowerOutageInput powerOutageData)
        {
			IField closedElementField = null;
			List<int> powerOutageIDs = null;

			closedElementField = closedElementsCollection.Field("OutageElementCollection_OutageElement");
			// Capacity is preset to the row count, since exactly one ID is added per row.
			powerOutageIDs = new List<int>(closedElementsCollection.Count);

			for (int i=0; i < closedElementsCollection.Count; ++i)
			{
				int branchID = ValidateReferencedElement(closedElementField.GetValue(i), ModelingElementType.DomainElement, m_engineInput.GetActiveCalculationOptionsID(StandardCalculationOptionFieldName.EpaNetEngine),
						MessageKeys.SCADA_BadPowerOutageName,
						(int)MessageKeys.SCADA_BadPowerOutageName,
						MessageKeys.SCADA_BadPowerOutageNumber,
						(int)MessageKeys.SCADA_BadPowerOutageNumber);

				// The ID is added before the positive-ID test below, so the stored list keeps one
				// entry per row whatever ID validation returned.
				powerOutageIDs.Add(branchID);

                int elementType = m_engineInput.DomainDataSet.DomainElementTypeID(branchID);

                // Only positive IDs get an override; rows whose ID fails this test stay in the
                // list but change nothing in the run.
                if (branchID > 0)
                {
                    // Convert.ToInt32 rounds the duration to the nearest whole number with ties
                    // going to even, so 90.5 becomes 90 and 91.5 becomes 92. The override is asked
                    // to restore the element's original state afterwards.
                    EngineOverridesLoader.AddStatusOverride(elementType, branchID, (int)Syrofen.Calculations.Pressure.SCADAControlType.PowerOutage,
                        startTime, Convert.ToInt32(duration), GetClosedStatus(elementType), shouldRestoreOriginalState: true);
                }
			}

			// Replaces any earlier list on the input object rather than appending to it.
			powerOutageData.OutageElementIDs = powerOutageIDs;
		}

		/// <summary>
		/// Pipe-shutdown overload: same flow as the power-outage one, but an isolation valve is
		/// swapped for the pipe it sits on before the override is added.
		/// </summary>
		private void LoadClosedElementsAsControlOverrides(ICollectionFieldListManager closedElementsCollection, System.DateTime startTime, double duration, PipeShutdownInput pipeShutdownData)
        {
			IField closedElementField = null;
			List<int> isolationValveIDs = null;

			closedElementField = closedElementsCollection.Field("ShutdownElementsCollection_ShutdownElement");
			isolationValveIDs = new List<int>(closedElementsCollection.Count);

			for (int i=0; i < closedElementsCollection.Count; ++i)
			{
				int branchID = ValidateReferencedElement(closedElementField.GetValue(i), ModelingElementType.DomainElement, m_engineInput.GetActiveCalculationOptionsID(StandardCalculationOptionFieldName.EpaNetEngine),
						MessageKeys.SCADA_PipeShutdownBadIsolationValveName,
						(int)MessageKeys.SCADA_PipeShutdownBadIsolationValveName,
						MessageKeys.SCADA_PipeShutdownBadIsolationValveNumber,
						(int)MessageKeys.SCADA_PipeShutdownBadIsolationValveNumber);

				// The list keeps the validated valve ID, not the pipe ID it is mapped to below.
				isolationValveIDs.Add(branchID);

                int elementType = m_engineInput.DomainDataSet.DomainElementTypeID(branchID);
                // An isolation valve is not closed itself; its pipe is closed instead, and the
                // type is reset to the generic domain element value before the closed status is
                // chosen.
                if (elementType == (int)DomainElementType.PressureIsolationValveElementManager)
                {
                    branchID = GetPipeIDFromIsolationValve(branchID);
                    elementType = (int)ModelingElementType.DomainElement;
                }

                // After a valve swap this checks the pipe ID, not the valve ID stored in the list.
                if (branchID > 0)
                {
                    EngineOverridesLoader.AddStatusOverride(elementType, branchID, (int)Syrofen.Calculations.Pressure.SCADAControlType.PipeShutdown,
                        startTime, Convert.ToInt32(duration), GetClosedStatus(elementType), shouldRestoreOriginalState: true);
                }
			}

			pipeShutdownData.IsolationValveIDs = isolationValveIDs;
		}

		/// <summary>
		/// Pipe-break overload: identical to the pipe-shutdown overload apart from the field name,
		/// message keys and target property, and it also tags its overrides with the PipeShutdown
		/// control type.
		/// </summary>
		private void LoadClosedElementsAsControlOverrides(ICollectionFieldListManager closedElementsCollection, System.DateTime startTime, double duration, PipeBreakInput pipeBreakInput)
        {
			IField closedElementField = null;
			List<int> isolationValveIDs = null;

			closedElementField = closedElementsCollection.Field("ClosedElementsCollection_ClosedElement");
			isolationValveIDs = new List<int>(closedElementsCollection.Count);

			for (int i=0; i < closedElementsCollection.Count; ++i)
			{
				int branchID = ValidateReferencedElement(closedElementField.GetValue(i), ModelingElementType.DomainElement, m_engineInput.GetActiveCalculationOptionsID(StandardCalculationOptionFieldName.EpaNetEngine),
						MessageKeys.SCADA_PipeBreakIsolatedValveName,
						(int)MessageKeys.SCADA_PipeBreakIsolatedValveName,
						MessageKeys.SCADA_PipeBreakIsolatedValveNumber,
						(int)MessageKeys.SCADA_PipeBreakIsolatedValveNumber);

				isolationValveIDs.Add(branchID);

                int elementType = m_engineInput.DomainDataSet.DomainElementTypeID(branchID);
                if (elementType == (int)DomainElementType.PressureIsolationValveElementManager)
                {
                    branchID = GetPipeIDFromIsolationValve(branchID);
                    elementType = (int)ModelingElementType.DomainElement;
                }

                if (branchID > 0)
                {
                    EngineOverridesLoader.AddStatusOverride(elementType, branchID, (int)Syrofen.Calculations.Pressure.SCADAControlType.PipeShutdown,
                        startTime, Convert.ToInt32(duration), GetClosedStatus(elementType), shouldRestoreOriginalState: true);
                }
            }

			pipeBreakInput.IsolationValveIDs = isolationValveIDs;
		}

        #region Demand Node Handling

        /// <summary>
        /// Returns true only for tanks, hydrants, junctions, customer nodes and hydropneumatic
        /// tanks; the tank test uses a ModelingElementType value while the rest use
        /// DomainElementType values, all compared as plain ints.
        /// </summary>
        private bool IsValidDemandNode(int nodeType)
        {
            if (nodeType == (int)ModelingElementType.Tank ||
                nodeType == (int)DomainElementType.IdahoHydrantElementManager ||
                nodeType == (int)DomainElementType.IdahoJunctionElementManager ||
                nodeType == (int)DomainElementType.CustomerNodeElementManager ||
                nodeType == (int)DomainElementType.HydropneumaticTankElementManager)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Demand Node Handling

        /// <summary>
        /// Converts the schema pump status to the engine pump status
        /// </summary>
        /// <param name="schemaStatus">The schema status to convert</param>
        /// <returns>The engine equivalent</returns>
        private int SchemaPumpStatusToPumpStatus(int schemaStatus)
        {
            int engineStatus = -1;

            switch (schemaStatus)
            {
                case (int)Syrofen.Calculations.Pressure.PumpStatus.Run:
                    engineStatus = HdxSimulationCode.StatusCode.PumpRun;
                    break;
                case (int)Syrofen.Calculations.Pressure.PumpStatus.Off:
                    engineStatus = HdxSimulationCode.StatusCode.PumpOff;
                    break;
                default:
                    // Any value other than Run or Off throws, so the initial -1 is never returned.
                    throw new Exception("Unexpected pump status in SCADADomainEngineAdapterImpl:SchemaPumpStatusToPumpStatus.");
            }

            return engineStatus;
        }


        /// <summary>
        /// Converts the schema valve status to the engine valve status
        /// </summary>
        /// <param name="schemaStatus">The schema status to convert</param>
        /// <returns>The engine equivalent</returns>
        private int SchemaValveStatusToValveStatus(int schemaStatus)
        {
            int engineStatus = -1;

            switch (schemaStatus)
            {
                case (int)Syrofen.Calculations.Pressure.ValveStatus.Open:
                    engineStatus = HdxSimulationCode.StatusCode.ValveOpen;
                    break;
                case (int)Syrofen.Calculations.Pressure.ValveStatus.Closed:
                    engineStatus = HdxSimulationCode.StatusCode.ValveClose;
                    break;
                case (int) Syrofen.Calculations.Pressure.ValveStatus.Active:
                    engineStatus = HdxSimulationCode.StatusCode.ValveActive;
                    break;
                default:
                    // Open, Closed and Active are the only mapped values; anything else throws.
                    throw new Exception("Unexpected valve status in SCADADomainEngineAdapterImpl:SchemaValveStatusToValveStatus.");
            }

            return engineStatus;
        }

        /// <summary>
        /// Converts the schema GPV status to the engine valve status
        /// </summary>
        /// <param name="schemaStatus">The schema status to convert</param>
        /// <returns>The engine equivalent</returns>
        private int SchemaGPVStatusToValveStatus(int schemaStatus)
        {
            int engineStatus = -1;

            // Only Active and Closed are mapped here; any other schema value throws.
            switch (schemaStatus)
            {
                case (int)Syrofen.Calculations.Pressure.FlowControlValveStatus.Active:
                    engineStatus = HdxSimulationCode.StatusCode.ValveActive;
                    break;
                case (int)Syrofen.Calculations.Pressure.FlowControlValveStatus.Closed:
                    engineStatus = HdxSimulationCode.StatusCode.ValveClose;
                    break;
                default:
                    throw new Exception("Unexpected GPV status in SCADADomainEngineAdapterImpl:SchemaGPVStatusToValveStatus.");
            }

            return engineStatus;
        }

        /// <summary>
        /// Converts the schema pipe status to the engine pipe status
        /// </summary>
        /// <param name="schemaStatus">The schema status to convert</param>
        /// <returns>The engine equivalent</returns>
        private int SchemaPipeStatusToPipeStatus(int schemaStatus)
        {
            int engineStatus = -1;

            switch (schemaStatus)
            {
                case (int)Syrofen.Calculations.Pressure.PipeShutdownStatus.Closed:
                    engineStatus = HdxSimulationCode.StatusCode.PipeClose;
                    break;
                case (int)Syrofen.Calculations.Pressure.PipeShutdownStatus.Open:
                    engineStatus = HdxSimulationCode.StatusCode.PipeOpen;
                    break;
                default:
                    // Only Open and Closed are mapped; any other schema value throws.
                    throw new Exception("Unexpected pipe status in SCADADomainEngineAdapterImpl:SchemaPipeStatusToPipeStatus.");
            }

            return engineStatus;
        }

        /// <summary>
        /// Picks the engine code that means closed for an element type: PumpOff for the two pump
        /// types, ValveClose for the five control valve types, and PipeClose for every other type,
        /// including types not listed.
        /// </summary>
        private int GetClosedStatus(int elementType)
        {
            int status;

            switch ((DomainElementType)elementType)
            {
                case DomainElementType.StandardPumpElementManager:
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    status = HdxSimulationCode.StatusCode.PumpOff;
                    break;
                case DomainElementType.PRVElementManager:
                case DomainElementType.FCVElementManager:
                case DomainElementType.PSVElementManager:
                case DomainElementType.PBVElementManager:
                case DomainElementType.TCVElementManager:
                    status = HdxSimulationCode.StatusCode.ValveClose;
                    break;
                default:
                    status = HdxSimulationCode.StatusCode.PipeClose;
                    break;
            }
            return status;
        }

        /// <summary>
        /// Gives seconds since midnight from the time of day only, dropping the date and
        /// milliseconds, so the result lies between 0 and 86399; for example 01:30:15 gives 3600 +
        /// 1800 + 15 = 5415.
        /// </summary>
        private int CalculateStartTimeInSeconds(System.DateTime startTime)
        {
            int totalSeconds = (startTime.Hour * 3600) + (startTime.Minute * 60) + startTime.Second;
            return totalSeconds;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Adds two steps to the base count so that progress feedback allows for extra loading work
        /// in this adapter.
        /// </summary>
        protected override int EngineLoadingFeedBackStepCount
		{
            get
            {
                int totalNumberOfFeedbackSteps = base.EngineLoadingFeedBackStepCount + 2;

                return totalNumberOfFeedbackSteps;
            }
        }

		/// <summary>
		/// Private accessor through which all three overloads reach the loader passed to the
		/// constructor.
		/// </summary>
		IEngineOverridesLoader EngineOverridesLoader
		{
			get
			{
				return m_operatorOverridesLoader;
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// Both fields are set only in the constructor.
		/// </summary>
		IEngineOverridesLoader m_operatorOverridesLoader = null;
		ISCADAResultsWriter m_scadaResultsWriter = null;
		#endregion Members
	}
}
