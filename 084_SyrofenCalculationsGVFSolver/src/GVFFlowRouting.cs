/*
 * Routes sewer flows through a branched network toward one outfall, either as steady totals or as
 * extended-period time series. SteadyRouting and EPSRouting walk the parser's branches from the
 * highest number down to 1. Along each branch they visit node and pipe pairs, add local loads to
 * the totals carried in from upstream, and push the result on to the next node, a junction node or
 * the outfall boundary. Helper methods supply peaking factors, pipe infiltration, diversion
 * splits, pumped inflows and pond outflows through the shared current-element fields and the
 * network's lists. Both routings clear accumulated totals with ResetSewerNode before each pass and
 * repeat the pass when diversions exist. They end by adding diversion flows to the outfall and to
 * diversion pipes.
 */
using System;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Summary description for GVFFlowRouting.
    /// </summary>
    public class GVFFlowRouting
    {
        private int m_FallID;						// The id of current outfall
        /// <summary>
        /// Position in aFallList of the outfall whose HmiID equals m_FallID, or -1 when
        /// FindFallIndex finds none; the routing loops also overwrite it with the position decoded
        /// from a negative boundary index.
        /// </summary>
        private int m_FallIndex;
        private GVFConduit		aPipe;				// current GVFConduit
        private GVFManhole		aNode;				// current Manhole
        /// <summary>
        /// Sewer node being processed; the constructor's instance is a placeholder that routing
        /// replaces with list entries.
        /// </summary>
        private GVFSewerNode	aSnode;
        /// <summary>
        /// Receiving node that the current node's totals are pushed into, either the next node on
        /// the branch or the junction node at the branch end.
        /// </summary>
        private GVFSewerNode	nextSnode;
        /// <summary>
        /// Diversion being examined by AddDiversionFlowToFall in steady mode.
        /// </summary>
        private GVFDiversion	aDiversion;
        private GVFBoundary		aBoundary;			// current Boundary

        /// <summary>
        /// Network that supplies the lists and options below; they are read from it once, in the
        /// constructor.
        /// </summary>
        private GVFNetwork		aNetwork;
        private ArrayList		aPipeList;
        private ArrayList		aNodeList;
        private ArrayList		aSewernodeList;
        private ArrayList		aDiversionList;		// the list of Diversion
        private ArrayList		aFallList;
        /// <summary>
        /// Branch structure: branch count, pipes per branch, the boundary index at each branch end
        /// and the data used by BranchElementIndexFromU.
        /// </summary>
        private GVFNetworkParser aParser;
        private GVFCalOptions aCalOpt;				// Calculation option
        /// <summary>
        /// Largest and smallest upstream flow of the pipe last given to EPSFirstPass; EPSConvexPass
        /// reads the peak to size its discharge.
        /// </summary>
        public double m_HydrographPeak;
        public double m_HydrographLow;
        /// <summary>
        /// Set by EPSFirstPass when peak and low differ by more than 1e-10; when false the
        /// downstream series is a plain copy and EPSConvexPass stops after setting the discharge.
        /// </summary>
        public bool m_IsHydrograph;

        /// <summary>
        /// Rating curve of the current pond in steady routing, replaced at each pond node;
        /// getCurveValue reads the outflow at a given level from it.
        /// </summary>
        private ArrayList aEQTCurve = new ArrayList();

        /// Constructor
        public GVFFlowRouting(GVFNetwork gvfNetwork)
        {
            // The element fields start as fresh placeholders so they are not null before routing
            // assigns list entries; the manhole comes from the network's own factory. Option and
            // list references are cached here so that every routing method works on the same
            // objects.
            aNetwork = gvfNetwork;

            aPipe = new GVFConduit();
            aNode = aNetwork.NewManhole();
            aSnode = new GVFSewerNode();
            nextSnode = new GVFSewerNode();
            aDiversion = new GVFDiversion();
            aBoundary = new GVFBoundary();

            aCalOpt = aNetwork.CalcOption;
            aPipeList = aNetwork.PipeList;
            aNodeList = aNetwork.NodeList;
            aSewernodeList = aNetwork.SewerNodeList;
            aDiversionList = aNetwork.DiversionList;
            aFallList = aNetwork.OutfallList;
            aParser = aNetwork.GVFNetworkParser;

        }

        /// <summary>
        /// Accumulates steady flows, loads and infiltration for each branch draining to outfallID,
        /// node by node from the branch start, and writes the totals into sewer nodes, manholes,
        /// pipes and the outfall boundary. A node's totals are read when it is visited, so any
        /// pushes from upstream branches must already have arrived by then.
        /// </summary>
        public void SteadyRouting(int outfallID)
        {
            m_FallID = outfallID;
            // Locates the outfall's position so AddDiversionFlowToFall at the end has a boundary
            // to write to.
            FindFallIndex();

            int noIteration = 1;
            // With diversions the whole pass runs 5 plus a tenth of the diversion count times,
            // rounded by Math.Round to even: 12 diversions give round(1.2) = 1 and 6 passes, 25
            // give round(2.5) = 2 and 7 passes. Repeating lets diversion values written late in
            // one pass reach the diversion-in nodes visited earlier in the next.
            int NoDivInNetwork = (int)Math.Round((double)(0.1 * aDiversionList.Count));

            if (aDiversionList.Count > 0)
                noIteration = 5 + NoDivInNetwork;

            for (int iter = 0; iter < noIteration; iter++)
            {
                
                // Totals are cleared at the start of each pass; otherwise the upstream pushes of
                // successive passes would add up.
                ResetSewerNode();

                for (int i = aParser.NumOfBranches; i >= 1; i--)
                {

                    int numOfBarrel = (int)aParser.NumOfPipes[i - 1];

                    int[] branchElementIndex = new int[(2 * numOfBarrel)];
                    // The returned array alternates node and pipe indices along the branch: slot
                    // 2j-2 holds the j-th node and slot 2j-1 the j-th pipe, so j = 1 uses slots 0
                    // and 1 and j = 2 uses slots 2 and 3.
                    branchElementIndex = GVFNetwork.BranchElementIndexFromU(i, aParser);
                    // The branch's first pipe decides which outfall the branch drains to; branches
                    // of other outfalls are skipped entirely.
                    aPipe = (GVFConduit)aPipeList[branchElementIndex[1]];
                    int localOutfallID = aPipe.OutfallID;

                    if (localOutfallID == outfallID)
                    {
                        // A non-negative value is the sewer node index where this branch joins
                        // another; a negative value encodes an outfall position as -value-1, so -1
                        // is outfall 0 and -3 is outfall 2.
                        int fallIndex = (int)(aParser.BoundaryIndex[i - 1]);

                        for (int j = 1; j <= numOfBarrel; j++)
                        {

                            int iNodeIndex = branchElementIndex[2 * j - 2];
                            int iPipeIndex = branchElementIndex[2 * j - 1];

                            aNode = (GVFManhole)aNodeList[iNodeIndex];
                            aSnode = (GVFSewerNode)aSewernodeList[iNodeIndex];
                            aPipe = (GVFConduit)aPipeList[iPipeIndex];

                            // The System totals already hold what upstream pipes pushed into this
                            // node, so adding the local loads gives everything passing the node.
                            aSnode.SystemDWFlow = aSnode.SystemDWFlow + aSnode.DWFlow;
                            aSnode.SystemWWFlow = aSnode.SystemWWFlow + aSnode.WWFlow;
                            aSnode.SystemKnownFlow = aSnode.SystemKnownFlow + aSnode.KnownFlow;

                            // Pumped inflows join the same totals before the known-flow cap below.
                            if (aSnode.HasPumpedFlow)
                                AddPumpFlow(aSnode);

                            // A node with its own known flow above 0.0001 caps the accumulated
                            // known flow at that value, so upstream known flow does not stack on
                            // it: KnownFlow 5 with 8 accumulated leaves 5.
                            if (aSnode.KnownFlow > 0.0001 & aSnode.SystemKnownFlow > aSnode.KnownFlow)
                                aSnode.SystemKnownFlow = aSnode.KnownFlow;

                            // Diversion-in adds the components that earlier diversion-out
                            // calculations stored on each incoming diversion; a fresh index list
                            // is passed because steady routing does not report diversions.
                            if (aSnode.HasDiversionIn)
                            {
                                ArrayList diversionIndices = new ArrayList();
                                SetDiversion(aSnode, 0, 0, ref diversionIndices);
                            }


                            /// Initlize the data for sewernode
                            aSnode.Population = 0;
                            aSnode.ServiceArea = 0;
                            aSnode.LocalUnitFlow = 0;
                            aSnode.SystemTotalUnitFlowBase = 0;
                            aSnode.SystemTotalUnitFlow = 0;


                            // Unit loads: each configured load type adds population or area at
                            // this node and accumulates counts and base flows into the system
                            // arrays, then peaking factors turn the base flows into peak flows.
                            if (aCalOpt.NumUnitLoad > 0)
                            {
                                for (int k = 0; k < aCalOpt.NumUnitLoad; k++)
                                {

                                    GVFExtremFlowSetting abc = (GVFExtremFlowSetting)aCalOpt.UnitLoad[k];

                                    // Population-based loads count their units directly as
                                    // population.
                                    if (abc.SewerUniteLoadType == SewerUniteLoadType.PopulationBased) 
                                    {
                                        aSnode.Population += aSnode.UnitCount[k];
                                        aSnode.AdjustedPopulation = aSnode.Population;

                                    }

                                    // Count-based loads add population only when their population
                                    // equivalent exceeds 0.001, as count times equivalent.
                                    if (abc.SewerUniteLoadType == SewerUniteLoadType.CountBased
                                        && abc.PopulationEquivalent > 0.001)
                                    {
                                        aSnode.Population += aSnode.UnitCount[k] * abc.PopulationEquivalent;
                                        aSnode.AdjustedPopulation = aSnode.Population;
                                    }

                                    if (abc.SewerUniteLoadType == SewerUniteLoadType.AreaBased)
                                    {                                        
                                        
                                        // Area loads are converted from their configured unit to
                                        // square feet before being added to ServiceArea, and they
                                        // also add population when a population equivalent is set.
                                        Unit unitbefore = UnitConversionManager.Current.UnitAt(abc.UnitLoadAreaUnitType);
										Unit unitafter = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.SquareFeet);
                                        aSnode.ServiceArea += unitafter.ConvertFrom(aSnode.UnitCount[k], unitbefore);

                                        if (abc.PopulationEquivalent > 0.0001)
                                        {
                                            aSnode.Population += aSnode.UnitCount[k] * abc.PopulationEquivalent;
                                            aSnode.AdjustedPopulation = aSnode.Population;
                                        }


                                    }

                                    // The system arrays keep upstream counts and base flows per
                                    // load type, and this node's values are added on.
                                    aSnode.SystemUnitCount[k] = aSnode.SystemUnitCount[k] + aSnode.UnitCount[k];
                                    aSnode.SystemUnitBaseFlow[k] = aSnode.SystemUnitBaseFlow[k] + aSnode.UnitBaseFlow[k];

                                    if (aSnode.HasPumpedFlow)
                                    {
                                        // Pumped unit counts and base flows join the system
                                        // arrays, and the pumped count is also added to the node's
                                        // population.
                                        aSnode.SystemUnitCount[k] = aSnode.SystemUnitCount[k] + aSnode.SystemPumpedUnitCount[k];
                                        aSnode.SystemUnitBaseFlow[k] = aSnode.SystemUnitBaseFlow[k] + aSnode.SystemPumpedUnitBaseFlow[k];
                                        aSnode.Population = aSnode.Population + aSnode.SystemPumpedUnitCount[k];
                                    }

                                    // SystemTotalUnitFlowBase was reset to zero above and here
                                    // sums the system base flow of every load type; the baseload
                                    // peaking methods read it.
                                    aSnode.SystemTotalUnitFlowBase = aSnode.SystemTotalUnitFlowBase + aSnode.SystemUnitBaseFlow[k];
                                }

                                // Local population joins the upstream population carried in, and
                                // the adjusted population is reset to this sum.
                                aSnode.SystemPopulation = aSnode.SystemPopulation + aSnode.Population;                               
                                aSnode.SystemAdjustedPopulation = aSnode.SystemPopulation;

                                aSnode.SystemServiceArea = aSnode.SystemServiceArea + aSnode.ServiceArea;

                                for (int k = 0; k < aCalOpt.NumUnitLoad; k++)
                                {
                                    // Runs after the population and base-flow totals are complete,
                                    // because getPeakingFactor reads SystemPopulation or
                                    // SystemTotalUnitFlowBase. A load's system peak flow is factor
                                    // times system base flow; the local share applies the same
                                    // system-level factor to the local base flow.
                                    aSnode.UnitPeakingFactor[k] = getPeakingFactor(aSnode, k);
                                    aSnode.SystemUnitFlow[k] = aSnode.UnitPeakingFactor[k] * aSnode.SystemUnitBaseFlow[k];
                                    aSnode.SystemTotalUnitFlow = aSnode.SystemTotalUnitFlow + aSnode.SystemUnitFlow[k];
                                    aSnode.LocalUnitFlow = aSnode.LocalUnitFlow + aSnode.UnitBaseFlow[k] * aSnode.UnitPeakingFactor[k];

                                }

                            }
                            /// The part of routing due to Pond Support.  Pond in middle not illustrated in traditional algorithms
                            /// This routing process does NOT include PEAKING FACTORS
                            if (aSnode.IsPond) // it is a pond node
                            {
                                // TotalFlow records everything entering the pond before the node's
                                // totals are replaced by its outflow.
                                aNode.TotalFlow = aSnode.SystemDWFlow + aSnode.SystemWWFlow
                                    + aSnode.SystemKnownFlow + aSnode.SystemPumpedFlow
                                    + aSnode.SystemTotalUnitFlow + aSnode.SystemTotalInfiltration;

                                // Rating curve for this manhole; a null result leaves the node
                                // routed as an ordinary manhole.
                                aEQTCurve = (ArrayList)aNetwork.PondRouteCalculator.CalculateRatingCurve(
                                    aNode.HmiID);

                                if (aEQTCurve != null)
                                {

                                    aNode.HasPondOutlet = true;

                                    double h = aNode.InitialRENDATIA;
                                    // Steady outflow is read off the rating curve at the initial
                                    // RENDATIA. Peaking factors play no part in it.
                                    double OutFlow = GVFTools.getCurveValue(aEQTCurve, h, 1);

                                    // Pond outflow becomes the flow leaving the node: it is stored
                                    // as wet-weather flow while the other flow components,
                                    // population, area and unit totals are zeroed, so downstream
                                    // nodes receive the outflow in their place.
                                    aSnode.SystemWWFlow = OutFlow;

                                    aSnode.Population = 0;
                                    aSnode.ServiceArea = 0;
                                    aSnode.LocalUnitFlow = 0;
                                    aSnode.SystemPopulation = 0;
                                    aSnode.SystemAdjustedPopulation = 0;
                                    aSnode.SystemServiceArea = 0;
                                    aSnode.SystemTotalUnitFlowBase = 0;
                                    aSnode.SystemTotalUnitFlow = 0;
                                    aSnode.SystemDWFlow = 0;
                                    aSnode.SystemKnownFlow = 0;
                                    aSnode.SystemPumpedFlow = 0;

                                    aSnode.SystemTotalUnitFlow = 0;
                                    aSnode.SystemTotalInfiltration = 0;
                                    if (aCalOpt.NumUnitLoad > 0)
                                    {
                                        for (int k = 0; k < aCalOpt.NumUnitLoad; k++)
                                        {
                                            aSnode.SystemUnitCount[k] = 0;
                                            aSnode.SystemUnitBaseFlow[k] = 0;
                                            aSnode.SystemUnitFlow[k] = 0;
                                            aSnode.SystemTotalUnitFlow = 0;
                                            aSnode.LocalUnitFlow = 0;
                                        }
                                    }
                                }
                            }


                            // Local inflow counts this node's own loads, with unit flow already
                            // peaked.
                            aNode.LocalInflow = aSnode.DWFlow + aSnode.WWFlow + aSnode.KnownFlow
                                + aSnode.LocalUnitFlow;
                            aNode.LocalKnownFlow = aSnode.KnownFlow;

                            // The node total is the sum of six system components; TotalFlow is the
                            // part that arrived from upstream, that is, the total less the local
                            // inflow.
                            aSnode.SystemTotalFlow = aSnode.SystemDWFlow + aSnode.SystemWWFlow
                                + aSnode.SystemKnownFlow + aSnode.SystemPumpedFlow
                                + aSnode.SystemTotalUnitFlow + aSnode.SystemTotalInfiltration;
                            aSnode.TotalFlow = aSnode.SystemTotalFlow - aNode.LocalInflow;

                            // Diversion-out needs SystemTotalFlow from above: SetDiversion splits
                            // that total and scales the node's components, and the diverted sum is
                            // then taken off the total here.
                            if (aSnode.HasDiversionOut)
                            {
                                ArrayList diversionIndices = new ArrayList();
                                SetDiversion(aSnode, 0, 1, ref diversionIndices);
                                aSnode.SystemTotalFlow = aSnode.SystemTotalFlow - aSnode.DiversionFlowOut;
                                aNode.TotalFlow = aSnode.SystemTotalFlow;
                            }

                            // Step index 0 and step length 0 give time 0, so steady infiltration
                            // uses the base rate or the first curve point.
                            SetPipeInfiltration(aPipe, 0, 0);

                            aPipe.LocalAdditionalInfiltration = aPipe.InfiltrationAdditionalFlow;
                            aPipe.LocalTotalInfiltration = aPipe.LocalInfiltration + aPipe.LocalAdditionalInfiltration;
                            // Pipe flow is the node total plus this pipe's own infiltration;
                            // upstream infiltration is already inside the node total.
                            aPipe.NoneRationalFlow = aSnode.SystemTotalFlow + aPipe.LocalTotalInfiltration;
                            aPipe.SystemFlow = aSnode.SystemTotalFlow + aPipe.LocalTotalInfiltration;
                            aPipe.Discharge = aPipe.SystemFlow;

                            // The current objects are stored back at their indices so later
                            // branches read the updated entries.
                            aNodeList[iNodeIndex] = aNode;
                            aSewernodeList[iNodeIndex] = aSnode;
                            aPipeList[iPipeIndex] = aPipe;

                            // Not the last pipe of the branch: the node's totals and this pipe's
                            // infiltration move on to the next node of the same branch.
                            if (j < numOfBarrel)
                            {
                                int nextNodeIndex = branchElementIndex[2 * (j + 1) - 2];
                                nextSnode = (GVFSewerNode)aSewernodeList[nextNodeIndex];
                                nextSnode.SystemDWFlow = nextSnode.SystemDWFlow + aSnode.SystemDWFlow;
                                nextSnode.SystemWWFlow = nextSnode.SystemWWFlow + aSnode.SystemWWFlow;
                                nextSnode.SystemKnownFlow = nextSnode.SystemKnownFlow + aSnode.SystemKnownFlow;
                                nextSnode.SystemPumpedFlow = nextSnode.SystemPumpedFlow + aSnode.SystemPumpedFlow;
                                nextSnode.SystemServiceArea = nextSnode.SystemServiceArea + aSnode.SystemServiceArea;
                                nextSnode.SystemTotalUnitFlow = nextSnode.SystemTotalUnitFlow + aSnode.SystemTotalUnitFlow;
                                nextSnode.SystemPopulation = nextSnode.SystemPopulation + aSnode.SystemPopulation;

                                // Infiltration carried downstream is this pipe's share plus what
                                // the node already carried.
                                nextSnode.SystemInfiltration +=  aPipe.LocalInfiltration + aSnode.SystemInfiltration;
                                nextSnode.SystemAdditionalInfiltration += aPipe.LocalAdditionalInfiltration + aSnode.SystemAdditionalInfiltration;
                                nextSnode.SystemTotalInfiltration += aPipe.LocalTotalInfiltration + aSnode.SystemTotalInfiltration;
                                if (aCalOpt.NumUnitLoad > 0)
                                {
                                    for (int k = 0; k < aCalOpt.NumUnitLoad; k++)
                                    {
                                        nextSnode.SystemUnitBaseFlow[k] = nextSnode.SystemUnitBaseFlow[k] + aSnode.SystemUnitBaseFlow[k];
                                        nextSnode.SystemUnitCount[k] = nextSnode.SystemUnitCount[k] + aSnode.SystemUnitCount[k];
                                    }
                                }
                            }

                            // The last pipe ends at a junction: the totals are added into the
                            // sewer node where this branch joins another branch.
                            if (j == numOfBarrel & fallIndex >= 0)
                            {
                                nextSnode = (GVFSewerNode)aSewernodeList[fallIndex];
                                nextSnode.SystemDWFlow = nextSnode.SystemDWFlow + aSnode.SystemDWFlow;
                                nextSnode.SystemWWFlow = nextSnode.SystemWWFlow + aSnode.SystemWWFlow;
                                nextSnode.SystemKnownFlow = nextSnode.SystemKnownFlow + aSnode.SystemKnownFlow;
                                nextSnode.SystemPumpedFlow = nextSnode.SystemPumpedFlow + aSnode.SystemPumpedFlow;
                                nextSnode.SystemServiceArea = nextSnode.SystemServiceArea + aSnode.SystemServiceArea;
                                nextSnode.SystemTotalUnitFlow = nextSnode.SystemTotalUnitFlow + aSnode.SystemTotalUnitFlow;
                                nextSnode.SystemPopulation = nextSnode.SystemPopulation + aSnode.SystemPopulation;
                                nextSnode.SystemInfiltration += aPipe.LocalInfiltration + aSnode.SystemInfiltration;
                                nextSnode.SystemAdditionalInfiltration += aPipe.LocalAdditionalInfiltration + aSnode.SystemAdditionalInfiltration;
                                nextSnode.SystemTotalInfiltration += aPipe.LocalTotalInfiltration + aSnode.SystemTotalInfiltration;
                                if (aCalOpt.NumUnitLoad > 0)
                                {
                                    for (int k = 0; k < aCalOpt.NumUnitLoad; k++)
                                    {
                                        nextSnode.SystemUnitBaseFlow[k] = nextSnode.SystemUnitBaseFlow[k] + aSnode.SystemUnitBaseFlow[k];
                                        nextSnode.SystemUnitCount[k] = nextSnode.SystemUnitCount[k] + aSnode.SystemUnitCount[k];
                                    }
                                }
                            }

                            // The last pipe ends at the outfall: its totals go into the boundary's
                            // discharge, System slots and Lost slots, and the boundary is marked
                            // routed so ResetSewerNode clears it on the next pass.
                            if (j == numOfBarrel & fallIndex < 0)
                            {
                                // Decodes the outfall position from the negative index; -2 gives
                                // position 1.
                                m_FallIndex = -fallIndex - 1;
                                aBoundary = (GVFBoundary)aFallList[m_FallIndex];
                                aBoundary.Discharge = aBoundary.Discharge + aSnode.SystemTotalFlow + aPipe.LocalTotalInfiltration;
                                aBoundary.System[0] = aBoundary.System[0] + aSnode.SystemDWFlow;
                                aBoundary.System[1] = aBoundary.System[1] + aSnode.SystemWWFlow;
                                aBoundary.System[2] = aBoundary.System[2] + aSnode.SystemKnownFlow;
                                aBoundary.System[3] = aBoundary.System[3] + aSnode.SystemPumpedFlow;
                                // System[4] is the sum of the running totals in slots 0 to 3 and 7
                                // as they stand at this point. Slot 7 does not yet hold this branch's
                                // infiltration, which is added at line 336.
                                aBoundary.System[4] = aBoundary.System[0] + aBoundary.System[1] + aBoundary.System[2] + aBoundary.System[3] + aBoundary.System[7];
                                // Slots 5 to 7 take the same infiltration sums that would be
                                // pushed into a downstream node.
                                aBoundary.System[5] = aBoundary.System[5] + aPipe.LocalInfiltration + aSnode.SystemInfiltration;
                                aBoundary.System[6] = aBoundary.System[6] + aPipe.LocalAdditionalInfiltration + aSnode.SystemAdditionalInfiltration;
                                aBoundary.System[7] = aBoundary.System[7] + aPipe.LocalTotalInfiltration + aSnode.SystemTotalInfiltration;
                                // Lost slots 0, 1, 2 and 5 receive population, adjusted
                                // population, service area and total unit flow; slots 3 and 4 are
                                // filled by AddDiversionFlowToFall.
                                aBoundary.Lost[0] = aBoundary.Lost[0] + aSnode.SystemPopulation;
                                aBoundary.Lost[1] = aBoundary.Lost[1] + aSnode.SystemAdjustedPopulation;
                                aBoundary.Lost[2] = aBoundary.Lost[2] + aSnode.SystemServiceArea;
                                aBoundary.Lost[5] = aBoundary.Lost[5] + aSnode.SystemTotalUnitFlow;
                                aBoundary.IsRouted = true;

                                if (aCalOpt.NumUnitLoad > 0)
                                {
                                    for (int k = 0; k < aCalOpt.NumUnitLoad; k++)
                                    {
                                        aBoundary.SystemUnitBaseFlow[k] = aBoundary.SystemUnitBaseFlow[k] + aSnode.SystemUnitBaseFlow[k];
                                        aBoundary.SystemUnitCount[k] = aBoundary.SystemUnitCount[k] + aSnode.SystemUnitCount[k];
                                    }
                                }
                            }

                        }
                    }
                }

            }

            // After the final pass, diversion flows are added to the outfall and the diversion
            // pipes once, using the values from that pass.
            if (aDiversionList != null)
            {
                AddDiversionFlowToFall();
                SetDiversionPipeFlow();
            }

        }

        /// <summary>
        /// Extended-period counterpart of SteadyRouting. It builds per-step flow series at nodes,
        /// pipes and the outfall, routes each pipe's upstream series with EPSFirstPass and
        /// EPSConvexPass, and returns the indices of the nodes, pipes, outfalls and diversions it
        /// touched. The out lists are created here, so they start empty on each call.
        /// </summary>
        public void EPSRouting(int subnetworkOutfallID,
            out ArrayList sewerNodeIndicesInSubnetwork,
            out ArrayList pipeIndicesInSubnetwork,
            out ArrayList outfallIndicesInSubnetwork,
            out ArrayList diversionIndicesInSubnetwork)
        {
            sewerNodeIndicesInSubnetwork = new ArrayList();
            pipeIndicesInSubnetwork = new ArrayList();
            outfallIndicesInSubnetwork = new ArrayList();
            diversionIndicesInSubnetwork = new ArrayList();


            m_FallID = subnetworkOutfallID;

			// Series length is duration over step plus one, counting both ends: a duration of 24
			// with a step of 1 gives 25. The loops below run to NumHydrographPoints, which must
			// not exceed this length.
			int NumEPSTimeSteps = (int) (aNetwork.CalcOption.CalDurationTime / aNetwork.CalcOption.HydrologyTimeStep) +1;

			FindFallIndex();

            int noIteration = 1;

            // With diversions the pass count is fixed at 5, whatever the number of diversions.
            if (aDiversionList.Count > 0)
                noIteration = 5;

            for (int iter = 0; iter < noIteration; iter++)
            {
                // Clears node and outfall totals and series so repeated passes do not add up.
                ResetSewerNode();

                for (int i = aParser.NumOfBranches; i >= 1; i--)
                {
                    int numOfBarrel = (int)aParser.NumOfPipes[i - 1];

                    int[] branchElementIndex = new int[(2 * numOfBarrel)];
                    branchElementIndex = GVFNetwork.BranchElementIndexFromU(i, aParser);

                    aPipe = (GVFConduit)aPipeList[branchElementIndex[1]];
                    int localOutfallID = aPipe.OutfallID;


                    // Only branches whose first pipe drains to the requested outfall are routed.
                    if (localOutfallID == subnetworkOutfallID)
                    {
                        // collect outfall index
                        int fallIndex = (int) (aParser.BoundaryIndex[i-1]);
                        
                        for (int j = 1; j <= numOfBarrel; j++)
                        {
                            int iNodeIndex = branchElementIndex[2 * j - 2];
                            int iPipeIndex = branchElementIndex[2 * j - 1];
                            aNode = (GVFManhole)aNodeList[iNodeIndex];
                            aSnode = (GVFSewerNode)aSewernodeList[iNodeIndex];

                            // The Contains checks keep each index once, since repeated passes
                            // visit the same nodes and pipes again.
                            if (!sewerNodeIndicesInSubnetwork.Contains(iNodeIndex))
                                sewerNodeIndicesInSubnetwork.Add(iNodeIndex);

                            aPipe = (GVFConduit)aPipeList[iPipeIndex];

                            // add pipe to the subnetwork
                            if (!pipeIndicesInSubnetwork.Contains(iPipeIndex))
                                pipeIndicesInSubnetwork.Add(iPipeIndex);


                            // Series are allocated on the first visit and then reused;
                            // ResetSewerNode zeroes them between passes.
                            if (aSnode.EPSSystemFlow == null)
                            {
                                aSnode.EPSSystemFlow = new Double[NumEPSTimeSteps];
                                aSnode.EPSFixedFlow  = new Double[NumEPSTimeSteps];
                            }


                            if (aPipe.EPSFlowUp == null)
                            {
                                aPipe.EPSFlowUp		= new Double[NumEPSTimeSteps];
                                aPipe.EPSFlowDn		= new Double[NumEPSTimeSteps];
                                aPipe.EPSFixedFlow	= new Double[NumEPSTimeSteps];
                            }

                            // Add  flows       

                            int localHydrologyType = 0;

                            // Pattern and hydrograph infiltration vary with time and are routed
                            // with the upstream series; the other types go into the fixed flow
                            // instead.
                            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.Pattern |
                                (aPipe.SewerInfiltrationType == SewerInfiltrationType.Hydrograph))
                            {
                                localHydrologyType = 1;
                            }

                            aNode.LocalKnownFlow = aSnode.KnownFlow;


                            // Builds the node's series at time t = k times the step: upstream
                            // pushes already sit in the arrays; inflow series, hydrograph, pattern
                            // or unit flow and pumped flow are added to the routed series, and
                            // known, WW and DW flows to the fixed series.
                            for (int k = 0; k < aCalOpt.NumHydrographPoints; k++)
                            {
                                double t	= k * aCalOpt.HydrologyTimeStep;
                                double pumpFlow = 0.0;
                                if (aSnode.EPSPumpFlow != null)
                                        pumpFlow =  (double) aSnode.EPSPumpFlow[k];

                                double inflow = 0.0;
                                if (aSnode.EPSInflow != null)
                                    inflow += aSnode.EPSInflow[k];

                                if (aSnode.InputHydrographList !=null)
                                    inflow += GVFTools.getHydrographFlow(aSnode.InputHydrographList,t);

                                inflow += GVFTools.getPatternAndUnitInFlow(aSnode,t,aCalOpt);
                                aSnode.EPSSystemFlow[k] =  aSnode.EPSSystemFlow[k] + inflow + pumpFlow;
                                aSnode.EPSFixedFlow[k]	= aSnode.EPSFixedFlow[k] + aSnode.KnownFlow + aSnode.WWFlow +aSnode.DWFlow;

                                // Diversion-in: the fixed part of the incoming diversion goes to
                                // the fixed series and the remainder to the routed series.
                                if (aSnode.HasDiversionIn) 
                                {
                                    SetDiversion(aSnode,k,0,
                                        ref diversionIndicesInSubnetwork);
                                    aSnode.EPSSystemFlow[k] += aSnode.DiversionFlowIn - aSnode.DiversionFlowInFixed;
                                    aSnode.EPSFixedFlow[k] += aSnode.DiversionFlowInFixed;		
                                }


                                // Diversion-out works on this step's combined flow: SetDiversion
                                // reads the SystemTotalFlow and FixedFlow set here, then both
                                // series are scaled by what stays. A total of 10 with 2 diverted
                                // gives DiversionOutRat 0.2 and both values times 0.8.
                                if (aSnode.HasDiversionOut) 
                                {

                                    if (aSnode.EPSDivOutFlow == null)
                                        aSnode.EPSDivOutFlow	= new Double[NumEPSTimeSteps];

                                    double totalFlow = aSnode.EPSSystemFlow[k] + aSnode.EPSFixedFlow[k];
                                    aSnode.SystemTotalFlow = totalFlow;
                                    aSnode.FixedFlow = aSnode.EPSFixedFlow[k];

                                    SetDiversion(aSnode,k,1,ref diversionIndicesInSubnetwork);

                                    aSnode.EPSDivOutFlow[k] = aSnode.DiversionFlowOut;
                                    aSnode.EPSSystemFlow[k] = aSnode.EPSSystemFlow[k] * (1 - aSnode.DiversionOutRat);
                                    aSnode.EPSFixedFlow[k] = aSnode.EPSFixedFlow[k] * (1 - aSnode.DiversionOutRat);


                                }//if divOut												
                            }//for				

                            // pond routing

                            if (aSnode.IsPond)
                            {
                                // The pond replaces the node's routed series with its outflow
                                // series; the fixed series does not pass through the pond.
                                setPondRouting(aSnode);
                                aSnode.EPSSystemFlow = aSnode.PondOutFlow;
                            }

                            for (int k = 0; k < aCalOpt.NumHydrographPoints; k++)
                            {
                                // These values are overwritten below once this step's infiltration
                                // is known.
                                aPipe.EPSFlowUp[k]		= aSnode.EPSSystemFlow[k];
                                aPipe.EPSFixedFlow[k]   = aSnode.EPSFixedFlow[k];

                                // Infiltration at time k times the step; the step length is
                                // positive here, so hydrograph curves are read at that time.
                                SetPipeInfiltration(aPipe,k,aCalOpt.HydrologyTimeStep);

                                aPipe.LocalAdditionalInfiltration  = aPipe.InfiltrationAdditionalFlow;
                                aPipe.LocalTotalInfiltration = aPipe.LocalInfiltration + aPipe.LocalAdditionalInfiltration;

                                double infiltrationAdded = 0;

                                // Time-varying infiltration joins the routed flow and constant
                                // infiltration joins the fixed flow, following the type chosen
                                // above.
                                if (localHydrologyType == 1)
                                    infiltrationAdded  = aPipe.LocalTotalInfiltration;

                                if (localHydrologyType == 0)
                                    aSnode.EPSFixedFlow[k] += aPipe.LocalTotalInfiltration;


                                aPipe.EPSFlowUp[k]		= aSnode.EPSSystemFlow[k] + infiltrationAdded;
                                aPipe.EPSFixedFlow[k]  = aSnode.EPSFixedFlow[k];
                            }
                            // EPSFirstPass must run first: it sets the peak, low and hydrograph
                            // flag that EPSConvexPass reads.
                            EPSFirstPass(aPipe,aSnode);
                            EPSConvexPass(aPipe,aSnode);


                            // UPSTREAM NODEs do not have flows from downstm nodes

                            if (j < numOfBarrel)
                            {
                                // The next node on the branch receives this pipe's routed
                                // downstream series and the node's fixed series, both added step
                                // by step.
                                int nextNodeIndex = branchElementIndex[2*(j+1)-2];
                                nextSnode = (GVFSewerNode) aSewernodeList[nextNodeIndex];

                                if (!sewerNodeIndicesInSubnetwork.Contains(nextNodeIndex))
                                    sewerNodeIndicesInSubnetwork.Add(nextNodeIndex);

                                if (nextSnode.EPSSystemFlow == null)
                                {
                                    nextSnode.EPSSystemFlow = new Double[NumEPSTimeSteps];
                                    nextSnode.EPSFixedFlow  = new Double[NumEPSTimeSteps];
                                }
                                for (int k = 0; k < aCalOpt.NumHydrographPoints; k++)
                                {
                                    nextSnode.EPSSystemFlow[k] = nextSnode.EPSSystemFlow[k]	+	aPipe.EPSFlowDn[k];
                                    nextSnode.EPSFixedFlow[k]	= nextSnode.EPSFixedFlow[k]	+	aSnode.EPSFixedFlow[k];

                                }

                                // Infiltration totals are carried as plain numbers beside the
                                // series.
                                nextSnode.SystemAdditionalInfiltration += aPipe.LocalAdditionalInfiltration;
                                nextSnode.SystemInfiltration += aPipe.LocalTotalInfiltration;

                                aSewernodeList[nextNodeIndex] = nextSnode;
                            }

                            // DOWNSTREAM
                            if (j == numOfBarrel & fallIndex >= 0)
                            {
                                // The branch ends at a junction: the same series are added into
                                // the node where this branch joins another, and that node's index
                                // joins the returned list.
                                nextSnode = (GVFSewerNode)aSewernodeList[fallIndex];

                                if (!sewerNodeIndicesInSubnetwork.Contains(fallIndex))
                                    sewerNodeIndicesInSubnetwork.Add(fallIndex);

                                if (nextSnode.EPSSystemFlow == null)
                                {
                                    nextSnode.EPSSystemFlow = new Double[NumEPSTimeSteps];
                                    nextSnode.EPSFixedFlow  = new Double[NumEPSTimeSteps];

                                }
                                for (int k = 0; k < aCalOpt.NumHydrographPoints; k++)
                                {
                                    nextSnode.EPSSystemFlow[k] = nextSnode.EPSSystemFlow[k]	+	aPipe.EPSFlowDn[k];
                                    nextSnode.EPSFixedFlow[k]	= nextSnode.EPSFixedFlow[k]	+	aSnode.EPSFixedFlow[k];

                                }
                                nextSnode.SystemAdditionalInfiltration += aPipe.LocalAdditionalInfiltration;
                                nextSnode.SystemInfiltration += aPipe.LocalTotalInfiltration;
                                aSewernodeList[fallIndex] = nextSnode;

                            }

                            // The branch ends at an outfall: the routed series is added to the
                            // boundary's series, but the boundary's fixed flow is a single number
                            // and takes the node's fixed value at step 0 alone.
                            if (j == numOfBarrel & fallIndex < 0)
                            {
                                m_FallIndex = -fallIndex - 1;
                                aBoundary = (GVFBoundary) aFallList[m_FallIndex];
                                if (!outfallIndicesInSubnetwork.Contains(m_FallIndex))
                                    outfallIndicesInSubnetwork.Add(m_FallIndex);

                                for (int k = 0; k < aCalOpt.NumHydrographPoints; k++)
                                {
                                    aBoundary.EPSFlow[k] = aBoundary.EPSFlow[k] + aPipe.EPSFlowDn[k];
                                }
                                aBoundary.EPSFixedFlow = aBoundary.EPSFixedFlow + aSnode.EPSFixedFlow[0];	
                                aBoundary.System[5] += aPipe.LocalInfiltration;
                                aBoundary.System[6] += aPipe.LocalAdditionalInfiltration;
                                aBoundary.System[7] += aPipe.LocalTotalInfiltration;
                                aBoundary.IsRouted = true;

                            }

                        }//node on pipe 
                    }//if outfall ==output fall



                }//conduit

            }// iteration

            // Diversions
            if (aDiversionList != null)
            {
                // Diversion series reach the outfall and the diversion pipes once, after the final
                // pass.
                AddDiversionFlowToFall();
                SetDiversionPipeFlow();
            }

        }
        #region PeakFactor

        /** Factors used in sewer design/analysis to provide flows
         * during times of peak flow (ADWF*P.F. = PWWF)  
         */
        public double getPeakingFactor(GVFSewerNode aSnode, int n)
        {
            // Returns the peaking factor of unit load n at the node. None returns 1 and Constant
            // returns the stored constant, both before AdjustmentMultiplier is applied; equation
            // and table results are multiplied by it at the end.
            double peakingFactor = 1.0;
            GVFExtremFlowSetting abc = (GVFExtremFlowSetting)aCalOpt.UnitLoad[n];

            //Population/UnitEquv used in calc
            double scaler = 1.0 *abc.PopulationUnitIndex;

            if (abc.SewerExtremFlowMethodType == SewerExtremFlowMethodType.None)
            {
                return peakingFactor;

            }

            if (abc.SewerExtremFlowMethodType ==SewerExtremFlowMethodType.Constant)
            {
                return abc.Constant;

            }			

            // The argument defaults to system population; the population equation divides it by
            // PopulationUnitIndex, so 5000 over 1000 gives 5, and the baseload methods use the
            // system base unit flow. TablePopulationFactor keeps the undivided population.
            Double PopState = aSnode.SystemPopulation;

            if (abc.SewerExtremFlowMethodType == SewerExtremFlowMethodType.EquationPopulationFactor)
            {
                /** Tracked seperatly in GVF due to the wide range of 
                 * unit/connections in one sim
                 */
                PopState = aSnode.SystemPopulation / scaler;
            }


            if (abc.SewerExtremFlowMethodType == SewerExtremFlowMethodType.TableBaseloadFactor)
            {
                PopState = aSnode.SystemTotalUnitFlowBase;
            }

            if (abc.SewerExtremFlowMethodType == SewerExtremFlowMethodType.EquationBaseloadFactor)
            {
                PopState = aSnode.SystemTotalUnitFlowBase;
            }

            if (abc.SewerExtremFlowMethodType
                == SewerExtremFlowMethodType.EquationBaseloadFactor
                || abc.SewerExtremFlowMethodType
                == SewerExtremFlowMethodType.EquationPopulationFactor)
            {
                double MaximumFlowFactor = abc.ExtremFlowMethodEquationData[0];

                double flowFactorOffset = abc.ExtremFlowMethodEquationData[1];
                double flowFactorMultiplierA = abc.ExtremFlowMethodEquationData[2];
                double flowFactorDivisorB = abc.ExtremFlowMethodEquationData[3];

                double flowFactorMultiplierAExponentK = abc.ExtremFlowMethodEquationData[4];
                double flowFactorDivisorBExponentL = abc.ExtremFlowMethodEquationData[5];

                double flowMultiplierC = abc.ExtremFlowMethodEquationData[6];
                double flowDivisorD = abc.ExtremFlowMethodEquationData[7];

                double UnitScale2 =  double.NaN;
                // A supplied converter maps the argument using ExtremeFlowFactorID; without one
                // the argument is used as is.
                if (abc.FlowConverter != null)
                {
                    UnitScale2 = abc.FlowConverter(PopState, 
                        abc.ExtremeFlowFactorID);
                }
                else
                {
                    UnitScale2 = PopState;
                }
                
                // Factor = offset + (A + (C·x)^K) / (B + (D·x)^L + 1e-10), clamped to between 0
                // and the maximum; the tiny term keeps the divisor non-zero. With offset 1, A 14,
                // C 0, K 1, B 4, D 1, L 0.5 and x 100: 0^1 = 0 and 100^0.5 = 10, so 1 + 14/14
                // gives about 2, below a maximum of 4.
                double MOVERN = Math.Pow((flowMultiplierC * UnitScale2),flowFactorMultiplierAExponentK);
                
                double MUNDERN = Math.Pow((flowDivisorD  * UnitScale2),flowFactorDivisorBExponentL); 
                
                peakingFactor = flowFactorOffset + (flowFactorMultiplierA + MOVERN)/((flowFactorDivisorB + MUNDERN) + 1E-10);
                
                if (peakingFactor > MaximumFlowFactor)
                {
                    peakingFactor = MaximumFlowFactor;
                }
                if (peakingFactor < 0.0)
                {
                    peakingFactor = 0.0;
                }
                
            }

            if (abc.SewerExtremFlowMethodType == 
                SewerExtremFlowMethodType.TableBaseloadFactor
                || abc.SewerExtremFlowMethodType == 
                SewerExtremFlowMethodType.TablePopulationFactor)
            {

                // Table methods look the argument up in the configured curve with getCurveValue
                // mode 0.
                peakingFactor = GVFTools.getCurveValue(abc.ExtremFlowMethodTable, 
                    PopState,0);
            }

            return peakingFactor * abc.AdjustmentMultiplier;
        }
        #endregion
        #region EPS_Routiing
        /// <summary>
        /// Scans the pipe's upstream series for its peak and low and sets the public hydrograph
        /// fields. A series whose peak and low differ by no more than 1e-10 counts as constant and
        /// is copied unchanged to the downstream series here, because EPSConvexPass returns early
        /// for it.
        /// </summary>
        public void  EPSFirstPass(GVFConduit aPipe,GVFSewerNode aSnode)
        {
            int nHydro = aCalOpt.NumHydrographPoints;

            m_IsHydrograph  = false;
            // These start values ensure the first sample sets both extremes.
            m_HydrographPeak = double.MinValue;
            m_HydrographLow  = double.MaxValue;

            for (int i = 0; i < nHydro; i++)
            {
                if (aPipe.EPSFlowUp[i] > m_HydrographPeak)
                {
                    m_HydrographPeak  = aPipe.EPSFlowUp[i];
                }
                if (aPipe.EPSFlowUp[i] < m_HydrographLow)
                {
                    m_HydrographLow = aPipe.EPSFlowUp[i];
                }

            }

            if (Math.Abs(m_HydrographPeak - m_HydrographLow) > 0.0000000001 )
            {    
                // compared with a tolerance
                m_IsHydrograph = true;
            }
            
            if (!m_IsHydrograph)
            {
                for (int i = 0; i < nHydro; i++)
                {
                    aPipe.EPSFlowDn[i] = aPipe.EPSFlowUp[i];
                }
            }
        }


        /// <summary>
        /// Routes one pipe's upstream series to its downstream end by convex weighting, and must
        /// follow EPSFirstPass, whose peak it uses.
        /// </summary>
        public void EPSConvexPass(GVFConduit aPipe,GVFSewerNode aSnode)
        {
            int nHydro = aCalOpt.NumHydrographPoints;
            // Design discharge is the peak plus the fixed flow at step 0, times
            // ConvexPeakFlowRatio; it is stored on the pipe and its section ahead of the velocity
            // computation.
            double Q_Discharge = (m_HydrographPeak + 
                aSnode.EPSFixedFlow[0]) * aCalOpt.ConvexPeakFlowRatio;
            aPipe.Discharge = Q_Discharge;
            aPipe.ConduitSection.FlowDischarge = Q_Discharge;
            double velocity = GVFTools.freeNormalVelocity(aPipe,1);
            // ConvexC is the step times 3600 times the velocity, over the pipe length: step 0.25,
            // velocity 2 and length 900 give 0.25·3600·2/900 = 2.
            double ConvexC =  aCalOpt.HydrologyTimeStep * 3600 * 
                velocity / aPipe.Length;
            // Constant series were already copied by EPSFirstPass, so for them only the discharge
            // is updated.
            if (!m_IsHydrograph)
                return;

            aPipe.EPSFlowDn[0] = aPipe.EPSFlowUp[0];
            if (ConvexC <= 1.0)
            {
                // We can only route downstm if ConvexC > 1
                aPipe.EPSFlowDn[0] = 0;
            }
            // Above 1 the output mixes previous and current inflow with weights 1/C and 1-1/C;
            // with C = 2 both are 0.5, giving Dn[0] = 0.5·Up[0] and Dn[i] = 0.5·Up[i-1] +
            // 0.5·Up[i].
            if (ConvexC > 1.0)
            {
                double w1 = 1 / ConvexC;
                double w2 = 1 - w1;
                aPipe.EPSFlowDn[0] = w2 * aPipe.EPSFlowUp[0];

                for (int i = 1; i < aCalOpt.NumHydrographPoints; i++)
                {
                    aPipe.EPSFlowDn[i] =  w1 * aPipe.EPSFlowUp[i-1] +
                        w2 * aPipe.EPSFlowUp[i];									
                }
            }
            else if (ConvexC == 0.0)
            {
                // Both fields then refer to the same array, so the downstream series equals the
                // upstream one.
                aPipe.EPSFlowDn = aPipe.EPSFlowUp;
            }
            else
            {
                /** If the pipe is flat and ConvexC is below the minimum,
                 * ConvexC is raised to the minimum to keep the routing going.
                 */

                if (aPipe.ConduitSection.ChannelSlope <= 0 && 
                    ConvexC < aCalOpt.minConvexC)
                {
                    ConvexC =aCalOpt.minConvexC ;
                }

                // At or below 1 the output starts at 0 and follows Dn[i] = C·Up[i-1] +
                // (1-C)·Dn[i-1]; with C = 0.4, Dn[1] = 0.4·Up[0].
                for (int i = 1; i < aCalOpt.NumHydrographPoints; i++)
                {
                    aPipe.EPSFlowDn[i] =  ConvexC * aPipe.EPSFlowUp[i-1] +
                        (1 - ConvexC) * aPipe.EPSFlowDn[i-1];									
                }

            }

        }

        /// <summary>
        /// Sets the pipe's LocalInfiltration for one time step from its infiltration type. Time is
        /// step index times step length, so steady calls with 0 and 0 evaluate time 0, and types
        /// not matched below leave 0.
        /// </summary>
        public void SetPipeInfiltration(GVFConduit aPipe,int  hydrologicTimeStepIndex,double hydrologicTimeStepLength)
        {
            double hydrologicTime = hydrologicTimeStepIndex * hydrologicTimeStepLength;
            double infilRate = 0;
            
            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.CountBased)
            {
                infilRate = aPipe.InfiltrationRate * aPipe.InfiltrationUnitCount;
            }
            // Hydrograph: the curve is read at the time only when a step length is given; in
            // steady mode the first point's Y replaces that value.
            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.Hydrograph)
            {
                if (hydrologicTimeStepLength > 0)
                {
                    infilRate = GVFTools.getCurveValue(aPipe.InfiltrationCurve,
                        hydrologicTime, 0);
                }
                if (aCalOpt.SewerRunMode == SewerRunMode.Steady)
                {
                    Syrofen.Support.NumericalMethods.Point pt;
                    pt = (Syrofen.Support.NumericalMethods.Point) 
                        aPipe.InfiltrationCurve[0];
                    infilRate = pt.Y;
                }	


                
            }
            // Length-based: length times rate times the number of barrels.
            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.LinkLength)
            {
                infilRate = aPipe.Length * aPipe.InfiltrationRate;
                infilRate = infilRate * aPipe.NumOfBarres;
            }
            // Pattern: steady mode or pattern id 0 uses the plain rate; otherwise the rate is
            // scaled by the pattern multiplier at the time.
            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.Pattern)
            {
                int curPattID = aPipe.InfiltrationPatternID;
                if (aCalOpt.SewerRunMode == SewerRunMode.Steady)
                {
                    curPattID = 0;
                }
                if (curPattID == 0)
                {
                    infilRate = aPipe.InfiltrationRate;
                }
                else
                {
                    int patterFind = 0;	
                    // The pattern whose HmiID matches is used, the last match if several; with no
                    // match, position 0 is used.
                    for (int n = 0; n < aCalOpt.NumPattern; n++)
                    {	
                        GVFPattern pt = (GVFPattern) aCalOpt.Pattern[n];
                        if (curPattID == pt.HmiID)
                        {
                            patterFind = n;
                        }
                    }	

                    GVFPattern abc;
                    abc = (GVFPattern) aCalOpt.Pattern[patterFind];
                    
                    double thydrograph_time;
                    thydrograph_time = hydrologicTime;
                    Syrofen.Support.NumericalMethods.Point pt1;
                    // The last point's X is the pattern period, and times past it wrap around.
                    // With period 24, t = 30 gives 6, t = 50 gives 2, while t = 48 and t = 10 stay
                    // unchanged.
                    pt1 = (Syrofen.Support.NumericalMethods.Point) abc.PatternCurve[abc.PatternCurve.Count -1];
                    double etime = pt1.X;
                    int xx = (int) ( thydrograph_time / etime);					
                    double mmm = etime;
                    if (xx >= 1)
                    {
                        mmm = etime * xx;
                    }
	
                    if (thydrograph_time > mmm)
                    {
                        thydrograph_time = thydrograph_time -  mmm;				
                    }	

                    // Stepwise patterns are read with getCurveValue mode 2, others with mode 0.
                    int slope = 0;
                    if (abc.PatternType == PatternType.Stepwise)
                    {
                        slope = 2;
                    }
                    
                    double multFactor;
                    multFactor = GVFTools.getCurveValue(abc.PatternCurve,
                        thydrograph_time, slope);	

                    infilRate = multFactor * aPipe.InfiltrationRate;
                }
            }
                    
            // Rise-based: the size is the section rise, a circular section's diameter, or a
            // pipe-arch rise in inches divided by 12, then multiplied by length, rate and barrels.
            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.RiseLength)
            {
                double diameter = aPipe.ConduitSection.Rise;
                if (aPipe.ConduitSection is CircularSection)
                {
                    diameter = ((CircularSection) aPipe.ConduitSection).Diameter;
                }
                else 
                {
                    if (aPipe.ConduitSection is PipeArchSection)
                    {			
                        diameter = ((PipeArchSection) aPipe.ConduitSection).RiseInInches /12;
                    }
                }

                infilRate = aPipe.Length * diameter * aPipe.InfiltrationRate;
                infilRate = infilRate * aPipe.NumOfBarres;
            }
            // Surface area: the section depth is set to its full rise so the wetted perimeter is
            // that of the full section; the section keeps this FlowDepth afterwards.
            if (aPipe.SewerInfiltrationType == SewerInfiltrationType.SurfaceArea)
            {
                aPipe.ConduitSection.FlowDepth = aPipe.ConduitSection.Rise;
                double surfArea = aPipe.ConduitSection.ComputeWettedPerimeterGivenDepth();
                infilRate = aPipe.Length * surfArea * aPipe.InfiltrationRate;
                infilRate = infilRate * aPipe.NumOfBarres;
            }

            aPipe.LocalInfiltration = infilRate;

        }


        #endregion
        #region diversions

        /// <summary>
        /// Splits or gathers diversion flows at one node for one time step. Type 1 divides the
        /// node's SystemTotalFlow among its outgoing diversions and scales the node's components
        /// down; type 0 adds the stored components of incoming diversions. The index list collects
        /// the outgoing diversions touched, without duplicates.
        /// </summary>
        public void SetDiversion(GVFSewerNode aSnode, 
            int timeIndex, int calculationType,
            ref ArrayList diversionIndicesInSubnetwork)
        {
            // calculationType: 0 - steady diversion in; 
            //                  1 - steady diversion out;
            //                  2 - steady convert to extend format
            //                  3 - return flow looking

            /////////////////////////////////////////////////////////////////////////////
            // Group all known diversion inflow: known flow, upper stream, intraNetwork
            // Group all known diversion out flow: intraNetwork
            //
            // Order of diversion setting (earlier in dw Export): 
            // 1. upstream diversion -> known inFlow and intraNetwork out
            // 2. intraNetwork diversion -> known Out and InNetwork Diversion In
            // 3. extend output format use, intraNetwork diversion -> retunr flow


            aSnode.DiversionFlowOut = 00;
            // The node's diversion results are cleared on every call, so each call reports only
            // its own step and type.
            aSnode.DiversionFlowIn = 00;
            aSnode.DiversionFlowInFixed = 00;
            aSnode.DiversionOutRat = 00;
            aSnode.DivFlowFromOther = 00;

            //
            int noDivInNode = aSnode.DiversionInIndex.Count;
            int noDivOutNode = aSnode.DiversionOutIndex.Count;
            
            // calculation for the diversion not associated manholes
            
            if (noDivInNode == 0 & noDivOutNode == 0)
            {
                // A node without diversion indices keeps the cleared values.
                return;
            }

            // ---------------------------------------------------------------
            // Diversion out calculation
            
            if (aSnode.HasDiversionOut & calculationType == 1)
            {
                for (int i = 0; i < noDivOutNode; i++)
                {
                    int divIndex = (int)aSnode.DiversionOutIndex[i];
                    GVFDiversion abc = (GVFDiversion)aDiversionList[divIndex];

                    if (!diversionIndicesInSubnetwork.Contains(divIndex))
                        diversionIndicesInSubnetwork.Add(divIndex);

                    // Records the outfall being routed; diversion-in and AddDiversionFlowToFall
                    // compare it with m_FallID to tell apart diversions of other outfalls.
                    abc.NetOutID = m_FallID;
                    
                    double totalFlow = aSnode.SystemTotalFlow;
                    // The diversion's own rule decides how much of the node total it takes, and
                    // negative results become 0.
                    abc.Flow = abc.DivertedFlow(totalFlow);
                    
                    if (abc.Flow < 0)
                        abc.Flow = 0;
                    
                    // Ratio of diverted to total flow; 1e-13 keeps the denominator non-zero for a
                    // zero total.
                    abc.DiversionRat = abc.Flow / (totalFlow + 1e-13);
                    
                    // EPS flow calculation
                    abc.EPSFixedFlow[timeIndex] = aSnode.FixedFlow * abc.DiversionRat;
                    abc.EPSFlow[timeIndex] = abc.Flow;
                    
                    // Steady State flow calculation, rates later used to divert DW, WW.. flow
                    abc.DWFlow = aSnode.SystemDWFlow * abc.DiversionRat;
                    abc.WWFlow = aSnode.SystemWWFlow * abc.DiversionRat;
                    abc.FixedKnownFlow = aSnode.SystemKnownFlow * abc.DiversionRat;
                    abc.PumpFlow = aSnode.SystemPumpedFlow * abc.DiversionRat;
                    abc.Population = aSnode.SystemPopulation * abc.DiversionRat;
                    abc.Infiltration = aSnode.SystemTotalInfiltration * abc.DiversionRat;

                    // Only divert baseflow for unit loading
                    if ((abc.UnitBaseFlow != null) && (aCalOpt.SewerRunMode == SewerRunMode.Steady))
                    {
                        // Unit counts and base flows move from the node to the diversion one
                        // diversion at a time, so a second diversion's ratio applies to what the
                        // first left: ratios 0.2 and 0.5 leave 0.8·0.5 = 0.4 of the base flow.
                        for (int j = 0; j < abc.UnitBaseFlow.Length; j++)
                        {
                            abc.UnitBaseFlow[j] = aSnode.SystemUnitBaseFlow[j] * abc.DiversionRat;
                            abc.UnitCount[j] = aSnode.SystemUnitCount[j] * abc.DiversionRat;
                            aSnode.SystemUnitCount[j] = aSnode.SystemUnitCount[j] * (1 - abc.DiversionRat);
                            aSnode.SystemUnitBaseFlow[j] = aSnode.SystemUnitBaseFlow[j] * (1 - abc.DiversionRat);
                        }

                        double totaldivUnitFlow = aSnode.SystemTotalUnitFlow *
                             abc.DiversionRat;
                        // NoneUnitFlow is the diverted flow less the diverted share of peaked unit
                        // flow.
                        abc.NoneUnitFlow = abc.Flow - totaldivUnitFlow;

                    }

                    aSnode.DiversionFlowOut += abc.Flow;

                }// For all divNode

                /////////////////////////////////////////////////////////////////////////
                // changes the node parameter after diversion out
                // Steady steady : calculate the actual flow that node can pass

                aSnode.DiversionOutRat = aSnode.DiversionFlowOut / (aSnode.SystemTotalFlow + 1e-13);

                // The summed ratio scales the node's components: diversions of 3 and 1 from a
                // total of 10 give 0.4, leaving 0.6 of each. SystemTotalFlow itself is left for
                // the caller to reduce.
                aSnode.SystemDWFlow = aSnode.SystemDWFlow * 
                    (1 - aSnode.DiversionOutRat);
                aSnode.SystemWWFlow = aSnode.SystemWWFlow * 
                    (1 - aSnode.DiversionOutRat);
                aSnode.SystemKnownFlow =aSnode.SystemKnownFlow * 
                    (1 - aSnode.DiversionOutRat);
                aSnode.SystemPumpedFlow = aSnode.SystemPumpedFlow * 
                    (1 - aSnode.DiversionOutRat);

                aSnode.SystemTotalUnitFlow = aSnode.SystemTotalUnitFlow *
                    (1 - aSnode.DiversionOutRat);
                aSnode.SystemTotalInfiltration = aSnode.SystemTotalInfiltration *
                    (1 - aSnode.DiversionOutRat);
                aSnode.SystemPopulation = aSnode.SystemPopulation *
                    (1 - aSnode.DiversionOutRat);
                aSnode.SystemAdjustedPopulation = aSnode.SystemAdjustedPopulation *
                    (1 - aSnode.DiversionOutRat);

            }//if divOut

            // --------------------------------------------------------------
            // Diversion In calculation

            if (aSnode.HasDiversionIn & calculationType == 0)
            {
                // Each incoming diversion adds its step value and fixed value; a missing EPS
                // series is created zeroed with the full series length.
                for (int i = 0; i < noDivInNode; i++)
                {
                    int divIndex =(int) aSnode.DiversionInIndex[i];
                    GVFDiversion abc = (GVFDiversion) aDiversionList[divIndex];

                    if (abc.EPSFlow == null)
                    {
						int iSize =(int) (aNetwork.CalcOption.CalDurationTime  /
							aNetwork.CalcOption.HydrologyTimeStep) + 1;
                        abc.EPSFlow 		= new Double[iSize];
                    }

                    aSnode.DiversionFlowIn += abc.EPSFlow[timeIndex];// A)
                    aSnode.DiversionFlowInFixed += abc.EPSFixedFlow[timeIndex];

                    // Flow from diversions belonging to another outfall is also tracked in
                    // DivFlowFromOther.
                    if (m_FallID != abc.NetOutID)
                    {
                        aSnode.DivFlowFromOther += aSnode.DiversionFlowIn;// B)
                    }

                    // The steady components stored by the diversion-out calculation are added to
                    // this node's totals.
                    aSnode.SystemDWFlow += abc.DWFlow;
                    aSnode.SystemWWFlow += abc.WWFlow;
                    aSnode.SystemKnownFlow += abc.FixedKnownFlow;
                    aSnode.SystemPumpedFlow += abc.PumpFlow;
                    aSnode.SystemTotalInfiltration += abc.Infiltration;
                    aSnode.SystemPopulation += abc.Population;
                    if ((abc.UnitBaseFlow != null) && (aCalOpt.SewerRunMode == SewerRunMode.Steady))
                    {
                        for (int j = 0; j < abc.UnitBaseFlow.Length; j++)
                        {
                            aSnode.SystemUnitBaseFlow[j] += abc.UnitBaseFlow[j];
                            aSnode.SystemUnitCount[j] += abc.UnitCount[j];

                        }
                    }

                }
            }
        }//SetDiversion

        #endregion
        /// <summary>
        /// Clears the accumulated totals of nodes and routed outfalls that belong to
        /// CurrentOutfallID, the id held in the calculation options rather than m_FallID. Outfall
        /// Lost[3] and Lost[4] are not cleared here.
        /// </summary>
        public void ResetSewerNode()
        {
            // Sewer node and manhole lists are read at the same index, so they must be aligned;
            // the manhole's outfall id selects which nodes are cleared.
            for (int i = 0; i < aSewernodeList.Count; i++)
            {
                GVFSewerNode aSnode = (GVFSewerNode) aSewernodeList[i];
                GVFManhole aNode = (GVFManhole) aNodeList[i];

                if (aNode.OutfallID == aCalOpt.CurrentOutfallID)
                {

                    aSnode.SystemDWFlow = 0;
                    aSnode.SystemWWFlow = 0;
                    aSnode.SystemKnownFlow = 0;	

                    aSnode.SystemServiceArea = 0;
                    aSnode.SystemPopulation = 0;
                    aSnode.SystemTotalFlow = 0;
                    aSnode.SystemInfiltration = 0;
                    aSnode.SystemAdditionalInfiltration = 0;
                    aSnode.SystemTotalInfiltration = 0;
                    aSnode.SystemPumpedFlow = 0;
                    // EPS series are zeroed in place rather than reallocated, keeping the arrays
                    // created by earlier passes.
                    if (aSnode.EPSFixedFlow != null)
                        for (int j = 0; j < aCalOpt.NumHydrographPoints;j++)
                        {
                            aSnode.EPSFixedFlow[j] = 0;


                        }
                    if (aCalOpt.NumUnitLoad > 0)
                        for (int j = 0; j < aCalOpt.NumUnitLoad; j++)
                        {
                            aSnode.SystemUnitCount[j] = 0;
                            aSnode.SystemUnitBaseFlow[j] = 0;

                        }
                    if ((aCalOpt.SewerRunMode == SewerRunMode.EPS) 
                        && (aSnode.EPSSystemFlow != null))
                    {
                        for (int j = 0; j < aCalOpt.NumHydrographPoints; j++) 
                        {
                            aSnode.EPSSystemFlow[j] = 0;

                        }

                    }

                }
            }

            for (int i = 0; i < aFallList.Count; i++)
            {
                GVFBoundary aFall = (GVFBoundary) aFallList[i];
                // Only outfalls already marked routed are cleared, and their series are zeroed in
                // EPS mode.
                if ((aFall.HmiID == aCalOpt.CurrentOutfallID) && aFall.IsRouted)
                {
                    aFall.System[0] = 0;
                    aFall.System[1] = 0;
                    aFall.System[2] = 0;
                    aFall.System[3] = 0;
                    aFall.System[4] = 0;
                    aFall.System[5] = 0;
                    aFall.System[6] = 0;
                    aFall.System[7] = 0;
                    aFall.Lost[0] = 0;
                    aFall.Lost[1] = 0;
                    aFall.Lost[2] = 0;
                    aFall.Lost[5] = 0;
                    aFall.Discharge = 0;
                    aFall.EPSFixedFlow = 0;
                    aFall.LocalInflowVolume = 0;

                    if (aCalOpt.NumUnitLoad > 0)
                    {
                        for (int j = 0; j < aCalOpt.NumUnitLoad; j++)
                        {
                            aFall.SystemUnitBaseFlow[j] = 0;
                            aFall.SystemUnitCount[j] = 0;

                        }
                    }
                    if (aCalOpt.SewerRunMode == SewerRunMode.EPS)
                    {
                        for (int j = 0; j < aCalOpt.NumHydrographPoints; j++)
                        {
                            aFall.EPSFlow[j] = 0;

                        }

                    }
                }
            }
        }
        /// <summary>
        /// Sets m_FallIndex to the position of the outfall whose HmiID is m_FallID, the last match
        /// if several, or -1 if none.
        /// </summary>
        public void FindFallIndex()
        {
            m_FallIndex = -1;
            for (int i = 0; i < aFallList.Count; i++)
            {
                GVFBoundary bound = (GVFBoundary) aFallList[i];
                if (bound.HmiID == m_FallID)
                {
                    m_FallIndex = i;
                }

            }
        }


        /// <summary>
        /// Adds the flows of diversions that discharge straight into the outfall at m_FallIndex.
        /// The routing loops rewrite that index when a branch ends at an outfall, so here it holds
        /// the last outfall position reached, or FindFallIndex's result otherwise; it must not be
        /// -1, which the list indexer rejects.
        /// </summary>
        public void AddDiversionFlowToFall()
        {
            if (aCalOpt.SewerRunMode == SewerRunMode.Steady)
            {
                GVFBoundary aFall = (GVFBoundary) aFallList[m_FallIndex];
                for (int i = 0; i < aDiversionList.Count; i++)
                {
                    aDiversion = (GVFDiversion) aDiversionList[i];
                    if (aDiversion.DnstreamNodeID == aFall.HmiID)
                    {
                        aFall.Discharge = aFall.Discharge + aDiversion.Flow;
                        aFall.System[0] += aDiversion.DWFlow;
                        aFall.System[1] += aDiversion.WWFlow;
                        aFall.System[2] += aDiversion.FixedKnownFlow;
                        aFall.System[3] += aDiversion.PumpFlow;
                        aFall.Lost[0] += aDiversion.Population;

                        // Lost[3] collects diversion flow whose net outfall is the current one,
                        // and Lost[4] collects diversion flow from other outfalls.
                        if (m_FallID == aDiversion.NetOutID)
                        {
                            aFall.Lost[3] += aDiversion.Flow;
                        }
                        if (m_FallID != aDiversion.NetOutID)
                        {
                            aFall.Lost[4] += aDiversion.Flow;
                        }

                        if (aCalOpt.NumUnitLoad > 0)
                        {
                            for (int j = 0; j < aCalOpt.NumUnitLoad; j++)
                            {
                                aFall.SystemUnitBaseFlow[j] = aFall.SystemUnitBaseFlow[j] + aDiversion.UnitBaseFlow[j];
                                aFall.SystemUnitCount[j] = aFall.SystemUnitCount[j] + aDiversion.UnitCount[j];

                            }
                        }

                    }
                }
            }
            else
            {
                // EPS mode adds only the diversion series, step by step.
                GVFBoundary aFall = (GVFBoundary) aFallList[m_FallIndex];
                for (int i = 0; i < aDiversionList.Count; i++)
                {
                    GVFDiversion aDiversion = (GVFDiversion)aDiversionList[i];
                    if (aDiversion.DnstreamNodeID == aFall.HmiID) {
                        for (int j = 0; j < aCalOpt.NumHydrographPoints; j++)
                        {
                            aFall.EPSFlow[j] += aDiversion.EPSFlow[j];
                        }


                    }


                }

            }
        }
        /// <summary>
        /// Adds the pumped components on top of the node's system totals; total infiltration
        /// receives both pumped infiltration parts.
        /// </summary>
        public void AddPumpFlow(GVFSewerNode aSnode)
        {
            aSnode.SystemDWFlow =aSnode.SystemDWFlow +aSnode.PumpedDWFlow;
            aSnode.SystemWWFlow = aSnode.SystemWWFlow + aSnode.PumpedWWFlow;
            aSnode.SystemKnownFlow = aSnode.SystemKnownFlow + aSnode.PumpedKnownFlow;
            aSnode.SystemPumpedFlow = aSnode.SystemPumpedFlow + aSnode.PumpedFlow;
            aSnode.SystemInfiltration = aSnode.SystemInfiltration + aSnode.PumpedInfiltration;
            aSnode.SystemAdditionalInfiltration = aSnode.SystemAdditionalInfiltration + aSnode.PumpedAdditionalInfiltration;
            aSnode.SystemTotalInfiltration = aSnode.SystemTotalInfiltration + aSnode.PumpedAdditionalInfiltration+aSnode.PumpedInfiltration;

        }

        /// <summary>
        /// Routes the node's series through its pond using the field aNode rather than a parameter,
        /// so it must be called while aNode is the manhole of aSnode, as EPSRouting does. The
        /// node's series becomes the pond inflow, and outflow, volume, level and control elevation
        /// are stored from the result.
        /// </summary>
        public void setPondRouting(GVFSewerNode aSnode)
        {
            aSnode.PondInFlow = aSnode.EPSSystemFlow;

            IPondRouteResults res = aNetwork.PondRouteCalculator.Calculate(
                aNode.HmiID, aSnode.PondInFlow, aCalOpt.HydrologyTimeStep,
                aCalOpt.CalDurationTime, aNode.InitialRENDATIA);

            aSnode.PondOutFlow = res.Outflow;
            aNode.PondVolume = res.Volume;
            aNode.PondRENDATIA = res.Elevation;
            double controlVariable = res.ControlInvert;
            double hasControlVariable = res.HasControlStructure;
            aNode.ComputedPondOutletStructureElevation = controlVariable;

        }


        /// <summary>
        /// Copies each diversion's flow onto the pipe it feeds, skipping diversions whose PipeIndex
        /// is -1.
        /// </summary>
        public void SetDiversionPipeFlow()
        {
         
            foreach (GVFDiversion abc in aDiversionList)
            {
				if (abc.PipeIndex != -1)
				{
					GVFConduit curFac = (GVFConduit) aPipeList[abc.PipeIndex];
					curFac.Discharge = abc.Flow;
					curFac.SystemFlow = abc.Flow;
					
					// In EPS mode the pipe's series are created if missing and both ends take the
					// diversion series; Discharge and SystemFlow end up holding the last step's
					// value.
					if (aCalOpt.SewerRunMode == SewerRunMode.EPS)
					{
						if (curFac.EPSFlowUp == null)
						{
							curFac.EPSFlowUp = new double[aCalOpt.NumHydrographPoints];
							curFac.EPSFlowDn = new double[aCalOpt.NumHydrographPoints];
							curFac.EPSFixedFlow = new double[aCalOpt.NumHydrographPoints];

						}
						for (int i = 0; i < aCalOpt.NumHydrographPoints; i++)
						{
							curFac.EPSFlowUp[i] = abc.EPSFlow[i];
							curFac.EPSFlowDn[i] = abc.EPSFlow[i];
							curFac.Discharge   = abc.EPSFlow[i];
							curFac.SystemFlow = abc.EPSFlow[i];
						}


					}

				}


            }
            
        }
    }

}
