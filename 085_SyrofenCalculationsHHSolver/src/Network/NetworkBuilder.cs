/*
 * Builds the drainage network's numbering tables from the configured nodes and links, then stores
 * a network summary for the report. InitializeNetworkCalculations runs the build in a fixed order.
 * Network headers get HYG table slots, nodes are numbered, and links continue the same numbering.
 * Links are then sorted, grouped into diversions and clusters, and ordered from upstream to
 * downstream. Every step reads and writes shared state on Engine.Current, chiefly its Network
 * object, the HYG table and the calculation settings maps, so the steps depend on running in that
 * order. StoreNetworkSummary later reads the built tables and the computed HYG results to add
 * summary rows for nodes and reported links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Network
{
    /// <summary>
    /// Holds no fields of its own: the tables it builds and reads live on Engine.Current, so any
    /// instance sees and changes the same network.
    /// </summary>
    public class NetworkBuilder
    {
        #region Constructor
        public NetworkBuilder()
        { }
        #endregion

        /// <summary>
        /// Builds the network tables only when ComputeNetwork is true. Returns -1 if no INFLOW or
        /// subarea node was found and 0 otherwise. When ComputeNetwork is false nothing is built,
        /// and 0 is returned and stored.
        /// </summary>
        public int InitializeNetworkCalculations()
        {
            // Storm number 1 is forced while the network is read. The previous value is restored
            // in the finally block even if a build step throws, so later calculations see the
            // storm they had selected.
            int previousDesignStormIndex = Engine.Current.ppk.StormNumber;
            Engine.Current.ppk.StormNumber = 1;

            int HYGfileOnly = 0;
            try
            {
                if (Engine.Current.ComputeNetwork == true)
                {
                    // Start the heirarchical process of getting network data
                    DefineHYGnums();

                    // Order matters here. DefineHYGnums must run first so that GetHYGnumFor can
                    // find HYG numbers for hydrograph and subarea nodes. Nodes are numbered before
                    // links so FindIDNumCode can resolve each link's end nodes, and link numbers
                    // continue after the last node number.
                    HYGfileOnly = Build_NodePointer(Engine.Current.Network);
                    Build_LinkPointer(Engine.Current.Network);
                    // Build_NetworkList needs both pointer arrays filled, since it sorts the links
                    // and derives diversions and clusters from their end nodes.
                    Build_NetworkList(Engine.Current.Network);
                    Check_NetworkConnectivity(Engine.Current.Network);

                    // -1 means no INFLOW or subarea node was found, so the network type ignores the storm's
                    // runoff type.
                    if (HYGfileOnly == -1)
                        Engine.Current.NetworkType = NetworkCalcType.HYGonly;
                    else
                        Engine.Current.NetworkType = (NetworkCalcType)Engine.Current.ppk.RunoffType;

                    // The flag is kept on the engine here and on the network through the
                    // HYGfileOnly property below; StoreNetworkSummary reads the network copy.
                    Engine.Current.HYGfileOnly = HYGfileOnly;
                }
            }
            finally
            {
                Engine.Current.ppk.StormNumber = previousDesignStormIndex;
            }

            // Runs even when ComputeNetwork is false, so a skipped build resets the network's flag
            // to 0.
            this.HYGfileOnly = HYGfileOnly;
            return HYGfileOnly;
        }

        /// <summary>
        /// Adds the master network summary section to the report output. It then fills the section
        /// with the design storm, the ICPR tolerances when enabled, and per-node and per-link
        /// results. InitializeNetworkCalculations must have built the network, and the HYG table
        /// must already hold the computed results being reported.
        /// </summary>
        public void StoreNetworkSummary(IDataHeader header, INetwork network)
        {
            // Progress is shown as step 1 of 2 before the summary is stored and 2 of 2 after it.
            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("StoringNetworkSummary"), true, 1, 2);
            // The report head is a clone of the passed header, retyped as a master network node
            // with ID 0 and a blank label and sublabel padded to 16 and 6 spaces. This keeps the
            // section from being tied to any single element.
            Engine.Current.PrintHead = header.Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.NETMASTERNODE);
            ((DataHeader)Engine.Current.PrintHead).SetId(0);
            Engine.Current.PrintHead.Label = string.Empty.PadRight(16);
            Engine.Current.PrintHead.Sublabel = string.Empty.PadRight(6);
            // The output registered for this header is expected to be a ReportBuilderOutput; the
            // as-cast yields null for any other type.
            ReportBuilderOutput output = Engine.Current.GetOutput(OutputSectionType.ReportBuilder, header) as ReportBuilderOutput;
            output.ReportBuilder.AddReportSection(SectionNumberType.MasterNetworkSummary, 10, Engine.Current.PrintHead, string.Empty, NodeDirection.NONE);
            // The HYGfileOnly passed here is the network's copy, read through the property below,
            // not the engine's.
            PrintNetworkSummary(Engine.Current.Network.nLinkNodes,
                Engine.Current.Network.nNodes,
                Engine.Current.Network.nLinks,
                Engine.Current.Network.nDiversions,
                Engine.Current.Network.NodePointer,
                Engine.Current.Network.LinkPointer,
                Engine.Current.Network.DiversionLinks,
                Engine.Current.Network.ICPRanalysis,
                Engine.Current.Network.ComputeNet,
                HYGfileOnly,
                network);
            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("StoringNetworkSummary"), true, 2, 2);
        }

        #region HYG File

        /// <summary>
        /// Reads and writes the flag on Engine.Current.Network, so its value outlives this builder;
        /// -1 marks a network without an INFLOW or subarea node.
        /// </summary>
        public int HYGfileOnly
        {
            get { return Engine.Current.Network.HYGfileOnly; }
            set { Engine.Current.Network.HYGfileOnly = value; }
        }
        #endregion

        #region Summary Output

        /// <summary>
        /// Writes the summary header block first. When the network asks for the summary to be
        /// stored, it then adds rows per node in label order and per non-ADD link in label order.
        /// The design-storm step fills frequency, which is then passed to each node row.
        /// </summary>
        private void PrintNetworkSummary(int nLinkNodes, int nNodes, int nLinks, int nDiversions,
              NodePointerType[] NodePointer, LinkPointerType[] LinkPointer, ClusterType[,] DiversionLinks,
              int ICPRanalysis, ComputeNetType ComputeNet, int HYGfileOnly, INetwork network)
        {
            // FirstHead starts at 0, so the header block below runs once per call; the callee sets
            // it to -1.
            int FirstHead = 0;
            INetworkSummaryOutput networkSummary = Engine.Current.GetOutput(OutputSectionType.Network, ComputeNet.Network) as INetworkSummaryOutput;
            double frequency = 0.0;

            // If network is valid we add the network parameters to the report
            PrintNetworkSummaryHeaderNode(ref FirstHead, ICPRanalysis, ComputeNet, HYGfileOnly, ref frequency, networkSummary);
            if (network.StoreNetworkSummary)
            {
                // Sort the NodeArray to report in alphabetical order
                int[] SortedNodeLinks = new int[nNodes + 2 + 1];
                for (int SortNum = 1; SortNum <= nNodes; SortNum++)
                    SortedNodeLinks[SortNum] = SortNum;
                // Sorts only positions 1..nNodes, keyed by each element's label, ID and owner ID.
                SortLinkNodeFilePointer(0, SortedNodeLinks, 1, nNodes);

                // Report the sorted NODE results
                for (int Node = 1; Node <= nNodes; Node++)
                {
                    PrintNetworkSummaryNodeLine(NodePointer[SortedNodeLinks[Node]], frequency, networkSummary);
                }

                // Sort the LinkArray to report in alphabetical order
                SortedNodeLinks = new int[nLinkNodes + 2 + 1];
                for (int SortNum = nNodes + 1; SortNum <= nLinkNodes; SortNum++)
                    SortedNodeLinks[SortNum] = SortNum;
                SortLinkNodeFilePointer(0, SortedNodeLinks, nNodes + 1, nLinkNodes);

                // Report the sorted links
                for (int Link = 1; Link <= nLinks; Link++)
                {
                    bool print = true;
                    // LinkPointer has been re-sorted by downstream node since it was built, so the
                    // link number is searched for to get its current position. That position is
                    // also the form the diversion rows hold after SetDiversionsToArrayNum.
                    int PointerNum = FindMatchingLinkNum(nLinks, Engine.Current.Network.LinkPointer, SortedNodeLinks[nNodes + Link]);
                    // ADD links, which LinkTypeSet assigns to any form other than a reach or an
                    // ICPR link, get no summary rows.
                    print = (LinkPointer[PointerNum].LinkType == Syrofen.Calculations.HHSolver.Domain.LinkType.ADD) == false;

                    if (print)
                    {
                        PrintNetworkSummaryLinkLine(LinkPointer[PointerNum], NodePointer, nDiversions, DiversionLinks, PointerNum, networkSummary);
                    }
                }
            }
        }

        /// <summary>
        /// Adds several kinds of rows for one link: its upstream node, the pond outflow for a pond
        /// route link with a downstream slot, the link itself and its downstream node. Each kind
        /// becomes two rows when backward flow is present, as decided in PrintLinkPosNegFlow.
        /// </summary>
        private void PrintNetworkSummaryLinkLine(LinkPointerType LinkPointerData,
            NodePointerType[] NodePointer, int nDiversions, ClusterType[,] DiversionLinks, int PointerNum, ILinkExecutiveSummaryOutput linkExecutiveSummary)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;
            int Divert;

            // Determine if the UPSTREAM or DOWNSTREAM mainline nodes - upstream ==1, downstream=0
            IDataHeader NodeLink = NumCodeToID(LinkPointerData.LinkNum);
            string LinkLbl = NodeLink.Label;
            DataType LinkTyp = NodeLink.FormType;
            DataType NodeTyp = NodeLink.FormType;
            int LinkID = NodeLink.ID;

            SuffixType suffix = SuffixType.Empty;
            int HYGnum = 0;
            int HYGnumOut;
            string NodeLbl;
            int NodeID;

            // For a pond route link, the upstream row uses the upstream node's upstream HYG slot
            // and that slot's table ID, and keeps the link's suffix. For other links it uses the
            // link's own upstream HYG slot and the upstream node's ID, with an empty suffix.
            switch (LinkPointerData.LinkType)
            {
                case LinkType.PONDrt:
                    HYGnum = NodePointer[LinkPointerData.NodeNumUS].HYGpointerNumUS;
                    NodeID = HYGpointer[HYGnum].ID;
                    // The pond's downstream slot feeds the OUT row below. HYGnumOut stays 0 for
                    // other links, which suppresses that row.
                    HYGnumOut = NodePointer[LinkPointerData.NodeNumUS].HYGpointerNumDS;
                    NodeLbl = NodeLink.Label;
                    suffix = NodeLink.Suffix;
                    break;
                default:
                    HYGnum = LinkPointerData.HYGpointerNumUS;
                    NodeLink = NumCodeToID(LinkPointerData.NodeNumUS);
                    NodeID = NodeLink.ID;
                    HYGnumOut = 0;
                    NodeLbl = NodeLink.Label;
                    break;
            }

            PrintLinkPosNegFlow(LinkID, HYGnum, LinkLbl, LinkTyp, "UN", NodeID, NodeLbl, suffix, LinkPointerData.LinkType, linkExecutiveSummary);

            if (HYGnumOut > 0)
            {
                NodeLbl = HYGpointer[HYGnumOut].cID;
                suffix = HYGpointer[HYGnumOut].Suffix;
                PrintLinkPosNegFlow(LinkID, HYGnumOut, LinkLbl, LinkTyp, "OUT", NodeID, NodeLbl, suffix, LinkPointerData.LinkType, linkExecutiveSummary);
            }
            // Retypes the link as a diversion link if its LinkPointer position appears in any
            // diversion row with more than one link; single-link pond diversions leave the type
            // unchanged. Setting both counters to 30000 ends both loops at the first match.
            // Example: a row {2, 4, 7} matches PointerNum 7 in column 2.
            if (nDiversions > 0)
            {
                for (int Clus = 1; Clus <= nDiversions; Clus++)
                {
                    // Column 0 of each row holds the row's link count, and columns 1..count hold
                    // LinkPointer positions.
                    int linkListLength = DiversionLinks[Clus, 0].LinkArray;
                    if (linkListLength > 1)
                    {
                        for (int LinkNum = 1; LinkNum <= linkListLength; LinkNum++)
                        {
                            Divert = DiversionLinks[Clus, LinkNum].LinkArray;
                            if (Divert == PointerNum)
                            {
                                LinkTyp = DataType.NETWORK_DIVERSION;
                                LinkNum = 30000;
                                Clus = 30000;
                            }
                        }
                    }
                }
            }
            // Print the downstream Link
            NodeLbl = string.Empty.PadRight(255);
            // The downstream link row carries no node. It has NodeID 0, an empty suffix and a
            // blank label, and reads the link's downstream HYG slot.
            suffix = SuffixType.Empty;
            HYGnum = LinkPointerData.HYGpointerNumDS;
            PrintLinkPosNegFlow(LinkID, HYGnum, LinkLbl, LinkTyp, "DL", 0, NodeLbl, suffix, LinkPointerData.LinkType, linkExecutiveSummary);

            // Print the downstream node
            NodeLink = NumCodeToID(LinkPointerData.NodeNumDS);
            NodeLbl = NodeLink.Label;
            HYGnum = NodePointer[LinkPointerData.NodeNumDS].HYGpointerNumUS;
            NodeID = NodeLink.OwnerID;
            suffix = NodeLink.Suffix;
            PrintLinkPosNegFlow(LinkID, HYGnum, LinkLbl, LinkTyp, "DN", NodeID, NodeLbl, suffix, LinkPointerData.LinkType, linkExecutiveSummary);
        }



        /// <summary>
        /// A backward-flow volume Vhn at or above -0.001 gives one combined row (PosNeg 0).
        /// Anything lower gives a forward row (1) and a backward row (-1). For example, Vhn =
        /// -0.005 gives two link rows, while the node check in PrintNodePosNegFlow uses -0.01 and
        /// would give one.
        /// </summary>
        private void PrintLinkPosNegFlow(int LinkID, int HYGnum,
            string LinkLbl, DataType LinkTyp, string UsDs, int NodeID, string NodeLbl,
            SuffixType suffix, LinkType LinkTypeNum, ILinkExecutiveSummaryOutput linkExecutiveSummary)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;
            // Print the link information on a single line or on two lines if
            // the backward flow is greater than 0.01 cfs
            if (HYGpointer[HYGnum].Vhn >= -0.001)
            {
                PrintLinkSingleLine(LinkID, 0, HYGnum, LinkLbl, LinkTyp, UsDs, NodeID, NodeLbl, suffix, LinkTypeNum, linkExecutiveSummary);
            }
            else
            {
                PrintLinkSingleLine(LinkID, 1, HYGnum, LinkLbl, LinkTyp, UsDs, NodeID, NodeLbl, suffix, LinkTypeNum, linkExecutiveSummary);
                PrintLinkSingleLine(LinkID, -1, HYGnum, LinkLbl, LinkTyp, UsDs, NodeID, NodeLbl, suffix, LinkTypeNum, linkExecutiveSummary);
            }
        }



        /// <summary>
        /// Turns one HYG slot into a link summary row. GetTruncateAbbreviation picks the forward or
        /// backward values, the element suffix and location code are mapped to report enums, and
        /// the row is handed to the link output.
        /// </summary>
        private void PrintLinkSingleLine(int LinkID, int PosNeg, int HYGnum,
            string LinkLbl, DataType LinkTyp, string UsDs, int NodeID, string NodeLbl,
            SuffixType suffix, LinkType LinkTypeNum, ILinkExecutiveSummaryOutput linkExecutiveSummary)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;
            double Vh, Tph, QpH, EmaxT, EmaxE, EmaxV;
            string TxtQ, Truncate;
            GetTruncateAbbreviation(PosNeg, HYGnum, out Vh, out Tph, out QpH, out EmaxT, out EmaxE, out EmaxV, out TxtQ, out Truncate);

            NodeDirection linkSuffix = NodeDirection.NONE;
            // Diversion suffixes are mapped the other way round: a DiversionIn element is reported
            // as OUT and a DiversionOut element as IN.
            if (suffix == SuffixType.DiversionIn)
                linkSuffix = NodeDirection.OUT;
            else if (suffix == SuffixType.DiversionOut)
                linkSuffix = NodeDirection.IN;
            else
                linkSuffix = NodeDirection.NONE;

            LinkLocationType linkLocation = LinkLocationType.None;
            // The location codes come from PrintNetworkSummaryLinkLine, and any other code gives
            // None. An upstream-node row of a pond route link is marked IN, overriding the suffix
            // mapping above.
            switch (UsDs.Trim().ToUpperInvariant())
            {
                case "DN":
                    linkLocation = LinkLocationType.DownstreamNode;
                    break;
                case "UN":
                    linkLocation = LinkLocationType.UpstreamNode;
                    if (LinkTypeNum == Syrofen.Calculations.HHSolver.Domain.LinkType.PONDrt)
                        linkSuffix = NodeDirection.IN;

                    break;
                case "DL":
                    linkLocation = LinkLocationType.DownstreamLink;
                    break;
                case "OUT":
                    linkLocation = LinkLocationType.Outflow;
                    break;
                default:
                    linkLocation = LinkLocationType.None;
                    break;
            }

            TruncationType truncationType = TruncationType.None;
            // GetTruncateAbbreviation returns a single space when truncation is off or absent,
            // which trims to the empty case; any unlisted text leaves None.
            switch (Truncate.Trim().ToUpperInvariant())
            {
                case "L":
                    truncationType = TruncationType.Left;
                    break;
                case "R":
                    truncationType = TruncationType.Right;
                    break;
                case "LR":
                    truncationType = TruncationType.LeftRight;
                    break;
                case "":
                    truncationType = TruncationType.None;
                    break;
            }

            linkExecutiveSummary.AddLink(
                LinkID,
                LinkTypeNum,
                linkLocation,
                Vh,
                truncationType,
                Tph,
                QpH,
                NodeID,
                linkSuffix);
        }




        /// <summary>
        /// Returns the position, within 1..nLinks, of the first LinkPointer entry whose LinkNum
        /// equals the given number. On a miss, the FindIndex path returns -1 and the loop path
        /// returns 0.
        /// </summary>
        private int FindMatchingLinkNum(int nLinks, LinkPointerType[] LinkPointer, int LinkFileArrayNum)
        {
            int LinkNum = 0;
            if (!Engine.Current.EngineConfiguration.StoreMinimalResults)
            {
                // FindIndex with start 1 and count nLinks checks indices 1..nLinks, passing over
                // slot 0.
                LinkNum = Array.FindIndex(LinkPointer, 1, nLinks, L => L.LinkNum == LinkFileArrayNum);
            }
            else
            {
                for (int Index = 1; Index <= nLinks; Index++)
                {
                    if (LinkPointer[Index].LinkNum == LinkFileArrayNum)
                    {
                        LinkNum = Index;
                        break;
                    }
                }
            }
            return LinkNum;
        }

        /// <summary>
        /// Adds the rows for one node from its upstream HYG slot. A pond also gets rows from its
        /// downstream slot, labelled with that slot's cID and carrying the pond's diversion number.
        /// </summary>
        private void PrintNetworkSummaryNodeLine(
            NodePointerType NodePointerData, double returnEvent, INodeExecutiveSummaryOutput nodeExecutiveSummary)
        {
            string NodeLbl;
            IDataHeader NodeLink = NumCodeToID(NodePointerData.NodeNum);
            NodeLbl = NodeLink.Label;

            int HYGnum = NodePointerData.HYGpointerNumUS;
            // Nodes are identified in the summary by owner ID; the outfall flag and diversion
            // number travel down to the single-line step.
            PrintNodePosNegFlow(NodeLink.OwnerID, HYGnum, NodeLbl, NodeLink.Suffix, NodePointerData.NodeType, NodePointerData.NoOutfall, 0,
                returnEvent, nodeExecutiveSummary);
            if (NodePointerData.NodeType == NodeType.POND)
            {
                NodeLbl = Engine.Current.HYGpointer[NodePointerData.HYGpointerNumDS].cID;
                HYGnum = NodePointerData.HYGpointerNumDS;
                // The DiversionIn suffix makes PrintNodeSingleLine mark this second pond row as
                // OUT.
                PrintNodePosNegFlow(NodeLink.OwnerID, HYGnum, NodeLbl, SuffixType.DiversionIn, NodePointerData.NodeType, NodePointerData.NoOutfall,
                    NodePointerData.Diversion, returnEvent, nodeExecutiveSummary);
            }
        }

        /// <summary>
        /// Uses a -0.01 cutoff on Vhn, ten times the link cutoff. Vhn = -0.02 gives a forward and a
        /// backward row, while Vhn = -0.005 gives one combined row.
        /// </summary>
        private void PrintNodePosNegFlow(int nodeID, int HYGnum,
            string NodeLbl, SuffixType suffix, NodeType NodeTypeNum, int NoOutfall, int HasDiversion, double returnEvent, INodeExecutiveSummaryOutput nodeExecutiveSummary)
        {
            // Print the Node information on a single line or on two lines if
            // the backward flow is greater than 0.01 cfs

            if (Engine.Current.HYGpointer[HYGnum].Vhn >= -0.01)
            {
                PrintNodeSingleLine(nodeID, 0, HYGnum, NodeLbl, suffix, NodeTypeNum, NoOutfall, HasDiversion, returnEvent, nodeExecutiveSummary);
            }
            else
            {
                PrintNodeSingleLine(nodeID, 1, HYGnum, NodeLbl, suffix, NodeTypeNum, NoOutfall, HasDiversion, returnEvent, nodeExecutiveSummary);
                PrintNodeSingleLine(nodeID, -1, HYGnum, NodeLbl, suffix, NodeTypeNum, NoOutfall, HasDiversion, returnEvent, nodeExecutiveSummary);
            }
        }

        /// <summary>
        /// Builds one node row, and only pond nodes get a direction. For ponds, DiversionIn gives
        /// OUT, OriginalCalcIn passes through, and IN and OUT suffixes give NONE. A backward row
        /// (-1) with any other suffix gives Reverse, and the rest give IN. Non-pond nodes stay
        /// NONE.
        /// </summary>
        private void PrintNodeSingleLine(int nodeID, int PosNeg, int HYGnum,
            string NodeLbl, SuffixType suffix, NodeType NodeTypeNum, int NoOutfall, int HasDiversion, double returnEvent, INodeExecutiveSummaryOutput nodeExecutiveSummary)
        {
            double Vhp, Tphp, QpHp, EmaxT, EmaxE, EmaxV;
            string TxtQ, Truncate;
            GetTruncateAbbreviation(PosNeg, HYGnum, out Vhp, out Tphp, out QpHp, out EmaxT, out EmaxE, out EmaxV, out TxtQ, out Truncate);

            NodeDirection NodeSuffix = NodeDirection.NONE;
            if (NodeTypeNum == NodeType.POND)
            {
                if (suffix == SuffixType.DiversionIn)
                    NodeSuffix = NodeDirection.OUT;
                else if (suffix == SuffixType.OriginalCalcIn)
                    NodeSuffix = NodeDirection.OriginalCalcIn;
                else if (suffix == SuffixType.IN)
                    NodeSuffix = NodeDirection.NONE;
                else if (suffix == SuffixType.OUT)
                    NodeSuffix = NodeDirection.NONE;
                else if (PosNeg == -1)
                    NodeSuffix = NodeDirection.Reverse;
                else
                {
                    NodeSuffix = NodeDirection.IN;
                }
            }

            TruncationType truncationType = TruncationType.None;
            switch (Truncate.Trim().ToUpperInvariant())
            {
                case "L":
                    truncationType = TruncationType.Left;
                    break;
                case "R":
                    truncationType = TruncationType.Right;
                    break;
                case "LR":
                    truncationType = TruncationType.LeftRight;
                    break;
                case "":
                    truncationType = TruncationType.None;
                    break;
            }

            // returnEvent is the storm frequency read by PrintCurrentGlobalDesignStorm; it stays 0
            // for an HYG-only network or a storm without rainfall.
            nodeExecutiveSummary.AddNode(nodeID, NodeSuffix, NodeTypeNum, returnEvent, Vhp, truncationType, Tphp,
                QpHp, EmaxE, EmaxV);
        }

        /// <summary>
        /// Reads one HYG slot. PosNeg -1 takes the backward volume and time (Vhn, TpHn), and any
        /// other value takes the forward ones. The peak flow QpH and the Emax values are the same
        /// either way. The truncation text is L, R or LR only when the storm's truncation flag is
        /// set, and a single space otherwise.
        /// </summary>
        private void GetTruncateAbbreviation(int PosNeg, int HYGnum,
            out double Vh, out double Tph, out double QpH, out double EmaxT,
            out double EmaxE, out double EmaxV, out string TxtQ, out string Truncate)
        {
            HygTableType[] HYGpointer = Engine.Current.HYGpointer;

            EmaxT = HYGpointer[HYGnum].EmaxT;
            EmaxE = HYGpointer[HYGnum].EmaxE;
            EmaxV = HYGpointer[HYGnum].EmaxV;

            if (PosNeg == -1)// -1 is for backward flow
            {
                Vh = HYGpointer[HYGnum].Vhn;
                Tph = HYGpointer[HYGnum].TpHn;
                QpH = HYGpointer[HYGnum].QpH;
                TxtQ = " (-Q)";
            }
            else
            {
                Vh = HYGpointer[HYGnum].Vh;
                Tph = HYGpointer[HYGnum].TpH;
                QpH = HYGpointer[HYGnum].QpH;
                TxtQ = " ";
            }

            switch (HYGpointer[HYGnum].Htrunc)
            {
                case TruncationType.Left:
                    if (Engine.Current.ppk.TruncationFlag == true)
                        Truncate = "L";
                    else
                        Truncate = " ";
                    break;
                case TruncationType.Right:
                    if (Engine.Current.ppk.TruncationFlag)
                        Truncate = "R";
                    else
                        Truncate = " ";
                    break;
                case TruncationType.LeftRight:
                    if (Engine.Current.ppk.TruncationFlag == true)
                        Truncate = "LR";
                    else
                        Truncate = " ";
                    break;
                default:
                    Truncate = " ";
                    break;
            }
        }

        /// <summary>
        /// Runs once per PrintNetworkSummary call, guarded by FirstHead. An HYG-only network (-1)
        /// gets the first queue tag, no depth and not-applicable texts instead of the design storm.
        /// ICPRanalysis -1 stores the network's ICPR tolerances; any other value stores a disabled
        /// set of NaN and zero values.
        /// </summary>
        private void PrintNetworkSummaryHeaderNode(
            ref int FirstHead, int ICPRanalysis, ComputeNetType ComputeNet, int HYGfileOnly, ref double frequency, INetworkSummaryOutput networkSummary)
        {
            if (FirstHead == 0)
            {
                FirstHead = -1;

                if (HYGfileOnly != -1)
                {
                    PrintCurrentGlobalDesignStorm(ref frequency, networkSummary);
                }
                else
                {
                    networkSummary.SetNetworkSummaryResults(Engine.Current.QueTags[1], double.NaN, Engine.Current.FastGetResourceStringForKey("notApplicable"), Engine.Current.FastGetResourceStringForKey("notApplicable"));
                }
                if (ICPRanalysis == -1)
                    PrintICPRtolerances(ComputeNet, networkSummary);
                else
                    networkSummary.StoreICPMCalculationTolerances(false, double.NaN, 0, double.NaN, double.NaN, double.NaN);
            }
        }

        /// <summary>
        /// Passes the network's ICPR flow tolerance, loop count, time step and end time, together
        /// with the storm's HYG print increment.
        /// </summary>
        private void PrintICPRtolerances(ComputeNetType ComputeNet, INetworkSummaryOutput networkSummary)
        {
            networkSummary.StoreICPMCalculationTolerances(true, ComputeNet.ICPRtolQ, ComputeNet.ICPRloops, ComputeNet.ICPRtimeStep, Engine.Current.ppk.HYGprintIncr, ComputeNet.ICPRtimeEnd);

        }

        /// <summary>
        /// Loads the current storm through a data loader keyed by an OUTERR header with zero IDs.
        /// With neither a rainfall header nor rainfall, the summary gets empty texts and frequency
        /// keeps its value. Otherwise frequency is copied out for the node rows.
        /// </summary>
        private void PrintCurrentGlobalDesignStorm(ref double frequency, INetworkSummaryOutput networkSummary)
        {
            IDataHeader NetworkInfo = new DataHeader(DataType.OUTERR, 0, 0, string.Empty, string.Empty);
            IHHDataLoader reader = Engine.Current.DataReader.GetDataLoader(NetworkInfo, new object[] { false, System.Guid.Empty });

            IStormEvent stormData = reader.ReadData() as IStormEvent;
            if (stormData.RainfallHeader == null && stormData.Rainfall == null)
            {
                networkSummary.SetNetworkSummaryResults(string.Empty, double.NaN, string.Empty, string.Empty);
            }
            else
            {
                frequency = stormData.Frequency;
                // RAIN, RAIN1 and RAIN2 rainfall forms report no total depth and take the
                // description key from the storm's own form type. Other forms report TotalDepth
                // and use the rainfall header's form type as the key.
                if (stormData.RainfallHeader.FormType == DataType.RAIN || stormData.RainfallHeader.FormType == DataType.RAIN2 ||
                    stormData.RainfallHeader.FormType == DataType.RAIN1)
                {
                    networkSummary.SetNetworkSummaryResults(stormData.UserTag, double.NaN,
                            Engine.Current.FastGetResourceStringForKey(stormData.FormType.ToString()), stormData.Rainfall.Label);
                }
                else
                {
                    networkSummary.SetNetworkSummaryResults(stormData.UserTag, stormData.TotalDepth,
                            Engine.Current.FastGetResourceStringForKey(stormData.RainfallHeader.FormType.ToString()), stormData.Rainfall.Label);
                }
            }
        }
        #endregion

        #region Support Subroutines
        /// <summary>
        /// Shell sort over positions From..ToNum of an array of link-node numbers, halving the gap
        /// each round. The key is the element label padded to 255 characters followed by its ID and
        /// owner ID, compared ordinally. Each number n is looked up in NodeLinkMap at key (n-1)*78;
        /// for example, n = 3 reads key 156.
        /// </summary>
        private void SortLinkNodeFilePointer(int SortType, int[] SortedLinkNodes, int From, int ToNum)
        {
            int CompTest, LinkNode;
            int NumInList = ToNum - From + 1;
            for (int Gap = NumInList / 2; Gap > 0; Gap /= 2)
            {
                for (int LoopStart = From + Gap; LoopStart <= From + NumInList - 1; LoopStart++)
                {
                    int Store2 = LoopStart - Gap;
                    // The backward walk continues while the earlier key is larger. Setting Store2
                    // to 0 ends it, since From is at least 1 for both callers.
                    while (Store2 > From - 1)
                    {
                        LinkNode = (SortedLinkNodes[Store2] - 1) * 78;
                        IDataHeader NodeLink = Engine.Current.Network.NodeLinkMap[LinkNode].Clone();
                        LinkNode = (SortedLinkNodes[Store2 + Gap] - 1) * 78;
                        IDataHeader NodeLinkGap = Engine.Current.Network.NodeLinkMap[LinkNode].Clone();
                        // IDs are appended as text, so with equal labels ID 10 sorts before ID 9,
                        // because '1' is below '9' ordinally.
                        string Temp1 = NodeLink.Label.PadRight(255) + NodeLink.ID.ToString() + NodeLink.OwnerID.ToString();
                        string Temp2 = NodeLinkGap.Label.PadRight(255) + NodeLinkGap.ID.ToString() + NodeLinkGap.OwnerID.ToString();
                        int Result = string.Compare(Temp1, Temp2, StringComparison.Ordinal);

                        if (Result > 0)
                            CompTest = -1;
                        else
                            CompTest = 0;
                        if (CompTest == -1)
                        {
                            SWAP(ref SortedLinkNodes[Store2], ref SortedLinkNodes[Store2 + 1]);
                            Store2 -= Gap;
                        }
                        else
                            Store2 = 0;
                    }
                }
            }
        }
        private void SWAP(ref int X, ref int Y)
        {
            int t = X;
            X = Y;
            Y = t;
        }
        #endregion Support Subroutines

        #region Build Network

        /// <summary>
        /// Gives each network header in the NetworkElements queue a consecutive HYG number from 1,
        /// in queue order. It records the number on the header and in the settings cache, and
        /// copies the header into HYG table slot n. Slot 0 is not an element: its nArrayElements
        /// holds the count. For example, three network headers fill slots 1..3 and set slot 0's
        /// count to 3.
        /// </summary>
        private void DefineHYGnums()
        {
            IList<IDataHeader> SortQue = Engine.Current.DataReader.DataQueue[CalculationType.NetworkElements];
            int ZeroToNum = SortQue.Count;
            int HYGpointer = 0;

            List<HygTableType> HYGlist = new List<HygTableType>();
            for (int Index = 0; Index < ZeroToNum; Index++)
            {
                IDataHeader header = SortQue[Index];

                if (header.IsNetwork())
                {
                    HYGpointer++;
                    header.HYGnum = HYGpointer;
                    UpdateCache(header, HYGpointer);
                    HygTableType hyg = new HygTableType();
                    hyg.CopyFrom(header);
                    HYGlist.Add(hyg);
                }
            }

            // The array is resized to hold every network header after slot 0, the entries are
            // copied in, and the count in slot 0 is updated.
            if (HYGpointer > 0)
            {
                Array.Resize(ref Engine.Current.HYGpointer, HYGpointer + 1);
                Array.Copy(HYGlist.ToArray(), 0, Engine.Current.HYGpointer, 1, HYGpointer);
            }

            // With no network headers the table keeps its current size and the count becomes 0, so
            // slot 0 has to exist already.
            Engine.Current.HYGpointer[0].nArrayElements = HYGpointer;
        }

        /// <summary>
        /// Looks up the HYG number stored on a cached header, trying the misc, node and link maps
        /// in that order. The first map holding the key wins, and 0 means none holds it.
        /// </summary>
        private int GetHYGnumFor(int ownerID, int id)
        {
            int HYGnum = 0;
            // This key matches UpdateCache, which stores entries under the same CacheKey.
            Pair key = CacheKey(ownerID, id);

            if (Engine.Current.EngineConfiguration.CalculationSettings.Data.MiscMap.ContainsKey(key))
            {
                HYGnum = Engine.Current.EngineConfiguration.CalculationSettings.Data.MiscMap[key].HYGnum;
            }
            else if (Engine.Current.EngineConfiguration.CalculationSettings.Data.NodeMap.ContainsKey(key))
            {
                HYGnum = Engine.Current.EngineConfiguration.CalculationSettings.Data.NodeMap[key].HYGnum;
            }
            else if (Engine.Current.EngineConfiguration.CalculationSettings.Data.LinkMap.ContainsKey(key))
            {
                HYGnum = Engine.Current.EngineConfiguration.CalculationSettings.Data.LinkMap[key].HYGnum;
            }

            return HYGnum;
        }

        /// <summary>
        /// Numbers the configured nodes 1..nNodes in list order and adds each one to the shared
        /// node/link numbering. It gives each node an HYG slot and returns -1 unless an INFLOW or
        /// subarea node was seen. Nodes missing from NodeMap are skipped without any message.
        /// </summary>
        private int Build_NodePointer(HHNetwork network)
        {
            IDataHeader NodeLink;
            // Starts at -1 and becomes 0 at the first hydrograph or subarea node, wherever it
            // falls in the list.
            int HYGfileOnly = -1;

            // Create Some Local Variables for Fast Access and Readability
            IList<Pair> nodes = Engine.Current.EngineConfiguration.CalculationSettings.Network.Nodes;
            IDictionary<Pair, IDataHeader> nodeMap = Engine.Current.EngineConfiguration.CalculationSettings.Data.NodeMap;

            NodePointerType[] NodePointer = network.NodePointer;

            int nNodes = network.nNodes;
            int nLinkNodes = network.nLinkNodes;

            IDictionary<int, IDataHeader> NodeLinkMap = network.NodeLinkMap;
            IDictionary<Pair, int> NodeIDToIndexMap = network.NodeIDToIndexMap;
            IDataHeader currentHeader = Engine.Current.CurrentHeader;
            // -------------------------------------------

            // We are going to be resizing these arrays, so just be conservative
            Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + nodes.Count + 1);
            Array.Resize(ref NodePointer, nodes.Count + 1);

            string status = Engine.Current.FastGetResourceStringForKey("ProcessingNodes");
            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                for (int nodeIdx = 0; nodeIdx < nodes.Count; nodeIdx++)
                {
                    // Status is refreshed about every 125 ms at most, restarting the timer each
                    // time, so large networks show progress without an update for every element.
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.UpdateStatus(status, true, nodeIdx, nodes.Count);
                        timer.Start();
                    }

                    Pair node = nodes[nodeIdx];
                    IDataHeader headerWithDefaultData = null;
                    if (nodeMap.TryGetValue(node, out headerWithDefaultData))
                    {
                        // Each node is made the loaded form while its data is read; the header
                        // current at the start is restored after the loop.
                        Engine.Current.SetLoadedForm(Engine.Current.nForms, headerWithDefaultData);
                        DataType FormType = headerWithDefaultData.FormType;

                        // nLinkNodes carries one shared numbering, for nodes first and then for
                        // links; NumCodeStoreID files the node under that number.
                        nLinkNodes = nLinkNodes + 1;
                        nNodes = nNodes + 1;
                        if (nNodes > NodePointer.Length)
                            Array.Resize(ref  NodePointer, nNodes + 1000 + 1);

                        NodeLink = headerWithDefaultData.Clone();
                        // Set the node type.
                        NodeTypeSet(FormType, nNodes, NodePointer, NodeLink);

                        // Put the table number in the node list so we don't have do a lookup
                        // when we need it.
                        NumCodeStoreID(nLinkNodes, NodeLinkMap, NodeIDToIndexMap, NodeLink);

                        NodePointer[nNodes].NodeNum = nNodes;
                        IHHDataLoader nodeReader = null;
                        IHHElement nodeData = null;

                        switch (FormType)
                        {
                            case DataType.FRMNODEHYD:
                            case DataType.FRMNODESUBAREA:
                                {
                                    // Both clear the -1: a subarea node carries a catchment's
                                    // computed runoff (the storm-sewer network's catchments), which
                                    // needs the network's storm as an INFLOW node's does.
                                    HYGfileOnly = 0;

                                    nodeReader = Engine.Current.DataReader.GetDataLoader(NodeLink);
                                    nodeData = nodeReader.ReadData();
                                    // Hydrograph and subarea nodes reuse the HYG slot that
                                    // DefineHYGnums gave their loaded element, found by owner ID
                                    // and ID; the result is 0 if it was not cached.
                                    int nHYGpointer = GetHYGnumFor(nodeData.OwnerID, nodeData.ID);
                                    NodePointer[nNodes].HYGpointerNumUS = nHYGpointer;
                                }
                                break;

                            default:
                                // Every other node appends a new HYG slot after the current count
                                // and copies its header into it. The table was pre-grown by
                                // nodes.Count, so the extra 1000-slot growth only triggers past
                                // that.
                                Engine.Current.HYGpointer[0].nArrayElements = Engine.Current.HYGpointer[0].nArrayElements + 1;
                                if (Engine.Current.HYGpointer[0].nArrayElements > Engine.Current.HYGpointer.Length)
                                    Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 1000 + 1);
                                NodePointer[nNodes].HYGpointerNumUS = Engine.Current.HYGpointer[0].nArrayElements;
                                nodeReader = Engine.Current.DataReader.GetDataLoader(NodeLink);
                                nodeData = nodeReader.ReadData();
                                Engine.Current.HYGpointer[NodePointer[nNodes].HYGpointerNumUS].CopyFrom(NodeLink);
                                break;
                        }
                        // Both slots start equal; the summary reads the downstream slot separately
                        // for ponds and for the upstream node of pond route links.
                        NodePointer[nNodes].HYGpointerNumDS = NodePointer[nNodes].HYGpointerNumUS;
                    }
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }

            // Trims both arrays to the used entries plus the unused slot 0.
            if (NodePointer.Length > nNodes)
                Array.Resize(ref NodePointer, nNodes + 1);

            if (Engine.Current.HYGpointer.Length > Engine.Current.HYGpointer[0].nArrayElements)
                Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 1);

            Engine.Current.SetLoadedForm(Engine.Current.nForms, currentHeader);

            // Bring back only what we need
            network.nNodes = nNodes;
            network.nLinkNodes = nLinkNodes;
            network.NodePointer = NodePointer;
            network.HYGFileOnly = HYGfileOnly;

            return HYGfileOnly;
        } //end of Build_NodePointer()

        #region Support

        /// <summary>
        /// Maps the node's form type to its node type. An outfall's data is read, and its ICPR
        /// setting 0 gives JCT, while 1 gives E_Q and 2 gives E_T, both also flagging the node
        /// ICPR. Other ICPR values and unlisted form types leave the entry as it was.
        /// </summary>
        private void NodeTypeSet(DataType fType, int NodeNum, NodePointerType[] NodePointer, IDataHeader NodeLink)
        {
            switch (fType)
            {
                case DataType.FRMNODEJCT:
                    NodePointer[NodeNum].NodeType = NodeType.JCT;
                    break;

                case DataType.FRMNODEOUT:
                    IHHDataLoader outfallReader = Engine.Current.DataReader.GetDataLoader(NodeLink);
                    INetworkNodeOutfall outfallNode = outfallReader.ReadData() as INetworkNodeOutfall;
                    switch (outfallNode.ICPR)
                    {
                        case 0:
                            NodePointer[NodeNum].NodeType = NodeType.JCT;
                            break;
                        case 1:
                            NodePointer[NodeNum].NodeType = NodeType.E_Q;
                            NodePointer[NodeNum].ICPR = 1;
                            break;
                        case 2:
                            NodePointer[NodeNum].NodeType = NodeType.E_T;
                            NodePointer[NodeNum].ICPR = 1;
                            break;
                    }
                    break;

                case DataType.FRMNODEHYD:
                    NodePointer[NodeNum].NodeType = NodeType.HYG;
                    break;

                case DataType.FRMNODESUBAREA:
                    NodePointer[NodeNum].NodeType = NodeType.AREA;
                    break;

                case DataType.FRMNODEPOND:
                    NodePointer[NodeNum].NodeType = NodeType.POND;
                    break;
            }
        } // end of NodeTypeSet()
        #endregion

        /// <summary>
        /// Numbers the configured links in list order after the nodes, resolves each link's
        /// upstream and downstream node numbers, and marks ICPR-enabled pond route links on their
        /// nodes. Links missing from LinkMap are skipped. It depends on Build_NodePointer having
        /// run, since FindIDNumCode throws for an end node that is not yet numbered.
        /// </summary>
        private void Build_LinkPointer(HHNetwork network)
        {
            IDataHeader NodeLink;

            // Create Some Local Variables for Fast Access and Readability
            IList<Pair> links = Engine.Current.EngineConfiguration.CalculationSettings.Network.Links;
            IDictionary<Pair, IDataHeader> linkMap = Engine.Current.EngineConfiguration.CalculationSettings.Data.LinkMap;

            LinkPointerType[] LinkPointer = network.LinkPointer;
            NodePointerType[] NodePointer = network.NodePointer;

            int nLinks = network.nLinks;
            int nLinkNodes = network.nLinkNodes;

            IDictionary<int, IDataHeader> NodeLinkMap = network.NodeLinkMap;
            IDictionary<Pair, int> NodeIDToIndexMap = network.NodeIDToIndexMap;
            IDataHeader currentHeader = Engine.Current.CurrentHeader;
            // -------------------------------------------

            string status = Engine.Current.FastGetResourceStringForKey("ProcessingLinks");
            Array.Resize(ref LinkPointer, links.Count + 1);

            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                for (int linkIdx = 0; linkIdx < links.Count; linkIdx++)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.UpdateStatus(status, true, linkIdx, links.Count);
                        timer.Start();
                    }

                    Pair link = links[linkIdx];
                    IDataHeader headerWithDefaultData = null;
                    if (linkMap.TryGetValue(link, out headerWithDefaultData))
                    {
                        // Link data is read with form slot 1 loaded, not nForms as for nodes; slot
                        // 1 is restored to the saved header after the loop.
                        Engine.Current.SetLoadedForm(1, headerWithDefaultData);
                        DataType FormType = headerWithDefaultData.FormType;

                        nLinkNodes = nLinkNodes + 1;
                        nLinks = nLinks + 1;
                        if (nLinks > LinkPointer.Length)
                            Array.Resize(ref LinkPointer, nLinks + 1000 + 1);

                        NodeLink = headerWithDefaultData.Clone();
                        LinkTypeSet(FormType, nLinks, LinkPointer);

                        INetworkLinkElementLoader linkReader = Engine.Current.DataReader.GetDataLoader(NodeLink) as INetworkLinkElementLoader;
                        INetworkLink linkData = linkReader.ReadData() as INetworkLink;
                        // Find the IDs that match up with Upstream and Downstream Nodes
                        LinkPointer[nLinks].NodeNumUS = FindIDNumCode(network, linkData.UpstreamNode);
                        LinkPointer[nLinks].NodeNumDS = FindIDNumCode(network, linkData.DownstreamNode);

                        // Put the table number in the node list so we don't have to do a lookup when we need it.
                        NumCodeStoreID(nLinkNodes, NodeLinkMap, NodeIDToIndexMap, NodeLink);
                        // LinkNum is the link's place in the shared node-link numbering; for
                        // example, after 5 nodes have been numbered, the first link gets 6.
                        LinkPointer[nLinks].LinkNum = nLinkNodes;

                        // The link gets no downstream HYG slot and no ICPR flag unless set below.
                        LinkPointer[nLinks].HYGpointerNumDS = 0;
                        LinkPointer[nLinks].ICPR = 0;
                        // Tests the loaded data's link type, whereas LinkTypeSet used the header's
                        // form type.
                        if (linkData.LinkType == LinkType.PONDrt)
                        {
                            // If it is an ICPR system, then there will be a set of ICPR
                            // tolerances in the Links - we just need to identify that the
                            // upstream node in these links are ICPR enabled conduits.
                            INetworkPondRouteLink temp = linkData as INetworkPondRouteLink;
                            LinkPointer[nLinks].ICPR = temp.ICPR;
                            // An ICPR pond route link flags its upstream node as ICPR, and also
                            // its downstream node when that node is a pond.
                            if (LinkPointer[nLinks].ICPR == 1)
                            {
                                NodePointer[LinkPointer[nLinks].NodeNumUS].ICPR = 1;
                                switch (NodePointer[LinkPointer[nLinks].NodeNumDS].NodeType)
                                {
                                    case NodeType.POND:
                                        NodePointer[LinkPointer[nLinks].NodeNumDS].ICPR = 1;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }

            if (LinkPointer.Length > nLinks)
                Array.Resize(ref LinkPointer, nLinks + 1);

            Engine.Current.SetLoadedForm(1, currentHeader);
            network.LinkPointer = LinkPointer;
            network.NodePointer = NodePointer;
            network.nLinks = nLinks;
            network.nLinkNodes = nLinkNodes;
        } //end of Build_LinkPointer()

        /// <summary>
        /// Reach forms become REACH, ICPR link forms become PONDrt, and every other form becomes
        /// ADD. ADD links are left out of the summary and of the ICPR diversion warning.
        /// </summary>
        private void LinkTypeSet(DataType fType, int LinkNum, LinkPointerType[] LinkPointer)
        {
            switch (fType)
            {
                case DataType.FRMLINKREACH:
                    LinkPointer[LinkNum].LinkType = LinkType.REACH;
                    break;

                case DataType.ICPR_LINK:
                    LinkPointer[LinkNum].LinkType = LinkType.PONDrt;
                    break;

                default:
                    LinkPointer[LinkNum].LinkType = LinkType.ADD;
                    break;
            }
        } //end of LinkTypeSet()

        #region Sort Link Pointers
        /// <summary>
        /// Sorts LinkPointer positions 1..nLinks by the sortable text of each link's upstream or
        /// downstream node header. With StoreMinimalResults it uses Array.Sort with a comparer and
        /// returns. Otherwise a Shell sort halves the gap from nLinks/2 down to 1, moving a link
        /// back while the earlier key compares ordinally greater. Links with equal keys end up
        /// adjacent, which FindDiversions and FindClusters rely on.
        /// </summary>
        private void SortLinkPointers(int SortType, SortIDType SortID, int nLinks, LinkPointerType[] LinkPointer)
        {
            int CompTest;
            string NodeLink = string.Empty;
            string ContiIDlink = string.Empty;

            int Store2;
            int NumInList = nLinks / 2;

            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                if (Engine.Current.EngineConfiguration.StoreMinimalResults)
                {
                    if (SortID == SortIDType.SortByUpstreamID)
                    {
                        Array.Sort(LinkPointer, 1, nLinks, new LinkPointerComparerUpstream());
                        return;
                    }
                    else if (SortID == SortIDType.SortByDownstream)
                    {
                        Array.Sort(LinkPointer, 1, nLinks, new LinkPointerComparerDownstream());
                        return;
                    }
                    // An unlisted sort ID makes no change on this path; on the Shell path both
                    // keys stay empty, compare equal and cause no swaps.
                    return;
                }

                while (NumInList > 0)
                {
                    for (int LoopStart = NumInList + 1; LoopStart <= nLinks; LoopStart++)
                    {
                        Store2 = LoopStart - NumInList;
                        while (Store2 > 0)
                        {
                            switch (SortID)
                            {
                                case SortIDType.SortByUpstreamID:
                                    IDataHeader NodeLinkIndex = NumCodeToID(LinkPointer[Store2].NodeNumUS);
                                    ContiIDlink = NodeLinkIndex.ToSortableString();
                                    NodeLinkIndex = NumCodeToID(LinkPointer[Store2 + NumInList].NodeNumUS);
                                    NodeLink = NodeLinkIndex.ToSortableString();
                                    break;

                                case SortIDType.SortByDownstream:
                                    NodeLinkIndex = NumCodeToID(LinkPointer[Store2].NodeNumDS);
                                    ContiIDlink = NodeLinkIndex.ToSortableString();
                                    NodeLinkIndex = NumCodeToID(LinkPointer[Store2 + NumInList].NodeNumDS);
                                    NodeLink = NodeLinkIndex.ToSortableString();
                                    break;
                            }

                            int Result = string.Compare(ContiIDlink, NodeLink, StringComparison.Ordinal);

                            if (Result > 0)
                                CompTest = -1;
                            else
                                CompTest = 0;

                            if (CompTest == -1)
                            {
                                SWAP(ref LinkPointer[Store2], ref LinkPointer[Store2 + NumInList]);
                                Store2 -= NumInList;
                            }
                            else
                                Store2 = 0;
                        }
                        // Refreshes status about every 125 ms at most during long sorts.
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }
                    }
                    NumInList = NumInList / 2;
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
        }
        #endregion Sort Link Pointers

        #region System Connectivity

        /// <summary>
        /// Runs the connectivity steps in a fixed order on local copies of the network's counts and
        /// arrays, then writes all of them back, since some steps replace arrays. The upstream sort
        /// comes before FindDiversions, which compares neighbouring links. The downstream sort
        /// comes before FindClusters, and SetDiversionsToArrayNum runs after it so the positions it
        /// stores match the final order. The last three steps are skipped once IsDataOK is false.
        /// </summary>
        private void Build_NetworkList(HHNetwork network)
        {
            int nNodes = network.nNodes;
            int nLinks = network.nLinks;
            int nClusters = network.nClusters;
            int nDiversions = network.nDiversions;
            int[] ClusterOrderUStoDS = network.ClusterOrdeUStoDS;
            NodePointerType[] NodePointer = network.NodePointer;
            LinkPointerType[] LinkPointer = network.LinkPointer;
            ClusterType[,] ClusterLinks = network.ClusterLinks;
            ClusterType[,] DiversionLinks = network.DiversionLinks;

            // Sort the LinkList based on the upstream node, this will be fixed everytime.
            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork_SortUpstream"), true, 1, 9);
            SortLinkPointers(0, SortIDType.SortByUpstreamID, nLinks, LinkPointer);

            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork_FindOutfalls"), true, 2, 9);
            FindWatershedOutfallNodes(nLinks, LinkPointer, NodePointer);

            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork_FindDiversions"), true, 3, 9);
            FindDiversions(ref nLinks, ref LinkPointer, ref nNodes, ref NodePointer,
                 ref nDiversions, ref DiversionLinks);

            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork_SortDownstream"), true, 4, 9);
            SortLinkPointers(0, SortIDType.SortByDownstream, nLinks, LinkPointer);

            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork_FindClusters"), true, 5, 9);
            // Passes the array held by the network; FindClusters replaces it with one sized to the
            // clusters it finds.
            FindClusters(nLinks, LinkPointer, ref nClusters, ref ClusterLinks);

            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork_BuildClustrsUStoDS"), true, 6, 9);
            BuildClusterOrderUStoDS(ref ClusterOrderUStoDS, nClusters, ClusterLinks, LinkPointer, nNodes, NodePointer);

            if (Engine.Current.IsDataOK)
            {
                Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork"), true, 7, 9);
                SetDiversionsToArrayNum(nLinks, LinkPointer, nDiversions, DiversionLinks);
            }

            if (Engine.Current.IsDataOK)
            {
                Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork"), true, 8, 9);
                CheckICPRdiversions(nDiversions, DiversionLinks, nLinks, LinkPointer, nNodes, NodePointer);
            }

            if (Engine.Current.IsDataOK)
            {
                Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork"), true, 9, 9);
                CheckICPRclusterSequence(ClusterOrderUStoDS, nClusters, ClusterLinks, LinkPointer, NodePointer);
            }

            network.nNodes = nNodes;
            network.nLinks = nLinks;
            network.nClusters = nClusters;
            network.nDiversions = nDiversions;
            network.ClusterOrdeUStoDS = ClusterOrderUStoDS;
            network.NodePointer = NodePointer;
            network.LinkPointer = LinkPointer;
            network.ClusterLinks = ClusterLinks;
            network.DiversionLinks = DiversionLinks;

            Engine.Current.UpdateStatus(Engine.Current.FastGetResourceStringForKey("ProcessingNetwork"), true, 10, 9);
        } //end of Build_NetworkList()

        /// <summary>
        /// Sets NoOutfall = -1 on each node that is the upstream end of some link. Nodes never
        /// upstream of a link keep their value, and BuildClusterOrderUStoDS treats NoOutfall 0 as
        /// an outfall. Values are not reset first, so a node keeps a -1 set by an earlier call.
        /// </summary>
        private void FindWatershedOutfallNodes(int nLinks, LinkPointerType[] LinkPointer,
             NodePointerType[] NodePointer)
        {
            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                for (int Look = 1; Look <= nLinks; Look++)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.RefreshStatus();
                        timer.Start();
                    }
                    NodePointer[LinkPointer[Look].NodeNumUS].NoOutfall = -1;// -1 says its not the outfall
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Groups links leaving the same upstream node into diversions, working on links already
        /// sorted by upstream node. Two passes share the same logic. The first counts diversions
        /// and the widest group, then allocates DiversionLinks. The second fills each row with the
        /// count in column 0 and LinkNum values in columns 1 onward. A pond that starts a link gets
        /// a diversion even for a single link, while other nodes need at least two links.
        /// </summary>
        private void FindDiversions(ref int nLinks, ref LinkPointerType[] LinkPointer, ref int nNodes, ref NodePointerType[] NodePointer,
            ref int nDiversions, ref ClusterType[,] DiversionLinks)
        {
            int Linkup = 0;
            int NodeNum = 0;
            int LinksInClus;


            // Find the Division of Network Nodes
            nDiversions = 0;
            LinksInClus = 0;

            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                // With zero or one link no diversions are searched, and DiversionLinks keeps the
                // array it came in with.
                if (nLinks > 1)
                {
                    for (int NetwrkLoop = 1; NetwrkLoop <= 2; NetwrkLoop++)
                    {
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }

                        nDiversions = 0;
                        // LinksInClus starts at 2, so the allocated rows can hold at least two
                        // links.
                        LinksInClus = 2;

                        for (int NodeIndex = 1; NodeIndex <= nNodes; NodeIndex++)
                        {
                            if (timer.ElapsedMilliseconds > 125)
                            {
                                Engine.Current.RefreshStatus();
                                timer.Start();
                            }


                            // Clears node diversion numbers on each pass, so the pond check below
                            // starts fresh.
                            NodePointer[NodeIndex].Diversion = 0;
                        }

                        for (int NetLoop = 2; NetLoop <= nLinks; NetLoop++)
                        {
                            if (timer.ElapsedMilliseconds > 125)
                            {
                                Engine.Current.RefreshStatus();
                                timer.Start();
                            }


                            NodeNum = LinkPointer[NetLoop - 1].NodeNumUS;
                            // A pond not yet in a diversion opens one with this single link. If
                            // the next link shares the pond, the branch below does not count a new
                            // diversion and rewrites the same row.
                            if ((NodePointer[NodeNum].NodeType == NodeType.POND) & NodePointer[NodeNum].Diversion < 1)
                            {
                                Linkup = 1;
                                LinkPointer[NetLoop - 1].Diversion = 1;

                                nDiversions = nDiversions + 1;
                                if (NetwrkLoop == 2)
                                {
                                    DiversionLinks[nDiversions, 0].LinkArray = Linkup;
                                    DiversionLinks[nDiversions, 1].LinkArray = LinkPointer[NetLoop - 1].LinkNum;
                                }
                            }

                            // Example with upstream nodes A (pond), A, B, B, B, C: link 1 opens
                            // diversion 1 for A, and link 2 joins it as {2, link1, link2}. Links 3
                            // to 5 form diversion 2 as {3, link3, link4, link5}. C is not a pond,
                            // so the result is 2 diversions with up to 3 links.
                            if (LinkPointer[NetLoop - 1].NodeNumUS == LinkPointer[NetLoop].NodeNumUS)
                            {
                                if (NodePointer[LinkPointer[NetLoop - 1].NodeNumUS].NodeType != NodeType.POND)
                                {
                                    nDiversions = nDiversions + 1;
                                }
                                LinkPointer[NetLoop - 1].Diversion = 1;

                                LinkPointer[NetLoop].Diversion = 2;


                                Linkup = 2;
                                if (NetwrkLoop == 2)
                                {
                                    DiversionLinks[nDiversions, 0].LinkArray = Linkup;
                                    DiversionLinks[nDiversions, 1].LinkArray = LinkPointer[NetLoop - 1].LinkNum;
                                    DiversionLinks[nDiversions, 2].LinkArray = LinkPointer[NetLoop].LinkNum;
                                }

                                // The node records the number of the diversion that leaves it.
                                NodePointer[LinkPointer[NetLoop].NodeNumUS].Diversion = nDiversions;

                                int diversionSearch = -1;
                                // Advances NetLoop through the rest of the run. The enclosing for
                                // loop then steps once more, so the link that ended the run is
                                // next compared with its successor.
                                while (NetLoop < nLinks && diversionSearch == -1)
                                {
                                    if (timer.ElapsedMilliseconds > 125)
                                    {
                                        Engine.Current.RefreshStatus();
                                        timer.Start();
                                    }

                                    NetLoop++;
                                    if (LinkPointer[NetLoop - 1].NodeNumUS == LinkPointer[NetLoop].NodeNumUS)
                                    {
                                        Linkup = Linkup + 1;
                                        if (Linkup > LinksInClus)
                                            LinksInClus = Linkup;
                                        if (NetwrkLoop == 2)
                                        {
                                            // Set the first element of the row to the total Links
                                            DiversionLinks[nDiversions, 0].LinkArray = Linkup;
                                            DiversionLinks[nDiversions, Linkup].LinkArray = LinkPointer[NetLoop].LinkNum;

                                            // A link's Diversion holds its column in the row: 1
                                            // and 2 for the first pair, then 3, 4 and so on.
                                            LinkPointer[NetLoop].Diversion = System.Convert.ToInt32(Linkup);
                                        }
                                    }
                                    else
                                    {
                                        diversionSearch = 0;
                                    }
                                }
                            }
                        }
                        // Check for diversion out of last node
                        NodeNum = LinkPointer[nLinks].NodeNumUS;
                        // The main loop only examines link NetLoop-1 as a pond start, so the last
                        // link is checked here separately.
                        if ((NodePointer[NodeNum].NodeType == NodeType.POND) & NodePointer[NodeNum].Diversion < 1)
                        {
                            Linkup = 1;
                            LinkPointer[nLinks].Diversion = 1;

                            nDiversions = nDiversions + 1;

                            if (NetwrkLoop == 2)
                            {
                                DiversionLinks[nDiversions, 0].LinkArray = Linkup;
                                DiversionLinks[nDiversions, 1].LinkArray = LinkPointer[nLinks].LinkNum;
                            }
                        }
                        if (NetwrkLoop == 1)
                        {
                            // Sized one row and one column beyond the counts, on top of the unused
                            // index 0.
                            DiversionLinks = new ClusterType[nDiversions + 1 + 1, LinksInClus + 1 + 1];
                        }
                    } // NetwrkLoop, to set ClusterLinks(DivCnt, 0).LinkArray = Linkup
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }


        } //end of FindDiversions()

        /// <summary>
        /// Groups links, already sorted by downstream node, into clusters of consecutive links that
        /// share a downstream node. Like FindDiversions, it makes a counting pass that allocates
        /// ClusterLinks and then a filling pass. Row n holds the link count in column 0 and
        /// LinkPointer positions from column 1. Example: downstream nodes 5, 5, 7 give cluster 1 as
        /// {2, 1, 2} and cluster 2 as {1, 3}.
        /// </summary>
        private void FindClusters(int nLinks, LinkPointerType[] LinkPointer,
                ref int nClusters,
                ref ClusterType[,] ClusterLinks)
        {
            int Count;
            int Increment;
            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                // Find the clustering of the links
                for (int Loop = 1; Loop <= 2; Loop++)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.RefreshStatus();
                        timer.Start();
                    }

                    Count = 1;
                    nClusters = 1;
                    Increment = 1;
                    // The first link opens cluster 1. In the counting pass this writes into the
                    // array passed in, which must be at least 2 by 2.
                    ClusterLinks[nClusters, 0].LinkArray = 1;
                    ClusterLinks[1, 1].LinkArray = 1;
                    if (nLinks > 1)
                    {
                        for (int LinkIndex = 2; LinkIndex <= nLinks; LinkIndex++)
                        {
                            if (timer.ElapsedMilliseconds > 125)
                            {
                                Engine.Current.RefreshStatus();
                                timer.Start();
                            }

                            if (LinkPointer[LinkIndex - 1].NodeNumDS == LinkPointer[LinkIndex].NodeNumDS)
                            {
                                Count = Count + 1;
                            }
                            else
                            {
                                nClusters = nClusters + 1;
                                Count = 1;
                            }

                            if (Count > Increment)
                            {
                                Increment = Count;
                            }
                            if (Loop == 2)
                            {
                                // Set the first element of the row to the total number of links
                                ClusterLinks[nClusters, 0].LinkArray = ClusterLinks[nClusters, 0].LinkArray + 1;
                                ClusterLinks[nClusters, Count].LinkArray = LinkIndex;
                            }
                        }
                    }
                    if (Loop == 1)
                        ClusterLinks = new ClusterType[nClusters + 1, Increment + 1 + 1];
                } // End Loop Clusters
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
        } //end of FindClusters()

        /// <summary>
        /// Orders clusters from upstream to downstream, starting from the clusters that drain to
        /// outfall nodes. For each upstream node of each listed cluster's links, it appends the
        /// first cluster ending at that node, so the list runs from the outfalls upstream.
        /// Duplicates are dropped, keeping each one's last occurrence, and the list is read
        /// backwards. A count other than nClusters records a fatal error.
        /// </summary>
        private void BuildClusterOrderUStoDS(ref int[] ClusterOrderUStoDS, int nClusters,
             ClusterType[,] ClusterLinks, LinkPointerType[] LinkPointer, int nNodes, NodePointerType[] NodePointer)
        {
            int Search;
            int Count2 = 0;
            int ClusOrde = 0;
            // Unsorted starts at twice the cluster count and grows when needed; it holds the
            // search history passed to CheckForLoop.
            int nLinmax = nClusters * 2;
            int[] Unsorted = new int[nLinmax + 1];
            int[] ClusterList = new int[nNodes + 1];

            // Get the Clusters attached to the outfall nodes
            int ClusList = 0;

            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                for (int Node = 1; Node <= nNodes; Node++)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.RefreshStatus();
                        timer.Start();
                    }
                    if (NodePointer[Node].NoOutfall == 0)
                    {
                        ClusList = ClusList + 1;
                        if (ClusList >= ClusterList.Length)
                            Array.Resize(ref ClusterList, ClusList + nNodes + 1);

                        // The outfall's cluster is the first one with a link ending at that node,
                        // or 0 if none has one.
                        ClusterList[ClusList] = FindOutfallClusterNum(NodePointer[Node].NodeNum, nClusters, ClusterLinks, LinkPointer);
                    }
                }
                if (ClusterList.Length > ClusList)
                    Array.Resize(ref ClusterList, ClusList + 1);

                // Check the connectivity to the upstream end of the system
                Search = 0;
                int scanIndex = 0;

                // The upstream search is skipped when every cluster has a single link (nClusters
                // equals nLinks) and StoreMinimalResults is set, so only the outfall clusters are
                // listed.
                if (!((nClusters == Engine.Current.Network.nLinks) && Engine.Current.EngineConfiguration.StoreMinimalResults))
                {
                    while (Search < ClusList)
                    {
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }

                        Search += 1;
                        // The while loop ends once every listed cluster, including those appended
                        // during the walk, has been searched.
                        int linkSize = ClusterLinks[ClusterList[Search], 0].LinkArray;
                        for (int LinkIndex = 1; LinkIndex <= linkSize; LinkIndex++)
                        {
                            if (timer.ElapsedMilliseconds > 125)
                            {
                                Engine.Current.RefreshStatus();
                                timer.Start();
                            }

                            // scanIndex is this link's upstream node; a cluster ending at that
                            // node feeds this one.
                            scanIndex = LinkPointer[ClusterLinks[ClusterList[Search], LinkIndex].LinkArray].NodeNumUS;
                            for (int ClusNum = 1; ClusNum <= nClusters; ClusNum++)
                            {
                                if (timer.ElapsedMilliseconds > 125)
                                {
                                    Engine.Current.RefreshStatus();
                                    timer.Start();
                                }

                                // All links of a cluster share one downstream node, so its first
                                // link is enough to test the cluster.
                                if (scanIndex == LinkPointer[ClusterLinks[ClusNum, 1].LinkArray].NodeNumDS)
                                {
                                    ClusList = ClusList + 1;
                                    System.Array.Resize(ref ClusterList, ClusList + 1);

                                    ClusterList[ClusList] = ClusNum;
                                    Count2 = Count2 + 1;
                                    if (Count2 > nLinmax)
                                    {
                                        nLinmax = Count2 + 1;
                                        Array.Resize(ref Unsorted, nLinmax + 1);
                                    }
                                    Unsorted[Count2] = ClusNum;

                                    // Check for a loop in the system that will cause eternal search
                                    CheckForLoop(Count2, Unsorted, nClusters, ClusterLinks, LinkPointer, nNodes, NodePointer);
                                    // A loop reported by CheckForLoop stops the ordering at once
                                    // and leaves ClusterOrderUStoDS unchanged.
                                    if (!Engine.Current.IsDataOK)
                                        return; // loop with either Res Out or Brid

                                    // Only the first cluster ending at this upstream node is
                                    // taken.
                                    ClusNum = nClusters + 1;
                                }
                            }
                        } // of ClusNum
                    } /* End while of search through system */
                }
                // Fix a problem with the order of the clusters
                if (ClusList > 1)
                {
                    // Example: the list 1, 2, 3, 2 becomes 1, -1, 3, 2, and read backwards it
                    // gives the order 2, 3, 1.
                    int End = ClusList;
                    while (End >= 2)
                    {
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }

                        // Earlier duplicates in ClusterList are set to -1 in place.
                        if (ClusterList[End] != -1)
                        {
                            for (int Order = End - 1; Order >= 1; Order--)
                            {
                                if (ClusterList[Order] == ClusterList[End])
                                    ClusterList[Order] = -1;
                            }
                        }
                        --End;
                    } // while End

                    // Store the cluster order from upstream to downstream
                    ClusOrde = 0;
                    Array.Resize(ref ClusterOrderUStoDS, ClusList + 1);
                    for (Count2 = ClusList; Count2 >= 1; Count2--)
                    {
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }
                        if (ClusterList[Count2] != -1)
                        {
                            ClusOrde = ClusOrde + 1;
                            if (ClusOrde > ClusterOrderUStoDS.Length + 1)
                                Array.Resize(ref ClusterOrderUStoDS, ClusOrde + ClusList + 1);

                            ClusterOrderUStoDS[ClusOrde] = ClusterList[Count2];
                        }
                    }
                    if (ClusterOrderUStoDS.Length > (ClusOrde + 1))
                        Array.Resize(ref ClusterOrderUStoDS, ClusOrde + 1);
                }
                else
                {
                    ClusOrde = 1;
                    // With a single listed cluster the order is just that cluster;
                    // ClusterOrderUStoDS needs at least two slots here.
                    ClusterOrderUStoDS[1] = ClusterList[1];
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
            // Check for all the clusters to accounted for
            if (ClusOrde != nClusters)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.NetworkLinkUpstomStreamConnectivityError);
                Engine.Current.DataReader.Messages.CheckForFatalErrors();
            }
        } //end of BuildClusterOrderUStoDS()

        /// <summary>
        /// Sets IsDataOK to true, then looks for a loop only once the history exceeds 9999 entries.
        /// In that case the last three cluster numbers form a pattern, and the code scans backwards
        /// for earlier windows matching it. More than five matches record a fatal loop error
        /// listing each looping cluster's first link and its upstream and downstream nodes. They
        /// also set IsDataOK to false, which stops the caller.
        /// </summary>
        private void CheckForLoop(int SequenceTotal, int[] Sequence, int nClusters, ClusterType[,] ClusterLinks, LinkPointerType[] LinkPointer, int nNodes, NodePointerType[] NodePointer)
        {
            Engine.Current.IsDataOK = true;
            int SequenceCount;
            int ComparisonResult, Look1, Tern, ClustLink;
            int SeqCheck = 4;
            int Swap, jumpAhead;
            IDataHeader NodeLinkIndex;

            int[] CheckTest = new int[SeqCheck + 1];
            int[] CheckMatch = new int[SeqCheck + 1];
            if (SequenceTotal > 9999)
            {
                // Store the upstream end of the sequence
                SequenceCount = 3;
                Tern = 0;
                for (int Look = SequenceTotal - (SequenceCount - 1); Look <= SequenceTotal; Look++)
                {
                    Tern = Tern + 1;
                    CheckTest[Tern] = Sequence[Look];
                }

                // Find the upstream end of the sequence
                Swap = SequenceTotal - 2 * SequenceCount + 1;
                Look1 = 0;
                jumpAhead = 1;
                while ((Swap > 0) && (Engine.Current.IsDataOK == true))
                {
                    // Store the used sequence
                    Tern = 0;
                    ComparisonResult = -1;
                    Tern = 1;
                    for (; Tern <= SequenceCount; Tern++)
                    {
                        CheckMatch[Tern] = Sequence[Swap + (Tern - 1)];
                        if (CheckMatch[Tern] != CheckTest[Tern])
                            ComparisonResult = 0;
                    }

                    if (ComparisonResult == -1)
                    {
                        // Loop found
                        Look1 = Look1 + 1;
                        if (jumpAhead == 1)
                            jumpAhead = SequenceTotal - (SequenceCount - 1) - 1;
                    }

                    Swap = Swap - jumpAhead;
                    if (Look1 > 5)
                    {
                        // Get the link-node about the loop
                        List<IDataHeader> messageParameters = new List<IDataHeader>();
                        // The message covers the last jumpAhead entries of the history.
                        Tern = SequenceTotal - jumpAhead + 1;
                        for (; Tern <= SequenceTotal; Tern++)
                        {
                            ClustLink = ClusterLinks[Sequence[Tern], 1].LinkArray;

                            NodeLinkIndex = NumCodeToID(LinkPointer[ClustLink].LinkNum);
                            messageParameters.Add(NodeLinkIndex);

                            // Upstream Node
                            NodeLinkIndex = NumCodeToID(LinkPointer[ClustLink].NodeNumUS);
                            messageParameters.Add(NodeLinkIndex);

                            // Downstream Node
                            NodeLinkIndex = NumCodeToID(LinkPointer[ClustLink].NodeNumDS);
                            messageParameters.Add(NodeLinkIndex);
                        }
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.NetworkFoundLoopErrorRemoveBridgeOrReservoirOut, messageParameters);
                        Engine.Current.IsDataOK = false;
                    }
                }  // Loop to find the upstream end of the sequence
            }
        } //end of CheckForLoop()

        /// <summary>
        /// Returns the first cluster, in cluster order, that has a link whose downstream node is
        /// the given node number, or 0 when none has one. Both loop counters are pushed past their
        /// ends to stop at the first match.
        /// </summary>
        private int FindOutfallClusterNum(int NodeArrayNum, int nClusters,
             ClusterType[,] ClusterLinks, LinkPointerType[] LinkPointer)
        {
            int ClusterNum = 0;

            for (int ClustersReq = 1; ClustersReq <= nClusters; ClustersReq++)
            {
                int linkSize = ClusterLinks[ClustersReq, 0].LinkArray;
                for (int LoopLinks = 1; LoopLinks <= linkSize; LoopLinks++)
                {
                    int ClustLink = ClusterLinks[ClustersReq, LoopLinks].LinkArray;
                    if (NodeArrayNum == LinkPointer[ClustLink].NodeNumDS)
                    {
                        ClusterNum = ClustersReq;
                        LoopLinks = linkSize + 1;
                        ClustersReq = nClusters + 1;
                    }
                }
            }
            return ClusterNum;
        } //end of FindOutfallClusterNum()

        /// <summary>
        /// Replaces each LinkNum that FindDiversions stored with the link's current position in
        /// LinkPointer, found by a linear scan; a number not found stays as it was. After this the
        /// diversion rows hold positions, matching PointerNum in PrintNetworkSummaryLinkLine.
        /// </summary>
        private void SetDiversionsToArrayNum(int nLinks, LinkPointerType[] LinkPointer, int nDiversions, ClusterType[,] DiversionLinks)
        {
            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                for (int DiverLoop = 1; DiverLoop <= nDiversions; DiverLoop++)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.RefreshStatus();
                        timer.Start();
                    }

                    for (int LinksUp = 1; LinksUp <= DiversionLinks[DiverLoop, 0].LinkArray; LinksUp++)
                    {
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }

                        for (int NetworkLinks = 1; NetworkLinks <= nLinks; NetworkLinks++)
                        {
                            if (timer.ElapsedMilliseconds > 125)
                            {
                                Engine.Current.RefreshStatus();
                                timer.Start();
                            }

                            if (DiversionLinks[DiverLoop, LinksUp].LinkArray == LinkPointer[NetworkLinks].LinkNum)
                            {
                                DiversionLinks[DiverLoop, LinksUp].LinkArray = NetworkLinks;
                                NetworkLinks = nLinks + 1;
                            }
                        }
                    }
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
        } //end of SetDiversionsToArrayNum()
        #endregion System Connectivity

        #region ICPR
        /// <summary>
        /// Adds one warning, naming the node, for each link that meets all of these conditions. The
        /// link leaves a node whose Diversion value is above 1 and is that diversion's first link
        /// (Diversion 1). It is also not ICPR-enabled and is neither a reach nor an ADD link.
        /// </summary>
        private void CheckICPRdiversions(
             int nDiversions, ClusterType[,] DiversionLinks,
             int nLinks, LinkPointerType[] LinkPointer,
             int nNodes, NodePointerType[] NodePointer)
        {
            int NodeOut;

            int strucCnt = 0;
            int[] ICPRstruc = new int[strucCnt + 2 + 1];

            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                // Check for conduits coming into diversions that are not ICPR enabled
                for (int NetLoop = 1; NetLoop <= nLinks; NetLoop++)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.RefreshStatus();
                        timer.Start();
                    }
                    NodeOut = LinkPointer[NetLoop].NodeNumUS;
                    if ((NodePointer[NodeOut].Diversion > 1) && (LinkPointer[NetLoop].Diversion == 1) && (LinkPointer[NetLoop].ICPR != 1) && (LinkPointer[NetLoop].LinkType != LinkType.REACH)
                        && (LinkPointer[NetLoop].LinkType != LinkType.ADD))
                    {
                        strucCnt = strucCnt + 1;
                        Array.Resize(ref ICPRstruc, strucCnt + 2 + 1);
                        ICPRstruc[strucCnt] = NetLoop;
                        IDataHeader Reporting = NumCodeToID(NodeOut).Clone();
                        Engine.Current.AddWarningMessage(WarningMessageKeys.NetworkIcprForDiversionNodeWarningNotProperDownstreamLinks, Reporting);
                    }
                }
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
        } //end of CheckICPRdiversions()

        /// <summary>
        /// Moves an ICPR-ending cluster to just ahead of the cluster it feeds when a cluster with a
        /// non-ICPR downstream node lies between them. For each position it scans later clusters,
        /// flagging any non-ICPR one, until it finds an ICPR-ending cluster with a link starting at
        /// the current cluster's downstream node. After a move, NewStart is reset so the scan
        /// restarts at position 1. The last position is never a starting point.
        /// </summary>
        private void CheckICPRclusterSequence(int[] ClusterOrderUStoDS, int nClusters, ClusterType[,] ClusterLinks, LinkPointerType[] LinkPointer, NodePointerType[] NodePointer)
        {
            int CountUpNode;
            int HoldCluster, SearchDS, ItsLinksDS, LinksDS, ConNum;
            int ClusterLoop = 0;
            int NewStart = 1;
            int Order, Branch;

            HmCodeTimer timer = new HmCodeTimer();
            timer.Start();
            try
            {
                while (NewStart < nClusters)
                {
                    if (timer.ElapsedMilliseconds > 125)
                    {
                        Engine.Current.RefreshStatus();
                        timer.Start();
                    }

                    ClusterLoop = 0;
                    Order = ClusterOrderUStoDS[NewStart];
                    ConNum = ClusterLinks[Order, 1].LinkArray;
                    SearchDS = LinkPointer[ConNum].NodeNumDS;
                    if (NodePointer[SearchDS].ICPR == 1)
                    {
                        ClusterLoop = 0;
                        for (Branch = NewStart + 1; Branch <= nClusters; Branch++)
                        {
                            if (timer.ElapsedMilliseconds > 125)
                            {
                                Engine.Current.RefreshStatus();
                                timer.Start();
                            }

                            HoldCluster = ClusterOrderUStoDS[Branch];
                            LinksDS = ClusterLinks[HoldCluster, 1].LinkArray;
                            ItsLinksDS = LinkPointer[LinksDS].NodeNumDS;
                            if (NodePointer[ItsLinksDS].ICPR == 0)
                                ClusterLoop = (-1);
                            else
                            {
                                // Need to check the conduit to see if that is ICPR enabled conduit
                                int linkSize = ClusterLinks[HoldCluster, 0].LinkArray;
                                for (int J = 1; J <= linkSize; J++)
                                {
                                    if (timer.ElapsedMilliseconds > 125)
                                    {
                                        Engine.Current.RefreshStatus();
                                        timer.Start();
                                    }

                                    LinksDS = ClusterLinks[HoldCluster, J].LinkArray;
                                    CountUpNode = LinkPointer[LinksDS].NodeNumUS;
                                    if (SearchDS == CountUpNode)
                                    {
                                        if (ClusterLoop == (-1))
                                        {
                                            ScoottClusterDS(NewStart, Branch, ClusterOrderUStoDS);
                                            NewStart = 0;
                                        }
                                        Branch = nClusters + 1;
                                        J = linkSize + 1;
                                    }
                                }
                            }
                        } // For Branch loop
                    }
                    NewStart += 1;
                }  // While NewStart loop
            }
            finally
            {
                timer.Dispose();
                timer = null;
            }
        } //end of CheckICPRclusterSequence()

        /// <summary>
        /// Moves the entry at ClusterN to NewPosition-1 and shifts the entries between them left by
        /// one. Example: order a, b, c, d with ClusterN 1 and NewPosition 3 becomes b, a, c, d.
        /// </summary>
        private void ScoottClusterDS(int ClusterN, int NewPosition, int[] ClusterOrderUStoDS)
        {
            int Scoot = ClusterOrderUStoDS[ClusterN];
            for (int ClusLoc = ClusterN; ClusLoc <= NewPosition - 1; ClusLoc++)
            {
                ClusterOrderUStoDS[ClusLoc] = ClusterOrderUStoDS[ClusLoc + 1];
            }
            ClusterOrderUStoDS[NewPosition - 1] = Scoot;
        } //end of ScoottClusterDS()
        #endregion ICPR

        #region NetworkListInfo

        /// <summary>
        /// Returns a clone of the header stored for link-node number ArrayNum at NodeLinkMap key
        /// (ArrayNum-1)*78; for example, number 4 reads key 234. The indexer throws
        /// KeyNotFoundException when no entry is there.
        /// </summary>
        private IDataHeader NumCodeToID(int ArrayNum)
        {
            int LinkNode = (ArrayNum - 1) * 78;
            return Engine.Current.Network.NodeLinkMap[LinkNode].Clone();
        }
        private void SWAP(ref LinkPointerType X, ref LinkPointerType Y)
        {
            LinkPointerType t = X;
            X = Y;
            Y = t;
        }
        #endregion NetworkListInfo

        #region Support
        /// <summary>
        /// Looks up a node's link-node number by the key ((ID, OwnerID), FormType), which uses a
        /// different order from CacheKey's (OwnerID, ID). The dictionary indexer throws
        /// KeyNotFoundException when the node was not numbered.
        /// </summary>
        private int FindIDNumCode(HHNetwork network, IDataHeader NodeLink)
        {
            Pair key = new Pair(NodeLink.ID, NodeLink.OwnerID);
            Pair key2 = new Pair(key, NodeLink.FormType);
            return network.NodeIDToIndexMap[key2];
        } // end of FindIDNumCode()

        /// <summary>
        /// Caches a header under CacheKey in the node, link or misc map, chosen by its loader's
        /// IsNode and IsLink, and replaces any entry with the same key. It also sets the header's
        /// HYG number. The header is expected to be an IDataLoader as well.
        /// </summary>
        private void UpdateCache(IDataHeader header, int nHYGpointer)
        {
            Pair key = CacheKey(header.OwnerID, header.ID);

            IDataLoader dataLoader = header as IDataLoader;
            header.HYGnum = nHYGpointer;
            if (dataLoader.IsNode())
            {
                Engine.Current.CalculationSettings.Data.NodeMap[key] = header;

            }
            else if (dataLoader.IsLink())
            {
                Engine.Current.CalculationSettings.Data.LinkMap[key] = header;
            }
            else
            {
                Engine.Current.CalculationSettings.Data.MiscMap[key] = header;
            }
        }

        /// <summary>
        /// The key a header is cached under: (OwnerID, ID), or (ID, ID) when OwnerID is 0.
        /// </summary>
        private static Pair CacheKey(int ownerID, int id)
        {
            return ownerID == 0 ? new Pair(id, id) : new Pair(ownerID, id);
        }
        private void NumCodeStoreID(int nLinkNodes, IDictionary<int, IDataHeader> NodeLinkMap, IDictionary<Pair, int> NodeIDToIndexMap, IDataHeader NodeLink)
        {
            NetworkLibrary.NumCodeStoreID(nLinkNodes, NodeLinkMap, NodeIDToIndexMap, NodeLink);
        } //end of NumCodeStoreID()

        private void Check_NetworkConnectivity(HHNetwork network)
        {
            int nLinks = network.nLinks;
            int nClusters = network.nClusters;
            int nDiversions = network.nDiversions;
            NodePointerType[] NodePointer = network.NodePointer;
            LinkPointerType[] LinkPointer = network.LinkPointer;
            ClusterType[,] ClusterLinks = network.ClusterLinks;
            ClusterType[,] DiversionLinks = network.DiversionLinks;
        } //end of Check_NetworkConnectivity()

        #endregion Support
        #endregion Build Network

    }//class
}
