/*
 * Routes a block of interconnected clusters through time, then turns the results into hydrographs
 * and pond reports, with ICPR_BlockOfClusters driving the other methods. It first counts the run
 * of clusters whose bottom node has ICPR == 1 and numbers their storage slots. It then loads
 * tailwater tables, fills pond outlet tables and starting elevations, checks outlets, sets up
 * HYGpointer entries and computes each pond's starting state. Every time step shifts the T1a, T1
 * and T2 states, sums each cluster's inflow, solves ponds by bisection on storage-plus-outflow and
 * tailwaters from their tables, and writes fixed-size ordinate records into the in-memory stream
 * gICPRHyg. Once the steps end, the stream is read back into hydrographs, elevation and storage
 * tables, detention times and a mass-balance check per pond. Shared state lives on Engine.Current,
 * where DataOK == -1 signals failure; the driver checks it after most steps and mostly turns it
 * into EngineFatalErrorException.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.HHSolver.Calculators.Network.Nodes;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Network.Interconnected;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Calculators.Network.Interconnected
{
    /// <summary>
    /// Keeps the ordinate stream alive between the time loop and the hydrograph build inside
    /// ICPR_BlockOfClusters. The stream is still open when that method returns, and only Dispose
    /// releases it.
    /// </summary>
    public class ICPRCalculator : IDisposable
    {

        /// <summary>
        /// Created fresh in ICPR_BlockOfClusters just before the time loop. ICPR_StorePt writes to
        /// it and ICPR_GetOneOrdinateRecord reads from it, both at offsets built from a slot number
        /// and a time counter, so both must see the same ICPRtotalOrds. It is null before the first
        /// block runs and again after Dispose.
        /// </summary>
        private IWorkingFileStream gICPRHyg;
        private bool IsWarningFirstICPR;

        /// <summary>
        /// Walks clusters ICPRcluster1 to ICPRclusterEnd, which ICPR_Counters must already have
        /// set. For each pond bottom node it records the outlet tables in ICPRpondLinks and their
        /// links in ICPRpondLinkPointers, reads the pond settings into hData and the node record,
        /// merges outlet and volume data into a level-pool table for the elevation bounds, and
        /// picks a starting elevation. Tailwater nodes get their starting elevation from the table
        /// found by ICPR_InitTimeAndFlowTbl. At the end every node's T2 holds only that starting
        /// elevation. It returns early when DataOK becomes -1, leaving later nodes untouched.
        /// </summary>
        private void ICPR_InitPondsWSelev(ref int[] ClusterOrderUStoDS, ref int ICPRcluster, ref ClusterType[, ] ClusterLinks, ref int nLinks, 
            ref LinkPointerType[] LinkPointer, ref int nNodes, ref NodePointerType[] NodePointer, ref int nDiversions, ref ClusterType[, ] DiversionLinks, 
            ref int ICPRcluster1, ref int ICPRclusterEnd, ref int nICPRnodes, ref ICPRnodeType[] ICPRnodes, 
            ref int[,] ICPRpondLinks, ref int[,] ICPRpondLinkPointers, ref int MaxPndLinks, ref CalcDataType hData)
        {
            int j = 0;
            LevelPoolType[] LevelPool = null;
            int nElev = 0;
            int nElevMerged = 0;
            double TWtempElev = 0.0d;
            double TWlast = 0.0d;
            double ICPRtime = 0.0d;
            double ICPRend = 0.0d;
            double tempDouble = 0.0d;
            int nLinks2 = 0;
            int TWtype = 0;
            int tempInt = 0;
            int npts = 0;
            int iOuter = 0;
            int iInner = 0;
            int OutNode = 0;
            int iFlag = 0;
            int i = 0;
            int temp2Int = 0;
            int rowIndex = 0;
            int iElevOff = 0;
            int pondNode = 0;
            int nDivertTbls = 0;
            int nPondLinks = 0;
            int OTLtableType = 0;
            int pondLinkNStart = 0;
            int[] divertTable = null;
            int[] divertTableID = null;
            IDataHeader formData = null;

            hData.InitializeFieldData(0.0d);
            nElev = 1;
            // These start as three-element arrays. They are passed by ref to
            // MergeFlowAndVolumeTables, so that call can hand back arrays of another size.
            double[] EXtemp = new double[nElev + 1 + 1];
            double[] EYtemp = new double[nElev + 1 + 1];
            double[] INFtemp = new double[nElev + 1 + 1];
            double[] LNVtemp = new double[nElev + 1 + 1];
            // ICPRcluster is a ref parameter, so after the loop the caller's cursor sits one past
            // ICPRclusterEnd.
            ICPRcluster = ICPRcluster1;

            while (ICPRcluster <= ICPRclusterEnd)
            {
                // iOuter is the cluster's row in ClusterLinks. The downstream node of the link in
                // column 1 is the cluster's bottom node, the node this pass sets up.
                iOuter = ClusterOrderUStoDS[ICPRcluster];
                OutNode = LinkPointer[ClusterLinks[iOuter, 1].LinkArray].NodeNumDS;
                iElevOff = ClusterLinks[iOuter, 0].LinkArray;

                // Only nodes flagged ICPR == 1 get a record here. ICPR_Counters stops its run at
                // the first cluster without the flag, so inside the counted range this test passes
                // for every cluster.
                if (NodePointer[OutNode].ICPR == 1)
                {
                    // This is the node's 1-based index into ICPRnodes, assigned by ICPR_Counters.
                    // It is also the row used in both pond link tables.
                    pondNode = NodePointer[OutNode].ICPRnodeNum;

                    switch (NodePointer[OutNode].NodeType)
                    {
                        // Mult, Divert and Outfall nodes get no setup here. The final loop still
                        // gives them a T2.WSelev equal to whatever INF.StartWSelev already holds.
                        case NodeType.Mult:
                        case NodeType.Divert:
                        case NodeType.Outfall:

                            break;

                        case NodeType.POND:

                            // These one-slot arrays are passed by ref, so FindOTLCalcTableNums can
                            // return them resized. It fills divertTable with outlet calc-table
                            // numbers and divertTableID with the matching link numbers, read
                            // 1-based below.
                            nDivertTbls = 1;
                            divertTable = new int[nDivertTbls + 1];
                            divertTableID = new int[nDivertTbls + 1];

                            pondLinkNStart = 0;

                            // The values of pondLinkNStart that matter below are 0 and -1. They
                            // decide whether outlet curves are summed and which PondType is
                            // chosen.
                            NetworkLibrary.FindOTLCalcTableNums(OutNode, ref pondLinkNStart, ref nPondLinks, ref divertTable, nDiversions, 
                                DiversionLinks, nLinks, LinkPointer, nNodes, NodePointer, ref divertTableID, ref OTLtableType);

                            // The two tables grow only when this pond has more outlets than any
                            // earlier one. Both are given nICPRnodes + 3 rows and MaxPndLinks + 3
                            // columns; for example 4 nodes and 3 outlets give 7 by 6.
                            if (nPondLinks > MaxPndLinks)
                            {
                                MaxPndLinks = nPondLinks;

                                ArrayObject arrayObj = new ArrayObject();
                                ICPRpondLinks = arrayObj.ReDimension(ICPRpondLinks, nICPRnodes + 2 + 1, MaxPndLinks + 2 + 1);
                                ICPRpondLinkPointers = arrayObj.ReDimension(ICPRpondLinkPointers, nICPRnodes + 2 + 1, MaxPndLinks + 2 + 1);
                            }

                            // Column 0 of a pond's row holds its outlet count, and columns 1 to
                            // the count hold the table numbers here and the link numbers in
                            // ICPRpondLinkPointers. Every later reader loops from 1 to the value
                            // in column 0.
                            ICPRpondLinks[pondNode, 0] = nPondLinks;

                            if (nPondLinks > 0)
                            {
                                for (i = 1; i <= nPondLinks; i++)
                                {
                                    ICPRpondLinks[pondNode, i] = divertTable[i];
                                    ICPRpondLinkPointers[pondNode, i] = divertTableID[i];
                                }
                            }

                            nDivertTbls = 1;
                            // This is a 3-by-3 holder passed by ref, so SumOutletCurves may hand
                            // back a larger array.
                            double[,] OutflowTableTemp = new double[nDivertTbls + 1 + 1, nDivertTbls + 1 + 1];

                            // for pond nodes 

                            if (pondLinkNStart == 0)
                            {
                                // iFlag becomes -1 when any outlet link is itself interconnected
                                // (ICPR == 1), otherwise it stays 0. SumOutletCurves receives it
                                // as its last argument.
                                iFlag = 0;

                                for (iInner = 1; iInner <= nPondLinks; iInner++)
                                {
                                    if (LinkPointer[divertTableID[iInner]].ICPR == 1)
                                    {
                                        iFlag = -1;
                                    }
                                }

                                NetworkLibrary.SumOutletCurves(nPondLinks, divertTable, ref nLinks2, ref LevelPool, ref OutflowTableTemp, @formData, iFlag);

                                // SumOutletCurves reports failure only through DataOK, so the walk
                                // stops here without touching the node record.
                                if (Engine.Current.DataOK == -1)
                                {
                                    return;
                                }
                            }

                            // The node number is turned into the pond's data header, and
                            // RetrievePondNodeData fills hData from it. FormPondNode keeps a clone
                            // that later report code reads through hData.
                            formData = NetworkLibrary.NumCodeToID(NodePointer[OutNode].NodeNum);

                            NetworkLibrary.RetrievePondNodeData(formData, hData);

                            hData.FormPondNode = formData.Clone();
                            // PondType starts at 0 and the switch below may change it.
                            // PondNoVolumes 0 with pondLinkNStart -1 gives 1, and PondNoVolumes 1
                            // with pondLinkNStart 0 gives 2. PondNoVolumes 1 with pondLinkNStart
                            // -1 is a fatal data error. Any other combination keeps 0.
                            hData.PondType = 0;

                            //if NoVolumes turned on
                            switch (hData.PondNoVolumes)
                            {
                                // With PondNoVolumes 0, a pondLinkNStart other than 0 or -1 falls
                                // through both tests and leaves PondType at 0.
                                case 0:
                                    if (pondLinkNStart != -1)
                                    {
                                        if (pondLinkNStart == 0)
                                        {
                                            hData.PondType = 0; // normal pond outflow/volume
                                        }
                                    }
                                    else
                                    {
                                        hData.PondType = 1; // P1TT
                                    }

                                    break;

                                case 1:
                                    if (pondLinkNStart != -1)
                                    {
                                        if (pondLinkNStart == 0)
                                        {
                                            hData.PondType = 2; // no volume outflow curve
                                        }
                                    }
                                    else
                                    {
                                        // A no-volume pond needs outlets found by the usual
                                        // search; pondLinkNStart -1 rules that out, so the run is
                                        // marked failed and the walk ends here.
                                        Engine.Current.DataOK = -1;
                                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.ParcOutletMissing, hData.FormPondNode);

                                        return;
                                    }

                                    break;
                            }

                            // The pond's settings are copied into its node record so the time loop
                            // and the final summary can read them without reading the pond form
                            // again; ICPR_BlockOfClusters copies them back into hData for the
                            // report. BaseFlowTotal is forced to 0 through hData.ReachBaseFlow.
                            ICPRnodes[pondNode].PondType = hData.PondType;
                            ICPRnodes[pondNode].INF.StartWStype = hData.PondStartWStype;
                            ICPRnodes[pondNode].INF.StartWSelev = hData.PondStartWSelev;
                            hData.ReachBaseFlow = 0.0d;
                            ICPRnodes[pondNode].BaseFlowTotal = hData.ReachBaseFlow;
                            ICPRnodes[pondNode].PondDetentionTime = hData.PondDetentionTime;
                            ICPRnodes[pondNode].INF.InfiltType_Renamed = hData.InfiltType;
                            ICPRnodes[pondNode].INF.InfiltDepthTime = hData.InfiltDepthTime;
                            ICPRnodes[pondNode].INF.InfiltVolTime = hData.InfiltVolTime;
                            ICPRnodes[pondNode].INF.InfiltK = hData.InfiltK;
                            ICPRnodes[pondNode].INF.InfiltKexp = hData.InfiltKexp;
                            ICPRnodes[pondNode].ICPRfactorE = hData.ICPRfactorE;
                            ICPRnodes[pondNode].ICPRfactorQ = hData.ICPRfactorQ;
                            ICPRnodes[pondNode].ICPRavgQ = hData.ICPRavgQ;

                            // TWtype -1 is passed unchanged to MergeFlowAndVolumeTables.
                            // ICPR_HYGnumsInitPondsReachRoute passes the same value when it
                            // repeats this merge.
                            TWtype = -1;

                            // Returns the merged level-pool rows, 1-based in LevelPool, with their
                            // count in nLinks2, and a count in npts. tempInt is not used in this
                            // method; the later merge reads it as the volume table number.
                            NetworkLibrary.MergeFlowAndVolumeTables(ref nLinks2, ref LevelPool, hData, ref npts, ref nElevMerged, ref EXtemp, ref EYtemp, ref INFtemp, ref LNVtemp, 
                                ref nPondLinks, ref divertTable, ref tempInt, TWtype);

                            ICPRnodes[pondNode].INF.InfiltHasAreas = npts;

                            // This check sits after npts is stored, so a failed merge still leaves
                            // InfiltHasAreas written.
                            if (Engine.Current.DataOK == -1)
                            {
                                return;
                            }

                            // Set the min and max water surface elevations based on the minelev and maxelev main elements in H&H
                            ICPRnodes[NodePointer[OutNode].ICPRnodeNum].ElevMin = LevelPool[1].Elevation;
                            // ElevMin above is the first level-pool row and ElevMax is row
                            // nLinks2. ICPR_NodePond starts every bisection between these two
                            // elevations.
                            ICPRnodes[NodePointer[OutNode].ICPRnodeNum].ElevMax = LevelPool[nLinks2].Elevation;

                            // StartWStype 0 starts the pond at the lowest level-pool elevation,
                            // and 1 keeps the user's starting elevation copied above. Any other
                            // value leaves that copied value as it is.
                            switch (ICPRnodes[pondNode].INF.StartWStype)
                            {
                                case 1:
                                    break;

                                case 0:
                                    ICPRnodes[pondNode].INF.StartWSelev = LevelPool[1].Elevation;
                                    break;
                            }

                            break;

                        case NodeType.TailWaterAbutment:

                            // Reads the row bounds of the tailwater table found by
                            // ICPR_InitTimeAndFlowTbl, then interpolates that table at the
                            // returned TWtempElev. The result becomes the starting water surface.
                            temp2Int = 1;
                            Engine.Current.CalcTableData.CheckRowBounds(true, ICPRnodes[pondNode].PondTblFlow, temp2Int, 0.0d, 0.0d, 2, out tempDouble, out rowIndex, out TWtempElev, out TWlast);
                            Engine.Current.CalcTableData.icprHWinterpolation(ICPRnodes[pondNode].PondTblFlow, 0, TWtempElev, 0.0d, 2, out ICPRend);
                            ICPRnodes[pondNode].INF.StartWSelev = ICPRend;
                            break;

                        case NodeType.TailWaterConstant:
                            // ICPRtime is never changed in this method and is still 0, so the
                            // starting tailwater is the time table's value at time zero.
                            Engine.Current.CalcTableData.icprHWinterpolation(ICPRnodes[pondNode].PondTblTime, 0, ICPRtime, 0.0d, 2, out ICPRend);
                            ICPRnodes[pondNode].INF.StartWSelev = ICPRend;
                            break;

                    }
                }
                ICPRcluster++;
            }

            // Every counted node, tailwater nodes included, gets a zeroed T2 holding only its
            // starting elevation. The first shift in the time loop moves this T2 into T1.
            for (j = 1; j <= nICPRnodes; j++)
            {
                InitializeICPRvariables(ref ICPRnodes[j].T2);
                ICPRnodes[j].T2.WSelev = ICPRnodes[j].INF.StartWSelev;

            }


        }
        /// <summary>
        /// For each ICPR node with outlets, copies its rows of the two pond link tables into
        /// 1-based arrays of count + 4 elements. These go to CheckForValidOutletTW, which can only
        /// fail the run by setting DataOK to -1.
        /// </summary>
        private void ICPR_CheckForValidOutlet(ref int nICPRnodes, ref int[,] ICPRpondLinks, ref int[,] ICPRpondLinkPointers, ref LinkPointerType[] LinkPointer)
        {
            int m = 0;
            int nlnks = 0;
            int n = 0;

            n = 1;

            for (; n <= nICPRnodes; n++)
            {
                // Nodes whose column 0 is 0 have no outlets, which covers tailwater nodes and
                // ponds without outlet links, so they are skipped.
                nlnks = ICPRpondLinks[n, 0];

                if (nlnks > 0)
                {

                    int[] lnks = new int[nlnks + 3 + 1];
                    int[] lnkpts = new int[nlnks + 3 + 1];

                    m = 1;

                    for (; m <= ICPRpondLinks[n, 0]; m++)
                    {
                        lnks[m] = ICPRpondLinks[n, m];
                        lnkpts[m] = ICPRpondLinkPointers[n, m];

                    }

                    CheckForValidOutletTW(ref nlnks, ref lnks, ref lnkpts, ref LinkPointer);
                }

            }
        }
        /// <summary>
        /// Checks one pond's outlets. For each link whose LinkPointer flag is 1, the outlet table's
        /// TWoutfallType must be EQTW, otherwise DataOK becomes -1 and ICPR_BlockOfClusters throws.
        /// An empty list or a list with no flagged link passes.
        /// </summary>
        private void CheckForValidOutletTW(ref int nPondLinks, ref int[] PondLinks, ref int[] pondLinkPointers, ref LinkPointerType[] LinkPointer)
        {
            int q = 0;

            if (nPondLinks > 0)
            {
                q = 1;

                for (; q <= nPondLinks; q++)
                {
                    // Inside the for loop, continue skips to the next outlet, while break in case
                    // 1 only leaves the switch, so only links flagged 1 reach the test below.
                    // Flags 0, 2 and any other value are skipped.
                    switch (LinkPointer[pondLinkPointers[q]].ICPR)
                    {

                        case 0:
                            continue;


                        case 1:
                            break;


                        case 2:
                            continue;
                        

                        default:
                            continue;
                        
                    }

                    // CALCpointer is indexed by the outlet's table number, not by its link number.
                    if (Engine.Current.CALCpointer[PondLinks[q]].TWoutfallType != TWOutfallType.EQTW)
                    {
                        Engine.Current.DataOK = -1;
                    }
                }
            }

        }
        /// <summary>
        /// Counts the run of interconnected clusters starting at ICPRcluster and gives each node
        /// and interconnected link its slot numbers in the ordinate stream. Slots come from one
        /// counter in cluster order. A pond's node takes US, DS and Inf, a tailwater node takes US
        /// only, and each interconnected link takes US, DS and Inf. For example, a pond fed by one
        /// interconnected weir gets node slots 1, 2 and 3 and link slots 4, 5 and 6, and a
        /// tailwater cluster after it gets node slot 7.
        /// </summary>
        private void ICPR_Counters(ref int[] ClusterOrderUStoDS, ref int ICPRcluster, ref int nClusters, ref ClusterType[, ] ClusterLinks, ref LinkPointerType[] LinkPointer, 
            ref NodePointerType[] NodePointer, ref int ICPRcluster1, ref int ICPRclusterEnd, ref int nICPRclusters, ref int nICPRlinks, ref int nICPRnodes, ref ICPRlinkType[] ICPRlinks, ref ICPRnodeType[] ICPRnodes)
        {
            int l = 0;
            int OutNode = 0;
            int iOuter = 0;
            int CounterHYGtable = 0;
            int flag = 0;

            // ICPRcluster1 marks the start of the block, and every later walk reruns from it up to
            // ICPRclusterEnd.
            ICPRcluster1 = ICPRcluster;
            nICPRclusters = 0;
            nICPRlinks = 0;
            nICPRnodes = 0;
            CounterHYGtable = 0;

            // there are no ICPR calcs, this should never occur
            if (Engine.Current.DataOK == -1)
            {
                return;
            }

            // The run continues while flag stays -1. The first cluster whose bottom node lacks
            // ICPR == 1 sets flag to 0 and ends it, as does reaching nClusters.
            flag = -1;

            while (ICPRcluster <= nClusters && flag == -1)
            {
                // The downstream node of the cluster's column-1 link is taken as its bottom node,
                // the same rule the other walks use.
                iOuter = ClusterLinks[ClusterOrderUStoDS[ICPRcluster], 1].LinkArray;
                OutNode = LinkPointer[iOuter].NodeNumDS;

                if (NodePointer[OutNode].ICPR == 1)
                {
                    nICPRnodes = nICPRnodes + 1;

                    // Array.Resize keeps the existing records and leaves one spare slot past the
                    // 1-based index nICPRnodes. Index 0 is never given a node.
                    Array.Resize(ref ICPRnodes, nICPRnodes + 2);
                    // This back-pointer lets every later walk go from a network node to its record
                    // in ICPRnodes.
                    NodePointer[OutNode].ICPRnodeNum = nICPRnodes;
                    ICPRnodes[nICPRnodes].NodeNum = OutNode;
                    CounterHYGtable++;
                    ICPRnodes[nICPRnodes].ICPRhygNumUS = CounterHYGtable;

                    switch (NodePointer[OutNode].NodeType)
                    {
                        // Tailwater nodes store only their upstream ordinate. DS and Inf slot 0
                        // means no slot, and ICPR_StoreHYGmatrixPt and the hydrograph build skip a
                        // slot of 0; infiltration is switched off for these nodes.
                        case NodeType.TailWaterAbutment:
                        case NodeType.TailWaterConstant:
                            ICPRnodes[nICPRnodes].ICPRhygNumDS = 0;
                            ICPRnodes[nICPRnodes].ICPRhygNumInf = 0;
                            ICPRnodes[nICPRnodes].INF.InfiltType_Renamed = 0;
                            break;

                        default:
                            CounterHYGtable++;
                            ICPRnodes[nICPRnodes].ICPRhygNumDS = CounterHYGtable;
                            CounterHYGtable++;
                            ICPRnodes[nICPRnodes].ICPRhygNumInf = CounterHYGtable;

                            break;
                    }

                    l = 1;

                    // Column 0 of a cluster's row holds its link count, and the links sit in
                    // columns 1 to the count.
                    for (; l <= ClusterLinks[ClusterOrderUStoDS[ICPRcluster], 0].LinkArray; l++)
                    {
                        iOuter = ClusterLinks[ClusterOrderUStoDS[ICPRcluster], l].LinkArray;

                        // Only interconnected links get a record and slots. Other links in the
                        // cluster keep their stored hydrographs, which the time loop interpolates.
                        if (LinkPointer[iOuter].ICPR == 1)
                        {
                            nICPRlinks = nICPRlinks + 1;
                            Array.Resize(ref ICPRlinks, nICPRlinks + 2);
                            LinkPointer[iOuter].IcprLinkNum = nICPRlinks;
                            ICPRlinks[nICPRlinks].LinkNum = iOuter;
                            CounterHYGtable++;
                            ICPRlinks[nICPRlinks].ICPRhygNumUS = CounterHYGtable;
                            CounterHYGtable++;
                            ICPRlinks[nICPRlinks].ICPRhygNumDS = CounterHYGtable;
                            CounterHYGtable++;
                            ICPRlinks[nICPRlinks].ICPRhygNumInf = CounterHYGtable;
                        }

                    }
                    nICPRclusters = nICPRclusters + 1;
                    ICPRcluster = ICPRcluster + 1;
                }
                else
                {
                    flag = 0;
                }

            }

            // ICPRclusterEnd is the last cluster that passed. If the first cluster fails the test
            // it equals ICPRcluster1 - 1, so every later walk over the block runs zero times.
            ICPRclusterEnd = ICPRcluster - 1;
        }
        /// <summary>
        /// Prepares the HYGpointer entries of every cluster in the block and finishes each pond's
        /// tables. Bottom nodes get an upstream entry, and all but tailwater nodes a downstream
        /// one. Conduits and interconnected weirs and orifices are wired to entries, and
        /// non-interconnected weirs are computed now so the time loop can interpolate them. Each
        /// pond then gets its outlet sum, merged volume table, optional infiltration table and
        /// elevation bounds, and ICPR_InitialPondConditions sets its starting T2. Any DataOK of -1
        /// ends the walk at once.
        /// </summary>
        private void ICPR_HYGnumsInitPondsReachRoute(ref ComputeNetType ComputeNet, ref int[] ClusterOrderUStoDS, ref int ICPRcluster, ref int nClusters, 
            ref ClusterType[, ] ClusterLinks, ref int nLinks, ref LinkPointerType[] LinkPointer, ref int nNodes, ref NodePointerType[] NodePointer, ref int nDiversions, 
            ref ClusterType[, ] DiversionLinks, ref int ICPRcluster1, ref int ICPRclusterEnd, ref int nICPRclusters, ref int nICPRlinks, ref int nICPRnodes, 
            ref ICPRlinkType[] ICPRlinks, ref ICPRnodeType[] ICPRnodes, ref int[,] ICPRpondLinks, ref int[,] ICPRpondLinkPointers, ref int MaxPndLinks, ref CalcDataType hData)
        {
            int tempInt = 0;
            int nElev = 0;
            int npts = 0;
            int TWtype = 0;
            int nTemp = 0;
            int nLabels = 0;
            int nLinks2 = 0;
            int m = 0;
            int iFlag = 0;
            int nOutflow = 0;
            int j = 0;
            int nPondLinks = 0;
            int hOffset = 0;
            int ICPRnode = 0;
            int iInner = 0;
            int i = 0;
            int num = 0;
            SuffixType ext = 0;
            int CountAssigned = 0;
            int iBottomNodeNum = 0;
            int iOuter = 0;

            nTemp = 1;
            // The same three-element start as in ICPR_InitPondsWSelev. The merge below may hand
            // back arrays of another size through these ref arguments.
            double[] EXtemp = new double[nTemp + 1 + 1];
            double[] EYtemp = new double[nTemp + 1 + 1];
            double[] INFtemp = new double[nTemp + 1 + 1];
            double[] LNVtemp = new double[nTemp + 1 + 1];

            LevelPoolType[] LevelPool = null;
            IDataHeader formData = null;
            IDataHeader dataHeader = null;
            IDataHeader pondHeader = null;

            hData.InitializeFieldData(0.0d);

            // remove old EXYtables from SEWER.HYG
            if (Engine.Current.ppk.StormNumber > 1)
            {
                // Storm 1 skips this pass. Later storms set fOffset to -1 on the upstream entry of
                // every pond and tailwater bottom node before that entry is relabelled below.
                ICPRcluster = ICPRcluster1;

                while (ICPRcluster <= ICPRclusterEnd)
                {
                    iOuter = ClusterOrderUStoDS[ICPRcluster];
                    iBottomNodeNum = LinkPointer[ClusterLinks[iOuter, 1].LinkArray].NodeNumDS;

                    switch (NodePointer[iBottomNodeNum].NodeType)
                    {
                        case NodeType.POND:
                        case NodeType.TailWaterConstant:
                        case NodeType.TailWaterAbutment:
                            Engine.Current.HYGpointer[NodePointer[iBottomNodeNum].HYGpointerNumUS].fOffset = -1;
                            break;

                    }
                    ICPRcluster++;
                }
            }


            ICPRcluster = ICPRcluster1;

            while (ICPRcluster <= ICPRclusterEnd)
            {
                iOuter = ClusterOrderUStoDS[ICPRcluster];
                iBottomNodeNum = LinkPointer[ClusterLinks[iOuter, 1].LinkArray].NodeNumDS;
                // A copy of the node number, because AddNodeLinkHYGpointer takes it by ref. It is
                // reset before each use.
                CountAssigned = iBottomNodeNum;

                // first element - node hello hyg
                if (NodePointer[CountAssigned].HYGpointerNumUS > 0)
                {
                   
                    // An existing upstream entry is relabelled in place. Without one, the else
                    // branch appends a new entry and stores its index as HYGpointerNumUS.
                    dataHeader = NetworkLibrary.NumCodeToID(NodePointer[CountAssigned].NodeNum);

                    if (NodePointer[CountAssigned].NodeType == NodeType.POND)
                    {
                        // A pond's upstream entry gets the PeakInSeries suffix and owner type
                        // ICPRpondWater. ICPR_ReadHYGmatrixStoreHYG checks this pair to pad the
                        // report label, and builds no tables for a PeakInSeries entry.
                        ext = SuffixType.PeakInSeries;
                        dataHeader.Suffix = SuffixType.PeakInSeries;
                        Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].OwnerFormType =
                            DataType.ICPRpondWater;
                    }
                    else
                    {
                        ext = 0;
                    }

                    Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].cType = DataType.NodeHello;
                    Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].cID = dataHeader.Label;
                    // The tag is six spaces for now. ICPR_ReadHYGmatrixStoreHYG replaces it with
                    // the storm tag once the hydrograph is filled.
                    Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].cTag = new string(' ', 6);
                    Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].ID = dataHeader.ID;
                    Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].OwnerID = dataHeader.OwnerID;
                    Engine.Current.HYGpointer[NodePointer[CountAssigned].HYGpointerNumUS].Suffix = ext;
                }
                else
                {
                    ext = 0;
                    AddNodeLinkHYGpointer(ext, 0, 0, ref CountAssigned, ref NodePointer, ref LinkPointer);
                }

                // second element - node footer hyg
                CountAssigned = iBottomNodeNum;

                // A pond's downstream entry carries the Storage suffix, and other node types carry
                // none.
                if (NodePointer[CountAssigned].NodeType == NodeType.POND)
                {
                    ext = SuffixType.Storage;
                }
                else
                {
                    ext = 0;
                }

                // Tailwater nodes get no downstream entry, which matches ICPR_Counters giving them
                // no DS slot.
                switch (NodePointer[CountAssigned].NodeType)
                {
                    case NodeType.TailWaterAbutment:
                    case NodeType.TailWaterConstant:
                        break;

                    default:
                        AddNodeLinkHYGpointer(ext, 0, 1, ref CountAssigned, ref NodePointer, ref LinkPointer);
                        break;

                }


                // links
                num = ClusterLinks[iOuter, 0].LinkArray;


                // One hydrograph calculator factory serves every non-interconnected weir in the
                // cluster.
                ICalculatorFactory f = CalculatorFactory.NewCalculatorFactory(CalculationType.Hydrograph);

                for (i = 1; i <= num; i++)
                {
                    iInner = ClusterLinks[iOuter, i].LinkArray;

                    switch (LinkPointer[iInner].LinkType)
                    {
                        case LinkType.Conduit:
                            // A conduit's two ends share the upstream node's downstream entry, and
                            // the time loop reads the conduit's inflow from it.
                            LinkPointer[iInner].HYGpointerNumUS = NodePointer[LinkPointer[iInner].NodeNumUS].HYGpointerNumDS;
                            LinkPointer[iInner].HYGpointerNumDS = LinkPointer[iInner].HYGpointerNumUS;
                          
                            break;

                        case LinkType.Weir:

                            // OTL weirs (PARC tables)
                            if (LinkPointer[iInner].ICPR == 1)
                            {
                                // An interconnected weir with no upstream entry borrows its
                                // upstream node's downstream entry. It always gets a new
                                // downstream entry of its own, and its DS ordinates are copied
                                // there after the time loop.
                                if (LinkPointer[iInner].HYGpointerNumUS <= 0)
                                {
                                    LinkPointer[iInner].HYGpointerNumUS = NodePointer[LinkPointer[iInner].NodeNumUS].HYGpointerNumDS;
                                }

                                AddNodeLinkHYGpointer(SuffixType.Empty, 1, 1, ref iInner, ref NodePointer, ref LinkPointer);
                               
                            }
                            else
                            {
                                // A non-interconnected weir is calculated now, before the time
                                // loop, which then reads its flow by interpolating the hydrograph
                                // stored under HYGpointerNumDS.
                                formData = NetworkLibrary.NumCodeToID(LinkPointer[iInner].LinkNum);

                                IHHCalculator calc = f.NewCalculator(formData);
                                calc.Calculate(formData.GetKey(), formData, null, iInner, LinkPointer, NodePointer);

                            }

                            break;

                        case LinkType.Orifices:

                            // OTL orifices (PARC tables)
                            if (LinkPointer[iInner].ICPR == 1)
                            {
                                // ICPR_BlockOfClusters sets the upstream entry of every
                                // interconnected orifice to 0 before this walk, so each one gets a
                                // new entry here. Its downstream end then shares that entry.
                                if (LinkPointer[iInner].HYGpointerNumUS <= 0)
                                {
                                    AddNodeLinkHYGpointer(SuffixType.Empty, 1, 0, ref iInner, ref NodePointer, ref LinkPointer);
                                }

                                LinkPointer[iInner].HYGpointerNumDS = LinkPointer[iInner].HYGpointerNumUS;
                            }

                            break;

                    }
                }

                // complete pond outflow and volume tables
                if (NodePointer[iBottomNodeNum].ICPR == 1)
                {
                    // The bottom node's record in ICPRnodes. For ponds, its row in ICPRpondLinks
                    // gives the outlet tables recorded by ICPR_InitPondsWSelev.
                    ICPRnode = NodePointer[iBottomNodeNum].ICPRnodeNum;

                    if (NodePointer[iBottomNodeNum].NodeType == NodeType.POND)
                    {
                        hOffset = 0;
                        nPondLinks = ICPRpondLinks[ICPRnode, 0];

                        // Outlet tables and link numbers are copied into 1-based arrays with two
                        // spare slots.
                        int[] divertTable = new int[nPondLinks + 2 + 1];
                        int[] divertTablePointers = new int[nPondLinks + 2 + 1];

                        if (nPondLinks > 0)
                        {
                            j = 1;
                            for (; j <= nPondLinks; j++)
                            {
                                divertTable[j] = ICPRpondLinks[ICPRnode, j];
                                divertTablePointers[j] = ICPRpondLinkPointers[ICPRnode, j];
                            }
                        }
                        else
                        {
                            // hOffset 1 means the pond has no outlets, so summing and printing of
                            // outlet curves is skipped.
                            hOffset = 1;
                        }

                        nOutflow = 1;
                        double[,] OutflowTemp = new double[nOutflow + 1 + 1, nOutflow + 1 + 1];

                        if (hOffset != 1)
                        {
                            // As in ICPR_InitPondsWSelev, iFlag is -1 when any outlet is
                            // interconnected, and SumOutletCurves receives it.
                            iFlag = 0;
                            m = 1;
                            for (; m <= nPondLinks; m++)
                            {
                                if (LinkPointer[divertTablePointers[m]].ICPR == 1)
                                {
                                    iFlag = -1;
                                }
                            }

                            formData = NetworkLibrary.NumCodeToID(NodePointer[iBottomNodeNum].NodeNum);
                            NetworkLibrary.SumOutletCurves(nPondLinks, divertTable, ref nLinks2, ref LevelPool, ref OutflowTemp, formData, iFlag);

                            if (Engine.Current.DataOK == -1)
                            {
                                return;
                            }

                            // The outlet sum is printed only for a pond with two or more outlets
                            // where none is interconnected.
                            if (nPondLinks > 1 && iFlag == 0)
                            {
                                nLabels = 2;
                                // linkLabels has four elements and is passed by ref, so
                                // GetLnkLabel may replace it.
                                string[] linkLabels = new string[nLabels + 1 + 1];
                                NetworkLibrary.GetLnkLabel(ref linkLabels, nPondLinks, divertTable, divertTablePointers, LinkPointer);
                                PrintNet.PrintOutletSum(ref nLinks2, ref LevelPool, ref nPondLinks, ref divertTable, ref OutflowTemp, ref linkLabels, ref divertTablePointers, formData);
                            }
                        }

                        pondHeader = NetworkLibrary.NumCodeToID(NodePointer[iBottomNodeNum].NodeNum);
                        NetworkLibrary.RetrievePondNodeData(pondHeader, hData);
                        hData.FormPondNode = pondHeader.Clone();
                        // The PondType chosen in ICPR_InitPondsWSelev is reused here, so this
                        // merge builds the same kind of table as the first one.
                        hData.PondType = ICPRnodes[ICPRnode].PondType;
                        hData.ReachBaseFlow = 0.0d;
                        TWtype = -1;

                        // tempInt comes back as the number used below for the pond's volume table,
                        // and nLinks2 as the row count of the merged LevelPool.
                        NetworkLibrary.MergeFlowAndVolumeTables(ref nLinks2, ref LevelPool, hData, ref npts, ref nElev, ref EXtemp, ref EYtemp, ref INFtemp, ref LNVtemp,
                            ref nPondLinks, ref divertTable, ref tempInt, TWtype);

                        if (Engine.Current.DataOK == -1)
                        {
                            return;
                        }

                        // A no-volume pond (type 2) keeps no volume table or infiltration table.
                        // Its volume is then treated as zero in ICPR_InitialPondConditions and
                        // ICPR_NodePond.
                        if (hData.PondType == 2)
                        {
                            ICPRnodes[ICPRnode].PondTblVol = 0;
                            ICPRnodes[ICPRnode].PondTblInf = 0;
                        }
                        else
                        {
                            ICPRnodes[ICPRnode].PondTblVol = tempInt;
                            ICPRnodes[ICPRnode].PondTblInf = 0;

                            // Infiltration is computed for any type above 0, but only types above
                            // 1 record a table. That table number is the count in
                            // CALCpointer[0].nArrayElements just after ComputeInfiltration;
                            // ICPR_Infiltration interpolates it for those types, while type 1 uses
                            // the constant InfiltVolTime.
                            if (ICPRnodes[ICPRnode].INF.InfiltType_Renamed > 0)
                            {
                                dataHeader = NetworkLibrary.NumCodeToID(ICPRnodes[ICPRnode].NodeNum);
                                // PrintHead is set to this node's header before
                                // ComputeInfiltration runs.
                                Engine.Current.PrintHead = dataHeader.Clone();
                                Engine.Current.PrintHead.Label = dataHeader.Label;
                                Engine.Current.PrintHead.Sublabel = dataHeader.Sublabel;

                                IInfiltrationOutput infiltrationOutput = Engine.Current.GetOutput(OutputSectionType.Network, dataHeader) as IInfiltrationOutput;
                                NetworkLibrary.ComputeInfiltration(nLinks2, LevelPool, hData, 0, infiltrationOutput);

                                if (ICPRnodes[ICPRnode].INF.InfiltType_Renamed > 1)
                                {
                                    ICPRnodes[ICPRnode].PondTblInf = Engine.Current.CALCpointer[0].nArrayElements;
                                }
                            }
                        }

                        // The elevation bounds are reset from this rebuilt LevelPool. The pond
                        // starting state is computed right after them.
                        ICPRnodes[NodePointer[iBottomNodeNum].ICPRnodeNum].ElevMin = LevelPool[1].Elevation;
                        ICPRnodes[NodePointer[iBottomNodeNum].ICPRnodeNum].ElevMax = LevelPool[nLinks2].Elevation;

                        // The cluster's ClusterLinks row is passed as ClusterCount and the merged
                        // row count as nElev. The starting state reads LevelPool and the volume
                        // table recorded above.
                        ICPR_InitialPondConditions(ref ComputeNet, ref ClusterOrderUStoDS, ref ICPRcluster, ref nClusters, ref ClusterLinks, ref nLinks, ref LinkPointer,
                            ref nNodes, ref NodePointer, ref nDiversions, ref DiversionLinks, ref iOuter, ref ICPRcluster1, ref ICPRclusterEnd, ref nICPRclusters,
                            ref nICPRlinks, ref nICPRnodes, ref ICPRlinks, ref ICPRnodes, ref ICPRpondLinks, ref ICPRpondLinkPointers, ref MaxPndLinks,
                            ref nLinks2, ref LevelPool, ref ICPRnode);
                    }
                }

                // This check follows the cluster's setup, so a failure in any step above ends the
                // walk before the next cluster.
                if (Engine.Current.DataOK == -1)
                {
                    return;
                }

                ICPRcluster++;
            }
        }
        /// <summary>
        /// Appends one HYGpointer entry and records its index on a node (LinkOrNode 0) or a link
        /// (1) as its US, DS or INF pointer (UsDs 0, 1 or 2). The running count lives in
        /// HYGpointer[0].nArrayElements, and the array is resized to count + 3; for example, a
        /// count of 10 becomes 11 and the array length 14. The entry's label, IDs and owner form
        /// type come from the element's data header.
        /// </summary>
        private void AddNodeLinkHYGpointer(SuffixType HYGext, int LinkOrNode, int UsDs, ref int LinkNodeNum, ref NodePointerType[] NodePointer, ref LinkPointerType[] LinkPointer)
        {
            IDataHeader vElement = null;
            Engine.Current.HYGpointer[0].nArrayElements = Engine.Current.HYGpointer[0].nArrayElements + 1;
            Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 2 + 1);

            switch (LinkOrNode)
            {
                case 0:
                    vElement = NetworkLibrary.NumCodeToID(NodePointer[LinkNodeNum].NodeNum);
                    break;


                case 1:
                    vElement = NetworkLibrary.NumCodeToID(LinkPointer[LinkNodeNum].LinkNum);
                    break;
            }

            // A suffix of 0 leaves the header's own suffix as it is. The entry's Suffix field is
            // set to HYGext whatever its value.
            if (HYGext != 0)
            {
                vElement.Suffix = HYGext;

            }

            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].cType = DataType.NodeHello;
            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].cID = vElement.Label;
            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].cTag = new string(' ', 6);
            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].OwnerFormType = vElement.FormType;
            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].ID = vElement.ID;
            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].OwnerID = vElement.OwnerID;
            Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].Suffix = HYGext;

            // The new entry's index always goes to exactly one of the three pointers chosen by
            // LinkOrNode and UsDs. Other UsDs values leave every pointer unchanged.
            switch (LinkOrNode)
            {

                case 0:

                    switch (UsDs)
                    {
                        case 0:

                            NodePointer[LinkNodeNum].HYGpointerNumUS = Engine.Current.HYGpointer[0].nArrayElements;

                            break;


                        case 1:

                            NodePointer[LinkNodeNum].HYGpointerNumDS = Engine.Current.HYGpointer[0].nArrayElements;
                            break;


                        case 2:
                            NodePointer[LinkNodeNum].HYGpointerNumINF = Engine.Current.HYGpointer[0].nArrayElements;
                            break;

                    }
                    break;


                case 1:

                    switch (UsDs)
                    {
                        case 0:

                            LinkPointer[LinkNodeNum].HYGpointerNumUS = Engine.Current.HYGpointer[0].nArrayElements;

                            break;


                        case 1:

                            LinkPointer[LinkNodeNum].HYGpointerNumDS = Engine.Current.HYGpointer[0].nArrayElements;
                            break;


                        case 2:
                            LinkPointer[LinkNodeNum].HYGpointerNumINF = Engine.Current.HYGpointer[0].nArrayElements;
                            break;

                    }
                    break;

            }
        }
        /// <summary>
        /// Computes one pond's state at the start of routing and stores it in T2, which the first
        /// time step shifts into T1. Elevation comes from StartWStype, volume from the volume table
        /// (zero for type 2), and infiltration from ICPR_Infiltration. Outflow is the sum of every
        /// outlet table at that elevation, and StPlusQ = volume / ICPRtimeStep + outflow +
        /// infiltration. For example, volume 3600, step 60, outflow 5 and infiltration 1 give 66.
        /// The same starting values go into INF for the routing summary.
        /// </summary>
        private void ICPR_InitialPondConditions(ref ComputeNetType ComputeNet, ref int[] ClusterOrderUStoDS, ref int ICPRcluster, ref int nClusters, 
            ref ClusterType[, ] ClusterLinks, ref int nLinks, ref LinkPointerType[] LinkPointer, ref int nNodes, ref NodePointerType[] NodePointer, 
            ref int nDiversions, ref ClusterType[, ] DiversionLinks, ref int ClusterCount, ref int ICPRcluster1, ref int ICPRclusterEnd, 
            ref int nICPRclusters, ref int nICPRlinks, ref int nICPRnodes, ref ICPRlinkType[] ICPRlinks, ref ICPRnodeType[] ICPRnodes, 
            ref int[,] ICPRpondLinks, ref int[,] ICPRpondLinkPointers, ref int MaxPndLinks, ref int nElev, ref LevelPoolType[] LevelPool, ref int ICPRnodeNum)
        {
            double TempEt = 0.0d;
            double tempOut = 0.0d;
            int pondLinkID2 = 0;
            int pondLinkID = 0;
            int nDivertTbls = 0;
            double hydTime = 0.0d;
            double tempIn = 0.0d;
            double voltemp = 0.0d;
            double wsElev = 0.0d;

            // Type 0 starts at the lowest level-pool row and type 1 at the user's elevation. Other
            // types leave wsElev at 0.
            switch (ICPRnodes[ICPRnodeNum].INF.StartWStype)
            {
                case 0:
                    wsElev = LevelPool[1].Elevation;
                    break;
                case 1:
                    wsElev = ICPRnodes[ICPRnodeNum].INF.StartWSelev;
                    break;
            }

            if (Engine.Current.DataOK == -1)
            {
                return;
            }

            if (ICPRnodes[ICPRnodeNum].PondType == 2)
            {
                voltemp = 0.0d;
            }
            else
            {
                // The volume table is read at the starting elevation. The fixed arguments 0, 0.0
                // and 2 are the same in every one-column lookup in this class.
                Engine.Current.CalcTableData.icprHWinterpolation(ICPRnodes[ICPRnodeNum].PondTblVol, 0, wsElev, 0.0d, 2, out voltemp);
            }

            if (Engine.Current.DataOK == -1)
            {
                return;
            }

            // TempEt receives the infiltration rate at the starting elevation.
            ICPR_Infiltration(ref ICPRnodes[ICPRnodeNum], ref wsElev, out TempEt);

            if (Engine.Current.DataOK == -1)
            {
                return;
            }

            tempIn = 0.0d;

            if (ICPRpondLinks[ICPRnodeNum, 0] > 0)
            {
                nDivertTbls = 1;

                // Each outlet table is read at the pond's elevation. When the outlet's downstream
                // node is an ICPR node, the lookup also gets the link's ICPR flag and that node's
                // starting elevation, carried in hydTime. Otherwise it gets flag 0 and elevation
                // 0.
                for (; nDivertTbls <= ICPRpondLinks[ICPRnodeNum, 0]; nDivertTbls++)
                {
                    pondLinkID = LinkPointer[ICPRpondLinkPointers[ICPRnodeNum, nDivertTbls]].NodeNumDS;

                    if (NodePointer[pondLinkID].ICPRnodeNum > 0)
                    {
                        pondLinkID2 = LinkPointer[ICPRpondLinkPointers[ICPRnodeNum, nDivertTbls]].ICPR;
                        hydTime = ICPRnodes[NodePointer[pondLinkID].ICPRnodeNum].INF.StartWSelev;
                        Engine.Current.CalcTableData.icprHWinterpolation(ICPRpondLinks[ICPRnodeNum, nDivertTbls], pondLinkID2, wsElev, hydTime, 2, out tempOut);
                    }
                    else
                    {
                        pondLinkID2 = 0;
                        hydTime = 0.0d;
                        Engine.Current.CalcTableData.icprHWinterpolation(ICPRpondLinks[ICPRnodeNum, nDivertTbls], pondLinkID2, wsElev, hydTime, 2, out tempOut);
                    }
                    tempIn = tempIn + tempOut;
                }
            }

            // T2.WSelev takes StartWSelev even when wsElev came from the level pool. For type 0,
            // ICPR_InitPondsWSelev has already set StartWSelev to the lowest level-pool elevation.
            ICPRnodes[ICPRnodeNum].T2.WSelev = ICPRnodes[ICPRnodeNum].INF.StartWSelev;
            ICPRnodes[ICPRnodeNum].T2.Outflow = tempIn;
            ICPRnodes[ICPRnodeNum].T2.Infiltration = TempEt;
            ICPRnodes[ICPRnodeNum].T2.Volume = voltemp;

            // This sum is the storage-plus-outflow value that ICPR_NodePond starts from when its
            // first time step copies T1.StPlusQ.
            ICPRnodes[ICPRnodeNum].T2.StPlusQ = (voltemp / ComputeNet.ICPRtimeStep) + (tempIn + TempEt);

            ICPRnodes[ICPRnodeNum].T2.ErrorQ = 0.0d;

            ICPRnodes[ICPRnodeNum].INF.PondStartVol = voltemp;
            ICPRnodes[ICPRnodeNum].INF.PondStartFlow = tempIn;
            ICPRnodes[ICPRnodeNum].INF.InfiltStartFlow = TempEt;
        }
        /// <summary>
        /// Solves one pond for the current time step. The outer loop picks a target
        /// storage-plus-outflow from the averaged inflow and outflow. With ICPRavgQ set it repeats,
        /// bisecting that target until two passes differ by at most ICPRtolQ or ICPRloops passes
        /// have run. For each target, the inner loop bisects the elevation between ElevMin and
        /// ElevMax until volume / ICPRtimeStep + outflow + infiltration matches within ICPRtolQ,
        /// keeping the closest try. CheckAllowableChange may then force a limited elevation (-2) or
        /// an explicit solve (-3). The results go into T2, and outlet link records and their
        /// ordinates are stored.
        /// </summary>
        private void ICPR_NodePond(ref ComputeNetType ComputeNet, ref LinkPointerType[] LinkPointer, ref NodePointerType[] NodePointer, ref ICPRlinkType[] ICPRlinks, 
            ref ICPRnodeType[] ICPRnodes, ref int ICPRnode, ref double ICPRtime, ref int ICPRtimeCounter, ref int[,] ICPRpondLinks, ref int[,] ICPRpondLinkPointers)
        {
            int warnCount = 0;
            double hydTime = 0.0d;
            double infiltTemp2 = 0.0d;
            double voltemp2 = 0.0d;
            int w = 0;
            double tempIn = 0.0d;
            double TempEt = 0.0d;
            double voltemp = 0.0d;
            double outflowTemp = 0.0d;
            double infiltTemp = 0.0d;
            double tempDouble2 = 0.0d;
            double tempDouble = 0.0d;
            int iFlag2 = 0;
            int iFlag = 0;
            double TempIn = 0.0d;
            double wsElev = 0.0d;
            double outflowPrev = 0.0d;
            double wsElevForce = 0.0d;
            double tempOut = 0.0d;
            double bestError = 0.0d;
            double bestStPlusQ = 0.0d;
            double wsElevChange = 0.0d;
            double masterTestA = 0.0d;
            int iInner = 0;
            double wsElevMax = 0.0d;
            double wsElevGuess = 0.0d;
            double wsElevMin = 0.0d;
            int num2 = 0;
            int nSide = 0;
            int l = 0;
            double checkElev = 0.0d;
            int checkedChange = 0;
            bool doit = false;
            double minFlow = 0.0d;
            double maxFlow = 0.0d;
            double StorPlusQCalc = 0.0d;
            double masterTestB = 0.0d;
            double tempError2 = 0.0d;
            double tempError = 0.0d;
            double Qchange = 0.0d;
            double InflowAvg = 0.0d;
            double StorPlusQPrev = 0.0d;
            double StorPlusQ = 0.0d;
            int iLoop = 0;
            double masterTest = 0.0d;
            int iOuter = 0;
            int nLinks = 0;
            int tableNum = 0;
            IDataHeader formData = null;

            nLinks = ICPRpondLinks[ICPRnode, 0];

            // One snapshot slot per outlet, 1-based with a spare. The best-matching outlet link
            // states are copied here and put back into ICPRlinks at the end.
            Engine.Current.ClosestLinks = new ICPRlinkType[nLinks + 1 + 1];

            iOuter = 0;
            // Starting masterTest past the tolerance makes the outer loop run at least once when
            // ICPRloops is above 0.
            masterTest = ComputeNet.ICPRtolQ + 99999.0d;
            iLoop = 0;

            // pond node
            while (iLoop < ComputeNet.ICPRloops && Math.Abs(masterTest) > ComputeNet.ICPRtolQ)
            {
                // Step 1 takes its target from T1.StPlusQ, the starting state, and a no-volume
                // pond (type 2) takes the current inflow. Both set the previous value equal to the
                // new one, so masterTest is 0 and only one outer pass runs.
                iLoop++;

                if (ICPRtimeCounter == 1)
                {
                    StorPlusQ = ICPRnodes[ICPRnode].T1.StPlusQ;
                    StorPlusQPrev = StorPlusQ;

                }
                else if (ICPRnodes[ICPRnode].PondType == 2)
                {
                    InflowAvg = ICPRnodes[ICPRnode].T2.Inflow;
                    Qchange = 0.0d;
                    StorPlusQ = InflowAvg;
                    StorPlusQPrev = StorPlusQ;
                }
                else
                {
                    // Otherwise the target is T1.StPlusQ plus the averaged inflow minus an outflow
                    // estimate. That estimate is T1 outflow plus infiltration on the first pass,
                    // and the mean of T1 and T2 after that. For example, inflows 10 and 14, T1
                    // loss 8 and T1.StPlusQ 100 give a first target of 104.
                    InflowAvg = (ICPRnodes[ICPRnode].T1.Inflow + ICPRnodes[ICPRnode].T2.Inflow) / 2.0d;
                    tempError = ICPRnodes[ICPRnode].T1.Outflow + ICPRnodes[ICPRnode].T1.Infiltration;
                    tempError2 = ICPRnodes[ICPRnode].T2.Outflow + ICPRnodes[ICPRnode].T2.Infiltration;

                    if (iLoop == 1)
                    {
                        masterTestB = tempError;
                    }
                    else
                    {
                        masterTestB = (tempError + tempError2) / 2.0d;
                    }

                    Qchange = InflowAvg - masterTestB;

                    // StorPlusQCalc still holds the previous pass's target, so masterTest below
                    // measures how far the target moved between passes. On pass 1 it starts from
                    // 0, so masterTest equals the target itself.
                    StorPlusQPrev = StorPlusQCalc;
                    StorPlusQ = ICPRnodes[ICPRnode].T1.StPlusQ + Qchange;
                }

                StorPlusQCalc = StorPlusQ;
                masterTest = StorPlusQCalc - StorPlusQPrev;

                Engine.Current.PrintLineEx("ICPRtimeCounter= " + ICPRtimeCounter + "  MasterTest#=" + masterTest + "  Qtol=" + ComputeNet.ICPRtolQ + "  StPlusQcalc#=" + StorPlusQCalc + "  StPlusQprev#=" + StorPlusQPrev);

                if (iLoop > 1 && ICPRtimeCounter > 1)
                {
                    // Extra passes happen only when the node has ICPRavgQ. Pass 2 brackets the
                    // target between its two values, and later passes move the bound on the side
                    // of masterTest's sign. For example, 104 then 102 gives the bracket 102 to 104
                    // and a new target of 103.
                    if (Math.Abs(masterTest) <= ComputeNet.ICPRtolQ || !ICPRnodes[ICPRnode].ICPRavgQ)
                    {
                        break;
                    }
                    if (iLoop == 2)
                    {
                        if (StorPlusQCalc > StorPlusQPrev)
                        {
                            maxFlow = StorPlusQCalc;
                            minFlow = StorPlusQPrev;

                        }
                        else
                        {
                            maxFlow = StorPlusQPrev;
                            minFlow = StorPlusQCalc;
                        }
                    }
                    else if (iLoop > 2)
                    {
                        if (masterTest > 0.0d)
                        {
                            maxFlow = StorPlusQCalc;
                        }
                        else
                        {
                            minFlow = StorPlusQCalc;
                        }
                    }

                    StorPlusQ = (minFlow + maxFlow) / 2.0d;
                }

                Engine.Current.PrintLineEx("===========================================================");
                Engine.Current.PrintLineEx("DEBUG...");
                Engine.Current.PrintLineEx("T1.WSElev=" + ICPRnodes[ICPRnode].T1.WSelev);
                Engine.Current.PrintLineEx("T1.inflow=" + ICPRnodes[ICPRnode].T1.Inflow);
                Engine.Current.PrintLineEx("T2.WSElev=" + ICPRnodes[ICPRnode].T2.WSelev);
                Engine.Current.PrintLineEx("T2.inflow=" + ICPRnodes[ICPRnode].T2.Inflow);
                Engine.Current.PrintLineEx("T1.outflow=" + ICPRnodes[ICPRnode].T1.Outflow);
                Engine.Current.PrintLineEx("T1.StPlusQ=" + ICPRnodes[ICPRnode].T1.StPlusQ);
                Engine.Current.PrintLineEx("InflowAvg#=" + InflowAvg);
                Engine.Current.PrintLineEx("Qchange# =" + Qchange);
                Engine.Current.PrintLineEx("StPlusQ#=" + StorPlusQ);
                Engine.Current.PrintLineEx("@" + ICPRnode);
                Engine.Current.PrintLineEx("===========================================================");

                // pond is empty: no outflow unless a reverse flow condition exists
                if (StorPlusQ <= 0.0d)
                {
                    // For an empty or negative target the pond empties, unless
                    // CheckAllowableChange returns -2, this is a later outer pass (iOuter is still
                    // -1 from the last solve), or ReverseFlowConditions finds a higher downstream
                    // water surface. An emptied pond sits at ElevMin with zero outflow, and its
                    // outlet flows are zeroed and stored before returning.
                    doit = false;
                    CheckAllowableChange(ref checkedChange, ref checkElev, ref ICPRtimeCounter, ref ICPRnode, ref ICPRnodes, ref ComputeNet.ICPRtimeStep);

                    if (checkedChange == -2 || iOuter < 0)
                    {
                        doit = true;
                    }

                    if (!doit && !ReverseFlowConditions(ref ICPRnode, ref ICPRpondLinks, ref ICPRlinks, ref NodePointer, ref ICPRpondLinkPointers, ref ICPRnodes, ref LinkPointer))
                    {
                        ICPRnodes[ICPRnode].T2.StPlusQ = 0.0d;
                        ICPRnodes[ICPRnode].T2.Outflow = 0.0d;
                        ICPRnodes[ICPRnode].T2.Infiltration = 0.0d;
                        ICPRnodes[ICPRnode].T2.WSelev = ICPRnodes[ICPRnode].ElevMin;

                        if (ICPRpondLinks[ICPRnode, 0] > 0)
                        {
                            l = 1;
                            for (; l <= ICPRpondLinks[ICPRnode, 0]; l++)
                            {
                                ICPRlinks[LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].IcprLinkNum].T2us.Flow = 0.0d;
                                ICPRlinks[LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].IcprLinkNum].T2ds.Flow = 0.0d;

                                if (LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].ICPR == 1)
                                {
                                    nSide = 1;
                                    num2 = LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].IcprLinkNum;

                                    if (num2 != 0)
                                    {
                                        ICPR_StoreHYGmatrixPt(ref ComputeNet, ref nSide, ref ICPRtimeCounter, ref ICPRnode, ref ICPRnodes, ref num2, ref ICPRlinks);
                                    }
                                }
                            }
                        }

                        return;
                    }
                }

                iOuter = 0;
                tableNum = 0;

                // iOuter acts as a mode. 0 is a normal solve, -2 one evaluation at a forced
                // elevation, -3 an explicit solve, and -1 the end. CheckAllowableChange can move
                // the mode away from 0 only once per outer pass.
                while (iOuter != -1)
                {

                    if (iOuter != -2)
                    {
                        // Every solve except the forced one restarts between ElevMin and ElevMax,
                        // with the previous step's elevation as the first guess rather than the
                        // midpoint. In mode -2, wsElevGuess already holds the forced elevation
                        // from CheckAllowableChange.
                        wsElevMin = ICPRnodes[ICPRnode].ElevMin;
                        wsElevGuess = ICPRnodes[ICPRnode].T1.WSelev;
                        wsElevMax = ICPRnodes[ICPRnode].ElevMax;
                    }

                    iInner = 0;
                    masterTestA = 1E8;
                    wsElevChange = 1E8;
                    bestStPlusQ = 0.0d;
                    bestError = 1E8;
                    tempOut = 0.0d;
                    wsElevForce = 1E9;

                    if (iOuter == -3)
                    {
                        // complete explicit self storing node
                        outflowPrev = ICPRnodes[ICPRnode].T2.Outflow + ICPRnodes[ICPRnode].T2.Infiltration;
                        // In explicit mode the target becomes T1.StPlusQ plus the averaged inflow
                        // minus half of T1 loss plus the forced T2 loss, which includes the
                        // outflow that CheckAllowableChange wrote into T2.Outflow. The value
                        // stored in wsElev is a flow change, not an elevation.
                        wsElev = InflowAvg - (tempError + outflowPrev) / 2.0d;
                        StorPlusQ = ICPRnodes[ICPRnode].T1.StPlusQ + wsElev;
                    }

                    while (iOuter != -1 && iInner < ComputeNet.ICPRloops && Math.Abs(masterTestA) > ComputeNet.ICPRtolQ)
                    {

                        // Switching a forced solve to -1 here lets the inner loop run exactly one
                        // pass, at the forced elevation.
                        if (iOuter == -2)
                        {
                            iOuter = -1;
                        }

                        iInner++;

                        // find all the outlets
                        TempIn = 0.0d;

                        // Each outlet table is read at the guessed elevation, with the downstream
                        // node's previous-step elevation as the tailwater and the link's ICPR
                        // flag. A table number of 0 adds nothing to the total.
                        if (ICPRpondLinks[ICPRnode, 0] > 0)
                        {
                            l = 1;

                            for (; l <= ICPRpondLinks[ICPRnode, 0]; l++)
                            {

                                iFlag = LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].NodeNumDS;
                                iFlag2 = LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].ICPR;
                                tempDouble = ICPRnodes[NodePointer[iFlag].ICPRnodeNum].T1.WSelev;
                                tableNum = ICPRpondLinks[ICPRnode, l];

                                if (tableNum == 0)
                                {
                                    tableNum = -1;
                                }
                                else
                                {
                                    Engine.Current.CalcTableData.icprHWinterpolation(ICPRpondLinks[ICPRnode, l], iFlag2, wsElevGuess, tempDouble, 2, out tempDouble2);

                                    if (Engine.Current.DataOK == -1)
                                    {
                                        return;
                                    }

                                    // DataOK -888 from the lookup is turned into a warning and
                                    // reset to 0, so the solve carries on with the value returned.
                                    if (Engine.Current.DataOK == -888)
                                    {
                                        Engine.Current.AddWarningMessage(
                                            WarningMessageKeys.ParcOutletMissing);
                                        Engine.Current.DataOK = 0;
                                    }

                                    // These two tests keep each outlet's flow in the direction of
                                    // the head difference. For example, a guess 0.2 below the
                                    // tailwater that still returns +3 is set to 0, and so is a
                                    // negative flow when the guess is above the tailwater.
                                    if (wsElevGuess <= tempDouble && tempDouble2 > 0.0d)
                                    {
                                        tempDouble2 = 0.0d;
                                    }

                                    if (wsElevGuess >= tempDouble && tempDouble2 < 0.0d)
                                    {
                                        tempDouble2 = 0.0d;
                                    }

                                    // Both ends of the interconnected link get the same flow. The
                                    // downstream cluster reads T2ds.Flow as part of its inflow.
                                    ICPRlinks[LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].IcprLinkNum].T2us.Flow = tempDouble2;
                                    ICPRlinks[LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].IcprLinkNum].T2ds.Flow = tempDouble2;
                                    TempIn = TempIn + tempDouble2;

                                }
                            }
                        }

                        // find infiltration
                        ICPR_Infiltration(ref ICPRnodes[ICPRnode], ref wsElevGuess, out infiltTemp);

                        // The interpolated infiltration at the guess is added to the outlet total
                        // below to give the pond's full loss.
                        if (Engine.Current.DataOK == -1)
                        {
                            return;
                        }

                        // find outflow
                        outflowTemp = TempIn + infiltTemp;

                        // A no-volume pond counts zero storage, so only its losses have to match
                        // the target.
                        if (ICPRnodes[ICPRnode].PondType == 2)
                        {
                            voltemp = 0.0d;
                        }
                        else
                        {
                            Engine.Current.CalcTableData.icprHWinterpolation(ICPRnodes[ICPRnode].PondTblVol, 0, wsElevGuess, 0.0d, 2, out voltemp);
                        }

                        if (Engine.Current.DataOK == -1)
                        {
                            return;
                        }

                        if (iOuter != -3)
                        {
                            // In a normal solve the computed value is volume / ICPRtimeStep plus
                            // losses. In explicit mode it uses the same formula as the target, so
                            // their difference is half of (loss at the guess minus forced loss),
                            // and the bisection then looks for the elevation whose loss matches
                            // the forced outflow.
                            TempEt = voltemp / ComputeNet.ICPRtimeStep + outflowTemp;
                        }
                        else
                        {
                            // complete explicit self storing node
                            tempIn = InflowAvg - (tempError + outflowTemp) / 2.0d;
                            TempEt = ICPRnodes[ICPRnode].T1.StPlusQ + tempIn;

                            if (ICPRpondLinks[ICPRnode, 0] > 0)
                            {
                                w = 1;

                                for (; w <= ICPRpondLinks[ICPRnode, 0]; w++)
                                {
                                    num2 = LinkPointer[ICPRpondLinkPointers[ICPRnode, w]].IcprLinkNum;

                                    if (LinkPointer[ICPRpondLinkPointers[ICPRnode, w]].ICPR == 1)
                                    {
                                        Engine.Current.ClosestLinks[w] = ICPRlinks[num2].Clone();
                                    }

                                }
                            }

                        }

                        // set up loop to solve
                        wsElevChange = wsElevGuess - wsElevForce;
                        // A negative masterTestA means the guess gives more than the target.
                        wsElevForce = wsElevGuess;
                        masterTestA = StorPlusQ - TempEt;

                        // keep the closest match in case the check never reaches zero
                        if (Math.Abs(masterTestA) < bestError)
                        {
                            // The closest try across all inner passes is kept together with its
                            // volume, outflow, infiltration, elevation and outlet link states. If
                            // tolerance is never met within ICPRloops, T2 still receives this best
                            // try.
                            bestStPlusQ = TempEt;
                            bestError = Math.Abs(masterTestA);
                            voltemp2 = voltemp;
                            tempOut = TempIn;
                            infiltTemp2 = infiltTemp;
                            hydTime = wsElevGuess;

                            if (ICPRpondLinks[ICPRnode, 0] > 0)
                            {
                                w = 1;

                                for (; w <= ICPRpondLinks[ICPRnode, 0]; w++)
                                {
                                    num2 = LinkPointer[ICPRpondLinkPointers[ICPRnode, w]].IcprLinkNum;

                                    if (LinkPointer[ICPRpondLinkPointers[ICPRnode, w]].ICPR == 1)
                                    {
                                        Engine.Current.ClosestLinks[w] = ICPRlinks[num2].Clone();
                                    }
                                }
                            }
                        }

                        Engine.Current.PrintLineEx("===========================================================");
                        Engine.Current.PrintLineEx("DEBUG...");
                        Engine.Current.PrintLineEx("ElevGuess#=" + wsElevGuess);
                        Engine.Current.PrintLineEx("(prev) dsTW#=" + tempDouble);
                        Engine.Current.PrintLineEx("QoutTotal#=" + outflowTemp);
                        Engine.Current.PrintLineEx("VOLinterp#=" + voltemp);
                        Engine.Current.PrintLineEx("StPlusQguess#=" + TempEt);
                        Engine.Current.PrintLineEx("StPlusQ#=" + StorPlusQ);
                        Engine.Current.PrintLineEx("Check=" + masterTestA);
                        Engine.Current.PrintLineEx("@" + ICPRnode);
                        Engine.Current.PrintLineEx("Loops= " + iInner);
                        Engine.Current.PrintLineEx("===========================================================");

                        // Bisection step: a guess that is too high becomes the upper bound,
                        // otherwise the lower one. For example, bounds 10 and 20, a guess of 15
                        // and a result 7 over the target give a next guess of 12.5.
                        if (masterTestA < 0.0d)
                        {
                            wsElevMax = wsElevGuess;
                        }
                        else
                        {
                            wsElevMin = wsElevGuess;
                        }

                        wsElevGuess = (wsElevMin + wsElevMax) / 2.0d;
                    }

                    // The best try is written into T2, with the elevation kept in hydTime. In
                    // explicit mode StPlusQ takes the last computed value instead of the best one.
                    ICPRnodes[ICPRnode].T2.Volume = voltemp2;
                    ICPRnodes[ICPRnode].T2.ErrorQ = bestError;
                    ICPRnodes[ICPRnode].T2.Outflow = tempOut;
                    ICPRnodes[ICPRnode].T2.Infiltration = infiltTemp2;
                    ICPRnodes[ICPRnode].T2.WSelev = hydTime;
                    ICPRnodes[ICPRnode].T2.StPlusQ = bestStPlusQ;
                    if (iOuter == -3)
                    {
                        ICPRnodes[ICPRnode].T2.StPlusQ = TempEt;
                    }

                    // Only a normal solve is checked for an allowed change. A result of -1 ends
                    // the loop, while -2 or -3 runs one more solve in that mode before the mode is
                    // set to -1.
                    if (iOuter == 0)
                    {
                        CheckAllowableChange(ref iOuter, ref wsElevGuess, ref ICPRtimeCounter, ref ICPRnode, ref ICPRnodes, ref ComputeNet.ICPRtimeStep);
                    }
                    else
                    {
                        iOuter = -1;
                    }
                }

            }
            Engine.Current.PrintLineEx("===========================================================");
            Engine.Current.PrintLineEx("DEBUG...");
            Engine.Current.PrintLineEx("FINAL Elev=" + hydTime);
            Engine.Current.PrintLineEx("(prev) dsTW#=" + tempDouble);
            Engine.Current.PrintLineEx("QoutTotal#=" + tempOut);
            Engine.Current.PrintLineEx("VOL=" + voltemp2);
            Engine.Current.PrintLineEx("StPlusQFinal#=" + bestStPlusQ);
            Engine.Current.PrintLineEx("StPlusQactual#=" + StorPlusQ);
            Engine.Current.PrintLineEx("Qerror=" + bestError);
            Engine.Current.PrintLineEx("@" + ICPRnode);
            Engine.Current.PrintLineEx(" ");

            Engine.Current.PrintLineEx("===========================================================");

            if (ICPRnodes[ICPRnode].T2.ErrorQ > ComputeNet.ICPRtolQmax)
            {
                formData = NetworkLibrary.NumCodeToID(ICPRnodes[ICPRnode].NodeNum);
                warnCount = 0;

                if (NodePointer[ICPRnodes[ICPRnode].NodeNum].NodeType == NodeType.POND && ICPRnodes[ICPRnode].T2.WSelev >= ICPRnodes[ICPRnode].ElevMax)
                {
                    warnCount++;
                }

                warnCount++;

                if (IsWarningFirstICPR)
                {
                    IsWarningFirstICPR = false;
                }
            }

            // Each interconnected outlet gets back the link state saved with the best try and
            // stores its US and DS ordinates for this time step.
            if (ICPRpondLinks[ICPRnode, 0] > 0)
            {
                l = 1;
                for (; l <= ICPRpondLinks[ICPRnode, 0]; l++)
                {
                    num2 = LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].IcprLinkNum;

                    if (num2 > 0 && LinkPointer[ICPRpondLinkPointers[ICPRnode, l]].ICPR == 1)
                    {
                        ICPRlinks[num2] = Engine.Current.ClosestLinks[l];

                        nSide = 1;

                        ICPR_StoreHYGmatrixPt(ref ComputeNet, ref nSide, ref ICPRtimeCounter, ref ICPRnode, ref ICPRnodes, ref num2, ref ICPRlinks);

                    }

                }
            }
        }
        /// <summary>
        /// Limits how far a pond may change between steps, and acts only from the third step on,
        /// because it needs T1a, T1 and T2. The result starts at -1, meaning accept. An enabled
        /// elevation factor (ICPRfactorE above 0.0001 and below 9999) may write a limited elevation
        /// into ElevGuess and return -2. An enabled outflow factor that limits the outflow writes
        /// it into T2.Outflow and returns -3, overriding -2.
        /// </summary>
        private void CheckAllowableChange(ref int CheckedChange, ref double ElevGuess, ref int ICPRtimeCounter, ref int ICPRnode, 
            ref ICPRnodeType[] ICPRnodes, ref double Tstep)
        {
            // Check the E' change and Q' change to accelerate or slow convergence
            int checkedChange2 = 0;
            double tempElev = 0.0d;
            double ChangeRatio = 0.0d;

            CheckedChange = -1;

            if (ICPRtimeCounter > 2)
            {

                if (ICPRnodes[ICPRnode].ICPRfactorE > 0.0001d && ICPRnodes[ICPRnode].ICPRfactorE < 9999.0d)
                {
                    CheckAcceleration(ref ICPRnodes[ICPRnode].ICPRfactorE, ICPRnodes[ICPRnode].T1a.WSelev, ICPRnodes[ICPRnode].T1.WSelev, ICPRnodes[ICPRnode].T2.WSelev, ref ElevGuess, ref Tstep, ref CheckedChange, ref ChangeRatio);
                }

                if (ICPRnodes[ICPRnode].ICPRfactorQ > 0.0001d && ICPRnodes[ICPRnode].ICPRfactorQ < 9999.0d)
                {

                    // The outflow check has its own flag and result variable, so only its -2 leads
                    // to -3. ChangeRatio is shared by both checks, so it is left holding the last
                    // one run.
                    CheckAcceleration(ref ICPRnodes[ICPRnode].ICPRfactorQ, ICPRnodes[ICPRnode].T1a.Outflow, ICPRnodes[ICPRnode].T1.Outflow, ICPRnodes[ICPRnode].T2.Outflow, ref tempElev, ref Tstep, ref checkedChange2, ref ChangeRatio);

                    if (checkedChange2 == -2)
                    {
                        ICPRnodes[ICPRnode].T2.Outflow = tempElev;
                        CheckedChange = -3;

                    }
                }

            }
        }
        /// <summary>
        /// Returns true when any outlet's downstream node had a higher water surface at the
        /// previous step than this pond. Only the node directly below each outlet is compared, and
        /// a pond with no outlets returns false.
        /// </summary>
        private bool ReverseFlowConditions(ref int ICPRnode, ref int[,] ICPRpondLinks, ref ICPRlinkType[] ICPRlinks, ref NodePointerType[] NodePointer, 
            ref int[,] ICPRpondLinkPointers, ref ICPRnodeType[] ICPRnodes, ref LinkPointerType[] LinkPointer)
        {
            // Check for reverse flow conditions with a downstream water surface above the pond

            bool tmPdIfUS = false;
            double ipTestWS = 0.0d;
            int ipDS_ICPRnode = 0;
            int nlnks = 0;
            double currentDSwaterSurfElev = 0.0d;

            tmPdIfUS = false; // assume no reverse flow conditions

            ipTestWS = ICPRnodes[ICPRnode].T1.WSelev;

            // Check DS links from the pond node
            nlnks = 1;

            for (; nlnks <= ICPRpondLinks[ICPRnode, 0]; nlnks++)
            {
                // find DS WS elevation only of node connected with the pond, not necessarily the DS-most WS elevation
                ipDS_ICPRnode = LinkPointer[ICPRpondLinkPointers[ICPRnode, nlnks]].NodeNumDS;
                currentDSwaterSurfElev = ICPRnodes[NodePointer[ipDS_ICPRnode].ICPRnodeNum].T1.WSelev;

                if ((currentDSwaterSurfElev > ipTestWS))
                {

                    tmPdIfUS = true;
                }
            }


            return tmPdIfUS;

        }
        /// <summary>
        /// Limits a value's change with a curve AccelerateFactor × t². It finds the t at which the
        /// curve equals the last change (Y1 - Y1a, at least 0.01), moves one Tstep further, and
        /// allows the growth over that step. When the direction has just reversed, the factor is
        /// divided by 1000. Any larger change is cut to the limit and reported as -2. For example,
        /// factor 0.001, Y1a 10, Y1 10.1, Y2 10.5 and Tstep 1 give t = 10, an allowed 0.121 - 0.1 =
        /// 0.021, and a forced Y2 of 10.121.
        /// </summary>
        private void CheckAcceleration(ref double AccelerateFactor, double Y1a, double Y1, double Y2, ref double ForceY2, ref double Tstep, ref int CheckedChange, ref double ChangeRatio)
        {
            // factor to limit jumps of stage between time steps
            double tempPt = 0.0d;
            double tempY1A = 0.0d;
            double tempY2A = 0.0d;
            double tempY3 = 0.0d;
            double tempB = 0.0d;
            double tempA = 0.0d;
            double tempAF = 0.0d;
            double tempY1B = 0.0d;
            double tempY2B = 0.0d;
            // jumps of elevation may cause infinite loops sometimes

            if (Y1 >= Y1a)
            {
                // These signs give the direction of the previous change and of the current one.
                // Zero change counts as rising.
                tempY2A = 1.0d;
            }
            else
            {
                tempY2A = -1.0d;
            }

            if (Y2 >= Y1)
            {
                tempY2B = 1.0d;
            }
            else
            {
                tempY2B = -1.0d;
            }

            tempAF = AccelerateFactor;

            if (tempY2A != tempY2B)
            {
                tempAF = tempAF / 1000.0d;

            }

            tempB = Math.Abs(Y1 - Y1a);
            tempA = Math.Abs(Y2 - Y1);

            // The 0.01 floor keeps the square root above 0 when the previous step did not change.
            // Without it the allowed change would be factor × Tstep² from a standing start.
            if (tempB < 0.01d)
            {
                tempB = 0.01d;
            }

            tempY3 = Math.Sqrt(tempB / tempAF);
            tempPt = tempY3 + Tstep;
            tempY1A = tempAF * Math.Pow(tempPt, 2.0d);
            tempY1B = tempY1A - tempB;

            if (tempA > 0.0d)
            {
                // The ratio of allowed to actual change, or 0 when the value did not move.
                ChangeRatio = tempY1B / tempA;
            }
            else
            {
                ChangeRatio = 0.0d;
            }

            if (Math.Abs(tempA) > tempY1B)
            {
                ForceY2 = Y1 + tempY2B * tempY1B;
                CheckedChange = -2;
            }
        }
        /// <summary>
        /// Gives the infiltration rate at an elevation. Type 0 gives none, type 1 gives the
        /// constant InfiltVolTime at any elevation, and every higher type interpolates the node's
        /// PondTblInf. INFinterp is assigned on every path.
        /// </summary>
        private void ICPR_Infiltration(ref ICPRnodeType ICPRnodeData, ref double ElevGuess, out double INFinterp)
        {
            switch (ICPRnodeData.INF.InfiltType_Renamed)
            {
                case 0:
                INFinterp = 0.0d;
                break;

                case 1:
                INFinterp = ICPRnodeData.INF.InfiltVolTime;
                break;

                default:
                Engine.Current.CalcTableData.icprHWinterpolation(ICPRnodeData.PondTblInf,0, ElevGuess, 0.0d, 2, out INFinterp);
                break;
            }
        }
        private void ICPR_InitTimeAndFlowTbl(ref int NodeNum, ref NodeType NodeTypeNum, ref ICPRnodeType ICPRnodeData)
        {
            // only relevant outfall tailwater tables will be assigned below
            IDataHeader DataFormults = null;
            IDataHeader TkData = null;

            // Only tailwater nodes are handled, and other node types leave the record unchanged.
            // The outfall data is read into a new CalcDataType on each call.
            CalcDataType TableData = CalcDataType.New();

            switch (NodeTypeNum)
            {
                case NodeType.TailWaterAbutment: // TW abutment WS to TW table
                case NodeType.TailWaterConstant: // TW constant time
                    DataFormults = NetworkLibrary.NumCodeToID(NodeNum);
                    NetworkLibrary.RetrieveOutfallNodeData(DataFormults, TableData);

                    switch (NodeTypeNum)
                    {
                        // TW abutment WS to TW table
                        case NodeType.TailWaterAbutment:
                        // An abutment tailwater stores the calc table matching its EQTW form. The
                        // time loop reads that table with the node's inflow to get its elevation.
                        TkData = TableData.OTL.FormEQTW;
                        ICPRnodeData.PondTblFlow = Engine.Current.CalcTableData.FindCalcTableMatch(TkData);
                        break;

                    case NodeType.TailWaterConstant:
                        // A constant tailwater stores its time table. The time loop reads it at
                        // each step's time.
                        TkData = TableData.FormTblTime;  // time to TW table
                        ICPRnodeData.PondTblTime = Engine.Current.CalcTableData.FindCalcTableMatch(TkData);
                        break;
                }
                    break;
            }
        }
        /// <summary>
        /// Interpolates a slot's flow, elevation and volume at time tHYG. Ordinate k lies at
        /// ICPRtimeStart + (k - 1) × ICPRtimeStep; the lower index comes from the rounded quotient,
        /// nudged up or down and clamped to 1 and ICPRtotalOrds - 1. For example, start 0, step 10
        /// and t = 25 give 2.5, which Convert.ToInt32 rounds to 2, then 3, so ordinates 3 and 4 at
        /// times 20 and 30 with factor 0.5. Times past the clamped pair fail with
        /// WSnotInterpolatable and leave the outputs unchanged.
        /// </summary>
        private void ICPR_InterpolateFromHYGmatrix(ref ComputeNetType ComputeNet, ref double tHYG, ref int ICPRhygNum, ref double InterpQ, ref double InterpElev, ref double InterpVol)
        {
            double tFactor = 0.0d;
            double ICPRt0 = 0.0d;
            double ICPRt1 = 0.0d;
            int ICPRot1 = 0;
            int ICPRot0 = 0;

            Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate rec0 = default(Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate);
            Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate rec1 = default(Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate);

            ICPRot0 = Convert.ToInt32((tHYG - ComputeNet.ICPRtimeStart) / ComputeNet.ICPRtimeStep);

            double num2 = ICPRot0 * ComputeNet.ICPRtimeStep;
            double num = ComputeNet.ICPRtimeStart + num2;

            if (tHYG > num)
            {
                ICPRot0++;
            }

            if (tHYG < (ComputeNet.ICPRtimeStart + ((ICPRot0 - 1) * ComputeNet.ICPRtimeStep)))
            {
                ICPRot0--;
            }

            ICPRot1 = ICPRot0 + 1;

            if (ICPRot0 <= 1)
            {
                ICPRot0 = 1;
                ICPRot1 = 2;
            }
            else if (ICPRot0 >= ComputeNet.ICPRtotalOrds - 1)
            {
                ICPRot0 = ComputeNet.ICPRtotalOrds - 1;
                ICPRot1 = ComputeNet.ICPRtotalOrds;
            }

            // ICPRt1 holds the time of the lower ordinate ICPRot0 and ICPRt0 the time of the upper
            // one, so tFactor runs from 0 at the lower to 1 at the upper.
            ICPRt1 = ComputeNet.ICPRtimeStart + ((ICPRot0 - 1) * ComputeNet.ICPRtimeStep);
            
            ICPR_GetOneOrdinateRecord(ref ComputeNet, ref ICPRhygNum, ref ICPRot0, ref rec0);
            
            ICPRt0 = ComputeNet.ICPRtimeStart + ((ICPRot1 - 1) * ComputeNet.ICPRtimeStep);
           
            ICPR_GetOneOrdinateRecord(ref ComputeNet, ref ICPRhygNum, ref ICPRot1, ref rec1);

            if (ICPRt1 == ICPRt0)
            {
                tFactor = 0.0d;
            }
            else
            {
                tFactor = (tHYG - ICPRt1) / (ICPRt0 - ICPRt1);
            }
            // For example, with 5 ordinates at times 0 to 40, t = 45 clamps to ordinates 4 and 5
            // at 30 and 40, giving a factor of 1.5 and a time beyond 40, so the run is marked
            // failed.
            if (Math.Abs(tFactor) > 0.0d && (tHYG < ICPRt1 || tHYG > ICPRt0))
            {
                Engine.Current.DataOK = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.WSnotInterpolatable, tHYG, ICPRt1, ICPRt0);
                return;
            }
            InterpQ = rec0.Flow + (rec1.Flow - rec0.Flow) * tFactor;
            InterpElev = rec0.WSelev + (rec1.WSelev - rec0.WSelev) * tFactor;
            InterpVol = rec0.Volume + (rec1.Volume - rec0.Volume) * tFactor;
        }
        /// <summary>
        /// Resamples a slot onto a new time grid. The three arrays are replaced by arrays of
        /// nHYGpts + 5 and filled 1-based. Points after ICPRtimeEnd stay zero and are dropped from
        /// the count. For example, start 0, step 5 and 10 points with end 40 put point 10 at 45, so
        /// nHYGpts comes back as 9.
        /// </summary>
        private void ICPR_ReadFromHygMatrix(ref ComputeNetType ComputeNet, ref int ICPRhygNum, ref int nHYGpts, ref double TimeStart, ref double TimeStep, ref double[] Q, ref double[] Elev, ref double[] vol)
        {
            double tThisTime = 0.0d;
            int iCounter = 0;
            int iInside = 0;

            Q = new double[nHYGpts + 5];
            Elev = new double[nHYGpts + 5];
            vol = new double[nHYGpts + 5];

            iInside = 0;
            for (iCounter = 1; iCounter <= nHYGpts; iCounter++)
            {
                tThisTime = TimeStart + Convert.ToDouble(iCounter - 1) * TimeStep;

                if (tThisTime <= ComputeNet.ICPRtimeEnd)
                {
                    ICPR_InterpolateFromHYGmatrix(ref ComputeNet, ref tThisTime, ref ICPRhygNum, ref Q[iCounter], ref Elev[iCounter], ref vol[iCounter]);
                }
                else
                {
                    iInside++;
                }

            }
            nHYGpts = nHYGpts - iInside;
        }
        /// <summary>
        /// Builds one hydrograph from a slot in the ordinate stream. It trims leading and trailing
        /// zero ordinates, snaps the span to the HYGprintIncr grid with an extra step at each end,
        /// resamples, and fills the HYGpointer entry with its times, peaks and volumes before
        /// adding the flows as a table. For node downstream and similar entries it also adds an
        /// elevation-time table, which ends with EmaxT, EmaxE, VendT and VendE, and for TypeNum 3 a
        /// storage table giving EmaxV, VendV and PondStartVol. PondStartFlow comes back as the
        /// first resampled flow.
        /// </summary>
        private void ICPR_ReadHYGmatrixStoreHYG(ref ComputeNetType ComputeNet, int LinkOrNode, int TypeNum, ref int ICPRhygNum, ref int HYGnum, 
            ref CalcDataType hData)
        {
            int maxIndex = 0;
            int nHYGpts = 0;

            double maxTimeVolume = 0.0d;
            double maxElevation = 0.0d;
            double ststNow = 0.0d;
            double rmEnd = 0.0d;
            double HYGtimeStep = 0.0d;

            int jVar = 0;
            int indexNow = 0;

            double maxTimeFlow = 0.0d;
            double peakFlow = 0.0d;
            int nStart = 0;
            int hydTimeOut = 0;
            int nBarrels = 0;
            double maxFlow = 0.0d;

            Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate ICPRhygOrd = default(Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate);
            CalcTableType tableData = CalcTableType.New();
            
            HYGtimeStep = Engine.Current.ppk.HYGprintIncr;

            hData.PondStartFlow = 0.0d;
            hData.PondStartVol = 0.0d;

            indexNow = 0;
            ststNow = 0.0d;

            nStart = 0;

            // Finds the first ordinate whose flow or volume is at least 0.001 or whose elevation
            // magnitude is at least 0.0001. Its time, rounded to a whole number, becomes the start
            // of the active span.
            while (ststNow == 0.0d & indexNow < ComputeNet.ICPRtotalOrds)
            {

                nStart++;
                indexNow++;
                maxTimeFlow = Math.Round(ComputeNet.ICPRtimeStart + (indexNow - 1) * ComputeNet.ICPRtimeStep, 0, MidpointRounding.AwayFromZero);
                ICPR_GetOneOrdinateRecord(ref ComputeNet, ref ICPRhygNum, ref indexNow, ref ICPRhygOrd);

                if (Math.Abs(ICPRhygOrd.Flow) >= 0.001 || Math.Abs(ICPRhygOrd.Volume) >= 0.001 || Math.Abs(ICPRhygOrd.WSelev) >= 0.0001)
                {

                    ststNow = Math.Round(maxTimeFlow, 6);

                }

                if (nStart == 1)
                {
                    maxElevation = ICPRhygOrd.WSelev;
                    maxTimeVolume = ICPRhygOrd.Volume;
                }

            }

            // A slot with no such ordinate keeps the whole routing span. Otherwise a backward scan
            // finds the last ordinate with nonzero flow or volume as the end, stopping at ordinate
            // 1.
            if (ststNow <= 0.0d)
            {
                ststNow = ComputeNet.ICPRtimeStart;
                rmEnd = ComputeNet.ICPRtimeEnd;

            }
            else
            {

                indexNow = ComputeNet.ICPRtotalOrds + 1;

                // Zeroing these first makes the backward scan below start.
                ICPRhygOrd.Flow = 0f;
                ICPRhygOrd.Volume = 0f;

                while (Math.Abs(ICPRhygOrd.Flow) < 0.001 & Math.Abs(ICPRhygOrd.Volume) < 0.001 & indexNow > 1)
                {

                    indexNow--;
                    maxTimeFlow = Math.Round(ComputeNet.ICPRtimeStart + (indexNow - 1) * ComputeNet.ICPRtimeStep, 0, MidpointRounding.AwayFromZero);

                    ICPR_GetOneOrdinateRecord(ref ComputeNet, ref ICPRhygNum, ref indexNow, ref ICPRhygOrd);

                    rmEnd = Math.Round(maxTimeFlow, 6);
                }
            }

            maxTimeVolume = 0.0d;
            jVar = 0;

            // Snaps the start down to the print grid, one step before the first grid time not
            // below the start. For example, step 5 and start 12 give 10, and start 15 also gives
            // 10; a negative result is clamped to 0.
            while (maxTimeVolume < ststNow)
            {
                jVar++;
                maxTimeVolume = Math.Round((jVar - 1) * HYGtimeStep, 6);
            }

            maxTimeVolume = Convert.ToSingle(jVar - 2) * HYGtimeStep;

            if (maxTimeVolume < 0.0d)
            {
                maxTimeVolume = 0.0d;
            }

            maxTimeFlow = maxTimeVolume;
            jVar = 0;

            // The end is pushed to the first grid time at or after rmEnd plus one more step. The
            // point count is then (end - start) / step + 2. For example, start 10, step 5 and
            // rmEnd 40 give 45, so 9 points, and a final tHYGend of 50.
            while (maxTimeFlow < rmEnd)
            {
                jVar++;

                maxTimeFlow = maxTimeVolume + Convert.ToSingle(jVar - 1) * HYGtimeStep;
            }

            maxTimeFlow = maxTimeVolume + Convert.ToSingle(jVar) * HYGtimeStep;
            indexNow = Convert.ToInt32((maxTimeFlow - maxTimeVolume) / HYGtimeStep) + 2;
            maxTimeFlow = maxTimeVolume + Convert.ToSingle(indexNow - 1) * HYGtimeStep;

            nBarrels = 1;

            double[] QHydTemp = new double[nBarrels + 1];
            double[] EXandYtemp = new double[nBarrels + 1];
            double[] HYGelementsTemp = new double[nBarrels + 1];

            // indexNow is passed by ref, so it comes back without the points after ICPRtimeEnd.
            // That trimmed count is what hData.nHYGpts receives, while tHYGend keeps the untrimmed
            // end.
            ICPR_ReadFromHygMatrix(ref ComputeNet, ref ICPRhygNum, ref indexNow, ref maxTimeVolume, ref HYGtimeStep, ref QHydTemp, ref EXandYtemp, ref HYGelementsTemp);

            hData.nHYGpts = indexNow;
            hData.tHYGstart = maxTimeVolume;
            hData.tHYGstep = HYGtimeStep;
            hData.tHYGend = maxTimeFlow;

            // GetHYGvolume fills hData with the peaks, volumes and truncation flag copied into the
            // entry below.
            Syrofen.Calculations.HHSolver.Library.HydrographLibrary.GetHYGvolume(QHydTemp, hData);

            Engine.Current.HYGpointer[HYGnum].cTag = Engine.Current.ppk.StormTag;
            Engine.Current.HYGpointer[HYGnum].ArrayN = HYGnum;
            Engine.Current.HYGpointer[HYGnum].tStart = hData.tHYGstart;
            Engine.Current.HYGpointer[HYGnum].tStep = hData.tHYGstep;
            Engine.Current.HYGpointer[HYGnum].tEnd = hData.tHYGend;
            Engine.Current.HYGpointer[HYGnum].nPts = hData.nHYGpts;
            Engine.Current.HYGpointer[HYGnum].TpH = hData.HYGpeaktime;
            Engine.Current.HYGpointer[HYGnum].QpH = hData.HYGpeak;
            Engine.Current.HYGpointer[HYGnum].Vh = hData.Vh;
            Engine.Current.HYGpointer[HYGnum].TpHn = hData.HYGpeaktimeN;
            Engine.Current.HYGpointer[HYGnum].QpHn = hData.HYGpeakN;
            Engine.Current.HYGpointer[HYGnum].Vhn = hData.Vhn;
            Engine.Current.HYGpointer[HYGnum].Htrunc = hData.HYGtrunc;
            Engine.Current.HYGpointer[HYGnum].PlotIt = false;
            Engine.Current.HYGpointer[HYGnum].PrintIt = false;

            hData.PondStartFlow = QHydTemp[1];

            // SaveIt follows the global OverwriteHYG setting, where -1 means save.
            if (Engine.Current.ppk.OverwriteHYG == -1)
            {
                Engine.Current.HYGpointer[HYGnum].SaveIt = true;
            }
            else
            {
                Engine.Current.HYGpointer[HYGnum].SaveIt = false;
            }

            Engine.Current.HygTableData.AddArraytoTable(HYGnum, hData, QHydTemp);

            IDataHeader header = null;
            // The report header is a copy of the entry's header with its form type set to
            // NodeHello. A pond's upstream entry gets its label padded to 253 characters and the
            // suffix name appended.
            Engine.Current.HYGpointer[HYGnum].CopyTo(ref header);
            ((HHElementBase)header).SetFormType(DataType.NodeHello);

            if (Engine.Current.HYGpointer[HYGnum].OwnerFormType == DataType.ICPRpondWater && Engine.Current.HYGpointer[HYGnum].Suffix == SuffixType.PeakInSeries)
            {
               header.Label = header.Label.PadRight(253) + SuffixType.PeakInSeries.ToString();
            }

            Engine.Current.PrintHead = header.Clone();
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            QHydTemp = null;

            // Tables are built only for node entries whose suffix is neither PeakInSeries nor INF,
            // so neither pond upstream entries nor any link entry get them. Table IDs and the
            // owner form type come from hData.FormPondNode, last set by the pond setup code.
            if (Engine.Current.HYGpointer[HYGnum].Suffix != SuffixType.PeakInSeries && Engine.Current.HYGpointer[HYGnum].Suffix != SuffixType.INF && LinkOrNode == 0)
            {
                bool tempBool = false;
                bool tempBool2 = true;
                bool tempBool3 = false;

                tableData.OwnerLabel = Engine.Current.HYGpointer[HYGnum].cID;
                tableData.OwnerTag = Engine.Current.HYGpointer[HYGnum].cTag;
                tableData.ID = hData.FormPondNode.ID;
                tableData.OwnerID = hData.FormPondNode.OwnerID;
                Engine.Current.HYGpointer[HYGnum].OwnerFormType = hData.FormPondNode.FormType;
                tableData.Type = tableData.OwnerType;
                tableData.Label = tableData.OwnerLabel;
                tableData.Tag = tableData.OwnerTag;
                tableData.RowStart = 0.0d;
                tableData.RowStep = 0.0d;
                tableData.RowEnd = 0.0d;

                tableData.GroupType = Domain.FieldType.Text;
                tableData.nRows = hData.nHYGpts;
                tableData.nCols = 2;
                // Rows and columns are used 1-based, with a spare row and column.
                double[,] TblData = new double[tableData.nRows + 2, tableData.nCols + 2];

                // elevation-time tables for ponds and tailwater nodes
                if (TypeNum >= 3 && TypeNum <= 5)
                {
                    // TypeNum is the node type as an integer; values 3 to 5 get an elevation-time
                    // table, and 4 and 5 also mark the entry as ElevationVsTime. Row values are
                    // times on the resampled grid, and column 2 holds elevations.
                    tableData.OwnerType = DataType.PondElevationTable; // elev-time
                    tableData.Type = tableData.OwnerType;
                    if (TypeNum == 4 || TypeNum == 5)
                    {
                        Engine.Current.HYGpointer[HYGnum].OwnerFormType = DataType.ElevationVsTime; // peak elev

                    }
                    maxIndex = 1;
                    // The peak search starts far below any elevation. maxIndex keeps the row of
                    // the highest elevation so the storage table can report the volume at that
                    // same time.
                    peakFlow = -(100000000);
                    tableData.RowType = Domain.FieldType.Integer8;
                    tableData.ColType[1] = tableData.RowType;
                    tableData.ColType[2] = Domain.FieldType.Feet2;
                    hydTimeOut = 1;


                    for (; hydTimeOut <= tableData.nRows; hydTimeOut++)
                    {
                        TblData[hydTimeOut, 1] = hData.tHYGstart + Convert.ToSingle(hydTimeOut - 1) * hData.tHYGstep;
                        TblData[hydTimeOut, 2] = EXandYtemp[hydTimeOut];

                        if (EXandYtemp[hydTimeOut] > peakFlow)
                        {
                            peakFlow = EXandYtemp[hydTimeOut];
                            maxFlow = TblData[hydTimeOut, 1];
                            maxIndex = hydTimeOut;
                        }
                    }


                    Engine.Current.HYGpointer[HYGnum].EmaxT = maxFlow;
                    Engine.Current.HYGpointer[HYGnum].EmaxE = EXandYtemp[maxIndex];
                    Engine.Current.HYGpointer[HYGnum].VendT = hData.tHYGstart + Convert.ToSingle(tableData.nRows - 1) * hData.tHYGstep;
                    Engine.Current.HYGpointer[HYGnum].VendE = EXandYtemp[tableData.nRows];

                    tableData.GraphOutput = Syrofen.Calculations.HHSolver.Support.GraphOutputType.Curve;
                    tableData.ID = Engine.Current.HYGpointer[HYGnum].ID;
                    tableData.OwnerID =Engine.Current.HYGpointer[HYGnum].OwnerID;
                    Engine.Current.CalcTableData.AddToCalcTable(tableData, 0.0d, TblData, tempBool, tempBool2, tempBool3);
                    Engine.Current.PrintHead = new DataHeader(tableData.OwnerType, tableData.OwnerID, tableData.ID, tableData.OwnerLabel, tableData.OwnerTag);
                    Engine.Current.PrintHead.Suffix = SuffixType.Empty;

                    Engine.Current.AddReportSection(Engine.Current.PrintHead);
                }

                // pond storage table
                if (TypeNum == 3)
                {
                    // Only TypeNum 3 adds a storage table, and its columns are swapped: column 1
                    // holds volume rounded to a whole number and column 2 the time. It reuses
                    // TblData, overwriting the elevation-time values.
                    tableData.OwnerType = DataType.NodeSummary; // storage-time
                    tableData.Type = tableData.OwnerType;
                    tableData.RowType = Domain.FieldType.CfeetClock;
                    tableData.ColType[1] = tableData.RowType;
                    tableData.ColType[2] = Domain.FieldType.Integer8;

                    hydTimeOut = 1;

                    for (; hydTimeOut <= tableData.nRows; hydTimeOut++)
                    {
                        TblData[hydTimeOut, 1] = Math.Round(HYGelementsTemp[hydTimeOut], 0);
                        TblData[hydTimeOut, 2] = hData.tHYGstart + (hydTimeOut - 1) * hData.tHYGstep;
                    }

                    Engine.Current.HYGpointer[HYGnum].EmaxV = HYGelementsTemp[maxIndex];
                    Engine.Current.HYGpointer[HYGnum].VendV = HYGelementsTemp[tableData.nRows];
                    hData.PondStartVol = HYGelementsTemp[1];
                    tableData.GraphOutput = Syrofen.Calculations.HHSolver.Support.GraphOutputType.Curve;
                    tableData.ID = Engine.Current.HYGpointer[HYGnum].ID;
                    tableData.OwnerID = Engine.Current.HYGpointer[HYGnum].OwnerID;

                    Engine.Current.CalcTableData.AddToCalcTable(tableData, 0.0d, TblData, tempBool, tempBool2, tempBool3);

                    Engine.Current.PrintHead = new DataHeader(tableData.OwnerType, tableData.OwnerID, tableData.ID, tableData.Label, tableData.Tag);
                    Engine.Current.PrintHead.Suffix = SuffixType.Empty;
                    Engine.Current.AddReportSection(Engine.Current.PrintHead);
                }

            }
        }
        /// <summary>
        /// Writes one time step's ordinates. Store 0 writes a node: water surface, error and volume
        /// with inflow into its US slot, the same record with outflow into its DS slot, and with
        /// infiltration into its Inf slot, skipping any slot of 0. Store 1 writes a link's US and
        /// DS states. Values are narrowed to float for the 16-byte records, and any other Store
        /// value writes nothing.
        /// </summary>
        private void ICPR_StoreHYGmatrixPt(ref ComputeNetType ComputeNet, ref int Store, ref int ICPRtimeCounter, ref int ICPRnode, 
            ref ICPRnodeType[] ICPRnodes, ref int ICPRlink, ref ICPRlinkType[] ICPRlinks)
        {
            int j = 0;
            Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate ICPRhyg = default(Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate);

            switch (Store)
            {
                case 0:
                    ICPRhyg.WSelev = (float)ICPRnodes[ICPRnode].T2.WSelev;
                    ICPRhyg.ErrorQ = (float)ICPRnodes[ICPRnode].T2.ErrorQ;
                    //US Flow 
                    j = ICPRnodes[ICPRnode].ICPRhygNumUS;
                    ICPRhyg.Flow = (float)ICPRnodes[ICPRnode].T2.Inflow;
                    ICPRhyg.Volume = (float)ICPRnodes[ICPRnode].T2.Volume;
                    // j is reassigned before each write because ICPR_StorePt takes the slot by
                    // ref.
                    ICPR_StorePt(ref ComputeNet, ref j, ref ICPRtimeCounter, ref ICPRhyg);

                    //DS Flow 
                    if (ICPRnodes[ICPRnode].ICPRhygNumDS > 0)
                    {

                        j = ICPRnodes[ICPRnode].ICPRhygNumDS;
                        ICPRhyg.Flow = (float)ICPRnodes[ICPRnode].T2.Outflow;
                        ICPR_StorePt(ref ComputeNet, ref j, ref ICPRtimeCounter, ref ICPRhyg);
                    }
                    //INF Flow 
                    if (ICPRnodes[ICPRnode].ICPRhygNumInf > 0)
                    {
                        j = ICPRnodes[ICPRnode].ICPRhygNumInf;
                        ICPRhyg.Flow = (float)ICPRnodes[ICPRnode].T2.Infiltration;
                        ICPR_StorePt(ref ComputeNet, ref j, ref ICPRtimeCounter, ref ICPRhyg);
                    }

                    break;

                case 1:
                    j = ICPRlinks[ICPRlink].ICPRhygNumUS;

                    ICPRhyg.WSelev = (float)ICPRlinks[ICPRlink].T2us.WSelev;
                    ICPRhyg.Volume = (float)ICPRlinks[ICPRlink].T2us.Volume;
                    ICPRhyg.ErrorQ = (float)ICPRlinks[ICPRlink].T2us.ErrorQ;
                    ICPRhyg.Flow = (float)ICPRlinks[ICPRlink].T2us.Flow;
                    ICPR_StorePt(ref ComputeNet, ref j, ref ICPRtimeCounter, ref ICPRhyg);

                    j = ICPRlinks[ICPRlink].ICPRhygNumDS;
                    ICPRhyg.WSelev = (float)ICPRlinks[ICPRlink].T2ds.WSelev;
                    ICPRhyg.Volume = (float)ICPRlinks[ICPRlink].T2ds.Volume;
                    ICPRhyg.ErrorQ = (float)ICPRlinks[ICPRlink].T2ds.ErrorQ;
                    ICPRhyg.Flow = (float)ICPRlinks[ICPRlink].T2ds.Flow;
                    ICPR_StorePt(ref ComputeNet, ref j, ref ICPRtimeCounter, ref ICPRhyg);

                    break;
            }

        }
        /// <summary>
        /// Records are four 4-byte values (16 bytes). Each slot takes a block of ICPRtotalOrds
        /// records, laid out one slot after another. For example, with 100 ordinates, slot 3 at
        /// time counter 5 lies at 4 × 16 + 2 × 100 × 16 = 3264.
        /// </summary>
        private void ICPR_StorePt(ref ComputeNetType ComputeNet, ref int ICPRhygNum, ref int ICPRtimeCounter, ref Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate ICPRhygOrd)
        {
            long mOffset = 0;
            long RecLen = 0;

            RecLen = 4 * 4;

            mOffset = ((ICPRtimeCounter - 1) * RecLen) + ((ICPRhygNum - 1) * ComputeNet.ICPRtotalOrds * RecLen);

            ICPRhygOrd.Write(gICPRHyg.Writer, mOffset);

        }
        /// <summary>
        /// Uses the same offset formula as ICPR_StorePt, so a record is read back from where it was
        /// written only when ICPRtotalOrds has not changed in between.
        /// </summary>
        private void ICPR_GetOneOrdinateRecord(ref ComputeNetType ComputeNet, ref int ICPRhygNum, ref int ICPRtimeCounter, ref Syrofen.Calculations.HHSolver.Domain.Support.Network.ICPRhygOrdinate ICPRhygOrd)
        {
            long longTemp = 0L;
            
            long mOffset = 0L;
            
            longTemp = 4 * 4;
            mOffset = ((ICPRtimeCounter - 1) * longTemp) + ((ICPRhygNum - 1) * ComputeNet.ICPRtotalOrds * longTemp);

            ICPRhygOrd.Read(gICPRHyg.Reader, mOffset);
        }

        /// Single step interconnected routing for a block of clusters (a block is multiple links)
        public void ICPR_BlockOfClusters(INetwork network, int[] ClusterOrderUStoDS, int ICPRcluster, int nClusters, ClusterType[,] ClusterLinks, int nLinks, LinkPointerType[] LinkPointer, int nNodes, NodePointerType[] NodePointer, int nDiversions, ClusterType[,] DiversionLinks, ref int ICPRclusterEnd, ref int[,] ICPRpondLinks, ref int[,] ICPRpondLinkPointers, CalcDataType hData)
        {
            // ComputeNet is a local clone of the engine's network settings; ICPRtotalOrds is
            // written into this clone below and passed by ref to every helper. The method runs the
            // block from setup to reports: counting, table and pointer setup, the fixed-step time
            // loop, hydrograph building, and per-pond summaries with detention and mass balance.
            ComputeNetType ComputeNet = Engine.Current.Network.ComputeNet.Clone();

            int LtMrgn = 0;
            string Pond = null;
            string label = null;

            double pondRecess3 = 0.0d;
            double pondTopW3 = 0.0d;
            int nBarrels3 = 0;
            double hydTpHpadj3 = 0.0d;
            int pondVolID = 0;
            double pondRecess2 = 0.0d;
            double pondTopW2 = 0.0d;
            int nBarrels2 = 0;
            double hydTpHpadj2 = 0.0d;
            int pondLinkID2 = 0;
            double pondRecess1 = 0.0d;
            double pondTopW1 = 0.0d;
            int nBarrels1 = 0;
            double hydTpHpadj1 = 0.0d;
            int pndLinkNum = 0;
            int npts = 0;
            int j = 0;
            int hygNumDS = 0;
            int nHYGpts = 0;
            double hydStep = 0.0d;
            double hydStart = 0.0d;
            int nLevelPool = 0;
            int divertLoc = 0;
            int m = 0;
            int k = 0;
            int nPondLinks = 0;
            int hOffset = 0;
            int linkNum = 0;
            int nodeNum = 0;
            int n = 0;
            double hgtOfMaxCurve = 0.0d;
            int nSide = 0;
            int ICPRlink = 0;
            double TempQ = 0.0d;
            int ICPRnode = 0;
            int iBottomNodeNum = 0;
            int i = 0;
            string statusText = null;
            double ICPRtime = 0.0d;
            int ICPRtimeCounter = 0;
            int iLink = 0;
            int iInner = 0;
            int num = 0;
            int MaxPndLinks = 0;
            int nICPRnodes = 0;
            int nICPRlinks = 0;
            int nICPRclusters = 0;
            int ICPRcluster1 = 0;
            int iOuter = 0;
            int nArray = 0;
            int nRows = 0;
            int hygNum = 0;
            int icprFlag = 0;

            LevelPoolType[] LevelPool = null;
            IDataHeader dataHeader = null;
            IDataHeader formData = null;
            ICPRpondType BlankICPRpond = default(ICPRpondType);
            DetentionTimeType RV = default(DetentionTimeType);

            // Both record arrays start with two elements. ICPR_Counters grows them to hold every
            // node and link in the block, indexed from 1.
            nArray = 2;
            Engine.Current.ICPRlinks = new ICPRlinkType[nArray];
            Initialize(ref Engine.Current.ICPRlinks);
            Engine.Current.ICPRnodes = new ICPRnodeType[nArray];

            ICPR_Counters(ref ClusterOrderUStoDS, ref ICPRcluster, ref nClusters, ref ClusterLinks, ref LinkPointer, ref NodePointer, ref ICPRcluster1, ref ICPRclusterEnd,
                ref nICPRclusters, ref nICPRlinks, ref nICPRnodes, ref Engine.Current.ICPRlinks, ref Engine.Current.ICPRnodes);

            i = 1;
            for (; i <= nICPRnodes; i++)
            {
                // Each node's tailwater table is looked up. DataOK is reset to 0 after every call,
                // so a missing table here does not stop the run.
                ICPR_InitTimeAndFlowTbl(ref Engine.Current.ICPRnodes[i].NodeNum, ref NodePointer[Engine.Current.ICPRnodes[i].NodeNum].NodeType, ref Engine.Current.ICPRnodes[i]);
                Engine.Current.DataOK = 0;
            }

            // The pond link tables start one outlet wide, and ICPR_InitPondsWSelev widens them for
            // the pond with most outlets.
            MaxPndLinks = 1;
            ICPRpondLinks = new int[nICPRnodes + 2, MaxPndLinks + 2];
            ICPRpondLinkPointers = new int[nICPRnodes + 2, MaxPndLinks + 2];

            ICPR_InitPondsWSelev(ref ClusterOrderUStoDS, ref ICPRcluster, ref ClusterLinks, ref nLinks, ref LinkPointer, ref nNodes, ref NodePointer, ref nDiversions,
                ref DiversionLinks, ref ICPRcluster1, ref ICPRclusterEnd, ref nICPRnodes, ref Engine.Current.ICPRnodes, ref ICPRpondLinks, ref ICPRpondLinkPointers,
                ref MaxPndLinks, ref hData);

            if (Engine.Current.DataOK != -1)
            {
                // The outlet check runs only when setup has not failed. A failure in either step
                // throws below.
                ICPR_CheckForValidOutlet(ref nICPRnodes, ref ICPRpondLinks, ref ICPRpondLinkPointers, ref LinkPointer);
            }

            if (Engine.Current.DataOK == -1)
            {
                throw new EngineFatalErrorException();
            }

            // Leaves room for one more HYGpointer entry past the current count in
            // HYGpointer[0].nArrayElements.
            Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 1 + 1);

            // reset the upstream hyg of interconnected orifices
            ICPRcluster = ICPRcluster1;
            // Zeroing the upstream entry of every interconnected orifice makes
            // ICPR_HYGnumsInitPondsReachRoute append a new one for each.
            for (; ICPRcluster <= ICPRclusterEnd; ICPRcluster++)
            {
                iOuter = ClusterOrderUStoDS[ICPRcluster];
                num = ClusterLinks[iOuter, 0].LinkArray;

                iInner = 1;
                for (; iInner <= num; iInner++)
                {
                    iLink = ClusterLinks[iOuter, iInner].LinkArray;

                    if (LinkPointer[iLink].LinkType == LinkType.Orifices && LinkPointer[iLink].ICPR == 1)
                    {
                        LinkPointer[iLink].HYGpointerNumUS = 0;
                    }
                }
            }

            ICPR_HYGnumsInitPondsReachRoute(ref ComputeNet, ref ClusterOrderUStoDS, ref ICPRcluster, ref nClusters, ref ClusterLinks, ref nLinks, ref LinkPointer,
                ref nNodes, ref NodePointer, ref nDiversions, ref DiversionLinks, ref ICPRcluster1, ref ICPRclusterEnd, ref nICPRclusters, ref nICPRlinks,
                ref nICPRnodes, ref Engine.Current.ICPRlinks, ref Engine.Current.ICPRnodes, ref ICPRpondLinks, ref ICPRpondLinkPointers, ref MaxPndLinks, ref hData);

            if (Engine.Current.DataOK == -1)
            {
                throw new EngineFatalErrorException();
            }

            hData.InitializeFieldData(0.0d);

            // A new in-memory stream backs this block's ordinates. It is replaced on the next call
            // and released by Dispose.
            gICPRHyg = new WorkingFileMemoryStream();
            gICPRHyg.Open(WorkingFileMode.OpenOrCreate);

            // A zeroed state that clears every node's T2 at the start of each step.
            InitializeICPRvariables(ref BlankICPRpond);

            // One ordinate per step including both ends. For example, start 0, end 100 and step 10
            // give 11. This count sets each slot's block size in the stream, so it must be final
            // before the first write.
            ComputeNet.ICPRtotalOrds = Convert.ToInt32((ComputeNet.ICPRtimeEnd - ComputeNet.ICPRtimeStart) / ComputeNet.ICPRtimeStep) + 1;
            ICPRtimeCounter = 0;
            ICPRtime = ComputeNet.ICPRtimeStart;
            nRows = MathLibrary.GetRowCount(ComputeNet.ICPRtimeStart, ComputeNet.ICPRtimeStep, ComputeNet.ICPRtimeEnd, 0);
            statusText = Engine.Current.FastGetResourceStringForKey("ComputingICPM");

            // Any nonzero DataOK ends the loop, not only -1. Because the test is made before the
            // step, the last step is the first one whose rounded time reaches ICPRtimeEnd.
            while (ICPRtime < ComputeNet.ICPRtimeEnd && Engine.Current.DataOK == 0)
            {
                Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepStarted();

                ICPRtimeCounter++;
                // Step times are rounded to whole units, halves away from zero, and capped at
                // ICPRtimeEnd. For example, start 0 and step 2.5 give times 0, 3 and 5.
                ICPRtime = Math.Round(ComputeNet.ICPRtimeStart + Convert.ToDouble(ICPRtimeCounter - 1) * ComputeNet.ICPRtimeStep, 0, MidpointRounding.AwayFromZero);

                if (ICPRtime > ComputeNet.ICPRtimeEnd)
                {
                    ICPRtime = ComputeNet.ICPRtimeEnd;
                }

                if (Engine.Current.EngineConfiguration.ShowFullStatus)
                {
                    Engine.Current.UpdateStatus(statusText, true, ICPRtimeCounter + 1, nRows);
                }
                else
                {
                    Engine.Current.UpdateStatus(true, ICPRtimeCounter + 1, -nRows);
                }

                // A negative DataOK here leaves without throwing.
                if (Engine.Current.DataOK < 0)
                {
                    return;
                }

                // shift the time steps
                i = 1;
                // Each node's states move back one step: T1a becomes T1, T1 becomes T2, and T2
                // starts blank. On the first step T1 therefore holds the starting state from
                // ICPR_InitialPondConditions, and T1a is what CheckAcceleration compares against.
                for (; i <= nICPRnodes; i++)
                {
                    Engine.Current.ICPRnodes[i].T1a = Engine.Current.ICPRnodes[i].T1.Clone();
                    Engine.Current.ICPRnodes[i].T1 = Engine.Current.ICPRnodes[i].T2.Clone();
                    Engine.Current.ICPRnodes[i].T2 = BlankICPRpond.Clone();
                }

                hygNum = 0;
                ICPRcluster = ICPRcluster1;

                // Clusters are solved in ClusterOrderUStoDS order. An interconnected link's
                // T2ds.Flow read here is whatever ICPR_NodePond last wrote for the pond it drains.
                for (; ICPRcluster <= ICPRclusterEnd; ICPRcluster++)
                {
                    iOuter = ClusterOrderUStoDS[ICPRcluster];
                    iBottomNodeNum = LinkPointer[ClusterLinks[iOuter, 1].LinkArray].NodeNumDS;
                    ICPRnode = NodePointer[iBottomNodeNum].ICPRnodeNum;
                    num = ClusterLinks[iOuter, 0].LinkArray;

                    // sum the inflows to the node
                    iInner = 1;
                    for (; iInner <= num; iInner++)
                    {
                        TempQ = 0.0d;
                        iLink = ClusterLinks[iOuter, iInner].LinkArray;

                        // Conduits and non-interconnected weirs and orifices give their stored
                        // downstream hydrograph at this time. Interconnected weirs and orifices
                        // give their current T2ds.Flow, and any other link type fails the run.
                        switch (LinkPointer[iLink].LinkType)
                        {
                            case LinkType.Conduit:
                                hygNum = LinkPointer[iLink].HYGpointerNumDS;
                                Engine.Current.HygTableData.ICPR_InterpolateFromHYG(ICPRtime, hygNum, out TempQ);
                                break;

                            case LinkType.Weir:
                                icprFlag = LinkPointer[iLink].ICPR;

                                if (icprFlag == 1)
                                {
                                    ICPRlink = LinkPointer[iLink].IcprLinkNum;
                                    nSide = 2;
                                    ICPR_StoreHYGmatrixPt(ref ComputeNet, ref nSide, ref ICPRtimeCounter, ref ICPRnode, ref Engine.Current.ICPRnodes, ref ICPRlink, ref Engine.Current.ICPRlinks);
                                    TempQ = Engine.Current.ICPRlinks[ICPRlink].T2ds.Flow;
                                }
                                else
                                {
                                    hygNum = LinkPointer[iLink].HYGpointerNumDS;
                                    Engine.Current.HygTableData.ICPR_InterpolateFromHYG(ICPRtime, hygNum, out TempQ);
                                }
                                break;

                            case LinkType.Orifices:
                                icprFlag = LinkPointer[iLink].ICPR;

                                if (icprFlag == 1)
                                {
                                    ICPRlink = LinkPointer[iLink].IcprLinkNum;
                                    TempQ = Engine.Current.ICPRlinks[ICPRlink].T2ds.Flow;
                                }
                                else
                                {
                                    hygNum = LinkPointer[iLink].HYGpointerNumDS;
                                    Engine.Current.HygTableData.ICPR_InterpolateFromHYG(ICPRtime, hygNum, out TempQ);
                                }
                                break;

                            default:
                                Engine.Current.DataOK = -1;
                                return;
                        }

                        // T2.Inflow starts at 0 after the shift, so it ends as the sum over all of
                        // the cluster's links.
                        Engine.Current.ICPRnodes[ICPRnode].T2.Inflow = TempQ + Engine.Current.ICPRnodes[ICPRnode].T2.Inflow;

                        if (Engine.Current.DataOK == -1)
                        {
                            throw new EngineFatalErrorException();
                        }
                    }

                    // A pond is solved by ICPR_NodePond. An abutment tailwater reads its elevation
                    // from its table at the summed inflow, and a constant tailwater from its time
                    // table at this step's time. Other node types keep only their inflow.
                    switch (NodePointer[iBottomNodeNum].NodeType)
                    {
                        case NodeType.POND:
                            ICPR_NodePond(ref ComputeNet, ref LinkPointer, ref NodePointer, ref Engine.Current.ICPRlinks, ref Engine.Current.ICPRnodes, ref ICPRnode,
                                ref ICPRtime, ref ICPRtimeCounter, ref ICPRpondLinks, ref ICPRpondLinkPointers);

                            if (Engine.Current.DataOK == -1)
                            {
                                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.PondRoutingFailed);
                                throw new EngineFatalErrorException();
                            }
                            break;

                        case NodeType.TailWaterAbutment:
                            Engine.Current.CalcTableData.icprHWinterpolation(Engine.Current.ICPRnodes[ICPRnode].PondTblFlow, 0, Engine.Current.ICPRnodes[ICPRnode].T2.Inflow, 0.0d, 2, out hgtOfMaxCurve);

                            Engine.Current.ICPRnodes[ICPRnode].T2.WSelev = hgtOfMaxCurve;
                            Engine.Current.ICPRnodes[ICPRnode].T2.Volume = 0.0d;
                            Engine.Current.ICPRnodes[ICPRnode].T2.ErrorQ = 0.0d;
                            break;

                        case NodeType.TailWaterConstant:
                            Engine.Current.CalcTableData.icprHWinterpolation(Engine.Current.ICPRnodes[ICPRnode].PondTblTime, 0, ICPRtime, 0.0d, 2, out hgtOfMaxCurve);

                            Engine.Current.ICPRnodes[ICPRnode].T2.WSelev = hgtOfMaxCurve;
                            Engine.Current.ICPRnodes[ICPRnode].T2.Volume = 0.0d;
                            Engine.Current.ICPRnodes[ICPRnode].T2.ErrorQ = 0.0d;
                            break;
                    }

                    // Every cluster's node state is written for every step, so each node slot
                    // fills from ordinate 1 to the last step reached.
                    nSide = 0;
                    ICPR_StoreHYGmatrixPt(ref ComputeNet, ref nSide, ref ICPRtimeCounter, ref ICPRnode, ref Engine.Current.ICPRnodes, ref ICPRlink, ref Engine.Current.ICPRlinks);
                }

                Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
            }

            if (Engine.Current.DataOK == -1)
            {
                throw new EngineFatalErrorException();
            }

            // (1) node hydrographs
            n = 1;
            // After the loop each node gets its upstream hydrograph, its downstream one when it
            // has a DS slot, and an infiltration hydrograph in a newly appended INF entry when
            // infiltration is on. The DS read sets PondStartFlow and PondStartVol, which are
            // copied into the node record for the summary.
            for (; n <= nICPRnodes; n++)
            {
                nodeNum = Engine.Current.ICPRnodes[n].NodeNum;

                ICPR_ReadHYGmatrixStoreHYG(ref ComputeNet, 0, (int)NodePointer[nodeNum].NodeType, ref Engine.Current.ICPRnodes[n].ICPRhygNumUS, 
                    ref NodePointer[nodeNum].HYGpointerNumUS, ref hData);

                if (Engine.Current.ICPRnodes[n].ICPRhygNumDS > 0)
                {
                    ICPR_ReadHYGmatrixStoreHYG(ref ComputeNet, 0, (int)NodePointer[nodeNum].NodeType, ref Engine.Current.ICPRnodes[n].ICPRhygNumDS, 
                        ref NodePointer[nodeNum].HYGpointerNumDS, ref hData);
                    Engine.Current.ICPRnodes[n].INF.PondStartFlow = hData.PondStartFlow;
                    Engine.Current.ICPRnodes[n].INF.PondStartVol = hData.PondStartVol;
                }

                icprFlag = Engine.Current.ICPRnodes[n].INF.InfiltType_Renamed;

                if (icprFlag != 0)
                {
                    AddNodeLinkHYGpointer(SuffixType.INF, 0, 2, ref nodeNum, ref NodePointer, ref LinkPointer);
                    ICPR_ReadHYGmatrixStoreHYG(ref ComputeNet, 0, (int)NodePointer[nodeNum].NodeType, ref Engine.Current.ICPRnodes[n].ICPRhygNumInf, 
                        ref NodePointer[nodeNum].HYGpointerNumINF, ref hData);
                }

            }

            // (2) link hydrographs
            n = 1;
            // Each interconnected link gets its US and DS hydrographs, and an INF hydrograph when
            // its infiltration type is nonzero. Passing 1 as LinkOrNode means no elevation or
            // storage tables are built for links.
            for (; n <= nICPRlinks; n++)
            {
                linkNum = Engine.Current.ICPRlinks[n].LinkNum;

                // US hydrograph
                ICPR_ReadHYGmatrixStoreHYG(ref ComputeNet, 1, (int)LinkPointer[linkNum].LinkType, ref Engine.Current.ICPRlinks[n].ICPRhygNumUS, ref LinkPointer[linkNum].HYGpointerNumUS, ref hData);

                // DS hydrograph
                ICPR_ReadHYGmatrixStoreHYG(ref ComputeNet, 1, (int)LinkPointer[linkNum].LinkType, ref Engine.Current.ICPRlinks[n].ICPRhygNumDS, ref LinkPointer[linkNum].HYGpointerNumDS, ref hData);
                // The US and DS hydrographs of this link are built just above this line.
                icprFlag = Engine.Current.ICPRlinks[n].INF.InfiltType_Renamed;

                // infiltration hydrograph
                if (icprFlag != 0)
                {
                    AddNodeLinkHYGpointer(SuffixType.INF, 1, 2, ref linkNum, ref NodePointer, ref LinkPointer);
                    ICPR_ReadHYGmatrixStoreHYG(ref ComputeNet, 1, (int)LinkPointer[linkNum].LinkType, ref Engine.Current.ICPRlinks[n].ICPRhygNumInf, ref LinkPointer[linkNum].HYGpointerNumINF, ref hData);
                }
            }

            if (Engine.Current.DataOK == -1)
            {
                throw new EngineFatalErrorException();
            }

            formData = null;

            ICPRcluster = ICPRcluster1;

            for (; ICPRcluster <= ICPRclusterEnd; ICPRcluster++)
            {
                iOuter = ClusterOrderUStoDS[ICPRcluster];
                iBottomNodeNum = LinkPointer[ClusterLinks[iOuter, 1].LinkArray].NodeNumDS;
                ICPRnode = NodePointer[iBottomNodeNum].ICPRnodeNum;

                if (NodePointer[iBottomNodeNum].NodeType == NodeType.POND)
                {
                    // hOffset becomes -1 when any outlet of the pond is not interconnected. Only
                    // then is the pond's outflow hydrograph handed to NetworkDivertNodeHYG with
                    // its outlet curves.
                    hOffset = 0;
                    nPondLinks = ICPRpondLinks[ICPRnode, 0];
                    k = 1;
                    double[,] OutflowTmp = new double[k + 1 + 1, k + 1 + 1];

                    // create dynamic arrays 
                    int[] DivertTable = new int[nPondLinks + 2 + 1];
                    // These are sized for the outlet count plus spares, while the level-pool and
                    // curve holders start small and are passed by ref.
                    int[] DivertTableNum = new int[nPondLinks + 2 + 1];
                    LevelPool = new LevelPoolType[k + 1];

                    double[] EXtemp = new double[k + 1 + 1];
                    double[] EYtemp = new double[k + 1 + 1];
                    double[] INFtemp = new double[k + 1 + 1];

                    if (nPondLinks > 0)
                    {
                        m = 1;
                        for (; m <= nPondLinks; m++)
                        {
                            linkNum = ICPRpondLinkPointers[ICPRnode, m];
                            if (LinkPointer[linkNum].ICPR != 1)
                            {
                                hOffset = -1;
                            }
                        }
                    }

                    // sum hyd for pond nodes 
                    if (nPondLinks > 0 && hOffset == -1)
                    {
                        // SumOutletCurves is called once per outlet as the table list fills, each
                        // time with the full outlet count.
                        m = 1;
                        for (; m <= nPondLinks; m++)
                        {
                            divertLoc = ICPRpondLinks[ICPRnode, m];
                            linkNum = ICPRpondLinkPointers[ICPRnode, m];
                            DivertTable[m] = divertLoc;
                            DivertTableNum[m] = linkNum;

                            dataHeader = NetworkLibrary.NumCodeToID(iBottomNodeNum);
                            NetworkLibrary.SumOutletCurves(nPondLinks, DivertTable, ref nLevelPool, ref LevelPool, ref OutflowTmp, dataHeader, 0);

                            if (Engine.Current.DataOK == -1)
                            {
                                throw new EngineFatalErrorException();
                            }
                        }

                        // The resample uses the time grid of the pond's downstream entry.
                        // ICPR_ReadFromHygMatrix replaces EXtemp, EYtemp and INFtemp and may
                        // shorten nHYGpts before NetworkDivertNodeHYG receives them.
                        int PoolHYG = NodePointer[iBottomNodeNum].HYGpointerNumDS;
                        hydStart = Engine.Current.HYGpointer[PoolHYG].tStart;
                        hydStep = Engine.Current.HYGpointer[PoolHYG].tStep;
                        nHYGpts = Engine.Current.HYGpointer[PoolHYG].nPts;
                        hygNumDS = Engine.Current.ICPRnodes[ICPRnode].ICPRhygNumDS;

                        ICPR_ReadFromHygMatrix(ref ComputeNet, ref hygNumDS, ref nHYGpts, ref hydStart, ref hydStep, ref EXtemp, ref EYtemp, ref INFtemp);

                        NetworkLibrary.NetworkDivertNodeHYG(ref network, ref hydStart, ref hydStep, ref nHYGpts, ref EXtemp, ref EYtemp, ref nLevelPool, ref LevelPool, ref OutflowTmp, ref nPondLinks, ref DivertTable, ref DivertTableNum, ref LinkPointer, 0);
                    }

                    // copy the divert table into a new array
                    nPondLinks = ICPRpondLinks[ICPRnode, 0];

                    // DivertTable is rebuilt with the pond's outlet tables for the report titles
                    // below.
                    if (nPondLinks > 0)
                    {
                        DivertTable = new int[nPondLinks + 2];

                        j = 1;
                        for (; j <= nPondLinks; j++)
                        {
                            DivertTable[j] = ICPRpondLinks[ICPRnode, j];
                        }
                    }

                    // The node's settings and starting values go back into hData, which the
                    // titles, summary and detention calculation read.
                    hData.PondType = Engine.Current.ICPRnodes[ICPRnode].PondType;
                    hData.PondStartWStype = Engine.Current.ICPRnodes[ICPRnode].INF.StartWStype;
                    hData.PondStartWSelev = Engine.Current.ICPRnodes[ICPRnode].INF.StartWSelev;
                    hData.PondStartFlow = Engine.Current.ICPRnodes[ICPRnode].INF.PondStartFlow;
                    hData.PondStartVol = Engine.Current.ICPRnodes[ICPRnode].INF.PondStartVol;
                    hData.ReachBaseFlow = Engine.Current.ICPRnodes[ICPRnode].BaseFlowTotal;
                    hData.PondDetentionTime = Engine.Current.ICPRnodes[ICPRnode].PondDetentionTime;
                    hData.InfiltType = Engine.Current.ICPRnodes[ICPRnode].INF.InfiltType_Renamed;
                    hData.InfiltDepthTime = Engine.Current.ICPRnodes[ICPRnode].INF.InfiltDepthTime;
                    hData.InfiltVolTime = Engine.Current.ICPRnodes[ICPRnode].INF.InfiltVolTime;
                    hData.InfiltK = Engine.Current.ICPRnodes[ICPRnode].INF.InfiltK;
                    hData.InfiltKexp = Engine.Current.ICPRnodes[ICPRnode].INF.InfiltKexp;

                    // The volume label names the pond's volume table, or "No Volume" when there is
                    // none.
                    if (Engine.Current.ICPRnodes[ICPRnode].PondTblVol > 0)
                    {
                        hData.FormPondVolume.Label =
                            Engine.Current.CALCpointer[Engine.Current.ICPRnodes[ICPRnode].PondTblVol].Label;
                    }
                    else
                    {
                        hData.FormPondVolume.Label = "No Volume";
                    }

                    npts = 1;

                    double[] QinTemp = new double[npts + 1];
                    double[] EinTemp = new double[npts + 1];
                    double[] volinTemp = new double[npts + 1];

                    // upstream elevation-volume hyg
                    pndLinkNum = NodePointer[iBottomNodeNum].HYGpointerNumUS;
                    // The inflow, outflow and infiltration hydrographs are read from the node's
                    // US, DS and INF entries. Each read gives the flow array, replaced through
                    // ref, plus its peak time, point count, start and step. The header copied from
                    // the US entry is also used at the end to store the total outflow hydrograph.
                    Engine.Current.HygTableData.ReadHYGfromHYGpointer(pndLinkNum, ref QinTemp);
                    hydTpHpadj1 = Engine.Current.HYGpointer[pndLinkNum].TpH;
                    nBarrels1 = Engine.Current.HYGpointer[pndLinkNum].nPts;
                    pondTopW1 = Engine.Current.HYGpointer[pndLinkNum].tStart;
                    pondRecess1 = Engine.Current.HYGpointer[pndLinkNum].tStep;

                    Engine.Current.HYGpointer[pndLinkNum].CopyTo(ref dataHeader);

                    // downstream elevation-volume hyg
                    pondLinkID2 = NodePointer[iBottomNodeNum].HYGpointerNumDS;
                    Engine.Current.HygTableData.ReadHYGfromHYGpointer(pondLinkID2, ref EinTemp);
                    hydTpHpadj2 = Engine.Current.HYGpointer[pondLinkID2].TpH;
                    nBarrels2 = Engine.Current.HYGpointer[pondLinkID2].nPts;
                    pondTopW2 = Engine.Current.HYGpointer[pondLinkID2].tStart;
                    pondRecess2 = Engine.Current.HYGpointer[pondLinkID2].tStep;

                    // storage-volume hyg
                    pondVolID = NodePointer[iBottomNodeNum].HYGpointerNumINF;
                    Engine.Current.HygTableData.ReadHYGfromHYGpointer(pondVolID, ref volinTemp);
                    hydTpHpadj3 = Engine.Current.HYGpointer[pondVolID].TpH;
                    nBarrels3 = Engine.Current.HYGpointer[pondVolID].nPts;
                    pondTopW3 = Engine.Current.HYGpointer[pondVolID].tStart;
                    pondRecess3 = Engine.Current.HYGpointer[pondVolID].tStep;

                    // The report section uses the pond volume header with the ICPRoutingNode form
                    // type. The summary's mass balance uses the US, DS and INF entries and the
                    // starting volume.
                    Engine.Current.PrintHead = hData.FormPondVolume.Clone();
                    ((HHElementBase)Engine.Current.PrintHead).SetFormType(DataType.ICPRoutingNode);

                    label = " ROUTING SUMMARY";

                    PrintRt3.PrintICPRnodeSummaryTitles(ref ComputeNet, 0, ref Pond, ref label, ref LtMrgn, ref iBottomNodeNum, ref Engine.Current.ICPRnodes[ICPRnode],
                        ref NodePointer, ref hData, ref pndLinkNum, ref pondLinkID2, ref nPondLinks, ref DivertTable, ref ComputeNet.ICPRtimeStep);

                    PrintICPRnodeSummary(ref LtMrgn, ref Pond, ref pndLinkNum, ref pondLinkID2, ref pondVolID, ref hData.PondStartVol, iBottomNodeNum, 0, hData.InfiltType);

                    // detention time
                    DetentionTimeCalculator detentionTimeCalc = new DetentionTimeCalculator();

                    // The detention calculation receives all three hydrographs. It reports failure
                    // through DataOK, which is turned into the MinSurfaceAreaOnly fatal error.
                    detentionTimeCalc.ComputeDetentionTime(ref hData.PondDetentionTime, ref hData.InfiltType, ref RV, 
                        ref hydTpHpadj1, ref nBarrels1, ref pondTopW1, ref pondRecess1, ref QinTemp,
                        ref hydTpHpadj2, ref nBarrels2, ref pondTopW2, ref pondRecess2, ref EinTemp,
                        ref hydTpHpadj3, ref nBarrels3, ref pondTopW3, ref pondRecess3, ref volinTemp);

                    if (Engine.Current.DataOK == -1)
                    {
                        formData = NetworkLibrary.NumCodeToID(iBottomNodeNum);
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.MinSurfaceAreaOnly, formData);
                        throw new EngineFatalErrorException();
                    }

                    // Detention times are printed only for a positive detention time and a pond
                    // that has volume (type other than 2).
                    if (hData.PondDetentionTime > 0 && hData.PondType != 2)
                    {
                        ((HHElementBase)Engine.Current.PrintHead).SetFormType(DataType.PondDetentionHrsMin);
                        Engine.Current.AddReportSection(Engine.Current.PrintHead);
                        detentionTimeCalc.PrintDetentionTimes(RV, hData.PondDetentionTime, iBottomNodeNum);
                    }

                    // store outflow hyg
                    NetworkLibrary.StoreTotalOutflowHydrograph(dataHeader, hData.InfiltType, hydTpHpadj1, nBarrels1, pondTopW1, pondRecess1, QinTemp,
                        hydTpHpadj2, nBarrels2, pondTopW2, pondRecess2, EinTemp,
                        hydTpHpadj3, nBarrels3, pondTopW3, pondRecess3, volinTemp);
                }
            }
        }
        #region IDisposable Support

        /// <summary>
        /// Set after the first Dispose so later calls do nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Calls Initialize on every element, index 0 included.
        /// </summary>
        private void Initialize(ref ICPRlinkType[] ICPRlinks)
        {
            for (int i = 0; i < ICPRlinks.Length; i++)
            {
                ICPRlinks[i].Initialize();
            }
        }

        /// <summary>
        /// Zeroes all seven state fields. ICPR_BlockOfClusters uses this for the blank step state,
        /// and ICPR_InitPondsWSelev for every node's starting T2.
        /// </summary>
        private void InitializeICPRvariables(ref ICPRpondType BlankICPRpond)
        {
            BlankICPRpond.Inflow = 0.0d;
            BlankICPRpond.Infiltration = 0.0d;
            BlankICPRpond.Outflow = 0.0d;
            BlankICPRpond.WSelev = 0.0d;
            BlankICPRpond.Volume = 0.0d;
            BlankICPRpond.StPlusQ = 0.0d;
            BlankICPRpond.ErrorQ = 0.0d;
        }
        /// <summary>
        /// Stores one pond's routing results and checks its mass balance. InTotal adds the inflow
        /// entry's Vh to the absolute Vhn of the infiltration and outflow entries; OutTotal adds
        /// the absolute Vhn of the inflow entry to the Vh of the other two. The error is VolInit +
        /// InTotal - (OutTotal + VendV), where VendV is the final storage from the outflow entry.
        /// For example, 100 + 1000 - (950 + 140) = 10.
        /// </summary>
        private void PrintICPRnodeSummary(ref int LtMrgn, ref string Pond, ref int HYGnumIn, ref int HYGnumOut, ref int HYGnumInf, ref double VolInit, int OutfallNode, int Retention, int infiltrationType)
        {

            double ErrorTrckVol = 0.0d;
            double ErrorTrckVolPct = 0.0d;
            double OutTotal = 0.0d;
            double InTotal = 0.0d;

            IDataHeader formData = null;

            formData = NetworkLibrary.NumCodeToID(OutfallNode);  // get the form that will be populated

            IICPMRoutingOutput routingTable = Engine.Current.GetOutput(OutputSectionType.Network, formData) as IICPMRoutingOutput;

            routingTable.StoreICPMMaximumStorageResults(Engine.Current.HYGpointer[HYGnumOut].EmaxT, Engine.Current.HYGpointer[HYGnumOut].EmaxE, Engine.Current.HYGpointer[HYGnumOut].EmaxV);

            // Infiltration peaks are stored only when the INF entry has a positive QpH or a
            // negative QpHn.
            if ((Engine.Current.HYGpointer[HYGnumInf].QpH > 0.0d || Engine.Current.HYGpointer[HYGnumInf].QpHn < 0.0d))
            {
                routingTable.StoreICPMInfiltrationpeaks(Engine.Current.HYGpointer[HYGnumInf].TpH, Engine.Current.HYGpointer[HYGnumInf].QpH, Engine.Current.HYGpointer[HYGnumInf].TpHn, Engine.Current.HYGpointer[HYGnumInf].QpHn);
            }

            routingTable.StoreICPMRoutingPeaks(Engine.Current.HYGpointer[HYGnumIn].TpH, Engine.Current.HYGpointer[HYGnumIn].QpH, Engine.Current.HYGpointer[HYGnumIn].TpHn, Engine.Current.HYGpointer[HYGnumIn].QpHn, Engine.Current.HYGpointer[HYGnumOut].TpH, Engine.Current.HYGpointer[HYGnumOut].QpH, Engine.Current.HYGpointer[HYGnumOut].TpHn, Engine.Current.HYGpointer[HYGnumOut].QpHn, Engine.Current.HYGpointer[HYGnumInf].TpH, Engine.Current.HYGpointer[HYGnumInf].QpH, Engine.Current.HYGpointer[HYGnumInf].TpHn, Engine.Current.HYGpointer[HYGnumInf].QpHn, Engine.Current.HYGpointer[HYGnumIn].Vh, Math.Abs(Engine.Current.HYGpointer[HYGnumOut].Vhn), Math.Abs(Engine.Current.HYGpointer[HYGnumInf].Vhn), Engine.Current.HYGpointer[HYGnumInf].Vh, Math.Abs(Engine.Current.HYGpointer[HYGnumIn].Vhn), Engine.Current.HYGpointer[HYGnumOut].Vh);


            InTotal = Engine.Current.HYGpointer[HYGnumIn].Vh + Math.Abs(Engine.Current.HYGpointer[HYGnumInf].Vhn) + Math.Abs(Engine.Current.HYGpointer[HYGnumOut].Vhn);
            OutTotal = Math.Abs(Engine.Current.HYGpointer[HYGnumIn].Vhn) + Engine.Current.HYGpointer[HYGnumInf].Vh + Engine.Current.HYGpointer[HYGnumOut].Vh;


            ErrorTrckVol = VolInit + InTotal - (OutTotal + Engine.Current.HYGpointer[HYGnumOut].VendV);
            // The percentage comes back for the report, and any warning is raised inside
            // CheckVolWarning.
            ErrorTrckVolPct = CheckVolWarning(ErrorTrckVol, InTotal, OutTotal, formData, Retention, 0);


            routingTable.StoreICPMMassBalanceResults(VolInit, InTotal, OutTotal, Engine.Current.HYGpointer[HYGnumOut].VendV, ErrorTrckVol, Engine.Current.HYGpointer[HYGnumOut].VendE, ErrorTrckVolPct);
        }
        /// <summary>
        /// Gives the volume error as a percentage of the larger of total inflow and total outflow,
        /// and warns above 0.5 percent. It is 0 when neither total is nonzero, or when Retention is
        /// nonzero and infiltrationType is not above 0. For example, an error of 10 with inflow
        /// 1000 and outflow 950 gives 1.0 percent, a warning naming the inflow volume.
        /// </summary>
        private double CheckVolWarning(double VolDiff, double TotalVolIn, double TotalVolOut, IDataHeader formData, int Retention, int infiltrationType)
        {
            double VolTest = 0.0d;
            double VolWarningLimit = 0.0d;
            string label2 = null;
            double volumeOfInOrOut = 0.0d;

            if (Retention == 0 || infiltrationType > 0)
            {
                if (Math.Abs(TotalVolIn) > 0.0d | Math.Abs(TotalVolOut) > 0.0d)
                {
                    if (Math.Abs(TotalVolIn) > Math.Abs(TotalVolOut))
                    {
                        volumeOfInOrOut = Math.Abs(TotalVolIn);
                        label2 = "Inflow Volume)";
                    }
                    else
                    {
                        volumeOfInOrOut = Math.Abs(TotalVolOut);
                        label2 = "Outflow Volume)";
                    }

                    VolTest = Math.Abs(VolDiff / volumeOfInOrOut * 100.0d);
                }
                else
                {
                    VolTest = 0.0d;
                }

            }
            else
            {
                VolTest = 0.0d;
            }

            VolWarningLimit = 0.5d;


            if (VolTest > VolWarningLimit)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.ICPRVolumeBalance, 
                   VolWarningLimit, VolTest, label2, formData.Clone());
                
            }
            return VolTest;
        }

        /// <summary>
        /// Disposes the ordinate stream only on the first call with disposing true. Any call then
        /// sets disposedValue, so later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {   
                    if (gICPRHyg != null)
                    {
                        gICPRHyg.Dispose();
                    }

                    gICPRHyg = null;
                }

                this.disposedValue = true;
            }
        }
        #endregion
    }
}
