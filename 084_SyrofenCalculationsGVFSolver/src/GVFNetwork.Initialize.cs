using System.Collections;

namespace Syrofen.Calculations.GVFSolver
{
    public partial class GVFNetwork
    {
        /// <summary>
        /// Joins the elements of a network just set: the end nodes and branch of each conduit,
        /// the pipes entering each manhole and outfall, the bend angles, the diversion and bypass
        /// indexes and inlet capacities of the inlets, and the catchment flows.
        /// </summary>
        private void NetworkInitialSet()
        {
            GVFNetworkParser parser = this.GVFNetworkParser;

            SetPipeUpDownNodeIndex(parser, m_PipeList, m_NodeList, m_OutfallList);
            SetBranchAndOutfallPipes(parser);
            SetPipeBendAngle(parser, m_PipeList, m_NodeList, m_OutfallList);

            // A sewer network has no inlets; its structures carry the flows themselves.
            if (m_InletList != null && m_InletList.Count > 0)
            {
                SetInletDiversionIndex(m_NodeList, m_InletList, m_DiversionList);
                SetInletPipeIndex(m_DiversionList, m_PipeList);
                SetInlet(m_InletList, m_NodeList);
            }

            if (m_Rain != null)
            {
                SetCatchmentData(m_InletList, m_CatchmentList, m_OutfallList, m_Rain);
            }

            if (m_CalOpt.SewerRunMode == SewerRunMode.EPS)
            {
                SetEPSTimes(m_CalOpt);
                foreach (GVFBoundary outfall in m_OutfallList)
                {
                    outfall.EPSFlow = new double[m_CalOpt.NumHydrographPoints];
                }
            }
        }

        /// <summary>
        /// The time series of an extended period run, in hours: a hydrograph point every hydrology
        /// time step over the duration, both ends counted (as the flow routing and the hydrograph
        /// output manager count them), and a hydraulic profile every hydraulic time step.
        /// </summary>
        private static void SetEPSTimes(GVFCalOptions options)
        {
            options.NumHydrographPoints = (int)(options.CalDurationTime / options.HydrologyTimeStep) + 1;
            options.HydrologyReportingTimes = new ArrayList(options.NumHydrographPoints);
            options.HydrographWriting = new int[options.NumHydrographPoints];
            for (int i = 0; i < options.NumHydrographPoints; i++)
            {
                options.HydrologyReportingTimes.Add(i * options.HydrologyTimeStep);
                options.HydrographWriting[i] = 1;
            }
            int hydraulicCount = (int)(options.CalDurationTime / options.HydraulicTimeStep) + 1;
            options.HydraulicReportingTimes = new ArrayList(hydraulicCount);
            for (int i = 0; i < hydraulicCount; i++)
            {
                options.HydraulicReportingTimes.Add(i * options.HydraulicTimeStep);
            }
        }

        /// <summary>
        /// Numbers the conduits and manholes of each branch with it and with the outfall they drain
        /// to, and lists at each outfall the conduits that end there with their upstream
        /// structures.
        /// </summary>
        private void SetBranchAndOutfallPipes(GVFNetworkParser aParser)
        {
            foreach (GVFBoundary outfall in m_OutfallList)
            {
                outfall.UpPipeIndex.Clear();
                outfall.UpNodeIndex.Clear();
            }

            // A branch drains to the outfall it ends at, or to that of the branch it joins, which
            // has a lower number and so is set first.
            for (int I = 1; I <= m_NumBranch; I++)
            {
                int numOfPipes = System.Convert.ToInt32(aParser.NumOfPipes[I - 1]);
                int[] indexFromU = BranchElementIndexFromU(I, aParser);
                int boundaryIndex = (int)aParser.BoundaryIndex[I - 1];
                int outfallID = boundaryIndex < 0 ? ((GVFBoundary)m_OutfallList[-boundaryIndex - 1]).HmiID
                    : ((GVFManhole)m_NodeList[boundaryIndex]).OutfallID;
                for (int K = 1; K < 2 * numOfPipes; K = K + 2)
                {
                    GVFConduit pipe = (GVFConduit)m_PipeList[indexFromU[K]];
                    pipe.BranchNo = I;
                    pipe.OutfallID = outfallID;
                    if (pipe.UpNodeIndex >= 0)
                    {
                        ((GVFManhole)m_NodeList[pipe.UpNodeIndex]).BranchNo = I;
                        ((GVFManhole)m_NodeList[pipe.UpNodeIndex]).OutfallID = outfallID;
                    }

                    if (pipe.Dsfall && pipe.DownNodeIndex >= 0)
                    {
                        GVFBoundary outfall = (GVFBoundary)m_OutfallList[pipe.DownNodeIndex];
                        outfall.UpPipeIndex.Add(indexFromU[K]);
                        outfall.UpNodeIndex.Add(pipe.UpNodeIndex);
                    }
                }
            }
        }
    }
}
