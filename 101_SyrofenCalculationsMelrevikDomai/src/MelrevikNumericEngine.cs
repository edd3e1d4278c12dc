/*
 * Validates and runs gravity-network scenarios through a GVF network solver, gathering user
 * notifications for each scenario. Validate and RunImpl walk the scenarios on one shared engine
 * input, switching its active scenario, and call ValidateScenario or RunScenario. A fatal error in
 * one scenario is caught, merged into a consolidated list, and raised again as a single exception
 * after all scenarios are done. RunScenario reads engine data as a positional object array, builds
 * a GVFNetwork, checks connectivity, runs the storm computation, then checks results from the
 * output file. RunImpl then verifies each result file and records a summary status. Progress is
 * counted in m_currentStep against m_totalSteps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.OutletStructures;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing;
using Syrofen.Calculations.Melrevik.Design;
using Syrofen.Calculations.Dynamic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer.Domain.Library;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GVFResultReader;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

using Syrofen.Network;
using Syrofen.NetworkBuilder;

using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using IGravityOutputReader = Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReader;
using GraduallyVariedFlowProfileType = Syrofen.Hydraulics.GraduallyVariedFlowElements.GraduallyVariedFlowProfileType;
using Syrofen.LicensingFacade;


namespace Syrofen.Calculations.Melrevik.Domain
{
	/// <summary>
	/// Numerical engine for validating and running scenarios; it raises load and simulation events
	/// around each phase so a listener can follow progress.
	/// </summary>
	public class MelrevikNumericEngine : NumericalEngineBase, IMelrevikNumericalEngine, IMelrevikEngineLoadingProgress, IValidatingNumericalEngine, ILicensedNumericalEngine
	{
		/// <summary>
		/// Load events bracket data reading in RunScenario; simulation events bracket each
		/// StormRun, and EngineSimulationFinished is also raised at the end of ValidateScenario and
		/// RunScenario.
		/// </summary>
		public event EventHandler EngineLoadStarted;
		public event EventHandler EngineLoadFinished;
		public event EventHandler EngineSimulationStarted;
		public event EventHandler EngineSimulationFinished;

		public event EventHandler EngineResultsPersistStarted;
		public event EventHandler EngineResultsPersistFinished;
		public event EngineLoadStepStartedEventHandler EngineLoadStepStarted;
		/// <summary>
		/// Raised by NextStepIsCanceled; a handler can set IsCanceled on the event args to ask for
		/// cancellation.
		/// </summary>
		public event EngineLoadProgressEventHandler EngineLoadProgress;

		public const double Epsilon8 = 1e-8;

		/// <summary>
		/// Element identifier formats used when building notification text: 1 lists ids only, 2
		/// lists labels only, and 0 or any other value lists "id:label".
		/// </summary>
		private const int IdAndLabelIdentifierFormat = 0;
		private const int IdOnlyIdentifierFormat = 1;
		private const int LabelOnlyIdentifierFormat = 2;

		/// <summary>
		/// Set to GVFAnalysis in the constructor and not changed anywhere in this class.
		/// </summary>
		private MelrevikCalculationType m_CalculationType;
		private IField m_labelField;
		/// <summary>
		/// Created lazily by WarningUserNotifications, replaced with a fresh list at the start of
		/// RunImpl, and set to the consolidated list when a run produced any notifications.
		/// </summary>
		private IList m_masterUserNotifications;
		/// <summary>
		/// Progress is computed as m_currentStep out of m_totalSteps, which the constructor sets to
		/// 11; m_currentStep is reset to 0 for each scenario.
		/// </summary>
		private int m_totalSteps;
		private int m_currentStep;
		/// <summary>
		/// An outfall whose CartimeOut is at or above this value is skipped by the rainfall
		/// intensity check.
		/// </summary>
		private const double LargeValue = 9e10;
        private int m_elementIdentifierFormat = IdAndLabelIdentifierFormat;
        /// <summary>
        /// Caps how many element ids are listed in one disconnected-network or loop message.
        /// </summary>
        private const int NumOfElementsToShow = 4;
		private License m_license;
		/// <summary>
		/// Tolerance for comparing SystemCA and pond rim against RENDATIA.
		/// </summary>
		private double SmallValue = 1e-07;


		/// <summary>
		/// Sets the default calculation type and the total step count used by the progress
		/// percentage.
		/// </summary>
		public MelrevikNumericEngine(IDomainDataSet domainDataSet, string numericEngineTypeName)
			: base(domainDataSet, numericEngineTypeName)
		{
			m_CalculationType = MelrevikCalculationType.GVFAnalysis;
			m_totalSteps = 11;
		}

		#region Public Methods
		/// <summary>
		/// The stored license is what RunImpl passes to license validation and what each
		/// GVFCulvertCalculator receives through the License property.
		/// </summary>
		public void SetLicensingInfo( License license )
		{
			m_license = license;
		}
		#endregion

		#region Validation and Calculation method

		// This is used to validate the connectivity of a feather database.
		public virtual void Validate(ModelingElementCollection scenarios)
		{
			// An empty collection returns before any started event is raised, so listeners then
			// see neither started nor finished.
			if (scenarios.Count == 0)
				return;

			OnCalculationStarted(EventArgs.Empty);
			INumericalEngineInput engineInput = null;
			ArrayList consolidatedMessageList = new ArrayList();
			try
			{
				// Here tap elevations and conduit cover are refreshed before validation; RunImpl
				// does the same after all scenarios have run.
				UpdateTapElevationsAndConduitCover(scenarios);

				// One engine input serves every scenario; SetActiveScenario below switches it for
				// each pass of the loop.
				engineInput = new GenericNumericalEngineInput(DomainDataSet, false);
				engineInput.SetErrorSource("GenericEngineSource");

				for (int i = 0; i < scenarios.Count; i++)
				{
					// Restarts the progress count so each scenario reports its own percentage.
					m_currentStep = 0;
					
					engineInput.SetActiveScenario(scenarios[i].Id, null);
					OnScenarioCalculationStarted(EventArgs.Empty);
					IScenario scenario = (IScenario)scenarios[i];
					try
					{
						ValidateScenario(scenario, engineInput);
					}
					catch (EngineFatalErrorException ex)
					{
						// Catching per scenario lets the remaining scenarios still be validated;
						// their notifications are merged and thrown together after the loop.
						ArrayList userMessageList = new ArrayList();
						for (int j = 0; j < ex.UserNotifications.GetLength(0); j++)
						{
							userMessageList.Add(ex.UserNotifications[j]);
						}

						consolidatedMessageList.AddRange(userMessageList);
					}
					finally
					{
						// Runs whether the scenario passed or threw, so each started event has a
						// matching finished event.
						OnScenarioCalculationFinished(new ScenarioCalculationEventArgs(scenarios[i].Id));
					}
				}
			}
			finally
			{
				engineInput.Dispose();
			}

			// Reached only when nothing escaped the loop; per-scenario fatal errors are caught
			// inside it and so do not prevent this event.
			OnCalculationFinished(EventArgs.Empty);
			if (consolidatedMessageList.Count > 0)
			{
				// Every collected notification, whatever its level, is rethrown in one exception
				// covering all scenarios.
				throw new EngineFatalErrorException((IUserNotification[])consolidatedMessageList.ToArray(typeof(IUserNotification)));
			}
		}

		/// <summary>
		/// Advances the step counter, converts it to a percentage, raises the progress event and
		/// returns the cancel flag a handler may have set. Example: on the third call of a
		/// scenario, 3 * 100 / 11 gives 27.
		/// </summary>
		public bool NextStepIsCanceled()
		{
			m_currentStep++;
			int progress = GetCurrentPercentStep();
			EngineLoadProgressEventArgs ex = new EngineLoadProgressEventArgs();
			ex.Progress = progress;
			OnEngineLoadProgress(ex);
			return ex.IsCanceled;
			
		}

		public MelrevikCalculationType CalculationType
		{
			get
			{
				return m_CalculationType;
			}
		}

		#region IMelrevikNumericalEngine Members

		/// <summary>
		/// Controlled by m_isRunningSewerGEMS, which is false unless a subclass sets it; it
		/// switches on the unsupported-element hook and picks the calculation options engine name.
		/// </summary>
		public bool IsRunningSewerGEMS
		{
			get
			{
				return m_isRunningSewerGEMS;
			}
		}
		protected bool m_isRunningSewerGEMS = false;

		/// <summary>
		/// The lazy creation means callers never get null, even before any run.
		/// </summary>
		public IList WarningUserNotifications
		{
			get
			{
				if (m_masterUserNotifications == null)
				{
					m_masterUserNotifications = new ArrayList();
				}

				return m_masterUserNotifications;
			}
		}

		/// <summary>
		/// Name of the calculation options engine, chosen by the IsRunningSewerGEMS flag.
		/// </summary>
		public virtual string CalcOptionsEngineName
		{
			get
			{
				return IsRunningSewerGEMS ? "IxsalioProductEngine" : "GVFEngine";
			}
		}

		#endregion // IMelrevikNumericalEngine Members

		/// <summary>
		/// The New* factory methods are virtual so a subclass can supply its own reader, network,
		/// writer or data reader.
		/// </summary>
		protected virtual GVFOutputReader NewGravityOutputReader()
		{
			return new GVFOutputReader();
		}

		// This is the main run method
		protected override void RunImpl(ModelingElementCollection scenarios)
		{
			// With no scenarios nothing is raised and nothing is written.
			if (scenarios.Count == 0)
				return;

			OnCalculationStarted(EventArgs.Empty);

			// run all validation before actually performing any calculation
			INumericalEngineInput engineInput = null;
			ArrayList consolidatedMessageList = new ArrayList();
			// Summary status for the current scenario; the try, catch and result-file checks below
			// each update it before it is written to the scenario record.
			EngineSummaryStatus engineRunSummary = EngineSummaryStatus.SummaryNoProblem;
			// reset the simulation duration stop watch 
			SimulationDurationLibrary.Reset();

			try
			{
				engineInput = new GenericNumericalEngineInput(DomainDataSet, false);
				engineInput.SetErrorSource("GenericEngineSource");
				// Fresh list per run, so WarningUserNotifications never carries over notifications
				// from an earlier run.
				m_masterUserNotifications = new ArrayList();

                // Get initial warning message count.
                // This is used to deduct the initial warning messages when do
                // as-designed calculation.
                int initMsgCount = 0;

				for (int i = 0; i < scenarios.Count; i++)
				{
					// The license check is skipped during test-unit runs. With more than one
					// scenario, a license notification is recorded and that scenario is skipped:
					// no events, no calculation and no summary record. With one scenario the
					// returned notification is not used by this loop.
					IScenario scenario = (IScenario)scenarios[i];

					#region Call License Validation
					if (!TestUnitPermission.IsTestUnitRunning())
					{
						IUserNotification licUserNotification = LicenseLibrary.ValidateLicense(DomainDataSet, License, scenario.Id, scenarios.Count > 1);
						if (scenarios.Count > 1 && licUserNotification != null)
						{
							consolidatedMessageList.Add(licUserNotification);
							continue;
						}
					}
					#endregion
					m_currentStep = 0;

					engineInput.SetActiveScenario(scenarios[i].Id, null);
					OnScenarioCalculationStarted(EventArgs.Empty);
					try
					{
                        // RunScenario returns non-fatal notifications; any of them mark the
                        // scenario as having warnings.
                        IList engineMessages = RunScenario(scenario, engineInput);
						consolidatedMessageList.AddRange(engineMessages);

						if (engineMessages.Count > 0)
							engineRunSummary = EngineSummaryStatus.SummaryWarningsGenerated;
						else
							engineRunSummary = EngineSummaryStatus.SummaryNoProblem;

                        // this must run after RunScenario to get the information for scenario
                        // but this must run before close the scenario result record.
                        //
                        ((GravityResultDataConnectionBase)ResultDataConnection).RunValidateDiversionLinksFlowIntoHEC22Node(scenario.Id, consolidatedMessageList);
                    }
					catch (EngineFatalErrorException ex)
					{
						// A fatal error marks the scenario as failed, so the result-file check
						// below is skipped for it.
						ArrayList userMessageList = new ArrayList();
						for (int j = 0; j < ex.UserNotifications.GetLength(0); j++)
						{
							userMessageList.Add(ex.UserNotifications[j]);
						}

						consolidatedMessageList.AddRange(userMessageList);
						engineRunSummary = EngineSummaryStatus.SummaryErrorsGenerated;
					}
					finally
					{
						// Runs for success and failure alike, so every scenario that reached the
						// try gets a finished event and a summary record.
						OnScenarioCalculationFinished(new ScenarioCalculationEventArgs(scenarios[i].Id));

						// this is needed to check if the calculation produced output file - must be done before summary results are written into results file
						int scenarioId = scenarios[i].Id;
						// For a scenario that did not fail, the result connection is closed and
						// the result file opened directly. A file that will not open or reports an
						// invalid result turns the status into errors and adds a
						// ScenarioComputeFailed notification.
						if (engineRunSummary != EngineSummaryStatus.SummaryErrorsGenerated)
						{
							GVFOutputReader outputReader = NewGravityOutputReader();
							try
							{
								ResultDataConnection.Close(scenarioId);
								outputReader.Open(GravityResultDataConnectionBase.ResultFileName(DomainDataSet, scenarioId));
							}
							finally
							{
								// This check sits in a finally block, so an exception thrown by
								// Open still marks the scenario failed before it propagates.
								if (outputReader.IsOpen())
								{
									if (!outputReader.IsResultValid)
										engineRunSummary = EngineSummaryStatus.SummaryErrorsGenerated;
								}
								else
									engineRunSummary = EngineSummaryStatus.SummaryErrorsGenerated;

								outputReader.Close();

								// Close the result database connection again.
								ResultDataConnection.Close(scenarioId);

								if (engineRunSummary == EngineSummaryStatus.SummaryErrorsGenerated)
								{
									IUserNotification userNotification = new CalculationUserNotification(
										(int)MessageKeys.ScenarioComputeFailed,
										NotificationLevel.Error,
										"ScenarioComputeFailed",
										"GenericEngineSource",
										scenarioId,
										String.Empty,
										scenarioId);
									consolidatedMessageList.Add(userNotification);
								}

							}
						}

						// Workaround for TT#71080 to remove the addtional warning message.
						// For as-designed calcuation, initMsgCount is 1, but after
						// another as-desin calcuation, the initMsgCount is 3.
						if (engineRunSummary != EngineSummaryStatus.SummaryErrorsGenerated)
						{
							// initMsgCount holds the consolidated count after the last scenario
							// that added messages, so only growth since then marks a scenario as
							// having warnings. Example: scenario 1 adds 2 messages, giving 2 - 0 >
							// 0 and initMsgCount 2; scenario 2 adds none, giving 2 - 2 = 0, so it
							// keeps the status set above.
							if (consolidatedMessageList.Count - initMsgCount > 0)
							{
								engineRunSummary = EngineSummaryStatus.SummaryWarningsGenerated;
								initMsgCount = consolidatedMessageList.Count;
							}
						}

						// Update scenario summary result and scenario run completed time in the result record
						GravityScenarioRecordDataBroker resultRecordDataBroker = (GravityScenarioRecordDataBroker)ResultDataConnection.ResultRecordDataBroker("HmiScenarioResultRecord");
						// The summary and completion time are written for every scenario that
						// entered the try, including failed ones.
						resultRecordDataBroker.SetScenarioSummaryResult(scenarioId, engineRunSummary);
						resultRecordDataBroker.SetScenarioRunCompleted(scenarioId, System.DateTime.Now);
					}
				}

                // this has to be last because we need to queue other upstream element when computing tap elevations
				UpdateTapElevationsAndConduitCover(scenarios);
			}
			finally
			{
				// The finished event and disposal always run. Collected notifications become
				// WarningUserNotifications, but an exception is thrown only if at least one of
				// them is at Error level.
				OnCalculationFinished(EventArgs.Empty);

				DisposeLibrary.SafeDispose(ref engineInput);
				if (consolidatedMessageList.Count > 0)
				{
					m_masterUserNotifications = consolidatedMessageList;
					if (CheckIfThereIsErrorUserNotification(consolidatedMessageList))
						throw new EngineFatalErrorException((IUserNotification[])consolidatedMessageList.ToArray(typeof (IUserNotification)));
				}
			}
		}

        /// <summary>
        /// Looks up a derived engine by name, gives it this engine's terrain reader, runs it for
        /// all scenarios, then runs its conduit cover calculation for the scenario ids.
        /// </summary>
        private void UpdateTapElevationsAndConduitCover(ModelingElementCollection scenarios)
		{
            // Run the calculations necessary (tap elevations) to propebly draw the model in StormCAD
			INumericalEngine dtmEngine = DomainDataSet.NumericalEngine("GravityDerivedEngine");
			((INumericalEngineDTM)dtmEngine).DTMSurfaceReader = DTMSurfaceReader;
			dtmEngine.Run(scenarios);

			IList<int> scenarioIds = ConvertScenariosToScenarioIDs(scenarios);
			((INumericalEngineDTM)dtmEngine).RunConduitCoverCalculation(scenarioIds);
		}

		/// <summary>
		/// Also sets the static IsRunningSewerGEMS on GravityResultDataConnectionBase so
		/// result-file handling follows this engine's flag.
		/// </summary>
		protected override IResultDataConnection NewResultDataConnection()
		{
			MelrevikResultDataConnection resultDataConnection = new MelrevikResultDataConnection(DomainDataSet, this);
			GravityResultDataConnectionBase.IsRunningSewerGEMS = IsRunningSewerGEMS;
			return resultDataConnection;
		}

		protected virtual GVFNetwork NewNetwork()
		{
			return new GVFNetwork();
		}

		protected virtual DesignResultWriter NewDesignWriter(IDomainDataSet domainDataSet, GVFNetwork gvfNetwork)
		{
			return new DesignResultWriter(domainDataSet, gvfNetwork);
		}

		protected virtual MelrevikEngineDataReader NewEngineDataReader(INumericalEngineInput engineInput)
		{
			return new MelrevikEngineDataReader(engineInput);
		}

		// GEMS and SewerGEMS have unsupported elements for this engine
		protected virtual void ValidateUnsupportedElementsForGVFEngine(IDomainDataSet dataSet, int scenarioId, IList userNotificationList)
		{
		}

		/// <summary>
		/// Validation-only pass. It reads engine data in validation mode and runs the network
		/// validator. If the reader has no Error-level notification yet, it builds a GVF network
		/// and checks ponds, culverts, connectivity, loops, benching, adverse slopes, cover and
		/// design warnings. It then throws: network-validator errors take precedence, otherwise any
		/// reader notification at any level. A scenario passes only when both lists are empty.
		/// </summary>
		private void ValidateScenario(IScenario scenario, INumericalEngineInput engineInput)
		{
			MelrevikEngineDataReader engineReader = null;
			try
			{
				engineReader = NewEngineDataReader(engineInput);

				if (IsRunningSewerGEMS)
				{
					IList sewerGemsUserNotifications = new ArrayList();
					// Notifications from the unsupported-element hook are added to the reader's
					// list; the base hook adds none.
					ValidateUnsupportedElementsForGVFEngine(engineInput.DomainDataSet, scenario.Id, sewerGemsUserNotifications);
					if (sewerGemsUserNotifications.Count > 0)
					{
						for (int i = 0; i < sewerGemsUserNotifications.Count; i++)
						{
							engineReader.ValidationUserNotifications.Add(sewerGemsUserNotifications[i]);
						}
					}
				}

				engineReader.IsRunningSewerGEMS = IsRunningSewerGEMS;
				// CreateEngineData returns a positional array read by index below; the true
				// argument selects validation mode, while RunScenario passes false.
				object[] engineData = engineReader.CreateEngineData(true, this);

				var pipeList = (ArrayList)engineData[0];
				var conduitList = (ArrayList)engineData[1];
				var outfallList = (ArrayList)engineData[2];
				// A missing outfall adds a notification but does not stop validation at this
				// point.
				if (outfallList.Count == 0)
					engineReader.CreateNoOutfallUserNotification();
				var nodeList = (ArrayList)engineData[3];
				var pondList = (ArrayList)engineData[4];
				var calOption = (GVFCalOptions)engineData[5];
				var rainfall = (IIDFRainfallTimeSeries)engineData[6];
				var globalConstraint = (GlobalConstraint)engineData[7];

                var removedPipeList = (ArrayList)engineData[9];

                ArrayList alUserNotifications = null;

				ZendadexNetworkBuilder networkDBuilder = new ZendadexNetworkBuilder(engineInput.DomainDataSet);
				HmiNetwork network = networkDBuilder.CreateNetwork();
				HmiZendadexSubNetworks dwSubNetwork = new HmiZendadexSubNetworks(network);
				dwSubNetwork.CreateSubNetworks();

				// to check that all the outfalls are connected to both one inlet and one conduit
				MelrevikNetworkValidator melrevikNetworkValidator = new MelrevikNetworkValidator(engineInput.DomainDataSet);
                // The validator uses the same id/label format as this engine's own messages.
                melrevikNetworkValidator.ElementIdentifierFormat = ElementIdentifierFormat;
				bool isNetworkValidatorError = melrevikNetworkValidator.ValidateNetwork();

                // check the ponds and its connectivity
                if (!CheckIfThereIsErrorUserNotification(engineReader.ValidationUserNotifications))
				{
					// The GVF network is built only when the reader holds no Error-level
					// notification, because the checks that follow need usable data.
					GVFNetwork gvfNetwork = NewNetwork();
					gvfNetwork.CulvertCalculator = new GVFCulvertCalculator(base.DomainDataSet, License);
					gvfNetwork.Designer.GlobalConstraint = globalConstraint;
					// An empty result file name is passed here, while RunScenario passes the
					// scenario's result file.
					gvfNetwork.SetNetwork(nodeList, pipeList, conduitList, removedPipeList, outfallList,
						pondList, alUserNotifications, rainfall, calOption, String.Empty);
					gvfNetwork.SetPondRouteCalculator(new PondRouteCalculator(base.DomainDataSet, engineInput));

					ValidatePonds( gvfNetwork.PondRouteCalculator, engineReader.ValidationUserNotifications );

                    GVFNetworkParser gvfParser = gvfNetwork.GVFNetworkParser;
					DWNetworkParser dwParser = gvfParser.DWNetworkParser;

					IList<IUserNotification> userNotifacationList = gvfNetwork.CulvertCalculator.ValidateCulverts();
					if (userNotifacationList != null)
					{
						for (int i = 0; i < userNotifacationList.Count; i++)
							engineReader.ValidationUserNotifications.Add(userNotifacationList[i]);
					}

					// A parse failure reports disconnected elements; otherwise a loop is reported;
					// only a fully parsed, loop-free network gets the remaining checks.
					bool success = gvfParser.ParsingSuccess;
					if (!success)
						CreateDisconnectedElementUserNotification(engineReader, dwParser, gvfNetwork.RemovedPipeList);
					else if (dwParser.ContainsLoop)
						CreateLoopedNetworkUserNotification(engineReader, dwParser);
					else
					{
						CreatePressurePipesTreatedAsConduitsUserNotification(engineReader);
						ValidateNodePipeInvertWithBenchingTypeInValidation(engineReader, gvfNetwork);
						((MelrevikConduitDataReader)engineReader.ConduitDataReader).ValidateConduitAdverseSlopes(dwParser, true);
					}

					gvfNetwork.ValidateConduitCover();

					engineReader.CreateDesignResultsValidationUserNotification(gvfNetwork.Designer.DesignWarningList);
				}

				// The network validator's own list is thrown on its own and replaces the reader's
				// notifications for this scenario.
				if (isNetworkValidatorError)
				{
					throw new EngineFatalErrorException((IUserNotification[])((ArrayList)melrevikNetworkValidator.UserNotificationList).ToArray(typeof(IUserNotification)));
				}

				if (engineReader.ValidationUserNotifications.Count > 0)
					throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineReader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
			}
			finally
			{
				// The reader is disposed and the simulation finished event is raised even though
				// validation starts no simulation.
				if (engineReader != null)
					engineReader.Dispose();

				OnEngineSimulationFinished(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Selects manholes whose active-topology field equals true, asks the pond route calculator
		/// to validate each, then appends all of the calculator's messages to the given list.
		/// </summary>
		private void ValidatePonds(IPondRouteCalculator pondRouteCalculator,  IList userNotificationList)
		{
			IDomainElementManager manholeManager = DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager );
			IField topologyIsActiveField = manholeManager.DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
			FilterContextCollection filterContexts = new FilterContextCollection();
			filterContexts.Add( topologyIsActiveField, ComparisonOperator.EqualTo, true );
			HmIDCollection elementIds = null;
			try
			{ 
				elementIds = (HmIDCollection)manholeManager.SelectElementIDs( new SortContextCollection(), filterContexts );

				for( int i = 0; i < elementIds.Count; i++ )
				{
					 pondRouteCalculator.Validate( elementIds[i] );
				}
				((ArrayList)userNotificationList).AddRange( pondRouteCalculator.Messages );
			}
			finally
			{
				// The selected id collection is disposed whether or not validation threw.
				DisposeLibrary.SafeDispose(ref elementIds);
			}
		}
		/// <summary>
		/// Full calculation for one scenario. It reads data, builds and parses the GVF network, and
		/// stops on a loop. It runs the storm computation once, or for design runs twice around
		/// writing design results, then checks results. It returns the reader's non-fatal
		/// notifications; fatal problems are thrown.
		/// </summary>
		private IList RunScenario(IScenario scenario, INumericalEngineInput engineInput)
		{
			OnEngineLoadStarted(EventArgs.Empty);
			MelrevikEngineDataReader engineReader = NewEngineDataReader(engineInput);
			engineReader.IsRunningSewerGEMS = IsRunningSewerGEMS;
			if (IsRunningSewerGEMS)
			{
				IList sewerGemsUserNotifications = new ArrayList();
				ValidateUnsupportedElementsForGVFEngine(engineInput.DomainDataSet, scenario.Id, sewerGemsUserNotifications);
				if (sewerGemsUserNotifications.Count > 0)
				{
					// Error-level unsupported elements stop the scenario before any data is read;
					// lower levels are kept and the run continues.
					if (CheckIfThereIsErrorUserNotification(sewerGemsUserNotifications))
						throw new EngineFatalErrorException((IUserNotification[])((ArrayList)sewerGemsUserNotifications).ToArray(typeof(IUserNotification)));
					for (int i = 0; i < sewerGemsUserNotifications.Count; i++)
						engineReader.ValidationUserNotifications.Add(sewerGemsUserNotifications[i]);
				}
			}

			GVFNetwork gvfNetwork = null;
			bool gravityMainReplaced = false;
			try
			{
				// false selects run mode in the data reader; the same array layout is read as in
				// ValidateScenario.
				object[] engineData = engineReader.CreateEngineData(false, this);
				var pipeList = (ArrayList)engineData[0];
				var conduitList = (ArrayList)engineData[1];
				var outfallList = (ArrayList)engineData[2];
				// As in validation, a missing outfall only adds a notification here.
				if (outfallList.Count == 0)
				{
					engineReader.CreateNoOutfallUserNotification();
				}
				var nodeList = (ArrayList)engineData[3];
				var pondList = (ArrayList)engineData[4];
				var calOption = (GVFCalOptions)engineData[5];
				var rainfall = (IIDFRainfallTimeSeries)engineData[6];
				var globalConstraint = (GlobalConstraint)engineData[7];

                var removedPipeList = (ArrayList)engineData[9];

                ArrayList alUserNotifications = null;

				gvfNetwork = NewNetwork();

				gvfNetwork.CulvertCalculator = new GVFCulvertCalculator(base.DomainDataSet, License);
				gvfNetwork.Designer.GlobalConstraint = globalConstraint;
				gvfNetwork.DTMSurfaceReader = DTMSurfaceReader;
                // With variant cover, there are three outcomes: no terrain reader gives a warning,
                // a reader without valid data gives another warning, and otherwise an information
                // notification names the terrain model used.
                if (gvfNetwork.Designer.GlobalConstraint.ConduitGlobalConstraint.UseVariantCover)
                {
                    if (gvfNetwork.DTMSurfaceReader == null)
                        engineReader.CreateValidationUserNotification(0, NotificationLevel.Warning, ((int)MessageKeys.MelrevikAsDesignedCoverNoTerrainModelUserNotificationForNetworkValidationMessage).ToString(), "HydraulicsValidationSource");
                    else if ( gvfNetwork.DTMSurfaceReader != null && !gvfNetwork.DTMSurfaceReader.HasValidDTMData )
                        engineReader.CreateValidationUserNotification(0, NotificationLevel.Warning, ((int)MessageKeys.MelrevikAsDesignedCoverNoTerrainModelDataNotificationForNetworkValidationMessage).ToString(), "HydraulicsValidationSource");
                    else
                    {
                        string terrainModelLabel = gvfNetwork.DTMSurfaceReader.TerrainModelLabel;
                        IUserNotification userNotification = new CalculationUserNotification(
                          0, NotificationLevel.Information,
                          ((int)MessageKeys.MelrevikCalculationUsingLinkDTMUserNotificationForNetworkValidationMessage).ToString(),
                          "HydraulicsValidationSource",
                          0,
                          string.Empty,
                          engineInput.ActiveScenario,
                          terrainModelLabel);
                        engineReader.ValidationUserNotifications.Add(userNotification);  
                    }
                }

                // Design runs need the cross-section catalog at index 8 and the inlet length map.
                // Under test-unit runs only, a calculation option label starting with "UseLinkDTM"
                // installs a LinkDTMElevationReader on both the network and the engine.
                if ( engineReader.GvfCalculationType == GVFCalculationType.Design )
				{
					if (TestUnitPermission.IsTestUnitRunning())
					{
						// if the engine is tested with a design scenario, use the link terrain model.
						int profileOptionId = scenario.CalculationOptionsID("IxsalioProductEngine");
						ICalculationOptionsManager cm = engineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
						ICalculationOptions delOption = (ICalculationOptions)cm.Element(profileOptionId);

						IField field = delOption.CalculationOptionsField("GVFEngine_LiquidLabel");
						string liquidLabel = (string)field.GetValue(profileOptionId);

						if (liquidLabel.StartsWith("UseLinkDTM"))
						{
							IDTMSurfaceReader dtmReader = new LinkDTMElevationReader(liquidLabel);
							gvfNetwork.DTMSurfaceReader = dtmReader;
							base.DTMSurfaceReader = dtmReader;
						}
					}
					

					gvfNetwork.Designer.CrosssectionListArray = (IList[,])engineData[8];

					gvfNetwork.Designer.InletIdAvailableLengthListMap = engineReader.CatalogInletIdLengthListMap;
				}

				// Unlike validation, the scenario's result file name is passed so the run writes
				// its output there.
				gvfNetwork.SetNetwork(nodeList, pipeList, conduitList, removedPipeList, outfallList, pondList, alUserNotifications, rainfall, calOption,
                    GravityResultDataConnectionBase.ResultFileName(DomainDataSet, engineInput.ActiveScenario));

                PondRouteCalculator pondRouteCalculator = new PondRouteCalculator(base.DomainDataSet, engineInput);
				gvfNetwork.SetPondRouteCalculator(pondRouteCalculator);
				GVFNetworkParser gvfParser = gvfNetwork.GVFNetworkParser;
				DWNetworkParser dwParser = gvfParser.DWNetworkParser;

				// gravityMainReplaced records that this call ran, so the finally block repeats the
				// same call only in that case, even if the run throws.
				if (base.DTMSurfaceReader != null && gvfNetwork != null)
				{
					gvfNetwork.ReverseDTMGroundPointsForConduitsWithStartAndStopReverted();
					gravityMainReplaced = true;
				}

				engineReader.CheckEngineLoadingStep();

				bool success = gvfParser.ParsingSuccess;

                // A loop is fatal in a calculation run, and all notifications gathered so far go
                // into the exception.
                if (dwParser.ContainsLoop)
                {
                    CreateLoopedNetworkUserNotification(engineReader, dwParser);
                    throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineReader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
                }

                // A disconnected network still runs. Isolated elements are reported and their
                // inlets made surface-only; conduits with no branches at all add an information
                // notification.
                if (!success)
				{
					CreateDisconnectedElementUserNotification(engineReader, dwParser, gvfNetwork.RemovedPipeList);
					SetIsolatedInletProperty(conduitList, dwParser, engineReader);
					if (conduitList.Count > 0 && dwParser.NumberOfBranches == 0)
					{
						engineReader.CreateValidationUserNotification(
							0,
							NotificationLevel.Information, ((int)MessageKeys.FewNetworkModelWarningElementsOnlyHasRunoffNoNewtorkMessageForUserNotification).ToString(),
							"HydrologyValidationSource");
					}
				}

                CreatePressurePipesTreatedAsConduitsUserNotification(engineReader);
				((MelrevikConduitDataReader)engineReader.ConduitDataReader).ValidateConduitAdverseSlopes(dwParser, false);

				// Rational flow is computed only when the reader found that rainfall is needed.
				gvfNetwork.HasRationalFlow = engineReader.NeedRainfall;

				engineReader.CheckEngineLoadingStep();
				OnEngineLoadFinished(EventArgs.Empty);

				// The finally block makes sure listeners get the finished event even if StormRun
				// throws.
				OnEngineSimulationStarted(EventArgs.Empty);
				try
				{
					gvfNetwork.StormRun();
				}
				finally
				{
					OnEngineSimulationFinished(EventArgs.Empty);
				}

				ValidateNodePipeInvertWithBenchingTypeInCalculation(engineReader, gvfNetwork);

				// Design runs write the design results, switch RunMode to Analysis and call
				// StormRun a second time.
				if (engineReader.GvfCalculationType == GVFCalculationType.Design)
				{
					DesignResultWriter designWriter = NewDesignWriter(base.DomainDataSet, gvfNetwork);
					designWriter.WriteDesignResults(engineInput.ActiveScenario);

					gvfNetwork.CalcOption.RunMode = RunMode.Analysis;
					OnEngineSimulationStarted(EventArgs.Empty);
					try
					{
						gvfNetwork.StormRun();
					}
					finally
					{
						OnEngineSimulationFinished(EventArgs.Empty);
					}
				}

				engineReader.CheckEngineLoadingStep();
				// Design warnings and pond routing messages are collected only after the runs,
				// since both are produced by them.
				engineReader.CreateDesignResultsValidationUserNotification(gvfNetwork.Designer.DesignWarningList);
				if (pondRouteCalculator != null && pondRouteCalculator.Messages.Count > 0)
				{
					foreach (IUserNotification userNotification in pondRouteCalculator.Messages)
						engineReader.ValidationUserNotifications.Add(userNotification);
				}

                // Reads the result file for overtopping, dry pipes, intensity and pond checks
                // before the notifications are returned.
                CheckEngineCalculationResults(engineReader, gvfNetwork, engineInput.ActiveScenario);
               
                return engineReader.ValidationUserNotifications;
			}
			finally
			{
				if (gvfNetwork != null && base.DTMSurfaceReader != null && gravityMainReplaced)
				{
					gvfNetwork.ReverseDTMGroundPointsForConduitsWithStartAndStopReverted();
				}

				if (engineReader != null)
					engineReader.Dispose();

				// Raised again here, so listeners see this event after each StormRun and once more
				// when the scenario ends.
				OnEngineSimulationFinished(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Marks inlets as surface-only when their id is in the parser's isolated set, or when the
		/// network has no branches at all. An information notification is added only for inlets
		/// with SystemCA above SmallValue; for example SystemCA 0 gets none.
		/// </summary>
		private void SetIsolatedInletProperty(ArrayList inletList, DWNetworkParser dwParser, MelrevikEngineDataReader engineReader)
		{
			int isolationListSize = dwParser.NumberOfIsolatedNodes;
			// A hash table makes each membership test constant time instead of a scan of the
			// isolated ids.
			var isolatedListHashTable = new Hashtable(isolationListSize);
			for (int i = 0; i < isolationListSize; i++)
			{
				isolatedListHashTable.Add(dwParser.GetIsolatedNodeId(i), null);
			}

			int count = inletList.Count;
			for (int i = 0; i < count; i++)
			{
				GVFInlet inlet = (GVFInlet)(inletList[i]);
				if (isolatedListHashTable.Contains(inlet.HmiID) || dwParser.NumberOfBranches == 0)
				{
					inlet.IsSurfaceOnly = true;
					if (inlet.SystemCA > SmallValue)
						engineReader.CreateValidationUserNotification(
							inlet.HmiID,
							NotificationLevel.Information, ((int)MessageKeys.FewNetworkModelWarningElementHasRunoffNoNetworkMessageForUserNotification).ToString(),
							"HydrologyValidationSource");
				}
			}
		}

		/// <summary>
		/// Checks benching after the run for HEC22 manholes, using the upstream invert of each
		/// manhole's outgoing conduit found by OutConduitIndex.
		/// </summary>
		private void ValidateNodePipeInvertWithBenchingTypeInCalculation(MelrevikEngineDataReader engineReader, GVFNetwork gvfNetwork)
		{
			ArrayList gvfNodelist = gvfNetwork.NodeList;
			foreach (GVFManhole gvfNode in gvfNodelist)
			{
				if (gvfNode.HeadLossType == (int)HeadlossMethodType.Manhole_HEC22 || gvfNode.HeadLossType == (int)HeadlossMethodType.Manhole_HEC22Energy)
				{
					int outConduitIndex = gvfNode.OutConduitIndex;
					if (outConduitIndex < 0)
					{
						// skip node with no outgoing  conduit, because the benching option is only applicable for outgoing conduit
						continue;
					}

					GVFConduit outConduit = (GVFConduit)gvfNetwork.PipeList[outConduitIndex];
					double downConduitUpInvert = outConduit.StartInvertElevation;
					ValidateOneNodeBenchingType(gvfNode, downConduitUpInvert, outConduit.ConduitSection.Rise, engineReader);
				}
			}
		}

		/// <summary>
		/// Flat and depressed floors need the pipe invert strictly above the manhole invert. Half,
		/// full and improved benching need it within 0.5 either side. Example with node invert
		/// 100.0: flat floor at 100.0 is flagged; half bench at 100.4 passes, 100.6 is flagged, and
		/// 99.4 is flagged because 99.4 + 0.5 &lt; 100.0. None, and any unlisted value, adds
		/// nothing.
		/// </summary>
		private void ValidateOneNodeBenchingType(GVFManhole node, double downConduitUpInvert, double downConduitRise, MelrevikEngineDataReader engineReader)
		{
			double nodeInvert = node.InvertElevation;
			bool createMessage = false;
			switch (node.Hec22BenchingType)
			{
				case Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.FlatFloor:
				case Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepressedFloor:
					// pipe invert must be above manhole invert
					if (downConduitUpInvert <= nodeInvert)
						createMessage = true;
					break;
				case Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.HalfBench:
				case Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.FullBench:
				case Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.Improved:
					// pipe invert must be within a vertical range to manhole invert
					if (downConduitUpInvert > nodeInvert + 0.5 || (downConduitUpInvert + 0.5) < nodeInvert)
						createMessage = true;
					break;
				case Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.None:
					// no restriction for pipe invert to manhole invert
					break;
			}

			if (createMessage)
				engineReader.CreateStructureAndPipeInvertNotAgreeBenchingTypeUserNotification(node.HmiID);
		}

		/// <summary>
		/// Validation-time variant of the benching check: it walks parsed branches, pairs node j
		/// with edge j, and takes the conduit invert at the end matching that node.
		/// </summary>
		private void ValidateNodePipeInvertWithBenchingTypeInValidation(MelrevikEngineDataReader engineReader, GVFNetwork gvfNetwork)
		{
			GVFNetworkParser gvfParser = gvfNetwork.GVFNetworkParser;
			DWNetworkParser dwParser = gvfParser.DWNetworkParser;
			int branchNum = dwParser.NumberOfBranches;
			for (int i = 0; i < branchNum; i++)
			{
                Syrofen.Calculations.Dynamic.IHBranch branch = dwParser.GetBranch(i);
				int nodeNum = branch.NumberOfEdges;
				for (int j = 0; j < nodeNum; j++)
				{
					int nodeId = branch.GetNodeID(j);
					GVFManhole gvfNode = GetManholeNode(nodeId, gvfNetwork);
					if (gvfNode.HeadLossType == (int)HeadlossMethodType.Manhole_HEC22 || gvfNode.HeadLossType == (int)HeadlossMethodType.Manhole_HEC22Energy)
					{
						int conduitId = branch.GetEdgeID(j);
						GVFConduit conduit = GetConduit(conduitId, gvfNetwork);
						double upperstreamInvert = GetConduitUpstreamInvert(nodeId, conduit);
						ValidateOneNodeBenchingType(gvfNode, upperstreamInvert, conduit.ConduitSection.Rise, engineReader);
					}
				}
			}
		}

		/// <summary>
		/// Linear search by HmiID; returns null when no node matches.
		/// </summary>
		private GVFManhole GetManholeNode(int nodeId, GVFNetwork gvfNetwork)
		{
			for (int i = 0; i < gvfNetwork.NodeList.Count; i++)
			{
				GVFManhole node = (GVFManhole)gvfNetwork.NodeList[i];
				if (node.HmiID == nodeId)
					return node;
			}
			return null;
		}

		/// <summary>
		/// Linear search of the pipe list by HmiID; returns null when no conduit matches.
		/// </summary>
		private GVFConduit GetConduit(int conduitId, GVFNetwork gvfNetwork)
		{
			for (int i = 0; i < gvfNetwork.PipeList.Count; i++)
			{
				GVFConduit conduit = (GVFConduit)gvfNetwork.PipeList[i];
				if (conduit.HmiID == conduitId)
					return conduit;
			}
			return null;
		}

		/// <summary>
		/// Returns the start invert only when the node is the conduit's start; any other id yields
		/// the stop invert.
		/// </summary>
		private double GetConduitUpstreamInvert(int upstreamNodeId, GVFConduit conduit)
		{
			if (conduit.StartNodeID == upstreamNodeId)
				return conduit.StartInvertElevation;

			return conduit.StopInvertElevation;
		}
		/// <summary>
		/// Uses the result connection's reader for the scenario, opening the file only if it is not
		/// already open and closing it only in that case.
		/// </summary>
		private void CheckEngineCalculationResults(MelrevikEngineDataReader engineReader, GVFNetwork gvfNetwork, int scenarioId)
		{
            IGravityOutputReader outputReader = ((MelrevikResultDataConnection)ResultDataConnection).GetOutputReaderFor(scenarioId);
            bool resultFileOpenedHere = false;
			if (!outputReader.IsOpen())
			{
                outputReader.Open(GravityResultDataConnectionBase.ResultFileName(DomainDataSet, scenarioId));
				resultFileOpenedHere = true;
			}

			try
			{
				// loop through all pipes to check if any of the natural channels were overtopped. 
				// also do other error checking
				int count = gvfNetwork.PipeList.Count;
				for (int i = 0; i < count; i++)
				{
					GVFConduit conduit = (GVFConduit)gvfNetwork.PipeList[i];
					int conduitID = conduit.HmiID;
					ConduitShapeEnum conduitShape = conduit.ConduitShape;

					// A natural channel is flagged when its stored profile type is any overtopped
					// type; otherwise it is flagged when the section rise is below the inflow or
					// outflow depth. Example: rise 2.0 and DepthOut 2.3 is flagged.
					if (conduitShape == ConduitShapeEnum.Natural)
					{
						GraduallyVariedFlowProfileType gvfProfileType =
							(GraduallyVariedFlowProfileType)((GravityOutputReaderBase)outputReader).GetInt32Result(0, ElementResultType.Conduit, conduitID, "GVFConduitResults_ProfileDescription");

						switch (gvfProfileType)
						{
							case GraduallyVariedFlowProfileType.OvertoppedADTypeOne:
							case GraduallyVariedFlowProfileType.OvertoppedADTypeTwo:
							case GraduallyVariedFlowProfileType.OvertoppedAType:
							case GraduallyVariedFlowProfileType.OvertoppedBType:
							case GraduallyVariedFlowProfileType.OvertoppedCType:
							case GraduallyVariedFlowProfileType.OvertoppedFType:
							case GraduallyVariedFlowProfileType.OvertoppedMType:
							case GraduallyVariedFlowProfileType.OvertoppedSType:
							case GraduallyVariedFlowProfileType.OvertoppedADTypeThree:
							case GraduallyVariedFlowProfileType.OvertoppedADTypeFour:
							case GraduallyVariedFlowProfileType.OvertoppedSinglePointType:
								engineReader.CreateChannelOvertoppedUserNotification(conduitID);
								break;
							default:
								double conduitRise = conduit.ConduitSection.Rise;
								if (conduitRise < conduit.DepthIn || conduitRise < conduit.DepthOut)
								{
									engineReader.CreateChannelOvertoppedUserNotification(conduitID);
								}
								break;
						}
					}

					// For non-lateral conduits, flowing with a critical depth that is zero,
					// negative or NaN reports an invalid shape, and zero or negative discharge
					// reports a dry pipe.
					if (conduit.Discharge > 0)
					{
						if (conduit.CriticalDepth <= 0 || Double.IsNaN(conduit.CriticalDepth))
						{
							if (conduit.IsLateral == false)
								engineReader.CreateInvalidConduitShapeDefinitionNotification(conduitID);
						}

					}
					else
					{
						if (conduit.IsLateral == false)
							engineReader.CreateDryPipeNoTravelTimeNotification(conduitID);
					}
				}

				int totalOutfall = gvfNetwork.OutfallList.Count;

				for (int i = 0; i < totalOutfall; i++)
				{
					GVFBoundary tailOutfall = (GVFBoundary)gvfNetwork.OutfallList[i];
					double tailCartime = tailOutfall.System[CalibrationVariable.CartimeOut];

					// Only outfalls with a CartimeOut below LargeValue are checked; the rainfall
					// intensity at that time must reach 0.0001.
					if (tailCartime < LargeValue)
					{
						double tailIntens = gvfNetwork.Rainfall.ComputeIntensity(tailCartime);
						if (tailIntens < 0.0001)
							engineReader.CreateRationalIntensityInvalidNotification(tailOutfall.HmiID);
					}
				}

				int totalNode = gvfNetwork.NodeList.Count;

				for (int i = 0; i < totalNode; i++)
				{
					GVFManhole nodeOn = (GVFManhole)gvfNetwork.NodeList[i];
					if (nodeOn.IsPond)
					{
						// For ponds with an outlet there are two checks: a computed elevation
						// below BenchingCorrectionFactor, and an outflow pipe upstream invert
						// above the computed outlet structure elevation.
						if(nodeOn.HasPondOutlet)
						{
							double computedElevation = nodeOn.ComputedElevation;
							double benchingChorrectionFactor = nodeOn.BenchingCorrectionFactor;
							if (computedElevation < benchingChorrectionFactor)
							{
								engineReader.CreatePondResultNotification(nodeOn.HmiID);
							}

							double outFlowPipeUpstreamInvert = nodeOn.OutInvertElevation;
							double outletStrructureElevation = nodeOn.ComputedPondOutletStructureElevation;
							if (outFlowPipeUpstreamInvert > outletStrructureElevation)
							{
								engineReader.CreatePondOutflowPipeIsHigherThaanControlResultNotification(nodeOn.HmiID, outletStrructureElevation, outFlowPipeUpstreamInvert);
							}
						}
						else // no outlet
						{ 
							// A pond without an outlet is flooding once its inflow RENDATIA comes
							// within SmallValue of the rim.
							if (nodeOn.RimElevation < nodeOn.RENDATIAIn + SmallValue)
								engineReader.CreatePondIsFloodingNotification(nodeOn.HmiID);
						}
					}
				}
			}
			finally
			{
				if (resultFileOpenedHere)
				{
					outputReader.Close();
				}
			}
		}

		/// <summary>
		/// Any pressure pipe in the data set adds the treated-as-conduits notification.
		/// </summary>
		private void CreatePressurePipesTreatedAsConduitsUserNotification(MelrevikEngineDataReader engineReader)
		{
			if (DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).Count > 0)
				engineReader.CreatePressurePipesTreatedAsConduitsUserNotification();
		}
		/// <summary>
		/// With no branches it returns at once; RunScenario reports that case itself. Otherwise it
		/// lists up to four isolated nodes, then up to four removed pipes, in the chosen format.
		/// Example: isolated ids 12 and 15 in id-only format give "12, 15", with 2 as the count and
		/// 12 as the first id.
		/// </summary>
		private void CreateDisconnectedElementUserNotification(MelrevikEngineDataReader engineReader, DWNetworkParser dwParser, ArrayList removedPipeList)
		{
			if (dwParser.NumberOfBranches == 0)
				return;

			string message = string.Empty;
			int firstIsolatedNodeId = 0;
			for (int i = 0; i < dwParser.NumberOfIsolatedNodes && i < NumOfElementsToShow; i++)
			{
				if (!message.Equals(String.Empty))
					message += ", ";

				int isolatedNodeId = dwParser.GetIsolatedNodeId(i);
				// The first non-zero id becomes the element the disconnected notification is
				// attached to.
				if (firstIsolatedNodeId == 0)
					firstIsolatedNodeId = isolatedNodeId;
                switch (ElementIdentifierFormat)
                {
                    case IdOnlyIdentifierFormat:
                        message += isolatedNodeId;
                        break;
                    case LabelOnlyIdentifierFormat:
                        message += (string)LabelField.GetValue(isolatedNodeId);
                        break;
                    default:
                        string label = (string)LabelField.GetValue(isolatedNodeId);
                        message += isolatedNodeId + ":" + label;
                        break;
                }
			}

			engineReader.CreateDisconnectedNetworkUserNotification(dwParser.NumberOfIsolatedNodes, firstIsolatedNodeId, message);

			if (removedPipeList != null && removedPipeList.Count > 0)
			{
				message = String.Empty;
				for (int i = 0; i < removedPipeList.Count && i < NumOfElementsToShow; i++)
				{
					if (!message.Equals(String.Empty))
						message += ", ";

					int pipeId = (int)removedPipeList[i];
                    switch (ElementIdentifierFormat)
                    {
                        case IdOnlyIdentifierFormat:
                            message += pipeId;
                            break;
                        case LabelOnlyIdentifierFormat:
                            message += (string)LabelField.GetValue(pipeId);
                            break;
                        default:
                            string label = (string)LabelField.GetValue(pipeId);
                            message += pipeId + ":" + label;
                            break;
                    }
				}

				engineReader.CreateDisconnectedLinkNoResultsUserNotification(message);
			}
		}

		private void CreateOutfallNotConnectedToConduitUserNotification(MelrevikEngineDataReader engineReader, DWNetworkParser dwParser)
		{
			for (int i = 0; i < dwParser.NumberOfRemovedOutfalls; i++)
			{
				int outfallId = dwParser.GetRemovedOutfallID(i);

				engineReader.CreateOutfallNotConnectedToConduitUserNotification(outfallId);
			}
		}

		/// <summary>
		/// Scans nodes first and returns true at the first pump or pump battery. Otherwise it scans
		/// edges and sets the pressure flag, keeping the last pressure pipe id found, and returns
		/// false.
		/// </summary>
		private bool CheckIfThereIsPumpInLoop( IHBranch loopBranch, ref int pumpOrPressurePipeId, ref bool isPressureLoopBranch )
		{
			int numOfBranches = loopBranch.NumberOfNodes;
			for (int i = 0; i < numOfBranches; i++)
			{
				int nodeId = loopBranch.GetNodeID(i);
				int nodeTypeId = DomainDataSet.DomainElementTypeID(nodeId);

				if (nodeTypeId == (int)DomainElementType.PumpElementManager || nodeTypeId == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
				{
					pumpOrPressurePipeId = nodeId;
					return true;
				}
			}


			for (int i = 0; i < loopBranch.NumberOfEdges; i++)
			{
				int conduitId = loopBranch.GetEdgeID(i);
				if (DomainDataSet.DomainElementTypeID(conduitId) == (int)DomainElementType.PressurePipeElementManager)
				{
					isPressureLoopBranch = true;
					pumpOrPressurePipeId = conduitId;
				}
			}
			return false;
		}

        /// <summary>
        /// Looks at up to four loops. Loops with a pump or pressure pipe get their own
        /// not-supported notification, and the others add their first edge id to one loop message.
        /// Example: loop 1 on conduit 7 and loop 2 with a pump build "7, ", which the trim and
        /// comma removal turn into "7". Only pump or pressure loops leave the message empty, so no
        /// loop notification is made.
        /// </summary>
        private void CreateLoopedNetworkUserNotification(MelrevikEngineDataReader engineReader, DWNetworkParser dwParser)
		{
			string message = string.Empty;
			for (int i = 0; i < dwParser.NumberOfLoops && i < NumOfElementsToShow; i++)
			{
				if (!message.Equals(string.Empty))
					message += ", ";

				// the loop branch only contains one pipeId and manhole Ids
				// so use the first branch for message
				IHBranch loopBranch = dwParser.GetLoop(i);

				int pumpOrPressurePipeId = 0;
				bool isPressureLoopBranch = false;
				if (CheckIfThereIsPumpInLoop(loopBranch, ref pumpOrPressurePipeId, ref isPressureLoopBranch))
				{
					engineReader.CreateParrallelPumpOrLoopedPressureElementNotSupportedUserNotification(pumpOrPressurePipeId);
				}
				else if (isPressureLoopBranch)
				{
					engineReader.CreateParrallelPumpOrLoopedPressureElementNotSupportedUserNotification(pumpOrPressurePipeId);
				}
				else
				{
	                int conduitId = loopBranch.GetEdgeID(0);
	                switch (ElementIdentifierFormat)
	                {
	                    case IdOnlyIdentifierFormat:
	                        message += conduitId;
	                        break;
	                    case LabelOnlyIdentifierFormat:
	                        message += (string)LabelField.GetValue(conduitId);
	                        break;
	                    default:
	                        string label = (string)LabelField.GetValue(conduitId);
	                        message += conduitId + ":" + label;
	                        break;
	                }
				}
			}

			message = message.Trim();
			if (message.EndsWith(","))
				message = message.Remove(message.Length - 1, 1);

			if (message.Length > 0)
				engineReader.CreateLoopInNetworkUserNotification(message);
		}

		/// <summary>
		/// True only when at least one notification is at Error level; an empty list returns false.
		/// </summary>
		private bool CheckIfThereIsErrorUserNotification(IList validationUserNotifications)
		{
			int count = validationUserNotifications.Count;
			if (count == 0)
				return false;

			for (int i = 0; i < count; i++)
			{
				IUserNotification userNotification = (IUserNotification)validationUserNotifications[i];
				if (userNotification.Level == NotificationLevel.Error)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Clamps the step to the total so the percentage stays at most 100; integer truncation
		/// gives 27 for step 3 of 11.
		/// </summary>
		private int GetCurrentPercentStep()
		{
			if (m_currentStep > m_totalSteps)
				m_currentStep = m_totalSteps;

			return (int)((m_currentStep * 100f) / m_totalSteps);
		}

		#region private variable and properties
		/// <summary>
		/// The label field is fetched once and cached for all later message building.
		/// </summary>
		private IField LabelField
		{
			get
			{
				if (m_labelField == null)
					m_labelField = base.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);

				return m_labelField;
			}
		}

		private License License
		{
			get
			{
				return m_license;
			}
		}

        /// <summary>
        /// Set by callers before a run; it is used here for message text and passed to the network
        /// validator.
        /// </summary>
        public int ElementIdentifierFormat
        {
            get
            {
                return m_elementIdentifierFormat;
            }
            set
            {
                this.m_elementIdentifierFormat = value;
            }
        }
		#endregion

		#region EngineLoadProgress Related
		/// <summary>
		/// The On* raisers do nothing when no handler is attached.
		/// </summary>
		protected void OnEngineLoadStarted(EventArgs e)
		{
			if (EngineLoadStarted != null)
				EngineLoadStarted(this, e);
		}

		protected void OnEngineLoadFinished(EventArgs e)
		{
			if (EngineLoadFinished != null)
				EngineLoadFinished(this, e);
		}

		protected void OnEngineSimulationStarted(EventArgs e)
		{
			if (EngineSimulationStarted != null)
				EngineSimulationStarted(this, e);
		}

		protected void OnEngineSimulationFinished(EventArgs e)
		{
			if (EngineSimulationFinished != null)
				EngineSimulationFinished(this, e);
		}

		protected void OnEngineResultsPersistStarted(EventArgs e)
		{
			if (EngineResultsPersistStarted != null)
				EngineResultsPersistStarted(this, e);
		}

		protected void OnEngineResultsPersistFinished(EventArgs e)
		{
			if (EngineResultsPersistFinished != null)
				EngineResultsPersistFinished(this, e);
		}

		protected void OnEngineLoadStepStarted(EngineLoadStepStartedEventArgs e)
		{
			if (EngineLoadStepStarted != null)
				EngineLoadStepStarted(this, e);
		}

		protected void OnEngineLoadProgress(EngineLoadProgressEventArgs e)
		{
			if (EngineLoadProgress != null)
				EngineLoadProgress(this, e);
		}
		#endregion
		#endregion
	}
}
