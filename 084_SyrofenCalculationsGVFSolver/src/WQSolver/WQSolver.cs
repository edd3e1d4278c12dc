/*
 * Computes a hydrogen sulfide concentration along a sewer network, one branch at a time.
 * WQengine.runWQ walks each branch's node/pipe pairs and works out each node's local inflow.
 * NodeMixing then blends the incoming pipes' end concentrations with that inflow into the node's
 * outflow concentration, and PipeTransport carries that concentration along the paired pipe with
 * the Pomeroy relations, writing StartWQC and StopWQC on the pipe. The engine holds the
 * temperature, BOD and flux and loss coefficients the transport step reads, and it does nothing
 * unless the network's RunH2S option is set.
 */
using System;
using System.Collections;

namespace Syrofen.Calculations.GVFSolver.WQSolver
{
    #region NodeMixing
    /// <summary>
    /// Class Node: (1)from outPipe calculate OutWQC (2)from inPipe
    /// </summary>
    public class NodeMixing
    {
        #region contructor
        /// <summary>
        /// default contructor of NodeMixing class.
        /// initialize all of the data members
        /// </summary>
        public NodeMixing()
        {
        }
        #endregion

        #region private Methods
        /// <summary>
        /// this function calculate the outWQC
        /// </summary>
        /// <param name="aNode"></param>
        /// <param name="aPipeList"></param>
        /// <param name="localInflow"></param>
        public void nBalace(GVFManhole aNode, ArrayList aPipeList, double localInflow)
        {
                //get all inflow from branches and this node's local inflow
            GVFConduit p;
            // Flow-weighted load from every pipe joining this node, using each pipe's StopWQC, so
            // those pipes must already hold end concentrations from earlier in the pass or from
            // before it.
            double junctionWQ = 0.0;
            if (aNode.NumPipeIn > 0)
            {
                for (int i = 0; i < aNode.NumPipeIn; i++)
                {
                    int k = (int)aNode.JoinPipeIndex[i];
                    p = (GVFConduit)aPipeList[k];
                    // Load is concentration times discharge; for pipes of 1.0 at 2.0 and 0.5 at
                    // 4.0 the junction load is 4.0.
                    junctionWQ += p.StopWQC * p.Discharge;
                }
            }
            // The node's local inflow adds its own load at LocalWQC.
            double nonWQ = aNode.LocalWQC * localInflow;

            //get outPipe ourflow and calculate the outWQC
            int ific = aNode.OutConduitIndex;
            p = (GVFConduit)aPipeList[ific];
            double pOutFlow = p.Discharge;
            // Mixed concentration is total load over the out pipe's discharge; 1e-8 keeps a dry
            // out pipe from dividing by zero. Adding a local 0.5 at 1.0 to the load above and
            // dividing by an outflow of 2.0 gives (4.0 + 0.5) / 2.0 = 2.25.
            aNode.OutWQC = (junctionWQ + nonWQ) / (pOutFlow + 1e-8);
        }
        #endregion
    }
    #endregion

    #region PipeTransport
    /// <summary>
    /// Carries the node's outflow concentration along one pipe and stores the result at the pipe's
    /// downstream end.
    /// </summary>
    public class PipeTransport
    {
        #region contructor
        /// <summary>
        /// default contructor of PipeTransport class.
        /// initialize all of the data members
        /// </summary>
        public PipeTransport()
        {
        }
        #endregion


        #region private Methods

        /// <summary>
        ///  Calculate the outfall WQC
        /// </summary>
        /// <param name="aPipe"></param>
        /// <param name="aNode"></param>
        /// <param name="engine"></param>
        public void calculate(GVFConduit aPipe, GVFManhole aNode, WQengine engine)
        {
            // The pipe starts at the node's mixed concentration; the end value is reset so a dry
            // pipe reports 0.
            aPipe.StartWQC = aNode.OutWQC;
            aPipe.StopWQC = 0.0;

            // Pipes with discharge below 1e-8 keep StopWQC at 0 and are not transported.
            if (aPipe.Discharge < 1e-8)
                return;

            runPomeroyEquation(aPipe, engine); //1. Pomeroy formula to solve gravity pipe 	
        }

