namespace Syrofen.Calculations.HHSolver.Output.Network
{
    using System.Collections.Generic;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Support;
    using Syrofen.Calculations.HHSolver.Domain.Support.Output.Network;
    using Syrofen.Support.Support;
    using System;
    using Syrofen.Support.Library;


    /// <summary>
    /// One network-wide summary of a run: link and node peaks, modified rational tables, storm and
    /// scenario labels, solver tolerances and timing.
    /// </summary>
    public class NetworkSummaryOutput : HHOutputElementBase, INetworkSummaryOutput
    {
        public NetworkSummaryOutput(object uid, int ownerId, int id)
            : base(DataType.NetworkSummary, uid, 2, 2, ownerId, id)
        {
            // Stays 0 unless a modified rational row is added, which marks the network as type 1.
            NetworkType = 0;
            LinkExecutiveSummary = new List<ILinkExecutiveSummary>();
            NodeExecutiveSummary = new List<INodeExecutiveSummary>();
            GrandSummary = new List<IModifiedRationalSummary>();
            ReturnEventTag = string.Empty;
            RainfallType = string.Empty;
            StormEventLabel = string.Empty;
        }

        /// <summary>
        /// Reads the current engine, so it must run after the network and configuration are loaded.
        /// </summary>
        public void SetNetworkSummaryResults(string returnEventTag, double totalDepth, string rainfallType, string stormEventLabel)
        {
            ReturnEventTag = returnEventTag;
            TotalDepth = totalDepth;
            RainfallType = rainfallType;
            StormEventLabel = stormEventLabel;

            // The storm group is read only when the network is computed and HYGFileOnly is 0;
            // otherwise GlobalStormGroupID keeps its earlier value.
            if (Engine.Current.ComputeNetwork && (Engine.Current.Network.HYGFileOnly == 0) )
            {
                IDataHeader dataHeader = new DataHeader(DataType.OUTERR, 0, 0, string.Empty, string.Empty);
                IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader, false, Guid.Empty);
                // A failed cast here leaves stormEvent null and the next line throws.
                IStormEvent stormEvent = loader.ReadData() as IStormEvent;
                GlobalStormGroupID = stormEvent.ID;
            }

            IDataHeader computeNetwork = Engine.Current.Network.ComputeNet.Network;
            ScenarioLabel = computeNetwork.Label;
            OutputIncrement = Engine.Current.ppk.HYGprintIncr;
            Duration = Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration;
        }

        public string ReturnEventTag { get; private set; }

        public double TotalDepth { get; private set; }

        public string RainfallType { get; private set; }

        public string StormEventLabel { get; private set; }

        public string ScenarioLabel { get; private set; }

        public double OutputIncrement { get; private set; }

        public double Duration { get; private set; }

        public int GlobalStormGroupID { get; private set; }

        /// <summary>
        /// Stores the solver tolerances and whether that solver produced results.
        /// </summary>
        public void StoreICPMCalculationTolerances(bool hasICPMResults, double targetConvergence, int maxIterations, double icpmTimeStep, double outputTimeStep, double icpmEndTime)
        {
            HasICPMResults = hasICPMResults;
            TargetConvergence = targetConvergence;
            MaxIterations = maxIterations;
            ICPRMTimeStep = icpmTimeStep;
            OutputTimeStep = outputTimeStep;
            ICPMEndTime = icpmEndTime;
        }

        public bool HasICPMResults { get; private set; }

        public double TargetConvergence { get; private set; }

        public int MaxIterations { get; private set; }

        public double ICPRMTimeStep { get; private set; }

        public double OutputTimeStep { get; private set; }

        public double ICPMEndTime { get; private set; }

        /// <summary>
        /// The argument is ignored; the current clock is used instead.
        /// </summary>
        public void SetStartingComputationTime(long start)
        {
            StartTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Must follow SetStartingComputationTime, or the start stays 0 and RunTime becomes the
        /// whole clock value in seconds. The argument is ignored.
        /// </summary>
        public void StoreRunTime(long end)
        {
            EndTime = DateTime.Now.Ticks;
            // Ticks are 100 ns, so a difference of 25,000,000 ticks gives a RunTime of 2.5 s.
            TimeSpan ts = new TimeSpan(EndTime - StartTime);
            RunTime = ts.TotalSeconds;
            RunCompleted = EndTime;
        }

        public long StartTime { get; private set;}

        public long EndTime { get; private set; }

        public double RunTime { get; private set; }

        public long RunCompleted { get; private set; }

        public void AddLink(int linkID, LinkType linkType, LinkLocationType locationType, double hydrographVolume, TruncationType truncationType, double peakTime, double peakFlow, int endPointID, NodeDirection nodeDirection)
        {
            ILinkExecutiveSummary linkSummary = new LinkExecutiveSummary(linkID, hydrographVolume, truncationType, peakTime, peakFlow, linkType, locationType, endPointID, nodeDirection);
            LinkExecutiveSummary.Add(linkSummary);
        }

        public IList<ILinkExecutiveSummary> LinkExecutiveSummary { get; private set; }

        public void AddNode(int nodeID, NodeDirection direction, NodeType nodeType, double returnEvent, double hydrographVolume, TruncationType truncationType, double peakTime, double peakFlow, double maximumWSElevation, double maximumPondStorage)
        {
            // Water surface and pond storage are kept only for open channel nodes or downstream
            // nodes; all other rows show NaN so they print as blank.
            if ((nodeType != NodeType.OpenChannel) && (direction != NodeDirection.Downstream))
            {
                maximumWSElevation = double.NaN;
                maximumPondStorage = double.NaN;
            }

            INodeExecutiveSummary nodeSummary = new NodeExecutiveSummary(nodeID, hydrographVolume, truncationType, peakTime, peakFlow, nodeType, direction, returnEvent, maximumWSElevation, maximumPondStorage);
            NodeExecutiveSummary.Add(nodeSummary);
        }

        public IList<INodeExecutiveSummary> NodeExecutiveSummary { get; private set; }

        public void AddModifiedRationalFrequency(double frequency, double area, double tc, double adjustedC, double duration, double intensity, double peakFlow, double allowable, double inflowVolume, double storageVolume)
        {
            // Any modified rational row switches the summary to network type 1.
            NetworkType = 1;
            double tempInflowVolume = inflowVolume;
            double tempStorageVolume = storageVolume;
            // When inflow and storage volumes are both zero to 4 significant digits, both become
            // NaN so the row shows blanks rather than zero volumes.
            if(MathLibrary.EqualsWithinPrecision(tempInflowVolume, tempStorageVolume, NetworkSummaryOutput.SIGNIFICANTDIGITS) && 
                MathLibrary.EqualsWithinPrecision(tempInflowVolume, 0, NetworkSummaryOutput.SIGNIFICANTDIGITS) && 
                MathLibrary.EqualsWithinPrecision(tempStorageVolume, 0, NetworkSummaryOutput.SIGNIFICANTDIGITS))
            {
                tempInflowVolume = double.NaN;
                tempStorageVolume = double.NaN;
            }
            IModifiedRationalSummary summary = new ModifiedRationalSummary(frequency, area, tc, adjustedC, duration, intensity, peakFlow, allowable, tempInflowVolume, tempStorageVolume);
            GrandSummary.Add(summary);
        }

        public int NetworkType { get; private set; }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.NetworkSummaries; }
        }

        public IList<IModifiedRationalSummary> GrandSummary { get; private set; }

        /// <summary>
        /// Precision used for the zero test on modified rational volumes.
        /// </summary>
        private const int SIGNIFICANTDIGITS = 4;
    }
}
