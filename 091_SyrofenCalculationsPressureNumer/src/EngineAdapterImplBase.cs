/*
 * Puts one PressureEngineNative instance behind a flat set of virtual calls that the pressure
 * adapters and their front end use. Node and link values are read and written by engine name and
 * index through Engine.Get and Engine.Set, and index 0 holds the model-wide options. Hydraulic
 * stepping goes through a PressureEngineSolver built over the same engine. Engine codes go to
 * TestEngineErrorCode, which turns any nonzero code into an EngineFatalErrorException built by the
 * subclass's notification factory. Licensing is set before a run and checked by TestLicensingInfo.
 * Subclasses supply Open, Run, the notifications and the owner id of those messages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Calculations.Support;
using Syrofen.LicensingFacade;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// The back end behind EngineAdapter: each engine call of the front end reaches the native
	/// pressure engine through here. The native engine itself is outside this program; its stand-in
	/// (Native/PressureEngineNative.cs) keeps the values that a model load sets; its hydraulic solve
	/// (Native/PressureEngineSolver.cs) solves small pipe networks, and it refuses the other runs.
	/// </summary>
	public abstract class EngineAdapterImplBase
	{
		/// <summary>
		/// The single engine that every accessor, the solver and the global-variable clones act on.
		/// Because it is readonly, an adapter keeps the same engine for its whole life, and each
		/// new solver wraps this instance.
		/// </summary>
		private readonly PressureEngineNative m_engine = new PressureEngineNative();
		/// <summary>
		/// Fallback licence: TestLicensingInfo uses it only when m_licenseProvider is null, because
		/// a provider's active licence is fetched again at check time.
		/// </summary>
		protected License m_license;
		protected ILicenseProvider m_licenseProvider;
		private Guid m_computeTrackingId;
		private string m_licenseKey = string.Empty;
		protected EngineAdapter m_pressureEngine;
		private int m_parallelFireFlowCalculations;
		/// <summary>
		/// Feature name to value pairs. AddFeatureUserData writes through the indexer, so a
		/// repeated name overwrites the earlier value. CollectFeatureData returns this same
		/// dictionary, so a caller sees later additions.
		/// </summary>
		private readonly Dictionary<string, string> m_featureData = new Dictionary<string, string>();

		internal PressureEngineNative Engine { get { return m_engine; } }

		/// <summary>
		/// Null until Solver is first read or OpenHydraulicEngine runs. OpenHydraulicEngine always
		/// replaces it, so a reopen starts from a new solver object rather than the previous one's
		/// time.
		/// </summary>
		private PressureEngineSolver m_solver;

		/// <summary>The hydraulic solve of the open hydraulic engine (opened on first use).</summary>
		private PressureEngineSolver Solver { get { return m_solver ?? (m_solver = new PressureEngineSolver(m_engine)); } }

		protected EngineAdapter PressureEngine { get { return m_pressureEngine; } }

		/// <summary>
		/// Open and Run take untyped positional arguments that each subclass casts by position;
		/// DomainEngineAdapterImplBase.Open reads positions 0, 1, 2 and 5, so a shorter array fails
		/// there.
		/// </summary>
		public abstract void Open(params object[] @params);

		public abstract void Run(params object[] @params);

		public void SetPressureEngine(EngineAdapter pressureEngine) { m_pressureEngine = pressureEngine; }

		/// <summary>
		/// With a provider, the provider's active licence replaces m_license. With a null provider,
		/// the licence set earlier is kept and the provider field becomes null, so later checks
		/// fall back to m_license.
		/// </summary>
		public void SetLicensingInfo(ILicenseProvider licenseProvider, Guid computeTrackingId)
		{
			m_licenseProvider = licenseProvider;
			m_license = licenseProvider != null ? licenseProvider.GetActiveLicense() : m_license;
			m_computeTrackingId = computeTrackingId;
		}

		/// <summary>
		/// Sets the licence directly but leaves any provider in place. TestLicensingInfo still
		/// prefers the provider's licence, so this one counts only while the provider is null.
		/// </summary>
		public void SetLicensingInfo(License license, Guid computeTrackingId)
		{
			m_license = license;
			m_computeTrackingId = computeTrackingId;
		}

		public void SetLicenseKey(string licenseKey) { m_licenseKey = licenseKey; }

		public void SetEngineGlobalUserOptions(int parallelFireFlowCalculations) { m_parallelFireFlowCalculations = parallelFireFlowCalculations; }

		/// <summary>
		/// A nonzero engine code is the engine's failure: it ends the run with the engine's message
		/// (the pressure engine's message keys are 41000 plus the engine's code).
		/// </summary>
		protected void TestEngineErrorCode(int errorCode)
		{
			// Example: engine code 208, which DomainEngineAdapterImplBase returns for a link that
			// names an unloaded node, becomes message key 41208 with map id 41208, owned by
			// ValidationOwnerId. Code 0 returns with no effect. Negative codes are not excluded,
			// so -5 would become key 40995.
			if (errorCode != 0)
				throw new EngineFatalErrorException(CreateErrorUserNotification(ValidationOwnerId, (MessageKeys)(41000 + errorCode), 41000 + errorCode));
		}

		/// <summary>
		/// The licence must allow analysis, and a pipe count within its size.
		/// </summary>
		protected void TestLicensingInfo(int pipeCount, int calculationType)
		{
			// The licence is read when the check runs, so a provider whose active licence changed
			// after SetLicensingInfo is still honoured.
			License license = m_licenseProvider != null ? m_licenseProvider.GetActiveLicense() : m_license;
			// A missing licence, or one without analysis, fails here before the size limit is
			// read.
			if (license == null || !license.IsAnalysisEnabled)
				throw new EngineFatalErrorException(CreateErrorUserNotification(ValidationOwnerId, MessageKeys.PressureEngineNotValidLicenseInPlace, (int)MessageKeys.PressureEngineNotValidLicenseInPlace));
			// A SizeEnabled of 0 or less sets no pipe limit. Example: with SizeEnabled 250, a
			// count of 251 pipes throws and a count of 250 passes.
			if (license.SizeEnabled > 0 && pipeCount > license.SizeEnabled)
				throw new EngineFatalErrorException(CreateErrorUserNotification(ValidationOwnerId, MessageKeys.PressureEnginePipeCountLicensedExceeded, (int)MessageKeys.PressureEnginePipeCountLicensedExceeded));
		}

		/// <summary>
		/// Subclasses build the notifications. TestEngineErrorCode and TestLicensingInfo put the
		/// error form into EngineFatalErrorException, which ends the current call.
		/// </summary>
		protected abstract IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId);

		protected abstract IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId);

		/// <summary>
		/// The loading members report isolated nodes, directed nodes left unjoined and bad element
		/// references through this.
		/// </summary>
		protected abstract void ValidationError(int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId);

		/// <summary>Opens an input file in the engine; the engine reads it.</summary>
		protected unsafe int ENopen(char* inputFile, char* reportFile, char* outputFile) { return Engine.Refuse("ENopen"); }

		/// <summary>Runs an input file straight through the engine.</summary>
		protected unsafe int ENwtrcne(char* inputFile, char* reportFile, char* outputFile) { return Engine.Refuse("ENwtrcne"); }

		/// <summary>
		/// The owner element id given to every notification raised by TestEngineErrorCode and
		/// TestLicensingInfo.
		/// </summary>
		protected abstract int ValidationOwnerId { get; }

		public virtual IDictionary<string, string> CollectFeatureData() { return m_featureData; }

		protected void AddFeatureUserData(string name, string value) { m_featureData[name] = value; }

		protected virtual void StartFeatureTracking() { }

		protected virtual void EndFeatureTracking() { }

		/// <summary>
		/// Being private protected, it can be overridden only by subclasses in this assembly. The
		/// base returns an empty array, not null.
		/// </summary>
		private protected virtual int[] GetAllowedProductIDs() { return new int[0]; }

		/// <summary>
		/// Cloning and freeing both act on the one engine instance.
		/// MakeGlobalVariablesCurrentOnThread has an empty body, so nothing in this class changes
		/// which state a thread works on.
		/// </summary>
		public IntPtr CreateGlobalVariablesClone() { return m_engine.CloneGlobals(); }

		public void FreeGlobalVariablesClone(IntPtr pVars) { m_engine.FreeGlobals(pVars); }

		public void MakeGlobalVariablesCurrentOnThread(IntPtr pVars) { }

		/// <summary>
		/// The thread count is stored as a model-wide engine value at index 0. It is separate from
		/// m_parallelFireFlowCalculations, which SetEngineGlobalUserOptions keeps.
		/// </summary>
		public void SetNumberOfFFThreads(int number) { m_engine.Set("FireFlowThreads", 0, number); }

		public virtual void SaveInputFile(string targetFile) { Engine.Call("SaveInputFile"); }
		public virtual void Close() { Engine.Call("Close"); }
		/// <summary>
		/// The model-wide timing and report values live at index 0 of the engine. A setter and its
		/// getter use the same engine name. SimulationStartTime and IsReportTimeStep have no
		/// setter, so they show only what the engine holds.
		/// </summary>
		public virtual int Version { get { return Engine.Get<int>("Version", 0); } }
		public virtual int SimulationDuration { get { return Engine.Get<int>("SimulationDuration", 0); } set { Engine.Set("SimulationDuration", 0, value); } }
		public virtual int SimulationStartTime { get { return Engine.Get<int>("SimulationStartTime", 0); } }
		public virtual int HydraulicTimeStep { get { return Engine.Get<int>("HydraulicTimeStep", 0); } set { Engine.Set("HydraulicTimeStep", 0, value); } }
		public virtual int WaterQualityTimeStep { get { return Engine.Get<int>("WaterQualityTimeStep", 0); } set { Engine.Set("WaterQualityTimeStep", 0, value); } }
		public virtual int PatternStartTime { get { return Engine.Get<int>("PatternStartTime", 0); } set { Engine.Set("PatternStartTime", 0, value); } }
		public virtual int PatternTimeStep { get { return Engine.Get<int>("PatternTimeStep", 0); } set { Engine.Set("PatternTimeStep", 0, value); } }
		public virtual int ReportStartTime { get { return Engine.Get<int>("ReportStartTime", 0); } set { Engine.Set("ReportStartTime", 0, value); } }
		public virtual int ReportTimeStep { get { return Engine.Get<int>("ReportTimeStep", 0); } set { Engine.Set("ReportTimeStep", 0, value); } }
		public virtual int Periods { get { return Engine.Get<int>("Periods", 0); } set { Engine.Set("Periods", 0, value); } }
		public virtual PressureEngineTimeStatisticsFlag StatisticsFlag { get { return Engine.Get<PressureEngineTimeStatisticsFlag>("StatisticsFlag", 0); } set { Engine.Set("StatisticsFlag", 0, value); } }
		public virtual bool IsReportTimeStep { get { return Engine.Get<bool>("IsReportTimeStep", 0); } }
		public virtual void AddOperationalTimeStep(int timeFromStart) { Engine.Call("AddOperationalTimeStep"); }
		/// <summary>
		/// Returns what the current solver reports as the next step, creating the solver if none
		/// exists yet. SolveHydraulicEngine stops once this is 0 or less.
		/// </summary>
		public virtual int GetNextHydraulicTimeStep() { return Solver.NextStep(); }
		/// <summary>
		/// Always builds a new solver over the shared engine, discarding the previous solver and
		/// its time.
		/// </summary>
		public virtual void OpenHydraulicEngine() { m_solver = new PressureEngineSolver(m_engine); }
		public virtual void CloseHydraulicEngine() { Engine.Call("CloseHydraulicEngine"); }
		/// <summary>
		/// Runs the same step as the overload without arguments and then always writes true. A
		/// failed solve throws from TestEngineErrorCode before *isBalanced is written, so the flag
		/// is never set to false here. The caller must pass a valid pointer.
		/// </summary>
		public virtual unsafe int RunSingleHydraulicTimeStep(bool* isBalanced) { int time = RunSingleHydraulicTimeStep(); *isBalanced = true; return time; }
		/// <summary>
		/// Solves at the solver's current time. A nonzero code from SolveStep throws; otherwise the
		/// solver's Time, read after the step, is returned.
		/// </summary>
		public virtual int RunSingleHydraulicTimeStep() { TestEngineErrorCode(Solver.SolveStep()); return Solver.Time; }
		public virtual int RunSingleHydraulicTimeStepEx() { return RunSingleHydraulicTimeStep(); }
		/// <summary>
		/// The flag arguments of the three initialisers are not read. Each one calls
		/// Solver.Initialize and throws on a nonzero code.
		/// </summary>
		public virtual void InitializeHydraulicEngine(short saveFlag) { TestEngineErrorCode(Solver.Initialize()); }
		public virtual void InitializeHydraulicsOnly() { TestEngineErrorCode(Solver.Initialize()); }
		public virtual void InitializeHydraulicEngineEx(short resetStatistics, short initializeFlows, short saveHydraulics) { TestEngineErrorCode(Solver.Initialize()); }
		/// <summary>
		/// Initialises once, then steps until the solver reports no next step. The do-while always
		/// runs at least one solve. Example: if NextStep returns 3600, 3600 and then 0, the loop
		/// runs three solves and exits.
		/// </summary>
		public virtual void SolveHydraulicEngine() { InitializeHydraulicsOnly(); do { RunSingleHydraulicTimeStep(); } while (GetNextHydraulicTimeStep() > 0); }
		/// <summary>
		/// Refused work comes back from Engine.Refuse as an engine code and becomes a fatal error
		/// in TestEngineErrorCode unless that code is 0. The flushing, water-quality and fire-flow
		/// runs below go the same way.
		/// </summary>
		public virtual void SaveHydraulicEngine() { TestEngineErrorCode(Engine.Refuse("SaveHydraulicEngine")); }
		public virtual void UseIntermediateOutputFile(string OutputFileName) { Engine.Call("UseIntermediateOutputFile"); }
		public virtual void SaveIntermediateOutputFile(string OutputFileName) { Engine.Call("SaveIntermediateOutputFile"); }
		public virtual void SetBaselineMaximumVelocities(System.Collections.IDictionary baselineMaximumVelocities) { Engine.Call("SetBaselineMaximumVelocities"); }
		public virtual void OpenFlushingEngine() { TestEngineErrorCode(Engine.Refuse("OpenFlushingEngine")); }
		public virtual void CloseFlushingEngine() { Engine.Call("CloseFlushingEngine"); }
		public virtual void InitializeFlushingEngine() { TestEngineErrorCode(Engine.Refuse("InitializeFlushingEngine")); }
		/// <summary>
		/// The return after TestEngineErrorCode is reached only when the code was 0, and it then
		/// returns 0.
		/// </summary>
		public virtual int GetNextFlushingEvent() { TestEngineErrorCode(Engine.Refuse("GetNextFlushingEvent")); return default(int); }
		public virtual int RunSingleFlushingEvent() { TestEngineErrorCode(Engine.Refuse("RunSingleFlushingEvent")); return default(int); }
		public virtual void SolveFlushingEngine() { TestEngineErrorCode(Engine.Refuse("SolveFlushingEngine")); }
		public virtual int NumberOfFlushingEvents { get { return Engine.Get<int>("NumberOfFlushingEvents", 0); } }
		public virtual int GetNextWaterQualityTimeStep() { TestEngineErrorCode(Engine.Refuse("GetNextWaterQualityTimeStep")); return default(int); }
		public virtual void OpenWaterQualityEngine() { TestEngineErrorCode(Engine.Refuse("OpenWaterQualityEngine")); }
		public virtual void CloseWaterQualityEngine() { Engine.Call("CloseWaterQualityEngine"); }
		public virtual int RunSingleWaterQualityTimeStep() { TestEngineErrorCode(Engine.Refuse("RunSingleWaterQualityTimeStep")); return default(int); }
		public virtual void InitializeWaterQualityEngine(short saveFlag) { TestEngineErrorCode(Engine.Refuse("InitializeWaterQualityEngine")); }
		public virtual void SolveWaterQualityEngine() { TestEngineErrorCode(Engine.Refuse("SolveWaterQualityEngine")); }
		public virtual int GetNextFireFlowNode() { TestEngineErrorCode(Engine.Refuse("GetNextFireFlowNode")); return default(int); }
		public virtual void OpenFireFlowEngine() { TestEngineErrorCode(Engine.Refuse("OpenFireFlowEngine")); }
		public virtual void CloseFireFlowEngine() { Engine.Call("CloseFireFlowEngine"); }
		public virtual void InitializeFireFlowEngine() { TestEngineErrorCode(Engine.Refuse("InitializeFireFlowEngine")); }
		public virtual void RunSingleFireFlowNode(int nodeIndex) { TestEngineErrorCode(Engine.Refuse("RunSingleFireFlowNode")); }
		public virtual int RunSingleFireFlowNode() { TestEngineErrorCode(Engine.Refuse("RunSingleFireFlowNode")); return default(int); }
		public virtual void SolveFireFlowEngine() { TestEngineErrorCode(Engine.Refuse("SolveFireFlowEngine")); }
		/// <summary>
		/// Reads an int array held by the engine under this name at index 0.
		/// </summary>
		public virtual int[] GetFireFlowNodeIndices() { return Engine.Get<int[]>("GetFireFlowNodeIndices", 0); }
		public virtual int NumberOfFireFlowNodes { get { return Engine.Get<int>("NumberOfFireFlowNodes", 0); } }
		public virtual unsafe int GetNodeIndex(sbyte* Label) { Engine.Call("GetNodeIndex"); return default(int); }
		/// <summary>
		/// Looks up the label in the engine. The loading code labels each node with its element ID
		/// as invariant text, so element 1520 loaded third has index 3 and label "1520". The sbyte*
		/// overload above returns 0 instead.
		/// </summary>
		public virtual int GetNodeIndex(string Label) { return Engine.NodeIndex(Label); }
		public virtual unsafe void GetNodeLabel(int Index, sbyte* labelStr) { Engine.Call("GetNodeLabel"); }
		/// <summary>
		/// The label stored at AddNode time for this index, which is the element ID as text.
		/// </summary>
		public virtual string GetNodeLabel(int Index) { return Engine.Get<string>("GetNodeLabel", Index); }
		public virtual PressureEngineNodeType NodeType(int Index) { return Engine.Get<PressureEngineNodeType>("NodeType", Index); }
		/// <summary>
		/// Setter and getter pairs use the same engine name for the same index, so the loading
		/// code's SetNodeElevation and this pair address one value.
		/// </summary>
		public virtual void Elevation(int Index, double newVal) { Engine.Set("Elevation", Index, newVal); }
		public virtual double Elevation(int Index) { return Engine.Get<double>("Elevation", Index); }
		/// <summary>
		/// LoadNodeDemandBasic reads this slot and writes back the sum, so calling this setter
		/// replaces all the demands loaded for the node. Example: two loaded demands of 2.0 and 3.5
		/// give 5.5, and BaseDemand(i, 1.0) leaves 1.0.
		/// </summary>
		public virtual void BaseDemand(int Index, double newVal) { Engine.Set("BaseDemand", Index, newVal); }
		public virtual double BaseDemand(int Index) { return Engine.Get<double>("BaseDemand", Index); }
		/// <summary>
		/// Pattern indexes follow LoadPatternIndex: the n-th IdahoPattern in the model is index n,
		/// and 0 is the constant pattern.
		/// </summary>
		public virtual void DemandPatternIndex(int Index, int newVal) { Engine.Set("DemandPatternIndex", Index, newVal); }
		public virtual int DemandPatternIndex(int Index) { return Engine.Get<int>("DemandPatternIndex", Index); }
		public virtual void EmitterCoefficient(int Index, double newVal) { Engine.Set("EmitterCoefficient", Index, newVal); }
		public virtual double EmitterCoefficient(int Index) { return Engine.Get<double>("EmitterCoefficient", Index); }
		public virtual void EmitterFlow(int Index, double newVal) { Engine.Set("EmitterFlow", Index, newVal); }
		public virtual double EmitterFlow(int Index) { return Engine.Get<double>("EmitterFlow", Index); }
		public virtual void InsertFixedDemand(int Index, double demandValue, [MarshalAs(UnmanagedType.U1)] bool deletePreviouslyInserted) { Engine.Call("InsertFixedDemand"); }
		public virtual void DeleteInsertedDemands(int Index) { Engine.Call("DeleteInsertedDemands"); }
		public virtual void InitialWaterQuality(int Index, double newVal) { Engine.Set("InitialWaterQuality", Index, newVal); }
		public virtual double InitialWaterQuality(int Index) { return Engine.Get<double>("InitialWaterQuality", Index); }
		public virtual void SourceWaterQuality(int Index, double newVal) { Engine.Set("SourceWaterQuality", Index, newVal); }
		public virtual double SourceWaterQuality(int Index) { return Engine.Get<double>("SourceWaterQuality", Index); }
		public virtual void SourcePatternIndex(int Index, int newVal) { Engine.Set("SourcePatternIndex", Index, newVal); }
		public virtual int SourcePatternIndex(int Index) { return Engine.Get<int>("SourcePatternIndex", Index); }
		public virtual void SourceType(int Index, PressureEngineSourceType newVal) { Engine.Set("SourceType", Index, newVal); }
		public virtual PressureEngineSourceType SourceType(int Index) { return Engine.Get<PressureEngineSourceType>("SourceType", Index); }
		public virtual void InitialTankLevel(int Index, double newVal) { Engine.Set("InitialTankLevel", Index, newVal); }
		public virtual double InitialTankLevel(int Index) { return Engine.Get<double>("InitialTankLevel", Index); }
		public virtual void InitialTankRENDATIA(int Index, double newVal) { Engine.Set("InitialTankRENDATIA", Index, newVal); }
		public virtual double InitialTankRENDATIA(int Index) { return Engine.Get<double>("InitialTankRENDATIA", Index); }
		public virtual double InitialTankVolume(int Index) { return Engine.Get<double>("InitialTankVolume", Index); }
		public virtual void TankMixingModel(int Index, PressureEngineMixingModelType newVal) { Engine.Set("TankMixingModel", Index, newVal); }
		public virtual PressureEngineMixingModelType TankMixingModel(int Index) { return Engine.Get<PressureEngineMixingModelType>("TankMixingModel", Index); }
		public virtual double TankMixingZoneVolume(int Index) { return Engine.Get<double>("TankMixingZoneVolume", Index); }
		public virtual void TankDiameter(int Index, double newVal) { Engine.Set("TankDiameter", Index, newVal); }
		public virtual double TankDiameter(int Index) { return Engine.Get<double>("TankDiameter", Index); }
		public virtual void TankMinimumVolume(int Index, double newVal) { Engine.Set("TankMinimumVolume", Index, newVal); }
		public virtual double TankMinimumVolume(int Index) { return Engine.Get<double>("TankMinimumVolume", Index); }
		public virtual int TankVolumeCurve(int Index) { return Engine.Get<int>("TankVolumeCurve", Index); }
		public virtual void TankMinimumLevel(int Index, double newVal) { Engine.Set("TankMinimumLevel", Index, newVal); }
		public virtual double TankMinimumLevel(int Index) { return Engine.Get<double>("TankMinimumLevel", Index); }
		public virtual void TankMaximumLevel(int Index, double newVal) { Engine.Set("TankMaximumLevel", Index, newVal); }
		public virtual double TankMaximumLevel(int Index) { return Engine.Get<double>("TankMaximumLevel", Index); }
		public virtual void TankMixingFraction(int Index, double newVal) { Engine.Set("TankMixingFraction", Index, newVal); }
		public virtual double TankMixingFraction(int Index) { return Engine.Get<double>("TankMixingFraction", Index); }
		public virtual void TankBulkCoefficient(int Index, double newVal) { Engine.Set("TankBulkCoefficient", Index, newVal); }
		public virtual double TankBulkCoefficient(int Index) { return Engine.Get<double>("TankBulkCoefficient", Index); }
		public virtual double TankLevel(int Index) { return Engine.Get<double>("TankLevel", Index); }
		public virtual double TankRENDATIA(int Index) { return Engine.Get<double>("TankRENDATIA", Index); }
		public virtual double TankVolume(int Index) { return Engine.Get<double>("TankVolume", Index); }
		/// <summary>
		/// Solve results have no setters; they are what the engine holds for the index after the
		/// last step.
		/// </summary>
		public virtual double ActualDemand(int Index) { return Engine.Get<double>("ActualDemand", Index); }
		public virtual double TotalHead(int Index) { return Engine.Get<double>("TotalHead", Index); }
		public virtual double Pressure(int Index) { return Engine.Get<double>("Pressure", Index); }
		public virtual double WaterQuality(int Index) { return Engine.Get<double>("WaterQuality", Index); }
		public virtual double SourceMass(int Index) { return Engine.Get<double>("SourceMass", Index); }
		public virtual EngineCalculationFlags GetCalculationFlagForNode(int nodeIndex) { Engine.Call("GetCalculationFlagForNode"); return default(EngineCalculationFlags); }
		public virtual unsafe int GetNodeIndexSafe(sbyte* Label) { Engine.Call("GetNodeIndexSafe"); return default(int); }
		/// <summary>
		/// Resolves labels the same way as GetNodeIndex(string), through Engine.NodeIndex.
		/// </summary>
		public virtual int GetNodeIndexSafe(string Label) { return Engine.NodeIndex(Label); }
		public virtual int[] GetNodeIndexes(int elementType, int count) { Engine.Call("GetNodeIndexes"); return default(int[]); }
		public virtual float[] BaseDemands(int[] Indexes, int count) { Engine.Call("BaseDemands"); return default(float[]); }
		public virtual void BaseDemands(int[] Indexes, float[] newVals, int count) { Engine.Call("BaseDemands"); }
		public virtual float[] Demands(int[] Indexes, int count) { Engine.Call("Demands"); return default(float[]); }
		public virtual float[] Pressures(int[] Indexes, int count) { Engine.Call("Pressures"); return default(float[]); }
		public virtual float[] Qualities(int[] Indexes, int count) { Engine.Call("Qualities"); return default(float[]); }
		public virtual float[] TankLevels(int[] Indexes, int count) { Engine.Call("TankLevels"); return default(float[]); }
		public virtual void TankLevels(int[] Indexes, float[] newVals, int count) { Engine.Call("TankLevels"); }
		public virtual float[] TankVolumes(int[] Indexes, int count) { Engine.Call("TankVolumes"); return default(float[]); }
		public virtual float[] TotalHeads(int[] Indexes, int count) { Engine.Call("TotalHeads"); return default(float[]); }
		public virtual unsafe int GetLinkIndex(sbyte* Label) { Engine.Call("GetLinkIndex"); return default(int); }
		/// <summary>
		/// Links are labelled by LoadLinkIDsBasic with their element IDs as text, numbered from 1
		/// in load order, so this resolves an element ID string to its engine link index.
		/// </summary>
		public virtual int GetLinkIndex(string Label) { return Engine.LinkIndex(Label); }
		public virtual unsafe void GetLinkLabel(int Index, sbyte* labelStr) { Engine.Call("GetLinkLabel"); }
		public virtual string GetLinkLabel(int Index) { return Engine.Get<string>("GetLinkLabel", Index); }
		/// <summary>
		/// Written at load as a pipe by SetPipePhysical, as a pump by LoadPumpPhysical and as a PSV
		/// for the hidden air-valve valves.
		/// </summary>
		public virtual PressureEngineLinkType LinkType(int Index) { return Engine.Get<PressureEngineLinkType>("LinkType", Index); }
		/// <summary>
		/// Returns the engine node indexes that LoadLinkEnds wrote, not element IDs. Example: a
		/// pipe loaded as link 5 between node indexes 2 and 7 gives StartNodeIndex 2 and
		/// StopNodeIndex 7. CheckForOrphanedNodesBasic reads the same two values.
		/// </summary>
		public virtual void GetEndNodeIndexes(int LinkIndex, ref int StartNodeIndex, ref int StopNodeIndex) { StartNodeIndex = Engine.Get<int>("StartNode", LinkIndex); StopNodeIndex = Engine.Get<int>("StopNode", LinkIndex); }
		/// <summary>
		/// SetPipePhysical writes Diameter, Length, Roughness and MinorLossCoefficient together.
		/// The hidden air-valve pipes get 1.0, 0.01, 150.0 and 0.0.
		/// </summary>
		public virtual void Diameter(int Index, double newVal) { Engine.Set("Diameter", Index, newVal); }
		public virtual double Diameter(int Index) { return Engine.Get<double>("Diameter", Index); }
		public virtual void Length(int Index, double newVal) { Engine.Set("Length", Index, newVal); }
		public virtual double Length(int Index) { return Engine.Get<double>("Length", Index); }
		public virtual void Roughness(int Index, double newVal) { Engine.Set("Roughness", Index, newVal); }
		public virtual double Roughness(int Index) { return Engine.Get<double>("Roughness", Index); }
		public virtual void MinorLossCoefficient(int Index, double newVal) { Engine.Set("MinorLossCoefficient", Index, newVal); }
		public virtual double MinorLossCoefficient(int Index) { return Engine.Get<double>("MinorLossCoefficient", Index); }
		/// <summary>
		/// Pumps get LinkStatusOpen here at load. InitialStatusF below is a separate engine value.
		/// </summary>
		public virtual void InitialStatus(int Index, PressureEngineLinkStatus newVal) { Engine.Set("InitialStatus", Index, newVal); }
		public virtual PressureEngineLinkStatus InitialStatus(int Index) { return Engine.Get<PressureEngineLinkStatus>("InitialStatus", Index); }
		/// <summary>
		/// The hidden air-valve PSVs are given 0.0 here.
		/// </summary>
		public virtual void InitialSetting(int Index, double newVal) { Engine.Set("InitialSetting", Index, newVal); }
		public virtual double InitialSetting(int Index) { return Engine.Get<double>("InitialSetting", Index); }
		public virtual void BulkReactionRate(int Index, double newVal) { Engine.Set("BulkReactionRate", Index, newVal); }
		public virtual double BulkReactionRate(int Index) { return Engine.Get<double>("BulkReactionRate", Index); }
		public virtual void WallReactionRate(int Index, double newVal) { Engine.Set("WallReactionRate", Index, newVal); }
		public virtual double WallReactionRate(int Index) { return Engine.Get<double>("WallReactionRate", Index); }
		public virtual double Flow(int Index) { return Engine.Get<double>("Flow", Index); }
		public virtual double Velocity(int Index) { return Engine.Get<double>("Velocity", Index); }
		public virtual double Headloss(int Index) { return Engine.Get<double>("Headloss", Index); }
		/// <summary>
		/// The two setters, one taking a double and one taking an enum, write the same engine name.
		/// The getter asks for a double whichever setter was used.
		/// </summary>
		public virtual void Status(int Index, double newVal) { Engine.Set("Status", Index, newVal); }
		public virtual void Status(int Index, PressureEngineLinkStatus newVal) { Engine.Set("Status", Index, newVal); }
		public virtual double Status(int Index) { return Engine.Get<double>("Status", Index); }
		public virtual void Setting(int Index, double newVal) { Engine.Set("Setting", Index, newVal); }
		public virtual double Setting(int Index) { return Engine.Get<double>("Setting", Index); }
		public virtual double PumpEnergy(int Index) { return Engine.Get<double>("PumpEnergy", Index); }
		public virtual void InitialStatusF(int Index, double newVal) { Engine.Set("InitialStatusF", Index, newVal); }
		public virtual double InitialStatusF(int Index) { return Engine.Get<double>("InitialStatusF", Index); }
		public virtual double PumpEnergyCost(int Index) { return Engine.Get<double>("PumpEnergyCost", Index); }
		public virtual EngineCalculationFlags GetCalculationFlagForLink(int linkIndex) { Engine.Call("GetCalculationFlagForLink"); return default(EngineCalculationFlags); }
		public virtual unsafe int GetLinkIndexSafe(sbyte* Label) { Engine.Call("GetLinkIndexSafe"); return default(int); }
		public virtual int GetLinkIndexSafe(string Label) { return Engine.LinkIndex(Label); }
		public virtual int[] GetLinkIndexes(int elementType, int linkCount) { Engine.Call("GetLinkIndexes"); return default(int[]); }
		public virtual void TCVRelativeClosure(int Index, double newVal) { Engine.Set("TCVRelativeClosure", Index, newVal); }
		public virtual void TCVInitialRelativeClosure(int Index, double newVal) { Engine.Set("TCVInitialRelativeClosure", Index, newVal); }
		public virtual void Roughnesses(int[] Indexes, float[] newVals, int count) { Engine.Call("Roughnesses"); }
		public virtual float[] Settings(int[] Indexes, int count) { Engine.Call("Settings"); return default(float[]); }
		public virtual void Settings(int[] Indexes, float[] newVals, int count) { Engine.Call("Settings"); }
		public virtual void InitialStatusesF(int[] Indexes, float[] newVals, int count) { Engine.Call("InitialStatusesF"); }
		public virtual float[] Headlosses(int[] Indexes, int count) { Engine.Call("Headlosses"); return default(float[]); }
		public virtual float[] MinorLosses(int[] Indexes, int count) { Engine.Call("MinorLosses"); return default(float[]); }
		public virtual float[] TotalFlows(int[] Indexes, int count) { Engine.Call("TotalFlows"); return default(float[]); }
		public virtual float[] Velocities(int[] Indexes, int count) { Engine.Call("Velocities"); return default(float[]); }
		public virtual void DisableVariableSpeedPump(int Index) { Engine.Call("DisableVariableSpeedPump"); }
		public virtual void EnableVariableSpeedPump(int Index) { Engine.Call("EnableVariableSpeedPump"); }
		public virtual int GetFirstPumpLinkIndex() { return Engine.Get<int>("GetFirstPumpLinkIndex", 0); }
		public virtual int GetLastPumpLinkIndex() { return Engine.Get<int>("GetLastPumpLinkIndex", 0); }
		public virtual void ResetHeadPattern(int Index) { Engine.Call("ResetHeadPattern"); }
		public virtual void RestoreHeadPattern(int Index) { Engine.Call("RestoreHeadPattern"); }
		/// <summary>
		/// LoadLiquidProperties sets this from the calculation options. InitializeManifestConstants
		/// reads it afterwards, so the liquid properties must be loaded first for the constant to
		/// use them.
		/// </summary>
		public virtual double SpecificGravity { get { return Engine.Get<double>("SpecificGravity", 0); } set { Engine.Set("SpecificGravity", 0, value); } }
		public virtual int NumberOfTrials { get { return Engine.Get<int>("NumberOfTrials", 0); } set { Engine.Set("NumberOfTrials", 0, value); } }
		public virtual double Accuracy { get { return Engine.Get<double>("Accuracy", 0); } set { Engine.Set("Accuracy", 0, value); } }
		public virtual double Tolerance { get { return Engine.Get<double>("Tolerance", 0); } set { Engine.Set("Tolerance", 0, value); } }
		public virtual double EmitterExponent { get { return Engine.Get<double>("EmitterExponent", 0); } set { Engine.Set("EmitterExponent", 0, value); } }
		public virtual double DemandMultiplier { get { return Engine.Get<double>("DemandMultiplier", 0); } set { Engine.Set("DemandMultiplier", 0, value); } }
		public virtual PressureEngineFlowUnit FlowUnit { get { return Engine.Get<PressureEngineFlowUnit>("FlowUnit", 0); } }
		public virtual void SetWaterQualityOptions(PressureEngineQualityAnalysisType Type, string ChemicalName, string ChemicalUnits, string TraceNodeLabel) { Engine.Call("SetWaterQualityOptions"); }
		public virtual PressureEngineQualityAnalysisType WaterQualityAnalysisType { get { return Engine.Get<PressureEngineQualityAnalysisType>("WaterQualityAnalysisType", 0); } }
		public virtual int TraceNodeIndex { get { return Engine.Get<int>("TraceNodeIndex", 0); } }
		public virtual double GlobalBulkOrder { get { return Engine.Get<double>("GlobalBulkOrder", 0); } set { Engine.Set("GlobalBulkOrder", 0, value); } }
		public virtual double GlobalWallOrder { get { return Engine.Get<double>("GlobalWallOrder", 0); } set { Engine.Set("GlobalWallOrder", 0, value); } }
		public virtual double GlobalBulkRate { get { return Engine.Get<double>("GlobalBulkRate", 0); } set { Engine.Set("GlobalBulkRate", 0, value); } }
		public virtual double GlobalWallRate { get { return Engine.Get<double>("GlobalWallRate", 0); } set { Engine.Set("GlobalWallRate", 0, value); } }
		public virtual double ConcentrationLimit { get { return Engine.Get<double>("ConcentrationLimit", 0); } set { Engine.Set("ConcentrationLimit", 0, value); } }
		public virtual void StatusReport(PressureEngineReportFlag newVal) { Engine.Call("StatusReport"); }
		public virtual void SetReport(string command) { Engine.Call("SetReport"); }
		public virtual void Report() { Engine.Call("Report"); }
		public virtual void WriteReportLine(string Line) { Engine.Call("WriteReportLine"); }
		public virtual void SetBinaryOutputReportingOptions([MarshalAs(UnmanagedType.U1)] bool calculationFlags, [MarshalAs(UnmanagedType.U1)] bool statusMessages, [MarshalAs(UnmanagedType.U1)] bool additionalTimeStepInformation) { Engine.Call("SetBinaryOutputReportingOptions"); }
		public virtual void GetControl(int Index, ref PressureEngineControlType pType, ref int pControlledLinkIndex, ref double pSetting, ref int pControllingNodeIndex, ref double pControlLevel) { Engine.Call("GetControl"); }
		public virtual void SetControl(int Index, PressureEngineControlType Type, int ControlledLinkIndex, double Setting, int ControllingNodeIndex, double ControlLevel) { Engine.Call("SetControl"); }
		public virtual void EnableSimpleControlsForLink(int Index) { Engine.Call("EnableSimpleControlsForLink"); }
		public virtual void DisableSimpleControlsForLink(int Index) { Engine.Call("DisableSimpleControlsForLink"); }
		public virtual void AddLinkToControlBlackList(int linkIndex, int timeFromStart, int duration) { Engine.Call("AddLinkToControlBlackList"); }
		public virtual void RemoveLinkFromControlBlackList(int linkIndex, int timeFromStart, int duration) { Engine.Call("RemoveLinkFromControlBlackList"); }
		public virtual int ControlBlackListCount { get { return Engine.Get<int>("ControlBlackListCount", 0); } }
		/// <summary>
		/// The counts come from the engine at index 0; this class keeps none of them.
		/// </summary>
		public virtual int NodeCount { get { return Engine.Get<int>("NodeCount", 0); } }
		public virtual int LinkCount { get { return Engine.Get<int>("LinkCount", 0); } }
		public virtual int TankCount { get { return Engine.Get<int>("TankCount", 0); } }
		public virtual int CurveCount { get { return Engine.Get<int>("CurveCount", 0); } }
		public virtual int ControlCount { get { return Engine.Get<int>("ControlCount", 0); } }
		public virtual int PatternCount { get { return Engine.Get<int>("PatternCount", 0); } }
		public virtual int PumpCount { get { return Engine.Get<int>("PumpCount", 0); } }
		public virtual int JunctionCount { get { return Engine.Get<int>("JunctionCount", 0); } }
		/// <summary>
		/// The label of the pattern at this index. The third IdahoPattern in the model's list is
		/// index 3.
		/// </summary>
		public virtual string GetPatternLabel(int Index) { return Engine.Get<string>("GetPatternLabel", Index); }
		public virtual int GetPatternIndex(string Label) { Engine.Call("GetPatternIndex"); return default(int); }
		public virtual void SetPatternValue(int Index, int TimePeriod, double newVal) { Engine.Call("SetPatternValue"); }
		public virtual double GetPatternValue(int Index, int TimePeriod) { Engine.Call("GetPatternValue"); return default(double); }
		public virtual int GetPatternLength(int Index) { return Engine.Get<int>("GetPatternLength", Index); }
		public virtual void SetPatternPoints(int Index, float[] newVals, int count) { Engine.Call("SetPatternPoints"); }
		public virtual void DisableDemandPatterns() { Engine.Call("DisableDemandPatterns"); }
		public virtual void EnableDemandPatterns() { Engine.Call("EnableDemandPatterns"); }
		public virtual void SetInitialConditionsSignalSkippedDueToBadQualityWarning() { Engine.Call("SetInitialConditionsSignalSkippedDueToBadQualityWarning"); }
		/// <summary>
		/// Written only by InitializeManifestConstants, as 0.4333 times the specific gravity, and
		/// there is no setter here. Example: specific gravity 1.05 gives 0.454965, and a gravity of
		/// 0 or less falls back to 1.0, giving 0.4333.
		/// </summary>
		public virtual double Constant_PSIperFT { get { return Engine.Get<double>("Constant_PSIperFT", 0); } }
		public virtual void SetDisconnectedNodesDemandAs0([MarshalAs(UnmanagedType.U1)] bool isCheck) { Engine.Call("SetDisconnectedNodesDemandAs0"); }
		/// <summary>
		/// Stays false unless a subclass sets it; nothing in this class writes it.
		/// </summary>
		protected bool m_hasPDDWithThresholdPressure;
		public virtual bool HasPDDWithThresholdPressure { get { return m_hasPDDWithThresholdPressure; } }
	}
}
