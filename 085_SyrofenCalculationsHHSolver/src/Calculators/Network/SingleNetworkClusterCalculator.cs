using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using System.Runtime.CompilerServices;

namespace Syrofen.Calculations.HHSolver.Calculators.Network
{
    public class SingleNetworkClusterCalculator : NetworkClusterCalculatorBase
    {
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public SingleNetworkClusterCalculator()
        {
        }

        public void Calculate(INetwork ComputeNet, int Cluster, int nClusters, ClusterType[,] ClusterLinks, int nLinks, LinkPointerType[] LinkPointer, int nNodes, NodePointerType[] NodePointer, int nDiversions, ClusterType[,] DiversionLinks, int ClusterCount)
        {
            int HYGnum;
            int iLink;
            int nThreads = 3;
            double[] hygStartTimeOutflow = new double[nThreads];
            // Running totals for the summed outflow. They are passed by ref into each addition, so
            // they start at one point beginning at zero and take on the time base that the first
            // added hydrograph and the ones after it bring in.
            int t2Pts = 1;
            double t2Start = 0.0;
            // The summed hydrograph starts from the network's hydrograph step. Each addition may
            // change it, and the final value is what gets stored with the outfall.
            double currentStep = ComputeNet.tHYGstep;
            CalcDataType HYGdata = CalcDataType.New();
            IDataHeader currentHeader = null;
            // The outfall node is the downstream node of the link in slot 1 of this cluster's row;
            // every link in the row is summed into that node's upstream hydrograph slot.
            int ClusterOutfallHYG = NodePointer[(LinkPointer[ClusterLinks[Cluster, 1].LinkArray]).NodeNumDS].HYGpointerNumUS;
            int outfallNode = LinkPointer[ClusterLinks[Cluster, 1].LinkArray].NodeNumDS;
            // Slot 0 of each cluster row holds the link count, not a link index, so links occupy
            // slots 1 to count inclusive and the error arrays are sized count + 1 so they can be
            // indexed by the same slot number.
            int maxLinkIndex = ClusterLinks[Cluster, 0].LinkArray;
            int[] LtErr = new int[(maxLinkIndex + 1)];
            int[] PkErr = new int[(maxLinkIndex + 1)];
            int[] RtErr = new int[(maxLinkIndex + 1)];
            ICalculatorFactory calcFactory = CalculatorFactory.NewCalculatorFactory(CalculationType.Network);

            for (int i = 1; i <= maxLinkIndex; i++)
            {
                iLink = ClusterLinks[Cluster, i].LinkArray;
                IHHCalculator calc = null;
                switch (LinkPointer[iLink].LinkType)
                {
                    case LinkType.Channel:
                        // A channel has no routing of its own: it takes over the downstream
                        // hydrograph of its upstream node and passes it through unchanged.
                        LinkPointer[iLink].HYGpointerNumUS = NodePointer[LinkPointer[iLink].NodeNumUS].HYGpointerNumDS;
                        LinkPointer[iLink].HYGpointerNumDS = LinkPointer[iLink].HYGpointerNumUS;
                        break;
                    case LinkType.Reach:
                        currentHeader = NetworkLibrary.NumCodeToID(LinkPointer[iLink].LinkNum);
                        calc = calcFactory.NewCalculator(currentHeader);
                        // Reach routing is done by a separate calculator. It is handed the link
                        // index and both pointer tables so that it can set this link's downstream
                        // hydrograph before that hydrograph is read just below.
                        calc.Calculate(currentHeader.GetKey(), currentHeader, null, new object[] { iLink, LinkPointer, NodePointer });
                        break;
                    case LinkType.LateralInflow:
                        // A lateral inflow passes its upstream hydrograph straight through to its
                        // downstream end.
                        LinkPointer[iLink].HYGpointerNumDS = LinkPointer[iLink].HYGpointerNumUS;
                        break;
                }

                // Checked after each link so that a fatal error from routing stops the run before
                // a bad hydrograph is added into the outflow.
                Engine.Current.DataReader.Messages.CheckForFatalErrors();

                HYGnum = LinkPointer[iLink].HYGpointerNumDS;
                // The truncation and peak flags for this link are kept in slot i, which is the
                // same slot numbering the summary loop uses later.
                AddWorkFileHYGtoQnode(HYGnum, ref hygStartTimeOutflow, ref t2Pts, ref t2Start, ref currentStep, ref LtErr[i],  ref PkErr[i],  ref RtErr[i]);
            }

            currentHeader = NetworkLibrary.NumCodeToID(outfallNode);
            // The outflow has to be stored before the summary is written, because the summary
            // reads the outfall's volume, peak time and peak flow back from the hydrograph table.
            StoreClusterOutfallHYG(NodePointer[outfallNode].NodeType, outfallNode, ClusterOutfallHYG, hygStartTimeOutflow, t2Start, currentStep, t2Pts, ComputeNet, currentHeader, HYGdata);


            string ThisNode = string.Empty;
            // This sets Engine.Current.PrintHead, which the next two calls depend on. Keep it
            // ahead of them.
            PrintHygAddHeader_GetTitle(ref ThisNode, outfallNode, NodePointer);

            PrintHygAddHeader(ThisNode);

            PrintHygAddSummary(ThisNode, ClusterOutfallHYG, Cluster, ClusterLinks, LinkPointer, LtErr, PkErr, RtErr);

            // Only a basin outfall is routed further, using the stored cluster outflow and its
            // final time base.
            if (NodePointer[outfallNode].NodeType == NodeType.Basin)
            {
                IHHCalculator calc = calcFactory.NewCalculator(currentHeader);
                calc.Calculate(currentHeader.GetKey(), currentHeader, null, new object[] { ComputeNet, nLinks, LinkPointer, nNodes, NodePointer, nDiversions, DiversionLinks, ClusterOutfallHYG, outfallNode, t2Start, currentStep, t2Pts });
            }
        }

