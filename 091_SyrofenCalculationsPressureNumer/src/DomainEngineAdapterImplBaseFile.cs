/*
 * Loads a domain network model into a native hydraulic solver and supplies the shared validation,
 * progress and feature-reporting code that derived adapters build on. Derived classes provide the
 * counts, index offsets, message keys and per-element load steps through abstract members. The
 * private loaders call those steps in a fixed order and pass each int result to
 * TestEngineErrorCode. Every Validation* helper reads IsValidating. Outside validation it throws
 * EngineFatalErrorException at the first problem; during validation it adds a notification to
 * m_validationUserNotifications and lets loading continue. Load progress depends on
 * InitializeLoadingProgress running first and on UpdateEngineLoadFeedback being called exactly
 * EngineLoadingFeedBackStepCount times.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	#region DomainEngineAdapterImplBase

	public abstract partial class DomainEngineAdapterImplBase : EngineAdapterImplBase
	{
		#region Abstract Properties

		/// <summary>
		/// Each message key has a matching numeric map id, and the two are passed together, the
		/// same way ValidationError takes them.
		/// </summary>
		protected abstract  MessageKeys PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKey
			{get;}

		protected abstract  int PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKeyMapId
			{get;}

		protected abstract  MessageKeys PressureEngineVSPBMultipointCurveMessageKey
			{get;}

		protected abstract  int PressureEngineVSPBMultipointCurveMessageKeyMapId
			{get;}


		/// <summary>
		/// CollectFeatureData turns this value into a name with Enum.GetName over the
		/// FrictionMethod enum; a value with no matching member gives a null name.
		/// </summary>
		protected abstract  int FrictionMethod
			{get;}

		/// <summary>
		/// Trials and CalculationAccuracy are only reported here, as invariant-culture strings in
		/// CollectFeatureData.
		/// </summary>
		protected abstract  int Trials
			{get;}

		protected abstract  double CalculationAccuracy
			{get;}

		/// <summary>
		/// Used as the engine-name key when DurationInHours and TimeStepInMinutes read time values
		/// from m_engineInput.
		/// </summary>
		protected abstract  string CalcOptionEngineName
			{get;}

		protected abstract  string TimeStepFieldName
			{get;}

		protected abstract  string FrictionMethodFieldName
			{get;}

		/// <summary>
		/// Marshalled as a one-byte boolean (U1), like the other bool members that cross into
		/// native code.
		/// </summary>
		protected abstract  bool SupportsConstantFlowVSPB
			{[return: MarshalAs(UnmanagedType.U1)] get;}


		// LOAD METHODS

		protected abstract  int LoadNodeIDs();
		/// <summary>
		/// LoadModelingElementIDs calls LoadNodeIDs and then LoadLinkIDs, and each int these load
		/// methods return goes through TestEngineErrorCode in the private loaders.
		/// </summary>
		protected abstract  int LoadLinkIDs();
		protected abstract  int LoadNodePhysical();
		protected abstract  int LoadNodeDemands();
		protected abstract  int LoadCustomerDemands();
		/// <summary>
		/// Runs between LoadCustomerDemands and LoadZeroDemands; it returns no code, so it can only
		/// report through the validation helpers or by throwing.
		/// </summary>
		protected abstract  void CheckTankDemandsForEpanetCompatibilityWarning();
		protected abstract  int LoadNodePDD();
		protected abstract  int LoadNodeWaterQuality();
		protected abstract  int LoadDirectedNodeWaterQuality();
		protected abstract  int LoadNodeFireFlow();
		protected abstract  int LoadLinkPhysical();
		protected abstract  int LoadLinkTopology();
		protected abstract  int LoadIsolationValves();

		/// <summary>
		/// LoadCalculationOptions calls the five void option loaders in this order and then calls
		/// InitializeManifestConstants.
		/// </summary>
		protected abstract  void LoadLiquidProperties();
		protected abstract  void LoadQualityOptions();
		protected abstract  void LoadHydraulicsOptions();
		protected abstract  void LoadCoreCalculationOptions();
		protected abstract  void LoadExtendedCalculationOptions();
		protected abstract  void LoadOutputSelectionSet();
		/// <summary>
		/// LoadEngineOptions calls LoadTimeOptions and LoadReactionOptions after
		/// LoadCalculationOptions.
		/// </summary>
		protected abstract  int LoadTimeOptions();
		protected abstract  int LoadReactionOptions();
		protected abstract  int LoadTraceOptions();
		protected abstract  int LoadFlushing();

		// GETTER METHODS
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadSimpleControls();
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadPatterns();
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadEPSTimeOptions();
		/// <summary>
		/// CollectFeatureData also reads GetShouldLoadPDD to report whether PDD is used.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadPDD();
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadFlushing();
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadFireFlow();
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldConsiderDirectedNodesInSystemPressureConstraint();
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract  bool GetShouldLoadNPSHCurve();

		protected abstract  int GetPDDSelectionSetID();


		protected abstract  HmIDCollection GetPDDSelectionSetIDs();
		protected abstract  void InitializeReport();

		/// <summary>
		/// BeforeLoadingModelingElements calls PreProcessTanks, then PreProcessHydrants, then
		/// PreProcessAirValves.
		/// </summary>
		protected abstract  void PreProcessTanks();
		protected abstract  void PreProcessHydrants();

		protected abstract  int LoadRelativeClosurePattern(int patternId);

		/// <summary>
		/// ValidateTankCondition calls this when a condition value lies outside the tank's range.
		/// </summary>
		protected abstract  void TankConditionValidationError(int conditionID);

		// Link validation methods.
		protected abstract  void ValidateFixedHeadAndConstantFlowVSPMix();
		protected abstract  void ValidateTopFillTankConnections();

		protected abstract  void CheckFullTopology();
		protected abstract  void CheckMotorEfficiencyCurve(int pumpDefinitionID);


		// Count properties
	
		protected abstract  int TopFillTankFakePipeCount
			{get;}
	
		/// <summary>
		/// The top-fill-tank fake element counts come from the derived class. Their offsets are
		/// further down.
		/// </summary>
		protected abstract  int TopFillTankFakeJunctionCount
			{get;}

		protected abstract  int TopFillTankFakeTCVCount
			{get;}

		protected abstract  int TopFillTankFakePSVCount
			{get;}
	


		// Domain specific element count properties

		protected abstract  int JunctionCount
			{get;}

		protected abstract  int HydrantCount
			{get;}

		protected abstract  int HydrantWithLateralLossCount
			{get;}

		protected abstract  int TransitionCount
			{get;}

		protected abstract  int ManholeCount
			{get;}

		protected abstract  int CatchBasinCount
			{get;}

		protected abstract  int OutfallCount
			{get;}

		protected abstract  int RatingCurveCount
			{get;}

		protected abstract  int SurgeTankJunctionCount
			{get;}

		protected abstract  int HydroTankJunctionCount
			{get;}

		protected abstract  int PeriodicHeadFlowJunctionCount
			{get;}

		/// <summary>
		/// Summed with the other junction-style counts in HAMMERJunctionNodeCount.
		/// </summary>
		protected abstract  int AirValveCount
			{get;}

		/// <summary>
		/// Summed with orifice, turbine and linear-area valve counts in HAMMERDirectedNodeCount.
		/// </summary>
		protected abstract  int CheckValveCount
			{get;}

		protected abstract  int OrificeCount
			{get;}

		protected abstract  int TurbineCount
			{get;}

		protected abstract  int ValveWithLinearAreaChangeCount
			{get;}

		protected abstract  int SavSrvCount
			{get;}

		protected abstract  int RuptureDiskCount
			{get;}

		protected abstract  int DischargeToAtmosphereCount
			{get;}
						
		protected abstract  int TankCount
			{get;}

		protected abstract  int PeriodicHeadFlowReservoirCount
			{get;}

		protected abstract  int SurgeTankTankCount
			{get;}

		protected abstract  int HydroTankTankCount
			{get;}
	
		/// <summary>
		/// LoadModelingElements passes this count to TestLicensingInfo, but only when not
		/// validating.
		/// </summary>
		protected abstract  int PipeCount
			{get;}

		protected abstract  int LateralCount
			{get;}

		protected abstract  int ValveCount
			{get;}

		protected abstract  int ReservoirCount
			{get;}

		protected abstract  int IsolationValveCount
			{get;}

		protected abstract  int HydrographCount
			{get;}

		/// <summary>
		/// LoadModelingElements passes this count and ZeroDemandDomainElementTypes to
		/// LoadZeroDemands.
		/// </summary>
		protected abstract  int ZeroDemandApproximateCount
			{get;}

		protected abstract DomainElementType[] ZeroDemandDomainElementTypes
			{get;}

		/// <summary>
		/// Must equal the number of UpdateEngineLoadFeedback calls in one load.
		/// InitializeLoadingProgress divides 100 by it, so 8 gives 12.5 percent per step. With 0,
		/// the first increment throws.
		/// </summary>
		protected abstract  int EngineLoadingFeedBackStepCount
			{get;}


		// Index Offset properties

		protected abstract int PipeIndexOffset
			{get;}

		protected abstract int AirValveFakePSVIndexOffset
			{get;}

		protected abstract int AirValveFakePipeIndexOffset
			{get;}

		protected abstract int AirValveFakeBypassPipeIndexOffset
			{get;}

		protected abstract int TopFillTankFakePipeIndexOffset
			{get;}

		protected abstract int TopFillTankFakePSVIndexOffset
			{get;}

		protected abstract int TopFillTankFakeTCVIndexOffset
			{get;}


		#endregion



		#region Fields

		protected const int GC_THRESHOLD = 50000;

		/// <summary>
		/// Every domain value, option, element count and user notification in this class is read
		/// from or built by this input.
		/// </summary>
		protected Syrofen.Calculations.Support.INumericalEngineInput m_engineInput;

		protected IEngineLoadFeedback m_engineLoadFeedback = null;

		/// <summary>
		/// During validation this gathers the first notification from each ValidationError,
		/// ValidationWarning and ValidationInformation call.
		/// </summary>
		protected ArrayList m_validationUserNotifications;

		protected IDomainDataSet m_domainDataSet;

		/// <summary>
		/// LoadDirectedNodeSpecialNodeIDs fills this, keyed by directed node id, with a
		/// DirectedNode holding its two special node ids and its downstream link.
		/// </summary>
		protected IHmIDToObjectDictionary m_directedNodes;

		protected IHmIDToObjectDictionary m_nodesWithDemands;

		protected Hashtable m_invalidPatterns;

		protected IHmIDToObjectDictionary m_patternsInUse;
		
		protected Hashtable m_relativeClosurePatternInitialValues;

		protected System.Collections.Hashtable m_constantAreaHydropneumaticTankControls;

		protected Hashtable m_pumpBatteryLagPumpIDs;

		protected Hashtable m_loadedPumpTypes;

		protected Hashtable m_loadedActionElements;

		/// <summary>
		/// Created on first access through VspControlJunctionIDs. AddControlNodeFor maps each
		/// control junction id to its target head in meters.
		/// </summary>
		IHmIDToDoubleDictionary m_vspControlJunctionIDs = null;

		/// <summary>
		/// Created on first access through VspControlTankIDs. AddControlNodeFor adds each control
		/// tank id once.
		/// </summary>
		List<int> m_vspControlTankIDs = null;
		
		protected HmIDCollection m_pddSelectionSetIDs;

		Hashtable m_allLoadedLagPumps = null;

		protected FlushingInfo m_flushingInfo;

		protected AirValveInfo m_airValveInfo;

		protected TopFillTankInfo m_topFillTankInfo;

		protected HydrantInfo m_hydrantInfo;

		protected TankRangeInfo m_tankRangeInfo;

		protected ReportingTimeSteps m_reportingTimeSteps;

		protected bool m_loadedAFixedHeadVSPOrVSPB = false;

		protected bool m_loadedAFixedFlowVSPOrVSPB = false;


		protected ICustomControlScript m_customControlScript = null;

		protected CustomControlFactory m_customControlFactory = null;

		/// <summary>
		/// Step counter and percent-per-step for load progress, set by InitializeLoadingProgress
		/// and advanced by IncrementLoadingProgress.
		/// </summary>
		int m_loadingStep = 0;

		double m_loadingIncrement = 0.0;

		/// <summary>
		/// Read through IsValidating; it decides whether validation problems throw or are
		/// collected.
		/// </summary>
		bool m_isValidating = false;

		/// <summary>
		/// Fallback store for feature data, used only when m_licenseProvider is null.
		/// </summary>
		IDictionary<string, string> m_userDataMap;

		ManagedCustomControlsAfterHydraulicTimeStepCallback m_customControlsAfterHydraulicTimeStepCallback;

		/// <summary>
		/// Close frees each callback handle only when IsAllocated is true, so Close does nothing to
		/// a handle that was never allocated.
		/// </summary>
		GCHandle m_customControlsAfterHydraulicTimeStepCallbackGCHandle;

		ManagedCustomControlEvaluationCallback m_customControlEvaluationCallback;

		GCHandle m_customControlEvaluationCallbackGCHandle;

		IDictionary<int, string> m_customControlUserIDs;

		#endregion



		#region Misc Methods

		/// <summary>
		/// This adapter does not run through this entry point; any call throws
		/// NotSupportedException.
		/// </summary>
		public override void Run(object[] @params)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copies the path into unmanaged ANSI memory for ENsaveinpfile. The finally block frees
		/// that memory even when TestEngineErrorCode throws.
		/// </summary>
		public override unsafe void SaveInputFile(string targetFile)
		{
			IntPtr nativeTargetFile = Marshal.StringToHGlobalAnsi(targetFile);

			try
			{
				TestEngineErrorCode(
					Module1.ENsaveinpfile(
					(sbyte*) nativeTargetFile.ToPointer()));
			}
			finally
			{
				Marshal.FreeHGlobal(nativeTargetFile);
			}
		}


		/// <summary>
		/// Frees both callback handles before base.Close, so the delegates are released while the
		/// base class shuts down.
		/// </summary>
		public override void Close()
		{
			if (m_customControlsAfterHydraulicTimeStepCallbackGCHandle.IsAllocated)
			{
				m_customControlsAfterHydraulicTimeStepCallbackGCHandle.Free();
			}

			if (m_customControlEvaluationCallbackGCHandle.IsAllocated)
			{
				m_customControlEvaluationCallbackGCHandle.Free();
			}

			base.Close();
		}


		/// <summary>
		/// Gets the feature data collected for this engine.
		/// </summary>
		public override IDictionary<string, string> CollectFeatureData()
		{
			// Reports calculation type, friction method, time settings, trials, accuracy and PDD
			// use, then returns whichever map received the data.
			int intCalculationType = this.CalculationType;

			AddFeatureUserData("Calculation Type", Enum.GetName(typeof(CalculationType), intCalculationType));

			AddFeatureUserData("Friction Method", Enum.GetName(typeof(FrictionMethod), this.FrictionMethod));

			int intTimeStepType = 0;

			int intDuration = 0;

			// Look at calculation type to determine if we should
			// track fields even if they are set.  Const calcs will never
			// use them and the Field Data might be invalid, so skip them.
			switch (intCalculationType)
			{
				// Constant calculation types skip reading the time fields, so intTimeStepType
				// stays 0 and the name reported is the one for value 0.
				case (int)NumericalEngine.CalculationType.ConstantFlow :
				case (int)NumericalEngine.CalculationType.ConstantRENDATIA :
					break;

				default :
		
					intTimeStepType = this.TimeAnalysisType;
			
					if (intTimeStepType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
					{
						intDuration = this.DurationInHours;
					}

					break;
			}

			AddFeatureUserData("Time Analysis Type", Enum.GetName(typeof(TimeAnalysisType), intTimeStepType));

			// Duration and time step are reported only for EPS; a non-EPS type leaves intDuration
			// at 0 and adds neither entry.
			if (intTimeStepType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
			{
				int intDurationInHours = intDuration;
				AddFeatureUserData("Duration in hours", intDurationInHours.ToString(CultureInfo.InvariantCulture));

				int intTimeStepInMinutes = this.TimeStepInMinutes;
				AddFeatureUserData("Time Step in minutes", intTimeStepInMinutes.ToString(CultureInfo.InvariantCulture));
			}

			int intTrials = this.Trials;
			AddFeatureUserData("Trials", intTrials.ToString(CultureInfo.InvariantCulture));

			double dblAccuracy = this.CalculationAccuracy;
			AddFeatureUserData("Accuracy", dblAccuracy.ToString(CultureInfo.InvariantCulture));

			bool blnPDD = GetShouldLoadPDD();
			AddFeatureUserData("Use PDD", blnPDD.ToString(CultureInfo.InvariantCulture));			

			// AddFeatureUserData writes to the license provider when there is one, so the map
			// returned here is the one that received the entries.
			if (m_licenseProvider == null)
				return this.UserDataMap;
			else
				return m_licenseProvider.FeatureDataMap;            
		}

		#endregion



		#region Virtual Properties

		/// <summary>
		/// Defaults to extended period simulation; derived classes can override it for constant
		/// calculations.
		/// </summary>
		protected virtual int CalculationType
		{
			get
			{
				int intCalculationType = (int)NumericalEngine.CalculationType.ExtendedPeriodSimulation;
				
				return intCalculationType;
			}
		}

		protected virtual int DurationInHours
		{
			get
			{
				// Converts seconds to whole hours by truncation: 5400 s is 1.5 h, which becomes 1.
				int intDurationInHours = (int)(m_engineInput.GetEngineTimeValueInSeconds(
					CalcOptionEngineName, "EpsType_Duration") / 3600.0);

				return intDurationInHours;
			}
		}

		protected virtual int TimeStepInMinutes
		{
			get
			{
				// Converts seconds to whole minutes by truncation: 90 s is 1.5 min, which becomes
				// 1.
				int intTimeStepInMinutes = (int)(m_engineInput.GetEngineTimeValueInSeconds(
					CalcOptionEngineName, "EpsType_HydraulicTimeStep") / 60.0);

				return intTimeStepInMinutes;
			}
		}

		#endregion



		#region Virtual Methods

		/// <summary>
		/// The preprocessing order is tanks, then hydrants, then air valves; overrides should call
		/// this to keep it.
		/// </summary>
		protected virtual void BeforeLoadingModelingElements()
		{
			PreProcessTanks();
			PreProcessHydrants();
			PreProcessAirValves();
		}

		protected virtual void AfterLoadingModelingElements()
		{
		}

		/// <summary>
		/// By default every pump is loaded as a VSP; overrides can exclude pumps by id.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool GetShouldLoadPumpAsVSP(int pumpID)
		{
			return true;
		}

		#endregion

		#region Pseudo Load Methods


		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool GetIsControlledElementValidForLoadContext(int controlledElementID)
		{
			return true;
		}


		/// <summary>
		/// During validation every simple control is loaded, so its problems can be reported.
		/// Otherwise a control with an invalid condition or action is dropped. isElementCondition
		/// does not change the result here.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool SimpleControlShouldBeLoaded(
			[MarshalAs(UnmanagedType.U1)] bool isValidCondition,
			[MarshalAs(UnmanagedType.U1)] bool isValidAction,
			[MarshalAs(UnmanagedType.U1)] bool isElementCondition)
		{
			if (!IsValidating)
			{
				if (!isValidCondition || !isValidAction)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A warning is due exactly when the control is not loaded, so during validation no simple
		/// control is warned.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool SimpleControlShouldBeWarned(
			[MarshalAs(UnmanagedType.U1)] bool isValidCondition,
			[MarshalAs(UnmanagedType.U1)] bool isValidAction,
			[MarshalAs(UnmanagedType.U1)] bool isElementCondition)
		{
			return !SimpleControlShouldBeLoaded(isValidCondition, isValidAction, isElementCondition);
		}

		/// <summary>
		/// By default no simple control is validated separately; overrides change that.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool SimpleControlShouldBeValidated(
			[MarshalAs(UnmanagedType.U1)] bool isValidCondition,
			[MarshalAs(UnmanagedType.U1)] bool isValidAction,
			[MarshalAs(UnmanagedType.U1)] bool isElementCondition)
		{
			return false;
		}

		/// <summary>
		/// Same rule as simple controls: outside validation, an invalid condition, THEN action or
		/// ELSE action drops the logical control.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool LogicalControlShouldBeLoaded(
			[MarshalAs(UnmanagedType.U1)] bool isValidCondition,
			[MarshalAs(UnmanagedType.U1)] bool isValidThenAction,
			[MarshalAs(UnmanagedType.U1)] bool isValidElseAction,
			[MarshalAs(UnmanagedType.U1)] bool isAtLeastOneElementCondition)
		{
			if (!IsValidating)
			{
				if (!isValidCondition || !isValidThenAction || !isValidElseAction)
				{
					return false;
				}
			}
			return true;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool LogicalControlShouldBeWarned(
			[MarshalAs(UnmanagedType.U1)] bool isValidCondition,
			[MarshalAs(UnmanagedType.U1)] bool isValidThenAction,
			[MarshalAs(UnmanagedType.U1)] bool isValidElseAction,
			[MarshalAs(UnmanagedType.U1)] bool isAtLeastOneElementCondition)
		{
			// A warning is due exactly when the logical control is not loaded.
			return !LogicalControlShouldBeLoaded(isValidCondition, isValidThenAction,
				isValidElseAction, isAtLeastOneElementCondition);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool LogicalControlShouldBeValidated(
			[MarshalAs(UnmanagedType.U1)] bool isValidCondition,
			[MarshalAs(UnmanagedType.U1)] bool isValidThenAction,
			[MarshalAs(UnmanagedType.U1)] bool isValidElseAction,
			[MarshalAs(UnmanagedType.U1)] bool isAtLeastOneElementCondition)
		{
			return false;
		}


		#endregion
	

		#region Predefined Load Methods

		/// <summary>
		/// For each directed node, validates its downstream link, builds a DirectedNode from its
		/// two special ids, then registers all special ids as nodes. With no directed nodes it
		/// returns 0 and changes nothing.
		/// </summary>
		protected int LoadDirectedNodeSpecialNodeIDs(IHmIDToObjectDictionary directedNodeDownstreamLinkIDs,
			HmIDCollection directedNodeIDs, ref int indexOffset)
		{
			if (directedNodeIDs.Count > 0)
			{
				HmIDCollection specialNodeIDs = null;
				GetDirectedNodeSpecialIDs(directedNodeIDs, ref specialNodeIDs);

				// i counts from 1, so node i uses special ids at 2i-2 and 2i-1. For i=1 that is
				// positions 0 and 1; for i=3 it is positions 4 and 5.
				for (int i = 1; i <= directedNodeIDs.Count; ++i)
				{
					int directedNodeID = directedNodeIDs[i - 1];

					int downstreamLinkID = ValidateReferencedElement(
						directedNodeDownstreamLinkIDs[directedNodeID],
						ModelingElementType.DomainElement,
						directedNodeID,
						MessageKeys.PressureEngineDeletedOrInactiveDownstreamPipe,
						41528,
						MessageKeys.PressureEngineUndefinedDownstreamPipe,
						41529);

					DirectedNode directedNode = new DirectedNode(
						directedNodeID, specialNodeIDs[i*2-2], specialNodeIDs[i*2-1], downstreamLinkID);

					m_directedNodes.Add(directedNodeID, directedNode);
				}

				// A nonzero result from the load of LoadNodeIDsBasic is returned as it is.
				int retVal = LoadNodeIDsBasic(specialNodeIDs, ref indexOffset);
				if (retVal != 0)
					return retVal;
			}

			return 0;
		}

		/// <summary>
		/// When shouldLoadPatterns is false, no pattern lookup happens and pattern index 0 is
		/// passed on. A failed lookup reports an undefined-pattern error against the node.
		/// </summary>
		protected int LoadNodeDemandBasic(double @base, int patID, int nodeID,
			[MarshalAs(UnmanagedType.U1)]bool shouldLoadPatterns)
		{
			int intPatIndex = 0;

			if (shouldLoadPatterns && !LoadPatternIndex(patID, ref intPatIndex))
				ValidationError(nodeID, MessageKeys.PressureEngineUndefinedDemandPattern, 41531);

			int retVal = LoadNodeDemandBasic(@base, intPatIndex, nodeID);

			return retVal;
		}

		/// <summary>
		/// Rebuilds m_reportingTimeSteps from the ReportingTimeSteps option table, one entry per
		/// row.
		/// </summary>
		protected void LoadVariableReportingTimeSteps(string engineType)
		{
			#region Temporary Local Variables

			ICollectionFieldListManager timeStepsRecord = null;
			IField reportTypeField = null;
			IUnitizedField hydraulicTimeStepField = null;
			IUnitizedField reportTimeStepField = null;
			ReportingTimeStep reportingTimeStep = null;

			#endregion

			m_reportingTimeSteps = new ReportingTimeSteps();

			timeStepsRecord = (ICollectionFieldListManager)m_engineInput.GetCalculationOptionsValue(engineType, "ReportingTimeSteps");
			reportTypeField = timeStepsRecord.Field("ReportType");
			hydraulicTimeStepField = (IUnitizedField)timeStepsRecord.Field("ReportingTimeSteps_HydraulicTimeStep");
			reportTimeStepField = (IUnitizedField)timeStepsRecord.Field("ReportingTimeSteps_ReportingTimeStep");

			// Both fields are switched to seconds before any value is read, so every step below is
			// in seconds.
			hydraulicTimeStepField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
			reportTimeStepField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

			for (int timeStepsIndex = 0; timeStepsIndex < timeStepsRecord.Count; timeStepsIndex++)
			{
				int reportType = Convert.ToInt32(reportTypeField.GetValue(timeStepsIndex));
				int hydraulicTimeStep = m_engineInput.GetEngineTimeValueInSeconds(hydraulicTimeStepField.GetValue(timeStepsIndex));
				int reportTimeStep = 0;

				// Only AllHydraulicTimeSteps reads a report step. LastTimeStep stores -1, and any
				// other type stores 0.
				if (reportType == (int)ReportTimeStepType.AllHydraulicTimeSteps)
				{
					reportTimeStep = m_engineInput.GetEngineTimeValueInSeconds(reportTimeStepField.GetValue(timeStepsIndex));
				}
				else if (reportType == (int)ReportTimeStepType.LastTimeStep)
				{
					reportTimeStep = -1;
				}
				else
				{
					reportTimeStep = 0;
				}
			
				reportingTimeStep = new ReportingTimeStep(reportType, hydraulicTimeStep, reportTimeStep);

				m_reportingTimeSteps.AddReportingTimeStep(reportingTimeStep);
			}
		}

		/// <summary>
		/// The four checks are independent. During validation one table can add up to four errors
		/// against the active scenario; otherwise the first failure throws.
		/// </summary>
		protected void ValidateVariableReportingTimeSteps(
			int duration)
		{
			if (!m_reportingTimeSteps.ValidateAtLeastOneTimeStep())
			{
				ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineVariableReportingTimeStepsMustIncludeAtLeastOneEntry, 41693);
			}
			
			if (!m_reportingTimeSteps.ValidateFirstHydraulicTimeStepIsZero())
			{
				ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineVariableReportingTimeStepsFirstEntryMustStartAtHydraulicTimeZero, 41696);
			}
			
			if (!m_reportingTimeSteps.ValidateAtLeastOneTimeStepResultRequested(duration))
			{
				ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineVariableReportingTimeStepsNoResultsWouldBeStored, 41694);
			}
			
			if (!m_reportingTimeSteps.ValidateConstantStepsFactorIntoConstantDuration())
			{
				ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineVariableReportingTimeStepsContantStepsMustFactor, 41695);
			}
		}

		#endregion



		#region Private Load Methods

		/// <summary>
		/// Always returns 0; the option loaders report problems by throwing or through the
		/// validation helpers.
		/// </summary>
		int LoadCalculationOptions()
		{
			LoadLiquidProperties();
			LoadQualityOptions();
			LoadHydraulicsOptions();
			LoadCoreCalculationOptions();
			LoadExtendedCalculationOptions();

			// Called only after all five option loaders have run.
			InitializeManifestConstants();

			return 0;
		}


		/// <summary>
		/// The label is read with 'as string', so a value that is not a string comes back as null.
		/// </summary>
		protected string GetElementLabel(int elementID)
		{
			int typeID = m_engineInput.GetDomainElementTypeID(elementID);
			string label = m_engineInput.GetModelingElementFieldValue("Label",
				ModelingElementType.DomainElement, typeID, elementID) as string;
			return label;
		}

		void ValidateTankCondition(int conditionID, int tankID, double tankRENDATIA)
		{
			// Limits are looked up per tank in m_tankRangeInfo, and both limits are inclusive.
			double tankMinimumRENDATIA = m_tankRangeInfo.GetMinimumRENDATIA(tankID);
			double tankMaximumRENDATIA = m_tankRangeInfo.GetMaximumRENDATIA(tankID);
			double epsilon = 0.000001;

			// The epsilon of 1e-6 lets an RENDATIA that sits on a tank limit pass despite rounding. A
			// minimum of 100.0 accepts 99.9999995 but rejects 99.9999.
			if (tankRENDATIA + epsilon < tankMinimumRENDATIA || tankRENDATIA - epsilon > tankMaximumRENDATIA)
			{
				TankConditionValidationError(conditionID);
			}
		}

		/// <summary>
		/// Writes a pipe status through an untyped pointer. A logical control gets a
		/// ManifestConstants value and a simple control gets a single sbyte, so status must point
		/// to storage of that size. An unknown status writes nothing and reports an error against
		/// the action.
		/// </summary>
		unsafe void LoadControlActionPipeStatus(int actionID, int pipeStatus, [MarshalAs(UnmanagedType.U1)] bool logical, void* status)
		{
			switch (pipeStatus)
			{
				case (int)PipeStatus.Open: 
					if (logical) *(ManifestConstants*) status = ManifestConstants.LinkStatus_Open;
                    else *(sbyte*) status = (sbyte) EN_LinkStatusType.EN_OPEN;
					break;

				case (int)PipeStatus.Closed:
					if (logical) *(ManifestConstants*) status = ManifestConstants.LinkStatus_Closed;
                    else *(sbyte*) status = (sbyte) EN_LinkStatusType.EN_CLOSED;
					break;

				default:
					ValidationError(actionID, MessageKeys.PressureEngineUnknownControlActionPipeStatus,
						41632, "ActionPipeStatus");
					break;
			}
		}

		#endregion



		#region Protected Methods

		#region Validation Methods

		/// <summary>
		/// Calls the full overload with the final flag set to false.
		/// </summary>
		protected int ValidateReferencedElement(
			object referencedElement,
			ModelingElementType referencedElementType,
			int ownerElementID,
			MessageKeys invalidMessageKey, int invalidMessageKeyMapId,
			MessageKeys undefinedMessageKey, int undefinedMessageKeyMapId)
		{
			int refElementID = ValidateReferencedElement(referencedElement, referencedElementType,
				ownerElementID, invalidMessageKey, invalidMessageKeyMapId, undefinedMessageKey, undefinedMessageKeyMapId, false);

			return refElementID;
		}
	
		/// <summary>
		/// NaN fails every comparison, so it is tested explicitly before the range checks.
		/// </summary>
		protected void ValidateIsNotNaN(double value, int ownerId, MessageKeys failedMessageKey, int failedMessageKeyMapId)
		{
		if (Double.IsNaN(value))
		{
		ValidationError(ownerId, failedMessageKey, failedMessageKeyMapId);
		}
		}

		protected void ValidateGreaterThanZero(float value, int ownerId,
			MessageKeys failedMessageKey, int failedMessageKeyMapId)
		{
			ValidateGreaterThanZero(Convert.ToDouble(value), ownerId, failedMessageKey, failedMessageKeyMapId);
		}
		
		/// <summary>
		/// Runs three tests in turn: NaN, zero within 12 digits of precision, then value + 1e-12
		/// &lt;= 0. For example, -0.5 fails the last test. During validation one value can add more
		/// than one error, because collecting does not stop the later tests.
		/// </summary>
		protected void ValidateGreaterThanZero(double value, int ownerId,
		MessageKeys failedMessageKey, int failedMessageKeyMapId)
		{
		ValidateIsNotNaN(value, ownerId, failedMessageKey, failedMessageKeyMapId);

		if (MathLibrary.EqualsWithinPrecision(value, 0.0, 12))
		{
		ValidationError(ownerId, failedMessageKey, failedMessageKeyMapId);
		}

		double epsilon = 1E-12;
		if (value + epsilon <= 0.0)
		{
		ValidationError(ownerId, failedMessageKey, failedMessageKeyMapId);
		}
		}

		protected void ValidateGreaterThanOrEqualToZero(
			float value,
			int ownerId, MessageKeys failedMessageKey,
			int failedMessageKeyMapId)
		{
			ValidateGreaterThanOrEqualToZero(Convert.ToDouble(value), ownerId, failedMessageKey, failedMessageKeyMapId);
		}

		/// <summary>
		/// The 1e-12 tolerance lets tiny negatives pass. For -1e-13, adding 1e-12 gives 9e-13,
		/// which is not below zero; -1e-11 stays negative and fails.
		/// </summary>
		protected void ValidateGreaterThanOrEqualToZero(
			double value,
			int ownerId, MessageKeys failedMessageKey,
			int failedMessageKeyMapId)
		{
			ValidateIsNotNaN(value, ownerId, failedMessageKey, failedMessageKeyMapId);
			
			double epsilon = 1E-12;
			if (value + epsilon < 0.0)
			{
				ValidationError(ownerId, failedMessageKey, failedMessageKeyMapId);
			}
		}

		/// <summary>
		/// Directed-node connectivity is always checked. Validation then runs the full topology
		/// check, and a normal load runs only the basic orphaned-node check.
		/// </summary>
		protected void ValidateTopology()
		{
			CheckDirectedNodeConnectivity();

			if (IsValidating)
			{
				CheckFullTopology();
			}
			else
			{
				CheckForOrphanedNodesBasic();
			}
		}


		/// <summary>
		/// Wraps the single message parameter in a one-element array with Unit.None as its unit.
		/// </summary>
		protected virtual IUserNotification[] CreateErrorUserNotification(
			int elementId, MessageKeys messageKey, int messageKeyMapId,
			string messageParameter)
		{
			object[] ParametersArray = null;
			Unit[] UnitsArray = null;

			UnitsArray = new Unit[]{Unit.None};
			ParametersArray = new object[]{messageParameter};

			IUserNotification[] retVal = m_engineInput.CreateErrorUserNotification(
								elementId, messageKey, messageKeyMapId, ParametersArray, UnitsArray);

			return retVal;
		}

		protected override IUserNotification[] CreateErrorUserNotification(
			int elementId, MessageKeys messageKey, int messageKeyMapId)
		{	
			IUserNotification[] retVal = m_engineInput.CreateErrorUserNotification(
								elementId, messageKey, messageKeyMapId);

			return retVal;
		}

		protected virtual IUserNotification[] CreateWarningUserNotification(
			int elementId, MessageKeys messageKey, int messageKeyMapId,
			Object[] parameters, Unit[] units, string[] formatters)
		{
			IUserNotification[] retVal = m_engineInput.CreateWarningUserNotification(
				elementId, messageKey, messageKeyMapId, parameters, units, formatters);

			return retVal;
		}

		protected virtual IUserNotification[] CreateWarningUserNotification(
			int elementId, MessageKeys messageKey, int messageKeyMapId, string messageParameter)
		{
			object[] ParametersArray = null;
			Unit[] UnitsArray = null;

			UnitsArray = new Unit[]{Unit.None};
			ParametersArray = new object[]{messageParameter};

			IUserNotification[] retVal = m_engineInput.CreateWarningUserNotification(
				elementId, messageKey, messageKeyMapId, ParametersArray, UnitsArray);

			return retVal;
		}

		protected override IUserNotification[] CreateWarningUserNotification(
			int elementId, MessageKeys messageKey, int messageKeyMapId)
		{	
			IUserNotification[] retVal = m_engineInput.CreateWarningUserNotification(
				elementId, messageKey, messageKeyMapId);

			return retVal;
		}

		protected virtual IUserNotification[] CreateInfoUserNotification(
			int elementId, MessageKeys messageKey, int messageKeyMapId)
		{	
			IUserNotification[] retVal = m_engineInput.CreateInfoUserNotification(
				elementId, messageKey, messageKeyMapId);

			return retVal;
		}

		/// <summary>
		/// Outside validation the error throws. During validation only element [0] of the created
		/// notifications is kept, and loading goes on.
		/// </summary>
		protected virtual void ValidationError(int ownerElementID, MessageKeys errorMessageKey,
			int errormessageKeyMapId, string messageParameter)
		{
			if (!IsValidating)
			{
				throw new EngineFatalErrorException(CreateErrorUserNotification(ownerElementID,
					errorMessageKey, errormessageKeyMapId, messageParameter));
			}
			else
			{
				m_validationUserNotifications.Add(
					CreateErrorUserNotification(ownerElementID, errorMessageKey,
					errormessageKeyMapId, messageParameter)[0]);
			}
		}

		protected override void ValidationError(int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId)
		{
			if (!IsValidating)
			{
				throw new EngineFatalErrorException(CreateErrorUserNotification(ownerElementID,
					errorMessageKey, errorMessageKeyMapId));
			}
			else
			{
				m_validationUserNotifications.Add(CreateErrorUserNotification(ownerElementID, errorMessageKey, errorMessageKeyMapId)[0]);
			}
		}

		/// <summary>
		/// Outside validation a warning throws EngineFatalErrorException just like an error. Only
		/// during validation is it collected instead.
		/// </summary>
		protected virtual void ValidationWarning(int ownerElementID, MessageKeys errorMessageKey,
			int errormessageKeyMapId, Object[] parameters, Unit[] units, string[] formatters)
		{
			if (!IsValidating)
			{
				throw new EngineFatalErrorException(CreateWarningUserNotification(ownerElementID, errorMessageKey,
					errormessageKeyMapId, parameters, units, formatters));
			}
			else
			{
				m_validationUserNotifications.Add(CreateWarningUserNotification(
					ownerElementID, errorMessageKey, errormessageKeyMapId, parameters, units, formatters)[0]);
			}
		}

		protected virtual void ValidationWarning(int ownerElementID, MessageKeys errorMessageKey,
			int errormessageKeyMapId, string messageParameter)
		{
			if (!IsValidating)
			{
				throw new EngineFatalErrorException(CreateWarningUserNotification(ownerElementID, errorMessageKey,
					errormessageKeyMapId, messageParameter));
			}
			else
			{
				m_validationUserNotifications.Add(CreateWarningUserNotification(
					ownerElementID, errorMessageKey, errormessageKeyMapId, messageParameter)[0]);
			}
		}

		protected virtual void ValidationWarning(int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId)
		{
			if (!IsValidating)
			{
				throw new EngineFatalErrorException(CreateWarningUserNotification(ownerElementID, errorMessageKey, errorMessageKeyMapId));
			}
			else
			{
				m_validationUserNotifications.Add(CreateWarningUserNotification(ownerElementID, errorMessageKey, errorMessageKeyMapId)[0]);
			}
		}

		/// <summary>
		/// Information messages follow the same rule: they throw outside validation and are
		/// collected during it.
		/// </summary>
		protected virtual void ValidationInformation(int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId)
		{
			if (!IsValidating)
			{
				throw new EngineFatalErrorException(CreateInfoUserNotification(ownerElementID, errorMessageKey, errorMessageKeyMapId));
			}
			else
			{
				m_validationUserNotifications.Add(CreateInfoUserNotification(ownerElementID, errorMessageKey, errorMessageKeyMapId)[0]);
			}
		}

		#endregion



		#region Domain Helpers

		/// <summary>
		/// Gives each directed node two consecutive ids: twice its id plus a fixed offset for
		/// upstream, and one more for downstream. The pairs are added in input order, which is the
		/// 2i-2 and 2i-1 layout that LoadDirectedNodeSpecialNodeIDs reads.
		/// </summary>
		protected void GetDirectedNodeSpecialIDs(HmIDCollection directedNodeIDs, ref HmIDCollection specialNodeIDs)
		{
			specialNodeIDs = new HmIDCollection(directedNodeIDs.Count * 2);

			for (int i = 1; i <= directedNodeIDs.Count; i++)
			{
				int directedNodeID = directedNodeIDs[i - 1];
				int upstreamNodeID = directedNodeID * 2 + 1431655765;
				int downstreamNodeID = directedNodeID * 2 + 1431655766;
				
				specialNodeIDs.Add(upstreamNodeID);
				specialNodeIDs.Add(downstreamNodeID);
			}
		}

		/// <summary>
		/// Fits H = H0 - B'Q^eta through the design point and the max-operating point, then follows
		/// the tangent at the max-operating point down to zero head. Example: H0=100, Hd=80,
		/// Hmax=50, Qd=10, Qmax=20 gives eta≈1.322, B'≈0.953, slope≈-3.30 and a result of about
		/// 35.1. Both heads must be below H0 for the logarithms to be real, and Qmax equal to Qd
		/// makes q zero.
		/// </summary>
		protected double GetMaxExtendedDischarge(double shutOffHead,
			double maxOperatingHead, double designHead,
			double maxOperatingDischarge, double designDischarge)
		{
			double temp = Math.Log((shutOffHead - maxOperatingHead) / (shutOffHead - designHead));

			double q = Math.Log(maxOperatingDischarge / designDischarge);

			double etamax = (temp/q);
			double Bprime = ((shutOffHead - designHead) / Math.Pow(designDischarge, etamax));

			// The tangent H = Hmax + slope(Q - Qmax) reaches zero at Q = Qmax - Hmax/slope, where
			// slope = -B' eta Qmax^(eta-1).
			double windowDischarge = maxOperatingDischarge - 1 / (-Bprime * etamax * 
				Math.Pow(maxOperatingDischarge, etamax - 1)) * maxOperatingHead;

			return windowDischarge;
		}
		
		/// <summary>
		/// Reads the pump's control node and target head in meters and records them by node type.
		/// Junctions keep one target head each, tanks are only listed, and any other type is an
		/// error.
		/// </summary>
		protected void AddControlNodeFor(int pumpNodeID, string domainElementTypeName,
								string controlNodeField, string targetHeadField)
		{
			int targetNodeID = ValidateReferencedElement(
				m_engineInput.GetDomainElementValue("Physical",
				domainElementTypeName, controlNodeField, pumpNodeID), ModelingElementType.DomainElement, pumpNodeID, 
				MessageKeys.PressureEngineDeletedOrInactiveControlNode, 41518, MessageKeys.PressureEngineUndefinedControlNode, 41519);

			// A target id of 0 means no usable node was found, so nothing is recorded.
			if (targetNodeID != 0)
			{
				double targetHead = m_engineInput.GetDomainElementValue("Physical", domainElementTypeName,
					targetHeadField, pumpNodeID, UnitConversionManager.UnitIndex.Meters);

				int targetNodeTypeID = m_engineInput.GetDomainElementTypeID(targetNodeID);

				switch(targetNodeTypeID)
				{
					case (int)DomainElementType.IdahoJunctionElementManager:
					case (int)DomainElementType.PressureJunctionElementManager:

						if (!this.VspControlJunctionIDs.Contains(targetNodeID))
						{
							VspControlJunctionIDs.Add(targetNodeID, targetHead);
						}
						else
						{
							double storedTargetHead = VspControlJunctionIDs[targetNodeID];

							// Pumps sharing a control junction must agree within 1e-5 m. With a
							// stored 50.0, a new 50.000004 passes and 50.0001 is an error.
							if (!MathLibrary.EqualsWithinAbsoluteTolerance(targetHead, storedTargetHead,
									1E-05))
							{
								// VSP shutoff heads at vsp nodes are not equal.
								ValidationError(pumpNodeID, MessageKeys.PressureEngineDifferentTargetHeadsForSameControlNode,
									41500);
							}
						}

						break;
					
					case (int)DomainElementType.IdahoTankElementManager:
					case (int)DomainElementType.HydropneumaticTankElementManager:

						if (!VspControlTankIDs.Contains(targetNodeID))
						{
							VspControlTankIDs.Add(targetNodeID);
						}
						
						break;

					default:
						ValidationError(pumpNodeID, MessageKeys.PressureEngineInvalidControlNodeType, 41688);
						break;
				}
			}
		}
		#endregion

		#region Engine Loading Info Cluster

		/// <summary>
		/// The step count advances before the feedback check, so the call-count checks run even
		/// when no feedback object is set. If OnEngineLoadStepStarted returns true, loading stops
		/// with EngineCancelException.
		/// </summary>
		protected void UpdateEngineLoadFeedback(string description, [MarshalAs(UnmanagedType.U1)] bool isLastUpdate)
		{
			IncrementLoadingProgress(isLastUpdate);

			if (m_engineLoadFeedback != null)
			{
				m_engineLoadFeedback.OnEngineLoadProgress(LoadingProgress);
				if (m_engineLoadFeedback.OnEngineLoadStepStarted(description))
				{
					throw new EngineCancelException(TextManager.Current[
						"hcp.info.CalculationCanceledByUser", new string[0]]);
				}
			}
		}

		protected void UpdateEngineLoadFeedback(string description)
		{
			UpdateEngineLoadFeedback(description, false);
		}

		#endregion

		#region Feature Tracking Cluster


		/// <summary>
		/// Counts of zero or less are not reported.
		/// </summary>
		protected void AddElementTypeCount(string elementTypeKey, int elementCount)
		{
			if (elementCount > 0)
			{
				int elementCountInt = elementCount;

				AddFeatureUserData(elementTypeKey, elementCountInt.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Feature data goes to the license provider when present, otherwise to the local
		/// UserDataMap.
		/// </summary>
		protected void AddFeatureUserData(string userKey, string userValue)
		{
			if (m_licenseProvider != null)
			{
				m_licenseProvider.AddFeatureUserData(userKey, userValue);
			}
			else
			{
				UserDataMap.Add(userKey, userValue);
			}
		}


		#endregion

		#region Memory Optimization Cluster
	
		/// <summary>
		/// Starts a foreground thread (IsBackground false) and returns at once without waiting. The
		/// process cannot exit until that thread finishes.
		/// </summary>
		protected void AsynchronousLargeObjectHeapCollect()
		{
			Thread collectThread = null;
			collectThread = new Thread(new ThreadStart(DoAsynchronousLargeObjectHeapCollect));
			collectThread.IsBackground = false;
			collectThread.Start();
		}


		#endregion

		#endregion



		#region Private Methods

		int AllocateModelingElementArrays()
		{
			int result = Module1.unmanagedAllocateModelingElementArrays();
			return result;
		}


		void LoadModelingElementIDs()
		{
			TestEngineErrorCode(LoadNodeIDs());
			TestEngineErrorCode(LoadLinkIDs());
		}

		void LoadEngineOptions()
		{
			TestEngineErrorCode(LoadCalculationOptions());
			TestEngineErrorCode(LoadTimeOptions());
			TestEngineErrorCode(LoadReactionOptions());
		}


		/// <summary>
		/// Links and isolation valves load first. Outside validation, feature tracking starts and
		/// the license check runs with the pipe count before nodes load. Node data, demands, PDD
		/// and quality come next, and link topology loads last.
		/// </summary>
		void LoadModelingElements()
		{
			TestEngineErrorCode(LoadLinkPhysical());
			TestEngineErrorCode(LoadIsolationValves());

			// Track feature usage
			if (!IsValidating)
			{
				StartFeatureTracking();

				TestLicensingInfo(PipeCount, CalculationType);
			}

			TestEngineErrorCode(LoadNodePhysical());
			TestEngineErrorCode(LoadNodeDemands());
			TestEngineErrorCode(LoadCustomerDemands());
			CheckTankDemandsForEpanetCompatibilityWarning();
			TestEngineErrorCode(LoadZeroDemands(ZeroDemandApproximateCount, ZeroDemandDomainElementTypes));
			TestEngineErrorCode(LoadNodePDD());
			TestEngineErrorCode(LoadNodeWaterQuality());
			TestEngineErrorCode(LoadDirectedNodeWaterQuality());
			TestEngineErrorCode(LoadLinkTopology());
		}

		/// <summary>
		/// Must run before the first UpdateEngineLoadFeedback call; for example, a count of 4 gives
		/// 25 percent per step.
		/// </summary>
		private void InitializeLoadingProgress()
		{
			m_loadingIncrement  = (100.0 / EngineLoadingFeedBackStepCount);
			m_loadingStep = 0;
		}


		/// <summary>
		/// Throws on any call beyond the step count. A call flagged as last must land exactly on
		/// the count: with a count of 4, the fourth call may be last, and a third call flagged as
		/// last throws.
		/// </summary>
		private void IncrementLoadingProgress([MarshalAs(UnmanagedType.U1)] bool isLastIncrement)
		{
			if (m_loadingStep < EngineLoadingFeedBackStepCount) 
			{
				m_loadingStep += 1;
			}
			else
			{
				throw new Exception("IncrementLoadingProgress called too many times. Check numbers in " +
					"get_EngineLoadingFeedBackStepCount().");
			}

			if (isLastIncrement && m_loadingStep < EngineLoadingFeedBackStepCount)
			{
				throw new Exception("IncrementLoadingProgress not called enough times. Check numbers in " +
					"get_EngineLoadingFeedBackStepCount().");
			}
		}

		#endregion



		#region Properties

		protected bool IsValidating
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_isValidating; 
			}
		}

		/// <summary>
		/// Notifications that are not tied to an element are owned by the active scenario.
		/// </summary>
		protected override int ValidationOwnerId
		{
			get { return m_engineInput.ActiveScenario; }
		}


		#region Element count properties

		protected int HAMMERDirectedNodeCount
		{
			get
			{
				int directedNodeCount = CheckValveCount + OrificeCount + TurbineCount + ValveWithLinearAreaChangeCount;
				return directedNodeCount;
			}
		}

		protected int HAMMERJunctionNodeCount
		{
			get
			{
				int junctionNodeCount = AirValveCount + SavSrvCount + RuptureDiskCount +
					DischargeToAtmosphereCount + SurgeTankJunctionCount + HydroTankJunctionCount +
					PeriodicHeadFlowJunctionCount;
				return junctionNodeCount;
			}
		}

		protected virtual int PumpCount
		{
			get
			{
				int intPumpCount = m_engineInput.GetDomainElementCount("StandardPump");
				return intPumpCount;
			}
		}

		protected virtual int PumpBatteryCount
		{
			get
			{
				int intPumpBatteryCount = m_engineInput.GetDomainElementCount("VariableSpeedPumpBattery");
				return intPumpBatteryCount;
			}
		}

		protected int PatternCount
		{
			get
			{
				int intPatternCount = m_engineInput.GetSupportElementCount("IdahoPattern");
				return intPatternCount;
			}
		}

		protected virtual int ControlCount
		{
			get
			{
				int intControlCount = m_engineInput.GetSupportElementCount("IdahoControl");
				return intControlCount;
			}
		}

		/// <summary>
		/// 0 when no custom control script is set; otherwise the script's maximum count.
		/// </summary>
		protected int CustomControlCount
		{
			get
			{
				int customControlCount;

				if (m_customControlScript == null)
				{
					customControlCount = 0;
				}
				else
				{
					customControlCount = m_customControlScript.MaximumCustomControlCount;
				}

				return customControlCount;
			}
		}

		protected int VspControlJunctionCount
		{
			get
			{
				int vspControlJunctionCount = VspControlJunctionIDs.Count;
				return vspControlJunctionCount;
			}
		}

	

		protected int AirValveFakeJunctionCount
		{
			get
			{
				return m_airValveInfo.FakeJunctionCount;
			}
		}

		protected int AirValveFakePipeCount
		{
			get
			{
				return m_airValveInfo.FakePipeCount;
			}
		}

		protected int AirValveFakePSVCount
		{
			get
			{
				return m_airValveInfo.FakePSVCount;
			}
		}

		protected int AirValveFakeBypassPipeCount
		{
			get
			{
				return m_airValveInfo.FakeBypassPipeCount;
			}
		}
		#endregion

		/// <summary>
		/// The first access fills the junction and tank collections through
		/// InitializeVspControlNodeIDs.
		/// </summary>
		protected virtual IHmIDToDoubleDictionary VspControlJunctionIDs
		{
			get
			{
				if (m_vspControlJunctionIDs == null)
				{
					InitializeVspControlNodeIDs();
				}
				return m_vspControlJunctionIDs;
			}
		}


		protected virtual List<int> VspControlTankIDs
		{
			get
			{
				if (m_vspControlTankIDs == null)
				{
					InitializeVspControlNodeIDs();
				}
				return m_vspControlTankIDs;
			}
		}

		/// <summary>
		/// Created on first use with an initial capacity of 5.
		/// </summary>
		protected virtual IDictionary<string, string> UserDataMap
		{
			get
			{	
				if (m_userDataMap == null)
				{
					m_userDataMap = DictionaryLibrary.NewDictionary<string, string>(5);
				}

				return m_userDataMap;
			}
		}

		int LoadingProgress
		{
			get
			{
				// Math.Round rounds halves to even. With 8 steps, step 1 gives 12.5, reported as
				// 12, and step 3 gives 37.5, reported as 38.
				int LoadingProgress_local = Convert.ToInt32(Math.Round(LoadingStep * LoadingIncrement, 0));
				return LoadingProgress_local;
			}
		}

		double LoadingIncrement
		{
			get
			{
				return m_loadingIncrement;
			}
		}

		int LoadingStep
		{
			get
			{
				return m_loadingStep;
			}
		}

		#endregion



		#region Callback Handlers

		#region Definitions

		/// <summary>
		/// Evaluates one custom rule at the given hydraulic time and returns its action value
		/// through the pointer. The one-byte bool return matches the native side.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe delegate bool ManagedCustomControlEvaluationCallback(
			int ruleIndex, int hydraulicTimeInSeconds, double* actionValue);


		delegate void ManagedCustomControlsAfterHydraulicTimeStepCallback(
			int hydraulicTimeInSeconds);
		#endregion

		#region Methods

		/// <summary>
		/// Forwards the hydraulic time to the script. Any exception is caught so it cannot reach
		/// the native caller; the script is then dropped, so later time steps skip it, and the
		/// input error history is reset.
		/// </summary>
		public unsafe void DoAfterHydraulicTimeStepCallback(
			int hydraulicTimeInSeconds)
		{
			try
			{
				if (m_customControlScript != null)
				{
					m_customControlScript.AfterHydraulicTimeStep(m_pressureEngine, hydraulicTimeInSeconds);
				}
			}
			catch(Exception)
			{
				m_customControlScript = null;
				Module1.ResetInputErrorsHistory(Module1.GetInputErrorsManager());
			}
		}

		#endregion

		#endregion	
	}

	#endregion
}
