/*
 * Runs a dynamic hydraulic analysis for each scenario and relays the external engine's progress to
 * the host's calculation events. RunImpl first brings catchment hydrology up to date through
 * RunHydrology, which may reuse, recompute or validate it. It then hands the network input to a
 * DynamicEngineBase whose run reports back through a callback. RunScenario creates a named
 * memory-mapped file and two named events, keyed on the scenario's input file path.
 * FLDEngineRunning then polls them, reads each start, progress or stop message from the shared
 * view, and writes a cancel flag back until the engine process ends. The handles live in fields
 * between those two calls, so only one scenario can run at a time per instance.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Library;
using Syrofen.Support.Win32Api;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Calculations.Dynamic.Domain
{
	#region class FLDNumericalEngine
	/// <summary>
	/// Engine driving hydrology plus the dynamic solver; exposes validation-failed and cancelled
	/// events besides the base calculation events.
	/// </summary>
	public class FLDNumericalEngine: NumericalEngineBase, ILicensedNumericalEngine
	{
		#region Construction, Initialization, Finalization

		public FLDNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineType) : base(domainDataSet, numericalEngineType)
		{
		}

		/// <summary>
		/// Hides the base method with new, so the license stored here is only set when called
		/// through this type; it is passed to the hydrology runner, validation and RunAnalysis.
		/// </summary>
		public new void SetLicensingInfo(License license)
		{
			m_license = license;
		}

		public bool ValidateData
		{
			get { return validateData; }
			set { validateData = value; }
		}

		/// <summary>
		/// When false and hydrology results exist that pass CheckHydrology, RunHydrology reuses
		/// them without recalculating.
		/// </summary>
		public bool ComputeHydrology
		{
			get { return m_boolComputeHydrology; }
			set { m_boolComputeHydrology = value; }
		}

		/// <summary>
		/// When true, RunImpl stops after hydrology for every scenario and the dynamic engine is
		/// never started.
		/// </summary>
		public bool ComputeHydrologyOnly
		{
			get
			{ return m_boolComputeHydrologyOnly; }
			set
			{ m_boolComputeHydrologyOnly = value; }
		}

		/// <summary>
		/// Forces a recalculation when hydrology results already exist, even if they pass
		/// CheckHydrology.
		/// </summary>
		public bool ComputeHydrologyOverride
		{
			get
			{ return m_boolComputeHydrologyOverride; }
			set
			{ m_boolComputeHydrologyOverride = value; }
		}

		private bool m_boolComputeHydrologyOnly = false;
		private bool m_boolComputeHydrologyOverride = false;

		private bool validateData = true;
		private bool m_boolComputeHydrology = true;



		#endregion Construction, Initialization, Finalization

		#region Public Methods
		public IUserNotificationManager UserNotifications
		{
			get { return m_managerUserNotifications; }
			set { m_managerUserNotifications = value; }
		}

		public IDictionary NumericFormatterMap
		{
			get { return m_dictionaryNumericFormatterMap; }
			set { m_dictionaryNumericFormatterMap = value; }
		}

		public Object OwnerWindow
		{
			get { return m_objectOwnerWindow; }
			set { m_objectOwnerWindow = value; }
		}

		public bool IsBatchMode
		{
			get { return m_boolIsBatchMode; }
			set { m_boolIsBatchMode = value; }
		}

		/// <summary>
		/// Set for the duration of RunImpl and cleared in its finally block, so it is null outside
		/// a run.
		/// </summary>
		static internal FLDNumericalEngine Current
		{
			get { return currentNumericalEngine; }
			set { currentNumericalEngine = value; }
		}

		static FLDNumericalEngine currentNumericalEngine = null;

		private int totalSteps;

		private int TotalSteps
		{
			get { return totalSteps; }
			set { totalSteps = value; }
		}

		/// <summary>
		/// Handles a type 1 message: stores the step count used as the divisor for later progress
		/// percentages.
		/// </summary>
		internal void StartDialog(int steps, string msg)
		{
			TotalSteps = steps;
			OnScenarioCalculationStarted(EventArgs.Empty);
		}

		internal bool IsDialogCancelled( int currentstep, string phase, string msg )
		{
			OnCalculationStepStarted(EventArgs.Empty);
			// Example: step 3 of 12 gives 3/12*100 = 25; doubles avoid integer division truncating
			// to 0.
			int per = Convert.ToInt32(((Convert.ToDouble(currentstep, CultureInfo.InvariantCulture)/Convert.ToDouble(TotalSteps, CultureInfo.InvariantCulture))*100));

			string label = TextManager.Current["hcdd.FLDNumericalEngineIsDialogCancelledCalculationStepProgressLabelPhaseMessage", phase, msg];
			CalculationStepProgressEventArgs e = new CalculationStepProgressEventArgs(per, label, false);
			OnCalculationStepProgress(e);
			OnCalculationStepFinished(EventArgs.Empty);
			// A progress handler may set Cancel; the value is written back to the engine through
			// the shared view.
			return e.Cancel;
		}

		/// <summary>
		/// Handles a type 3 message by ending the scenario calculation.
		/// </summary>
		internal void StopDialog(int scode, string msg)
		{
			OnScenarioCalculationFinished(EventArgs.Empty);
		}

		/// <summary>
		/// Runs each scenario in turn: the catchment hydrology first (RunHydrology), then, unless
		/// only hydrology is asked for, the dynamic engine through RunScenario. SWGFLDNumericalEngine
		/// calls it as base.RunImpl, and CSDNumericalEngine runs this engine after setting its flags.
		/// A new runner is made per scenario, because RunAnalysis disposes the runner and the network
		/// input it is given.
		/// </summary>
		protected override void RunImpl(ModelingElementCollection scenarios)
		{
			// Published so other code in the assembly can reach the running engine during the run.
			Current = this;
			OnCalculationStarted(EventArgs.Empty);
			try
			{
				for (int i = 0; i < scenarios.Count; i++)
				{
					IScenario scenario = (IScenario)scenarios[i];
					DomainNetworkElementInput networkElementInput = NewDomainNetworkElementInput(DomainDataSet);
					SupportElementElementInput supportElementInput = NewSupportElementElementInput(DomainDataSet);
					IHydrologyHydraulicsRunner hhRunner = new HydrologyHydraulicsRunner(DomainDataSet, OwnerWindow, License);

					bool hydrologyDone = RunHydrology(scenario, networkElementInput, supportElementInput, hhRunner);
					// A failed or cancelled hydrology, or a hydrology-only run, skips the dynamic
					// engine for this scenario.
					if (!hydrologyDone || ComputeHydrologyOnly)
					{
						// Read before Dispose, since the calculator belongs to the runner being
						// disposed.
						bool cancelled = hhRunner.CatchmentCalculator.ProcessCancelled;
						hhRunner.Dispose();
						networkElementInput.Dispose();
						if (cancelled)
						{
							OnCalculationCancelled();
							return;
						}
						// A failure that was not a cancel moves on to the next scenario instead of
						// stopping the whole run.
						continue;
					}

					DynamicEngineBase engine = GetDynamicEngine();
					RunScenario(engine, networkElementInput, supportElementInput, DomainDataSet, scenario.Id, hhRunner);
					// A cancel from the dynamic engine stops the remaining scenarios as well.
					if (engine.Cancelled)
					{
						OnCalculationCancelled();
						return;
					}
				}
			}
			finally
			{
				// Raised on every exit path, including cancels and exceptions.
				OnCalculationFinished(EventArgs.Empty);
				Current = null;
			}
		}

		/// <summary>
		/// Overridable factory so a derived engine can supply another solver.
		/// </summary>
		protected virtual DynamicEngineBase GetDynamicEngine()
		{
			return new Syrofen.Calculations.Dynamic.DynamicEngine();
		}

		protected override IResultDataConnection NewResultDataConnection()
		{
			return new FLDResultDataConnection(DomainDataSet, this);
		}

        protected virtual DomainNetworkElementInput NewDomainNetworkElementInput(IDomainDataSet adataset)
        {
            return new DomainNetworkElementInput(adataset);
        }

        protected virtual SupportElementElementInput NewSupportElementElementInput(IDomainDataSet adataset)
        {
            return new SupportElementElementInput(adataset);
        }

        /// <summary>
        /// Creates the shared-memory channel, runs the analysis while FLDEngineRunning services the
        /// channel, then always closes the handles.
        /// </summary>
        private void RunScenario(DynamicEngineBase engine, DomainNetworkElementInput networkElementInput, SupportElementElementInput supportElementInput, IDomainDataSet domainDataSet, int scenarioID, IHydrologyHydraulicsRunner hhRunner)
		{
			IntPtr handler1 = IntPtr.Zero;
			IntPtr handler2 = IntPtr.Zero;

			string inputName = FLDResultDataConnection.InputFileName(domainDataSet, scenarioID);

			// Example: "C:\Run\a.inp" becomes "C__Run_a.inp", so the path can be embedded in file
			// and kernel object names.
			string token = inputName.Replace(@"\", "_");
			token = token.Replace(":", "_");
			// Keeps the last 80 characters, which hold the file name and so differ most between
			// scenarios.
			if (token.Length > MAX_LENGTH_TOKEN)
				token = token.Substring(token.Length - MAX_LENGTH_TOKEN, MAX_LENGTH_TOKEN);

			string mmfFileName;
			// The view and event handles go into fields because FLDEngineRunning, called back from
			// RunAnalysis, reads them.
			InitializeMemoryMappedFile(token, out mmfFileName, out handler1, out handler2, out m_mapViewFileHandler, out m_eventHandler1, out m_eventHandler2);
			try
			{
				engine.RunAnalysis(NumericalEnginePath, networkElementInput, supportElementInput, hhRunner,
					scenarioID, inputName, FLDResultDataConnection.ResultFileName(domainDataSet, scenarioID),
					FLDResultDataConnection.OutputTextFileName(domainDataSet, scenarioID), ValidateData, UserNotifications,
					NumericFormatterMap, OwnerWindow,
					new FLDEngineHandler(FLDEngineRunning), IsBatchMode, License);
            }
            finally
			{
				// Handles are closed in reverse order of creation: events, view, mapping, then
				// file.
				FinalizeMemoryMappedFile(new IntPtr[] { m_eventHandler1, m_eventHandler2, m_mapViewFileHandler, handler2, handler1 });
				m_isListeningEvent = false;
				// Cleared so a later scenario never sees stale handles.
				m_eventHandler1 = m_eventHandler2 = m_mapViewFileHandler = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Names the file, mapping and events from the token, so the engine process can open the
		/// same objects by name.
		/// </summary>
		private void InitializeMemoryMappedFile(string token, out string fileName, out IntPtr fileHandle, out IntPtr mmfHandler, out IntPtr mapViewHandler, out IntPtr eventHandler1, out IntPtr eventHandler2)
		{
			fileName = string.Format(CultureInfo.InvariantCulture, "HmiCsdF{0}.mmf", token);
			string eventName1 = string.Format(CultureInfo.InvariantCulture, "HmiCsdE1{0}", token);
			string eventName2 = string.Format(CultureInfo.InvariantCulture, "HmiCsdE2{0}", token);
			string mmfName = string.Format(CultureInfo.InvariantCulture, "HmiCsdMmf{0}", token);

			fileHandle = Kernel32Dll.CreateFile(fileName, Kernel32Dll.GENERIC_WRITE | Kernel32Dll.GENERIC_READ, 0, // No sharing
				IntPtr.Zero,   // No security
				4,  // Opens the file, creating it if it does not exist.
				Kernel32Dll.FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);

			// The mapping is 0x1000 bytes (4096), with the high size word zero.
			mmfHandler = Kernel32Dll.CreateFileMapping(fileHandle, IntPtr.Zero, Kernel32Dll.PAGE_READWRITE, 0,
				/* dwMaximumSizeHigh */
				0x00001000,
				/* dwMaximumSizeLow */
				mmfName);

			mapViewHandler = Kernel32Dll.MapViewOfFile(mmfHandler, Kernel32Dll.FILE_MAP_WRITE, 0, 0, 0);
			// Both events are manual-reset and start non-signalled, so each stays set until
			// explicitly reset.
			eventHandler1 = Kernel32Dll.CreateEvent(IntPtr.Zero, true, false, eventName1);
			eventHandler2 = Kernel32Dll.CreateEvent(IntPtr.Zero, true, false, eventName2);

		}

		/// <summary>
		/// Lets the polling loop end once the engine process exits.
		/// </summary>
		private void FLDProcessExited(object sender, EventArgs e)
		{
			m_isListeningEvent = false;
		}


		/// <summary>
		/// Callback given to RunAnalysis; runs a message loop on the calling thread until a stop
		/// message arrives or the process ends, then waits for it to exit.
		/// </summary>
		private void FLDEngineRunning(Process process)
		{
			m_isListeningEvent = true;
			process.Exited += FLDProcessExited;
			// Each pass pumps UI messages so the host stays responsive while waiting up to 250 ms
			// for the engine's signal.
			do
			{
				try
				{

					System.Windows.Forms.Application.DoEvents();
					// Zero means the first event was signalled, so a new message is in the shared
					// view; a timeout just loops again.
					uint dwWaitResult = Kernel32Dll.WaitForSingleObject(m_eventHandler1, MAX_CSD_WAIT_TIME);
					if (dwWaitResult == 0)
					{
						// Clears the reply event before the message is handled, so the engine
						// waits until the reply below is set.
						Kernel32Dll.ResetEvent(m_eventHandler2);

						unsafe
						{
							void* p = m_mapViewFileHandler.ToPointer();
							int* up = (int*)p;
							// The first int of the view is the message type; the fields for that
							// type follow it.
							int updateType = *up;
							up++;
							switch (updateType)
							{
								// Start message: step count, then ANSI text four ints further on.
								case 1:
									Int32 steps = *up;
									up += 4;
									IntPtr msg = new IntPtr(up);
									string message = Marshal.PtrToStringAnsi(msg);

									StartDialog(steps, message);

									// Zeroing the type word marks the message as consumed.
									int* pusg = (int*)m_mapViewFileHandler.ToPointer();
									*pusg = 0;
									break;
								// Progress message: current step, then length-prefixed phase and
								// message strings.
								case 2:
									int currentstep = *up;
									up += 4;

									int stringLength = *up;
									up += 4;

									IntPtr msgPhase = new IntPtr(up);
									string phase = Marshal.PtrToStringAnsi(msgPhase);
									up += stringLength;

									int stringLength2 = *up;
									up += 4;

									IntPtr msgMessage = new IntPtr(up);
									string message2 = Marshal.PtrToStringAnsi(msgMessage);

									bool cancelled2 = IsDialogCancelled(currentstep, phase, message2);

									//set cancel
									int* krs = (int*)m_mapViewFileHandler.ToPointer();
									*krs = 0;
									// The cancel flag goes in the int four ints after the type
									// word, 1 to cancel and 0 to continue.
									krs += 4;
									*krs = cancelled2 ? 1 : 0;

									break;
								// Stop message: status code and text; it also ends the polling
								// loop.
								case 3:
									int scode = *up;
									up += 4;
									IntPtr msg1 = new IntPtr(up);
									string message1 = Marshal.PtrToStringAnsi(msg1);
									StopDialog(scode, message1);

									int* usg = (int*)m_mapViewFileHandler.ToPointer();
									*usg = 0;
									m_isListeningEvent = false;
									break;
							}

							// Completes the handshake: clears the request event and signals the
							// reply event so the engine can go on.
							Kernel32Dll.ResetEvent(m_eventHandler1);
							Kernel32Dll.SetEvent(m_eventHandler2);
						}
					}

				}
				catch (Exception ex)
				{
					// Errors are logged and the loop continues, so one bad message does not stop
					// polling.
					TraceLibrary.WriteLine(HmTraceLevel.Error, this, "FLDEngineRunning", ex);
				}
			} while (m_isListeningEvent && !process.HasExited);

			// Blocks until the engine process has fully exited before unhooking the handler.
			process.WaitForExit();
			process.Exited -= FLDProcessExited;
		}





		/// <summary>
		/// Skips zero handles, so it can also be called after a failed creation.
		/// </summary>
		private void FinalizeMemoryMappedFile(IntPtr[] handlers)
		{
			for (int i = 0; i < handlers.Length; i++)
			{
				if (handlers[i] != IntPtr.Zero)
					Kernel32Dll.CloseHandle(handlers[i]);

			}

		}

		/// <summary>
		/// Returns true when usable hydrology exists after this call; false on a failed calculation
		/// or a cancel. A null runner counts as success.
		/// </summary>
		private bool RunHydrology(IScenario ascenario, DomainNetworkElementInput ainputDomain, SupportElementElementInput ainputSupport, IHydrologyHydraulicsRunner hhRunner)
		{
			if (hhRunner == null)
				return true;

			bool success = true;
			bool existResult = hhRunner.CatchmentCalculator.HasHydrologyResults();
			bool checkHydrologyResult = false;
			bool checkedHydrologyResult = false;

			// With results present and recomputation off, passing results are returned as they
			// are.
			if (existResult && !ComputeHydrology)
			{
				checkHydrologyResult = hhRunner.CatchmentCalculator.CheckHydrology(ascenario.Id);
				checkedHydrologyResult = true;

				if (checkHydrologyResult)
				{
					return success;
				}
			}


            // No results yet: calculate, passing the hydrology-only flag on to the calculator.
            if (!existResult)
            {
                bool calculated = false;
                try
                {
                    calculated = hhRunner.CatchmentCalculator.Calculate(null, UserNotifications, ComputeHydrologyOnly);
                }
                catch (EngineWarningsException)
                {
                    // A warnings exception still counts as a completed calculation.
                    calculated = true;
                }
                // A failure that was not a cancel opens catchment validation so the user sees why.
                if (!calculated)
                {
                    if (!hhRunner.CatchmentCalculator.ProcessCancelled)
                    {
                        ValidateHydrology(ascenario, ainputDomain, ainputSupport, hhRunner);
                        success = false;
                    }
                }
                else
                {
                    if (hhRunner.CatchmentCalculator.ProcessCancelled)
                    {
                        success = false;
                    }

                }
            }
            else
            {
                // Avoids a second CheckHydrology call when the branch above already made one.
                if (!checkedHydrologyResult)
                {
                    checkHydrologyResult = hhRunner.CatchmentCalculator.CheckHydrology(ascenario.Id);
                }

                // Existing results are recalculated when they fail the check or the override is
                // set.
                if (!checkHydrologyResult || ComputeHydrologyOverride)
                {
                    bool calculated = false;
                    try
                    {
                        calculated = hhRunner.CatchmentCalculator.Calculate(null, UserNotifications);
                    }
                    catch (EngineWarningsException)
                    {
                        calculated = true;
                    }
                    if (!calculated)
                    {
                        ValidateHydrology(ascenario, ainputDomain, ainputSupport, hhRunner);
                        success = false;
                    }
                }
            }

			// A cancel turns any success into false, which RunImpl then reads as a cancel.
			return (success && !hhRunner.CatchmentCalculator.ProcessCancelled);
		}

        /// <summary>
        /// Runs catchment validation with a status form and raises ValidationFailed when the report
        /// returns false.
        /// </summary>
        private void ValidateHydrology(IScenario ascenario, DomainNetworkElementInput ainputDomain, SupportElementElementInput ainputSupport, IHydrologyHydraulicsRunner hhRunner)
		{
            // Clears earlier hydrology validation messages for the active scenario so they are not
            // shown twice; batch runs skip this.
            if (!IsBatchRun)
                UserNotifications.RemoveRange("HydrologyValidationSource", DomainDataSet.ScenarioManager.ActiveScenarioID);
            DataValidation validation = new DataValidation(ainputDomain, ainputSupport, hhRunner, GetCurrentCalculationOptions(ascenario), UserNotifications, NumericFormatterMap, OwnerWindow, License);
			validation.CreateStatusForm(" ");
			validation.ShowStatus();
			validation.ValidateCatchments();
			validation.CloseStatus();

			bool show = validation.ShowStatusReport();
			validation.Dispose();

			if (!show)
				OnValidationFailed();
		}

		/// <summary>
		/// Finds the calculation options the scenario assigns to this engine's calculation-option
		/// name.
		/// </summary>
		private ICalculationOptions GetCurrentCalculationOptions(IScenario ascenario)
		{
			int calcOptID = ascenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
			return (ICalculationOptions)ascenario.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet)).Element(calcOptID);
		}


		public event EventHandler ValidationFailed;

		private void OnValidationFailed()
		{
			if (ValidationFailed != null) ValidationFailed(this, EventArgs.Empty);
		}

		public event EventHandler CalculationCancelled;

		private void OnCalculationCancelled()
		{
			if (CalculationCancelled != null) CalculationCancelled(this, EventArgs.Empty);
		}



		#endregion Public Methods


		License License
		{
			get { return m_license; }
		}

		private bool m_boolIsBatchRun = false;

		private bool IsBatchRun
		{
			get { return m_boolIsBatchRun; }
			set { m_boolIsBatchRun = value; }
		}

		#region Class Members

		private IUserNotificationManager		m_managerUserNotifications;
		private IDictionary						m_dictionaryNumericFormatterMap;
		/// <summary>
		/// True while FLDEngineRunning should keep polling; cleared by a stop message, process exit
		/// or RunScenario's cleanup.
		/// </summary>
		bool								m_isListeningEvent = false;
		IntPtr								m_eventHandler1 = IntPtr.Zero;
		IntPtr								m_eventHandler2 = IntPtr.Zero;
		IntPtr								m_mapViewFileHandler = IntPtr.Zero;
		Object								m_objectOwnerWindow = null;
		bool								m_boolIsBatchMode = false; // Whether or not to display errors.
		private License						m_license;

		#endregion Class Members

		/// <summary>
		/// Wait timeout per poll, in milliseconds.
		/// </summary>
		private const int MAX_CSD_WAIT_TIME = 250;

		/// <summary>
		/// Upper bound on the token length used in kernel object names.
		/// </summary>
		const int MAX_LENGTH_TOKEN = 80;
	}
	#endregion class FLDNumericalEngine
}
