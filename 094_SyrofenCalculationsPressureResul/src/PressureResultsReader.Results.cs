/*
 * Manages one unmanaged EpaResultsFile block per reader and gates the results queries on it. Open
 * first releases any earlier block through Close, checks that the file exists, then allocates a
 * fresh block, sets it to the struct's default and keeps its address in m_pDataSource. Close frees
 * that block and nulls the pointer, and the finalizer calls Close so a reader nobody closed still
 * gives the memory back. IsValid needs a non-null pointer and a true answer from
 * Module1.EpaResultsFile__isResultsFile, and RequireResults turns a false IsValid into an
 * InvalidOperationException. The queries from
 * IsAdditionalTimeStepConvergenceInformationSectionPresent to the end call RequireResults as their
 * first step, so none of them reads its arguments while the reader is closed or the file is not
 * recognised.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
    // The reader's results queries. Each goes through the wrapped native results file; its native half
    // is a stand-in (see Native/EpaResultsFileNative.cs) that reads no engine results file, so a file
    // opened here is not valid and each query refuses with the reader's error.
    public unsafe partial class PressureResultsReader
    {
        /// <summary>
        /// The &amp;&amp; short-circuits, and the null test comes first, so the native check is
        /// never handed a null pointer, whether before the first Open or after Close.
        /// </summary>
        public bool IsValid { get { return m_pDataSource != null && Module1.EpaResultsFile__isResultsFile(m_pDataSource); } }

        /// <summary>
        /// Reopening releases the block held for the previous file before anything else happens. If
        /// the new file is missing, the exception comes after that release, which leaves the reader
        /// closed with m_pDataSource null and IsValid false.
        /// </summary>
        public void Open(string fileName)
        {
            Close();
            // File.Exists returns false rather than throwing for a null, empty or malformed path,
            // or one the process may not see. Each of those cases therefore ends here as a
            // FileNotFoundException carrying the given name.
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The pressure results file was not found.", fileName);
            // AllocHGlobal hands back uninitialised memory, so the next line writes a default
            // struct over it and m_fileHandle starts at 0 instead of at leftover bytes. With one
            // int field, sizeof(EpaResultsFile) is 4, so the block is 4 bytes long.
            m_pDataSource = (EpaResultsFile*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(EpaResultsFile)).ToPointer();
            *m_pDataSource = new EpaResultsFile();
        }

        /// <summary>
        /// Close can be called any number of times. The first call frees the block and nulls the
        /// pointer; later calls find null and free nothing, so the block is never freed twice.
        /// </summary>
        public void Close()
        {
            // m_pDataSource is the only owner of the block. Nulling it straight after the free
            // keeps IsValid from reaching the native check with a freed address.
            if (m_pDataSource != null)
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)m_pDataSource);
            m_pDataSource = null;
        }

        /// <summary>
        /// A reader that is dropped without Close keeps its block until the garbage collector
        /// finalizes it. Because Close tolerates null, a reader that was already closed finalizes
        /// with no effect.
        /// </summary>
        ~PressureResultsReader() { Close(); }

        /// <summary>
        /// IsValid is evaluated afresh on each call, so a reader closed between two queries fails
        /// on the next one. The exception type is the same for "never opened", "closed" and "not a
        /// results file"; only the message text covers all three.
        /// </summary>
        private void RequireResults()
        {
            if (!IsValid)
                throw new InvalidOperationException("The pressure results file is not open or is not a results file of the engine.");
        }

        /// <summary>
        /// The gate runs before timeStep or iteration is looked at. On a closed or unrecognised
        /// reader these calls therefore throw InvalidOperationException whatever indices are
        /// passed, including negative ones.
        /// </summary>
        public bool IsAdditionalTimeStepConvergenceInformationSectionPresent { get { RequireResults(); return default(bool); } }
        public int GetNumberOfIterationsForTimeStep(int timeStep) { RequireResults(); return default(int); }
        public double GetRelativeFlowChangeForIteration(int timeStep, int iteration) { RequireResults(); return default(double); }
        public double[] GetRelativeFlowChangesForAllIterations(int timeStep) { RequireResults(); return default(double[]); }
        /// <summary>
        /// The four node counters take no arguments. Their only precondition is the RequireResults
        /// check, so they throw InvalidOperationException under the same conditions as the indexed
        /// queries.
        /// </summary>
        public int NumberOfNodesComputed { get { RequireResults(); return default(int); } }
        public int NumberOfNodesSatisfied { get { RequireResults(); return default(int); } }
        public int NumberOfNodesFailedConstraints { get { RequireResults(); return default(int); } }
        public int NumberOfNodesFailedConvergence { get { RequireResults(); return default(int); } }
        /// <summary>
        /// These array properties run the gate on every get. A caller looping over
        /// StatusesForAllTimeSteps[i] inside a loop therefore repeats the check and the array fetch
        /// on each iteration; reading the property once into a local avoids that.
        /// </summary>
        public CalculationFlags[] StatusesForAllTimeSteps { get { RequireResults(); return default(CalculationFlags[]); } }
        public int[] NumberOfIterationsForAllTimeSteps { get { RequireResults(); return default(int[]); } }
        public double[] RelativeFlowChangesForAllTimeSteps { get { RequireResults(); return default(double[]); } }
        public CalculationFlags GetStatusForTimeStep(int timeStep) { RequireResults(); return default(CalculationFlags); }
        public double GetRelativeFlowChangeForTimeStep(int timeStep) { RequireResults(); return default(double); }
        /// <summary>
        /// The pump queries take a pumpId string, but it is not touched before RequireResults. A
        /// null or unknown pumpId on a closed reader yields InvalidOperationException, not an
        /// argument exception.
        /// </summary>
        public string[] PumpIDs { get { RequireResults(); return default(string[]); } }
        public double PeakEnergyUsage { get { RequireResults(); return default(double); } }
        public bool PumpIDExists(string pumpId) { RequireResults(); return default(bool); }
        public double GetUtilization(string pumpId) { RequireResults(); return default(double); }
        public double GetAverageEfficiency(string pumpId) { RequireResults(); return default(double); }
        public double GetAveragePowerPerVolume(string pumpId) { RequireResults(); return default(double); }
        public double GetAveragePower(string pumpId) { RequireResults(); return default(double); }
        public double GetPeakPower(string pumpId) { RequireResults(); return default(double); }
        public double GetAverageCostPerDay(string pumpId) { RequireResults(); return default(double); }
        /// <summary>
        /// NumberOfFileErrorCodes, AllFileErrorCodes and GetFileErrorCode(index) form one group.
        /// The index is not inspected before the gate.
        /// </summary>
        public int NumberOfFileErrorCodes { get { RequireResults(); return default(int); } }
        public int[] AllFileErrorCodes { get { RequireResults(); return default(int[]); } }
        public int GetFileErrorCode(int index) { RequireResults(); return default(int); }
        /// <summary>
        /// The fire-flow lookups are keyed by a node ID string, except FireFlowIDs and
        /// FireFlowIDExists, which name the set of fire-flow IDs themselves. The gate comes first
        /// here as well.
        /// </summary>
        public string[] FireFlowIDs { get { RequireResults(); return default(string[]); } }
        public bool FireFlowIDExists(string fireFlowId) { RequireResults(); return default(bool); }
        public int GetBalancedFlag(string nodeId) { RequireResults(); return default(int); }
        public int GetNumberOfIterations(string nodeId) { RequireResults(); return default(int); }
        public int GetSatisfiesConstraints(string nodeId) { RequireResults(); return default(int); }
        public string GetMinimumSystemJunction(string nodeId) { RequireResults(); return default(string); }
        public string GetMinimumZoneJunction(string nodeId) { RequireResults(); return default(string); }
        public double GetAvailableFireFlow(string nodeId) { RequireResults(); return default(double); }
        public double GetResidualPressure(string nodeId) { RequireResults(); return default(double); }
        public double GetMinimumZonePressure(string nodeId) { RequireResults(); return default(double); }
        public double GetMinimumSystemPressure(string nodeId) { RequireResults(); return default(double); }
        public double GetTotalAvailableFlow(string nodeId) { RequireResults(); return default(double); }
        public double GetTotalNeededFlow(string nodeId) { RequireResults(); return default(double); }
        public double GetTotalFlowUpperLimit(string nodeId) { RequireResults(); return default(double); }
        /// <summary>
        /// The out parameters are assigned only after RequireResults succeeds. If it throws, out
        /// passes by reference, so the caller's variables keep whatever values they held before the
        /// call.
        /// </summary>
        public void GetAllFireFlowResults(string nodeId, out int balancedFlag, out int iterations, out int success, out string minimumSystemJunction, out string minimumZoneJunction, out double availableFireFlow, out double residualPressure, out double minimumZonePressure, out double minimumSystemPressure, out double totalAvailableFlow, out double totalNeededFlow, out double fireFlowUpperLimit) { RequireResults(); balancedFlag = default; iterations = default; success = default; minimumSystemJunction = default; minimumZoneJunction = default; availableFireFlow = default; residualPressure = default; minimumZonePressure = default; minimumSystemPressure = default; totalAvailableFlow = default; totalNeededFlow = default; fireFlowUpperLimit = default; }
        /// <summary>
        /// These three single-value queries cover the same "total needed" quantities that
        /// GetAllFireFlowResultsEx adds to the bundle below.
        /// </summary>
        public string GetTotalNeededMinimumZoneJunction(string nodeId) { RequireResults(); return default(string); }
        public double GetTotalNeededResidualPressure(string nodeId) { RequireResults(); return default(double); }
        public double GetTotalNeededMinimumZonePressure(string nodeId) { RequireResults(); return default(double); }
        /// <summary>
        /// Compared with GetAllFireFlowResults, this overload inserts
        /// totalNeededMinimumZoneJunction after minimumZoneJunction, totalNeededResidualPressure
        /// after residualPressure and totalNeededMinimumZonePressure after minimumZonePressure.
        /// Callers passing arguments by position must follow this interleaved order rather than
        /// expect the new outputs at the end.
        /// </summary>
        public void GetAllFireFlowResultsEx(string nodeId, out int balancedFlag, out int iterations, out int success, out string minimumSystemJunction, out string minimumZoneJunction, out string totalNeededMinimumZoneJunction, out double availableFireFlow, out double residualPressure, out double totalNeededResidualPressure, out double minimumZonePressure, out double totalNeededMinimumZonePressure, out double minimumSystemPressure, out double totalAvailableFlow, out double totalNeededFlow, out double fireFlowUpperLimit) { RequireResults(); balancedFlag = default; iterations = default; success = default; minimumSystemJunction = default; minimumZoneJunction = default; totalNeededMinimumZoneJunction = default; availableFireFlow = default; residualPressure = default; totalNeededResidualPressure = default; minimumZonePressure = default; totalNeededMinimumZonePressure = default; minimumSystemPressure = default; totalAvailableFlow = default; totalNeededFlow = default; fireFlowUpperLimit = default; }
        /// <summary>
        /// These two queries match the two outputs that GetAllFireFlowResultsEx2 appends after
        /// fireFlowUpperLimit.
        /// </summary>
        public string GetMaxFireVelocityPipeID(string nodeId) { RequireResults(); return default(string); }
        public double GetMaxFireVelocityOfPipe(string nodeId) { RequireResults(); return default(double); }
        /// <summary>
        /// The parameter list is that of GetAllFireFlowResultsEx, with maxVelocityPipe and
        /// maxPipeVelocity appended last. As with the other bundles, no out value is written when
        /// the gate throws.
        /// </summary>
        public void GetAllFireFlowResultsEx2(string nodeId, out int balancedFlag, out int iterations, out int success, out string minimumSystemJunction, out string minimumZoneJunction, out string totalNeededMinimumZoneJunction, out double availableFireFlow, out double residualPressure, out double totalNeededResidualPressure, out double minimumZonePressure, out double totalNeededMinimumZonePressure, out double minimumSystemPressure, out double totalAvailableFlow, out double totalNeededFlow, out double fireFlowUpperLimit, out string maxVelocityPipe, out double maxPipeVelocity) { RequireResults(); balancedFlag = default; iterations = default; success = default; minimumSystemJunction = default; minimumZoneJunction = default; totalNeededMinimumZoneJunction = default; availableFireFlow = default; residualPressure = default; totalNeededResidualPressure = default; minimumZonePressure = default; totalNeededMinimumZonePressure = default; minimumSystemPressure = default; totalAvailableFlow = default; totalNeededFlow = default; fireFlowUpperLimit = default; maxVelocityPipe = default; maxPipeVelocity = default; }
        /// <summary>
        /// MagicNumber and Version are gated like everything else. A caller cannot read them to
        /// decide whether a file is a results file; IsValid is the only check that works on a
        /// closed or unrecognised reader.
        /// </summary>
        public int MagicNumber { get { RequireResults(); return default(int); } }
        public int Version { get { RequireResults(); return default(int); } }
        public float LiquidSpecificGravity { get { RequireResults(); return default(float); } }
        /// <summary>
        /// The element counts are plain ints, not lengths of arrays the reader hands out. Comparing
        /// them with NodeIDs.Length or LinkIDs.Length is up to the caller.
        /// </summary>
        public int NumberOfNodes { get { RequireResults(); return default(int); } }
        public int NumberOfReservoirsAndTanks { get { RequireResults(); return default(int); } }
        public int NumberOfValves { get { RequireResults(); return default(int); } }
        public int NumberOfPumps { get { RequireResults(); return default(int); } }
        public int NumberOfLinks { get { RequireResults(); return default(int); } }
        /// <summary>
        /// TimeStamp and StartDateTime come back as long values with no conversion here. Turning
        /// them into DateTime values is left to the caller.
        /// </summary>
        public long TimeStamp { get { RequireResults(); return default(long); } }
        public long StartDateTime { get { RequireResults(); return default(long); } }
        public int LoadStart { get { RequireResults(); return default(int); } }
        public int LoadStop { get { RequireResults(); return default(int); } }
        public int CalculationStart { get { RequireResults(); return default(int); } }
        public int CalculationStop { get { RequireResults(); return default(int); } }
        /// <summary>
        /// These seven string properties run the same gate. None of them takes arguments, so their
        /// only failure shown here is the InvalidOperationException from RequireResults.
        /// </summary>
        public string InputFileName { get { RequireResults(); return default(string); } }
        public string ProblemTitle1 { get { RequireResults(); return default(string); } }
        public string ProblemTitle2 { get { RequireResults(); return default(string); } }
        public string ProblemTitle3 { get { RequireResults(); return default(string); } }
        public string ReportFileName { get { RequireResults(); return default(string); } }
        public string ChemicalName { get { RequireResults(); return default(string); } }
        public string ChemicalConcentrationUnitsName { get { RequireResults(); return default(string); } }
        public int WarningFlag { get { RequireResults(); return default(int); } }
        /// <summary>
        /// The input-error queries come in two parallel forms. GetInputErrorCode(index) pairs with
        /// AllInputErrorCodes, and GetInputErrorElementID(index) pairs with
        /// AllInputErrorElementIDs. The index is not inspected before the gate.
        /// </summary>
        public int NumberOfInputErrorCodes { get { RequireResults(); return default(int); } }
        public int[] AllInputErrorCodes { get { RequireResults(); return default(int[]); } }
        public string[] AllInputErrorElementIDs { get { RequireResults(); return default(string[]); } }
        public int GetInputErrorCode(int index) { RequireResults(); return default(int); }
        public string GetInputErrorElementID(int index) { RequireResults(); return default(string); }
        /// <summary>
        /// The link ID queries start here. LinkIDExists, GetHeadNodeID, GetTailNodeID and
        /// LinkIndexFor all take the ID string and reach it only after RequireResults.
        /// </summary>
        public string[] LinkIDs { get { RequireResults(); return default(string[]); } }
        public double[] DiametersForAllLinks { get { RequireResults(); return default(double[]); } }
        public bool LinkIDExists(string linkId) { RequireResults(); return default(bool); }
        public string GetHeadNodeID(string linkId) { RequireResults(); return default(string); }
        public string GetTailNodeID(string linkId) { RequireResults(); return default(string); }
        /// <summary>
        /// This returns a plain int rather than a LinkTypes value. To view it as LinkTypes a caller
        /// casts it; for example, (LinkTypes)3 gives PRV. An int outside 0 to 10 still casts
        /// without error but matches no named member.
        /// </summary>
        public int GetLinkType(string linkId) { RequireResults(); return default(int); }
        public double GetLinkLength(string linkId) { RequireResults(); return default(double); }
        public double GetLinkDiameter(string linkId) { RequireResults(); return default(double); }
        public int LinkIndexFor(string linkId) { RequireResults(); return default(int); }
        /// <summary>
        /// The per-link statistics come in pairs: each value array (MinFlowsForAllLinks) has a
        /// matching int time array (TimesOfMinFlowForAllLinks). Callers pair them by position;
        /// nothing in this class ties the two together.
        /// </summary>
        public double[] MinFlowsForAllLinks { get { RequireResults(); return default(double[]); } }
        public double[] MaxFlowsForAllLinks { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinFlowForAllLinks { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxFlowForAllLinks { get { RequireResults(); return default(int[]); } }
        public double[] MinVelocitiesForAllLinks { get { RequireResults(); return default(double[]); } }
        public double[] MaxVelocitiesForAllLinks { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinVelocityForAllLinks { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxVelocityForAllLinks { get { RequireResults(); return default(int[]); } }
        /// <summary>
        /// The headloss, water-quality and setting statistics follow the same four-way pattern as
        /// flow and velocity: min values, max values, time of min, time of max.
        /// </summary>
        public double[] MinHeadlossesForAllLinks { get { RequireResults(); return default(double[]); } }
        public double[] MaxHeadlossesForAllLinks { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinHeadlossForAllLinks { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxHeadlossForAllLinks { get { RequireResults(); return default(int[]); } }
        public double[] MinAverageWaterQualitiesForAllLinks { get { RequireResults(); return default(double[]); } }
        public double[] MaxAverageWaterQualitiesForAllLinks { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinAverageWaterQualityForAllLinks { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxAverageWaterQualityForAllLinks { get { RequireResults(); return default(int[]); } }
        public double[] MinSettingsForAllLinks { get { RequireResults(); return default(double[]); } }
        public double[] MaxSettingsForAllLinks { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinSettingForAllLinks { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxSettingForAllLinks { get { RequireResults(); return default(int[]); } }
        /// <summary>
        /// These are the single-link forms of the arrays above, keyed by link ID instead of by
        /// position. Each runs its own gate, so fetching many links this way repeats the check per
        /// call.
        /// </summary>
        public double GetMinFlow(string linkId) { RequireResults(); return default(double); }
        public double GetMaxFlow(string linkId) { RequireResults(); return default(double); }
        public int GetTimeOfMinFlow(string linkId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxFlow(string linkId) { RequireResults(); return default(int); }
        public double GetMinVelocity(string linkId) { RequireResults(); return default(double); }
        public double GetMaxVelocity(string linkId) { RequireResults(); return default(double); }
        public int GetTimeOfMinVelocity(string linkId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxVelocity(string linkId) { RequireResults(); return default(int); }
        public double GetMinHeadloss(string linkId) { RequireResults(); return default(double); }
        public double GetMaxHeadloss(string linkId) { RequireResults(); return default(double); }
        public int GetTimeOfMinHeadloss(string linkId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxHeadloss(string linkId) { RequireResults(); return default(int); }
        public double GetMinAverageWaterQuality(string linkId) { RequireResults(); return default(double); }
        public double GetMaxAverageWaterQuality(string linkId) { RequireResults(); return default(double); }
        public int GetTimeOfMinAverageWaterQuality(string linkId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxAverageWaterQuality(string linkId) { RequireResults(); return default(int); }
        public double GetMinSetting(string linkId) { RequireResults(); return default(double); }
        public double GetMaxSetting(string linkId) { RequireResults(); return default(double); }
        public int GetTimeOfMinSetting(string linkId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxSetting(string linkId) { RequireResults(); return default(int); }
        /// <summary>
        /// Each link quantity comes as a triple: one link at one time step, all links at one time
        /// step (keyed by timeStep only), and one link over all time steps (keyed by linkId only).
        /// The same triple pattern repeats below for the other link quantities.
        /// </summary>
        public double GetFlow(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetFlowsForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetFlowsForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        public double GetVelocity(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetVelocitiesForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetVelocitiesForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        public double GetHeadloss(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetHeadlossesForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetHeadlossesForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        public double GetAverageWaterQuality(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetAverageWaterQualitiesForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetAverageWaterQualitiesForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        /// <summary>
        /// Status is exposed as a double, like the numeric link results, not as an enum. Callers
        /// comparing it must use the numeric values.
        /// </summary>
        public double GetStatus(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetStatusesForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetStatusesForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        public double GetSetting(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetSettingsForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetSettingsForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        public double GetReactionRate(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetReactionRatesForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetReactionRatesForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        public double GetFrictionFactor(string linkId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetFrictionFactorsForAllLinks(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetFrictionFactorsForAllTimeSteps(string linkId) { RequireResults(); return default(double[]); }
        /// <summary>
        /// The calculation-flag triple has the same shape as the numeric triples but returns
        /// CalculationFlags values. AreCalculationFlagsPresent is gated separately.
        /// </summary>
        public CalculationFlags GetCalculationFlagForLink(string linkId, int timeStep) { RequireResults(); return default(CalculationFlags); }
        public CalculationFlags[] GetCalculationFlagsForAllLinks(int timeStep) { RequireResults(); return default(CalculationFlags[]); }
        public CalculationFlags[] GetCalculationFlagsForLinkForAllTimeSteps(string linkId) { RequireResults(); return default(CalculationFlags[]); }
        /// <summary>
        /// One call gathers all nine per-link results for a single link and time step, in the order
        /// flow, velocity, headloss, waterQuality, status, setting, reactionRate, frictionFactor,
        /// calculationFlag. As above, no out value is assigned when the gate throws.
        /// </summary>
        public void GetAllLinkResults(string linkId, int timeStep, out double flow, out double velocity, out double headloss, out double waterQuality, out double status, out double setting, out double reactionRate, out double frictionFactor, out CalculationFlags calculationFlag) { RequireResults(); flow = default; velocity = default; headloss = default; waterQuality = default; status = default; setting = default; reactionRate = default; frictionFactor = default; calculationFlag = default; }
        /// <summary>
        /// Here the head and tail nodes come as int arrays over all links, whereas GetHeadNodeID
        /// and GetTailNodeID return string IDs for one link.
        /// </summary>
        public int[] HeadNodesForAllLinks { get { RequireResults(); return default(int[]); } }
        public int[] TailNodesForAllLinks { get { RequireResults(); return default(int[]); } }
        /// <summary>
        /// Node and tank IDs are separate sets with separate existence tests.
        /// GetCrossSectionAreaForTank takes a tank ID, while GetElevationForNode takes a node ID.
        /// </summary>
        public string[] NodeIDs { get { RequireResults(); return default(string[]); } }
        public string[] TankIDs { get { RequireResults(); return default(string[]); } }
        public bool NodeIDExists(string nodeId) { RequireResults(); return default(bool); }
        public bool TankIDExists(string tankId) { RequireResults(); return default(bool); }
        public double GetElevationForNode(string nodeId) { RequireResults(); return default(double); }
        public double GetCrossSectionAreaForTank(string tankId) { RequireResults(); return default(double); }
        /// <summary>
        /// NodeIndexFor and LinkIndexFor map an ID to an int index, which callers can use with the
        /// ForAllNodes and ForAllLinks arrays. The ID is read only after the gate.
        /// </summary>
        public int NodeIndexFor(string nodeId) { RequireResults(); return default(int); }
        /// <summary>
        /// The per-node statistics use the same value/time array pairing as the link statistics.
        /// They cover target demand, demand, head, pressure and water quality, each with min, max,
        /// time of min and time of max.
        /// </summary>
        public double[] MinTargetDemandsForAllNodes { get { RequireResults(); return default(double[]); } }
        public double[] MaxTargetDemandsForAllNodes { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinTargetDemandForAllNodes { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxTargetDemandForAllNodes { get { RequireResults(); return default(int[]); } }
        public double[] MinDemandsForAllNodes { get { RequireResults(); return default(double[]); } }
        public double[] MaxDemandsForAllNodes { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinDemandForAllNodes { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxDemandForAllNodes { get { RequireResults(); return default(int[]); } }
        public double[] MinHeadsForAllNodes { get { RequireResults(); return default(double[]); } }
        public double[] MaxHeadsForAllNodes { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinHeadForAllNodes { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxHeadForAllNodes { get { RequireResults(); return default(int[]); } }
        public double[] MinPressuresForAllNodes { get { RequireResults(); return default(double[]); } }
        public double[] MaxPressuresForAllNodes { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinPressureForAllNodes { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxPressureForAllNodes { get { RequireResults(); return default(int[]); } }
        public double[] MinWaterQualitiesForAllNodes { get { RequireResults(); return default(double[]); } }
        public double[] MaxWaterQualitiesForAllNodes { get { RequireResults(); return default(double[]); } }
        public int[] TimesOfMinWaterQualityForAllNodes { get { RequireResults(); return default(int[]); } }
        public int[] TimesOfMaxWaterQualityForAllNodes { get { RequireResults(); return default(int[]); } }
        /// <summary>
        /// These are the single-node forms of the node statistics arrays, keyed by node ID. Target
        /// demand has no single-node min or max query here, only the arrays.
        /// </summary>
        public double GetMinDemand(string nodeId) { RequireResults(); return default(double); }
        public double GetMaxDemand(string nodeId) { RequireResults(); return default(double); }
        public int GetTimeOfMinDemand(string nodeId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxDemand(string nodeId) { RequireResults(); return default(int); }
        public double GetMinHead(string nodeId) { RequireResults(); return default(double); }
        public double GetMaxHead(string nodeId) { RequireResults(); return default(double); }
        public int GetTimeOfMinHead(string nodeId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxHead(string nodeId) { RequireResults(); return default(int); }
        public double GetMinPressure(string nodeId) { RequireResults(); return default(double); }
        public double GetMaxPressure(string nodeId) { RequireResults(); return default(double); }
        public int GetTimeOfMinPressure(string nodeId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxPressure(string nodeId) { RequireResults(); return default(int); }
        public double GetMinWaterQuality(string nodeId) { RequireResults(); return default(double); }
        public double GetMaxWaterQuality(string nodeId) { RequireResults(); return default(double); }
        public int GetTimeOfMinWaterQuality(string nodeId) { RequireResults(); return default(int); }
        public int GetTimeOfMaxWaterQuality(string nodeId) { RequireResults(); return default(int); }
        /// <summary>
        /// The node time series use the link triple layout: one node at one step, all nodes at one
        /// step, or one node over all steps. The quantities are target demand, demand, pressure,
        /// hydraulic grade, water quality and calculation flags.
        /// </summary>
        public double GetTargetDemand(string nodeId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetTargetDemandsForAllNodes(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetTargetDemandsForAllTimeSteps(string nodeId) { RequireResults(); return default(double[]); }
        public double GetDemand(string nodeId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetDemandsForAllNodes(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetDemandsForAllTimeSteps(string nodeId) { RequireResults(); return default(double[]); }
        public double GetPressure(string nodeId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetPressuresForAllNodes(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetPressuresForAllTimeSteps(string nodeId) { RequireResults(); return default(double[]); }
        public double GetHydraulicGrade(string nodeId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetHydraulicGradesForAllNodes(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetHydraulicGradesForAllTimeSteps(string nodeId) { RequireResults(); return default(double[]); }
        public double GetWaterQuality(string nodeId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetWaterQualitiesForAllNodes(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetWaterQualitiesForAllTimeSteps(string nodeId) { RequireResults(); return default(double[]); }
        public CalculationFlags GetCalculationFlagForNode(string nodeId, int timeStep) { RequireResults(); return default(CalculationFlags); }
        public CalculationFlags[] GetCalculationFlagsForAllNodes(int timeStep) { RequireResults(); return default(CalculationFlags[]); }
        public CalculationFlags[] GetCalculationFlagsForNodeForAllTimeSteps(string nodeId) { RequireResults(); return default(CalculationFlags[]); }
        /// <summary>
        /// This bundles demand, hydraulicGrade, pressure, waterQuality and calculationFlags for one
        /// node and one time step.
        /// </summary>
        public void GetAllNodeResults(string nodeId, int timeStep, out double demand, out double hydraulicGrade, out double pressure, out double waterQuality, out CalculationFlags calculationFlags) { RequireResults(); demand = default; hydraulicGrade = default; pressure = default; waterQuality = default; calculationFlags = default; }
        /// <summary>
        /// This is the GetAllNodeResults layout with targetDemand inserted as the first out
        /// parameter, so positional callers switching to it must shift every later argument by one.
        /// </summary>
        public void GetAllNodeResults2(string nodeId, int timeStep, out double targetDemand, out double demand, out double hydraulicGrade, out double pressure, out double waterQuality, out CalculationFlags calculationFlags) { RequireResults(); targetDemand = default; demand = default; hydraulicGrade = default; pressure = default; waterQuality = default; calculationFlags = default; }
        /// <summary>
        /// The option and unit settings are returned as raw ints, with no mapping to named units in
        /// this class.
        /// </summary>
        public int WaterQualityOptions { get { RequireResults(); return default(int); } }
        public int FlowUnits { get { RequireResults(); return default(int); } }
        public int PressureUnits { get { RequireResults(); return default(int); } }
        public int TimeStatisticsFlag { get { RequireResults(); return default(int); } }
        /// <summary>
        /// The report timing properties are ints taken as they stand. TimeSteps gives the list of
        /// steps that timeStep arguments elsewhere are meant to come from.
        /// </summary>
        public int ReportStartTime { get { RequireResults(); return default(int); } }
        public int ReportTimeStep { get { RequireResults(); return default(int); } }
        public int SimulationDuration { get { RequireResults(); return default(int); } }
        public int NumberOfReportingPeriods { get { RequireResults(); return default(int); } }
        public int[] TimeSteps { get { RequireResults(); return default(int[]); } }
        /// <summary>
        /// This is itself a gated query. On a closed reader, asking whether flags are present
        /// throws rather than answering false.
        /// </summary>
        public bool AreCalculationFlagsPresent { get { RequireResults(); return default(bool); } }
        /// <summary>
        /// NPSH required and NPSH available each follow the triple layout, keyed by pump ID and
        /// time step, with the all-elements form taking only the time step.
        /// </summary>
        public double GetNPSHRequired(string pumpId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetNPSHRequiredForAllPumps(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetNPSHRequiredForAllTimeSteps(string pumpId) { RequireResults(); return default(double[]); }
        public double GetNPSHAvailable(string pumpId, int timeStep) { RequireResults(); return default(double); }
        public double[] GetNPSHAvailableForAllPumps(int timeStep) { RequireResults(); return default(double[]); }
        public double[] GetNPSHAvailableForAllTimeSteps(string pumpId) { RequireResults(); return default(double[]); }
        /// <summary>
        /// Each min/max pair comes back through two out parameters in one call. Neither is written
        /// if the gate throws.
        /// </summary>
        public void GetMinAndMaxTargetDemands(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxDemands(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxDiameters(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxElevations(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxFlows(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxHeadlosses(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxHGLs(out double min, out double max) { RequireResults(); min = default; max = default; }
        /// <summary>
        /// Water quality has separate network-wide ranges for links and for nodes, unlike the other
        /// quantities here, which have one range each.
        /// </summary>
        public void GetMinAndMaxLinkWaterQuality(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxNodeWaterQuality(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxPressures(out double min, out double max) { RequireResults(); min = default; max = default; }
        public void GetMinAndMaxVelocities(out double min, out double max) { RequireResults(); min = default; max = default; }
        /// <summary>
        /// Lengths is the last of the twelve range queries and behaves like the rest:
        /// RequireResults first, then both out values.
        /// </summary>
        public void GetMinAndMaxLengths(out double min, out double max) { RequireResults(); min = default; max = default; }
    }
}