        private void PrintHygAddHeader_GetTitle(ref string ThisNode, int OutfallNode, NodePointerType[] NodePointer)
        {
            DataType calculationType = DataType.InvalidData;
            int NdType = 0;
            IDataHeader tempNodeLink = null;

            NdType = OutfallNode;
            tempNodeLink = NetworkLibrary.NumCodeToID(NdType);
            ThisNode = tempNodeLink.Label;

            SuffixType suffix = SuffixType.None;

            if (NodePointer[NdType].NodeType == NodeType.Basin)
            {
                calculationType = DataType.FRMNODEPONDADD;
                // A basin outfall is reported as flow results with a grid-expression suffix. Any
                // other node is reported as a plain addition.
                suffix = SuffixType.GridExpression;
            }
            else
            {
                calculationType = DataType.FRMNODEJCTADD;
            }

            Engine.Current.PrintHead = tempNodeLink.Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType(calculationType);
            Engine.Current.PrintHead.Label = ThisNode;
            Engine.Current.PrintHead.Sublabel = "";
            Engine.Current.PrintHead.Suffix = suffix;
        }

        private void PrintHygAddHeader(string ThisNode)
        {
            Engine.Current.AddReportSection(Engine.Current.PrintHead);
        }

        private void PrintHygAddSummary(string ThisNode, int ClusterOutfallHYG, int Cluster, ClusterType[,] ClusterLinks, LinkPointerType[] LinkPointer, int[] LtErr, int[] PkErr, int[] RtErr)
        {
            int HYGnum = 0;
            string SourceNode = null;
            string ThisLink = null;
            int linkIndx = 0;
            int iLink = 0;

            INodeAdditionSummaryOutput additionSummaryOutput = Engine.Current.GetOutput(OutputSectionType.NodeAdditionSummary, Engine.Current.PrintHead) as INodeAdditionSummaryOutput;

            IDataHeader ThisLinkHeader = null;
            IDataHeader ThisLinkClone = null;
            IDataHeader NodeLinkClone = null;

            // The error arrays are indexed by slot number (iLink), not by link index, to match how
            // they were filled in Calculate.
            for (iLink = 1; iLink <= ClusterLinks[Cluster, 0].LinkArray; iLink++)
            {
                linkIndx = ClusterLinks[Cluster, iLink].LinkArray;
                ThisLinkHeader = NetworkLibrary.NumCodeToID(LinkPointer[linkIndx].LinkNum);
                ThisLink = ThisLinkHeader.Label;
                ThisLinkClone = ThisLinkHeader.Clone();
                ThisLinkHeader = NetworkLibrary.NumCodeToID(LinkPointer[linkIndx].NodeNumUS);
                SourceNode = ThisLinkHeader.Label;
                NodeLinkClone = ThisLinkHeader.Clone();
                // AddType 0 selects the outlet-hydrograph warnings.
                PrintHYGaddErr(LtErr[iLink], PkErr[iLink], RtErr[iLink], 0, default(ReadOnlyType), ThisLinkHeader);

                additionSummaryOutput.AddLink(ThisLinkClone.ID, NodeLinkClone.ID);
            }

            HygTableType[] HYGpointer = Engine.Current.HYGpointer;
            // The inflows are listed in the same slot order as the links above, and the cluster
            // outflow comes last.
            for (iLink = 1; iLink <= (ClusterLinks[Cluster, 0].LinkArray); iLink++)
            {
                linkIndx = ClusterLinks[Cluster, iLink].LinkArray;
                HYGnum = LinkPointer[linkIndx].HYGpointerNumDS;
                additionSummaryOutput.AddInflow(InflowType.Inflow, HYGpointer[HYGnum].OwnerID, HYGpointer[HYGnum].Vh, HYGpointer[HYGnum].TpH, HYGpointer[HYGnum].QpH);
            }
            additionSummaryOutput.AddInflow(InflowType.ClusterOutflow, HYGpointer[ClusterOutfallHYG].OwnerID, HYGpointer[ClusterOutfallHYG].Vh, HYGpointer[ClusterOutfallHYG].TpH, HYGpointer[ClusterOutfallHYG].QpH);
        }