        /// <summary>
        /// This function used to calculate hydrogen sulfied using pomeroy equation
        /// </summary>
        /// <param name="aPipe"></param>
        /// <param name="engine"></param>
        public void runPomeroyEquation(GVFConduit aPipe, WQengine engine)
        {
            double slope = aPipe.ConduitSection.ChannelSlope;
            // BOD is temperature-corrected by 1.07 to the power of (temperature − 20); at the
            // default 28 degrees the factor is 1.07^8.
            double tc = engine.Tempreture - 20.0;
            double BODm = engine.BOD * Math.Pow(1.07, tc);
            double rhoCon = BODm;

            // Part-full pipes approach a limiting concentration exponentially; pipes at or above
            // full capacity grow linearly with travel time instead.
            if (aPipe.DischargeInBarrel < aPipe.FullCapacity)
            {
                // Geometry is evaluated at normal depth, which also leaves the section's FlowDepth
                // set to it.
                aPipe.ConduitSection.FlowDepth = aPipe.NormalDepth;
                double topWidth = aPipe.ConduitSection.ComputeTopWidthGivenDepth();
                double wetPerimeter = aPipe.ConduitSection.ComputeWettedPerimeterGivenDepth();

                double area = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
                double vel = aPipe.DischargeInBarrel / (area + 1e-8);
                // Travel time in hours: pipe length over velocity, divided by 3600.
                double t = aPipe.Length / (vel + 1e-8) / 3600.0;

                double Fac = 1.56 * engine.FluxCoe / engine.LossCoe;
                // Limiting concentration from the temperature-corrected BOD, slope times velocity
                // to the −0.375 power, and wetted perimeter over top width.
                double Cmax = Fac * rhoCon * Math.Pow(slope * vel + 1e-8, -0.375) * wetPerimeter / (topWidth + 1e-8);
                double Hr = area / (topWidth + 1e-8);
                // Kr grows with slope times velocity, travel time and inverse hydraulic depth
                // (area over top width).
                double Kr = Math.Pow(slope * vel, 0.375) * t / (1.15 * Hr + 1e-8);
                double exFac = Math.Pow(10.0, Kr);

                // The concentration moves from StartWQC toward Cmax by a factor of 10^Kr: Kr = 0
                // leaves it at StartWQC, and a large Kr brings it close to Cmax.
                aPipe.StopWQC = Cmax - (Cmax - aPipe.StartWQC) / (exFac + 1e-8);
            }
            else //FlowFull
            {
                // Full-flow geometry is taken at depth equal to Rise, leaving that depth on the
                // section.
                aPipe.ConduitSection.FlowDepth = aPipe.ConduitSection.Rise;
                double wetPerimeter = aPipe.ConduitSection.ComputeWettedPerimeterGivenDepth();

                double area = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
                double hydraRad = area / (wetPerimeter + 1e-8);
                double vel = aPipe.DischargeInBarrel / (area + 1e-8);
                double t = aPipe.Length / (vel + 1e-8) / 3600.0;

                // Full-flow generation rate scales with the flux coefficient and BOD and falls as
                // the hydraulic radius (area over wetted perimeter) grows.
                double cRate = 3.28 * engine.FluxCoe * rhoCon * (1.0 + 0.48 * hydraRad) / hydraRad;

                // No limiting value applies here: the concentration rises by rate times travel
                // time.
                aPipe.StopWQC = aPipe.StartWQC + cRate * t;
            }
        }

        #endregion
    }
    #endregion

    #region WQengine
    /// <summary>
    /// Holds the water-quality parameters and drives the branch-by-branch pass over the network.
    /// </summary>
    public class WQengine
    {
        #region contructor
        /// <summary>
        /// default contructor of WQengine class.
        /// initialize all of the data members
        /// </summary>
        public WQengine(GVFNetwork gvfnetwork)
        {
            // Default parameters; callers can change them through the properties before runWQ.
            m_network = gvfnetwork;
            Tempreture = 28.0;
            FluxCoe = 0.00032;
            LossCoe = 0.96;
            BOD = 300.0;
            pH_Value = 7.4;
        }
        #endregion

