/*
 * Holds the network-wide state for the solver: node and link counts, pointer and cluster arrays,
 * two lookup maps, the compute-network settings and a list of pond void-space entries. The
 * constructor creates every array, map, the output header and the pond list, so it must run before
 * the other members are used. ReadGlobalNetworkVariables loads a network record through the
 * engine's data reader and copies its settings into ComputeNet. AddPondVolume and FindPondVolume
 * store and look up void-space entries by the string form of a header's key.
 */
using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;

using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;

namespace Syrofen.Calculations.HHSolver.Network
{
    // ***  Network Variables ***
    public class HHNetwork
    {
        public IDictionary<Int32, IDataHeader> NodeLinkMap { get; private set; }
        public IDictionary<Pair, Int32> NodeIDToIndexMap { get; private set; }

        public Int32 HYGfileOnly = 0;
        public NodePointerType[] NodePointer;    // For a given OS number return the Node and store index
        public LinkPointerType[] LinkPointer;     // For a given OS number return the Link and store index

        public int nNodes;
        public int nLinks;
        public int nLinkNodes;

        public int nClusters;
        public int nDiversions;
        public int HYGFileOnly;
        public int ICPRanalysis { get; set; }

        public int[] ClusterOrdeUStoDS;
        public ClusterType[,] ClusterLinks;
        public ClusterType[,] DiversionLinks;

        // Compute Network Command Parameters
        public ComputeNetType ComputeNet;

        public HHNetwork()
        {
            NodePointer = new NodePointerType[1];
            LinkPointer = new LinkPointerType[1];

            // With n = 2 the two pointer arrays and the cluster order get n + 1 = 3 slots each
            // (indices 0 to 2), replacing the one-slot arrays made just above; with m = p = 1 both
            // cluster tables are 2 by 2.
            Int32 n = 2; // MAXALLCLUSTER
            int m = 1; // MAXTYPECLUSTER
            int p = 1; // MAXCLUSTERTYPE

            NodePointer = new NodePointerType[n + 1];
            LinkPointer = new LinkPointerType[n + 1];
            ClusterOrdeUStoDS = new Int32[n + 1];

            ClusterLinks = new ClusterType[m + 1, p + 1];
            DiversionLinks = new ClusterType[m + 1, p + 1];

            nNodes = 0;
            nLinks = 0;
            nLinkNodes = 0;

            nClusters = 0;
            nDiversions = 0;

            NodeLinkMap = new Dictionary<Int32, IDataHeader>();
            NodeIDToIndexMap = new Dictionary<Pair, Int32>();

            // ComputeNet is a struct field, not a property, so this member assignment writes into
            // the stored value; the output header starts with all four numeric arguments at zero.
            ComputeNet.FormHYGout = new DataHeader(DataType.HydrographOutput, 0, 0, 0, 0);

            PondVolumes = new List<PondVolumeVoidSpace>();
        }


        public void ReadGlobalNetworkVariables(IDataHeader header)
        {
            ComputeNet.Network = header.Clone();

            IHHDataLoader source = Engine.Current.DataReader.GetDataLoader(header);
            // If the loaded data is not an INetwork the cast yields null and the next line throws
            // NullReferenceException.
            INetwork network = source.ReadData() as INetwork;

            ComputeNet.ICPRloops = network.ICPRloops;
            ComputeNet.ICPRtimeEnd = network.ICPRtimeEnd;
            ComputeNet.ICPRtimeStart = network.ICPRtimeStart;
            ComputeNet.ICPRtimeStep = network.ICPRtimeStep;
            ComputeNet.ICPRtolE = network.ICPRtolE;
            ComputeNet.ICPRtolQ = network.ICPRtolQ;
            ComputeNet.ICPRtolQmax = network.ICPRtolQmax;
            ComputeNet.tHYGstep = network.tHYGstep;
            ComputeNet.UseTruncation = network.UseTruncation;
            ComputeNet.MinimumTc = network.MinimumTc;

            // The step is rounded to six decimals with midpoints away from zero, e.g. 0.1666666667
            // becomes 0.166667, before it becomes the engine's hydrograph print increment.
            Engine.Current.ppk.HYGprintIncr = Math.Round(ComputeNet.tHYGstep, 6, MidpointRounding.AwayFromZero);

            ComputeNet.StoreHydrographs = network.StoreHydrographs;
        }

        private List<PondVolumeVoidSpace> PondVolumes { get; set; }
        /// <summary>
        /// Add pond volume void space to the collection of void spaces to consider when determing pond volumes
        /// </summary>
        /// <param name="volume">Pond volume</param>
        /// <param name="voidSpace">Void space to substract from pond volume</param>
        public void AddPondVolume(IDataHeader volume, Double voidSpace)
        {
            PondVolumeVoidSpace pondVolVoidSpace = new PondVolumeVoidSpace
            {
                Header = volume,
                VoidSpace = voidSpace,
            };

            // No duplicate check is made, so registering the same header twice adds two entries
            // and FindPondVolume returns the first.
            PondVolumes.Add(pondVolVoidSpace);
        }

        public PondVolumeVoidSpace FindPondVolume(IDataHeader volume)
        {
            // A null header gets a newly created entry with no fields set, not a search result.
            if (volume == null)
                return new PondVolumeVoidSpace();

            // Headers match when their keys print the same string, even if they are different
            // objects; with no match List.Find returns the default of PondVolumeVoidSpace.
            return PondVolumes.Find(v => v.Header.GetKey().ToString() == volume.GetKey().ToString());
        }
    }
}
