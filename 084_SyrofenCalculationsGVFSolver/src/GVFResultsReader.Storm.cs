/*
 * Writes a GVF storm run to a binary results file and the conduit results to a text file. The
 * constructor splits the pipes into conduits and lateral links and stores the other element lists
 * and their counts. StormWriter opens the file unless a writer is already assigned. It writes the
 * header tables, then the node, boundary, catchment, lateral and conduit result blocks, noting the
 * stream position before each, and ends with a footer that lists those positions. Each result
 * block is written field by field: one field for every element, then the next field. The node and
 * conduit blocks call AASHTOResults, HEC22LinkResults and ProfileResults, which read the
 * m_NodeList, m_ConduitList, m_NumManhole, m_NumConduit and m_BinaryWriter fields set here.
 */
using System;
using System.Collections;
using System.IO;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// The lists the writer reports and the storm results file. The storm file has the layout the
    /// GVF output reader reads (version 219): the header with the element counts and id tables and
    /// the conduit and node tables, one time step of node, boundary, catchment, lateral and conduit
    /// results written field by field over all elements, and the footer with the convergence data
    /// and the offsets of the blocks.
    /// </summary>
    public partial class GVFResultsReader
    {
        /// <summary>
        /// Written as the first and the last value of the storm file.
        /// </summary>
        private const int StormMagicNumber = 1000;
        private const int StormVersionNumber = 219;
        /// <summary>
        /// The node block has this many fields per manhole; WriteStormNodeResults writes 122 and
        /// pads the rest with NaN.
        /// </summary>
        private const int StormNodeResultCount = 123;
        /// <summary>
        /// Only fields 0 to 3 and 19 to 25 have values; WriteStormBoundaryResults writes NaN for
        /// the others.
        /// </summary>
        private const int StormBoundaryResultCount = 26;
        /// <summary>
        /// Must equal the number of lambdas in WriteStormCatchmentResults, because C# rejects an
        /// array whose initializer does not match its stated size.
        /// </summary>
        private const int StormCatchmentResultCount = 9;

        private GVFNetwork m_GVFNetwork;
        private int m_NumBranch;
        private int m_NumOutfalls;
        private int m_NumPressureNodes;
        private int m_NumDiversion;
        private int m_NumLateralLinks;
        private ArrayList m_AllPipeList;
        private ArrayList m_LateralLinkList;
        private ArrayList m_InletList;
        private ArrayList m_OutfallList;
        private ArrayList m_SewerNodeList;
        private ArrayList m_PressureNodeResultList;
        private ArrayList m_DiversionList;
        private ArrayList m_CatchmentList;
        private int m_versionNoSewerSSWriter;
        private int m_versionNoSewerEPSWriter;
        private long[] m_OffSet = new long[4];
        private long[] m_OffSetLongDynamicTimes;

        /// <summary>
        /// The conduits of pList are reported as conduits, those that are laterals as lateral
        /// links; the other lists are reported as they are given (null is an empty list).
        /// </summary>
        public GVFResultsReader(GVFNetwork network, int numBranch, ArrayList pList, ArrayList nList, ArrayList iList,
            ArrayList oList, ArrayList sList, ArrayList prList, ArrayList dList, ArrayList cList, string fileNameOutBinary)
        {
            m_GVFNetwork = network;
            m_NumBranch = numBranch;
            m_AllPipeList = pList ?? new ArrayList();
            m_ConduitList = new ArrayList();
            m_LateralLinkList = new ArrayList();
            // Every entry of pList must be a GVFConduit, or this foreach throws an
            // InvalidCastException.
            foreach (GVFConduit conduit in m_AllPipeList)
            {
                // Laterals are left out of m_ConduitList, so they never reach the conduit tables,
                // the HEC-22 arrays or the profiles; they only appear in the lateral tables.
                if (conduit.IsLateral)
                    m_LateralLinkList.Add(conduit);
                else
                    m_ConduitList.Add(conduit);
            }
            m_NodeList = nList ?? new ArrayList();
            // Unlike the other lists this one may stay null; InletAt checks for that.
            m_InletList = iList;
            m_OutfallList = oList ?? new ArrayList();
            m_SewerNodeList = sList ?? new ArrayList();
            m_PressureNodeResultList = prList ?? new ArrayList();
            m_DiversionList = dList ?? new ArrayList();
            m_CatchmentList = cList ?? new ArrayList();

            // The counts are fixed here and used for the header and for the index loops, so they
            // must match the lists when StormWriter runs.
            m_NumConduit = m_ConduitList.Count;
            m_NumLateralLinks = m_LateralLinkList.Count;
            m_NumManhole = m_NodeList.Count;
            m_NumOutfalls = m_OutfallList.Count;
            m_NumPressureNodes = m_PressureNodeResultList.Count;
            m_NumDiversion = m_DiversionList.Count;
            m_BinaryOutName = fileNameOutBinary;
        }

        private void InitializeWriter()
        {
            // FileMode.Create replaces any existing file of that name.
            m_BinaryWriter = new BinaryWriter(new FileStream(m_BinaryOutName, FileMode.Create, FileAccess.Write));
        }

        /// <summary>
        /// Writes the storm results of the last traversal; the network closes the file.
        /// </summary>
        /// <param name="numOfNetworkTraversals">The traversals made (0 without branches).</param>
        /// <param name="calculationSuccessFlag">0 when the flows converged, 1 when the traversal cap was reached.</param>
        /// <param name="worstConvergePipeID">The conduit that converged worst.</param>
        public void StormWriter(int numOfNetworkTraversals, int calculationSuccessFlag, int worstConvergePipeID)
        {
            // A writer assigned through the BinaryWriter property is used as is. Writing starts at
            // its current position, and the stored offsets are positions in its stream, which must
            // support Position.
            if (m_BinaryWriter == null)
            {
                InitializeWriter();
            }
            BinaryWriter w = m_BinaryWriter;

            // Header: counts (no gutter links), then the id tables.
            w.Write(StormMagicNumber);
            w.Write(StormVersionNumber);
            w.Write(CountryCode);
            // This count slot, like the one after the diversion count, is always written as 0.
            w.Write(0);
            w.Write(m_NumConduit);
            w.Write(m_NumManhole);
            w.Write(m_NumOutfalls);
            w.Write(m_NumDiversion);
            w.Write(0);
            w.Write(m_CatchmentList.Count);
            w.Write(m_NumLateralLinks);
            // The id tables follow the order of the counts above, and each has exactly as many
            // entries as its count.
            foreach (GVFConduit conduit in m_ConduitList) w.Write(conduit.HmiID);
            foreach (GVFManhole manhole in m_NodeList) w.Write(manhole.HmiID);
            foreach (GVFBoundary outfall in m_OutfallList) w.Write(outfall.HmiID);
            foreach (GVFDiversion diversion in m_DiversionList) w.Write(diversion.HmiID);
            foreach (GVFCatchment catchment in m_CatchmentList) w.Write(catchment.HmiID);
            foreach (GVFConduit lateral in m_LateralLinkList) w.Write(lateral.HmiID);

            // Conduit tables: capacities, end nodes, outfall, branch, place in branch, bend.
            foreach (GVFConduit conduit in m_ConduitList) w.Write((float)conduit.FullCapacity);
            foreach (GVFConduit conduit in m_ConduitList) w.Write((float)conduit.MaxCapacity);
            foreach (GVFConduit conduit in m_ConduitList) w.Write(conduit.StartNodeID);
            foreach (GVFConduit conduit in m_ConduitList) w.Write(conduit.StopNodeID);
            // A conduit that ends at an outfall gets its stop node's id. Any other conduit gets
            // the OutfallID its branch was given when the network was joined. For example, a pipe
            // flowing into a manhole of a branch that drains to outfall 57 is written as 57.
            foreach (GVFConduit conduit in m_ConduitList) w.Write(conduit.Dsfall ? conduit.StopNodeID : conduit.OutfallID);
            foreach (GVFConduit conduit in m_ConduitList) w.Write(conduit.BranchNo);
            foreach (GVFConduit conduit in m_ConduitList) w.Write(conduit.BranchElementNo);
            foreach (GVFConduit conduit in m_ConduitList) w.Write((float)conduit.BendAngle);
            foreach (GVFDiversion diversion in m_DiversionList) w.Write((float)diversion.Flow);

            // Node tables: bypass target, outfall, branch; then the catchments' outfalls and the
            // lateral links' end nodes.
            for (int m = 0; m < m_NumManhole; m++)
            {
                // Inlets are matched to manholes by position: the inlet at index m belongs to the
                // manhole at index m. Manholes past the end of the inlet list have no inlet.
                GVFInlet inlet = InletAt(m);
                // A missing inlet or a target id of 0 or less is written as -1.
                w.Write(inlet == null || inlet.BypassTargetID <= 0 ? -1 : inlet.BypassTargetID);
            }
            foreach (GVFManhole manhole in m_NodeList) w.Write(manhole.OutfallID);
            foreach (GVFManhole manhole in m_NodeList) w.Write(manhole.BranchNo);
            foreach (GVFCatchment catchment in m_CatchmentList) w.Write(catchment.DischargingNodeID);
            foreach (GVFConduit lateral in m_LateralLinkList) w.Write(lateral.StartNodeID);
            foreach (GVFConduit lateral in m_LateralLinkList) w.Write(lateral.StopNodeID);

            // Each block's start is recorded before it is written so the footer can point to it.
            long nodeOffset = w.BaseStream.Position;
            WriteStormNodeResults();
            long extendedNodeOffset = w.BaseStream.Position;
            // An int 0 follows the node block as its empty extension; the boundary, catchment and
            // link blocks get the same marker.
            w.Write(0);
            // No gutter results are written, so both gutter offsets and the boundary offset are
            // the same position.
            long gutterOffset = w.BaseStream.Position;
            long extendedGutterOffset = gutterOffset;
            long boundaryOffset = w.BaseStream.Position;
            WriteStormBoundaryResults();
            long extendedBoundaryOffset = w.BaseStream.Position;
            w.Write(0);
            long catchmentOffset = w.BaseStream.Position;
            WriteStormCatchmentResults();
            long extendedCatchmentOffset = w.BaseStream.Position;
            w.Write(0);
            long lateralOffset = w.BaseStream.Position;
            // The lateral block holds only discharges, one float per lateral link, and has no
            // extension marker.
            foreach (GVFConduit lateral in m_LateralLinkList) w.Write((float)lateral.Discharge);
            long linkOffset = w.BaseStream.Position;
            WriteStormConduitResults();
            long extendedLinkOffset = w.BaseStream.Position;
            w.Write(0);

            // Footer: the one calculation time step, the convergence data and the offsets.
            long statisticsOffset = w.BaseStream.Position;
            long footerOffset = w.BaseStream.Position;
            // The time step count, always 1, is followed by a 0.
            w.Write(1);
            w.Write(0);
            w.Write(numOfNetworkTraversals);
            w.Write(calculationSuccessFlag);
            w.Write(worstConvergePipeID);
            long extendedFooterOffset = w.BaseStream.Position;
            // The table has 17 longs of 8 bytes each. They fill the 136 bytes just before the
            // closing 4-byte magic number, so they can be found from the end of the file.
            long[] offsets = new long[]
            {
                nodeOffset, extendedNodeOffset, gutterOffset, extendedGutterOffset,
                boundaryOffset, extendedBoundaryOffset, catchmentOffset, extendedCatchmentOffset,
                lateralOffset, linkOffset, extendedLinkOffset,
                statisticsOffset, statisticsOffset, statisticsOffset, statisticsOffset,
                footerOffset, extendedFooterOffset
            };
            foreach (long offset in offsets) w.Write(offset);
            w.Write(StormMagicNumber);
            // Flushes but does not close the writer, so further writes would follow the footer.
            w.Flush();
        }

        /// <summary>
        /// Writes the conduit results as text, one line per conduit, to fileName with the
        /// extension ".txt"; e1 receives the largest difference between a conduit's system flow
        /// and its discharge.
        /// </summary>
        public void WriteToTextFile(int argumentCount, string fileName, ref double e1)
        {
            // With an empty pipe list e1 stays 0.
            e1 = 0;
            // The extension is replaced, so for example "run.out" becomes "run.txt"; an existing
            // file there is overwritten.
            using (StreamWriter writer = new StreamWriter(Path.ChangeExtension(fileName, ".txt")))
            {
                writer.WriteLine("Label\tFlow\tDepthIn\tDepthOut\tHGLIn\tHGLOut\tVelocity");
                // Unlike the binary file, this covers every pipe, laterals included, in the order
                // given.
                foreach (GVFConduit conduit in m_AllPipeList)
                {
                    // The grade columns are the invert elevation plus the depth at that end.
                    writer.WriteLine(string.Join("\t", new string[] { conduit.Label,
                        conduit.Discharge.ToString("R"), conduit.DepthIn.ToString("R"), conduit.DepthOut.ToString("R"),
                        (conduit.StartInvertElevation + conduit.DepthIn).ToString("R"),
                        (conduit.StopInvertElevation + conduit.DepthOut).ToString("R"), conduit.AverageVelocity.ToString("R") }));
                    // For example, a system flow of 10.2 and a discharge of 10.0 raise e1 to at
                    // least 0.2.
                    e1 = Math.Max(e1, Math.Abs(conduit.SystemFlow - conduit.Discharge));
                }
            }
        }

        private GVFInlet InletAt(int index)
        {
            // Returns null when no inlet list was given or the index is past its end, so the
            // callers write NaN for inlet fields.
            return m_InletList != null && index < m_InletList.Count ? (GVFInlet)m_InletList[index] : null;
        }

        /// <summary>
        /// Writes one float per manhole, in list order. Each m_NodeList entry must be a GVFManhole,
        /// or the cast throws.
        /// </summary>
        private void WriteNodeField(Func<GVFManhole, GVFInlet, double> value)
        {
            for (int m = 0; m < m_NumManhole; m++)
            {
                GVFInlet inlet = InletAt(m);
                m_BinaryWriter.Write((float)value((GVFManhole)m_NodeList[m], inlet));
            }
        }

        /// <summary>
        /// Writes seven fields, slot 0 to 6 of the chosen inlet array. The array must have at least
        /// seven entries wherever it is not null.
        /// </summary>
        private void WriteNodeFlows(Func<GVFInlet, double[]> flows)
        {
            for (int k = 0; k < 7; k++)
            {
                // The copy gives each lambda its own slot rather than the shared loop variable.
                int slot = k;
                WriteNodeField((manhole, inlet) => inlet == null || flows(inlet) == null ? double.NaN : flows(inlet)[slot]);
            }
        }

        private void WriteNodeFields(int count)
        {
            // Each padding field is NaN for every manhole. This keeps the later fields in their
            // places.
            for (int k = 0; k < count; k++) WriteNodeField((manhole, inlet) => double.NaN);
        }

        /// <summary>
        /// 123 fields per node: gutter depth and spread, flows, depths and grades; the inlet's
        /// system, lost, local, carryover, bypassed, intercepted, total, lateral and upstream flows
        /// (CA, additional, fixed, time, intensity, known, rational); the AASHTO losses; velocities,
        /// depths, grades and headloss at the structure; its HEC-22 losses and its flags.
        /// </summary>
        private void WriteStormNodeResults()
        {
            // The gutter depth and spread are NaN unless the manhole has an inlet with an
            // intercept gutter.
            WriteNodeField((manhole, inlet) => inlet == null || inlet.InterceptGutter == null ? double.NaN : inlet.InterceptGutter.GutterDepth);
            WriteNodeField((manhole, inlet) => inlet == null || inlet.InterceptGutter == null ? double.NaN : inlet.InterceptGutter.GutterSpread);
            WriteNodeFields(1);
            WriteNodeField((manhole, inlet) => manhole.TotalFlow);
            // Adds the pipe inflow and the local inflow of the structure.
            WriteNodeField((manhole, inlet) => manhole.PipeInflow + manhole.LocalInflow);
            WriteNodeField((manhole, inlet) => manhole.DepthIn);
            WriteNodeField((manhole, inlet) => manhole.DepthOut);
            WriteNodeField((manhole, inlet) => manhole.RENDATIAIn);
            WriteNodeField((manhole, inlet) => manhole.ComputedElevation);
            // These three NaN fields, plus the 2, 1, 4 and final 1 below, fill the slots this
            // writer has no values for.
            WriteNodeFields(3);
            WriteNodeFlows(inlet => inlet.Lost);
            WriteNodeFlows(inlet => inlet.Local);
            WriteNodeField((manhole, inlet) => inlet == null ? double.NaN : inlet.TotalUpDrainArea);
            WriteNodeFlows(inlet => inlet.Carryover);
            WriteNodeFlows(inlet => inlet.Bypass);
            WriteNodeFlows(inlet => inlet.Intercepted);
            WriteNodeFlows(inlet => inlet.Total);
            WriteNodeFlows(inlet => inlet.LateralFlows);
            WriteNodeFlows(inlet => inlet.Upstream);
            WriteNodeField((manhole, inlet) => inlet == null ? double.NaN : inlet.CaptureEfficiency);
            WriteNodeFields(2);
            // Adds 20 fields per manhole here, taken from m_NodeList over m_NumManhole entries
            // like the fields around it.
            AASHTOResults();
            WriteNodeField((manhole, inlet) => manhole.VelocityOut);
            WriteNodeField((manhole, inlet) => manhole.ComputedElevation);
            WriteNodeField((manhole, inlet) => manhole.DepthOut);
            WriteNodeField((manhole, inlet) => manhole.VelocityIn);
            WriteNodeField((manhole, inlet) => manhole.RENDATIAIn);
            WriteNodeField((manhole, inlet) => manhole.DepthIn);
            WriteNodeField((manhole, inlet) => manhole.HeadLossInFeet);
            WriteNodeFields(1);
            WriteNodeField((manhole, inlet) => inlet == null ? double.NaN : inlet.TotalUpDrainArea);
            // The velocity head at the structure, v squared over 64.348.
            WriteNodeField((manhole, inlet) => manhole.VelocityIn * manhole.VelocityIn / 64.348);
            // The enum is written as its number in a float slot.
            WriteNodeField((manhole, inlet) => (int)manhole.EntranceLossControlType);
            WriteNodeField((manhole, inlet) => manhole.EntranceLossInFeet);
            // The two flags are written as 1 or 0 floats.
            WriteNodeField((manhole, inlet) => manhole.HasPlungingInflow ? 1 : 0);
            WriteNodeField((manhole, inlet) => manhole.PlungingInflowLossInFeet);
            WriteNodeField((manhole, inlet) => manhole.HasAngledInflow ? 1 : 0);
            WriteNodeField((manhole, inlet) => manhole.AngledInflowLossInFeet);
            WriteNodeField((manhole, inlet) => manhole.BenchingInterpolatedCoefficient);
            WriteNodeField((manhole, inlet) => manhole.BenchingLossInFeet);
            WriteNodeField((manhole, inlet) => manhole.TotalHEC223rd_AdditionalStructureLosses);
            WriteNodeField((manhole, inlet) => manhole.TotalHEC223rd_StructureLoss);
            WriteNodeFields(4);
            WriteNodeField((manhole, inlet) => manhole.LocalInflow);
            WriteNodeField((manhole, inlet) => manhole.LocalInflow + manhole.LocalKnownFlow);
            // These four flags are written in the property's own type, not as floats, so their
            // byte width follows that type.
            for (int m = 0; m < m_NumManhole; m++) m_BinaryWriter.Write(((GVFManhole)m_NodeList[m]).IsOverflowed);
            for (int m = 0; m < m_NumManhole; m++) m_BinaryWriter.Write(((GVFManhole)m_NodeList[m]).IsEverOverflowed);
            for (int m = 0; m < m_NumManhole; m++) m_BinaryWriter.Write(((GVFManhole)m_NodeList[m]).IsSurcharged);
            for (int m = 0; m < m_NumManhole; m++) m_BinaryWriter.Write(((GVFManhole)m_NodeList[m]).IsEverSurcharged);
            // 123 - 122 leaves one NaN field, the last one in the node block.
            WriteNodeFields(StormNodeResultCount - 122);
        }

        /// <summary>
        /// 26 fields per outfall: depth, grade, energy grade and flow, then its local flows.
        /// </summary>
        private void WriteStormBoundaryResults()
        {
            Func<GVFBoundary, double>[] fields = new Func<GVFBoundary, double>[StormBoundaryResultCount];
            // The depth is the grade above the invert, never below 0. For example, a grade of
            // 101.2 over an invert of 100.0 gives 1.2, while a grade of 99.5 gives 0.
            fields[0] = outfall => Math.Max(0, outfall.HydraulicGradeLine - outfall.Invert);
            fields[1] = outfall => outfall.HydraulicGradeLine;
            // The energy grade slot repeats the hydraulic grade line.
            fields[2] = outfall => outfall.HydraulicGradeLine;
            fields[3] = outfall => outfall.Discharge;
            for (int k = 0; k < 7; k++)
            {
                // These lambdas run only after the loop ends. Without the copy every one would
                // read the final k of 7 and index past the seven local flows.
                int slot = k;
                fields[19 + k] = outfall => outfall.Local[slot];
            }
            foreach (Func<GVFBoundary, double> field in fields)
            {
                // All outfalls are written for field 0, then all for field 1, and so on; an unset
                // field gives NaN for every outfall.
                foreach (GVFBoundary outfall in m_OutfallList)
                {
                    m_BinaryWriter.Write((float)(field == null ? double.NaN : field(outfall)));
                }
            }
        }

        /// <summary>
        /// 9 fields per catchment: flow time, CA, intensity, rational flow, the flows in and out,
        /// area, the UK runoff coefficient and the areal reduction factor.
        /// </summary>
        private void WriteStormCatchmentResults()
        {
            Func<GVFCatchment, double>[] fields = new Func<GVFCatchment, double>[StormCatchmentResultCount]
            {
                catchment => catchment.Tc,
                catchment => catchment.Area * catchment.RationalC,
                catchment => catchment.Intensity,
                catchment => catchment.RationalFlow,
                catchment => catchment.FlowTotalIn,
                catchment => catchment.FlowTotalout,
                catchment => catchment.Area,
                catchment => catchment.ModRationalUKC,
                catchment => catchment.LocalArealReductionFactor
            };
            foreach (Func<GVFCatchment, double> field in fields)
            {
                foreach (GVFCatchment catchment in m_CatchmentList)
                {
                    // Unlike the boundary block, no field here may be null.
                    m_BinaryWriter.Write((float)field(catchment));
                }
            }
        }

        /// <summary>
        /// Covers only m_ConduitList, so laterals get no conduit fields.
        /// </summary>
        private void WriteConduitField(Func<GVFConduit, double> value)
        {
            foreach (GVFConduit conduit in m_ConduitList)
            {
                m_BinaryWriter.Write((float)value(conduit));
            }
        }

        /// <summary>
        /// Fields 0 to 41 per conduit (flow, velocity, depths, grades, section results, times and
        /// the upstream structure), then its HEC-22 results and its profile.
        /// </summary>
        private void WriteStormConduitResults()
        {
            WriteConduitField(conduit => conduit.Discharge);
            WriteConduitField(conduit => conduit.SystemFlow);
            WriteConduitField(conduit => conduit.FullCapacity);
            WriteConduitField(conduit => conduit.AverageVelocity);
            // The barrel count is written as a float.
            WriteConduitField(conduit => conduit.NumOfBarres);
            WriteConduitField(conduit => conduit.DepthIn);
            WriteConduitField(conduit => conduit.DepthOut);
            WriteConduitField(conduit => conduit.StartInvertElevation + conduit.DepthIn);
            WriteConduitField(conduit => conduit.StopInvertElevation + conduit.DepthOut);
            WriteConduitField(conduit => conduit.EnergyGradeLineIn);
            WriteConduitField(conduit => conduit.EnergyGradeLineOut);
            WriteConduitField(conduit => conduit.SystemCA);
            WriteConduitField(conduit => conduit.FlowArea);
            WriteConduitField(conduit => conduit.WettedPerimeter);
            WriteConduitField(conduit => conduit.FroudeNumber);
            WriteConduitField(conduit => conduit.CriticalDepth);
            WriteConduitField(conduit => conduit.NormalDepth);
            WriteConduitField(conduit => conduit.HydraulicSlope);
            WriteConduitField(conduit => conduit.SpecificEnergyIn);
            WriteConduitField(conduit => conduit.SpecificEnergyOut);
            // Written in the property's own type, not as a float.
            foreach (GVFConduit conduit in m_ConduitList) m_BinaryWriter.Write(conduit.HasHydraulicJump);
            WriteConduitField(conduit => conduit.PipeFlowTime_Mins);
            WriteConduitField(conduit => conduit.VelocityIn);
            WriteConduitField(conduit => conduit.VelocityOut);
            WriteConduitField(conduit => conduit.NormalDepthOverRise);
            WriteConduitField(conduit => conduit.AverageEndDepthOverRise);
            WriteConduitField(conduit => conduit.TotalUpDrainArea);
            WriteConduitField(conduit => conduit.InletTime);
            WriteConduitField(conduit => conduit.InletDesignQ);
            WriteConduitField(conduit => conduit.InletBypssQ);
            WriteConduitField(conduit => conduit.UpNodeRENDATIA);
            WriteConduitField(conduit => conduit.UpNodeVelocity);
            // These two fields are the velocity heads at the upstream and downstream nodes.
            WriteConduitField(conduit => conduit.UpNodeVelocity * conduit.UpNodeVelocity / 64.348);
            WriteConduitField(conduit => conduit.DownNodeVelocity * conduit.DownNodeVelocity / 64.348);
            WriteConduitField(conduit => conduit.MinorlossCoe);
            WriteConduitField(conduit => conduit.MinorLoss);
            // Adds the upstream node's velocity head to UpNodeRENDATIA.
            WriteConduitField(conduit => conduit.UpNodeRENDATIA + conduit.UpNodeVelocity * conduit.UpNodeVelocity / 64.348);
            // The start node id and the InletControl value are written in their own types, not as
            // floats.
            foreach (GVFConduit conduit in m_ConduitList) m_BinaryWriter.Write(conduit.StartNodeID);
            foreach (GVFConduit conduit in m_ConduitList) m_BinaryWriter.Write(conduit.InletControl);
            // Fields 39 to 41 finish the 42 plain conduit fields; the HEC-22 arrays and the
            // profile follow.
            WriteConduitField(conduit => conduit.SystemFlowTime);
            WriteConduitField(conduit => conduit.SystemIntensity);
            WriteConduitField(conduit => conduit.TractiveStress);
            // The HEC-22 and profile blocks end the conduit block, so the extended link offset
            // lands after the last profile point.
            HEC22LinkResults();
            ProfileResults();
        }
    }
}