        #region public Methods
        public void runWQ()
        {
            // The whole pass is skipped unless the network's RunH2S option is set.
            if (!m_network.CalcOption.RunH2S)
                return;

            GVFConduit gpipe;
            GVFManhole gnode;
            GVFSewerNode gSnode;
            // One mixer and one transporter are reused for every element, since neither keeps
            // state between calls.
            NodeMixing cNode = new NodeMixing();
            PipeTransport gPipe = new PipeTransport();

            // Branches are processed from the highest number down to 1.
            for (int i = m_network.NumBranch; i >= 1; i--)   //for all branchs
            {
                // NumOfPipes holds the element count of each branch; the index array returned has
                // two entries per element.
                int index = (int)m_network.GVFNetworkParser.NumOfPipes[i - 1];
                int[] branElement = new int[index * 2];
                branElement = GVFNetwork.BranchElementIndexFromU(i, m_network.GVFNetworkParser);

                for (int aE = 1; aE <= index; aE++)
                {
                    // Entries come in pairs: node index at 2·(aE−1), then the paired pipe index
                    // right after it.
                    int nIndex = branElement[2 * aE - 2];
                    int pIndex = branElement[2 * aE - 2 + 1];

                    gnode = (GVFManhole)m_network.NodeList[nIndex];
                    gpipe = (GVFConduit)m_network.PipeList[pIndex];

                    // Lateral pipes are skipped entirely, so their nodes are neither mixed nor
                    // transported here.
                    if (!gpipe.IsLateral)
                    {
                        // The first element of each branch gets a local concentration of 1.0.
                        if (aE == 1) //outfall
                            gnode.LocalWQC = 1.0;

                        // Outside EPS mode the node's stored LocalInflow is used as is.
                        double lInflow = gnode.LocalInflow;   //SWMM node inflow + hydographs

                        //unit hydrograph + pattern inflow + KnownFlow(network limitation) + WWFlow(dynamic evaluator)
                        if ((m_network.CalcOption.SewerRunMode == SewerRunMode.EPS))
                        {
                            // In EPS mode the local inflow is rebuilt for the current hydrology
                            // step from the sewer node at the same index as the manhole.
                            gSnode = (GVFSewerNode)m_network.SewerNodeList[nIndex];
                            int aCount = m_network.CalcOption.EPSHydrologyCount;
                            double aInFlow = 0.0;
                            if (gSnode.EPSInflow != null)
                                aInFlow = gSnode.EPSInflow[aCount];

                            // The step counter times HydrologyTimeStep gives the time in hours
                            // that the hydrograph and pattern lookups expect.
                            double aTm = aCount * m_network.CalcOption.HydrologyTimeStep;  //count from 0
                            if (gSnode.InputHydrographList != null)
                                aInFlow += GVFTools.getHydrographFlow(gSnode.InputHydrographList, aTm);

                            aInFlow += GVFTools.getPatternAndUnitInFlow(gSnode, aTm, m_network.CalcOption);
                            // Known, wastewater and dry-weather flows are added to the
                            // time-varying inflow.
                            lInflow = aInFlow + gSnode.KnownFlow + gSnode.WWFlow + gSnode.DWFlow;
                        }
                        // Mixing must come first: transport reads the node's OutWQC that nBalace
                        // has just written.
                        cNode.nBalace(gnode, m_network.PipeList, lInflow);
                        gPipe.calculate(gpipe, gnode, this);
                    }
                }
            }
        }
        #endregion

        #region data members
        /// <summary>
        /// Network whose nodes and pipes are read and whose concentrations are written by runWQ.
        /// </summary>
        private GVFNetwork m_network;
        public double BOD
        {
            get { return m_BOD; }
            set { m_BOD = value; }
        }
        public double FluxCoe
        {
            get { return m_fluxCoe; }
            set { m_fluxCoe = value; }
        }
        public double LossCoe
        {
            get { return m_lossCoe; }
            set { m_lossCoe = value; }
        }
        public double pH_Value
        {
            get { return m_pH_Value; }
            set { m_pH_Value = value; }
        }
        public double Tempreture
        {
            get { return m_tempreture; }
            set { m_tempreture = value; }
        }

        /// <summary>
        /// Backing fields for the parameter properties, set to the defaults in the constructor.
        /// </summary>
        private double m_BOD, m_fluxCoe, m_lossCoe, m_pH_Value, m_tempreture;
        #endregion
    }
    #endregion

}
