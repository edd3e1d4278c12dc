/*
 * Runs hydraulic calculations for scenarios and drives curve calculations on an engine loaded from
 * the active scenario: hydrant flow versus pressure, system head, and tank pressure versus volume.
 * Every engine is built by NewEngineAdapter, which first fires the pending engine-use callback and
 * attaches licensing data, and is then opened with the scenario's report and output file names. A
 * full run steps a hydraulic pass, then a water quality pass, raising progress events at each step
 * and throwing EngineCancelException when a listener cancels. Curve methods store per-time-step
 * arrays in instance fields that the getters read afterward, and the next calculation replaces
 * them. Customer results and flushing baselines depend on the connection's currently calculating
 * scenario ID, which RunScenarios sets and clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Pressure.Alerts;
using Syrofen.Calculations.Pressure.CustomerResultsCalculation;
using Syrofen.Calculations.Pressure.FlushingResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.NumericalEngine.HydrantCurves;
using Syrofen.Calculations.Pressure.NumericalEngine.SystemHeadCurves;
using Syrofen.Calculations.Pressure.SCADA;
using Syrofen.Calculations.Pressure.SCADA.Overrides;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Domain.Application.Simulator;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.Pressure.MSX.Engine;

namespace Syrofen.Calculations.Pressure.Domain
{
	/// <summary>
	/// Curve results live in instance fields, so an instance holds only the results of its latest
	/// curve calculation of each kind.
	/// </summary>
	public class WaterNumericalEngine : WaterNumericalEngineBase, IHydrantCurveGenerator, ISystemHeadCurveGenerator, IHydropneumaticTankCurveGenerator
	{
		public WaterNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
			: base(domainDataSet, numericalEngineTypeName)
		{
		}

		/// <summary>
		/// Returns the flows stored under that key by the last hydrant or system head curve run. A
		/// key that was not computed gives null, because a Hashtable returns null for a missing
		/// key, and the cast passes null through.
		/// </summary>
		public double[] GetXValuesForTime(int timeStep) 
		{
			return (double[])m_xValues[timeStep];
		}

		/// <summary>
		/// Returns pressures for hydrant curves or heads for system head curves, under the same
		/// keys as GetXValuesForTime.
		/// </summary>
		public double[] GetYValuesForTime(int timeStep) 
		{
			return (double[])m_yValues[timeStep];
		}

		/// <summary>
		/// Equals the length of the timeSteps array given to the last curve calculation; it is not
		/// cleared when that calculation ends.
		/// </summary>
		public int NumberOfCurveTimeSteps
		{
			get {return m_numberOfCurveTimeSteps;}
		}

		/// <summary>
		/// True only while a hydrant or system head curve is being computed; the finally blocks
		/// reset it on success, cancellation and failure.
		/// </summary>
		public bool IsCurveCalculation 
		{
			get {return m_isCurveCalculation;}
		}

		public void CalculateHydrantCurve(int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
		{
			// Declared outside the try so the finally block can close it.
			HydrantCurveEngine eng = null;
			try
			{
				eng = new HydrantCurveEngine();
				// Validation runs before the curve flag, step count and result tables change, so
				// rejected input leaves the previous results in place.
				eng.PreValidateInput(nodeId, nominalFlow, numberOfIntervals, timeSteps);
				m_isCurveCalculation = true;
				// GetUpperBound(0) + 1 is the array length: for time steps {0, 3600, 7200} the
				// upper bound is 2, giving 3 curve time steps.
				m_numberOfCurveTimeSteps = timeSteps.GetUpperBound(0) + 1; 

				IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
				// The curve is computed on whatever scenario is active in the scenario manager,
				// not on one passed in.
				IScenario activeScenario = (IScenario) scenarioManager.Element(scenarioManager.ActiveScenarioID);		
				// Load opens a fresh engine through LoadEngine, and the hydrant curve engine then
				// drives it directly.
				IPressureEngine engine = this.Load(activeScenario);
				OnEngineSimulationStarted();

				// New tables replace the previous curve's results, so those results are gone from
				// here on even if this run later fails.
				m_xValues = new Hashtable();
				m_yValues = new Hashtable();						

				int calculationOptionsID = activeScenario.CalculationOptionsID("EpaNetEngine");
				// Whether pressure dependent demand is used is read from the active scenario's
				// calculation options record and handed to the curve engine.
				bool usePdd = Convert.ToBoolean(ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("EpaNetEngine_UsePressureDependentDemand").GetValue(calculationOptionsID));
				eng.Initialize(engine, usePdd, nodeId, nominalFlow, numberOfIntervals, timeSteps);

				// The body always runs at least once, so one curve time step is computed before
				// GetNextHydrantCurveTimeStep is consulted.
				do
				{
					OnCalculationStepStarted(EventArgs.Empty);
					// The value returned by RunSingleHydrantCurve becomes the progress value
					// reported to listeners.
					CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(eng.RunSingleHydrantCurve(), TextManager.Current["hcp.info.CalculatingHydrantCurve"], false);
					OnCalculationStepProgress(args);
					// Listeners cancel by setting Cancel on the event arguments. The engine is
					// then closed and EngineCancelException is thrown, and the finally block still
					// closes the curve engine.
					if(args.Cancel)
					{
						engine.Close();
						OnCalculationFinished(EventArgs.Empty);
						m_isCurveCalculation = false;
						throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
					}

					// Results are keyed by eng.CurrentCurveTimeStep, so the getters take that
					// value as their key rather than a loop index.
					m_xValues[eng.CurrentCurveTimeStep] = eng.Flows;
					m_yValues[eng.CurrentCurveTimeStep] = eng.Pressures;
					OnCalculationStepFinished(EventArgs.Empty);
				}while(eng.GetNextHydrantCurveTimeStep() > 0);

			}
			finally 
			{
				// Runs on every exit path, so the curve engine is closed and the finish events are
				// raised even when a step throws.
				eng.Close();
				OnEngineSimulationFinished();
				OnCalculationFinished(EventArgs.Empty);
				m_isCurveCalculation = false;
			}
		}

		public void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps, int[] pumpStationPumpIds)
		{
			SystemHeadCurveEngine eng = null;
			try
			{
				eng = new SystemHeadCurveEngine();
				eng.PreValidateInput(pumpId, maximumFlow, numberOfIntervals, timeSteps);
				m_isCurveCalculation = true;
				m_numberOfCurveTimeSteps = timeSteps.GetUpperBound(0) + 1; 

				IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
				IScenario activeScenario = (IScenario) scenarioManager.Element(scenarioManager.ActiveScenarioID);		
				// Loaded the same way as for hydrant curves.
				IPressureEngine engine = this.LoadForSystemHeadCurve(activeScenario, pumpId)	;
				OnEngineSimulationStarted();

				m_xValues = new Hashtable();
				m_yValues = new Hashtable();						
				// The three flags are cleared per run and then set when any time step reports the
				// condition, so they summarize the whole curve. A single unbalanced step leaves
				// HasUnbalancedCurvePoints true.
				m_hasUnbalancedCurvePoints = false;
				m_hasNonSolvableCurvePoints = false;
				m_hasPDDWithThresholdPressure = false;

				// An empty pump station list selects the single-pump Initialize; the four-argument
				// overload always passes an empty list.
				if(pumpStationPumpIds.Length > 0)
					eng.Initialize(engine, pumpId, maximumFlow, numberOfIntervals, timeSteps, pumpStationPumpIds);
				else
					eng.Initialize(engine, pumpId, maximumFlow, numberOfIntervals, timeSteps);

				do
				{
					OnCalculationStepStarted(EventArgs.Empty);
					CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(eng.RunSingleSystemHeadCurve(), TextManager.Current["hcp.info.CalculatingSystemHeadCurve"], false);
					OnCalculationStepProgress(args);
					if(args.Cancel)
					{
						engine.Close();
						OnCalculationFinished(EventArgs.Empty);
						m_isCurveCalculation = false;
						throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
					}

					m_xValues[eng.CurrentCurveTimeStep] = eng.Flows;
					// The Y values here are heads, while hydrant curves store pressures under the
					// same fields.
					m_yValues[eng.CurrentCurveTimeStep] = eng.Heads;
					if(eng.HasUnbalancedCurvePoints)
						m_hasUnbalancedCurvePoints = true;
					if(eng.HasNonSolvableCurvePoints)
						m_hasNonSolvableCurvePoints = true;
					if(eng.HasPDDWithThresholdPressure)
						m_hasPDDWithThresholdPressure = true;
					OnCalculationStepFinished(EventArgs.Empty);
				}while(eng.GetNextSystemHeadCurveTimeStep() > 0);

			}
			finally 
			{
				eng.Close();
				OnEngineSimulationFinished();
				OnCalculationFinished(EventArgs.Empty);
				m_isCurveCalculation = false;
			}
		}

		/// <summary>
		/// Passes an empty array so the main overload uses single-pump initialization.
		/// </summary>
		public void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps)
		{
			int[] pumpStationPumpIds = new int[0];
			CalculateSystemHeadCurve( pumpId,  maximumFlow,  numberOfIntervals,  timeSteps, pumpStationPumpIds);
		}

		/// <summary>
		/// Read after CalculateSystemHeadCurve returns; the value stays until the next system head
		/// curve run clears it.
		/// </summary>
		public bool HasUnbalancedCurvePoints
		{
			get{return m_hasUnbalancedCurvePoints;}
		}

		public bool HasNonSolvableCurvePoints
		{
			get{return m_hasNonSolvableCurvePoints;}
		}

		public bool  HasPDDWithThresholdPressure
		{
			get { return m_hasPDDWithThresholdPressure;}
		}

		/// <summary>
		/// Builds a tank pressure versus volume curve from a gas law tank model and stores it for
		/// GetPressureValues and GetVolumeValues. No pressure engine is loaded and no progress
		/// events are raised.
		/// </summary>
		public void CalculatePressureVersusVolumeCurve(double totalTankVolume, double baseElevation, double initialElevation, double atmosphericPressureHead, double tankInitialLiquidVolume)
		{								
			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IScenario activeScenario = (IScenario) scenarioManager.Element(scenarioManager.ActiveScenarioID);
			int calculationOptionsID = activeScenario.CalculationOptionsID("EpaNetEngine");
			// Liquid specific gravity comes from the active scenario's calculation options record.
			double liquidSpecGravity = Convert.ToDouble(ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity").GetValue(calculationOptionsID));
			
			// Specific gravity times 62.42796057 gives pounds per cubic foot, and dividing by 144
			// square inches per square foot gives psi per foot of liquid height. For gravity 1.0
			// that is 62.428 / 144, or about 0.4335.
			double lbsPerCubicFtLiquid = liquidSpecGravity * 62.42796057;
			double psisPerCubicFtLiquid = lbsPerCubicFtLiquid / 144.0;
	
			// Don't include points that are more than 90% full
			GasLawModelHydropneumaticTank tank = new GasLawModelHydropneumaticTank(totalTankVolume, baseElevation, initialElevation, atmosphericPressureHead, tankInitialLiquidVolume);
			// Invalid tank data throws before the stored arrays change, so the previous curve
			// values remain.
			if (!tank.ValidateAllInput())
				throw new Exception(TextManager.Current["hcp.error.InvalidHydropneumaticTankData"]);
			Syrofen.Calculations.Pressure.NumericalEngine.VolumeVersusLevelPoint[] volumesAndLevels = tank.VolumeVersusLevelCurve.CurvePoints;

			ArrayList pressurePoints = new ArrayList();
			ArrayList volumePoints = new ArrayList();
			for (int i=0; i < volumesAndLevels.Length; i++)
			{
				// The loop stops at the first point above 90% of total volume, so every later
				// point is dropped. With a total volume of 1000, the first point beyond 900 ends
				// the curve.
				if (volumesAndLevels[i].Volume > tank.TotalTankVolume * .9) break;
				// Pressure is the liquid height above the tank base times psi per foot. A level 10
				// above the base with gravity 1.0 gives about 4.335.
				pressurePoints.Add((volumesAndLevels[i].Level - tank.BaseElevation) * psisPerCubicFtLiquid);
				volumePoints.Add(volumesAndLevels[i].Volume);		
			}

			// ToArray with typeof(double) yields a double[]; if the first point already exceeds
			// 90%, both arrays are empty.
			m_pressureValues = (double[])pressurePoints.ToArray(typeof(double));	
			m_volumeValues = (double[])volumePoints.ToArray(typeof(double));	
		}

		/// <summary>
		/// Pressures from the last successful CalculatePressureVersusVolumeCurve, index-aligned
		/// with GetVolumeValues; null before any such call.
		/// </summary>
		public double[] GetPressureValues()
		{
			return m_pressureValues;	
		}

		public double[] GetVolumeValues()
		{
			return m_volumeValues;	
		}

		public override IPressureEngine Load(IScenario scenario)
		{		
			// No decision pumps are passed, which LoadEngine turns into an empty array.
			return LoadEngine(scenario, null);
		}	

		public override IPressureEngine LoadForScheduler(IScenario scenario, HmIDCollection decisionPumpIDs, IEngineUseNotificationCallBack engineUseNotificationCallBack)
		{		
			IPressureEngine engine = this.LoadEngine(scenario, decisionPumpIDs);		

			// The callback is stored after loading, so it does not fire for this load.
			// NotifyOfEngineUse fires it when the next engine adapter is created.
			m_engineUseNotificationCallBack = engineUseNotificationCallBack;

			return engine;
		}
		
		protected override IResultDataConnection NewResultDataConnection()
		{
			// Other methods cast ResultDataConnection to WaterResultDataConnection, which relies
			// on this override.
			return new WaterResultDataConnection(DomainDataSet, this);	
		}	

		/// <summary>
		/// Runs a full hydraulic pass, then a second water quality pass whose progress text depends
		/// on isWaterQuality. It then computes customer results when requested and checks result
		/// alerts.
		/// </summary>
		private void RunBasicHydraulic(EngineAdapter engineAdapter, bool isWaterQuality)
		{
			// Comparing this constant true with IsReportTimeStep means alerts are checked only on
			// report time steps.
			bool bReportTimeStep = true;

			OnEngineSimulationStarted();

			engineAdapter.OpenHydraulicEngine();

            engineAdapter.InitializeHydraulicEngine(true);

			int time = 0;
			int prevTime = 0;
			int totalTime = 0;

			int  timeStepWithAlertMessages = 0; //how many times we had the alert manager check for alert messages

			// Times at which the alerts were checked (report time steps)
			List<int> resultTimes = new List<int>(24);

			do
			{
				OnCalculationStepStarted(EventArgs.Empty);

				// totalTime adds the previous step's length before the step runs, so it holds the
				// current step's start time. With steps of 3600 it reads 0, 3600, 7200.
				totalTime += prevTime;

				CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(engineAdapter.RunSingleHydraulicTimeStep(), TextManager.Current["hcp.info.RunningHydraulicTime"], false);

				// Check for alert firing at the report time steps
				if (bReportTimeStep == engineAdapter.IsReportTimeStep && m_alertManager != null)
				{
					// Each report step gets the next alert index starting at 0, and its start time
					// is kept for the result alert check after the run.
					m_alertManager.CheckForHydraulicAlerts(timeStepWithAlertMessages++);
					resultTimes.Add(totalTime);
				}

				OnCalculationStepProgress(args);

				if(args.Cancel)  //for canceling, engine is manually terminated
				{
					engineAdapter.CloseHydraulicEngine();
					OnCalculationFinished(EventArgs.Empty);
					throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				}

				OnCalculationStepFinished(EventArgs.Empty);

				// A next time step of zero or less ends the hydraulic loop.
				prevTime = engineAdapter.GetNextHydraulicTimeStep();

			}while(prevTime > 0);

            // The hydraulic engine is closed before the water quality pass opens.
            engineAdapter.CloseHydraulicEngine();  //when engine is successfully terminated

            OnEngineSimulationFinished();

			OnEngineResultsPersistStarted();
			// This pass runs even when no water quality is calculated; its progress text then
			// reports saving results.
			engineAdapter.OpenWaterQualityEngine();
			engineAdapter.InitializeWaterQualityEngine(true);

			do
			{
			
				OnCalculationStepStarted(EventArgs.Empty);

				string key = isWaterQuality ? "hcp.info.RunningWaterQualityTime" : "hcp.info.SavingResultsForTime";
				CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(engineAdapter.RunSingleWaterQualityTimeStep(), TextManager.Current[key], false);
				OnCalculationStepProgress(args);

				if(args.Cancel)
				{
					engineAdapter.CloseWaterQualityEngine();
					OnCalculationFinished(EventArgs.Empty);
					throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				}

				OnCalculationStepFinished(EventArgs.Empty);

			}while(engineAdapter.GetNextWaterQualityTimeStep() > 0);

			engineAdapter.CloseWaterQualityEngine();

			WaterResultDataConnection con = (WaterResultDataConnection)ResultDataConnection;
			int scenarioID = con.CurrentlyCalculatingScenarioID;

			//Calculate the customer results if requested.
			con.CurrentlyCalculatingScenarioID = 0;//we need to set the ResultDataConnection scenario ID to Zero in order to 
			                                       //get the information from the database for the customers results since
											      //this is currently a new scenario that we are calculating and it hasn't
												 //stored any information in the database or results files.
				if (ShouldCalculateCustomerResults)
				{
					// The scenario's connection is opened only if not already active, and it is
					// closed after the customer results either way.
					if (!con.IsActive(scenarioID))
						con.Open(scenarioID);

					m_customerResultsCalculator.CalculateCustomerResults(scenarioID, engineAdapter.SimulationStartTime, con);

					con.Close(scenarioID);
				}

					//Check alerts
			if (m_alertManager != null)
                {
                    // Result alerts use the report step times gathered in the hydraulic loop. The
                    // saved count equals the number of report steps checked.
                    m_alertManager.CheckForHydraulicResultsAlerts(engineAdapter.SimulationStartTime, resultTimes);
                    m_alertManager.SaveAlertMessages(resultTimes.Count);
                }


            // The ID is restored for the rest of the run; RunScenarios clears it in its finally
            // block.
            con.CurrentlyCalculatingScenarioID = scenarioID;

			OnEngineResultsPersistFinished();
		}
			
		/// <summary>
		/// Same two-pass run as RunBasicHydraulic, but before every hydraulic step the operator
		/// overrides are restored and then reapplied for the elapsed time.
		/// </summary>
		private void RunSCADAHydraulic(EngineAdapter engineAdapter, EngineOverrideManager operatorOverrideManager, bool isWaterQuality)
		{
			bool bReportTimeStep = true;
			OnEngineSimulationStarted();

			engineAdapter.OpenHydraulicEngine();

            engineAdapter.InitializeHydraulicEngine(true);

			int totalTime = 0;

			int timeStepWithAlertMessages = 0; //how many times we had the alert manager check for alert messages
			
			// Times at which the alerts were checked (report time steps)
			List<int> resultTimes = new List<int>(24);

			int nextHydraulicTimeStep;
			do
			{
				// Restoring first undoes the overrides applied for the previous time before those
				// for totalTime are set.
				operatorOverrideManager.RestoreElementOverrides(totalTime);
				operatorOverrideManager.ApplyElementOverrides(totalTime);

				OnCalculationStepStarted(EventArgs.Empty);

				CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(engineAdapter.RunSingleHydraulicTimeStep(), TextManager.Current["hcp.info.RunningHydraulicTime"], false);
				
				// Check for alert firing at the report time steps
				if (bReportTimeStep == engineAdapter.IsReportTimeStep && m_alertManager != null)
				{
					m_alertManager.CheckForHydraulicAlerts(timeStepWithAlertMessages++);
					resultTimes.Add(totalTime);
				}

				OnCalculationStepProgress(args);

				if(args.Cancel)  //for canceling, engine is manually terminated
				{
					engineAdapter.CloseHydraulicEngine();
					OnCalculationFinished(EventArgs.Empty);
					throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				}

				nextHydraulicTimeStep = engineAdapter.GetNextHydraulicTimeStep();
				// totalTime advances after the step by the next step's length, so each iteration
				// starts at the same times RunBasicHydraulic computes: 0, 3600, 7200 for steps of
				// 3600.
				totalTime += nextHydraulicTimeStep;
				OnCalculationStepFinished(EventArgs.Empty);

			}while(nextHydraulicTimeStep > 0);

			// Overrides are finalized while the hydraulic engine is still open.
			operatorOverrideManager.FinalizeElementOverrides();
            engineAdapter.CloseHydraulicEngine();  //when engine is successfully terminated

            OnEngineSimulationFinished(); 

			OnEngineResultsPersistStarted();
			engineAdapter.OpenWaterQualityEngine();
			engineAdapter.InitializeWaterQualityEngine(true);

			do
			{
			
				OnCalculationStepStarted(EventArgs.Empty);

				string key = isWaterQuality ? "hcp.info.RunningWaterQualityTime" : "hcp.info.SavingResultsForTime";
				CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(engineAdapter.RunSingleWaterQualityTimeStep(), TextManager.Current[key], false);
				OnCalculationStepProgress(args);

				if(args.Cancel)
				{
					engineAdapter.CloseWaterQualityEngine();
					OnCalculationFinished(EventArgs.Empty);
					throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				}

				OnCalculationStepFinished(EventArgs.Empty);

			}while(engineAdapter.GetNextWaterQualityTimeStep() > 0);

			engineAdapter.CloseWaterQualityEngine();

			WaterResultDataConnection con = (WaterResultDataConnection)ResultDataConnection;
			int scenarioID = con.CurrentlyCalculatingScenarioID;

			//Calculate the customer results if requested.
			con.CurrentlyCalculatingScenarioID = 0;//we need to set the ResultDataConnection scenario ID to Zero in order to 
			//get the information from the database for the customers results since
			//this is currently a new scenario that we are calculating and it hasn't
			//stored any information in the database or results files.
			if (ShouldCalculateCustomerResults)
			{
				if (!con.IsActive(scenarioID))
					con.Open(scenarioID);

				m_customerResultsCalculator.CalculateCustomerResults(scenarioID, engineAdapter.SimulationStartTime, con);

				con.Close(scenarioID);
			}

			//Check alerts
			if (m_alertManager != null)
			{
				m_alertManager.CheckForHydraulicResultsAlerts(engineAdapter.SimulationStartTime, resultTimes);
				// The alert index counter equals the number of report steps checked, the same
				// count as resultTimes.
				m_alertManager.SaveAlertMessages(timeStepWithAlertMessages);
			}

			con.CurrentlyCalculatingScenarioID = scenarioID;

			OnEngineResultsPersistFinished();
		}

		/// <summary>
		/// Imports SCADA initial settings into the given target and records the start time and
		/// imported values through the results writer. importDateTime returns the time the run is
		/// tied to.
		/// </summary>
		private void ImportSCADAInitialSettings(INumericalEngineInput engineInput,
			ISCADAImportTarget scadaImportTarget,
			IInitialSettingsProperties initialSettingsProperties,
			ISCADAResultsWriter scadaResultsWriter,
			ref DateTime importDateTime,
			out bool badQualityValuesSkipped)
		{
			badQualityValuesSkipped = false;

			// The license feature data records the simulation mode by its enum name.
			if (m_licenseProvider != null)
			{
				//set the feature user data for the license provider for SCADA
				m_licenseProvider.AddFeatureUserData("SCADA calculation type", Enum.GetName(typeof(SimulationMode), initialSettingsProperties.SimulationMode));
			}

			// Historical mode imports nothing: it writes the historical start time and an element
			// count of zero.
			if ((SimulationMode)initialSettingsProperties.SimulationMode == Calculations.Pressure.SCADA.SimulationMode.Historical)//historical simulation
			{
				importDateTime = initialSettingsProperties.HistoricalDateTime;
				scadaResultsWriter.WriteStartDateTime(importDateTime);
				scadaResultsWriter.WriteElementCount(0);
			}
			else //observed/current modes
			{
				// Any mode not matched below keeps a realtime import and writes DateTime.MinValue
				// as the start time.
				SCADAImportType importType = SCADAImportType.Realtime;
				importDateTime = DateTime.MinValue;
				int scenarioID = engineInput.ActiveScenario;

				if ((SimulationMode)initialSettingsProperties.SimulationMode == SimulationMode.NearRealtimeHydraulic
					|| (SimulationMode)initialSettingsProperties.SimulationMode == SimulationMode.RealtimeExtendedPeriod)
				{
					// Near realtime and realtime extended period modes overwrite the scenario's
					// base date and analysis start time with the current time, so the simulation
					// starts now.
					int durationCalculationOptionsID = ((IScenario)DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID("EpaNetEngine");
					ICalculationOptionsManager durationCalculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
					IEditField durationBaseDateField = (IEditField)durationCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
					IEditField durationSimStartField = (IEditField)durationCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");
					importDateTime = DateTime.Now;
					durationBaseDateField.SetValue(durationCalculationOptionsID, importDateTime);
					durationSimStartField.SetValue(durationCalculationOptionsID, importDateTime);
				}
				else if ((SimulationMode)initialSettingsProperties.SimulationMode == SimulationMode.Fixed
					|| (SimulationMode)initialSettingsProperties.SimulationMode == SimulationMode.LiveExtendedPeriod)
				{
					// Fixed and live extended period modes import values from the configured
					// historical time instead.
					importType = SCADAImportType.Historical;
					importDateTime = initialSettingsProperties.HistoricalDateTime;
				}
				
				Syrofen.SCADA.Domain.Application.IScadaAdapter scadaAdapter = ((IScadaDataConnection)ResultDataConnection).GetScadaDataReader().ScadaAdapter;
				InitialSettingsSCADAImporter importer = new InitialSettingsSCADAImporter(DomainDataSet, scadaAdapter, m_actionObserver);
				// The historical date is passed whatever the mode.
				ImportStatistics importResult = importer.DoSCADAImport(importType, initialSettingsProperties.HistoricalDateTime, null, true, scadaImportTarget, scenarioID, false, string.Empty);

				// Tells the caller whether any signal was skipped because of bad quality.
				badQualityValuesSkipped = importResult.SkippedAtLeastOneSignalDueToBadQuality;
				scadaResultsWriter.WriteStartDateTime(importDateTime);
				// The writer receives the import's modified element actions as the imported
				// values.
				scadaResultsWriter.WriteImportedSCADAValues((IDictionary)importResult.GetModifiedElementActions());
			}
		}

		private void ImportInitialConditionsToModel(INumericalEngineInput engineInput,
													IInitialSettingsProperties initialSettingsProperties,
													ISCADAResultsWriter scadaResultsWriter,
													ref DateTime importDateTime,
													out bool badQualityValuesSkipped)
		{
			//get the active alternatives
			int scenarioID = engineInput.ActiveScenario;
			// The imported settings go into the scenario's active demand and operational
			// alternatives, so they change the model data itself.
			IScenario scenario = (IScenario) DomainDataSet.ScenarioManager.Element(scenarioID);
			int demandAlternativesID = scenario.AlternativeID((int)AlternativeType.DemandAlternative);
			IAlternative activeDemandAlternative = (IAlternative) DomainDataSet.AlternativeManager((int)AlternativeType.DemandAlternative).Element(demandAlternativesID);
			int operationalAlternativesID = scenario.AlternativeID((int)AlternativeType.OperationalAlternative);
			IAlternative activeOperationalAlternative = (IAlternative)DomainDataSet.AlternativeManager((int)AlternativeType.OperationalAlternative).Element(operationalAlternativesID);
			AlternativeInitialSettingsTarget initialSettingsTarget = new AlternativeInitialSettingsTarget(activeDemandAlternative, activeOperationalAlternative);

			ImportSCADAInitialSettings(engineInput, initialSettingsTarget, initialSettingsProperties, scadaResultsWriter, ref importDateTime, out badQualityValuesSkipped);
		}

		private void ImportInitialConditionsToPressureEngine(INumericalEngineInput engineInput,
															PressureEngineSCADAAdapter pressureEngineSCADAAdapter,
															IInitialSettingsProperties initialSettingsProperties,
															ISCADAResultsWriter scadaResultsWriter,
															ref DateTime importDateTime,
															out bool badQualityValuesSkipped)
		{
			// Here the settings go to a pressure engine through its SCADA adapter rather than to
			// model alternatives.
			PressureEngineInitialSettingsTarget scadaImportTarget = new PressureEngineInitialSettingsTarget(pressureEngineSCADAAdapter);
			ImportSCADAInitialSettings(engineInput, scadaImportTarget, initialSettingsProperties, scadaResultsWriter, ref importDateTime, out badQualityValuesSkipped);
		}

		private void RunFireFlow(EngineAdapter engineAdapter)
		{
			OnEngineSimulationStarted();
			
			// The helper reports progress through OnCalculationStepProgress and is disposed even
			// when it throws; simulation finished is raised only when it returns.
			FireFlowRunHelper fireFlowRunHelper = new FireFlowRunHelper(true);
			try
			{
				fireFlowRunHelper.RunFireFlow(engineAdapter, new FireFlowRunHelper.StepProgressUpdateEventHandler(OnCalculationStepProgress), m_parallelFireFlowCalculations);
			}
			finally 
			{
				fireFlowRunHelper.Dispose();
			}
			

			OnEngineSimulationFinished();
		}

		private void RunFlushing(EngineAdapter engineAdapter, INumericalEngineInput engineInput)
		{
			OnEngineSimulationStarted();
			engineAdapter.OpenFlushingEngine();
			// Baseline maximum link velocities come from this scenario's hydraulic output file and
			// must be set before the flushing engine is initialized.
			IDictionary baselineMaximumVelocities = GetBaselineMaximumVelocities();
			engineAdapter.SetBaselineMaximumVelocities(baselineMaximumVelocities);
			engineAdapter.InitializeFlushingEngine();
			
			//tripling the number of simulation timesteps so that the flushing reports are more aligned with the Flush trial length
			//that is user-specified.
			int numberOfCalculationTimeSteps = engineAdapter.NumberOfTrials;
			// With 10 trials the engine runs 30 events; the original count is restored after the
			// loop.
			engineAdapter.NumberOfTrials = numberOfCalculationTimeSteps * 3;

			do
			{
				OnCalculationStepStarted(EventArgs.Empty);
				CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(engineAdapter.RunSingleFlushingEvent(), TextManager.Current["hcp.info.CalculatingFlushingEvent"], false);
				OnCalculationStepProgress(args);

				if(args.Cancel)
				{
					engineAdapter.CloseFlushingEngine();
					OnCalculationFinished(EventArgs.Empty);
					throw new Syrofen.Calculations.Support.EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				}

				OnCalculationStepFinished(EventArgs.Empty);

			}while(engineAdapter.GetNextFlushingEvent() > 0);

			engineAdapter.CloseFlushingEngine();  
			engineAdapter.NumberOfTrials = numberOfCalculationTimeSteps;
			// The summary file is updated only after the flushing engine is closed and the trial
			// count is restored.
			UpdateFlushingSummaryResultsFile(engineInput);
			OnEngineSimulationFinished();
		}		
		

		/// <summary>
		/// Check if the OF engine is being used in Hammer.  If it is being used
		/// in Hammer then always return true.  If not used in Hammer then return false.
		/// </summary>
		/// <returns>true if product id of the license is from Hammer</returns>
		private bool UsedInHammer()
		{
			// True only with an application license whose product ID is 1225; the license provider
			// is not consulted.
			if (m_ApplicationLicense != null && m_ApplicationLicense.Product.ID == 1225)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Every engine load and run goes through here, so the pending engine-use callback fires on
		/// the first adapter created after it was stored.
		/// </summary>
		private EngineAdapter NewEngineAdapter( )
		{
			// Notify the license connection that a license should be taken out if necessary.
			NotifyOfEngineUse();

			EngineAdapter engineAdapter;
			// Only the MSX analysis calculation type gets the MSX adapter. RunScenarios sets
			// hydraulics only before calling, so scenario runs always get the plain adapter.
			if (m_calculationType == (short)Pressure.CalculationType.MSXAnalysis)
				engineAdapter = new MSXEngineAdapter();
			else
				engineAdapter = new EngineAdapter();
			
			if (m_licenseProvider != null)
			{
				// Feature data from an earlier run is cleared before a new compute tracking ID is
				// attached.
				m_licenseProvider.FeatureDataMap.Clear();
				Guid computeTrackingID = m_licenseProvider.GetComputeTrackingID();
				engineAdapter.SetLicensingInfo(m_licenseProvider, computeTrackingID);
			}
			else
			{
				// Without a license provider, the application license object is passed along with
				// a fixed compute ID.
				Guid computeTrackingID = WaterObjectsComputeId;
				//use the legacy approach of passing the license object to the numerical engine
				engineAdapter.SetLicensingInfo(m_ApplicationLicense, computeTrackingID);
			}
			string licenseKey = m_licenseKey;
			if(licenseKey != null)
			{
				// A license key is set only when one is present.
				engineAdapter.SetLicenseKey(licenseKey);
			}

			return engineAdapter;
		}

		/// <summary>
		/// Notify any consumer ( license connection through callback ) that the engine is now using an engine to perform
		/// the pressure or SCADA calculation.  
		/// </summary>
		private void NotifyOfEngineUse()
		{
			// Notify any consumer ( license connection through callback ) that the engine is now using an engine to perform
			// the pressure or SCADA calculation.  The notification can then be handled by the consumer in her own
			// way. But here the intention is to use it to take out OF pressure engine license
			if( m_engineUseNotificationCallBack != null)
			{
				// Because the field is static, clearing it affects every instance, so only one
				// adapter creation notifies per stored callback.
				m_engineUseNotificationCallBack.OnPressureEngineUse();
				// Once it has been called we don't need to call it again
				// Release so that reference is available for garbage collector
				m_engineUseNotificationCallBack = null;
			}
		}

		/// <summary>
		/// Reads each link's maximum velocity from the output file of the scenario currently being
		/// calculated. RunFlushing therefore needs that ID set and that file written.
		/// </summary>
		private IDictionary GetBaselineMaximumVelocities()
		{
			IHmIDToDoubleDictionary retVal = null;

			WaterResultDataConnection connection = (WaterResultDataConnection)ResultDataConnection;
			int scenarioID = connection.CurrentlyCalculatingScenarioID;
			string filename = WaterResultDataConnection.OutputFileName(connection.DomainDataSet, scenarioID);
			PressureResultsReader reader = null;
			try
			{
				reader = new PressureResultsReader();
				reader.Open(filename);
				// Link IDs and maximum velocities are parallel arrays, read with the same index.
				int numberOfLinks = reader.LinkIDs.Length;
				retVal = DictionaryLibrary.NewHmIDToDoubleDictionary(numberOfLinks);
				double[] allMaxVelocities = reader.MaxVelocitiesForAllLinks;
				string[] linkIDs = reader.LinkIDs;
				for(int i = 0; i < numberOfLinks; ++i)
				{
					// Link IDs are stored as strings and parsed; a non-numeric ID throws
					// FormatException.
					int linkID = Convert.ToInt32(linkIDs[i]);
					retVal.Add(linkID, allMaxVelocities[i]);
				}
			}
			finally
			{
				// The reader is closed on every path, including when Open throws.
				if(reader != null)
					reader.Close();
			}

			return retVal;
		}

		protected override void RunImpl(ModelingElementCollection scenarios)
		{
			// Running and validating share RunScenarios; the flag decides whether hydraulics run.
			RunScenarios(scenarios, false);
		}

		public override void Validate(ModelingElementCollection scenarios)
		{
			RunScenarios(scenarios, true);
		}

		public override IPressureEngine LoadForSystemHeadCurve(IScenario scenario, int pumpId)
		{
			// Loads exactly as Load does, with no decision pumps.
			return LoadEngine(scenario, null);
		}

		/// <summary>
		/// Loads the scenario into a new engine (for the curve and scheduler calculations, which
		/// drive the engine themselves); the caller closes it.
		/// </summary>
		private IPressureEngine LoadEngine(IScenario scenario, HmIDCollection decisionPumpIDs)
		{
			GenericNumericalEngineInput engineInput = new GenericNumericalEngineInput(DomainDataSet);
			// A null pump collection becomes an empty array.
			engineInput.SetActiveScenario(scenario.Id, decisionPumpIDs == null ? new int[0] : decisionPumpIDs.ToArray());
			EngineAdapter engineAdapter = NewEngineAdapter();
			OnEngineLoadStarted();
			// The final false is the validating flag, so this is a full load.
			engineAdapter.Open(DomainDataSet, this, engineInput, WaterResultDataConnection.ReportFileName(DomainDataSet, scenario.Id),
				WaterResultDataConnection.OutputFileName(DomainDataSet, scenario.Id), false);
			OnEngineLoadFinished();
			return engineAdapter;
		}

		/// <summary>
		/// Each scenario is loaded into the engine (validating, the load alone checks the model) and
		/// its hydraulics are run; the engine writes the scenario's results file, which the result
		/// data connection reads.
		/// </summary>
		private void RunScenarios(ModelingElementCollection scenarios, bool validating)
		{
			// The same connection object serves every scenario in the loop.
			WaterResultDataConnection connection = (WaterResultDataConnection)ResultDataConnection;
			foreach (IScenario scenario in scenarios)
			{
				int scenarioID = scenario.Id;
				// When running, an open connection for the scenario is closed first; validation
				// leaves it as it is.
				if (!validating && connection.IsActive(scenarioID))
					connection.Close(scenarioID);

				GenericNumericalEngineInput engineInput = new GenericNumericalEngineInput(DomainDataSet);
				engineInput.SetActiveScenario(scenarioID, new int[0]);
				// Setting hydraulics only before creating the adapter makes NewEngineAdapter pick
				// the plain adapter.
				m_calculationType = (int)Pressure.CalculationType.HydraulicsOnly;
				EngineAdapter engineAdapter = NewEngineAdapter();
				OnEngineLoadStarted();
				try
				{
					engineAdapter.Open(DomainDataSet, this, engineInput, WaterResultDataConnection.ReportFileName(DomainDataSet, scenarioID),
						WaterResultDataConnection.OutputFileName(DomainDataSet, scenarioID), validating);
					OnEngineLoadFinished();
					// continue still passes through the finally block, so the validated adapter is
					// closed.
					if (validating)
						continue;
					// The scenario's duration and start time are kept in base fields for the run.
					m_simulationDuration = engineAdapter.SimulationDuration;
					m_simulationStartTime = engineAdapter.SimulationStartTime;
					// RunBasicHydraulic reads this ID to compute customer results for the
					// scenario.
					connection.CurrentlyCalculatingScenarioID = scenarioID;
					RunBasicHydraulic(engineAdapter, false);
				}
				finally
				{
					engineAdapter.Close();
					// Cleared on every exit, so no later call sees a scenario that is no longer
					// calculating.
					connection.CurrentlyCalculatingScenarioID = 0;
				}
			}
		}

		/// <summary>
		/// After a flushing run, each target pipe's highest velocity and shear stress over the
		/// scenario's flushing events are written to the flushing study's summary (cross area) file.
		/// </summary>
		private void UpdateFlushingSummaryResultsFile(INumericalEngineInput engineInput)
		{
			WaterResultDataConnection connection = (WaterResultDataConnection)ResultDataConnection;
			FlushingResultsFileReader reader = new FlushingResultsFileReader(WaterResultDataConnection.FlushingOutputFileName(DomainDataSet, engineInput.ActiveScenario, false));
			// If the scenario's flushing output cannot be opened, the method returns and the
			// summary file is left unchanged.
			if (!reader.Open())
				return;
			try
			{
				// Writes to the summary file of the connection's active flushing study, one update
				// per target pipe with its maximum velocity event, velocity and shear stress.
				using (FlushingCrossAreaResultsFileWriter writer = new FlushingCrossAreaResultsFileWriter(WaterResultDataConnection.FlushingCrossAreaOutputFileName(DomainDataSet, connection.ActiveFlushingStudyID, false)))
				{
					for (int i = 0; i < reader.GetNumberOfTargetPipes(); i++)
						writer.UpdateTargetPipeValues(reader.GetTargetPipeID(i), reader.GetMaxAchievedVelocityEventID(i), reader.GetMaxAchievedVelocity(i), reader.GetShearStressMaximumAchieved(i));
					// Flushed before the using block disposes the writer.
					writer.Flush();
				}
			}
			finally
			{
				reader.Close();
			}
		}

		// Customer results are calculated when a customer results calculator was set up for the run.
		private bool ShouldCalculateCustomerResults
		{
			get { return m_customerResultsCalculator != null; }
		}

		#region Instance Variables
		/// <summary>
		/// Set from the timeSteps length at the start of each curve calculation.
		/// </summary>
		private int m_numberOfCurveTimeSteps;
        private bool m_isCurveCalculation;
        private AlertManager m_alertManager;
		private CustomerResultsCalculator m_customerResultsCalculator;

		/// <summary>
		/// Keyed by curve time step, each value a double[] for that step; both tables are replaced
		/// at the start of each curve run.
		/// </summary>
		private Hashtable m_yValues;
		private Hashtable m_xValues;

		/// <summary>
		/// Filled together by CalculatePressureVersusVolumeCurve, so both arrays have the same
		/// length.
		/// </summary>
		private double[] m_pressureValues;
		private double[] m_volumeValues;
		/// <summary>
		/// These three are reset per system head curve run and set when any time step reports the
		/// condition.
		/// </summary>
		private bool m_hasUnbalancedCurvePoints;
		private bool m_hasNonSolvableCurvePoints;
		private bool m_hasPDDWithThresholdPressure;
		/// <summary>
		/// Static, so the callback is shared by all instances and cleared after its first use by
		/// any of them.
		/// </summary>
		private static IEngineUseNotificationCallBack m_engineUseNotificationCallBack;
		#endregion
	}
}