        /// <summary>
        /// Each warning is raised at most once per outfall. Its Outfall flag is cleared the first
        /// time it fires. Truncation warnings are also gated by TruncationFlag. In case 0 the left
        /// flag is cleared only when TruncationFlag is set, while the right flag is cleared whether
        /// or not it is set. An AddType outside 0 to 2 raises nothing.
        /// </summary>
        public void PrintHYGaddErr(int FlagLeft, int FlagPeak, int FlagRight, int AddType, ReadOnlyType ReadData, IDataHeader NodeLInk)
        {
            switch (AddType)
            {
                case 0:
                    if (FlagLeft == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.EngineConfiguration.CalculationSettings.TruncationFlag)
                    {
                        if (Engine.Current.Outfall.FlagLeftWarning)
                        {
                            Engine.Current.Outfall.FlagLeftWarning = false;
                            Engine.Current.AddWarningMessage(WarningMessageKeys.OutletHydrograph_TruncatedAtLeft, new object[] { Engine.Current.CurrentHeader.Clone() });
                        }
                    }
                    if (FlagPeak == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagPeakWarning)
                    {
                        Engine.Current.Outfall.FlagPeakWarning = false;
                        Engine.Current.AddWarningMessage(WarningMessageKeys.OutletHydrograph_PeakFlowOccursBeforeStartTime, new object[] { Engine.Current.CurrentHeader.Clone() });
                    }
                    if (FlagRight == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagRightWarning)
                    {
                        Engine.Current.Outfall.FlagRightWarning = false;
                        if (Engine.Current.EngineConfiguration.CalculationSettings.TruncationFlag)
                        {
                            Engine.Current.AddWarningMessage(WarningMessageKeys.OutletHydrograph_TruncatedAtRight, new object[] { Engine.Current.CurrentHeader.Clone() });
                        }
                    }

                    break;

                case 1:

                    if (FlagLeft == NetworkMagicNumbers.NEGATIVE_ONE & Engine.Current.Outfall.FlagLeftWarning)
                    {
                        Engine.Current.Outfall.FlagLeftWarning = false;
                        if (Engine.Current.EngineConfiguration.CalculationSettings.TruncationFlag)
                        {
                            Engine.Current.AddWarningMessage(WarningMessageKeys.UnitHydrograph_TruncatedAtLeft, new object[] { Engine.Current.CurrentHeader.Clone() });
                        }
                    }

                    if (FlagPeak == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagPeakWarning)
                    {
                        Engine.Current.Outfall.FlagPeakWarning = false;
                        Engine.Current.AddWarningMessage(WarningMessageKeys.OutletHydrograph_PeakFlowOccursBeforeStartTime, new object[] { Engine.Current.CurrentHeader.Clone() });
                    }

                    if (FlagRight == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagRightWarning)
                    {
                        Engine.Current.Outfall.FlagRightWarning = false;
                        if (Engine.Current.EngineConfiguration.CalculationSettings.TruncationFlag)
                        {
                            Engine.Current.AddWarningMessage(WarningMessageKeys.UnitHydrograph_TruncatedAtRight, new object[] { Engine.Current.CurrentHeader.Clone() });
                        }
                    }

                    break;

                case 2:

                    if (FlagLeft == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagLeftWarning)
                    {
                        Engine.Current.Outfall.FlagLeftWarning = false;
                        if (Engine.Current.EngineConfiguration.CalculationSettings.TruncationFlag)
                        {
                            Engine.Current.AddWarningMessage(WarningMessageKeys.BaseFlowHydrograph_TruncatedAtLeft, new object[] { Engine.Current.CurrentHeader.Clone() });
                        }
                    }
                    if (FlagPeak == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagPeakWarning)
                    {
                        Engine.Current.Outfall.FlagPeakWarning = false;
                        Engine.Current.AddWarningMessage(WarningMessageKeys.BaseFlowHydrograph_PeakFlowOccursBeforeStartTime, new object[] { Engine.Current.CurrentHeader.Clone() });
                    }
                    if (FlagRight == NetworkMagicNumbers.NEGATIVE_ONE && Engine.Current.Outfall.FlagRightWarning)
                    {
                        Engine.Current.Outfall.FlagRightWarning = false;
                        if (Engine.Current.EngineConfiguration.CalculationSettings.TruncationFlag)
                        {
                            Engine.Current.AddWarningMessage(WarningMessageKeys.BaseFlowHydrograph_TruncatedAtRight, new object[] { Engine.Current.CurrentHeader.Clone() });
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// The flags are reset to 0 before each addition, so a value of NEGATIVE_ONE seen
        /// afterwards only ever comes from this one summation.
        /// </summary>
        private void AddWorkFileHYGtoQnode(int HYGnum, ref double[] Qoutfall, ref int t2Pts, ref double t2Start, ref double t2Step, ref int FlagLeft, ref int FlagPeak, ref int FlagRight)
        {
            FlagLeft = 0;
            FlagPeak = 0;
            FlagRight = 0;
            int t1Pts, Flag3;
            int nThreads = CoreMagicNumbers.ONE;
            double Tp1, t1Start, t1Step;
            double[] Qin = new double[nThreads + 1];
            Engine.Current.HygTableData.ReadHYGfromHYGpointer(HYGnum, ref Qin);

            t1Start = Engine.Current.HYGpointer[HYGnum].tStart;
            t1Step = Engine.Current.HYGpointer[HYGnum].tStep;
            t1Pts = Engine.Current.HYGpointer[HYGnum].nPts;
            Tp1 = Engine.Current.HYGpointer[HYGnum].TpH;
            Flag3 = 0;

            // The time base of the sum (start, step, points) is widened or changed in place as
            // needed to take in this inflow. Flag3 is discarded.
            SumHYG1intoHYG2(t1Start, t1Step, t1Pts, Tp1, Qin, ref t2Pts, ref t2Start, ref t2Step, ref Qoutfall, ref FlagLeft, ref FlagPeak, ref FlagRight, ref Flag3);
        }

        private void StoreClusterOutfallHYG(NodeType nodeType, int OutfallNode, int ClusterOutfallHYG, double[] Qoutfall, double t2Start, double t2Step, int t2Pts, INetwork ComputeNet, IDataHeader NodeLink, CalcDataType HYGdata)
        {
            Engine.Current.HygTableData.StoreClusterOutfallHYG(nodeType, OutfallNode, ClusterOutfallHYG, Qoutfall, t2Start, t2Step, t2Pts, ComputeNet, NodeLink, HYGdata);
        }
    } //class
} //namespace
