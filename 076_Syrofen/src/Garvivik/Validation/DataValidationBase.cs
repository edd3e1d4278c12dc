/*
 * Checks a scenario's network, element and option data before a dynamic hydraulic run and reports
 * problems as user notifications. Subclasses supply the engine-specific parts through abstract
 * factory and check members. Validate drives a fixed sequence of checks: calculation options,
 * unsupported elements, topology, then each element family, then cross-family rules. Most checks
 * add their messages to a shared local list, which is copied into the notification manager once at
 * the end; some write to the manager directly. A progress indicator paces the per-element loops
 * and lets the user cancel, and the network input is disposed in stages and then entirely once the
 * run finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;

using Syrofen.DWNetworkParserBuilder;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using StandardPumpElementManager = Syrofen.Domain.ModelingObjects.Dynamic.StandardPumpElementManager;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

using Syrofen.Framework;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.LicensingFacade;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// dynamic data validation library.
	/// </summary>
	public abstract class DataValidationBase : IDisposable
	{
		#region Constructors and Destructor
		/// <summary>
		/// DataValidationBase class constructor.
		/// </summary>
		public DataValidationBase(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IHydrologyHydraulicsRunner hhRunner, ICalculationOptions calcOptions, IUserNotificationManager amanagerUserNotifications, IDictionary anumericFormatterMap, object aobjectOwnerWindow, License license) :
			this(networkinput, supportinput, hhRunner, calcOptions, null, amanagerUserNotifications, anumericFormatterMap, aobjectOwnerWindow, license)
		{
		}

		/// <summary>
		/// Set only by CancelledValidation when the user confirms cancelling, and read by
		/// ShowStatusReport so that a cancelled run with no messages still reports failure.
		/// </summary>
		bool m_boolValidationCancelled = false;

		/// <summary>
		/// Disposed in Dispose, so this class takes ownership of the runner passed in; the runner
		/// must also implement IDisposable or that cast fails.
		/// </summary>
		IHydrologyHydraulicsRunner m_calculatorDrainageMaster = null;

		/// <summary>
		/// Starts as the table passed to the constructor (null from the shorter overload) and is
		/// replaced by ValidateNetworkTopoloty; ChannelValidation receives whatever value it holds
		/// when channels are checked.
		/// </summary>
		protected Hashtable linkIdParserUISameDirectionTable = null;

		IUserNotificationManager m_managerUserNotifications = null;
		IDictionary m_dictionaryNumericFormatterMap = null;
		object m_objectOwnerWindow = null;

		/// <summary>
		/// Collects notifications during one Validate run; Validate copies them into the
		/// notification manager only after every check has finished.
		/// </summary>
		IList userNotificationList = null;

		/// <summary>
		/// DataValidationBase class constructor.
		/// </summary>
		public DataValidationBase(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IHydrologyHydraulicsRunner hhRunner, ICalculationOptions calcOptions, Hashtable linkIdParserUISameDirectionTable, IUserNotificationManager amanagerUserNotifications, IDictionary anumericFormatterMap, object aobjectOwnerWindow, License license)
		{
			// The assignments below must run before GetInputData, because that call reads the
			// element managers and inputs captured here.
			m_license = license;

			m_objectOwnerWindow = aobjectOwnerWindow;

			m_managerUserNotifications = amanagerUserNotifications;
			m_dictionaryNumericFormatterMap = anumericFormatterMap;

			this.networkinput = networkinput;
			this.supportinput = supportinput;
			m_calculatorDrainageMaster = hhRunner;
			// hhRunner is dereferenced immediately, so a null runner fails here with a
			// NullReferenceException rather than later.
			catchmentCalculator = hhRunner.CatchmentCalculator;
			this.calcOptions = calcOptions;

			// Caching each element manager lets the Validate* loops read element IDs without going
			// back through the data set each time.
			manholeMan = networkinput.DomainDataSet.ManholeElementManager;
			catchBasinMan = networkinput.DomainDataSet.CatchBasinElementManager;
			pondMan = networkinput.DomainDataSet.PondElementManager;
			conduitMan = networkinput.DomainDataSet.ConduitElementManager;
			crossNodeMan = networkinput.DomainDataSet.CrossSectionNodeElementManager;
			outfallMan = networkinput.DomainDataSet.OutfallElementManager;
			channelMan = networkinput.DomainDataSet.ChannelElementManager;
			catchmentMan = networkinput.DomainDataSet.CatchmentElementManager;
			wetWellMan = networkinput.DomainDataSet.WetWellElementManager;
			pumpMan = networkinput.DomainDataSet.StandardPumpElementManager;
			// Maps element IDs to their DomainElementType, which
			// CreateOutletStructureValidationInput uses to tell pond outlet structures apart from
			// other start or stop nodes.
			elementIdTypeTable = networkinput.DomainDataSet.DomainElementIdTable(true);;
			this.linkIdParserUISameDirectionTable = linkIdParserUISameDirectionTable;

			// The scenario is fixed at construction, so later changes to the active scenario do
			// not move the checks that use scenarioId.
			scenarioId = this.networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID;
			userNotificationList = new ArrayList(66);
			// GetInputData is abstract and called from this constructor, so a subclass override
			// runs before the subclass's own constructor body and can rely only on base fields
			// assigned above.
			inputData = GetInputData(scenarioId, networkinput, supportinput, userNotificationList, null);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Validates the New IxmeZa data.
		/// </summary>
		/// <returns>True if the validation was successful; otherwise returns false.</returns>
		public bool Validate()
		{
			return Validate(null);
		}

		/// <summary>
		/// Validates the New IxmeZa data.
		/// </summary>
		/// <param name="aprogressindicator">The Progress Indicator</param>
		/// <returns>True if the validation was successful; otherwise returns false.</returns>
		public virtual bool Validate(IProgressIndicator aprogressindicator)
		{
			return Validate(aprogressindicator, true);
		}

		public virtual bool Validate(IProgressIndicator aprogressindicator, bool clearMessages)
		{
			#region Clear Messages
			// Only the active scenario's notifications are removed from the manager; notifications
			// for other scenarios remain and still count toward ShowStatusReport.
			if (clearMessages)
			{
				this.UserNotifications.RemoveRange(networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				UserNotifications.Refresh();
				UserNotificationList.Clear();
			}
			#endregion

			#region Update Messages
			//has to turn off auto refresh here
			if (UserNotifications is UserNotificationManager)
				((UserNotificationManager)UserNotifications).AutoRefresh = false;
			#endregion

			#region Display ProgressIndicator
			//set up validation progress
			if (aprogressindicator == null)
			{
				// Under a test run no form is created, so the validation loops step a
				// NullProgressIndicator and CancelledValidation never shows its question box.
				if (TestUnitPermission.IsTestUnitRunning())
				{
					progressindicator = new NullProgressIndicator();
				}
				else
				{
					// CreateStatusForm sets progressindicator, which every IsAborted check below
					// needs; the scenario label becomes the status title.
					CreateStatusForm(networkinput.DomainDataSet.ScenarioManager.Element(networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID).Label);
					ShowStatus();
				}
			}
			else
			{
				progressindicator = aprogressindicator;
			}
			#endregion

			#region Validate Calculation Options
			// Each element family is skipped once the indicator is aborted, but checks without
			// this guard, such as topology and pattern data, still run.
			if (!progressindicator.IsAborted)
				ValidateCalculationOptions();
			#endregion

			// Runs before the topology check so that any Error it reports makes
			// CheckIfThereIsErrorInUserNotifications skip network parsing.
			ValidateUnSupportedElements(networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID, networkinput.DomainDataSet, userNotificationList);
			
			// ValidateNetworkTopoloty must run before ValidateChannels, because it sets the
			// direction table that ChannelValidation is built with.
			try
			{
				ValidateNetworkTopoloty();
			}
			catch
			{
				// Any exception from topology checking is swallowed and the direction table
				// cleared, so channel checks then run with no table and the run continues.
				linkIdParserUISameDirectionTable = null;
			}

			// Subclass-specific checks, called here regardless of whether the user has aborted.
			ValidateUnitSanitaryLoad();

			ValidatePatternData();


			#region Validate Manholes
			if (!progressindicator.IsAborted)
				ValidateManholes();
			#endregion

			#region Validate Catchbasins
			if (!progressindicator.IsAborted)
				ValidateCatchbasins();
			ManholeValidation.ValidateGravityNodeHeadlossMethod(networkinput.DomainDataSet, networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID, UserNotificationList);
			#endregion

			// Manhole element input is released once manholes and catchbasins are done, and
			// GC.Collect forces a collection to reclaim that memory before the next families load
			// theirs.
			networkinput.DisposeElementInput((int)DomainElementType.ManholeElementManager);
			GC.Collect();

			#region Validate Ponds
			if (!progressindicator.IsAborted)
				ValidatePonds();
			#endregion

			#region Validate HeadwallNodes
			if (!progressindicator.IsAborted)
				ValidateHeadwallNodes();
			#endregion

			#region Validate CrossSectionNode
			if (!progressindicator.IsAborted)
				ValidateCrossSectionNodes();
			#endregion

			networkinput.DisposeElementInput((int)DomainElementType.PondElementManager);
			GC.Collect();

			#region Validate Outfalls
			if (!progressindicator.IsAborted)
				ValidateOutfalls();
			#endregion

			#region Validate Conduits
			if (!progressindicator.IsAborted)
				ValidateConduits();
			#endregion

			#region Validate Channels
			if (!progressindicator.IsAborted)
				ValidateChannels();
			#endregion

			#region Validate Catchments
			if (!progressindicator.IsAborted)
				ValidateCatchments();
			#endregion

			networkinput.DisposeElementInput((int)DomainElementType.ConduitElementManager);
			GC.Collect();

			#region Validate Outlet Structure Nodes
			if (!progressindicator.IsAborted)
				ValidateOutletStructureNodes();
			#endregion

			#region Validate Gutter Links
			if (!progressindicator.IsAborted)
				ValidateGutters();
			#endregion

			#region Validate References
			if (!progressindicator.IsAborted)
				ValidateReferences();
			#endregion

			#region Validate WetWell
			if (!progressindicator.IsAborted)
				ValidateWetWells();
			#endregion

			#region Validate Pumps
			if (!progressindicator.IsAborted)
				ValidatePumpts();
			#endregion

			#region Validate SewGEMS Elements if there no pressure conduit
			if (!progressindicator.IsAborted)
				ValidateSewGEMSElements();
			#endregion



			#region Unit Hydrograph to manholes
			// The RTK unit hydrograph check on manholes applies only when the engine type option
			// is the dynamic engine.
			if (EngineType == CivilStormDynamicEngine_EngineTypeEnum.CivilStormDynamicEngine_EngineTypeEnum_Dynamic)
				ManholeValidation.ValidateRTKUnitHydrographInManholes(NetworkInput.DomainDataSet, scenarioId, UserNotificationList);
			#endregion


			#region old dynamic version has removed diversion capacity control structure 
			// The diversion-link upstream manhole check applies only when the engine type option
			// is the pressure engine.
			if (EngineType == CivilStormDynamicEngine_EngineTypeEnum.CivilStormDynamicEngine_EngineTypeEnum_Pressure)
				ConduitValidation.ValidateDiversionLinkUpstreamManholeNode(scenarioId, NetworkInput.DomainDataSet, UserNotificationList);
			#endregion

			#region Logical Controls specified but Idaho not set as solver
			// The active solver name passed in is the first argument of the warning text; a null
			// result means no warning applies.
			IUserNotification notify = ValidatePressureControls(NetworkInput.DomainDataSet, TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"]);
			if (notify != null)
				UserNotificationList.Add(notify);
			#endregion

			#region validate known flow and additional flow can not be specified at the same node 
			ValidationLibrary.ValidateKnownFlowAndAdditionalFlow(scenarioId, NetworkInput.DomainDataSet, UserNotificationList);
			#endregion

			// CloseStatus calls Done on the indicator and, if it is a Form, closes it, even when
			// the caller supplied it, then clears progressindicator.
			CloseStatus();

			#region Update Messages
			//add to user notifications
			if (UserNotificationList.Count > 0)
				this.UserNotifications.AddRange(UserNotificationList);

			//refresh the user notifications
			System.Windows.Forms.Application.DoEvents();
			// DoEvents first lets pending window messages run; auto refresh is then restored
			// before the explicit Refresh shows the new messages.
			if (UserNotifications is UserNotificationManager)
				((UserNotificationManager)UserNotifications).AutoRefresh = true;

			UserNotifications.Refresh();

			#endregion

			// The network input is disposed after the run, so NetworkInput is null afterwards and
			// this instance cannot run Validate again.
			if (this.networkinput != null)
			{
				this.networkinput.Dispose();
				this.networkinput = null;
			}


			// The result depends on the manager's total count, so warnings as well as errors make
			// Validate return false.
			return ShowStatusReport();
		}


		/// <summary>
		/// Returns a warning that logical controls will be ignored, or null. It reads the
		/// Operational alternative of the active scenario and its control set ID. With a positive
		/// ID, the warning is issued only if that control set exists and has at least one logical
		/// control. With an ID of zero or less, it is issued if any pressure control support
		/// element exists.
		/// </summary>
		public static IUserNotification ValidatePressureControls(IDomainDataSet domainDataSet, string activeSolver)
		{
			IScenario scenario = domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
			// The alternative ID is looked up by the alternative type name, so the scenario must
			// have an Operational alternative.
			int operationalAlternativeId = scenario.AlternativeID("Operational");
			ReferenceField field = new ReferenceField(domainDataSet.FieldManager.SystemRecordField("Operational_IdahoControlSetID", "Operational") as IEditField);
			int controlSetId = (int)field.GetValue(operationalAlternativeId);
			bool simulationWillUseControl = false;

			// A positive ID that no longer exists in the control set manager leaves
			// simulationWillUseControl false, so no warning is given.
			if (controlSetId > 0)
			{
				ISupportElementManager controlSetManager = domainDataSet.SupportElementManager((int)SupportElementType.ControlSetElementManager);
				if (controlSetManager.Exists(controlSetId))
				{
					IField logicalControlField = controlSetManager.SupportElementField("LogicalControlCollection");
					ICollectionFieldListManager logicalControlCollection = (ICollectionFieldListManager)logicalControlField.GetValue(controlSetId);
					if (logicalControlCollection.Count > 0)
					{
						simulationWillUseControl = true;
					}
				}
			}
			else
			{
				// Starts true and is cleared only when there are no pressure controls at all.
				simulationWillUseControl = true;
				ISupportElementManager pressureControlMan = domainDataSet.SupportElementManager((int)SupportElementType.PressureControl);
				if (pressureControlMan.Count == 0)
				{
					//if it is not licensed to dynamic, then do not do the check. the other idaho engine might accept the controls,
					//and if there is no controls, then there will be no warnings
					simulationWillUseControl = false;
				}
			}

			// The warning carries the active scenario ID as its element ID, and two unitless
			// arguments: the solver name passed in and the pressure engine text.
			if (simulationWillUseControl)
			{
				IUserNotification userNotification = new CalculationUserNotification(0,
					NotificationLevel.Warning,
					MessageKeys.SWRGSWMMLogicalControlsIgnored.ToString(),
					"HydraulicsValidationSource",
					domainDataSet.ScenarioManager.ActiveScenarioID,string.Empty,
					domainDataSet.ScenarioManager.ActiveScenarioID,
					new object[] { activeSolver, TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"] },
					new Unit[] { Unit.None, Unit.None },
					new string[] { string.Empty, string.Empty }, -1);

				return userNotification;
			}
			return null;
		}

		/// <summary>
		/// Shows the New IxmeZa data validation status report.
		/// </summary>
		/// <returns>True if validation = true</returns>
		public bool ShowStatusReport()
		{
			// Example: with three notifications in the manager the result is false; with none and
			// no cancel it is true; with none but ValidationCancelled set it is false.
			bool returnValue = true;

			if (UserNotifications.Count > 0)
				returnValue = false;
			else if (UserNotifications.Count < 1 && !ValidationCancelled)
				returnValue = true;
			else
				returnValue = false;

			return returnValue;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Has the validation been cancelled.
		/// </summary>
		public bool ValidationCancelled
		{
			get
			{
				return m_boolValidationCancelled;
			}
			set
			{
				m_boolValidationCancelled = value;
			}
		}

		protected abstract void ValidateSewGEMSElements();
		protected abstract void ValidateUnitSanitaryLoad();
		protected abstract void ValidatePatternData();
		protected abstract int NumberOfPressurePipes { get; }

		#endregion

		#region Private Methods

		/// <summary>
		/// Asks the user only after the indicator reports an abort. Answering Yes sets
		/// ValidationCancelled and returns true, which ends the caller's loop; any other answer
		/// returns false and the loop continues. The indicator is passed as the owner only when it
		/// is a Form, otherwise the owner is null.
		/// </summary>
		protected bool CancelledValidation()
		{
			if (progressindicator.IsAborted)
			{
				if (MessageBoxLibrary.ShowQuestion(this.ProgressIndicator as Form, TextManager.Current["hmv.info.CancelledValidationQuestionDoYouWantToCancel"], TextManager.Current["hmv.info.CancelledValidationQuestionCancelValidation"]) == DialogResult.Yes)
				{
					ValidationCancelled = true;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Closes the status display, lets pending window messages run, refreshes the manager and
		/// evaluates the status report; the report's result is discarded.
		/// </summary>
		private void CancelValidation()
		{
			CloseStatus();
			Application.DoEvents();
			this.UserNotifications.Refresh();
			ShowStatusReport();
		}
		#endregion

		#region New Hydraulics Methods

		/// <summary>
		/// Create the The New CivilStorm data validation status form.
		/// </summary>
		public void CreateStatusForm(string filename)
		{
			// The form is both the progress indicator that the validation loops step and the one
			// Validate shows; the StatusManager is tied to the same indicator.
			progressindicator = new ProgressIndicatorForm(true);
			statusmanager = new Syrofen.Support.User.StatusManager(filename, String.Empty, progressindicator);
		}

		/// <summary>
		/// Shows the The New CivilStorm data validation status form.
		/// </summary>
		public void ShowStatus()
		{
			FormLibrary.Show(ProgressIndicatorForm, OwnerWindow);
		}

		/// <summary>
		/// Close the The New CivilStorm data validation status form.
		/// </summary>
		public void CloseStatus()
		{
			// Assumes progressindicator is set; calling this twice without a new Validate run
			// would dereference null.
			ProgressIndicator.Done();
			if (this.ProgressIndicator is Form)
				ProgressIndicatorForm.Close();

			// Clearing the field means every later AddTask or IsAborted check needs a new
			// indicator from Validate.
			progressindicator = null;
		}

		private IProgressIndicator ProgressIndicator {get{return progressindicator;}}
		private Form ProgressIndicatorForm {get{return (Form)this.ProgressIndicator;}}
		private StatusManager StatusManager {get{return statusmanager;}}

		/// <summary>
		/// Adds a new task with no description, and gives it 1 steps.
		/// </summary>
		protected void AddTask(string stask)
		{
			AddTask(stask, 1);
		}

		/// <summary>
		/// Adds a new task with no description, and gives it a specified number of steps.
		/// </summary>
		protected void AddTask(string stask, int steps)
		{
			// AddTask, IncrementTask and BeginTask must go in this order: the task is registered,
			// made current, then given its step count.
			ProgressIndicator.AddTask(stask);
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(steps);
		}	

		/// <summary>
		/// Increments progress one step, except for the case were the progressbar only has one step.  Call task(description) to make it move
		/// all the way.
		/// </summary>
		protected void IncrementTaskStep()
		{
			if (ProgressIndicator.Task.Steps > 1)
				ProgressIndicator.IncrementStep();
		}

		/// <summary>
		/// Ends the task.
		/// </summary>
		protected void EndTask()
		{
			ProgressIndicator.EndTask();
		}

		/// <summary>
		/// Refer to IProgressIndicator.IncrementTask
		/// </summary>
		private void IncrementTask()
		{
			ProgressIndicator.IncrementTask();
		}

		/// <summary>
		/// Refresh the progress dialog
		/// </summary>
		private void RefreshForm()
		{
			ProgressIndicatorForm.Refresh();
		}
		#endregion

		#region Check SewGEMS elements for pressure

		/// <summary>
		/// Both checks are called with the same trailing false flag and append their messages to
		/// the list passed in, not to the manager.
		/// </summary>
		public void ValidateUnSupportedElements(int scenarioId, IDomainDataSet dataSet, IList userNotificationList)
		{
			PumpValidation.ValidateVSPBNotSupported(scenarioId, dataSet, userNotificationList, false);
			LinkValidation.ValidateLateralNotSupported(scenarioId, dataSet, userNotificationList, false);
		}
		#endregion

		#region New Hydraulics Protected Properties
		protected License License { get { return m_license; } }
		protected IHydrologyHydraulicsRunner DrainageMasterCalculator { get { return m_calculatorDrainageMaster; } }
		protected IUserNotificationManager UserNotifications { get { return m_managerUserNotifications; } }
		protected IDictionary NumericFormatterMap { get { return m_dictionaryNumericFormatterMap; } }
		protected DomainNetworkElementInput NetworkInput { get { return networkinput; } }
		protected SupportElementElementInput SupportInput { get { return supportinput; } }
		protected InputData InputData { get { return inputData; } }
		protected abstract InputData GetInputData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IList userNotificationList, IDictionary numericFormatterMap);
		#endregion

		#region New Hydraulics Private Properties
		private object OwnerWindow { get { return m_objectOwnerWindow; } }

		protected IList UserNotificationList { get { return userNotificationList; } }

		/// <summary>
		/// Get the current engine type.
		/// </summary>
		private CivilStormDynamicEngine_EngineTypeEnum EngineType
		{
			get
			{
				// The engine type is stored as a calculation options field keyed by the options'
				// own ID and cast directly to the enum.
				IField @field = calcOptions.CalculationOptionsField("EngineType");
				int modelingId = calcOptions.Id;
				return (CivilStormDynamicEngine_EngineTypeEnum)@field.GetValue(modelingId);
			}
		}
		#endregion

		#region New Hydraulics Validators for non graphical manholes
		/// <summary>
		/// function validates manhole inputs.
		/// </summary>
		private void ValidateManholes()
		{
			// An empty family adds no progress task at all; otherwise the task gets one step per
			// element, whether or not the element is active.
			HmIDCollection manholeIDCollection = manholeMan.ElementIDs();
			if (manholeIDCollection.Count > 0)
			{
				ManholeValidation manholeValidation = GetManholeValidation();

				AddTask(TextManager.Current["hmv.info.DataValidationValidateManholes"], manholeIDCollection.Count);

				for (int i = 0; i < manholeIDCollection.Count; i++)
				{
					int manholeId = manholeIDCollection[i];
					// Inactive elements are skipped but still advance the progress step, so the
					// bar reaches the end of the task either way.
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(manholeId))
						manholeValidation.Validate(manholeId, UserNotificationList);
					IncrementTaskStep();
					// Cancelling breaks out of the loop but EndTask below still runs, so the
					// progress task is always closed.
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		protected abstract ManholeValidation GetManholeValidation();
		#endregion

		#region New Hydraulics Validators for catchbasins
		/// <summary>
		/// Validates Catchbasin inputs.
		/// </summary>
		private void ValidateCatchbasins()
		{
			HmIDCollection catchBasinIDCollection = catchBasinMan.ElementIDs();
			if (catchBasinIDCollection.Count > 0)
			{
				AddTask(TextManager.Current["hmv.info.DataValidationValidateCatchbasins"], catchBasinIDCollection.Count);
				// This per-catchbasin gutter count check runs once, before the loop, and covers
				// all catchbasins, including inactive ones.
				GutterLinkValidation.ValidateOnlyOneGutterComeOutOfOneCatchbasin(scenarioId, networkinput, inputData, UserNotificationList, NumericFormatterMap, false);

				CatchbasinValidation catchbasinValidation = GetCatchbasinValidation();
				for (int i = 0; i < catchBasinIDCollection.Count; i++)
				{
					int catchBasinId = catchBasinIDCollection[i];
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(catchBasinId))
						catchbasinValidation.Validate(catchBasinId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		protected abstract CatchbasinValidation GetCatchbasinValidation();
		#endregion

		#region WetWell
		private void ValidateWetWells()
		{
			HmIDCollection wetWellIDCollection = wetWellMan.ElementIDs();
			if (wetWellIDCollection.Count > 0)
			{
				WetWellValidation wetWellValidation = GetWetWellValidation();
				AddTask(TextManager.Current["hmv.info.DataValidationValidateWetWells"], wetWellIDCollection.Count);

				for (int i = 0; i < wetWellIDCollection.Count; i++)
				{
					int wetWellId = wetWellIDCollection[i];
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(wetWellId))
						wetWellValidation.Validate(wetWellId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		protected abstract WetWellValidation GetWetWellValidation();
		#endregion

		#region Pumps
		private void ValidatePumpts()
		{
			HmIDCollection pumpIDCollection = pumpMan.ElementIDs();
			if (pumpIDCollection.Count > 0)
			{
				PumpValidation pumpValidation = new PumpValidation(networkinput, supportinput, inputData, UserNotifications, NumericFormatterMap, License);
				AddTask(TextManager.Current["hmv.info.DataValidatorValidatePumps"], pumpIDCollection.Count);

				foreach (int pumpId in pumpIDCollection)
				{
					// Pump activity is read through the pump element input, while most other node
					// families use BaseNodeInput.
					if (networkinput.StandardPumpElementInput().HMIActiveTopologyIsActive(pumpId))
						pumpValidation.Validate(pumpId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		#endregion

		#region New Hydraulics Validate Section
		/// <summary>
		/// Validates the Pond inputs.
		/// </summary>
		private void ValidatePonds()
		{

			HmIDCollection pondIDCollection = pondMan.ElementIDs();
			if (pondIDCollection.Count > 0)
			{
				PondValidation pondValidation = GetPondValidation();
				AddTask(TextManager.Current["hmv.info.DataValidationValidatePonds"], pondIDCollection.Count);
				// Outlet structures are checked once for all ponds before the per-pond loop, so
				// this runs even if the user cancels during the loop.
				pondValidation.ValidatePondOutletStructures(UserNotificationList);
				for (int i = 0; i < pondIDCollection.Count; i++)
				{
					int pondId = pondIDCollection[i];
					// Pond activity comes from the pond element input rather than BaseNodeInput.
					if (networkinput.PondElementInput().HMIActiveTopologyIsActive(pondId))
						pondValidation.Validate(pondId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}


				EndTask();
			}
		}
		protected abstract PondValidation GetPondValidation();

		/// <summary>
		/// Validates the cross section node inputs.
		/// </summary>
		private void ValidateCrossSectionNodes()
		{
			HmIDCollection crossSectionNodeIDCollection = crossNodeMan.ElementIDs();

			if (crossSectionNodeIDCollection.Count > 0)
			{
				// Issue warning if none of the channels are linked to any cross-sections
				CrossSectionNodeValidation.ValidateAtLeastOneChannelConnectedCrossSectionNode(scenarioId, networkinput, inputData, UserNotifications, NumericFormatterMap, false);

				// The per-node validator is built only when cross-section nodes exist; the warning
				// check above writes straight to the manager rather than to the local list.
				CrossSectionNodeValidation crossSectionNodeValidation = GetCrossSectionNodeValidation();
				AddTask(TextManager.Current["hmv.info.DataValidationValidateCrossSectionNode"], crossSectionNodeIDCollection.Count);

				for (int i = 0; i < crossSectionNodeIDCollection.Count; i++)
				{
					int crossSectionNodeId = crossSectionNodeIDCollection[i];
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(crossSectionNodeId))
						crossSectionNodeValidation.Validate(crossSectionNodeId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		protected abstract CrossSectionNodeValidation GetCrossSectionNodeValidation();
		private void ValidateHeadwallNodes()
		{

			// Headwalls are read through the InputData data set rather than through a cached
			// manager field.
			IDomainElementManager headwallNodeManager = inputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
			HmIDCollection headwallNodeIDCollection  = headwallNodeManager.ElementIDs();

			if (headwallNodeIDCollection.Count > 0)
			{
				IField headwallHasCrossSection = headwallNodeManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
				// The boundary type comes from a derived result field rather than from input, and
				// both values are read for every headwall, including inactive ones.
				IField headwallBoundaryType = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType",  "HeadwallNodeDerivedResults");

				CrossSectionNodeValidation crossSectionNodeValidation = GetCrossSectionNodeValidation();
				AddTask(TextManager.Current["hmv.info.DataValidationValidateHeadwallNodes"], headwallNodeIDCollection.Count);

				for (int i = 0; i < headwallNodeIDCollection.Count; i++)
				{
					int headwallNodeId = headwallNodeIDCollection[i];
					int boundaryType = (int)headwallBoundaryType.GetValue(headwallNodeId);
					bool hasCrossSection = (bool)headwallHasCrossSection.GetValue(headwallNodeId);
					bool isActive = networkinput.BaseNodeInput().HMIActiveTopologyIsActive(headwallNodeId);

					// Only active headwalls that have a cross-section reach the boundary-type
					// switch; all others only advance the progress step.
					if (hasCrossSection && isActive)
					{
						// Boundary types 1, 2 and 4 skip the cross-section data check; any other
						// value runs it with the same leading false flag used elsewhere.
						switch (boundaryType)
						{
							case 1:
							case 2:
							case 4:
								break;
							default:
								CrossSectionNodeValidation.ValidateCrossSectionData(false, headwallNodeId, scenarioId, networkinput.DomainDataSet, UserNotificationList, NumericFormatterMap);
								break;
						}
					}
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		/// <summary>
		/// Validates the Outfall inputs.
		/// </summary>
		private void ValidateOutfalls()
		{
			HmIDCollection outfallIDCollection = outfallMan.ElementIDs();

			if (outfallIDCollection.Count > 0)
			{
				OutfallValidation outfallValidation = new OutfallValidation(networkinput, supportinput, inputData, UserNotifications, NumericFormatterMap, License);
				AddTask(TextManager.Current["hmv.info.DataValidationValidateOutfalls"], outfallIDCollection.Count);

				for (int i = 0; i < outfallIDCollection.Count; i++)
				{
					int oufallId = outfallIDCollection[i];
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(oufallId))
						outfallValidation.Validate(oufallId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}

		/// <summary>
		/// Validates the conduit inputs.
		/// </summary>
		private void ValidateConduits()
		{
			HmIDCollection conduitIDCollection = conduitMan.ElementIDs();
			if (conduitIDCollection.Count > 0)
			{
				ConduitValidation conduitValidation = GetConduitValidation();
				AddTask(TextManager.Current["hmv.info.DataValidationValidateConduits"], conduitIDCollection.Count);
				for (int i = 0; i < conduitIDCollection.Count; i++)
				{
					int conduitId = conduitIDCollection[i];
					if (networkinput.BaseLinkInput().HMIActiveTopologyIsActive(conduitId))
						conduitValidation.Validate(conduitId, UserNotificationList);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}
				EndTask();
			}
		}
		protected abstract ConduitValidation GetConduitValidation();
		/// <summary>
		/// Validates the open channel inputs.
		/// </summary>
		private void ValidateChannels()
		{
			HmIDCollection channelIDCollection = channelMan.ElementIDs();

			if (channelIDCollection.Count > 0)
			{
				// Unlike the other validators, this one takes the direction table and its Validate
				// takes no list, so its messages do not pass through UserNotificationList.
				ChannelValidation channelValidation = new ChannelValidation(networkinput, supportinput, inputData, linkIdParserUISameDirectionTable, UserNotifications, NumericFormatterMap, License);

				AddTask(TextManager.Current["hmv.info.DataValidationValidateChannels"], channelIDCollection.Count);

				for (int i = 0; i < channelIDCollection.Count; i++)
				{
					int channelId = channelIDCollection[i];
					if (networkinput.BaseLinkInput().HMIActiveTopologyIsActive(channelId))
						channelValidation.Validate(channelId);
					IncrementTaskStep();
					if (CancelledValidation())
						break;
				}

				EndTask();
			}
		}
		public void ValidateCatchments()
		{
			if (catchmentMan.Count > 0)
			{
				FilterContextCollection filterContextCollection = new FilterContextCollection();
				IField hmiActiveTopologyFeild = catchmentMan.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				filterContextCollection.Add(hmiActiveTopologyFeild, ComparisonOperator.EqualTo, true);

				// Selects only catchments whose active-topology flag is true; the selection is
				// disposed in the finally block even if the catchment calculator throws.
				HmIDCollection catchmentIDCollection =(HmIDCollection) catchmentMan.SelectElementIDs(new SortContextCollection(), filterContextCollection);
				try
				{
					// validation of user structures is required for catchment element ids to track which structure is invalid
					bool useElements = true;
					if (useElements)
					{
						// A single-step progress task is built directly on the indicator because
						// the whole catchment check is one call to the catchment calculator.
						ProgressIndicator.AddTask(TextManager.Current["hmv.info.DataValidationValidateCatchmentsWithEllipsis"]);
						ProgressIndicator.IncrementTask();
						ProgressIndicator.BeginTask(1);
						// The calculator gets a null element list and writes straight to the
						// notification manager, with the numeric formatter map passed as its only
						// extra argument.
						catchmentCalculator.Validate(null, UserNotifications, new object[] { NumericFormatterMap });
						ProgressIndicator.IncrementStep();
						ProgressIndicator.EndTask();
					}
				}
				finally
				{
					DisposeLibrary.SafeDispose(ref catchmentIDCollection);
				}
			}
		}
		protected abstract CalculationOptionValidation GetCalculationOptionValidation();
		/// <summary>
		/// A one-step task wraps the subclass's calculation option validator; errors it reports can
		/// later stop network parsing.
		/// </summary>
		private void ValidateCalculationOptions()
		{
			AddTask(TextManager.Current["hmv.info.DataValidationValidateCalculationOptions"]);
			int modelingId = calcOptions.Id;
			CalculationOptionValidation calculationOptionValidation = GetCalculationOptionValidation();
			calculationOptionValidation.Validate();
			EndTask();
		}

		/// <summary>
		/// Validate OutletStructure Nodes
		/// </summary>
		private void ValidateOutletStructureNodes()
		{
			HmIDCollection outletStructureNodeCollection = networkinput.DomainDataSet.PondOutletStructureElementManager.ElementIDs();

			if (outletStructureNodeCollection.Count > 0)
			{
				// This task has no step count, so the per-node loop below does not advance the
				// progress bar.
				AddTask(TextManager.Current["hmv.info.DataValidationValidatePondOutletStructure"]);
				// The multiple-upstream-link warnings are gathered into their own list and added
				// to the manager straight away, ahead of the messages Validate adds at the end.
				IList messages = new ArrayList();
				//Validate multiple gravity upstream links. Issue warning for user
				OutletStructureNodeValidation.ValidateMultipleLinksConnectedToOutletStructureNode(scenarioId, networkinput, inputData, messages, NumericFormatterMap, false);

				if( messages.Count > 0 )
					m_managerUserNotifications.AddRange(messages);

				// The validator is created after the link check so the per-node loop runs even
				// when that check has reported warnings.
				OutletStructureNodeValidation outletValidation = new OutletStructureNodeValidation(networkinput, supportinput, inputData, UserNotifications, NumericFormatterMap, License);

				for (int index = 0; index < outletStructureNodeCollection.Count; index++)
				{
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(outletStructureNodeCollection[index]))
						outletValidation.Validate(outletStructureNodeCollection[index], UserNotificationList);
					if (CancelledValidation())
						break;
				}

				ModelingElementCollection outletEleList;
				IList<IOutletStructureTopologyData > upstreamPondDownStreamLinkDataManager;
				CreateOutletStructureValidationInput(out outletEleList, out upstreamPondDownStreamLinkDataManager);
				// The composite structure check runs after the loop even if the user cancelled in
				// it; the inputs then reflect only the links scanned before the cancel.
				DrainageMasterCalculator.CompositeStructureCalculator.Validate(outletEleList, UserNotifications, new object[] { upstreamPondDownStreamLinkDataManager });
				EndTask();
			}
		}

		/// <summary>
		/// Returns true at the first outlet structure node whose outlet data type is composite, and
		/// false when there are none or none are composite.
		/// </summary>
		private bool ThereIsCompositeOutletStructure()
		{
			HmIDCollection outletStructureNodeCollection = networkinput.DomainDataSet.PondOutletStructureElementManager.ElementIDs();
			if (outletStructureNodeCollection.Count == 0)
				return false;

			for (int i = 0; i < outletStructureNodeCollection.Count; i++)
			{
				if (networkinput.PondOutletStructureElementInput().PondOutletDataType(outletStructureNodeCollection[i]) == PondOutletDataTypeEnum.PondOutletDataTypeEnum_CompositeOutlet)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Validates the Gutter Link inputs.
		/// </summary>
		private void ValidateGutters()
		{
			HmIDCollection gutterIdCollection = networkinput.DomainDataSet.GutterLinkElementManager.ElementIDs();

			if (gutterIdCollection.Count > 0)
			{
				// Gutter links are checked only when active; this loop adds a task but neither
				// steps it nor calls EndTask.
				GutterLinkValidation gutterLinkValidation = new GutterLinkValidation(networkinput, supportinput, inputData, m_managerUserNotifications, NumericFormatterMap, License);

				AddTask(TextManager.Current["hmv.info.DataValidationValidateGutters"], gutterIdCollection.Count);

				for (int index = 0; index < gutterIdCollection.Count; index++)
				{
					int gutterLinkId = gutterIdCollection[index];
					if (networkinput.BaseLinkInput().HMIActiveTopologyIsActive(gutterLinkId))
						gutterLinkValidation.Validate(gutterLinkId, UserNotificationList);

					if (CancelledValidation())
						break;
				}
			}
		}
		#endregion

		private void ValidateReferences()
		{
			// The reference validator gets the indicator and writes to the notification manager
			// rather than to the local list.
			ReferenceValidation referenceValidation = new ReferenceValidation(networkinput.DomainDataSet, ProgressIndicator, UserNotifications);
			referenceValidation.Validate();
		}

		/// <summary>
		/// Validates the The New CivilStorm Network Builder.
		/// </summary>
		private void ValidateNetworkTopoloty()
		{
			// Outfalls with no conduits, channels or pressure pipes cannot form a network; this
			// Error then makes the check below skip parsing.
			if (outfallMan.Count > 0 && conduitMan.Count == 0 && channelMan.Count == 0 && NumberOfPressurePipes == 0)
			{
				IUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.NetworkIsNotConnected.ToString(),  "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), 0, String.Empty, networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				this.UserNotificationList.Add(userNotification);
			}

			IHFLDNetworkParser newNetworkParser = null;

			// Parsing runs only when no Error exists yet in either the local list or the manager;
			// warnings do not block it.
			if (!CheckIfThereIsErrorInUserNotifications())
			{
				global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder networkBuilder = NewNetworkBuilder(networkinput, InputData);

				try
				{
					ParsingResultTypeEnum parseResult = networkBuilder.CreateNetworkParser(new NullProgressIndicator(), out newNetworkParser);
					CheckParsingResults(parseResult, NetworkInput, SupportInput, newNetworkParser);
				}
				finally
				{
					// The builder's notifications are copied in the finally block so they are kept
					// even when parsing throws; Validate then catches the exception and clears the
					// direction table.
					if (networkBuilder != null && networkBuilder.UserNotificationList.Count > 0)
					{
						for (int i = 0; i < networkBuilder.UserNotificationList.Count; i++)
						{
							IUserNotification userNotification = (IUserNotification)networkBuilder.UserNotificationList[i];
							this.UserNotificationList.Add(userNotification);
						}
					}
				}
			}

			// The outfall start-node check runs whether or not parsing ran.
			ValidateOutfallsAsStartNodes(scenarioId, inputData.DomainDataSet, userNotificationList);
			// When parsing was skipped, newNetworkParser is still null here and is passed as is.
			linkIdParserUISameDirectionTable = (COMNetworkParserInfo.GetParserDirectionSameAsUI(newNetworkParser));
		}

		protected abstract global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder NewNetworkBuilder(DomainNetworkElementInput networkInput, InputData inputData);
		#region Check there is Outfall as start node.

		/// <summary>
		/// Reports an error for each active hydraulic link that starts at an active boundary
		/// condition node whose type is neither EGL elevation nor diversion. It first selects those
		/// boundary node IDs, then reuses the same filter collection with an SQL IN list of them to
		/// select active links, and finally reads each link's start node to name the node in the
		/// error.
		/// </summary>
		private void ValidateOutfallsAsStartNodes(int scenarioId, IDomainDataSet domainDataSet, IList userNotificationList)
		{
			// check whether a boundary node is the start node of an active link; if so, report an error.
			IDomainElementManager boundaryManager = domainDataSet.DomainElementManager((int)DomainElementType.BoundaryCondition);
			IField bctypeField = boundaryManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
			IField boundactiveTopoField = boundaryManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			FilterContextCollection boundaryFilterContextCollection = new FilterContextCollection();
			boundaryFilterContextCollection.Add(boundactiveTopoField, ComparisonOperator.EqualTo, true);
			// Two NotEqualTo filters on the same field exclude both boundary types, so only the
			// remaining types are selected.
			boundaryFilterContextCollection.Add(bctypeField, ComparisonOperator.NotEqualTo, (int)BoundaryType.EGLElevation);
			boundaryFilterContextCollection.Add(bctypeField, ComparisonOperator.NotEqualTo, (int)BoundaryType.Diversion);
			using (IHmIDDelayedCollection boundaryIds = boundaryManager.SelectElementIDs(new SortContextCollection(), boundaryFilterContextCollection))
			{
				if (boundaryIds.Count > 0)
				{
					IField startNodeIdField = domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
					boundaryFilterContextCollection.Clear();
					boundaryFilterContextCollection.AdditionalFilterStringToFieldsMap.Add("HMITopologyStartNodeID", startNodeIdField);
					//find whether these boundaris are start nodes of existing links. 

					StringBuilder additionalFilterSQL = new StringBuilder();
					// Example: boundary IDs 12, 15 and 30 give "HMITopologyStartNodeID IN
					// (12,15,30)". The loop writes all but the last ID with a trailing comma, and
					// the last closes the list; the Count check above keeps the last index valid.
					additionalFilterSQL.Append("HMITopologyStartNodeID IN (");

					for (int i = 0; i < boundaryIds.Count - 1; i++)
						additionalFilterSQL.Append(boundaryIds[i].ToString() + ",");

					additionalFilterSQL.Append(boundaryIds[boundaryIds.Count - 1].ToString() + ")");

					boundaryFilterContextCollection.AdditionalFilterSQL = additionalFilterSQL.ToString();
					// find whether these links are active
					IDomainElementManager linkManager = domainDataSet.DomainElementManager((int)DomainElementType.HydraulicLink);
					IField linkActiveField = linkManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
					boundaryFilterContextCollection.Add(linkActiveField, ComparisonOperator.EqualTo, true);
					// The cleared filter now holds only the IN list and the link active flag, so
					// the boundary filters no longer apply to this selection.
					using (IHmIDDelayedCollection linkIds = linkManager.SelectElementIDs(new SortContextCollection(), boundaryFilterContextCollection))
					{
						if (linkIds.Count > 0)
						{
							// issue an error for an outfall that is not a stop node.
							IHmIDToObjectDictionary startNodeIDsFromLink = (IHmIDToObjectDictionary)startNodeIdField.GetValues((HmIDCollection)linkIds);
							IHmIDToObjectDictionaryEnumerator enumerator = startNodeIDsFromLink.GetEnumerator();
							while (enumerator.MoveNext())
							{
								// The dictionary is keyed by link ID, so a boundary node that
								// starts two active links receives two errors.
								int startNodeId = (int)enumerator.Value;
								IUserNotification networkNodeNotConnectedmsg = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.OutfallMustBeStopNode.ToString(),  "GenericEngineSource", startNodeId, String.Empty, scenarioId, new object[0], new Unit[0], new string[0], -1);
								userNotificationList.Add(networkNodeNotConnectedmsg);

							}
						}
					}
				}
			}

		}
		#endregion

		/// <summary>
		/// Scans the local list first, then the manager's full element list, and returns true at
		/// the first Error; both empty, or only warnings, gives false.
		/// </summary>
		private bool CheckIfThereIsErrorInUserNotifications()
		{
			for (int i = 0; i < UserNotificationList.Count; i++)
			{
				IUserNotification item = (IUserNotification)UserNotificationList[i];
				if (item.Level == NotificationLevel.Error)
					return true;
			}

			IList notificationListInManager = UserNotifications.Elements();
			for (int i = 0; i < notificationListInManager.Count; i++)
			{
				IUserNotification item = (IUserNotification)notificationListInManager[i];
				if (item.Level == NotificationLevel.Error)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Adds an Error for three parser results: not attempted, isolated nodes found, and
		/// topology generated with errors; any other result adds nothing.
		/// </summary>
		private void CheckParsingResults(ParsingResultTypeEnum parsingResult, DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, IHFLDNetworkParser fldNetworkParser)
		{
			IUserNotification item = null;
			if (parsingResult == ParsingResultTypeEnum.ParsingResultType_Parsing_Not_Even_Attempted)
			{
				item = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.NetworkParsingNotAttempted.ToString(),  "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), 0, String.Empty, domainInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				this.UserNotificationList.Add(item);
			}
			else if (parsingResult == ParsingResultTypeEnum.ParsingResultType_Parsing_Done_Successfully_With_Discovered_Isolated_Nodes)
			{

				// Example: isolated nodes 7 and 9 labelled MH-1 and MH-2 build "MH-1:7, MH-2:9, ";
				// Trim removes the final space and the comma check removes the trailing comma,
				// leaving "MH-1:7, MH-2:9".
				string isloatedNodes = String.Empty;
				int numOfIsoloatedNodes = fldNetworkParser.NumberOfIsolatedNodes;
				IList compareInfoNotificationList = new ArrayList();
				// A separate InputData with scenario 0 and its own notification list is built only
				// to look up labels, so anything it reports is not passed to the user.
				InputData inputData = new InputData(0, domainInput, supportInput, compareInfoNotificationList, null);
				for (int i = 0; i < numOfIsoloatedNodes; i++)
				{
					int nodeId = fldNetworkParser.GetIsolatedNodeId(i);
					isloatedNodes += inputData.GetNodeOrLinkLabel(nodeId) + ":" + fldNetworkParser.GetIsolatedNodeId(i) + ", ";
				}

				isloatedNodes = isloatedNodes.Trim();
				if (isloatedNodes.EndsWith(","))
					isloatedNodes = isloatedNodes.Remove(isloatedNodes.Length - 1, 1);

				// The error is attached to the first isolated node when there is one, otherwise to
				// element 0; both branches carry the count and the label list as arguments.
				if (numOfIsoloatedNodes > 0)
				{
					item = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.TopologyMsg_NetworkNodesAreNotConnected.ToString(),
						 "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture),
						fldNetworkParser.GetIsolatedNodeId(0),
						((int)MessageKeys.TopologyMsg_IsolatedNodes).ToString(CultureInfo.InvariantCulture),
						domainInput.DomainDataSet.ScenarioManager.ActiveScenarioID,
						new object[] { fldNetworkParser.NumberOfIsolatedNodes, isloatedNodes },
						new Unit[] { Unit.None, Unit.None },
						new string[2]);
				}
				else
				{
					item = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.TopologyMsg_NetworkNodesAreNotConnected.ToString(),
						 "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture),
						0,
						((int)MessageKeys.TopologyMsg_IsolatedNodes).ToString(CultureInfo.InvariantCulture),
						domainInput.DomainDataSet.ScenarioManager.ActiveScenarioID,
						new object[] { fldNetworkParser.NumberOfIsolatedNodes, isloatedNodes },
						new Unit[] { Unit.None, Unit.None },
						new string[2]);
				}

				this.UserNotificationList.Add(item);
			}
			else if (parsingResult == ParsingResultTypeEnum.ParsingResultType_Topology_Generated_With_Errors)
			{
				item = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.NetworkIsNotConnected.ToString(),  "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), 0, String.Empty, domainInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				this.UserNotificationList.Add(item);
			}
		}
		#region Private CreateOutLetStructureInput

		/// <summary>
		/// Builds the two parallel inputs for the composite structure calculator by scanning active
		/// conduits, then active channels. For each link it takes the stop node if that is a pond
		/// outlet structure, otherwise the start node. When that node is an outlet structure with
		/// an existing, active upstream pond and a composite outlet type, it records the structure
		/// and a topology record for the link. A structure touched by two links is therefore added
		/// twice, once per link.
		/// </summary>
		private void CreateOutletStructureValidationInput(out ModelingElementCollection outletEleList,
			out IList<IOutletStructureTopologyData> upstreamPondDownStreamLinkDataManager)
		{

			outletEleList = new ModelingElementCollection();
			upstreamPondDownStreamLinkDataManager = new List<IOutletStructureTopologyData>();

			HmIDCollection idCol = networkinput.DomainDataSet.ConduitElementManager.ElementIDs();

			IList messages = new ArrayList();
			for( int i = 0; i < idCol.Count; i++ )
			{
				// Cancellation is checked before and after each link, so a cancel leaves partial
				// lists that are still passed to the calculator.
				if( CancelledValidation() )
					break;

				int linkID = idCol[i];

				//find the second node ID , and make sure they are good
				if( ! networkinput.BaseLinkInput().HMIActiveTopologyIsActive( linkID ) )
					continue;


				int startNodeId = networkinput.ConduitElementInput().HMITopologyStartNodeID( linkID );
				int stopNodeId = networkinput.ConduitElementInput().HMITopologyStopNodeID( linkID );

				// Every start and stop node ID must be a key in elementIdTypeTable, since the
				// looked-up value is cast straight to DomainElementType.
				if( ( DomainElementType ) elementIdTypeTable[stopNodeId] == DomainElementType.PondStructure )
				{
					startNodeId = stopNodeId;
				}

				//check Multiple Composite Outlet Structures
				//Max = 1 upstream Pond for a composite Structure
				if( ( DomainElementType ) elementIdTypeTable[startNodeId] == DomainElementType.PondStructure )
				{

					// The upstream-pond check runs first and records its messages; the outlet type
					// is read only for structures that pass it.
					if( OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive( scenarioId, networkinput, startNodeId, messages, false ) &&
						networkinput.PondOutletStructureElementInput().PondOutletDataType( startNodeId ) == PondOutletDataTypeEnum.PondOutletDataTypeEnum_CompositeOutlet )
					{
						int Physical_UpstreamPondID = networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID( startNodeId );
						PondOutletStructureElement pondStruct = ( PondOutletStructureElement )networkinput.DomainDataSet.PondOutletStructureElementManager.Element( startNodeId );
						ReferenceField pondCompositeOutletTypeFieldObject = new ReferenceField( ( IEditField )networkinput.DomainDataSet.FieldManager.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", ( int ) AlternativeType.PhysicalAlternative, ( int ) DomainElementType.PondElementManager ) );

						// The element and its topology record are added together, so index i in
						// one list matches index i in the other.
						outletEleList.Add( pondStruct );
						DomainElementType linkdomainType = ( DomainElementType ) elementIdTypeTable[linkID];
						IOutletStructureTopologyData pondLinkData = new OutletStructureTopologyData( true, false, startNodeId, ( int ) pondCompositeOutletTypeFieldObject.GetValue( startNodeId ), linkID, linkdomainType, Physical_UpstreamPondID );
						upstreamPondDownStreamLinkDataManager.Add( pondLinkData );
					}
				}
				if( CancelledValidation() )
					break;
			}

			// Channels go through the same selection as conduits, adding to the same two lists
			// after all conduit entries.
			HmIDCollection channelIdCollection = networkinput.DomainDataSet.ChannelElementManager.ElementIDs();

			for( int i = 0; i < channelIdCollection.Count; i++ )
			{

				if( CancelledValidation() )
					break;

				int linkID = channelIdCollection[i];

				//find the second node ID , and make sure they are good
				if( ! networkinput.BaseLinkInput().HMIActiveTopologyIsActive( linkID ) )
					continue;

				int startNodeId = networkinput.ChannelElementInput().HMITopologyStartNodeID( linkID );
				int stopNodeId = networkinput.ChannelElementInput().HMITopologyStopNodeID( linkID );

				if( ( DomainElementType ) elementIdTypeTable[stopNodeId] == DomainElementType.PondStructure )
				{
					startNodeId = stopNodeId;
				}

				//check Multiple Composite Outlet Structures
				//Max = 1 upstream Pond for a composite Structure
				if( ( DomainElementType ) elementIdTypeTable[startNodeId] == DomainElementType.PondStructure )
				{

					if( OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive( scenarioId, networkinput, startNodeId, messages, false ) &&
						networkinput.PondOutletStructureElementInput().PondOutletDataType( startNodeId ) == PondOutletDataTypeEnum.PondOutletDataTypeEnum_CompositeOutlet )
					{
						int Physical_UpstreamPondID = networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID( startNodeId );
						ReferenceField pondCompositeOutletTypeFieldObject = new ReferenceField( ( IEditField )networkinput.DomainDataSet.FieldManager.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", ( int ) AlternativeType.PhysicalAlternative, ( int ) DomainElementType.PondElementManager ) );
						PondOutletStructureElement pondStruct = ( PondOutletStructureElement )networkinput.DomainDataSet.PondOutletStructureElementManager.Element( startNodeId );

						outletEleList.Add( pondStruct );
						DomainElementType linkdomainType = ( DomainElementType ) elementIdTypeTable[linkID];
						IOutletStructureTopologyData pondLinkData = new OutletStructureTopologyData( true, false, startNodeId, ( int ) pondCompositeOutletTypeFieldObject.GetValue( startNodeId ), linkID, linkdomainType, Physical_UpstreamPondID );
						upstreamPondDownStreamLinkDataManager.Add( pondLinkData );
					}
				}

				if( CancelledValidation() )
					break;

			}

			// check Result For All
			if( messages.Count > 0 )
				UserNotifications.AddRange( messages );

		}
		#endregion

		#region Private & Public Fields

		private DomainNetworkElementInput networkinput;
		private SupportElementElementInput supportinput;
		private ManholeElementManager manholeMan;
		private CatchBasinElementManager catchBasinMan;
		private PondElementManager pondMan;
		private ConduitElementManager conduitMan;
		private CrossSectionNodeElementManager crossNodeMan;
		private OutfallElementManager outfallMan;
		private ChannelElementManager channelMan;
		private WetWellElementManager wetWellMan;
		private StandardPumpElementManager pumpMan;
		private ICatchmentCalculator catchmentCalculator;
		private CatchmentElementManager catchmentMan;
		/// <summary>
		/// Built in the constructor from the data set's element ID table and released in Dispose.
		/// </summary>
		private IDictionary elementIdTypeTable;
		protected ICalculationOptions calcOptions;

		private InputData inputData = null;
		private License m_license;
		/// <summary>
		/// Captured once in the constructor from the active scenario and used by the checks that
		/// take a scenario ID.
		/// </summary>
		protected int scenarioId = 0;

		/// <summary>
		/// Set by Validate or CreateStatusForm and cleared by CloseStatus, so it is only valid
		/// during a Validate run.
		/// </summary>
		private IProgressIndicator progressindicator;
		private StatusManager statusmanager;

		#endregion

		#region IDisposable Members
		/// <summary>
		/// Each reference is checked before disposal and then set to null, so a second call finds
		/// nothing left to release and only forces another collection.
		/// </summary>
		public void Dispose()
		{
			if( this.networkinput != null )
			{
				this.networkinput.Dispose();
				this.networkinput = null;
			}

			supportinput = null;

			// The runner must implement IDisposable; the cast throws InvalidCastException
			// otherwise.
			if (m_calculatorDrainageMaster != null)
				((IDisposable)m_calculatorDrainageMaster).Dispose();
			m_calculatorDrainageMaster = null;


			elementIdTypeTable = null;

			if (inputData != null)
				inputData.Dispose();
			inputData = null;

			linkIdParserUISameDirectionTable = null;
			// Forces a collection so the disposed inputs and the cleared tables are reclaimed
			// straight away.
			GC.Collect();
		}
		#endregion
	}
}
