/*
 * Serializes a solved gravity sewer network into one binary stream through m_BinaryWriter, using
 * either a steady-state layout or an extended-period (EPS) layout chosen by aCalOpt.SewerRunMode.
 * SewerWriter is called in phases chosen by bWcontrol. Phase 1 writes the header, element IDs and
 * static link data. Phase 2 writes computed results, once for a steady run or once per reporting
 * time in an EPS run. Phase 3 writes maxima, an offset table and a closing marker, then closes the
 * writer. Stream positions saved in m_OffSet and m_OffSetLongDynamicTimes are written out in phase
 * 3, so the phases must run 1, 2, 3 on the same writer, and each block holds one value per element
 * in list order, as many as the header's counts.
 */
using System;
using System.Diagnostics;

namespace Syrofen.Calculations.GVFSolver
{
    public partial class GVFResultsReader
    {

        /// <summary>
        /// bWcontrol selects the phase: 1, 2 or 3. Any other value falls to a default branch that
        /// writes nothing, though the writer is still created if it was missing. aCalOpt selects
        /// the layout and, for EPS runs, supplies the reporting-time counts, the hydrograph start
        /// index, the current run time and the snapshot counter. Every phase appends to the same
        /// writer, and only phase 3 closes it, so phase 3 must be the last call on an instance.
        /// </summary>
        public void SewerWriter(int bWcontrol, GVFCalOptions aCalOpt)
        {
            // The writer is created lazily on the first call. While m_BinaryWriter stays non-null,
            // later calls append to the same writer rather than starting a new one, which is how
            // the separate phases build a single stream.
            if ( m_BinaryWriter == null )
            {

                InitializeWriter();
            }

            // Typed locals that each loop re-points at the current element. Every list entry is
            // cast to the type its loop expects, so a list holding an object of another type
            // throws InvalidCastException at the cast.
            GVFManhole aManhole;
            GVFConduit aConduit;
            GVFBoundary anOutfall;
            GVFSewerNode aSewerNode;
            GVFPressureNodeResults aPressure;
            GVFDiversion aDiversion;

            // Scratch values shared by many loops in both layouts. IntData also carries the 1000
            // marker written at the start of the header and again as the last int of the stream.
            double FloatData = 0.0;
            int IntData = 0;

            // Layout versions are assigned on every call before either branch uses them: 1016 goes
            // into the steady header and 2016 into the EPS header.
            m_versionNoSewerSSWriter = 1016; 
            m_versionNoSewerEPSWriter = 2016;   

            // A steady run produces one result snapshot plus maxima. Every other SewerRunMode
            // value takes the else branch and its time-series layout.
            if (aCalOpt.SewerRunMode == SewerRunMode.Steady)
            {
                switch (bWcontrol)
                {
                    case 1:

                        // 1000 opens the header. Phase 3 writes the same value as the final int,
                        // so a stream carries this marker at both ends.
                        IntData = 1000;

                        m_BinaryWriter.Write(IntData);
                        m_BinaryWriter.Write(m_versionNoSewerSSWriter);

                        // The steady header writes 0 in the report-level slot, and the EPS header
                        // writes 1 in the same place, right after the version number.
                        m_BinaryWriter.Write(0); //RptLevel

                        // Six counts in a fixed order: conduits, manholes, outfalls, pressure
                        // nodes, diversions, lateral links. Every later block is sized by one of
                        // them, so each count must match the number of values its loops write, or
                        // every following value is misread.
                        m_BinaryWriter.Write(m_NumConduit);
                        m_BinaryWriter.Write(m_NumManhole);
                        m_BinaryWriter.Write(m_NumOutfalls);
                        m_BinaryWriter.Write(m_NumPressureNodes);
                        m_BinaryWriter.Write(m_NumDiversion);
                        m_BinaryWriter.Write(m_NumLateralLinks);

                        // ID blocks come first, in the same element order that every later block
                        // uses, so position k in any conduit block belongs to the k-th conduit ID
                        // written here. Loops run 1..N and read index N-1, so a count larger than
                        // its list throws an out-of-range exception from the indexer.
                        for (int c = 1; c <= m_NumConduit; ++c)  // Id (conduit)
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            m_BinaryWriter.Write(aConduit.HmiID);

                        }

                        // Manhole IDs come from m_NodeList. Later result blocks read
                        // m_SewerNodeList at the same index, so the two lists must line up entry
                        // for entry.
                        for (int m = 1; m <= m_NumManhole; ++m) // Id (manhole)
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write(aManhole.HmiID);

                        }

                        // Outfall IDs in m_OutfallList order, which the outfall result blocks in
                        // phase 2 follow.
                        for (int m = 1; m <= m_NumOutfalls; ++m)        // Id (Outfall)
                        {
                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                            m_BinaryWriter.Write(anOutfall.HmiID);

                        }

                        // Pressure-node IDs come from the pressure result list, whose entries also
                        // feed the population and load blocks in phase 2.
                        for (int m = 1; m <= m_NumPressureNodes; ++m) // Id (pressure nodes)
                        {
                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];
                            m_BinaryWriter.Write(aPressure.HmiID);

                        }

                        // The diversion and lateral-link ID blocks exist only when their counts
                        // are positive. With a count of zero nothing is written, and the matching
                        // result blocks in phase 2 are omitted the same way.
                        if (m_NumDiversion > 0)
                        {
                            for (int m = 1; m <= m_NumDiversion; ++m) // Id (diversion)
                            {
                                aDiversion = (GVFDiversion)m_DiversionList[m - 1];
                                m_BinaryWriter.Write(aDiversion.HmiID);

                            }
                        }

                         if ( m_NumLateralLinks > 0 )
                         {
                             for (int m = 1; m <= m_NumLateralLinks; ++m) // Id (lateral link)
                             {
                                 GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];
                                 m_BinaryWriter.Write(aLateral.HmiID);
                             }
                         }

                        // Full-flow capacity from ComputeFullDischarge, narrowed from double to
                        // float like every real value in the stream. This call is not wrapped, so
                        // an exception here stops the whole write.
                        for (int c = 1; c <= m_NumConduit; ++c) // E Link_Qfull
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            float temp = (float)aConduit.ConduitSection.ComputeFullDischarge();

