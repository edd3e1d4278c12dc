/*
 * Routes every pressure-engine call through one back end that it can swap out. Each Open variant,
 * and Run, builds a concrete back end. The file-based forms always build an input-file back end;
 * the domain forms pick one from the name of the data set's type. Each then replays the licensing
 * state held in this class onto the new back end and passes the call's arguments as a positional
 * object array. Most other members forward their arguments unchanged through Implementation() to
 * the back end last chosen; a few convert bool flags to short first. Licensing info and the key
 * can be set before or after opening: they are kept in fields for the next back end and also
 * pushed to the current one if it exists.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Implements the full set of engine interfaces by delegation alone. Its only state is the
	/// chosen back end plus the licensing values it must replay onto each new back end.
	/// </summary>
	public class EngineAdapter : IPressureEngine, IPressureEngineHydraulics, IPressureEngineQuality, IPressureEngineFireFlow, IPressureEngineFlushing, IPressureEngineNodes, IPressureEngineNodesEx, IPressureEngineNodesBatch, IPressureEngineLinks, IPressureEngineLinksEx, IPressureEngineLinksBatch, IPressureEnginePumps, IPressureEngineReservoirs, IPressureEngineControls, IPressureEngineControlsEx, IPressureEngineReport, IPressureEngineInventory, IPressureEngineTimes, IPressureEngineHydraulicOptions, IPressureEngineQualityOptions, IPressureEnginePatterns, IPressureEngineInternal
	{
		/// <summary>
		/// Passed with the licensing info to every back end. It stays Guid.Empty until a
		/// SetLicensingInfo call sets it, because the constructor leaves it at its default.
		/// </summary>
		protected Guid m_computeTrackingId;
		/// <summary>
		/// Set directly by SetLicensingInfo(License, ...) or fetched from the provider by the other
		/// overload. Open and Run pass it on only when m_licenseProvider is null.
		/// </summary>
		private License m_license;
		/// <summary>
		/// When non-null, this takes priority over m_license at every Open and Run.
		/// </summary>
		private ILicenseProvider m_licenseProvider;
		/// <summary>
		/// Open and Run forward the key only when it differs from string.Empty. A null stored
		/// through SetLicenseKey is therefore forwarded as null.
		/// </summary>
		private string m_licenseKey;
		/// <summary>
		/// Null until the first Open or Run. The licensing setters and SetEngineGlobalUserOptions
		/// check for that; most other members dereference it directly and throw
		/// NullReferenceException if called first.
		/// </summary>
		private EngineAdapterImplBase m_implementation;


		/// <summary>
		/// Leaves no back end chosen. Licensing can be set afterwards in any order, because each
		/// Open or Run replays the stored values onto the back end it creates.
		/// </summary>
		public EngineAdapter()
		{
			m_license = null;
			m_licenseProvider = null;
			m_licenseKey = string.Empty;
		}

		/// <summary>
		/// Builds a new input-file back end on every call, replacing whatever m_implementation held
		/// before.
		/// </summary>
		public virtual void Open(string inputFileName, string reportFileName, string outputFileName)
		{
			object[] args = null;
			m_implementation = new InputFileEngineAdapterImpl();
			// The provider wins over a stored License. If a provider is held, the back end gets
			// it; m_license is passed only when no provider is held.
			if (m_licenseProvider != null)
			{
				Implementation().SetLicensingInfo(m_licenseProvider, m_computeTrackingId);
			}
			else
			{
				Implementation().SetLicensingInfo(m_license, m_computeTrackingId);
			}
			// A key is forwarded only if SetLicenseKey has changed it from the constructor's
			// string.Empty.
			if (m_licenseKey != string.Empty)
			{
				Implementation().SetLicenseKey(m_licenseKey);
			}
			// The back end receives only this array, so position alone identifies each value: 0 is
			// the input file, 1 the report file, 2 the output file.
			args = new object[3];
			args[0] = inputFileName;
			args[1] = reportFileName;
			args[2] = outputFileName;
			Implementation().Open(args);
		}

		/// <summary>
		/// Chooses the back end from the name of the data set type. "IdahoDataSet" gets the Idaho
		/// back end, and both "ZendadexDataSet" and "IxsalioDataSet" share the Zendadex back end, and so does 139's "StormSewerDataSet".
		/// Any other name throws before m_implementation is touched, so an earlier back end stays
		/// in place.
		/// </summary>
		public virtual void Open(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, string reportFileName, string outputFileName, [MarshalAs(UnmanagedType.U1)] bool validating)
		{
			object[] args = null;
			IElementType dataSetType = null;
			args = null;
			dataSetType = ((IElementType)(domainDataSet.DomainDataSetType()));
			// The match uses string.Equals, which is ordinal and case-sensitive, so a name such as
			// "idahodataset" falls through to the throw.
			if (dataSetType.Name.Equals("IdahoDataSet"))
			{
				m_implementation = new IdahoDomainEngineAdapterImpl();
			}
			else if (dataSetType.Name.Equals("ZendadexDataSet") || dataSetType.Name.Equals("IxsalioDataSet") || dataSetType.Name.Equals("StormSewerDataSet"))
			{
				m_implementation = new ZendadexDomainEngineAdapterImpl();
			}
			else
			{
				throw new Exception("Uknown domain data set type.");
			}
			// The licensing and key replay runs on the new back end before SetPressureEngine and
			// Open, so both are in place when the back end's Open runs.
			if (m_licenseProvider != null)
			{
				Implementation().SetLicensingInfo(m_licenseProvider, m_computeTrackingId);
			}
			else
			{
				Implementation().SetLicensingInfo(m_license, m_computeTrackingId);
			}
			if (m_licenseKey != string.Empty)
			{
				Implementation().SetLicenseKey(m_licenseKey);
			}
			// Gives the back end a reference to this adapter. This happens after licensing and
			// before Open.
			Implementation().SetPressureEngine(this);
			// Six slots in fixed order: data set, load feedback, engine input, report file, output
			// file, then the validating flag boxed as a bool.
			args = new object[6];
			args[0] = domainDataSet;
			args[1] = engineLoadFeedback;
			args[2] = engineInput;
			args[3] = reportFileName;
			args[4] = outputFileName;
			args[5] = validating;
			Implementation().Open(args);
		}

		/// <summary>
		/// Scheduler runs are only supported for "IdahoDataSet". An Zendadex data set throws
		/// "Unsupported"; every other type, Ixsalio included, throws "Uknown". Validation is
		/// always off.
		/// </summary>
		public void OpenForScheduler(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, string reportFileName, string outputFileName, HmIDCollection decisionPumpIDs)
		{
			object[] args = null;
			IElementType dataSetType = null;
			args = null;
			// Unlike Open, no cast is applied here. The name test is still ordinal and
			// case-sensitive.
			dataSetType = domainDataSet.DomainDataSetType();
			if (dataSetType.Name.Equals("IdahoDataSet"))
			{
				// decisionPumpIDs goes to the back end's constructor, not into the args array, so
				// the array keeps the same six-slot layout as the domain Open.
				m_implementation = new SchedulerDomainEngineAdapterImpl(decisionPumpIDs);
			}
			else
			{
				// Reached only when the name is not "IdahoDataSet". "ZendadexDataSet" gets its own
				// message, and every other name gets the generic one.
				if (dataSetType.Name.Equals("ZendadexDataSet"))
				{
					throw new Exception("Unsupported domain data set type.");
				}
				throw new Exception("Uknown domain data set type.");
			}
			if (m_licenseProvider != null)
			{
				Implementation().SetLicensingInfo(m_licenseProvider, m_computeTrackingId);
			}
			else
			{
				Implementation().SetLicensingInfo(m_license, m_computeTrackingId);
			}
			if (m_licenseKey != string.Empty)
			{
				Implementation().SetLicenseKey(m_licenseKey);
			}
			Implementation().SetPressureEngine(this);
			// Same six-slot layout as the domain Open, with a constant false in slot 5.
			args = new object[6];
			args[0] = domainDataSet;
			args[1] = engineLoadFeedback;
			args[2] = engineInput;
			args[3] = reportFileName;
			args[4] = outputFileName;
			args[5] = false;
			Implementation().Open(args);
		}

		/// <summary>
		/// Uses the same gating as the scheduler Open: only "IdahoDataSet" is accepted,
		/// "ZendadexDataSet" throws "Unsupported" and any other name throws "Uknown". The pump id
		/// goes to the back end's constructor, and slot 5 of the array is false.
		/// </summary>
		public void OpenForSystemHeadCurve(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, string reportFileName, string outputFileName, int pumpId)
		{
			object[] args = null;
			IElementType dataSetType = null;
			args = null;
			dataSetType = domainDataSet.DomainDataSetType();
			if (dataSetType.Name.Equals("IdahoDataSet"))
			{
				m_implementation = new SystemHeadCurveDomainEngineAdapterImpl(pumpId);
			}
			else
			{
				if (dataSetType.Name.Equals("ZendadexDataSet"))
				{
					throw new Exception("Unsupported domain data set type.");
				}
				throw new Exception("Uknown domain data set type.");
			}
			if (m_licenseProvider != null)
			{
				Implementation().SetLicensingInfo(m_licenseProvider, m_computeTrackingId);
			}
			else
			{
				Implementation().SetLicensingInfo(m_license, m_computeTrackingId);
			}
			if (m_licenseKey != string.Empty)
			{
				Implementation().SetLicenseKey(m_licenseKey);
			}
			Implementation().SetPressureEngine(this);
			args = new object[6];
			args[0] = domainDataSet;
			args[1] = engineLoadFeedback;
			args[2] = engineInput;
			args[3] = reportFileName;
			args[4] = outputFileName;
			args[5] = false;
			Implementation().Open(args);
		}

		/// <summary>
		/// Accepts only "IdahoDataSet", like the scheduler and system-head-curve variants, but it
		/// forwards the caller's validating flag in slot 5. The overrides loader and results writer
		/// go to the back end's constructor rather than into the args array.
		/// </summary>
		public void OpenForSCADA(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, string reportFileName, string outputFileName, IEngineOverridesLoader operatorOverridesLoader, ISCADAResultsWriter scadaResultsWriter, [MarshalAs(UnmanagedType.U1)] bool validating)
		{
			object[] args = null;
			IElementType dataSetType = null;
			args = null;
			dataSetType = domainDataSet.DomainDataSetType();
			if (dataSetType.Name.Equals("IdahoDataSet"))
			{
				m_implementation = new SCADADomainEngineAdapterImpl(operatorOverridesLoader, scadaResultsWriter);
			}
			else
			{
				if (dataSetType.Name.Equals("ZendadexDataSet"))
				{
					throw new Exception("Unsupported domain data set type.");
				}
				throw new Exception("Uknown domain data set type.");
			}
			if (m_licenseProvider != null)
			{
				Implementation().SetLicensingInfo(m_licenseProvider, m_computeTrackingId);
			}
			else
			{
				Implementation().SetLicensingInfo(m_license, m_computeTrackingId);
			}
			if (m_licenseKey != string.Empty)
			{
				Implementation().SetLicenseKey(m_licenseKey);
			}
			Implementation().SetPressureEngine(this);
			args = new object[6];
			args[0] = domainDataSet;
			args[1] = engineLoadFeedback;
			args[2] = engineInput;
			args[3] = reportFileName;
			args[4] = outputFileName;
			args[5] = validating;
			Implementation().Open(args);
		}

		/// <summary>
		/// Like the file-based Open, it builds a new input-file back end. It also calls
		/// SetPressureEngine, then ends with Run instead of Open, packing the same three file names
		/// in the same order.
		/// </summary>
		public virtual void Run(string inputFileName, string reportFileName, string outputFileName)
		{
			object[] args = null;
			m_implementation = new InputFileEngineAdapterImpl();
			if (m_licenseProvider != null)
			{
				Implementation().SetLicensingInfo(m_licenseProvider, m_computeTrackingId);
			}
			else
			{
				Implementation().SetLicensingInfo(m_license, m_computeTrackingId);
			}
			if (m_licenseKey != string.Empty)
			{
				Implementation().SetLicenseKey(m_licenseKey);
			}
			Implementation().SetPressureEngine(this);
			args = new object[3];
			args[0] = inputFileName;
			args[1] = reportFileName;
			args[2] = outputFileName;
			Implementation().Run(args);
		}

		public virtual void SaveInputFile(string targetFile)
		{
			Implementation().SaveInputFile(targetFile);
		}

		/// <summary>
		/// Closes the current back end but keeps the reference. Later calls still reach that back
		/// end until another Open or Run replaces it.
		/// </summary>
		public virtual void Close()
		{
			Implementation().Close();
		}

		public virtual int Version
		{
			get
			{
				// The engine's version is the native library's, whichever back end asks: before any Open
				// (the sewer engine reads it when it is made, to warm the engine) a back end is made to ask it.
				int result = (Implementation() ?? new InputFileEngineAdapterImpl()).Version;
				return result;
			}
		}

		/// <summary>
		/// Time settings read and write straight through to the back end and are not cached here,
		/// so a value set on one back end does not carry over to the next one built by Open or Run.
		/// </summary>
		public virtual int SimulationDuration
		{
			get
			{
				int result = Implementation().SimulationDuration;
				return result;
			}
			set
			{
				Implementation().SimulationDuration = value;
			}
		}

		/// <summary>
		/// Read-only through this adapter; no setter is offered.
		/// </summary>
		public virtual int SimulationStartTime
		{
			get
			{
				int result = Implementation().SimulationStartTime;
				return result;
			}
		}

		public virtual int HydraulicTimeStep
		{
			get
			{
				int result = Implementation().HydraulicTimeStep;
				return result;
			}
			set
			{
				Implementation().HydraulicTimeStep = value;
			}
		}

		public virtual int WaterQualityTimeStep
		{
			get
			{
				int result = Implementation().WaterQualityTimeStep;
				return result;
			}
			set
			{
				Implementation().WaterQualityTimeStep = value;
			}
		}

		public virtual int PatternStartTime
		{
			get
			{
				int result = Implementation().PatternStartTime;
				return result;
			}
			set
			{
				Implementation().PatternStartTime = value;
			}
		}

		public virtual int PatternTimeStep
		{
			get
			{
				int result = Implementation().PatternTimeStep;
				return result;
			}
			set
			{
				Implementation().PatternTimeStep = value;
			}
		}

		public virtual int ReportStartTime
		{
			get
			{
				int result = Implementation().ReportStartTime;
				return result;
			}
			set
			{
				Implementation().ReportStartTime = value;
			}
		}

		public virtual int ReportTimeStep
		{
			get
			{
				int result = Implementation().ReportTimeStep;
				return result;
			}
			set
			{
				Implementation().ReportTimeStep = value;
			}
		}

		public virtual int Periods
		{
			get
			{
				int result = Implementation().Periods;
				return result;
			}
			set
			{
				Implementation().Periods = value;
			}
		}

		public virtual PressureEngineTimeStatisticsFlag StatisticsFlag
		{
			get
			{
				PressureEngineTimeStatisticsFlag result = Implementation().StatisticsFlag;
				return result;
			}
			set
			{
				Implementation().StatisticsFlag = value;
			}
		}


		public virtual bool IsReportTimeStep
		{
			// MarshalAs U1 makes the returned bool a single byte for interop callers.
			// HasPDDWithThresholdPressure uses the same attribute.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result = Implementation().IsReportTimeStep;
				return result;
			}
		}

		/// <summary>
		/// timeFromStart is passed on as given; nothing here checks it against SimulationDuration
		/// or the time steps.
		/// </summary>
		public void AddOperationalTimeStep(int timeFromStart)
		{
			Implementation().AddOperationalTimeStep(timeFromStart);
		}

		public virtual int GetNextHydraulicTimeStep()
		{
			int result;
			result = Implementation().GetNextHydraulicTimeStep();
			return result;
		}

		public virtual void OpenHydraulicEngine()
		{
			Implementation().OpenHydraulicEngine();
		}

		public virtual void CloseHydraulicEngine()
		{
			Implementation().CloseHydraulicEngine();
		}

		/// <summary>
		/// The pointer is passed on unchanged, so it must point to valid memory for the whole call.
		/// </summary>
		public virtual unsafe int RunSingleHydraulicTimeStep(bool* isBalanced)
		{
			int result = Implementation().RunSingleHydraulicTimeStep(isBalanced);
			return result;
		}

		/// <summary>
		/// Three forms of the single hydraulic step exist. This one and the Ex form take no
		/// arguments, and each returns the back end's int result unchanged.
		/// </summary>
		public virtual int RunSingleHydraulicTimeStep()
		{
			int result = Implementation().RunSingleHydraulicTimeStep();
			return result;
		}

		public virtual int RunSingleHydraulicTimeStepEx()
		{
			int result = Implementation().RunSingleHydraulicTimeStepEx();
			return result;
		}

		/// <summary>
		/// Converts the flag to the short the back end takes: true sends 1, false sends 0.
		/// </summary>
		public virtual void InitializeHydraulicEngine([MarshalAs(UnmanagedType.U1)] bool saveFlag)
		{
			int saveValue = 0;
			if (saveFlag)
			{
				saveValue = 1;
			}
			else
			{
				saveValue = 0;
			}
			Implementation().InitializeHydraulicEngine((short)saveValue);
		}

		/// <summary>
		/// Takes no save flag, unlike InitializeHydraulicEngine, and forwards nothing but the call.
		/// </summary>
		public virtual void InitializeHydraulicsOnly()
		{
			Implementation().InitializeHydraulicsOnly();
		}

		/// <summary>
		/// Each flag becomes a short 0 or 1 before forwarding, and the three are sent in the same
		/// order as the parameters.
		/// </summary>
		public virtual void InitializeHydraulicEngineEx([MarshalAs(UnmanagedType.U1)] bool resetStatistics, [MarshalAs(UnmanagedType.U1)] bool initializeFlows, [MarshalAs(UnmanagedType.U1)] bool saveHydraulics)
		{
			int statisticsValue = 0;
			int initializeFlowsValue = 0;
			int saveValue = 0;
			if (saveHydraulics)
			{
				saveValue = 1;
			}
			else
			{
				saveValue = 0;
			}
			if (initializeFlows)
			{
				initializeFlowsValue = 1;
			}
			else
			{
				initializeFlowsValue = 0;
			}
			// This flag is inverted, unlike the other two: resetStatistics true sends 0 and false
			// sends 1, while initializeFlows and saveHydraulics send 1 for true.
			if (resetStatistics)
			{
				statisticsValue = 0;
			}
			else
			{
				statisticsValue = 1;
			}
			// Example: (resetStatistics true, initializeFlows false, saveHydraulics true) sends
			// (0, 0, 1); (false, true, false) sends (1, 1, 0).
			Implementation().InitializeHydraulicEngineEx((short)statisticsValue, (short)initializeFlowsValue, (short)saveValue);
		}

		public virtual void SolveHydraulicEngine()
		{
			Implementation().SolveHydraulicEngine();
		}

		public virtual void SaveHydraulicEngine()
		{
			Implementation().SaveHydraulicEngine();
		}

		/// <summary>
		/// Both intermediate-file calls pass the file name on unchanged; opening and writing the
		/// file is left to the back end.
		/// </summary>
		public virtual void UseIntermediateOutputFile(string OutputFileName)
		{
			Implementation().UseIntermediateOutputFile(OutputFileName);
		}

		public virtual void SaveIntermediateOutputFile(string OutputFileName)
		{
			Implementation().SaveIntermediateOutputFile(OutputFileName);
		}

		/// <summary>
		/// A non-generic IDictionary is handed on as is; its key and value types are not checked
		/// here.
		/// </summary>
		public virtual void SetBaselineMaximumVelocities(System.Collections.IDictionary baselineMaximumVelocities)
		{
			Implementation().SetBaselineMaximumVelocities(baselineMaximumVelocities);
		}

		/// <summary>
		/// The flushing, water-quality and fire-flow groups each have open, initialize, step, solve
		/// and close calls. The adapter adds no ordering checks, so misordered calls reach the back
		/// end unchanged.
		/// </summary>
		public virtual void OpenFlushingEngine()
		{
			Implementation().OpenFlushingEngine();
		}

		public virtual void CloseFlushingEngine()
		{
			Implementation().CloseFlushingEngine();
		}

		public virtual void InitializeFlushingEngine()
		{
			Implementation().InitializeFlushingEngine();
		}

		/// <summary>
		/// Returns the back end's int unchanged; no end-of-events value is interpreted here.
		/// </summary>
		public virtual int GetNextFlushingEvent()
		{
			int result = Implementation().GetNextFlushingEvent();
			return result;
		}

		public virtual int RunSingleFlushingEvent()
		{
			int result = Implementation().RunSingleFlushingEvent();
			return result;
		}

		public virtual void SolveFlushingEngine()
		{
			Implementation().SolveFlushingEngine();
		}

		public virtual int NumberOfFlushingEvents
		{
			get
			{
				int result = Implementation().NumberOfFlushingEvents;
				return result;
			}
		}

		public virtual int GetNextWaterQualityTimeStep()
		{
			int result;
			result = Implementation().GetNextWaterQualityTimeStep();
			return result;
		}

		public virtual void OpenWaterQualityEngine()
		{
			Implementation().OpenWaterQualityEngine();
		}

		public virtual void CloseWaterQualityEngine()
		{
			Implementation().CloseWaterQualityEngine();
		}

		public virtual int RunSingleWaterQualityTimeStep()
		{
			int result;
			result = Implementation().RunSingleWaterQualityTimeStep();
			return result;
		}

		/// <summary>
		/// Same mapping as InitializeHydraulicEngine: true sends the short 1, false sends 0.
		/// </summary>
		public virtual void InitializeWaterQualityEngine([MarshalAs(UnmanagedType.U1)] bool saveFlag)
		{
			int saveValue = 0;
			if (saveFlag)
			{
				saveValue = 1;
			}
			else
			{
				saveValue = 0;
			}
			Implementation().InitializeWaterQualityEngine((short)saveValue);
		}

		public virtual void SolveWaterQualityEngine()
		{
			Implementation().SolveWaterQualityEngine();
		}

		public virtual int GetNextFireFlowNode()
		{
			int result = Implementation().GetNextFireFlowNode();
			return result;
		}

		public virtual void OpenFireFlowEngine()
		{
			Implementation().OpenFireFlowEngine();
		}

		public virtual void CloseFireFlowEngine()
		{
			Implementation().CloseFireFlowEngine();
		}

		public virtual void InitializeFireFlowEngine()
		{
			Implementation().InitializeFireFlowEngine();
		}

		/// <summary>
		/// Two RunSingleFireFlowNode overloads exist. This one takes the node index from the caller
		/// and returns nothing; the one below takes none and returns the back end's int.
		/// </summary>
		public virtual void RunSingleFireFlowNode(int nodeIndex)
		{
			Implementation().RunSingleFireFlowNode(nodeIndex);
		}

		public virtual int RunSingleFireFlowNode()
		{
			int result = Implementation().RunSingleFireFlowNode();
			return result;
		}

		public virtual void SolveFireFlowEngine()
		{
			Implementation().SolveFireFlowEngine();
		}

		/// <summary>
		/// The array comes straight from the back end; NumberOfFireFlowNodes is a separate call,
		/// and the two are not compared here.
		/// </summary>
		public virtual int[] GetFireFlowNodeIndices()
		{
			int[] result = Implementation().GetFireFlowNodeIndices();
			return result;
		}

		public virtual int NumberOfFireFlowNodes
		{
			get
			{
				int result = Implementation().NumberOfFireFlowNodes;
				return result;
			}
		}

		/// <summary>
		/// The label arrives as an sbyte pointer to caller memory and is passed on unchanged; the
		/// string overload below forwards a managed string instead.
		/// </summary>
		public virtual unsafe int GetNodeIndex(sbyte* Label)
		{
			int result = Implementation().GetNodeIndex(Label);
			return result;
		}

		public virtual int GetNodeIndex(string Label)
		{
			int result = Implementation().GetNodeIndex(Label);
			return result;
		}

		/// <summary>
		/// labelStr must point to a buffer owned by the caller; the adapter neither sizes nor
		/// checks it.
		/// </summary>
		public virtual unsafe void GetNodeLabel(int Index, sbyte* labelStr)
		{
			Implementation().GetNodeLabel(Index, labelStr);
		}

		public virtual string GetNodeLabel(int Index)
		{
			string result = Implementation().GetNodeLabel(Index);
			return result;
		}

		/// <summary>
		/// Indices here and in all node members are the engine's own node indices, as returned by
		/// GetNodeIndex, not domain element ids.
		/// </summary>
		public virtual PressureEngineNodeType NodeType(int Index)
		{
			PressureEngineNodeType result = Implementation().NodeType(Index);
			return result;
		}

		/// <summary>
		/// Node properties come in pairs: the overload with newVal sets the value and the
		/// one-argument overload reads it, both by node index.
		/// </summary>
		public virtual void Elevation(int Index, double newVal)
		{
			Implementation().Elevation(Index, newVal);
		}

		public virtual double Elevation(int Index)
		{
			double result = Implementation().Elevation(Index);
			return result;
		}

		public virtual void BaseDemand(int Index, double newVal)
		{
			Implementation().BaseDemand(Index, newVal);
		}

		public virtual double BaseDemand(int Index)
		{
			double result = Implementation().BaseDemand(Index);
			return result;
		}

		public virtual void DemandPatternIndex(int Index, int newVal)
		{
			Implementation().DemandPatternIndex(Index, newVal);
		}

		public virtual int DemandPatternIndex(int Index)
		{
			int result = Implementation().DemandPatternIndex(Index);
			return result;
		}

		public virtual void EmitterCoefficient(int Index, double newVal)
		{
			Implementation().EmitterCoefficient(Index, newVal);
		}

		public virtual double EmitterCoefficient(int Index)
		{
			double result = Implementation().EmitterCoefficient(Index);
			return result;
		}

		public virtual void EmitterFlow(int Index, double newVal)
		{
			Implementation().EmitterFlow(Index, newVal);
		}

		public virtual double EmitterFlow(int Index)
		{
			double result = Implementation().EmitterFlow(Index);
			return result;
		}

		/// <summary>
		/// deletePreviouslyInserted is forwarded as a bool, not converted to a short like the
		/// initialize flags.
		/// </summary>
		public virtual void InsertFixedDemand(int Index, double demandValue, [MarshalAs(UnmanagedType.U1)] bool deletePreviouslyInserted)
		{
			Implementation().InsertFixedDemand(Index, demandValue, deletePreviouslyInserted);
		}

		public virtual void DeleteInsertedDemands(int Index)
		{
			Implementation().DeleteInsertedDemands(Index);
		}

		public virtual void InitialWaterQuality(int Index, double newVal)
		{
			Implementation().InitialWaterQuality(Index, newVal);
		}

		public virtual double InitialWaterQuality(int Index)
		{
			double result = Implementation().InitialWaterQuality(Index);
			return result;
		}

		public virtual void SourceWaterQuality(int Index, double newVal)
		{
			Implementation().SourceWaterQuality(Index, newVal);
		}

		public virtual double SourceWaterQuality(int Index)
		{
			double result = Implementation().SourceWaterQuality(Index);
			return result;
		}

		public virtual void SourcePatternIndex(int Index, int newVal)
		{
			Implementation().SourcePatternIndex(Index, newVal);
		}

		public virtual int SourcePatternIndex(int Index)
		{
			int result = Implementation().SourcePatternIndex(Index);
			return result;
		}

		public virtual void SourceType(int Index, PressureEngineSourceType newVal)
		{
			Implementation().SourceType(Index, newVal);
		}

		public virtual PressureEngineSourceType SourceType(int Index)
		{
			PressureEngineSourceType result = Implementation().SourceType(Index);
			return result;
		}

		public virtual void InitialTankLevel(int Index, double newVal)
		{
			Implementation().InitialTankLevel(Index, newVal);
		}

		public virtual double InitialTankLevel(int Index)
		{
			double result = Implementation().InitialTankLevel(Index);
			return result;
		}

		public virtual void InitialTankRENDATIA(int Index, double newVal)
		{
			Implementation().InitialTankRENDATIA(Index, newVal);
		}

		public virtual double InitialTankRENDATIA(int Index)
		{
			double result = Implementation().InitialTankRENDATIA(Index);
			return result;
		}

		/// <summary>
		/// Read-only here; the level can be set through InitialTankLevel.
		/// </summary>
		public virtual double InitialTankVolume(int Index)
		{
			double result = Implementation().InitialTankVolume(Index);
			return result;
		}

		public virtual void TankMixingModel(int Index, PressureEngineMixingModelType newVal)
		{
			Implementation().TankMixingModel(Index, newVal);
		}

		public virtual PressureEngineMixingModelType TankMixingModel(int Index)
		{
			PressureEngineMixingModelType result = Implementation().TankMixingModel(Index);
			return result;
		}

		public virtual double TankMixingZoneVolume(int Index)
		{
			double result = Implementation().TankMixingZoneVolume(Index);
			return result;
		}

		public virtual void TankDiameter(int Index, double newVal)
		{
			Implementation().TankDiameter(Index, newVal);
		}

		public virtual double TankDiameter(int Index)
		{
			double result = Implementation().TankDiameter(Index);
			return result;
		}

		public virtual void TankMinimumVolume(int Index, double newVal)
		{
			Implementation().TankMinimumVolume(Index, newVal);
		}

		public virtual double TankMinimumVolume(int Index)
		{
			double result = Implementation().TankMinimumVolume(Index);
			return result;
		}

		/// <summary>
		/// Returns an int from the back end, not a curve object; read-only through this adapter.
		/// </summary>
		public virtual int TankVolumeCurve(int Index)
		{
			int result = Implementation().TankVolumeCurve(Index);
			return result;
		}

		public virtual void TankMinimumLevel(int Index, double newVal)
		{
			Implementation().TankMinimumLevel(Index, newVal);
		}

		public virtual double TankMinimumLevel(int Index)
		{
			double result = Implementation().TankMinimumLevel(Index);
			return result;
		}

		public virtual void TankMaximumLevel(int Index, double newVal)
		{
			Implementation().TankMaximumLevel(Index, newVal);
		}

		public virtual double TankMaximumLevel(int Index)
		{
			double result = Implementation().TankMaximumLevel(Index);
			return result;
		}

		public virtual void TankMixingFraction(int Index, double newVal)
		{
			Implementation().TankMixingFraction(Index, newVal);
		}

		public virtual double TankMixingFraction(int Index)
		{
			double result = Implementation().TankMixingFraction(Index);
			return result;
		}

		public virtual void TankBulkCoefficient(int Index, double newVal)
		{
			Implementation().TankBulkCoefficient(Index, newVal);
		}

		public virtual double TankBulkCoefficient(int Index)
		{
			double result = Implementation().TankBulkCoefficient(Index);
			return result;
		}

		/// <summary>
		/// Tank, demand, head, pressure, quality and source-mass results below are read-only here;
		/// no setter is offered for any of them.
		/// </summary>
		public virtual double TankLevel(int Index)
		{
			double result = Implementation().TankLevel(Index);
			return result;
		}

		public virtual double TankRENDATIA(int Index)
		{
			double result = Implementation().TankRENDATIA(Index);
			return result;
		}

		public virtual double TankVolume(int Index)
		{
			double result = Implementation().TankVolume(Index);
			return result;
		}

		public virtual double ActualDemand(int Index)
		{
			double result = Implementation().ActualDemand(Index);
			return result;
		}

		public virtual double TotalHead(int Index)
		{
			double result = Implementation().TotalHead(Index);
			return result;
		}

		public virtual double Pressure(int Index)
		{
			double result = Implementation().Pressure(Index);
			return result;
		}

		public virtual double WaterQuality(int Index)
		{
			double result = Implementation().WaterQuality(Index);
			return result;
		}

		public virtual double SourceMass(int Index)
		{
			double result = Implementation().SourceMass(Index);
			return result;
		}

		public virtual EngineCalculationFlags GetCalculationFlagForNode(int nodeIndex)
		{
			EngineCalculationFlags result;
			result = Implementation().GetCalculationFlagForNode(nodeIndex);
			return result;
		}

		public virtual unsafe int GetNodeIndexSafe(sbyte* Label)
		{
			int result = Implementation().GetNodeIndexSafe(Label);
			return result;
		}

		public virtual int GetNodeIndexSafe(string Label)
		{
			int result = Implementation().GetNodeIndexSafe(Label);
			return result;
		}

		/// <summary>
		/// elementType is a raw int, not an enum; it and count are passed on unchanged.
		/// </summary>
		public virtual int[] GetNodeIndexes(int elementType, int count)
		{
			int[] result = Implementation().GetNodeIndexes(elementType, count);
			return result;
		}

		/// <summary>
		/// Batch members take parallel arrays plus an explicit count. The count is passed on as
		/// given and is not compared with the array lengths here.
		/// </summary>
		public virtual float[] BaseDemands(int[] Indexes, int count)
		{
			float[] result = Implementation().BaseDemands(Indexes, count);
			return result;
		}

		public virtual void BaseDemands(int[] Indexes, float[] newVals, int count)
		{
			Implementation().BaseDemands(Indexes, newVals, count);
		}

		public virtual float[] Demands(int[] Indexes, int count)
		{
			float[] result = Implementation().Demands(Indexes, count);
			return result;
		}

		public virtual float[] Pressures(int[] Indexes, int count)
		{
			float[] result = Implementation().Pressures(Indexes, count);
			return result;
		}

		public virtual float[] Qualities(int[] Indexes, int count)
		{
			float[] result = Implementation().Qualities(Indexes, count);
			return result;
		}

		public virtual float[] TankLevels(int[] Indexes, int count)
		{
			float[] result = Implementation().TankLevels(Indexes, count);
			return result;
		}

		public virtual void TankLevels(int[] Indexes, float[] newVals, int count)
		{
			Implementation().TankLevels(Indexes, newVals, count);
		}

		public virtual float[] TankVolumes(int[] Indexes, int count)
		{
			float[] result = Implementation().TankVolumes(Indexes, count);
			return result;
		}

		public virtual float[] TotalHeads(int[] Indexes, int count)
		{
			float[] result = Implementation().TotalHeads(Indexes, count);
			return result;
		}

		public virtual unsafe int GetLinkIndex(sbyte* Label)
		{
			int result = Implementation().GetLinkIndex(Label);
			return result;
		}

		public virtual int GetLinkIndex(string Label)
		{
			int result = Implementation().GetLinkIndex(Label);
			return result;
		}

		public virtual unsafe void GetLinkLabel(int Index, sbyte* labelStr)
		{
			Implementation().GetLinkLabel(Index, labelStr);
		}

		public virtual string GetLinkLabel(int Index)
		{
			string result = Implementation().GetLinkLabel(Index);
			return result;
		}

		public virtual PressureEngineLinkType LinkType(int Index)
		{
			PressureEngineLinkType result = Implementation().LinkType(Index);
			return result;
		}

		/// <summary>
		/// The end nodes come back through the two ref ints, which are passed to the back end by
		/// reference.
		/// </summary>
		public virtual void GetEndNodeIndexes(int LinkIndex, ref int StartNodeIndex, ref int StopNodeIndex)
		{
			Implementation().GetEndNodeIndexes(LinkIndex, ref StartNodeIndex, ref StopNodeIndex);
		}

		public virtual void Diameter(int Index, double newVal)
		{
			Implementation().Diameter(Index, newVal);
		}

		public virtual double Diameter(int Index)
		{
			double result = Implementation().Diameter(Index);
			return result;
		}

		public virtual void Length(int Index, double newVal)
		{
			Implementation().Length(Index, newVal);
		}

		public virtual double Length(int Index)
		{
			double result = Implementation().Length(Index);
			return result;
		}

		public virtual void Roughness(int Index, double newVal)
		{
			Implementation().Roughness(Index, newVal);
		}

		public virtual double Roughness(int Index)
		{
			double result = Implementation().Roughness(Index);
			return result;
		}

		public virtual void MinorLossCoefficient(int Index, double newVal)
		{
			Implementation().MinorLossCoefficient(Index, newVal);
		}

		public virtual double MinorLossCoefficient(int Index)
		{
			double result = Implementation().MinorLossCoefficient(Index);
			return result;
		}

		public virtual void InitialStatus(int Index, PressureEngineLinkStatus newVal)
		{
			Implementation().InitialStatus(Index, newVal);
		}

		public virtual PressureEngineLinkStatus InitialStatus(int Index)
		{
			PressureEngineLinkStatus result = Implementation().InitialStatus(Index);
			return result;
		}

		public virtual void InitialSetting(int Index, double newVal)
		{
			Implementation().InitialSetting(Index, newVal);
		}

		public virtual double InitialSetting(int Index)
		{
			double result = Implementation().InitialSetting(Index);
			return result;
		}

		public virtual void BulkReactionRate(int Index, double newVal)
		{
			Implementation().BulkReactionRate(Index, newVal);
		}

		public virtual double BulkReactionRate(int Index)
		{
			double result = Implementation().BulkReactionRate(Index);
			return result;
		}

		public virtual void WallReactionRate(int Index, double newVal)
		{
			Implementation().WallReactionRate(Index, newVal);
		}

		public virtual double WallReactionRate(int Index)
		{
			double result = Implementation().WallReactionRate(Index);
			return result;
		}

		/// <summary>
		/// Flow, velocity and headloss are read-only here; no setter is offered.
		/// </summary>
		public virtual double Flow(int Index)
		{
			double result = Implementation().Flow(Index);
			return result;
		}

		public virtual double Velocity(int Index)
		{
			double result = Implementation().Velocity(Index);
			return result;
		}

		public virtual double Headloss(int Index)
		{
			double result = Implementation().Headloss(Index);
			return result;
		}

		/// <summary>
		/// Status can be set as a double or as a PressureEngineLinkStatus, but it is read back only
		/// as a double.
		/// </summary>
		public virtual void Status(int Index, double newVal)
		{
			Implementation().Status(Index, newVal);
		}

		public virtual void Status(int Index, PressureEngineLinkStatus newVal)
		{
			Implementation().Status(Index, newVal);
		}

		public virtual double Status(int Index)
		{
			double result = Implementation().Status(Index);
			return result;
		}

		public virtual void Setting(int Index, double newVal)
		{
			Implementation().Setting(Index, newVal);
		}

		public virtual double Setting(int Index)
		{
			double result = Implementation().Setting(Index);
			return result;
		}

		public virtual double PumpEnergy(int Index)
		{
			double result = Implementation().PumpEnergy(Index);
			return result;
		}

		/// <summary>
		/// This pair takes and returns double values, while InitialStatus above uses
		/// PressureEngineLinkStatus.
		/// </summary>
		public virtual void InitialStatusF(int Index, double newVal)
		{
			Implementation().InitialStatusF(Index, newVal);
		}

		public virtual double InitialStatusF(int Index)
		{
			double result = Implementation().InitialStatusF(Index);
			return result;
		}

		public virtual double PumpEnergyCost(int Index)
		{
			double result = Implementation().PumpEnergyCost(Index);
			return result;
		}

		public virtual EngineCalculationFlags GetCalculationFlagForLink(int linkIndex)
		{
			EngineCalculationFlags result = Implementation().GetCalculationFlagForLink(linkIndex);
			return result;
		}

		public virtual unsafe int GetLinkIndexSafe(sbyte* Label)
		{
			int result = Implementation().GetLinkIndexSafe(Label);
			return result;
		}

		public virtual int GetLinkIndexSafe(string Label)
		{
			int result = Implementation().GetLinkIndexSafe(Label);
			return result;
		}

		public virtual int[] GetLinkIndexes(int elementType, int linkCount)
		{
			int[] result = Implementation().GetLinkIndexes(elementType, linkCount);
			return result;
		}

		/// <summary>
		/// Write-only through this adapter: neither closure value has a read overload here.
		/// </summary>
		public virtual void TCVRelativeClosure(int Index, double newVal)
		{
			Implementation().TCVRelativeClosure(Index, newVal);
		}

		public virtual void TCVInitialRelativeClosure(int Index, double newVal)
		{
			Implementation().TCVInitialRelativeClosure(Index, newVal);
		}

		/// <summary>
		/// Set-only batch, unlike Settings, which has both a batch read and a batch write.
		/// </summary>
		public virtual void Roughnesses(int[] Indexes, float[] newVals, int count)
		{
			Implementation().Roughnesses(Indexes, newVals, count);
		}

		public virtual float[] Settings(int[] Indexes, int count)
		{
			float[] result = Implementation().Settings(Indexes, count);
			return result;
		}

		public virtual void Settings(int[] Indexes, float[] newVals, int count)
		{
			Implementation().Settings(Indexes, newVals, count);
		}

		public virtual void InitialStatusesF(int[] Indexes, float[] newVals, int count)
		{
			Implementation().InitialStatusesF(Indexes, newVals, count);
		}

		public virtual float[] Headlosses(int[] Indexes, int count)
		{
			float[] result = Implementation().Headlosses(Indexes, count);
			return result;
		}

		public virtual float[] MinorLosses(int[] Indexes, int count)
		{
			float[] result = Implementation().MinorLosses(Indexes, count);
			return result;
		}

		public virtual float[] TotalFlows(int[] Indexes, int count)
		{
			float[] result = Implementation().TotalFlows(Indexes, count);
			return result;
		}

		public virtual float[] Velocities(int[] Indexes, int count)
		{
			float[] result = Implementation().Velocities(Indexes, count);
			return result;
		}

		/// <summary>
		/// Enable and disable take the same link index and return nothing, so the current state
		/// cannot be read back through this adapter.
		/// </summary>
		public virtual void DisableVariableSpeedPump(int Index)
		{
			Implementation().DisableVariableSpeedPump(Index);
		}

		public virtual void EnableVariableSpeedPump(int Index)
		{
			Implementation().EnableVariableSpeedPump(Index);
		}

		/// <summary>
		/// The first and last pump indices come from the back end as separate calls; the adapter
		/// does not combine them into a range.
		/// </summary>
		public virtual int GetFirstPumpLinkIndex()
		{
			int result = Implementation().GetFirstPumpLinkIndex();
			return result;
		}

		public virtual int GetLastPumpLinkIndex()
		{
			int result = Implementation().GetLastPumpLinkIndex();
			return result;
		}

		/// <summary>
		/// Reset and restore take the same index and forward it unchanged.
		/// </summary>
		public virtual void ResetHeadPattern(int Index)
		{
			Implementation().ResetHeadPattern(Index);
		}

		public virtual void RestoreHeadPattern(int Index)
		{
			Implementation().RestoreHeadPattern(Index);
		}

		/// <summary>
		/// Hydraulic and quality options also forward live, so a value set here applies to the
		/// current back end only.
		/// </summary>
		public virtual double SpecificGravity
		{
			get
			{
				double result = Implementation().SpecificGravity;
				return result;
			}
			set
			{
				Implementation().SpecificGravity = value;
			}
		}

		public virtual int NumberOfTrials
		{
			get
			{
				int result = Implementation().NumberOfTrials;
				return result;
			}
			set
			{
				Implementation().NumberOfTrials = value;
			}
		}

		public virtual double Accuracy
		{
			get
			{
				double result = Implementation().Accuracy;
				return result;
			}
			set
			{
				Implementation().Accuracy = value;
			}
		}

		public virtual double Tolerance
		{
			get
			{
				double result = Implementation().Tolerance;
				return result;
			}
			set
			{
				Implementation().Tolerance = value;
			}
		}

		public virtual double EmitterExponent
		{
			get
			{
				double result = Implementation().EmitterExponent;
				return result;
			}
			set
			{
				Implementation().EmitterExponent = value;
			}
		}

		public virtual double DemandMultiplier
		{
			get
			{
				double result = Implementation().DemandMultiplier;
				return result;
			}
			set
			{
				Implementation().DemandMultiplier = value;
			}
		}

		/// <summary>
		/// Read-only here; no setter is offered.
		/// </summary>
		public virtual PressureEngineFlowUnit FlowUnit
		{
			get
			{
				PressureEngineFlowUnit result = Implementation().FlowUnit;
				return result;
			}
		}

		/// <summary>
		/// The analysis type and trace node can only be changed here, because
		/// WaterQualityAnalysisType and TraceNodeIndex below are read-only. The trace node goes in
		/// as a label and comes back from TraceNodeIndex as an index.
		/// </summary>
		public virtual void SetWaterQualityOptions(PressureEngineQualityAnalysisType Type, string ChemicalName, string ChemicalUnits, string TraceNodeLabel)
		{
			Implementation().SetWaterQualityOptions(Type, ChemicalName, ChemicalUnits, TraceNodeLabel);
		}

		public virtual PressureEngineQualityAnalysisType WaterQualityAnalysisType
		{
			get
			{
				PressureEngineQualityAnalysisType result = Implementation().WaterQualityAnalysisType;
				return result;
			}
		}

		public virtual int TraceNodeIndex
		{
			get
			{
				int result = Implementation().TraceNodeIndex;
				return result;
			}
		}

		public virtual double GlobalBulkOrder
		{
			get
			{
				double result = Implementation().GlobalBulkOrder;
				return result;
			}
			set
			{
				Implementation().GlobalBulkOrder = value;
			}
		}

		public virtual double GlobalWallOrder
		{
			get
			{
				double result = Implementation().GlobalWallOrder;
				return result;
			}
			set
			{
				Implementation().GlobalWallOrder = value;
			}
		}

		public virtual double GlobalBulkRate
		{
			get
			{
				double result = Implementation().GlobalBulkRate;
				return result;
			}
			set
			{
				Implementation().GlobalBulkRate = value;
			}
		}

		public virtual double GlobalWallRate
		{
			get
			{
				double result = Implementation().GlobalWallRate;
				return result;
			}
			set
			{
				Implementation().GlobalWallRate = value;
			}
		}

		public virtual double ConcentrationLimit
		{
			get
			{
				double result = Implementation().ConcentrationLimit;
				return result;
			}
			set
			{
				Implementation().ConcentrationLimit = value;
			}
		}

		public virtual void StatusReport(PressureEngineReportFlag newVal)
		{
			Implementation().StatusReport(newVal);
		}

		public virtual void SetReport(string command)
		{
			Implementation().SetReport(command);
		}

		public virtual void Report()
		{
			Implementation().Report();
		}

		public virtual void WriteReportLine(string Line)
		{
			Implementation().WriteReportLine(Line);
		}

		/// <summary>
		/// The three flags are forwarded as bools, not converted to shorts.
		/// </summary>
		public virtual void SetBinaryOutputReportingOptions([MarshalAs(UnmanagedType.U1)] bool calculationFlags, [MarshalAs(UnmanagedType.U1)] bool statusMessages, [MarshalAs(UnmanagedType.U1)] bool additionalTimeStepInformation)
		{
			Implementation().SetBinaryOutputReportingOptions(calculationFlags, statusMessages, additionalTimeStepInformation);
		}

		/// <summary>
		/// All five results come back through the ref parameters, which are passed to the back end
		/// by reference.
		/// </summary>
		public virtual void GetControl(int Index, ref PressureEngineControlType pType, ref int pControlledLinkIndex, ref double pSetting, ref int pControllingNodeIndex, ref double pControlLevel)
		{
			Implementation().GetControl(Index, ref pType, ref pControlledLinkIndex, ref pSetting, ref pControllingNodeIndex, ref pControlLevel);
		}

		/// <summary>
		/// Takes the same six values GetControl reports, passed by value.
		/// </summary>
		public virtual void SetControl(int Index, PressureEngineControlType Type, int ControlledLinkIndex, double Setting, int ControllingNodeIndex, double ControlLevel)
		{
			Implementation().SetControl(Index, Type, ControlledLinkIndex, Setting, ControllingNodeIndex, ControlLevel);
		}

		public virtual void EnableSimpleControlsForLink(int Index)
		{
			Implementation().EnableSimpleControlsForLink(Index);
		}

		public virtual void DisableSimpleControlsForLink(int Index)
		{
			Implementation().DisableSimpleControlsForLink(Index);
		}

		/// <summary>
		/// Add and remove take the same (link index, start time, duration) triple, and
		/// ControlBlackListCount below reads the back end's current count.
		/// </summary>
		public virtual void AddLinkToControlBlackList(int linkIndex, int timeFromStart, int duration)
		{
			Implementation().AddLinkToControlBlackList(linkIndex, timeFromStart, duration);
		}

		public virtual void RemoveLinkFromControlBlackList(int linkIndex, int timeFromStart, int duration)
		{
			Implementation().RemoveLinkFromControlBlackList(linkIndex, timeFromStart, duration);
		}

		public virtual int ControlBlackListCount
		{
			get
			{
				int result = Implementation().ControlBlackListCount;
				return result;
			}
		}

		/// <summary>
		/// Each count is fetched from the current back end on every read; nothing is cached here.
		/// </summary>
		public virtual int NodeCount
		{
			get
			{
				int result = Implementation().NodeCount;
				return result;
			}
		}

		public virtual int LinkCount
		{
			get
			{
				int result = Implementation().LinkCount;
				return result;
			}
		}

		public virtual int TankCount
		{
			get
			{
				int result = Implementation().TankCount;
				return result;
			}
		}

		public virtual int CurveCount
		{
			get
			{
				int result = Implementation().CurveCount;
				return result;
			}
		}

		public virtual int ControlCount
		{
			get
			{
				int result = Implementation().ControlCount;
				return result;
			}
		}

		public virtual int PatternCount
		{
			get
			{
				int result = Implementation().PatternCount;
				return result;
			}
		}

		public virtual int PumpCount
		{
			get
			{
				int result = Implementation().PumpCount;
				return result;
			}
		}

		public virtual int JunctionCount
		{
			get
			{
				int result = Implementation().JunctionCount;
				return result;
			}
		}

		public virtual string GetPatternLabel(int Index)
		{
			string result = Implementation().GetPatternLabel(Index);
			return result;
		}

		public virtual int GetPatternIndex(string Label)
		{
			int result = Implementation().GetPatternIndex(Label);
			return result;
		}

		/// <summary>
		/// TimePeriod and Index are passed unchanged, with no bounds check against GetPatternLength
		/// here.
		/// </summary>
		public virtual void SetPatternValue(int Index, int TimePeriod, double newVal)
		{
			Implementation().SetPatternValue(Index, TimePeriod, newVal);
		}

		public virtual double GetPatternValue(int Index, int TimePeriod)
		{
			double result = Implementation().GetPatternValue(Index, TimePeriod);
			return result;
		}

		public virtual int GetPatternLength(int Index)
		{
			int result = Implementation().GetPatternLength(Index);
			return result;
		}

		/// <summary>
		/// count is forwarded as given and is not compared with newVals.Length here.
		/// </summary>
		public virtual void SetPatternPoints(int Index, float[] newVals, int count)
		{
			Implementation().SetPatternPoints(Index, newVals, count);
		}

		/// <summary>
		/// Disable and enable take no arguments and forward nothing else.
		/// </summary>
		public virtual void DisableDemandPatterns()
		{
			Implementation().DisableDemandPatterns();
		}

		public virtual void EnableDemandPatterns()
		{
			Implementation().EnableDemandPatterns();
		}

		public virtual void SetInitialConditionsSignalSkippedDueToBadQualityWarning()
		{
			Implementation().SetInitialConditionsSignalSkippedDueToBadQualityWarning();
		}

		/// <summary>
		/// Read-only; the value comes from the current back end on each read.
		/// </summary>
		public virtual double Constant_PSIperFT
		{
			get
			{
				double result = Implementation().Constant_PSIperFT;
				return result;
			}
		}

		/// <summary>
		/// The flag is forwarded as a one-byte bool, as the U1 attribute requires.
		/// </summary>
		public virtual void SetDisconnectedNodesDemandAs0([MarshalAs(UnmanagedType.U1)] bool isCheck)
		{
			Implementation().SetDisconnectedNodesDemandAs0(isCheck);
		}

		public virtual bool HasPDDWithThresholdPressure
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result = Implementation().HasPDDWithThresholdPressure;
				return result;
			}
		}

		/// <summary>
		/// Stores the provider and, when it is non-null, fetches its active license into m_license.
		/// A null provider leaves m_license as it was, so a later Open falls back to that earlier
		/// license.
		/// </summary>
		public void SetLicensingInfo(ILicenseProvider licenseProvider, Guid computeTrackingId)
		{
			m_licenseProvider = licenseProvider;
			if (m_licenseProvider != null)
			{
				m_license = licenseProvider.GetActiveLicense();
			}
			m_computeTrackingId = computeTrackingId;
			// Before any Open or Run there is no back end, and the stored values are replayed onto
			// the next one created.
			if (Implementation() != null)
			{
				Implementation().SetLicensingInfo(licenseProvider, computeTrackingId);
			}
		}

		/// <summary>
		/// m_licenseProvider is not cleared here. If a provider was set earlier, each later Open
		/// still passes the provider rather than this license, though a current back end receives
		/// this license at once.
		/// </summary>
		public void SetLicensingInfo(License license, Guid computeTrackingId)
		{
			m_license = license;
			m_computeTrackingId = computeTrackingId;
			if (Implementation() != null)
			{
				Implementation().SetLicensingInfo(license, computeTrackingId);
			}
		}

		/// <summary>
		/// The key is stored for the next Open or Run and pushed to the current back end if one
		/// exists. Storing string.Empty makes later Opens skip forwarding it.
		/// </summary>
		public void SetLicenseKey(string licenseKey)
		{
			m_licenseKey = licenseKey;
			if (Implementation() != null)
			{
				Implementation().SetLicenseKey(licenseKey);
			}
		}

		/// <summary>
		/// The returned IntPtr is handed back unchanged to FreeGlobalVariablesClone and
		/// MakeGlobalVariablesCurrentOnThread. The adapter keeps no record of it, so the caller
		/// tracks each clone.
		/// </summary>
		public IntPtr CreateGlobalVariablesClone()
		{
			IntPtr result = Implementation().CreateGlobalVariablesClone();
			return result;
		}

		public void FreeGlobalVariablesClone(IntPtr pVars)
		{
			Implementation().FreeGlobalVariablesClone(pVars);
		}


		public void MakeGlobalVariablesCurrentOnThread(IntPtr pVars)
		{
			Implementation().MakeGlobalVariablesCurrentOnThread(pVars);
		}

		/// <summary>
		/// Unlike SetEngineGlobalUserOptions, this has no null check and needs a back end to exist
		/// already.
		/// </summary>
		public void SetNumberOfFFThreads(int number)
		{
			Implementation().SetNumberOfFFThreads(number);
		}

		/// <summary>
		/// Dropped when no back end exists yet: unlike the licensing values, this option is not
		/// stored for a later Open.
		/// </summary>
		public void SetEngineGlobalUserOptions(int parallelFireFlowCalculations)
		{
			if (Implementation() != null)
			{
				Implementation().SetEngineGlobalUserOptions(parallelFireFlowCalculations);
			}
		}

		/// <summary>
		/// Single access point to the current back end; it returns the field as is, including null
		/// before the first Open or Run.
		/// </summary>
		private EngineAdapterImplBase Implementation()
		{
			EngineAdapterImplBase implementation = m_implementation;
			return implementation;
		}
	}
}
