/*
 * Runs the network calculation by walking its clusters in upstream-to-downstream order, one
 * calculation step per cluster. Each cluster's first link is checked: if it drains to a node with
 * ICPR == 1, ICPRCalculator solves a block of clusters starting there, and the loop index jumps to
 * the J1 value it passes back by ref. Every other cluster goes to SingleNetworkClusterCalculator.
 * Status updates and step start and finish feedback wrap each iteration, and no output object is
 * returned.
 */
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Calculators.Network.Interconnected;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Network;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Network
{
    public class NetworkCalculator : HHCalculatorBase
    {
        public NetworkCalculator()
        {
        }

        /// <summary>
        /// args[0] must be an HHNetwork and args[1] a CalcDataType; the direct casts throw if they
        /// are not. The as-cast of element gives null for anything that is not an INetwork.
        /// </summary>
        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
        {
            INetwork networkX = element as INetwork;
            HHNetwork Network = (HHNetwork)args[0];
            CalcDataType oData = (CalcDataType)args[1];

            int comboNumDivLinks = Network.nDiversions;
            ClusterType[,] DivLinkPointer = Network.DiversionLinks;
            int comboNumClusters = Network.nClusters;
            ClusterType[,] ClusterPointer = Network.ClusterLinks;
            int Links = Network.nLinks;
            LinkPointerType[] LinePointer = Network.LinkPointer;
            int Nodes = Network.nNodes;
            NodePointerType[] NodePointer = Network.NodePointer;
            // Cluster positions run from 1 to nClusters, so this order array is read 1-based, and
            // column 1 of ClusterPointer holds a cluster's first link.
            int[] ClusterOrdeUStoDS = Network.ClusterOrdeUStoDS;

            // Written only by ICPR_BlockOfClusters, which receives it by ref.
            int J1 = 0;

            Engine.Current.UpdateStatus(true, 1, comboNumClusters);
            for (int J = 1; J <= comboNumClusters; J++)
            {
                Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepStarted();

                Engine.Current.UpdateStatus(true, J, comboNumClusters);
                int I = LinePointer[ClusterPointer[ClusterOrdeUStoDS[J], 1].LinkArray].NodeNumDS;
                if (NodePointer[I].ICPR == 1)
                {
                    int LinkUS = ClusterPointer[ClusterOrdeUStoDS[J], 1].LinkArray;
                    if (LinePointer[LinkUS].LinkType == LinkType.Culvert)
                    {
                        IDataHeader id1 = NetworkLibrary.NumCodeToID(LinePointer[LinkUS].LinkNum);
                        IDataHeader id2 = NetworkLibrary.NumCodeToID(NodePointer[I].NodeNum);
                        Engine.Current.AddWarningMessage(WarningMessageKeys.FatalICPRerrorCULVERT, id1, id2);
                    }
                    // The engine-wide network is marked for ICPR analysis, and its ICPR time step
                    // is capped, before the block is solved.
                    Engine.Current.Network.ICPRanalysis = -1;
                    ICPRwarningMSG(ref Network.ComputeNet.ICPRtimeStep);

                    int FormNo = 1;
                    // FormNo is 1, so both flag arrays are 1x1. They are passed by ref to the
                    // block solver.
                    int[,] FlagLeft = new int[FormNo, FormNo];
                    int[,] FlagRight = new int[FormNo, FormNo];

                    using (ICPRCalculator ICPR = new ICPRCalculator())
                    {
                        ICPR.ICPR_BlockOfClusters(networkX, ClusterOrdeUStoDS, J, comboNumClusters, ClusterPointer, Links, LinePointer, Nodes, NodePointer, comboNumDivLinks, DivLinkPointer, ref J1, ref FlagLeft, ref FlagRight, oData);
                    }

                    FlagLeft = null;
                    FlagRight = null;

                    // The loop's J++ then resumes at J1 + 1. For example, J = 3 and J1 = 6 make
                    // the next pass J = 7, so positions 4 to 6 are not visited here.
                    J = J1;
                }
                else
                {
                    SingleNetworkClusterCalculator calculator = new SingleNetworkClusterCalculator();
                    // Receives both the cluster number from the order array and its position J.
                    calculator.Calculate(networkX, ClusterOrdeUStoDS[J], comboNumClusters, ClusterPointer, Links, LinePointer, Nodes, NodePointer, comboNumDivLinks, DivLinkPointer, J);
                }

                Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
            }

            return null; // there is no single output object to send back when calculating a network

        }

        /// <summary>
        /// Uses a tolerance of 0.001 against the print increment. With an increment of 0.05, a step
        /// of 0.0505 is kept, while 0.06 triggers a warning and is set to 0.05. Because the step is
        /// passed by ref, the network's own field changes.
        /// </summary>
        private void ICPRwarningMSG(ref double ICPRtimeStep)
        {
            if (ICPRtimeStep > (Engine.Current.ppk.HYGprintIncr + 0.001))
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.VariableTimeStepDueToICPR, Engine.Current.ppk.HYGprintIncr);
                ICPRtimeStep = Engine.Current.ppk.HYGprintIncr;
            }
        }


    }

}