                            m_BinaryWriter.Write(temp);

                        }

                        // ComputeMaxDischarge is wrapped: any exception becomes NaN for that
                        // conduit. One failing section still yields exactly one value, and the
                        // following blocks stay aligned.
                        for (int c = 1; c <= m_NumConduit; ++c) // E Link_maxQ
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            float temp = float.NaN;

                            try
                            {
                                temp = (float)(aConduit).ConduitSection.ComputeMaxDischarge();
                            }
                            catch
                            {
                                temp = float.NaN;
                            }

                            m_BinaryWriter.Write(temp);

                        }

                        // Upstream node ID for each conduit. A diversion conduit supplies its own
                        // StartNodeID. Any other conduit holds UpNodeIndex into m_NodeList, and
                        // that node's HmiID is written. The up index is not range-checked, so it
                        // must be a valid m_NodeList index.
                        for (int c = 1; c <= m_NumConduit; ++c) // ID (up node-manhole)
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            int manid = 0;

                            if ( aConduit.IsDiversion )
                            {
                                manid = aConduit.StartNodeID;     
                            }
                            else
                            {
                                int upnodeind = aConduit.UpNodeIndex;
                                aManhole = (GVFManhole)m_NodeList[upnodeind];

                                manid = aManhole.HmiID;                                
                            }

                            m_BinaryWriter.Write(manid);

                        }

                        // Downstream node ID. Diversions use StopNodeID. For other conduits, an
                        // index past the end of m_NodeList writes 0 instead of throwing. For
                        // example, with 10 nodes, DownNodeIndex 10 writes 0, while 9 writes the
                        // tenth node's HmiID.
                        for (int c = 1; c <= m_NumConduit; ++c) // ID (down node-manhole)
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            int downnodeind = aConduit.DownNodeIndex;

                            int manid;
                            
                            if (aConduit.IsDiversion)
                            {
                                manid = aConduit.StopNodeID;
                            }
                            else
                            {
                                if (downnodeind > m_NodeList.Count - 1)
                                {
                                    manid = 0;
                                }
                                else
                                {
                                    aManhole = (GVFManhole)m_NodeList[downnodeind];

                                    manid = aManhole.HmiID;
                                
                                }

                            }

                            m_BinaryWriter.Write(manid);

                        }

                        // The per-conduit OutfallID and BranchNo are written as two separate
                        // blocks, each through the writer overload that matches the property's
                        // declared type.
                        for (int c = 1; c <= m_NumConduit; ++c)  // ID (Outfall)
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            m_BinaryWriter.Write(aConduit.OutfallID);

                        }

                        for (int c = 1; c <= m_NumConduit; ++c)  // Branch number
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            m_BinaryWriter.Write(aConduit.BranchNo);

                        }

                        // Bend angle for each conduit, narrowed to float.
                        for (int c = 1; c <= m_NumConduit; ++c) // bend angle
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            float bendangle = (float)aConduit.BendAngle;

                            m_BinaryWriter.Write(bendangle);

                        }

                        // StartStopReversed is stored as a four-byte int flag, 1 when set and 0
                        // otherwise, not as a one-byte bool.
                        for (int c = 1; c <= m_NumConduit; ++c) // E Link_Direction
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            IntData = 0;
                            if (aConduit.StartStopReversed)
                            {
                                IntData = 1;
                            }

                            m_BinaryWriter.Write(IntData);

                        }

                        // Each manhole's OutfallID, then in the next block its BranchNo, both in
                        // m_NodeList order.
                        for (int m = 1; m <= m_NumManhole; ++m) // over flow flow
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            
                            m_BinaryWriter.Write(aManhole.OutfallID);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // over flow branch
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            
                            m_BinaryWriter.Write(aManhole.BranchNo);
                        }


                         // Lateral-link upstream IDs follow the same rule as conduits: StartNodeID
                         // for diversions, otherwise the HmiID of the m_NodeList entry at
                         // UpNodeIndex, with no range check.
                         for (int m = 1; m <= m_NumLateralLinks; ++m) // ID (up node-manhole)
                         {
                             GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];

                             int manid = 0;

                             if (aLateral.IsDiversion)
                             {
                                 manid = aLateral.StartNodeID;
                             }
                             else
                             {
                                 int upnodeind = aLateral.UpNodeIndex;
                                 aManhole = (GVFManhole)m_NodeList[upnodeind];

                                 manid = aManhole.HmiID;
                             }

                             m_BinaryWriter.Write(manid);

                         }

                         // Lateral-link downstream IDs. As with conduits, a non-diversion index
                         // past the end of m_NodeList writes 0.
                         for (int m = 1; m <= m_NumLateralLinks; ++m) // ID (down node-manhole)
                         {
                             GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];


                             int downnodeind = aLateral.DownNodeIndex;

                             int manid;
                             
                             if (aLateral.IsDiversion)
                             {
                                 manid = aLateral.StopNodeID;
                             }
                             else
                             {
                                 if ( downnodeind > m_NodeList.Count - 1 )
                                 {
                                     manid = 0;
                                 }
                                 else
                                 {
                                    aManhole = (GVFManhole)m_NodeList[downnodeind];

                                    manid = aManhole.HmiID;
                                 }
                             }

                             m_BinaryWriter.Write(manid);

                         }


                        break;
                    case 2:


                        // The stream length before any result is written becomes m_OffSet[0], the
                        // start of the result section. Phase 3 writes it into the trailer so a
                        // reader can seek straight here. It must be read before the first write in
                        // this phase to point at the first result byte.
                        m_OffSet[0] = m_BinaryWriter.BaseStream.Length;

                        IntData = 0;
                        // The ResultsExtendedDay slot is written as int 0 in the steady layout.
                        m_BinaryWriter.Write(IntData); // ResultsExtendedDay

                        // Manhole result blocks follow in m_NodeList order, one float per manhole
                        // each. The first is DepthIn, then DepthOut.
                        for (int m = 1; m <= m_NumManhole; ++m) // pH. (manhole depth)
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.DepthIn);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // pH. (manhole depthout)
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.DepthOut);

                        }

                        // RENDATIAIn, followed in the next block by ComputedElevation, both as
                        // floats per manhole.
                        for (int m = 1; m <= m_NumManhole; ++m) // pH. (manhole elevation)
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write((float)aManhole.RENDATIAIn);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // pH. (manhole computed elevation)
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write((float)aManhole.ComputedElevation);

                        }

                        // Velocity in: a manhole whose HeadLossType equals the integer value of
                        // StructureHeadlossMethod.HEC22_ThirdEdition writes LossGovVelocityIn.
                        // Every other head-loss method writes VelocityIn.
                        for (int m = 1; m <= m_NumManhole; ++m) // pH. velocity (manhole velocity)
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            FloatData = aManhole.VelocityIn;
                            if ( aManhole.HeadLossType == (int)StructureHeadlossMethod.HEC22_ThirdEdition )
                            {
                                FloatData = aManhole.LossGovVelocityIn;
                            }
                            

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        // VelocityOut, then in the next block HeadLossInFeet, both per manhole.
                        for (int m = 1; m <= m_NumManhole; ++m) // pH. velocity out
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.VelocityOut);

                        }


                        for (int m = 1; m <= m_NumManhole; ++m) // pH. HeadLoss
                        {
                           

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.HeadLossInFeet);

                        }

                        // From here on most manhole blocks read loading data from m_SewerNodeList
                        // at the same index used for m_NodeList. This block writes each node's
                        // DiversionFlowOut.
                        for (int m = 1; m <= m_NumManhole; ++m) // Diversion Flow
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)aSewerNode.DiversionFlowOut);

                        }

                        // This slot and the next write NaN and 0 respectively for every manhole,
                        // with no node data involved. Both still write exactly one value per
                        // manhole, so every later block keeps its position.
                        for (int m = 1; m <= m_NumManhole; ++m) // Pumped Flow Pond
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write(float.NaN);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Pumped Volume Pond
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write(0.0f);

                        }

                        // SystemDiversionFlowIn per node, followed by the node's stored
                        // InFlowVolume.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)aSewerNode.SystemDiversionFlowIn);

                        }


                        for (int m = 1; m <= m_NumManhole; ++m) // Local In flow
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.InFlowVolume);

                        }


                        // Diversion inflow excluding the part from other sources. For example,
                        // DiversionFlowIn 1.5 with DivFlowFromOther 0.4 writes 1.1.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             FloatData = aSewerNode.DiversionFlowIn - aSewerNode.DivFlowFromOther;

                             m_BinaryWriter.Write((float)FloatData);

                        }

                        // SystemTotalFlow per node, as float.
                        for (int m = 1; m <= m_NumManhole; ++m) // System Inflow
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)aSewerNode.SystemTotalFlow);

                        }

                        // DiversionOutRat scaled by 100, so a ratio of 0.35 is written as 35.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)(aSewerNode.DiversionOutRat * 100.0));

                        }

                        // The node's PumpedFlow, followed by the manhole's SpecificEnergyIn and
                        // SpecificEnergyOut blocks.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {
                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)aSewerNode.PumpedFlow);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Specific Energy.IN
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.SpecificEnergyIn);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Specific Energy.OUT
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.SpecificEnergyOut);

                        }

                        // Population, AdjustedPopulation and ServiceArea per node, each narrowed
                        // to float.
                        for (int m = 1; m <= m_NumManhole; ++m) // Population
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)aSewerNode.Population);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // AdjustedPopulation
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.AdjustedPopulation);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // ServiceArea
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)aSewerNode.ServiceArea);

                        }

                        // BaseLoad is SystemDWFlow plus LocalUnitFlow. For example, 0.6 plus 0.15
                        // writes 0.75.
                        for (int m = 1; m <= m_NumManhole; ++m) // BaseLoad
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)(aSewerNode.SystemDWFlow + aSewerNode.LocalUnitFlow));

                        }

                        // SystemAdditionalInfiltration, then SystemAdjustedPopulation, in
                        // consecutive blocks.
                        for (int m = 1; m <= m_NumManhole; ++m) // AdditionalInFiltration
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.SystemAdditionalInfiltration);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Adjusted population.
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.SystemAdjustedPopulation);

                        }

                        // Infiltration other than the additional part. For example,
                        // SystemTotalInfiltration 0.8 minus SystemAdditionalInfiltration 0.3
                        // writes 0.5.
                        for (int m = 1; m <= m_NumManhole; ++m) // ExtraNormalInflow
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)(aSewerNode.SystemTotalInfiltration - aSewerNode.SystemAdditionalInfiltration) );

                        }

                        // Flow is SystemWWFlow plus SystemDWFlow. For example, 1.2 plus 0.6 writes
                        // 1.8.
                        for (int m = 1; m <= m_NumManhole; ++m) // Flow
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)(aSewerNode.SystemWWFlow + aSewerNode.SystemDWFlow));

                        }

                        // Five consecutive system-total blocks follow, one value per node each:
                        // known flow, population, service area, total infiltration and pumped
                        // flow.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)aSewerNode.SystemKnownFlow);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)aSewerNode.SystemPopulation);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.SystemServiceArea);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.SystemTotalInfiltration);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.SystemPumpedFlow);

                        }

                        // DiversionFlowIn as stored, without the DivFlowFromOther subtraction used
                        // in the earlier block.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)aSewerNode.DiversionFlowIn);

                        }

                        // SystemTotalFlow plus DiversionFlowOut. For example, 3.0 plus 0.5 writes
                        // 3.5.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            m_BinaryWriter.Write((float)(aSewerNode.SystemTotalFlow + aSewerNode.DiversionFlowOut));

                        }

                        // Ponds take TotalFlow from the manhole object, and all other nodes take
                        // it from the sewer node. This block reads both parallel lists at the same
                        // index in one iteration.
                        for (int m = 1; m <= m_NumManhole; ++m) // QPrevious
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aSewerNode.TotalFlow;

                            if (aSewerNode.IsPond)
                            {
                                FloatData = aManhole.TotalFlow;
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Qi
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)FloatData);



                        }

                        // SystemDWFlow plus SystemTotalUnitFlow per node, followed by SystemWWFlow
                        // alone.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                            m_BinaryWriter.Write((float)(aSewerNode.SystemDWFlow + aSewerNode.SystemTotalUnitFlow));

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aSewerNode = (GVFSewerNode)m_SewerNodeList[m - 1];

                             m_BinaryWriter.Write((float)aSewerNode.SystemWWFlow);

                        }

                        // Station is cast to int, which truncates toward zero: 1234.9 writes 1234
                        // and -0.5 writes 0.
                        for (int m = 1; m <= m_NumManhole; ++m) // Station
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            IntData = (int)aManhole.Station;
                            m_BinaryWriter.Write(IntData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // PipeInIn1
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            if ( aManhole.NumPipeIn >= 1 )
                            {
                                if ( m_ConduitList.Count >= 1 )
                                {
                                    aConduit = (GVFConduit)m_AllPipeList[0];
                                    FloatData = aConduit.StopInvertElevation;
                                }
                                else
                                {
                                    FloatData = double.NaN;                            
                                }
                            }

                             m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // PipeInIn2
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            if ( aManhole.NumPipeIn >= 2 )
                            {
                                if ( m_ConduitList.Count >= 2 )
                                {
                                    aConduit = (GVFConduit)m_AllPipeList[1];
                                    FloatData = aConduit.StopInvertElevation;
                                }
                                else
                                {
                                    FloatData = double.NaN;                            
                                }
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // PipeInIn3
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            if ( aManhole.NumPipeIn >= 3 )
                            {
                                if ( m_ConduitList.Count >= 3 )
                                {
                                    aConduit = (GVFConduit)m_AllPipeList[2];
                                    FloatData = aConduit.StopInvertElevation;
                                }
                                else
                                {
                                    FloatData = double.NaN;                            
                                }
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // PipeInIn4
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            if ( aManhole.NumPipeIn >= 4 )
                            {
                                if ( m_ConduitList.Count >= 4 )
                                {
                                    aConduit = (GVFConduit)m_AllPipeList[3];
                                    FloatData = aConduit.StopInvertElevation;
                                }
                                else
                                {
                                    FloatData = double.NaN;                            
                                }
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // PipeInIn5
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            if ( aManhole.NumPipeIn >= 5 )
                            {
                                if ( m_ConduitList.Count >= 5 )
                                {
                                    aConduit = (GVFConduit)m_AllPipeList[4];
                                    FloatData = aConduit.StopInvertElevation;
                                }
                                else
                                {
                                    FloatData = double.NaN;                            
                                }
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        // The manhole's OutInvertElevation, one float per manhole.
                        for (int m = 1; m <= m_NumManhole; ++m) // ManholeOutletIn1
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.OutInvertElevation;

                             m_BinaryWriter.Write((float)FloatData); 

                        }

                        // Current and ever overflow states, NodeVolume, then current and ever
                        // surcharge states. Each state goes through the writer overload for its
                        // declared type; a bool would take one byte, unlike the int flags used
                        // elsewhere.
                        for (int m = 1; m <= m_NumManhole; ++m) // Overflowed
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.IsOverflowed);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // EverOverflowed
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.IsEverOverflowed);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // NodeVolume
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.NodeVolume);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Surcharged
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write(aManhole.IsSurcharged);  

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // EverSurcharged
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write(aManhole.IsEverSurcharged); 

                        }

                        // EntranceLossControlType as its int value, then EntranceLossInFeet as a
                        // float.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((int)aManhole.EntranceLossControlType); 

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.EntranceLossInFeet); 

                        }

                        // HasPlungingInflow as a 0/1 int followed by its loss block. The
                        // angled-inflow pair after it uses the same flag-then-loss pattern, and
                        // IntData is reset for each manhole so a set flag never carries over.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            IntData = 0;
                            if (aManhole.HasPlungingInflow)
                            {
                                IntData = 1;
                            }
                            m_BinaryWriter.Write(IntData);

                        }


                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.PlungingInflowLossInFeet);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            IntData = 0;
                            if (aManhole.HasAngledInflow)
                            {
                                IntData = 1;
                            }
                            m_BinaryWriter.Write(IntData);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.AngledInflowLossInFeet);

                        }

                        // Benching coefficient and benching loss, then the two HEC-22
                        // third-edition structure-loss totals, one float per manhole each.
                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.BenchingInterpolatedCoefficient);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.BenchingLossInFeet);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.TotalHEC223rd_AdditionalStructureLosses);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m)
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.TotalHEC223rd_StructureLoss);

                        }

                        // AASHTOResults runs at this fixed point, after the manhole blocks and
                        // before the outfall blocks. Anything it adds to the stream sits at this
                        // position in the layout.
                        AASHTOResults();

                        // Outfall blocks follow in m_OutfallList order, starting with depth above
                        // the invert.
                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.Hydraulic Grade In Feet
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                            // Outfall depth is RENDATIA minus invert, floored at 0. For example, RENDATIA
                            // 100.2 with invert 100.5 writes 0.
                            FloatData = anOutfall.HydraulicGradeLine - anOutfall.Invert;
                            if (FloatData < 0.0)
                            {
                                FloatData = 0.0;
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        // The outfall level block writes HydraulicGradeLine, raised to the invert
                        // when it falls below it.
                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.RENDATIA
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                            FloatData = anOutfall.HydraulicGradeLine;
                            // The outfall RENDATIA is never written below the invert.
                            if ( FloatData < anOutfall.Invert )
                            {
                                FloatData = anOutfall.Invert;
                            }

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        // WSEL applies the same floor at the invert as the block before it, so
                        // both blocks carry the same numbers.
                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.WSEL
                        {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = anOutfall.HydraulicGradeLine;
                             if ( FloatData < anOutfall.Invert )
                             {
                                 FloatData = anOutfall.Invert;
                             }

                             m_BinaryWriter.Write((float)FloatData);

                          }

                         // Total inflow is Discharge plus the first LocalInflow entry, when
                         // LocalInflow exists. For example, Discharge 4.0 with LocalInflow[0] 0.5
                         // writes 4.5, and a null LocalInflow writes Discharge alone.
                         for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.Inflow
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.LocalInflow != null )
                             {
                                 FloatData = (double)(anOutfall.LocalInflow[0]);
                             }

                             m_BinaryWriter.Write((float)(anOutfall.Discharge + FloatData));
                          }

                         // Local inflow alone: LocalInflow[0], or 0 when the array is null.
                         for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.InflowLocal
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.LocalInflow != null )
                             {
                                 FloatData = (double)(anOutfall.LocalInflow[0]);
                             }

                            m_BinaryWriter.Write((float)FloatData);
                          }


                         // The outfall structure blocks read fixed positions of the Lost and
                         // System arrays, up to Lost[5] and System[7], so both must have entries
                         // at every index used or the read throws. The trailing label on each loop
                         // names the slot being filled.
                         for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.FlapGateDiameter
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Lost[3]);
                          }

                         for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.FixedStage
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Discharge);
                          }

                         // Orifice diameter and orifice coefficient slots are written as 0 for
                         // every outfall.
                         for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.OrificeDiameter
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write(0.0f);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.OrificeCoefficeint
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write(0.0f);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.WeirHeight
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Lost[4]);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.WeirWidth
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[1]);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Oulet.TailWaterInput
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Lost[3]);
                           }

                        // Upstream-pipe invert slots. Slot k reads UpPipeIndex[k], so slot 1 uses
                        // the second entry, and it writes 0 when the list has no entry at that
                        // position. The entry indexes m_AllPipeList. For example, UpPipeIndex {7,
                        // 3} fills slot 1 with pipe 3's StopInvertElevation and slots 2 through 5
                        // with 0.
                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.PipeInidx1
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.UpPipeIndex.Count >= 2 )
                             {
                                 IntData = (int)anOutfall.UpPipeIndex[1];
                                 aConduit = (GVFConduit)m_AllPipeList[IntData];
                                 FloatData = aConduit.StopInvertElevation;
                             }

                             m_BinaryWriter.Write((float)FloatData);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.PipeInidx2
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.UpPipeIndex.Count >= 3 )
                             {
                                 IntData = (int)anOutfall.UpPipeIndex[2];
                                 aConduit = (GVFConduit)m_AllPipeList[IntData];
                                 FloatData = aConduit.StopInvertElevation;
                             }

                             m_BinaryWriter.Write((float)FloatData);
                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.PipeInidx3
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.UpPipeIndex.Count >= 4 )
                             {
                                 IntData = (int)anOutfall.UpPipeIndex[3];
                                 aConduit = (GVFConduit)m_AllPipeList[IntData];
                                 FloatData = aConduit.StopInvertElevation;
                             }

                             m_BinaryWriter.Write((float)FloatData);
                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.PipeInidx4
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.UpPipeIndex.Count >= 5 )
                             {
                                 IntData = (int)anOutfall.UpPipeIndex[4];
                                 aConduit = (GVFConduit)m_AllPipeList[IntData];
                                 FloatData = aConduit.StopInvertElevation;
                             }

                             m_BinaryWriter.Write((float)FloatData);
                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.PipeInidx5
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = 0.0;
                             if ( anOutfall.UpPipeIndex.Count >= 6 )
                             {
                                 IntData = (int)anOutfall.UpPipeIndex[5];
                                 aConduit = (GVFConduit)m_AllPipeList[IntData];
                                 FloatData = aConduit.StopInvertElevation;
                             }

                             m_BinaryWriter.Write((float)FloatData);
                          }


                        // Tailwater elevation, barrel slope, barrel length and number of barrels,
                        // read from System[3], System[0], System[6] and Lost[1].
                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.TailwaterElev
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[3]);
                          }


                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.BarrelSlope
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[0]);
                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.BarrelLength
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[6]);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.TotalNumBarrels
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Lost[1]);
                          }


                        for (int m = 1; m <= m_NumOutfalls; ++m)
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[5]);
                          }


                        // Outlet discharge, barrel head loss from System[2], entrance loss from
                        // Lost[0] and critical height from Lost[2].
                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.Discharge
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Discharge);
                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.BarrelHeadLoss
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[2]);
                           }

                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.EntranceLoss
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Lost[0]);

                          }


                        for (int m = 1; m <= m_NumOutfalls; ++m) // Outlet.CriticalHeight
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.Lost[2]);

                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m)
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[7]);

                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m)
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[3]);

                          }

                        // System[0] plus Lost[5]. For example, 0.02 plus 0.01 writes 0.03.
                        for (int m = 1; m <= m_NumOutfalls; ++m)
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                             FloatData = anOutfall.System[0] + anOutfall.Lost[5];

                             m_BinaryWriter.Write((float)FloatData);

                          }

                        for (int m = 1; m <= m_NumOutfalls; ++m)
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)anOutfall.System[1]);

                          }


                        // Conduit result blocks begin, in m_ConduitList order, with
                        // AverageVelocity.
                        for (int m = 1; m <= m_NumConduit; ++m) // Qvelocity
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             m_BinaryWriter.Write((float)aConduit.AverageVelocity);
                        }

                         // Depths are capped at the section Rise when Rise exceeds 0.01. For
                         // example, Rise 2.0 with DepthIn 2.3 writes 2.0. A Rise of 0.01 or less
                         // leaves the depth as computed.
                         for (int m = 1; m <= m_NumConduit; ++m) // PipeInDepth
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             FloatData = aConduit.DepthIn;
                             if (aConduit.ConduitSection.Rise > 0.01 && FloatData > aConduit.ConduitSection.Rise)
                             {
                                 FloatData = aConduit.ConduitSection.Rise;

                             }
                             m_BinaryWriter.Write((float)FloatData);
                          }

                         for (int m = 1; m <= m_NumConduit; ++m) // PipeOutDepth
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             FloatData = aConduit.DepthOut;
                             if ( aConduit.ConduitSection.Rise > 0.01 && FloatData > aConduit.ConduitSection.Rise )
                             {
                                 FloatData = aConduit.ConduitSection.Rise;

                             }
                             m_BinaryWriter.Write((float)FloatData);
                           }

                         // Surface elevations at each end are invert plus depth. These use the
                         // uncapped depth, so a depth capped in the blocks above still enters
                         // unchanged here.
                         for (int m = 1; m <= m_NumConduit; ++m) // PipeIn
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)(aConduit.StartInvertElevation + aConduit.DepthIn));
                           }

                         for (int m = 1; m <= m_NumConduit; ++m) // PipeOutlet
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)(aConduit.StopInvertElevation + aConduit.DepthOut));
                          }

                         // VelocityIn, then VelocityOut, per conduit.
                         for (int m = 1; m <= m_NumConduit; ++m) // VelocityIn
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.VelocityIn);
                           }

                         for (int m = 1; m <= m_NumConduit; ++m) // VelocityOut
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.VelocityOut);
                         }

                         // Energy at each end is invert plus depth plus velocity head V²/64.348,
                         // and the difference is divided by Length. For example, 100 + 1 +
                         // 16/64.348 ≈ 101.249 in and 99.5 + 1 + 0.249 out over 100 of length
                         // gives 0.005. A zero Length yields infinity or NaN, because double
                         // division does not throw.
                         for (int m = 1; m <= m_NumConduit; ++m) // Energy slope
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             double EnergyIn = aConduit.StartInvertElevation + aConduit.DepthIn + aConduit.VelocityIn * aConduit.VelocityIn / 64.348;
                             double EnergyOut = aConduit.StopInvertElevation + aConduit.DepthOut + aConduit.VelocityOut * aConduit.VelocityOut / 64.348;
                             m_BinaryWriter.Write((float)((EnergyIn - EnergyOut) / aConduit.Length));
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                         }

                         // Writes 1.0 when ProfileTypes has integer value 28 or 12, and 0.0 for
                         // any other value. The full value is also written as an int in the
                         // profile-type block further on.
                         for (int m = 1; m <= m_NumConduit; ++m) // Profile flag
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             FloatData = 0.0;
                             if ( (int)aConduit.ProfileTypes == 28 )
                             {
                                 FloatData = 1.0;
                             }
                             if ( (int)aConduit.ProfileTypes == 12 )
                             {
                                 FloatData = 1.0;
                             }

                             m_BinaryWriter.Write((float)FloatData);
                         }

                         // The section's FrictionSlope, then the conduit's local additional, local
                         // and local total infiltration blocks.
                         for (int m = 1; m <= m_NumConduit; ++m) // FrictionSlope
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.ConduitSection.FrictionSlope);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.LocalAdditionalInfiltration);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.LocalInfiltration);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.LocalTotalInfiltration);
                         }

                         // Normal depth, critical depth and Froude number per conduit, each
                         // narrowed to float.
                         for (int m = 1; m <= m_NumConduit; ++m) // NormalDepth
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.NormalDepth);
                          }

                         for (int m = 1; m <= m_NumConduit; ++m) // PipeCriticalDepth
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.CriticalDepth);
                          }

                         for (int m = 1; m <= m_NumConduit; ++m) // PipeFroude
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.FroudeNumber);
                           }

                         // SystemFlowTime divided by 3600, so 5400 writes 1.5. The next block
                         // converts SystemFlowTimeAtStop the same way.
                         for (int m = 1; m <= m_NumConduit; ++m) // System flow time (hours)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)(aConduit.SystemFlowTime / 3600.0));
                         }

                         for (int m = 1; m <= m_NumConduit; ++m) // System flow time at stop (hours)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)(aConduit.SystemFlowTimeAtStop / 3600.0));
                         }

                         // ProfileTypes as its int value, four bytes per conduit.
                         for (int m = 1; m <= m_NumConduit; ++m) // Profile type
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             IntData = (int)aConduit.ProfileTypes;

                             m_BinaryWriter.Write(IntData);
                         }

                         // These blocks look up the sewer node at the conduit's UpNodeIndex, so
                         // each conduit reports loading taken from its upstream node. That index
                         // is not range-checked against m_SewerNodeList.
                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.PumpedFlow);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.SystemPumpedFlow);
                         }

                         // Specific energy is depth plus velocity head with no invert. For
                         // example, depth 1.0 at 4 ft/s gives 1.0 + 16/64.348 ≈ 1.249.
                         for (int m = 1; m <= m_NumConduit; ++m) // Specific energy in
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             double SpecificEnergyIn = aConduit.DepthIn + aConduit.VelocityIn * aConduit.VelocityIn / 64.348;

                             m_BinaryWriter.Write((float)SpecificEnergyIn);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m) // Specific energy out
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             double SpecificEnergyOut = aConduit.DepthOut + aConduit.VelocityOut * aConduit.VelocityOut / 64.348;

                             m_BinaryWriter.Write((float)SpecificEnergyOut);
                         }

                         // Additional infiltration adds the upstream node's system value to the
                         // conduit's local one. For example, 0.2 plus 0.05 writes 0.25. The
                         // infiltration and total-infiltration blocks below combine the same way.
                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)(aSewerNode.SystemAdditionalInfiltration + aConduit.LocalAdditionalInfiltration));
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.SystemAdjustedPopulation);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)(aSewerNode.SystemInfiltration + aConduit.LocalInfiltration));
                         }

                         // The conduit's own SystemFlow, then upstream known flow, population and
                         // service area blocks.
                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.SystemFlow);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.SystemKnownFlow);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.SystemPopulation);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.SystemServiceArea);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)(aSewerNode.SystemTotalInfiltration + aConduit.LocalTotalInfiltration));
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                         }

                         // Upstream SystemDWFlow plus SystemTotalUnitFlow, held in FloatData
                         // before writing. The next block writes upstream SystemWWFlow.
                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];
                             FloatData = aSewerNode.SystemDWFlow + aSewerNode.SystemTotalUnitFlow;

                             m_BinaryWriter.Write((float)FloatData);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             aSewerNode = (GVFSewerNode)m_SewerNodeList[aConduit.UpNodeIndex];

                             m_BinaryWriter.Write((float)aSewerNode.SystemWWFlow);
                         }

                         for (int m = 1; m <= m_NumConduit; ++m)
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                         }

                         // Conduit Discharge and then TractiveStress, as floats.
                         for (int m = 1; m <= m_NumConduit; ++m) // Discharge
                         {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.Discharge);
                         }

                        for (int m = 1; m <= m_NumConduit; ++m) // Tractive
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             m_BinaryWriter.Write((float)aConduit.TractiveStress);
                         }

                        // Minimum tractive stress flag as a 0/1 int. IntData is reset before each
                        // conduit, so one set flag does not carry into the next.
                        for (int m = 1; m <= m_NumConduit; ++m) // MinimumTractive
                        {
                            IntData = 0;

                             aConduit = (GVFConduit)m_ConduitList[m - 1];
                             if ( aConduit.IsMinTractiveStressExceeded  )
                             {
                                 IntData = 1;
                             }
                             m_BinaryWriter.Write(IntData);
                        }

                        // HydraulicRadius, then the control-submerged state through the overload
                        // for its type.
                        for (int m = 1; m <= m_NumConduit; ++m) // HydraulicRadius
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.HydraulicRadius);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m) // ControlSubmerged
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsControlSubmerged);
                         }

                        // Mid-point depth uses the same cap at Rise as the end depths.
                        for (int m = 1; m <= m_NumConduit; ++m) // DepthMid
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            FloatData = aConduit.DepthMid;
                            if (aConduit.ConduitSection.Rise > 0.01 && FloatData > aConduit.ConduitSection.Rise)
                            {
                                FloatData = aConduit.ConduitSection.Rise;

                            }
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        // Mid-point velocity, level, energy grade line and Froude number, one
                        // float block each.
                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.VelocityMid);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.RENDATIAMid);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.EnergyGradeLineMid);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.FroudeNumberMid);
                        }


                        // InletControl, IsSurcharged and IsEverSurcharged follow, each through the
                        // writer overload for its declared type.
                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.InletControl);
                        }


                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsSurcharged);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m)
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsEverSurcharged);
                        }

                        // HEC22LinkResults and then ProfileResults run here, after the conduit
                        // blocks and before the pressure-node blocks. Anything they add lands at
                        // this point, in this order.
                        HEC22LinkResults();

                        ProfileResults();


                        // Pressure-node populations are cast to int, which truncates toward zero,
                        // so 152.7 writes 152. The area and load blocks between them are written
                        // as floats.
                        for (int m = 1; m <= m_NumPressureNodes; ++m) // S population
                        {
                            
                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             IntData = (int)aPressure.SanitaryPopulation;

                             m_BinaryWriter.Write(IntData);

                        }

                        for (int m = 1; m <= m_NumPressureNodes; ++m) // Q Sanitary
                        {

                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             FloatData = aPressure.SanitaryServiceArea;

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumPressureNodes; ++m) // Q Base
                        {

                             aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             FloatData = aPressure.SanitaryBaseLoad;


                             m_BinaryWriter.Write((float)FloatData);

                        }

                        for (int m = 1; m <= m_NumPressureNodes; ++m) // S adjusted populatio
                        {
                            
                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             IntData = (int)aPressure.SanitaryAdjustedPopulation;

                             m_BinaryWriter.Write(IntData);

                        }

                        // Diversion flows appear only when diversions exist, in the same order as
                        // the diversion ID block written in phase 1.
                        if (m_NumDiversion > 0)
                        {
                            for (int m = 1; m <= m_NumDiversion; ++m) //  Diversion
                            {

                                aDiversion = (GVFDiversion)m_DiversionList[m - 1];
                                FloatData = aDiversion.Flow;

                                m_BinaryWriter.Write((float)FloatData);
                            }
                        }

                        // Lateral-link discharges, present only when lateral links exist, in the
                        // order of the lateral ID block.
                        if ( m_NumLateralLinks > 0 )
                        {
                            for (int m = 1; m <= m_NumLateralLinks; ++m) //  lateral link discharge
                            {
                                GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];
                                FloatData = aLateral.Discharge;

                                m_BinaryWriter.Write((float)FloatData);
                            }
                        }

                         break;
                    case 3:

                        // m_OffSet[1] marks where the maxima section starts.
                        m_OffSet[1] = m_BinaryWriter.BaseStream.Length;

                        // Maximum node elevation per manhole. Each maximum is paired with a time
                        // slot in the next block.
                        for (int m = 1; m <= m_NumManhole; ++m) // Max N overfill
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.MaxNodeElevation);

                        }

                        // A steady run has no time axis, so every time-of-maximum slot in this
                        // section holds 0.
                        for (int m = 1; m <= m_NumManhole; ++m) // Time for Max Node Elevation
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write(0.0f);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Max N pressure
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.MaxNodeHeadLoss);

                        }

                        for (int m = 1; m <= m_NumManhole; ++m) // Time for Max Node HeadLoss
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write(0.0f);

                        }

                        // Conduit maxima follow: maximum average velocity, maximum flow and
                        // maximum depth-to-rise ratio, each paired with a zero time slot.
                        for (int m = 1; m <= m_NumConduit; ++m) // Max velocity
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.MaxAverageVelocity);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m) // Time for max velocity
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write(0.0f);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m) // MAximum Flow
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.MaxFlow);
                        }

                        for (int m = 1; m <= m_NumConduit; ++m) // Time of Maximum Flow
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write(0.0f);
                         }

                        for (int m = 1; m <= m_NumConduit; ++m) // Maximum depth/height ratio
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.MaxAverageDepthOverRise);
                        }

                        // m_OffSet[2] marks where the trailer begins.
                        m_OffSet[2] = m_BinaryWriter.BaseStream.Length;

                        IntData = 1000;

                        // Four fixed ints, 0, 0, 1, 1, open the steady trailer ahead of the
                        // offsets.
                        m_BinaryWriter.Write(0);
                        m_BinaryWriter.Write(0);
                        m_BinaryWriter.Write(1);
                        m_BinaryWriter.Write(1);

                        // The three saved offsets follow: the start of results, the start of
                        // maxima and the start of the trailer. They are written through the
                        // overload for the offset array's element type.
                        m_BinaryWriter.Write(m_OffSet[0]);
                        m_BinaryWriter.Write(m_OffSet[1]);
                        m_BinaryWriter.Write(m_OffSet[2]);

                        // IntData was set to 1000 just above and becomes the closing marker.
                        m_BinaryWriter.Write(IntData);

                        // Closing the writer ends the steady stream. The field is left non-null,
                        // so a later call does not reach InitializeWriter again, and this call
                        // must be the last on the instance.
                        m_BinaryWriter.Close();


                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch ( bWcontrol )
                {
                    case 1:

                        // IsDetailHeadLoss is 1 when HasDetailHeadLossEPSReport is false and 0
                        // when it is true. It is written near the end of this phase. The same
                        // option decides in phase 2 whether AASHTOResults runs.
                        int IsDetailHeadLoss = 0;
                        if (! aCalOpt.HasDetailHeadLossEPSReport)
                        {
                            IsDetailHeadLoss = 1;
                        }
                        
                        
                        // One slot per hydraulic reporting time. Phase 2 stores each snapshot's
                        // start offset in slot EPSHydraulicCount, and phase 3 writes the slots
                        // from StartTimeHydraulicIndex onward. The array is created only here, so
                        // EPS phases 2 and 3 depend on this phase having run.
                        m_OffSetLongDynamicTimes = new long[aCalOpt.HydraulicReportingTimes.Count];

                        IntData = 1000;

                        // Same six-count header shape as the steady layout, but with version 2016
                        // and report level 1.
                        m_BinaryWriter.Write(IntData);
                        m_BinaryWriter.Write(m_versionNoSewerEPSWriter);

                        m_BinaryWriter.Write(1); //RptLevel

                        m_BinaryWriter.Write(m_NumConduit);
                        m_BinaryWriter.Write(m_NumManhole);
                        m_BinaryWriter.Write(m_NumOutfalls);
                        m_BinaryWriter.Write(m_NumPressureNodes);
                        m_BinaryWriter.Write(m_NumDiversion);
                        m_BinaryWriter.Write(m_NumLateralLinks);

                        // The EPS header orders conduit data differently from the steady one: IDs,
                        // OutfallID, BranchNo and bend angle come first, then capacities, end-node
                        // IDs and direction flags. A reader must parse the two layouts separately.
                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];


                            m_BinaryWriter.Write(aConduit.HmiID);

                        }

                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];


                            m_BinaryWriter.Write(aConduit.OutfallID);

                        }


                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];


                            m_BinaryWriter.Write(aConduit.BranchNo);

                        }


                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            float bendangle = (float)aConduit.BendAngle;

                            m_BinaryWriter.Write(bendangle);

                        }


                        // Full-flow capacity, not wrapped, so an exception here stops the write,
                        // as in the steady header.
                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            float temp = (float)aConduit.ConduitSection.ComputeFullDischarge();

                            m_BinaryWriter.Write(temp);

                        }


                        // Maximum discharge uses the same catch-to-NaN rule as the steady header,
                        // keeping one value per conduit.
                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            float temp = float.NaN;

                            try
                            {
                                temp = (float)(aConduit).ConduitSection.ComputeMaxDischarge();
                            }
                            catch
                            {
                                temp = float.NaN;
                            }

                            m_BinaryWriter.Write(temp);

                        }


                        // Upstream node ID: StartNodeID for diversions, otherwise the HmiID at
                        // UpNodeIndex, with no range check.
                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];

                            int manid = 0;

                            if ( aConduit.IsDiversion )
                            {
                                manid = aConduit.StartNodeID;
                            }
                            else
                            {
                                int upnodeind = aConduit.UpNodeIndex;
                                aManhole = (GVFManhole)m_NodeList[upnodeind];

                                manid = aManhole.HmiID;


                            }

                            m_BinaryWriter.Write(manid);

                        }


                        // Downstream node ID. A non-diversion index past the end of m_NodeList
                        // writes 0.
                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];


                            int downnodeind = aConduit.DownNodeIndex;

                            int manid;
                            
                            if ( aConduit.IsDiversion )
                            {
                                manid = aConduit.StopNodeID;
                            }
                            else
                            {
                                if ( downnodeind > m_NodeList.Count - 1 )
                                {
                                    manid = 0;
                                }
                                else
                                {
                                    aManhole = (GVFManhole)m_NodeList[downnodeind];

                                    manid = aManhole.HmiID;
                                
                                }
                            }

                            m_BinaryWriter.Write(manid);

                        }


                        // Direction flag as a 0/1 int, 1 when StartStopReversed is set.
                        for ( int c = 1; c <= m_NumConduit; ++c )
                        {
                            aConduit = (GVFConduit)m_ConduitList[c - 1];
                            IntData = 0;
                            if ( aConduit.StartStopReversed )
                            {
                                IntData = 1;
                            }

                            m_BinaryWriter.Write(IntData);

                        }


                        // Manhole IDs, OutfallID and BranchNo blocks, all in m_NodeList order.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write(aManhole.HmiID);

                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write(aManhole.OutfallID);

                        }


                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.BranchNo);

                        }


                        // Five consecutive blocks each write every manhole's InvertElevation,
                        // followed by one block of OutInvertElevation.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.InvertElevation;
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.InvertElevation;
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.InvertElevation;
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.InvertElevation;
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.InvertElevation;
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            FloatData = aManhole.OutInvertElevation;
                            m_BinaryWriter.Write((float)FloatData);
                        }

                        // Station truncated to int, as in the steady layout.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            IntData = (int)aManhole.Station;
                            m_BinaryWriter.Write(IntData);
                        }

                        // Outfall IDs, in the order the snapshot outfall blocks use.
                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                            m_BinaryWriter.Write(anOutfall.HmiID);
                        }

                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                             m_BinaryWriter.Write((float)FloatData);
                        }

                        // Pressure-node IDs, then populations truncated to int, service area and
                        // base load as floats, and adjusted population as int.
                        for ( int m = 1; m <= m_NumPressureNodes; ++m )
                        {
                            
                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];


                            m_BinaryWriter.Write(aPressure.HmiID);

                        }



                        for ( int m = 1; m <= m_NumPressureNodes; ++m )
                        {
                            
                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             IntData = (int)aPressure.SanitaryPopulation;

                             m_BinaryWriter.Write(IntData);

                        }

                        for ( int m = 1; m <= m_NumPressureNodes; ++m )
                        {

                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             FloatData = aPressure.SanitaryServiceArea;

                            m_BinaryWriter.Write((float)FloatData);

                        }

                        for ( int m = 1; m <= m_NumPressureNodes; ++m )
                        {

                             aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             FloatData = aPressure.SanitaryBaseLoad;


                             m_BinaryWriter.Write((float)FloatData);

                         }

                        for ( int m = 1; m <= m_NumPressureNodes; ++m )
                        {
                            
                            aPressure = (GVFPressureNodeResults)m_PressureNodeResultList[m - 1];

                             IntData = (int)aPressure.SanitaryAdjustedPopulation;

                             m_BinaryWriter.Write(IntData);

                        }

                        // Diversion and lateral-link IDs appear only when their counts are
                        // positive, matching the blocks written in later phases.
                        if ( m_NumDiversion > 0 )
                        {
                            for ( int m = 1; m <= m_NumDiversion; ++m )
                            {

                                 aDiversion = (GVFDiversion)m_DiversionList[m - 1];
                                m_BinaryWriter.Write(aDiversion.HmiID);
                            }
                        }

                        if ( m_NumLateralLinks > 0 )
                        {
                             for ( int m = 1; m <= m_NumLateralLinks; ++m )
                             {

                                  GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];

                                  m_BinaryWriter.Write(aLateral.HmiID);
                             }
                        }

                        // Lateral-link end-node IDs follow the same rules as conduits: diversion
                        // IDs are used directly, and an out-of-range downstream index writes 0.
                        for ( int m = 1; m <= m_NumLateralLinks; ++m ) // ID (up node-manhole)
                         {
                             GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];
                             int manid = 0;

                             if (aLateral.IsDiversion)
                             {
                                 manid = aLateral.StartNodeID;
                             }
                             else
                             {
                                 int upnodeind = aLateral.UpNodeIndex;
                                 aManhole = (GVFManhole)m_NodeList[upnodeind];

                                 manid = aManhole.HmiID;
                             }

                             m_BinaryWriter.Write(manid);

                         }

                        for ( int m = 1; m <= m_NumLateralLinks; ++m ) // ID (down node-manhole)
                         {
                             GVFConduit aLateral = (GVFConduit)m_LateralLinkList[m - 1];

                             int downnodeind = aLateral.DownNodeIndex;

                             int manid;
                             
                             if ( aLateral.IsDiversion )
                             {
                                 manid = aLateral.StopNodeID;
                             }
                             else
                             {
                                 if (downnodeind > m_NodeList.Count - 1)
                                 {
                                     manid = 0;
                                 }
                                 else
                                 {
                                     aManhole = (GVFManhole)m_NodeList[downnodeind];

                                     manid = aManhole.HmiID;
                                 }

                             }

                             m_BinaryWriter.Write(manid);

                         }


                        // The detail head-loss flag, then two ints giving the hydrograph and
                        // hydraulic series lengths.
                        m_BinaryWriter.Write(IsDetailHeadLoss);

                        // Series length counted from the start index. For example, 97 reporting
                        // times with StartTimeHydrographIndex 1 gives 96. The hydraulic length is
                        // computed the same way from the hydraulic reporting times.
                        int hydrographLen = (aCalOpt.HydrologyReportingTimes.Count
                                                - aCalOpt.StartTimeHydrographIndex);
                        m_BinaryWriter.Write(hydrographLen);

                        int hydraulicLen = (aCalOpt.HydraulicReportingTimes.Count 
                                                - aCalOpt.StartTimeHydraulicIndex);
                        m_BinaryWriter.Write(hydraulicLen);

                        // m_OffSet[0] marks the start of the hydrograph section, right after the
                        // EPS header.
                        m_OffSet[0] = m_BinaryWriter.BaseStream.Length;

                        // The loop runs from StartTimeHydrographIndex up to NumHydrographPoints,
                        // exclusive. HydrographWriting and each outfall's EPSFlow must have an
                        // entry for every index in that range.
                        int idx = aCalOpt.StartTimeHydrographIndex;
                        int EPS_TimeStepCount = aCalOpt.NumHydrographPoints;

                        // Times the hydrograph loop. It is stopped and reported once, at step 50.
                        System.Diagnostics.Stopwatch HydrographWriteTime = System.Diagnostics.Stopwatch.StartNew();

                        double Nseconds = 0;

                        for (int it = idx; it < EPS_TimeStepCount; ++it)
                        {
                            // The time written for the step is it × HydrologyTimeStep. For
                            // example, step 8 with a step of 0.25 writes 2.0. TimeStepSec below
                            // multiplies the same step by 3600.
                            Nseconds = it * aCalOpt.HydrologyTimeStep;

                            int itPrev = 0;
                            if (it > 0)
                            {
                                itPrev = it - 1;
                            }

                            // TimeStepSec stays 0 on the first iteration, so the volumes
                            // accumulated below gain nothing there. Later steps add flow ×
                            // HydrologyTimeStep × 3600; a step of 0.25 gives 900 seconds.
                            double TimeStepSec = 0;
                            if (it > idx)
                            {
                                TimeStepSec = aCalOpt.HydrologyTimeStep * 3600;
                            }

                            // Only steps flagged 1 in HydrographWriting produce a record. All
                            // volume updates sit inside this branch, so a skipped step adds no
                            // volume, and each written step adds one step's worth.
                            if (aCalOpt.HydrographWriting[it] == 1)
                            {
                                // Each record starts with the float time, followed by the node,
                                // conduit, outfall and diversion blocks for this step.
                                m_BinaryWriter.Write(((float)Nseconds));

                                // Per-manhole staging arrays. They are filled in one pass over the
                                // results manager and then written block by block, so each node's
                                // results are fetched once per step.
                                float[] tmp_Vdiv = new float[m_NumManhole];
                                float[] tmp_Vdiv_total = new float[m_NumManhole];
                                float[] tmp_VUpinflow = new float[m_NumManhole];
                                float[] tmp_VUpinflow_total = new float[m_NumManhole];
                                float[] tmp_VUserinflow = new float[m_NumManhole];
                                float[] tmp_VUserinflow_total = new float[m_NumManhole];
                                float[] tmp_Vtotal = new float[m_NumManhole];
                                float[] tmp_Vtotal_total = new float[m_NumManhole];
                                float[] tmp_nodeDiversionFlow = new float[m_NumManhole];
                                float[] tmp_nodePatternAndUnit = new float[m_NumManhole];

                                for ( int n = 1; n <= m_NumManhole; ++n )
                                {
                                    aSewerNode = (GVFSewerNode)m_SewerNodeList[n - 1];

                                    // Node results for step it, looked up by the sewer node's
                                    // HmiID. The returned array is read at the positions named by
                                    // the SewerNodeResults.Results enum values below.
                                    float[] results = m_GVFNetwork.HydrographResultsManager.GetFloatResultsAtTime(it, 
                                                                                Syrofen.Calculations.GVFSolver.OutputReader.HydrographElementResultType.GravityNode,
                                                                                aSewerNode.HmiID);

                                    float[] results_total = m_GVFNetwork.HydrographResultsManager.GetFloatResultsAtTime(it,
                                                                                Syrofen.Calculations.GVFSolver.OutputReader.HydrographElementResultType.GravityNode,
                                                                                aSewerNode.HmiID);

                                    tmp_Vdiv[n - 1] = results[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_DiversionFlow];
                                    tmp_Vdiv_total[n - 1] = results_total[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_DiversionFlow];

                                    tmp_VUpinflow[n - 1] = results[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_UpstreamInflow];
                                    tmp_VUpinflow_total[n - 1] = results_total[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_UpstreamInflow];

                                    tmp_VUserinflow[n - 1] = results[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_UserInflow];
                                    tmp_VUserinflow_total[n - 1] = results_total[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_UserInflow];


                                    tmp_Vtotal[n - 1] = results[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_TotalFlow];
                                    tmp_Vtotal_total[n - 1] = results_total[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_TotalFlow];

                                    tmp_nodeDiversionFlow[n - 1] = results[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_DiversionFlowIn];
                                    tmp_nodePatternAndUnit[n - 1] = results_total[(int)Syrofen.Hydraulics.GraduallyVariedFlowElements.SewerNodeResults.Results.iRes_WW];

                                    results = null;
                                    results_total = null;
                                }


                                // Diversion flow per node for this step.
                                for (int n = 1; n <= m_NumManhole; ++n)
                                {

                                    m_BinaryWriter.Write(tmp_Vdiv[n - 1]); // Vdiv
                                }

                                // DivOutVolume is a running total kept on the sewer node between
                                // steps. It is reset to 0 at step 0; otherwise it grows by the
                                // average of the two diversion readings times TimeStepSec. For
                                // example, 0.4 over 900 s adds 360.
                                for (int n = 1; n <= m_NumManhole; ++n)
                                {
                                    aSewerNode = (GVFSewerNode)m_SewerNodeList[n - 1];

                                    float t1 = tmp_Vdiv[n - 1];
                                    float t2 = tmp_Vdiv[n - 1];

                                    double diversion_avg = 0.5 * (t1 + t2);

                                    if (it == 0)
                                    {
                                        aSewerNode.DivOutVolume = 0;

                                    }
                                    else
                                    {
                                        aSewerNode.DivOutVolume = aSewerNode.DivOutVolume
                                            + diversion_avg * TimeStepSec;
                                    }

                                    m_BinaryWriter.Write((float)aSewerNode.DivOutVolume);
                                }

                                // Net inflow volume per node. The outflow-side readings are
                                // averaged, flows loaded at the node are subtracted, and the rest
                                // is accumulated into InFlowVolume at TimeStepSec per step, with a
                                // reset at step 0.
                                for (int n = 1; n <= m_NumManhole; ++n)
                                {
                                    aSewerNode = (GVFSewerNode)m_SewerNodeList[n - 1];

                                    float t1 = tmp_Vdiv[n - 1];
                                    float t2 = tmp_Vdiv_total[n - 1];
                                    float t3 = tmp_VUpinflow[n - 1];
                                    float t4 = tmp_VUpinflow_total[n - 1];

                                    float t3_lat = tmp_VUserinflow[n - 1];
                                    float t4_lat = tmp_VUserinflow_total[n - 1];

                                    float t7 = tmp_Vtotal[n - 1];
                                    float t8 = tmp_Vtotal_total[n - 1];

                                    // The outflow side sums user inflow, upstream inflow and
                                    // diversion flow from each result array, then averages the two
                                    // sums.
                                    double avg_minus_out_adjPumping = t3_lat + t3 + t1;  
                                    double avg_plus_in_adjPumping = t4_lat + t4 + t2;    
                                    double Qadjusted_averagePumping = 0.5 * (avg_minus_out_adjPumping + avg_plus_in_adjPumping);

                                    // Flow loaded at the node starts at half the two total-flow
                                    // readings when EPSInflow is set, otherwise 0. The hydrograph
                                    // flow and the pattern and unit flow at the step time are then
                                    // added.
                                    double tmpInletPumpFlow = 0;
                                    if (aSewerNode.EPSInflow != null)
                                    {
                                        tmpInletPumpFlow = 0.5 * (t7 + t8);
                                    }

                                    // userInflow is the step time, it × HydrologyTimeStep, passed
                                    // to the hydrograph and pattern lookups. It is not a flow.
                                    double userInflow = aCalOpt.HydrologyTimeStep * it;

                                    if (aSewerNode.InputHydrographList != null)
                                    {
                                        tmpInletPumpFlow += GVFTools.getHydrographFlow(aSewerNode.InputHydrographList, userInflow);
 
                                    }

                                    double tmpPettern = GVFTools.getPatternAndUnitInFlow(aSewerNode, userInflow,m_GVFNetwork.CalcOption);

                                    tmpInletPumpFlow += tmpPettern;

                                    // For example, with sums of 3.5 on both sides, no EPSInflow,
                                    // hydrograph flow 0.2, pattern flow 0.4, and KnownFlow, WWFlow
                                    // and DWFlow of 0.1, 0.2 and 0.1, the net flow is 2.5. At 900
                                    // s per step, InFlowVolume then grows by 2250.
                                    Qadjusted_averagePumping = Qadjusted_averagePumping - tmpInletPumpFlow - aSewerNode.KnownFlow - aSewerNode.WWFlow - aSewerNode.DWFlow;

                                    if (it == 0)
                                    {
                                        aSewerNode.InFlowVolume = 0;

                                    }
                                    else
                                    {
                                        aSewerNode.InFlowVolume = aSewerNode.InFlowVolume
                                            + Qadjusted_averagePumping * TimeStepSec;
                                    }


                                    m_BinaryWriter.Write((float)aSewerNode.InFlowVolume);
                                }


                                // The DiversionFlowIn result per node, then the iRes_WW result per
                                // node.
                                for (int n = 1; n <= m_NumManhole; ++n)
                                {

                                    float t7 = tmp_nodeDiversionFlow[n - 1];

                                    m_BinaryWriter.Write(t7);
                                }

                                for (int n = 1; n <= m_NumManhole; ++n)
                                {

                                    float t7 = tmp_nodePatternAndUnit[n - 1];
                                    m_BinaryWriter.Write(t7);
                                }

                                // TotalOutVolume accumulates the averaged outflow sum (user
                                // inflow, upstream inflow, diversion) times TimeStepSec. It is
                                // reset at step 0, like the other node volumes.
                                for (int n = 1; n <= m_NumManhole; ++n)
                                {
                                    aSewerNode = (GVFSewerNode)m_SewerNodeList[n - 1];

                                    float t1 = tmp_Vdiv[n - 1];
                                    float t2 = tmp_Vdiv_total[n - 1];
                                    float t3 = tmp_VUpinflow[n - 1];
                                    float t4 = tmp_VUpinflow_total[n - 1];
                                    float t3_lat = tmp_VUserinflow[n - 1];
                                    float t4_lat = tmp_VUserinflow_total[n - 1];

                                    double outflow = t3_lat + t3 + t1;
                                    double outflow_total = t4_lat + t4 + t2;

                                    double Qoutflow_average = 0.5 * (outflow + outflow_total);

                                    if (it == 0)
                                    {
                                        aSewerNode.TotalOutVolume = 0;
                                    }
                                    else
                                    {
                                        aSewerNode.TotalOutVolume = aSewerNode.TotalOutVolume
                                            + Qoutflow_average * TimeStepSec;
                                    }

                                    m_BinaryWriter.Write((float)aSewerNode.TotalOutVolume);
                                }


                                // Total node flow is the step's total-flow result plus WWFlow plus
                                // the hydrograph and pattern flow at the step time. For example,
                                // 2.0 plus 0.3 plus 0.5 writes 2.8.
                                for (int n = 1; n <= m_NumManhole; ++n)
                                {
                                    aSewerNode = (GVFSewerNode)m_SewerNodeList[n - 1];

                                    float t7 = tmp_Vtotal[n - 1];

                                    double userInflow = aCalOpt.HydrologyTimeStep * it;
                                    double tmpUserinflowRate = 0;

                                    if (aSewerNode.InputHydrographList != null)
                                    {
                                        tmpUserinflowRate += GVFTools.getHydrographFlow(aSewerNode.InputHydrographList, userInflow);
                                    }

                                    double tmpPettern = GVFTools.getPatternAndUnitInFlow(aSewerNode, userInflow, m_GVFNetwork.CalcOption);

                                    tmpUserinflowRate += tmpPettern;

                                    m_BinaryWriter.Write((float)(t7 + aSewerNode.WWFlow + tmpUserinflowRate));
                                }

                                tmp_Vdiv = null;
                                tmp_Vdiv_total = null;
                                tmp_VUpinflow = null;
                                tmp_VUpinflow_total = null;
                                tmp_VUserinflow = null;
                                tmp_VUserinflow_total = null;
                                tmp_Vtotal = null;
                                tmp_Vtotal_total = null;

                                // Conduit staging arrays are sized by m_ConduitList.Count, while
                                // the write loops run to m_NumConduit, so the count must not
                                // exceed the list size.
                                float[] tmp_conduitResult1 = new float[m_ConduitList.Count];
                                float[] tmp_conduitResult2 = new float[m_ConduitList.Count];

                                for (int n = 1; n <= m_ConduitList.Count; ++n)
                                {
                                    aConduit = (GVFConduit)m_ConduitList[n - 1];

                                    // The first two values of each conduit's result array for this
                                    // step are staged and written as two blocks. The array must
                                    // hold at least two entries.
                                    float[] results = m_GVFNetwork.HydrographResultsManager.GetFloatResultsAtTime(it,
                                                                                Syrofen.Calculations.GVFSolver.OutputReader.HydrographElementResultType.Conduit,
                                                                                aConduit.HmiID);

                                    tmp_conduitResult1[n - 1] = results[0];
                                    tmp_conduitResult2[n - 1] = results[1];

                                    results = null;
                                }

                                for (int n = 1; n <= m_NumConduit; ++n)
                                {
                                    aConduit = (GVFConduit)m_ConduitList[n - 1];

                                    m_BinaryWriter.Write(tmp_conduitResult1[n - 1]);
                                }

                                for (int n = 1; n <= m_NumConduit; ++n)
                                {
                                    aConduit = (GVFConduit)m_ConduitList[n - 1];

                                    m_BinaryWriter.Write(tmp_conduitResult2[n - 1]);
                                }

                                tmp_conduitResult1 = null;
                                tmp_conduitResult2 = null;

                                // Outfall loading for the step. Each component that is NaN counts
                                // as 0, and a null pump or local array contributes 0. For example,
                                // EPSFlow 2.0, EPSFixedFlow NaN, pump 0.5 and local 0.1 give
                                // LoadingFlow 2.6, which adds 2340 to InflowVolume at 900 s.
                                for (int n = 1; n <= m_NumOutfalls; ++n)
                                {
                                    anOutfall = (GVFBoundary)m_OutfallList[n - 1];

                                    double pumpFlow = 0.0;
                                    double localFlow = 0.0;
                                    double epsFlow = 0.0;
                                    double fixedFlow = 0.0;

                                    if (anOutfall.EPSPumpFlow != null)
                                    {
                                        pumpFlow = double.IsNaN((double)anOutfall.EPSPumpFlow[it]) ? 0.0 : (double)anOutfall.EPSPumpFlow[it];
                                    }

                                    if (anOutfall.LocalInflow != null)
                                    {
                                        localFlow = double.IsNaN((double)anOutfall.LocalInflow[it]) ? 0.0 : (double)anOutfall.LocalInflow[it];
                                    }

                                    epsFlow = double.IsNaN(anOutfall.EPSFlow[it]) ? 0.0 : anOutfall.EPSFlow[it];
                                    fixedFlow = double.IsNaN(anOutfall.EPSFixedFlow) ? 0.0 : anOutfall.EPSFixedFlow;

                                    anOutfall.LoadingFlow = epsFlow + fixedFlow + pumpFlow + localFlow;

                                    // The outfall inflow volume is reset only at step 0, and
                                    // LoadingFlow × TimeStepSec is then added on every written
                                    // step. LoadingFlow is kept on the outfall for the next block.
                                    if (it == 0)
                                    {
                                        anOutfall.InflowVolume = 0;
                                    }

                                    anOutfall.InflowVolume = anOutfall.InflowVolume + anOutfall.LoadingFlow * TimeStepSec;

                                    m_BinaryWriter.Write((float)anOutfall.InflowVolume);
                                }

                                for (int n = 1; n <= m_NumOutfalls; ++n)
                                {
                                    anOutfall = (GVFBoundary)m_OutfallList[n - 1];

                                    m_BinaryWriter.Write((float)anOutfall.LoadingFlow);
                                }

                                // Local inflow rate at the step, with no NaN substitution.
                                // LocalInflowVolume accumulates on the outfall, but the rate, not
                                // the volume, is what gets written.
                                for (int n = 1; n <= m_NumOutfalls; ++n)
                                {
                                    anOutfall = (GVFBoundary)m_OutfallList[n - 1];

                                    double localInflow = 0.0;
                                    if (anOutfall.LocalInflow != null)
                                    {
                                        localInflow = (double)anOutfall.LocalInflow[it];
                                    }

                                    anOutfall.LocalInflowVolume = anOutfall.LocalInflowVolume + localInflow * TimeStepSec;

                                    m_BinaryWriter.Write((float)localInflow);
                                }

                                // Diversion flows are read one value at a time from the results
                                // manager by the result key, for each diversion in list order.
                                if (m_NumDiversion > 0)
                                {
                                    for (int n = 1; n <= m_NumDiversion; ++n)
                                    {
                                        aDiversion = (GVFDiversion)m_DiversionList[n - 1];

                                        double diversionFlow = m_GVFNetwork.HydrographResultsManager.GetFloatResult(it,
                                                                                Syrofen.Calculations.GVFSolver.OutputReader.HydrographElementResultType.DiversionLink,
                                                                                aDiversion.HmiID, "BasicFlowResults_Flow");

                                        m_BinaryWriter.Write((float)diversionFlow);
                                    }
                                }
                            }



                            // The timing printout fires once, on the iteration where it equals 50,
                            // and reports time since before the loop. A loop that starts after 50
                            // or ends before it prints nothing.
                            if (it == 50)
                            {
                                HydrographWriteTime.Stop();

                                Console.WriteLine("HydrographWriteTime=  H: " + HydrographWriteTime.Elapsed.Hours + "  M:" + HydrographWriteTime.Elapsed.Minutes + "  S: " +
           HydrographWriteTime.Elapsed.Seconds + "  MS: " + HydrographWriteTime.Elapsed.Milliseconds);
                            }
                        }

                        // m_OffSet[1] records the stream length after the last hydrograph record,
                        // which is where the first hydraulic snapshot will begin.
                        m_OffSet[1] = m_BinaryWriter.BaseStream.Length;

                        break;
                    case 2:

                        // Each phase-2 call adds one snapshot and stores its start offset in the
                        // slot for aCalOpt.EPSHydraulicCount. That counter must stay below the
                        // HydraulicReportingTimes count used to size the array in phase 1.
                        m_OffSetLongDynamicTimes[aCalOpt.EPSHydraulicCount] = m_BinaryWriter.BaseStream.Length;

                        // A snapshot opens with EPSRunTime as a float. Manhole, conduit and
                        // outfall blocks follow, a shorter set than the steady results.
                        double timeSec = aCalOpt.EPSRunTime;
                        m_BinaryWriter.Write((float)timeSec); 
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.DepthIn);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.DepthOut);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write((float)aManhole.RENDATIAIn);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write((float)aManhole.ComputedElevation);
                        }

                        // Velocity in uses the same rule as the steady layout: LossGovVelocityIn
                        // for the HEC-22 third-edition method, VelocityIn otherwise.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            FloatData = aManhole.VelocityIn;
                            if ( aManhole.HeadLossType == (int)StructureHeadlossMethod.HEC22_ThirdEdition )
                            {
                                FloatData = aManhole.LossGovVelocityIn;
                            }
                            

                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.VelocityOut);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.HeadLossInFeet);
                        }

                        // Overflow states, NodeVolume and surcharge states, each state through the
                        // overload for its declared type.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.IsOverflowed);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.IsEverOverflowed);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.NodeVolume);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.IsSurcharged);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write(aManhole.IsEverSurcharged);
                        }


                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((int)aManhole.EntranceLossControlType);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            m_BinaryWriter.Write((float)aManhole.EntranceLossInFeet);
                        }

                        // Plunging and angled inflow each write a 0/1 int flag followed by a loss
                        // block, with IntData reset per manhole.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            IntData = 0;
                            if ( aManhole.HasPlungingInflow )
                            {
                                IntData = 1;
                            }

                            m_BinaryWriter.Write(IntData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.PlungingInflowLossInFeet);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];
                            IntData = 0;
                            if ( aManhole.HasAngledInflow )
                            {
                                IntData = 1;
                            }

                            m_BinaryWriter.Write(IntData);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.AngledInflowLossInFeet);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.BenchingInterpolatedCoefficient);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.BenchingLossInFeet);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.TotalHEC223rd_AdditionalStructureLosses);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {
                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.TotalHEC223rd_StructureLoss);
                        }

                        // AASHTOResults runs only when detail head-loss reporting is on, so
                        // snapshot length depends on this option, which phase 1 recorded in the
                        // IsDetailHeadLoss flag.
                        if ( aCalOpt.HasDetailHeadLossEPSReport )
                        {
                            AASHTOResults();
                        }

                        // Conduit blocks in m_ConduitList order, starting with AverageVelocity.
                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                              m_BinaryWriter.Write((float)aConduit.AverageVelocity);
                        }

                        // End depths are capped at Rise when Rise exceeds 0.01, as in the steady
                        // layout.
                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            FloatData = aConduit.DepthIn;
                            if (aConduit.ConduitSection.Rise > 0.01 && FloatData > aConduit.ConduitSection.Rise)
                            {
                                FloatData = aConduit.ConduitSection.Rise;

                            }

                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            FloatData = aConduit.DepthOut;
                            if (aConduit.ConduitSection.Rise > 0.01 && FloatData > aConduit.ConduitSection.Rise)
                            {
                                FloatData = aConduit.ConduitSection.Rise;

                            }

                            m_BinaryWriter.Write((float)FloatData);

                         }

                        // End surface elevations, invert plus uncapped depth.
                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)(aConduit.StartInvertElevation + aConduit.DepthIn));

                         }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)(aConduit.StopInvertElevation + aConduit.DepthOut));

                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            m_BinaryWriter.Write((float)aConduit.VelocityIn);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m ) // VelocityOut
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.VelocityOut);
                        }

                        // Normal depth, critical depth and Froude number per conduit.
                        for ( int m = 1; m <= m_NumConduit; ++m ) // NormalDepth
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.NormalDepth);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m ) // CriticalDepth
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.CriticalDepth);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m ) // FroudeNumber
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.FroudeNumber);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            double Der = aConduit.StopInvertElevation + aConduit.DepthOut;
                            double Izr = aConduit.StartInvertElevation + aConduit.DepthIn;
                            // RENDATIA drop from the start of the conduit to its end. For example,
                            // 101.2 − 100.7 writes 0.5.
                            m_BinaryWriter.Write((float)(Izr - Der));
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.TractiveStress);
                        }

                        // Minimum tractive stress flag as a 0/1 int, reset for each conduit.
                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            IntData = 0;
                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            if ( aConduit.IsMinTractiveStressExceeded )
                            {
                                IntData = 1;
                            }

                            m_BinaryWriter.Write(IntData);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.HydraulicRadius);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m ) // ControlSubmerged
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsControlSubmerged);

                        }

                        // Mid-point depth with the same cap at Rise, followed by the mid-point
                        // velocity, level, energy grade line and Froude number blocks.
                        for ( int m = 1; m <= m_NumConduit; ++m ) // DepthMid
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            FloatData = aConduit.DepthMid;
                            if (aConduit.ConduitSection.Rise > 0.01 && FloatData > aConduit.ConduitSection.Rise)
                            {
                                FloatData = aConduit.ConduitSection.Rise;

                            }

                            m_BinaryWriter.Write((float)FloatData);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.VelocityMid);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.RENDATIAMid);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.EnergyGradeLineMid);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.FroudeNumberMid);
                        }


                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.InletControl);
                        }


                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsSurcharged);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                            aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsEverSurcharged);
                        }



                         // HEC22LinkResults and ProfileResults run after the conduit blocks and
                         // before the outfall blocks, in the same order as in the steady layout.
                         HEC22LinkResults();


                        ProfileResults();

                        // Outfall depth above the invert, floored at 0, then the level blocks
                        // raised to the invert when they fall below it.
                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                            FloatData = anOutfall.HydraulicGradeLine - anOutfall.Invert;
                            if (FloatData < 0.0)
                            {
                                FloatData = 0.0;
                            }

                            m_BinaryWriter.Write((float)FloatData);
                        }

                         for ( int m = 1; m <= m_NumOutfalls; ++m )
                         {

                             anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                            FloatData = anOutfall.HydraulicGradeLine;
                            if ( FloatData < anOutfall.Invert )
                            {
                                FloatData = anOutfall.Invert;
                            }

                            m_BinaryWriter.Write((float)FloatData);
                          }

                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];
                            FloatData = anOutfall.HydraulicGradeLine;
                            if ( FloatData < anOutfall.Invert )
                            {
                                FloatData = anOutfall.Invert;
                            }

                             m_BinaryWriter.Write((float)FloatData);
                        }

                        break;
                    case 3:

                        // m_OffSet[2] marks the maxima section, written once after all snapshots.
                        m_OffSet[2] = m_BinaryWriter.BaseStream.Length;

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.MaxNodeElevation);
                        }

                        // Unlike the steady layout, each maximum here is followed by its actual
                        // time value taken from the element.
                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write((float)aManhole.TimeMaxNodeElevation);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                            m_BinaryWriter.Write((float)aManhole.MaxNodeHeadLoss);
                        }

                        for ( int m = 1; m <= m_NumManhole; ++m )
                        {

                            aManhole = (GVFManhole)m_NodeList[m - 1];

                             m_BinaryWriter.Write((float)aManhole.TimeMaxNodeHeadLoss);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.MaxAverageVelocity);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.TimeMaxAverageVelocity);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.MaxFlow);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                             m_BinaryWriter.Write((float)aConduit.TimeMaxFlow);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write((float)aConduit.MaxAverageDepthOverRise);
                        }

                        // Ever-exceeded minimum tractive stress as a 0/1 int per conduit, then the
                        // ever-submerged control state.
                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {
                            IntData = 0;
                            aConduit = (GVFConduit)m_ConduitList[m - 1];
                            if ( aConduit.IsMinTractiveStressExceededEver )
                            {
                                IntData = 1;
                            }

                            m_BinaryWriter.Write(IntData);
                        }

                        for ( int m = 1; m <= m_NumConduit; ++m )
                        {

                             aConduit = (GVFConduit)m_ConduitList[m - 1];

                            m_BinaryWriter.Write(aConduit.IsControlEverSubmerged);
                        }


                        // Maximum outfall level and its time, one block each, in outfall order.
                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                            m_BinaryWriter.Write((float)anOutfall.MaxRENDATIA);
                        }


                        for ( int m = 1; m <= m_NumOutfalls; ++m )
                        {

                            anOutfall = (GVFBoundary)m_OutfallList[m - 1];

                            m_BinaryWriter.Write((float)anOutfall.TimeMaxRENDATIA);
                        }

                        // m_OffSet[3] marks the start of the EPS trailer.
                        m_OffSet[3] = m_BinaryWriter.BaseStream.Length;

                        IntData = 1000;

                        // The trailer holds the hydrograph start and end offsets, one eight-byte
                        // offset per hydraulic snapshot, then the maxima and trailer offsets and
                        // the 1000 marker. For example, 24 reporting times with start index 0
                        // write 24 snapshot offsets. A slot that phase 2 never filled still holds
                        // 0 from array creation.
                        m_BinaryWriter.Write(m_OffSet[0]);
                        m_BinaryWriter.Write(m_OffSet[1]);

                        for ( int it = aCalOpt.StartTimeHydraulicIndex; it < aCalOpt.HydraulicReportingTimes.Count; ++it )
                        {
                            m_BinaryWriter.Write(m_OffSetLongDynamicTimes[it]);
                        }

                        m_BinaryWriter.Write(m_OffSet[2]);
                        m_BinaryWriter.Write(m_OffSet[3]);

                        m_BinaryWriter.Write(IntData);

                        // Closes the binary writer, then the hydrograph results manager that phase
                        // 1 read from. Both must remain open until this final phase.
                        m_BinaryWriter.Close();
                        m_GVFNetwork.HydrographResultsManager.Close();

                        break;
                    default:
                        break;

                }  

            }
        }
    }

}
