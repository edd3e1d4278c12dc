/*
 * Builds a drainage network from parallel ArrayLists of conduits, manholes, inlets, outfalls,
 * diversions and catchments and runs gradually varied flow calculations over it. Elements refer to
 * each other by list position, and negative positions mark outfalls. SetNetwork must be called
 * after construction: it stores the lists, drops conduits that belong to no branch or loop, takes
 * element counts and creates the results writer. StormRun loads the network and then either
 * repeats design passes or calls StormAnalysis, which alternates StormProfile (a
 * downstream-controlled solution of every branch) with rational reloading until conduit flows
 * converge, then fills outfall and manhole results and writes them. SewerProfile and
 * SewerFlowRouting do the sewer work in steady or extended-period mode and relay the profile's
 * progress events, while options, writer and lists are shared state changed in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.GVFSolver.OutputReader;
using Syrofen.Calculations.GVFSolver.WQSolver;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Gradually varied flow network construction and culculation functions.
	/// </summary>
    public partial class GVFNetwork
    {
		#region internal variables

		/// <summary>
		/// Rainfall source for the storm run. StormRun and StormAnalysis hand it to each
		/// GVFLoading's RationalLoading, and SetSomeStormResults asks it for intensities at outfall
		/// times of concentration, so SetNetwork must have stored it before either run starts.
		/// </summary>
		protected IIDFRainfallTimeSeries m_Rain = null;

		/// <summary>
		/// Options shared by every stage of a run, and runs also write to it: StormAnalysis forces
		/// MaxNetworkTraversals to 0 under the full-depth velocity method, StormRun swaps
		/// AverageVelocityMethod for one analysis pass, and SewerFlowRouting stores the current
		/// outfall ID here.
		/// </summary>
		protected GVFCalOptions m_CalOpt = null;
		protected int m_calOpt1;
		/// <summary>
		/// Created in the constructor through the overridable NewGVFDesign. StormRun calls its
		/// design passes and capacity checks, and SetInlet and SetCatchmentData use its constraint
		/// reader and warning list.
		/// </summary>
		protected Syrofen.Calculations.GVFSolver.Design.GVFDesign m_Designer = null;
        /// <summary>
        /// When this equals 2, StormAnalysis writes a text results file as well as the binary
        /// cache.
        /// </summary>
        protected int m_ArgNum;
        protected string m_fileNameIn = "";
        protected bool m_IsSewerCAD;
        protected bool m_isRunningTest;
        private IPondRouteCalculator m_calculator;

		/// <summary>
		/// Passed by reference into WriteToTextFile, so its value may change after each written
		/// analysis; also exposed through e1.
		/// </summary>
		private double m_e1;

		private string m_fileNameOut = "";
        private string m_binaryFileName = "";

		/// <summary>
		/// The element counts are snapshots that SetNetwork takes after isolated conduits are
		/// removed. Helper loops run up to these counts rather than the list lengths, so they must
		/// be refreshed whenever a list changes size.
		/// </summary>
		private int m_NumConduit;
		private int m_NumManhole;
		private int m_NumBranch;
		private int m_NumOutfalls;
		private int m_NumDiversion;
        private int m_NumCatchment;
        /// <summary>
        /// Sized to one entry per branch when SetNetwork runs.
        /// </summary>
        private int[] m_BranchOutfallID;
        
        /// <summary>
        /// Conduit positions in this list are the indices stored in the parser's branch arrays, in
        /// manhole JoinPipeIndex, outfall UpPipeIndex and diversion PipeIndex, so removing or
        /// reordering conduits after set-up leaves those indices pointing at other entries.
        /// </summary>
        private ArrayList m_PipeList = null;
		/// <summary>
		/// Node and inlet lists are parallel: entry J in each describes the same node position,
		/// which SetInlet, SetInletDiversionIndex and SetSomeStormResults rely on when they index
		/// both lists with one counter.
		/// </summary>
		private ArrayList m_NodeList = null;
		private ArrayList m_InletList = null;
		private ArrayList m_OutfallList = null;
		private ArrayList m_DiversionList = null;
		private ArrayList m_SewerNodeList = null;
        private ArrayList m_PressureSewerNodeList = null;
        /// <summary>
        /// Starts as an empty list, while the other element lists stay null until SetNetwork
        /// assigns them.
        /// </summary>
        private ArrayList m_PressureNodeResultList = new ArrayList();
        
        private ArrayList m_CatchmentList = null;

        /// <summary>
        /// Built lazily by the GVFNetworkParser property from the current lists, and rebuilt by
        /// SetNetwork whenever isolated conduits were dropped.
        /// </summary>
        private GVFNetworkParser m_networkParser = null;
        private Syrofen.Calculations.GVFSolver.OutputReader.HydrographOutputManager m_HydrographOutputManager;
        /// <summary>
        /// Despite its type name, results are written through this object. SetNetwork creates it
        /// for storm runs, SewerProfile replaces it with a fresh one, and each run closes its
        /// binary writer at the end.
        /// </summary>
        protected GVFResultsReader m_ResultsWriter = null;
        private Syrofen.Support.Support.HmIDToObjectHashtable m_ElementIDToOutfallIDMap = new Syrofen.Support.Support.HmIDToObjectHashtable();
        /// <summary>
        /// Holds HmiIDs, not conduit objects, of the conduits that RemoveIsolatedLinks dropped;
        /// stays null when nothing was removed.
        /// </summary>
        private ArrayList m_RemovedPipeList = null;
        private WQengine m_WQEngine = null;
        private IGVFCulvertCalculator m_culvertCalculator;
		/// <summary>
		/// Defaults to true, so StormRun's design mode runs the second normal design pass unless a
		/// caller clears this.
		/// </summary>
		private bool m_hasRationalFlow = true;

		private IDTMSurfaceReader m_dtmReader;
		#endregion internal variables

		#region GVF Option Switches
        /// <summary>
        /// Temporarily added for GVFUnitTests
        /// </summary>
        public static bool IncludeConduitFlowTravelTimeInDesign = false;

        public static bool CanReduceConduitSizeAfterIncludeFlowTravelTimeDesignRun = true;

        public static bool OptimizeExcavation = false;
        #endregion GVF Option Switches

		#region Progress Event
		/// <summary>
		/// SewerProfileStarted is raised with the maximum progress step count boxed as the sender
		/// rather than this network. All three events relay the events of the GVFSewerProfile used
		/// in an extended-period run.
		/// </summary>
		public event EventHandler SewerProfileStarted;
		public event GVFCalculationProgressDelegate SewerProfileProgress;
		public event EventHandler SewerProfileFinished;
		#endregion

		/// <summary>
        /// Class constructor
        /// </summary>
        ///<remarks>Must call set commond data after constructing the GVFNetwork.</remarks>
        public GVFNetwork()
        {
			// The design object is created through a virtual factory, so a derived override of
			// NewGVFDesign runs before the derived class's own constructor body has executed.
			m_Designer = NewGVFDesign(this);
        }
        /// <summary>
        /// Storm network computation procedure including loading calculation and design run.
        /// </summary>
        public void StormRun()
        {
            // The try/finally makes sure the analysis cache writer is closed even when loading or
            // analysis throws.
            try
            {
			    // Hydraulic loading and the system CA sum run in both modes; only the steps after
			    // this point depend on RunMode.
			    GVFLoading myLoading = NewGVFLoading();
                myLoading.Network = this;
			    myLoading.HydraulicLoading();
			    myLoading.ComputeSystemCA();
			    if(m_CalOpt.RunMode == RunMode.Design)
			    {
				    // Design mode loads rational flows once and then designs; each later design
				    // pass starts from the sizes the previous pass produced.
				    myLoading.RationalLoading(m_Rain);
				    m_Designer.DesignRun(DesignStepType.Normal);
                    // With rational flow present, a second normal design pass runs on the sizes
                    // the first one produced.
                    if (HasRationalFlow)
                    {
                        m_Designer.DesignRun(DesignStepType.Normal);
                    }

                    // With travel time included, one more normal pass runs and the sizes are
                    // checked against discharge. Only a mismatch leads to the resize pass and an
                    // analysis pass, and only if the capacity check then fails again does a final
                    // increase-only pass run.
                    if (m_CalOpt.IncludeConduitFlowTravelTimeInDesign)
                    {
                        //re-run one more time the first design run
                        m_Designer.DesignRun(DesignStepType.Normal);
                        //Design2
                        if (!m_Designer.CheckConduitCapacityMatchDischarge(DesignStepType.IncreaseAndDecreasePipeSizesAfterDesignRun))
                        {
                            m_Designer.DesignRun(DesignStepType.IncreaseAndDecreasePipeSizesAfterDesignRun);
                            //Analysis2
                            AverageVelocityMethod myAverageVelocityMethod = m_CalOpt.AverageVelocityMethod;
                            // The analysis pass inside design always uses the uniform-flow
                            // velocity method; the caller's choice is saved beforehand and put
                            // back right after.
                            m_CalOpt.AverageVelocityMethod = AverageVelocityMethod.UniformFlow;
                            // Passing true keeps StormAnalysis from writing results to the cache,
                            // since this pass only feeds the following capacity check.
                            StormAnalysis(NewGVFLoading(), true);
                            m_CalOpt.AverageVelocityMethod = myAverageVelocityMethod;

                            if (!m_Designer.CheckConduitCapacityMatchDischarge(DesignStepType.IncreasePipeSizeAfterAnalysisRun))
                            {
                                //Design3
                                m_Designer.DesignRun(DesignStepType.IncreasePipeSizeAfterAnalysisRun);
                            }
                        }
                    }
			    }
			    else if(m_CalOpt.RunMode == RunMode.Analysis)
			    {
				    // Analysis mode solves the profile to convergence and writes results through
				    // StormAnalysis, then validates them before closing the cache.
				    StormAnalysis(myLoading, false);
				    m_Designer.ValidateAnalysisResults();
                    m_ResultsWriter.BinaryWriter.Close();
			    }
            }
            finally
            {
                // The writer is closed here only for analysis runs with the IsSewerCAD flag unset,
                // and only if it is still open, so an analysis that already closed it is not
                // closed twice.
                if (!m_IsSewerCAD && m_CalOpt.RunMode == RunMode.Analysis)
                {
                    if (m_ResultsWriter.IsOpen)
                    {
                        m_ResultsWriter.BinaryWriter.Close();
                    }
                }
            }
        }

        /// <summary>
        /// A storm analysis iteration.
        /// </summary>
        /// <param name="myLoading">GVFLoading instance.</param>
        /// <param name="forAjustPipeSize">Whether this function is called by GVFDesign.CheckConduitCapacityMatchDischarge().</param>
        public void StormAnalysis(GVFLoading myLoading, bool forAjustPipeSize)
        {
            //Rational Method Loading
            myLoading.RationalLoading(m_Rain);

            // Each diversion mapped to a conduit (PipeIndex other than -1, set by
            // SetInletPipeIndex) overwrites that conduit's discharge and system flow with the
            // diversion's fixed flow after loading.
            if (DiversionList.Count > 0)
            {
                for (int i = 0; i < DiversionList.Count; i++)
                {
                    GVFDiversion diversion = (GVFDiversion)DiversionList[i];
                    if (diversion.PipeIndex != -1)
                    {
                        GVFConduit pipe = (GVFConduit)PipeList[diversion.PipeIndex];
                        pipe.Discharge = diversion.Flow;
                        pipe.SystemFlow = diversion.Flow;
                    }
                }
            }

            // worstConvergePipeID receives the HmiID of the conduit whose flow changed most in the
            // last check, or stays -1 if no check ran or every change was zero.
            int numOfNetworkTraversals = 0;
            int worstConvergePipeID = -1;
            bool isConverged = false;

            // The full-depth velocity method needs only one traversal: a limit of 0 makes the loop
            // mark itself converged after the first profile. The change stays in the shared
            // options.
            if (m_CalOpt.AverageVelocityMethod == AverageVelocityMethod.FullDepth)
            {
                m_CalOpt.MaxNetworkTraversals = 0;
            }
            // Each traversal solves the whole profile, reloads rational flows from it and compares
            // them with the previous trial flows. The loop stops on convergence or when the count
            // reaches MaxNetworkTraversals, e.g. with a limit of 5 at most 5 profiles are solved.
            while (!(isConverged))
            {
                numOfNetworkTraversals++;
                StormProfile();

                //computre flow
                if (m_CalOpt.MaxNetworkTraversals == 0)
                {
                    isConverged = true;
                }
                else
                {
                    // Reloading after the profile updates each conduit's RationalFlow, which
                    // QconvergedCheck compares with the RationalFlowTry kept from the previous
                    // pass.
                    myLoading.RationalLoading(m_Rain);

                    isConverged = QconvergedCheck(this.PipeList, m_CalOpt, numOfNetworkTraversals, out worstConvergePipeID);
                }
                // Reaching the limit ends the loop even when isConverged is still false; that case
                // is reported through the success flag below.
                if (numOfNetworkTraversals == m_CalOpt.MaxNetworkTraversals)
                {
                    break;
                }
            }

            //Set some field values
            SetSomeStormResults(myLoading);

            // 0 marks a converged run and 1 a run that hit the traversal limit first.
            int calctionSuccessFlag = 0;
            if (!isConverged)
            {
                calctionSuccessFlag = 1;
            }
            // During a design-driven analysis the result fields above are still set, but nothing
            // goes to the cache or text file.
            if (forAjustPipeSize) return;          //In this case, we do not need to re-write storm results to binary cache file.

            // With no branches the traversal count is written as 0, however many loop passes ran.
            if (m_NumBranch == 0)
            {
                numOfNetworkTraversals = 0;
            }

            //write results to binary file
            m_ResultsWriter.StormWriter(numOfNetworkTraversals, calctionSuccessFlag, worstConvergePipeID);

            //write results to text file if 2 aruments are inputted
            if (m_ArgNum == 2)
            {
                m_ResultsWriter.WriteToTextFile(2, m_fileNameIn, ref m_e1);
            }
        }

        /// <summary>
        /// Solve the storm profile for a single network traversal
        /// </summary>
        public void StormProfile()
        {
            // One traversal loads each conduit with the latest system flow, solves every branch
            // from its downstream control, then the diversions, and finally gutter depths and
            // spreads.
            GVFNetworkParser myParser = this.GVFNetworkParser;

            GVFBranchCal myBranchCal = NewBranchCalculator();

            int I;

            //step#1: update the design and analysis ConduitSection, Declining, and pressure flow based on the discharge from the last iteration
            for (int i = 0; i < m_PipeList.Count; ++i)
            {
                // Flow is split evenly over parallel barrels before the section sees it, e.g. a
                // system flow of 30 through 3 barrels gives 10 per barrel as the section's
                // discharge.
                GVFConduit conduit = (GVFConduit)m_PipeList[i];
                conduit.Discharge = conduit.SystemFlow;
                conduit.DischargeInBarrel = conduit.Discharge / conduit.NumOfBarres;   // add: ajust the flow as a function of number of parallel barrels
                conduit.ConduitSection.FlowDischarge = conduit.DischargeInBarrel;
                m_PipeList[i] = conduit;
            }

            //step#2: Compute the branch profile branch by branch
            for (I = 1; I <= m_NumBranch; I++)
            {
                //Get the branch memebers' HmIDs
                int NumOfPipes = Convert.ToInt32(myParser.NumOfPipes[I - 1]);
                // Branches are numbered from 1. Each branch array lists conduit and node indices
                // from the downstream end, and SetDsElevation turns the branch's boundary into the
                // control elevation the branch calculation starts from.
                int[] IndexFromD = new int[2 * NumOfPipes];
                IndexFromD = BranchElementIndexFromD(I, myParser);
                //Get control invert
                double Dselev = SetDsElevation(I, myParser, IndexFromD);
                //compute branch profile
                myBranchCal.Calculation(NumOfPipes, IndexFromD, this.m_PipeList, this.m_NodeList, this.m_InletList, Dselev, m_CalOpt);
            }

            //step#3: compute the diversion profile
            //management of diversion input into the system
            //if there is a diversion which is considered as an inlet then check difference of discharges
            //if difference is significant covert the inlet (H) to diversion and recompute
            //iterate until no difference

            myBranchCal.DiversionProfile(m_PipeList, m_NodeList, m_CalOpt);

            // Gutter depths and spreads come last so they see the flows from all branches and
            // diversions.
            myBranchCal.ComputeAllDownstreamGutterLinkDepthSpreads(m_InletList);  // at last, compute the depth and spread.
        }

        /// <summary>
        /// In each subnetwork, sewer flow-routings and hydrograph summations are done, and the results are written to the binary cache file
        /// </summary>
        /// <param name="subnetworkOutfallID">Outfall ID for the subnetwork</param>
        public void SewerFlowRouting(int subnetworkOutfallID)
        {
            // Routes the one subnetwork that drains to the given outfall.
            GVFFlowRouting myFlowRouting = new GVFFlowRouting(this);

            //Store the current outfall id for later use
            m_CalOpt.CurrentOutfallID = subnetworkOutfallID;

            // In steady mode routing alone runs; nothing is written to the hydrograph cache here.
            if (m_CalOpt.SewerRunMode == SewerRunMode.Steady)
            {
                myFlowRouting.SteadyRouting(subnetworkOutfallID);
            }
            else
            {
                ArrayList sewerNodeIndicesInSubnetwork;
                ArrayList pipeIndicesInSubnetwork;
                ArrayList outfallIndicesInSubnetwork;
                ArrayList diversionIndicesInSubnetwork;

                // Extended-period routing reports which sewer nodes, conduits, outfalls and
                // diversions belong to the subnetwork, and those lists decide what gets written.
                myFlowRouting.EPSRouting(subnetworkOutfallID, out sewerNodeIndicesInSubnetwork, out pipeIndicesInSubnetwork, out outfallIndicesInSubnetwork, out diversionIndicesInSubnetwork);

                // A subnetwork with no sewer nodes writes nothing to the cache.
                if (sewerNodeIndicesInSubnetwork.Count > 0)
                {
                    // Write subnetwork results to cache file.
                    WriteSubnetworkHydrographResultsToCache(subnetworkOutfallID,
                                                            sewerNodeIndicesInSubnetwork,
                                                            pipeIndicesInSubnetwork,
                                                            outfallIndicesInSubnetwork,
                                                            diversionIndicesInSubnetwork);
                }
            }
        }

        /// <summary>
        /// Compute the water surface profile of the whole sewer network
        /// </summary>
        public void SewerProfile()
		{
			GVFSewerProfile sewerProfile = new GVFSewerProfile(this);

            //don't change the condition sequence of the next two lines
            m_ResultsWriter = new GVFResultsReader(this, m_NumBranch, m_PipeList, m_NodeList, m_InletList,
                m_OutfallList, m_SewerNodeList, m_PressureNodeResultList, m_DiversionList, m_CatchmentList, m_binaryFileName);
            // A new results object is built directly rather than through NewStormResultsWriter,
            // replacing any storm writer. Stage 1 is written before the backwater solution; stages
            // 2 and 3 follow a steady run.
            m_ResultsWriter.SewerWriter(1, m_CalOpt);

			try
			{
				// Steady runs solve the backwater once; extended-period runs solve it over time
				// and relay progress.
				if( m_CalOpt.SewerRunMode == SewerRunMode.Steady )
				{
                    sewerProfile.SteadyBackwater();
					m_ResultsWriter.SewerWriter(2, m_CalOpt);
                    m_ResultsWriter.SewerWriter(3, m_CalOpt);

				}
				else
				{
					try
					{
						// Handlers are attached only for the extended-period run and detached in
						// the finally block. Removing them with new delegate instances works
						// because C# delegates compare equal when target and method match.
						sewerProfile.SewerProfileStarted += new EventHandler(SewerProfile_Started);
						sewerProfile.SewerProfileProgress += new GVFCalculationProgressDelegate(SewerProfile_Progress);
						sewerProfile.SewerProfileFinished += new EventHandler(SewerProfile_Finished);


						sewerProfile.EPSBackwater();
					}
					finally
					{
						sewerProfile.SewerProfileStarted -= new EventHandler(SewerProfile_Started);
						sewerProfile.SewerProfileProgress -= new GVFCalculationProgressDelegate(SewerProfile_Progress);
						sewerProfile.SewerProfileFinished -= new EventHandler(SewerProfile_Finished);
					}

				}
			}
			finally
			{
				// The binary writer is closed even if the backwater solution throws.
				m_ResultsWriter.BinaryWriter.Close();
			}

		}
        /// <summary>
        /// Initialize the network.
        /// </summary>
        /// <param name="pList">ArrayList of GVFConduit.</param>
        /// <param name="nList">ArrayList of GVFManhole.</param>
        /// <param name="iList">ArrayList of GVFInlet.</param>
        /// <param name="cList">ArrayList of GVFCatchment.</param>
        /// <param name="oList">ArrayList of GVFBoundary.</param>
        /// <param name="dList">ArrayList of GVFDiversion.</param>
        /// <param name="sList">ArrayList of GVFManhole.</param>
        /// <param name="gvfRainfall"><see cref="IIDFRainfallTimeSeries"/>.</param>
        /// <param name="gvfCalOptions">GVFCalOptions.</param>
        /// <param name="binaryFileName">Cache file name.</param>
        /// <remarks>
        /// Network data structure are composed by ArrayList type variables.
        /// It is for users to monitor and control the computation process
        /// from interface (electronic form).
        /// </remarks>
        public void SetNetwork(ArrayList pList, ArrayList nList, ArrayList iList,
           ArrayList cList, ArrayList oList, ArrayList dList, ArrayList sList,
           IIDFRainfallTimeSeries gvfRainfall, GVFCalOptions gvfCalOptions, string binaryFileName)
        {
            // The lists are stored by reference, not copied, so conduits removed below also
            // disappear from the caller's list.
            m_binaryFileName = binaryFileName;

            m_PipeList = pList;
            m_NodeList = nList;
            m_InletList = iList;
            m_OutfallList = oList;
            m_DiversionList = dList;
            m_SewerNodeList = sList;

            m_CalOpt = gvfCalOptions;
            m_Rain = gvfRainfall;
            m_CatchmentList = cList;

            // After parsing network, remove links not connected to any branch or loop
            bool linkRemoved = RemoveIsolatedLinks();

            // Reset GVFNetworkParser if any changes to network have been made
            if (linkRemoved)
            {
                // RemoveIsolatedLinks read a parser built from the unpruned lists; a new parser is
                // built so branch arrays index the pruned conduit list.
                m_networkParser = new GVFNetworkParser(m_PipeList, m_NodeList, m_OutfallList);
            }

            m_calOpt1 = 1;
            // Counts are taken after pruning and after the parser is rebuilt, so m_NumConduit and
            // m_NumBranch match the lists the calculations use.
            m_NumConduit = m_PipeList.Count;
            m_NumManhole = m_NodeList.Count;
            m_NumOutfalls = m_OutfallList.Count;
            m_NumDiversion = m_DiversionList.Count;
            m_NumBranch = this.GVFNetworkParser.NumOfBranches;
            m_BranchOutfallID = new int[m_NumBranch];

            // The storm writer is created only when the IsSewerCAD flag is unset and a cache file
            // name was given; otherwise m_ResultsWriter keeps its previous value, which may be
            // null.
            if (!m_IsSewerCAD && m_binaryFileName != "")
            {
            m_ResultsWriter = this.NewStormResultsWriter(this.m_NumBranch,
                this.m_PipeList, this.m_NodeList, this.m_InletList,
                this.m_OutfallList, this.m_SewerNodeList, this.m_PressureNodeResultList,
                    this.m_DiversionList, this.m_CatchmentList, binaryFileName);
            }
            // Initial set-up runs last, once lists, options, rainfall, counts and writer are all
            // in place.
            NetworkInitialSet();

        }

        /// <summary>
        /// Validates the cover of the conduits.
        /// </summary>
        public void ValidateConduitCover()
        {
            m_Designer.ValidateConduitCover();
        }

        /// <summary>
        /// Overridable so derived networks can supply their own writer; SetNetwork uses it, while
        /// SewerProfile builds a GVFResultsReader directly.
        /// </summary>
        protected virtual GVFResultsReader NewStormResultsWriter(int NumB, System.Collections.ArrayList pL, System.Collections.ArrayList nL, System.Collections.ArrayList iL, System.Collections.ArrayList oL, System.Collections.ArrayList sL, System.Collections.ArrayList prL, ArrayList dL, ArrayList gcL, string fileNameOutBinary)
        {
            return new GVFResultsReader(
                this, NumB, pL, nL, iL, oL,
                sL, prL, dL, gcL, fileNameOutBinary);
        }

        /// <summary>
        /// Overridable loader factory; StormRun calls it for the main loading and again for the
        /// analysis pass inside design.
        /// </summary>
        protected virtual GVFLoading NewGVFLoading()
        {
        	return new GVFLoading(this);
        }
        protected virtual Syrofen.Calculations.GVFSolver.Design.GVFDesign NewGVFDesign(GVFNetwork aNetwork)
        {
            return new Syrofen.Calculations.GVFSolver.Design.GVFDesign(aNetwork);
        }

		/// <summary>
		/// Set-up passes append to these lists: SetPipeUpDownNodeIndex adds to JoinPipeIndex and
		/// NumPipeIn, and SetInlet adds to UpInletGutIndex. Clearing them before a repeated set-up
		/// keeps the same conduit or inlet from being counted twice.
		/// </summary>
		public void ClearNodeElementUpstreamPipeAndNodeList()
		{
			foreach(GVFManhole node in m_NodeList)
			{
				node.JoinPipeIndex.Clear();
				node.NumPipeIn = 0;
				node.NumPipeout = 0;
                node.OutPipeIndex.Clear();
			}
			foreach(GVFBoundary outfall in m_OutfallList)
			{
				outfall.UpNodeIndex.Clear();
				outfall.UpPipeIndex.Clear();
				outfall.UpInletGutIndex.Clear();
			}
		}

        /// <summary>
        /// Export sewer results from cache and import them to the same cache file right away.
        /// Real-time without anything needed to be computed.
        /// </summary>
        /// <param name="outfallID">Outfall ID for the subnetwork</param>
        /// <param name="sewerNodeIndicesInSubnetwork">Indices of sewer nodes in this sewer subnetwork</param>
        /// <param name="pipeIndicesInSubnetwork">Indices of conduits in this sewer subnetwork</param>
        /// <param name="outfallIndicesInSubnetwork">Indices of outfalls in this sewer subnetwork</param>
        /// <param name="diversionIndicesInSubnetwork">Indices of diversions in this sewer subnetwork</param>
        private void WriteSubnetworkHydrographResultsToCache(int outfallID,
            ArrayList sewerNodeIndicesInSubnetwork,
            ArrayList pipeIndicesInSubnetwork,
            ArrayList outfallIndicesInSubnetwork,
            ArrayList diversionIndicesInSubnetwork)
        {
            // Goes through the lazily created HydrographResultsManager, which needs the options
            // and cache file name stored by SetNetwork.
            HydrographResultsManager.WriteSubnetworkResults(outfallID, sewerNodeIndicesInSubnetwork, pipeIndicesInSubnetwork,
                outfallIndicesInSubnetwork, diversionIndicesInSubnetwork);
        }

        /// <summary>
        /// Sets the current <see cref="IPondRouteCalculator">calculator</see>.
        /// </summary>
        /// <param name="calculator">The calculator.</param>
        public void SetPondRouteCalculator(IPondRouteCalculator calculator)
        {
            m_calculator = calculator;
        }
        #region Properties
        /// <summary>
        /// Created on first access from the current conduit, node and outfall lists. SetNetwork
        /// replaces it after pruning so it does not keep indices into the unpruned list.
        /// </summary>
        public GVFNetworkParser GVFNetworkParser
        {
            get
            {
                if (m_networkParser == null)
                {
                    m_networkParser = new GVFNetworkParser(this.PipeList, this.NodeList, this.OutfallList);
                }
                return m_networkParser;
            }
        }
        public HydrographOutputManager HydrographResultsManager
        {
            get
            {
                if (m_HydrographOutputManager == null)
                {
                    // One point per hydrology time step from start to end inclusive, with the
                    // integer cast truncating. E.g. a duration of 60 and a step of 5 give 13
                    // points, and 62 with 5 give 12 + 1 = 13.
                    int timeSeriesPointsCount = (int)(m_CalOpt.CalDurationTime / m_CalOpt.HydrologyTimeStep) + 1;
                    m_HydrographOutputManager = new Syrofen.Calculations.GVFSolver.OutputReader.HydrographOutputManager(this, m_binaryFileName, timeSeriesPointsCount);
                }
                return m_HydrographOutputManager;
            }
        }

        /// <summary>
        /// Gets the current <see cref="IPondRouteCalculator">calculator</see>.
        /// </summary>
        public IPondRouteCalculator PondRouteCalculator
        {
            get
            {
                return m_calculator;
            }
        }
        public string fileNameIn
        {
            get
            {
                return m_fileNameIn;
            }
            set
            {
                m_fileNameIn = value;
            }
        }
        public string fileNameOut
        {
            get
            {
                return m_fileNameOut;
            }
            set
            {
                m_fileNameOut = value;
            }
        }

        /// <summary>
        /// SewerProfile replaces this object each time it runs, so a reference taken earlier may be
        /// stale.
        /// </summary>
        public GVFResultsReader ResultsWriter
        {
            get
            {
                return m_ResultsWriter;
            }
            set
            {
                m_ResultsWriter = value;
            }
        }
        public int calOpt1
        {
            get
            {
                return m_calOpt1;
            }
            set
            {
                m_calOpt1 = value;
            }
        }
        /// <summary>
        /// These counts can be set independently of the lists; helpers treat them as list lengths,
        /// so a set value must match the list it describes.
        /// </summary>
        public int NumConduit
        {
            get
            {
                return m_NumConduit;
            }
            set
            {
                m_NumConduit = value;
            }
        }
        public int NumManhole
        {
            get
            {
                return m_NumManhole;
            }
            set
            {
                m_NumManhole = value;
            }
        }


        public int NumOutfalls
        {
            get
            {
                return m_NumOutfalls;
            }
            set
            {
                m_NumOutfalls = value;
            }
        }
        public int NumBranch
        {
            get
            {
                return m_NumBranch;
            }
            set
            {
                m_NumBranch = value;
            }
        }
        public int NumDiversion
        {
            get
            {
                return m_NumDiversion;
            }
            set
            {
                m_NumDiversion = value;
            }
        }

        public int NumCatchment
        {
            get
            {
                return m_NumCatchment;
            }
            set
            {
                m_NumCatchment = value;
            }
        }
        public ArrayList PipeList
        {
            get
            {
                return m_PipeList;
            }
            set
            {
                m_PipeList = value;
            }
        }
        public ArrayList NodeList
        {
            get
            {
                return m_NodeList;
            }
            set
            {
                m_NodeList = value;
            }
        }

        public ArrayList InletList
        {
            get
            {
                return m_InletList;
            }
            set
            {
                m_InletList = value;
            }
        }
        public ArrayList CatchmentList
        {
            get
            {
                return m_CatchmentList;
            }
            set
            {
                m_CatchmentList = value;
            }
        }

        public ArrayList OutfallList
        {
            get
            {
                return m_OutfallList;
            }
            set
            {
                m_OutfallList = value;
            }
        }

        public ArrayList DiversionList
        {
            get
            {
                return m_DiversionList;
            }
            set
            {
                m_DiversionList = value;
            }
        }

        public ArrayList SewerNodeList
        {
            get
            {
                return m_SewerNodeList;
            }
            set
            {
                m_SewerNodeList = value;
            }
        }


        /// <summary>
        /// Stays null until a caller sets it; SetNetwork does not touch it.
        /// </summary>
        public ArrayList PressureSewerNodeList
        {
            get
            {
                return m_PressureSewerNodeList;
            }
            set
            {
                m_PressureSewerNodeList = value;
            }
        }

        public ArrayList PressureNodeResultList
        {
            get
            {
                return m_PressureNodeResultList;
            }
            set
            {
                m_PressureNodeResultList = value;
            }
        }

        public double e1
        {
            get
            {
                return m_e1;
            }
            set
            {
                m_e1 = value;
            }
        }
        public IIDFRainfallTimeSeries Rainfall
        {
            get
            {
                return m_Rain;
            }
        }
		public GVFCalOptions CalcOption
		{
			get { return m_CalOpt; }
            set { m_CalOpt = value; }
		}
        public Syrofen.Calculations.GVFSolver.Design.GVFDesign Designer
        {
            get { return m_Designer; }
            set { this.m_Designer = value; }
        }

        public bool IsSewerCAD
        {
            get
            {
                return m_IsSewerCAD;
            }
            set
            {
                m_IsSewerCAD = value;
            }
        }

		public bool HasRationalFlow
		{
			get
			{
				return m_hasRationalFlow;
			}
			set
			{
				m_hasRationalFlow = value;
			}
		}

        public bool IsRunningTest
        {
            get
            {
                return m_isRunningTest;
            }
            set
            {
                m_isRunningTest = value;
            }

        }
		
		/// <summary>
		/// Get or Set the <see cref="IGVFCulvertCalculator"/>.
		/// </summary>
        public IGVFCulvertCalculator CulvertCalculator
		{
			get
			{
				return m_culvertCalculator;
			}
			set
			{
				m_culvertCalculator = value;
			}
		}

        public IDTMSurfaceReader DTMSurfaceReader
        {
            get
            {
                return m_dtmReader;
            }

            set
            {
                m_dtmReader = value;
            }
        }

        /// <summary>
        /// Null when no conduit was removed; otherwise the HmiIDs of the removed conduits in
        /// removal order.
        /// </summary>
        public ArrayList RemovedPipeList
        {
            get { return m_RemovedPipeList; }
        }

        /// <summary>
        /// Created on first access and then reused for the life of this network.
        /// </summary>
        public WQengine WQEngine
        {
            get
            {
                if (m_WQEngine == null)
                {
                    m_WQEngine =new WQengine(this);
                }

                return m_WQEngine;
            }
        }

        #endregion Properties

        /// <summary>
        /// Overridable; StormProfile creates a fresh branch calculator for every traversal.
        /// </summary>
        protected virtual GVFBranchCal NewBranchCalculator()
        {
            return new GVFBranchCal(this);
        }

        protected virtual GVFCalOptions NewCalcOptions(int calcOptionNumber)
        {
            return new GVFCalOptions(calcOptionNumber);
        }
        public virtual GVFManhole NewManhole()
        {
            return new GVFManhole();
        }

        public virtual GVFInlet NewInlet()
        {
            return new GVFInlet();
        }
        #region static methods
        /// <summary>
        /// Returns the branch's conduit and node indices ordered from the upstream end by reversing
        /// the downstream-ordered array. From [P3, N3, P2, N2, P1, N1] it gives [N1, P1, N2, P2,
        /// N3, P3]: odd positions hold conduits, the position before each conduit holds its
        /// upstream node, and the last conduit has no downstream node in the array.
        /// </summary>
        public static int[] BranchElementIndexFromU(int BranchNo, GVFNetworkParser aParser)
        {
            int NumOfPipes = Convert.ToInt32(aParser.NumOfPipes[BranchNo - 1]);
            int[] Index = new int[2 * NumOfPipes];
            int[] IndexFromD = new int[2 * NumOfPipes];
            IndexFromD = BranchElementIndexFromD(BranchNo, aParser);

            for (int K = 0; K < 2 * NumOfPipes; K++)
            {
                Index[K] = IndexFromD[2 * NumOfPipes - 1 - K];
            }

            return Index;
        }


        /// <summary>
        /// ElementIndex is one flat list holding 2 × NumOfPipes entries per branch in branch order,
        /// so branch B starts after the entries of branches 1 to B-1. For pipe counts [3, 2],
        /// branch 2 starts at offset 6 and reads entries 6 to 9. Entry 0 of the result is the
        /// downstream-most conduit and entry 1 its upstream node.
        /// </summary>
        public static int[] BranchElementIndexFromD(int BranchNo, GVFNetworkParser aParser)
        {
            int NumOfPipes = Convert.ToInt32(aParser.NumOfPipes[BranchNo - 1]);
            int[] IndexFromD = new int[2 * NumOfPipes];
            int NumPreIncrease = 0;
            for (int K = 1; K < BranchNo; K++)
            {
                int NumOfK = Convert.ToInt32(aParser.NumOfPipes[K - 1]);
                NumPreIncrease = NumPreIncrease + 2 * NumOfK;
            }

            for (int i = 0; i < 2 * NumOfPipes; i++)
            {
                IndexFromD[i] = (int)aParser.ElementIndex[NumPreIncrease + i];
            }

            return IndexFromD;
        }

        /// <summary>
        /// Compares each conduit's newly loaded RationalFlow with its trial flow RationalFlowTry.
        /// Convergence means the largest absolute difference is below DischargeConvergence;
        /// otherwise every trial flow is relaxed toward the new flow for the next traversal.
        /// </summary>
        private bool QconvergedCheck(ArrayList aPipeList, GVFCalOptions aCalOpt, int iterationNumb, out int worstConvergePipeID)
        {
            GVFConduit aPipe;
            bool convergentFlag = false;
            double worstConvergence1 = 0;
            double worstConvergence2 = 0;
            double worstConvergence3 = 0;
            int worstPipeID1 = 0;
            int worstPipeID2 = 0;
            int worstPipeID3 = 0;
            int numConduit = aPipeList.Count;
            worstConvergePipeID = -1;
            double relaxationFactor = 1;

            // Longer traversal limits damp the update more. Below 20 the factor is 1, so the trial
            // simply takes the new flow; a limit of 20 gives 0.6, 30 gives 0.4, and from 45 upward
            // the factor is held at 0.1.
            if (m_CalOpt.MaxNetworkTraversals >= 20)
            {
                relaxationFactor = 1 - 0.02 * m_CalOpt.MaxNetworkTraversals;
            }

            if (relaxationFactor < 0.1)
            {
                relaxationFactor = 0.1;
            }

            // The three largest differences are tracked, but only the largest decides convergence
            // and supplies the reported conduit HmiID.
            for (int I = 0; I < aPipeList.Count; I++)
            {
                aPipe = (GVFConduit)aPipeList[I];
                double convergence = System.Math.Abs(aPipe.RationalFlow - aPipe.RationalFlowTry);
                if (convergence > worstConvergence1)
                {
                    worstConvergence1 = convergence;
                    worstPipeID1 = aPipe.HmiID;
                    worstConvergePipeID = worstPipeID1;
                }
                else if (convergence > worstConvergence2)
                {
                    worstConvergence2 = convergence;
                    worstPipeID2 = aPipe.HmiID;
                }
                else if (convergence > worstConvergence3)
                {
                    worstConvergence3 = convergence;
                    worstPipeID3 = aPipe.HmiID;
                }
            }

            // Strictly less than: a difference equal to the tolerance still counts as not
            // converged.
            if (worstConvergence1 < aCalOpt.DischargeConvergence)
            {
                convergentFlag = true;
            }
            else
            {
                for (int i = 0; i < aPipeList.Count; i++)
                {
                    aPipe = (GVFConduit)aPipeList[i];
                    // Weighted average of new and old trial flow, e.g. factor 0.6 with
                    // RationalFlow 10 and RationalFlowTry 8 gives 0.6 × 10 + 0.4 × 8 = 9.2.
                    aPipe.RationalFlowTry = relaxationFactor * aPipe.RationalFlow + (1 - relaxationFactor) * aPipe.RationalFlowTry;
                    aPipeList[i] = aPipe;
                }
            }

            return convergentFlag;
        }
		#endregion

		/// <summary>
		/// Collects the edge IDs of every branch and loop from the dynamic network parser, then
		/// removes each conduit whose HmiID is in none of them, except diversions, which are kept.
		/// Returns true when at least one conduit was removed.
		/// </summary>
		private bool RemoveIsolatedLinks()
		{
			bool hasPipeRemoved = false;
			DWNetworkParser myDynamicParser = this.GVFNetworkParser.DWNetworkParser;
			// Used only as a set of conduit IDs; the stored values are null.
			IDictionary allPipesInBranchOrLoop = new Hashtable(myDynamicParser.NumberOfLinks);

			int numBranches;
			int numLoops;
			int pipeIndex = 0;

			// Add pipes in branches to allPipesInBranchOrLoop
			numBranches = myDynamicParser.NumberOfBranches;
			for (int i = 0; i < numBranches; i++)
			{
				IHBranch branch = myDynamicParser.GetBranch(i);
				AddPipesToMap(branch, allPipesInBranchOrLoop);
			}

			// Add pipes in loops to allPipesInBranchOrLoop
			numLoops = myDynamicParser.NumberOfLoops;
			for (int i = 0; i < numLoops; i++)
			{
				IHBranch loop = myDynamicParser.GetLoop(i);
				AddPipesToMap(loop, allPipesInBranchOrLoop);
			}

			// Remove pipes that aren't in a branch or loop
			pipeIndex = 0;
			// The index only advances when nothing is removed, because RemoveAt shifts the next
			// conduit into the current position.
			while (pipeIndex < m_PipeList.Count)
			{
				GVFConduit conduit = (GVFConduit)m_PipeList[pipeIndex];
				int currID = conduit.HmiID;
				if (!allPipesInBranchOrLoop.Contains(currID) && !conduit.IsDiversion)
				{
                    if (m_RemovedPipeList == null) m_RemovedPipeList = new ArrayList(); 
                    m_RemovedPipeList.Add(currID);
					m_PipeList.RemoveAt(pipeIndex);
					hasPipeRemoved = true;
				}
				else
				{
					pipeIndex++;
				}
			}

			return hasPipeRemoved;
		}

		/// <summary>
		/// A conduit may be an edge of several branches or loops; the Contains check matters
		/// because Hashtable.Add throws on a duplicate key.
		/// </summary>
		private void AddPipesToMap(IHBranch br, IDictionary pipeMap)
		{
			int numEdges = br.NumberOfEdges;
			for (int edgeIndex = 0; edgeIndex < numEdges; edgeIndex++)
			{
				int currEdgeID = br.GetEdgeID(edgeIndex);
				if (!pipeMap.Contains(currEdgeID))
				{
					pipeMap.Add(currEdgeID, null);
				}
			}
		}

        /// <summary>
        /// Reverses the ground surface points of the conduits whose start and stop nodes are reversed.
        /// </summary>
        public void ReverseDTMGroundPointsForConduitsWithStartAndStopReverted()
        {
            // For each conduit whose start and stop were swapped, reverses the ground profile read
            // from the surface and measures its stations from the other end. A DTMSurfaceReader
            // must be set whenever such a conduit exists; conduits with no surface points (null)
            // are skipped.
            for (int i = 0; i < m_PipeList.Count; i++)
            {
                GVFConduit conduit = (GVFConduit)m_PipeList[i];
                if (conduit.StartStopReversed)
                {
                    IList<Point> groundPoints = DTMSurfaceReader.ReadLinkSurfaceElevations(conduit.HmiID);
                    if (groundPoints != null)
                    {
                        int pointCount = groundPoints.Count;
                        // The last station is the profile's full length along the conduit, read
                        // before the order changes.
                        double lastStation = groundPoints[pointCount - 1].X;

                        // reverse the order of the points
                        for (int j = 0; j < pointCount / 2; j++)
                        {
                            // Swapping pairs from both ends reverses the list in place; with an
                            // odd count the middle point stays where it is.
                            Point temp = groundPoints[j];
                            groundPoints[j] = groundPoints[pointCount - 1 - j];
                            groundPoints[pointCount - 1 - j] = temp;
                        }

                        // measure the stations from the other end
                        for (int j = 0; j < pointCount; j++)
                        {
                            Point point = groundPoints[j];
                            // Example: stations 0, 40 and 100 become 100, 40, 0 after reversal and
                            // then 0, 60, 100, so the profile again starts at 0 and increases.
                            point.X = lastStation - point.X;
                            groundPoints[j] = point;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the water surface elevation a branch profile starts from. BoundaryIndex is
        /// negative when the branch ends at an outfall and otherwise names the manhole where it
        /// joins another branch.
        /// </summary>
        public double SetDsElevation(int BranchNo, GVFNetworkParser myParser, int[] IndexFromD)
        {
            double DSHGLevation = 0;
            int DSIndex = (int)myParser.BoundaryIndex[BranchNo - 1];

            if (DSIndex < 0)
            {
                // Outfall index decoding: -1 gives outfall 0 and -3 gives outfall 2.
                int Index = -DSIndex - 1;

                GVFBoundary myOutfall = (GVFBoundary)m_OutfallList[Index];

                int PipeIndexTemp = IndexFromD[0];
                int POINTDS = IndexFromD[1];
                GVFConduit myPipeDsND = (GVFConduit)m_PipeList[PipeIndexTemp];
                // The outfall takes the downstream-most conduit's discharge before computing its
                // elevation.
                myOutfall.Discharge = myPipeDsND.Discharge;
                DSHGLevation = myOutfall.getDsElevation();
                // For a pipe arch the rise is RiseInInches divided by 12 instead of the section's
                // Rise.
                double riseInPipe = myPipeDsND.ConduitSection.Rise;
                if (myPipeDsND.ConduitSection is PipeArchSection)
                {
                    riseInPipe = ((PipeArchSection)myPipeDsND.ConduitSection).RiseInInches / 12.0;
                }

                if (myOutfall.aBoundaryType == BoundaryConditionTypeEnum.Crown)
                {
                    // A crown outfall controls the branch at the crown of the last pipe's
                    // stop end: stop invert plus rise.
                    DSHGLevation = myPipeDsND.StopInvertElevation + riseInPipe;
                }
                // The chosen elevation is also stored as the outfall's hydraulic grade line.
                myOutfall.HydraulicGradeLine = DSHGLevation;
                m_OutfallList[Index] = myOutfall;
            }
            else
            {
                GVFManhole myManholeDs = (GVFManhole)m_NodeList[DSIndex];
                GVFConduit myPipeDsND = (GVFConduit)m_PipeList[IndexFromD[0]];
                // At a junction manhole the control is the manhole's computed elevation plus the
                // exit loss of the conduit entering it, e.g. 100.0 plus 0.3 gives 100.3.
                DSHGLevation = myManholeDs.ComputedElevation + myPipeDsND.ExitLoss;
                // For head loss type 7 the control is instead the conduit's own flow depth above
                // its stop invert.
                if (myManholeDs.HeadLossType == 7)
                {
                    DSHGLevation = myPipeDsND.ConduitSection.FlowDepth + myPipeDsND.StopInvertElevation;
                }

                double rimElevation = myManholeDs.RimElevation;
                // The result is capped at the rim, e.g. 100.3 against a rim of 100.2 returns
                // 100.2; a bolted cover removes the cap.
                if (myManholeDs.BoltedCover)
                {
                    rimElevation = double.MaxValue;
                }

                if (myManholeDs.IsPond)
                {
                    rimElevation = 2000.0 + myPipeDsND.DepthIn;			//This is the arbitary value for the pond's top elevation!!
                }

                if (DSHGLevation > rimElevation)
                {
                    DSHGLevation = rimElevation;
                }
            }

            return DSHGLevation;
        }

        /// <summary>
        /// Walks every branch from upstream, storing each conduit's node indices, marking
        /// branch-end and outfall-end conduits, counting incoming conduits at downstream manholes
        /// and raising node crowns. Diversion conduits are then placed by matching node HmiIDs.
        /// Flags are reset on each call, but manhole lists are appended to and need
        /// ClearNodeElementUpstreamPipeAndNodeList first.
        /// </summary>
        private void SetPipeUpDownNodeIndex(GVFNetworkParser aParser, ArrayList aPipeList, ArrayList aNodeList, ArrayList aFallList)
        {
            GVFConduit thisPipe;
            //--------------01. upDown Node Index of each pipe----------------
            //Step 1. Get HmIDs of pipes in the branch from uppermost to the downstreammost
            //Step 2. Get HmIDs of nodes in the branch from uppermost to the downstreammost 
            //Step 3. Get nodes indexes of the upstream and downsream nodes of each pipe, and set values to the two pipe arraylist memebrs
            for (int I = 1; I <= m_NumBranch; I++)
            {
                int NumOfPipes = Convert.ToInt32(aParser.NumOfPipes[I - 1]);
                int[] IndexFromU = new int[2 * NumOfPipes];
                IndexFromU = BranchElementIndexFromU(I, aParser);

                // K steps over odd positions only, which hold conduit indices in the
                // upstream-ordered array; K - 1 is the upstream node and K + 1 the next node down.
                for (int K = 1; K < 2 * NumOfPipes; K = K + 2)
                {
                    int TempND = IndexFromU[K]; //conduit index

                    thisPipe = (GVFConduit)aPipeList[TempND];
                    thisPipe.Dsfall = false;		//only used in storm network, no use in sewer network!!1
                    thisPipe.IsBranchDs = false;

                    int UpNode = IndexFromU[K - 1];
                    int DownNode = -1;
                    if (K < 2 * NumOfPipes - 1)
                    {
                        DownNode = IndexFromU[K + 1];
                    }


                    // A negative boundary is decoded to an outfall index as in SetDsElevation,
                    // e.g. -2 gives outfall 1 and the last conduit gets Dsfall. A non-negative one
                    // is the manhole where this branch joins another.
                    int Outfall = (int)aParser.BoundaryIndex[I - 1];		//-1 no outfall

                    if (Outfall < 0)
                    {
                        Outfall = -Outfall - 1;
                        if (K == 2 * NumOfPipes - 1)
                        {
                            thisPipe.Dsfall = true;
                        }
                    }


                    // The last conduit takes the boundary as its downstream node, so its
                    // DownNodeIndex points into the outfall list when Dsfall is set and into the
                    // node list otherwise.
                    if (K == 2 * NumOfPipes - 1)
                    {
                        DownNode = Outfall;
                        thisPipe.IsBranchDs = true;
                    }



                    thisPipe.UpNodeIndex = UpNode;
                    thisPipe.DownNodeIndex = DownNode;

                    // Only downstream ends at manholes are counted; conduits ending at an outfall
                    // leave the node list untouched.
                    if (DownNode >= 0 && !thisPipe.Dsfall)
                    {
                        GVFManhole myManhole = (GVFManhole)aNodeList[DownNode];
                        myManhole.NumPipeIn = myManhole.NumPipeIn + 1;
                        myManhole.JoinPipeIndex.Add(TempND);
                        // A lateral conduit entering a manhole of head loss type 8 is flagged as
                        // needing lateral flow.
                        if (thisPipe.IsLateral && myManhole.HeadLossType == 8)
                        {
                            thisPipe.IsLateralFlowNeeded = true;
                        }

                        //find manhole's top crown invert elevaltion by cross comparing its downsteam and upsteam ptr
                        double PipeTopInvert = thisPipe.StopInvertElevation + thisPipe.ConduitSection.Rise;
                        // The manhole keeps the highest crown among the conduits touching it: stop
                        // invert plus rise for incoming conduits, start invert plus rise for
                        // outgoing ones, e.g. invert 95.0 and rise 1.5 give 96.5.
                        if (PipeTopInvert > myManhole.topCrownElevation)
                        {
                            myManhole.topCrownElevation = PipeTopInvert;
                        }

                        aNodeList[DownNode] = myManhole;

                    }
                    if (UpNode >= 0)
                    {
                        GVFManhole myManhole = (GVFManhole)aNodeList[UpNode];
                        //find manhole's top crown invert elevaltion by cross comparing its downsteam and upsteam ptr
                        double PipeTopInvert = thisPipe.StartInvertElevation + thisPipe.ConduitSection.Rise;
                        if (PipeTopInvert > myManhole.topCrownElevation)
                        {
                            myManhole.topCrownElevation = PipeTopInvert;
                        }

                        aNodeList[UpNode] = myManhole;
                    }


                    // The node records the rise of the conduit leaving it; if several leave, the
                    // one processed last wins.
                    if (UpNode >= 0)
                    {
                        GVFManhole myManhole = (GVFManhole)aNodeList[UpNode];
                        myManhole.DsPipeDiameter = thisPipe.ConduitSection.Rise;
                        aNodeList[UpNode] = myManhole;
                    }

                    // A conduit starting at a wet well is marked virtual; the flag is reset first
                    // so an earlier set-up does not carry over.
                    thisPipe.IsVirtual = false;
                    if (((GVFManhole)aNodeList[UpNode]).IsWetwell)
                    {
                        thisPipe.IsVirtual = true;
                    }

                    aPipeList[TempND] = thisPipe;
                }
            }
            //----------------------01 end----------------
            //--------------02. upstream and downstream pipe index of each pipe----------------

			for (int I = 0; I < aPipeList.Count; I++)
			{
				thisPipe = (GVFConduit)aPipeList[I];
				// Diversion conduits are placed by scanning the node list for their start and stop
				// HmiIDs. Dsfall starts true and is cleared only when the stop node is found among
				// the manholes.
				if (thisPipe.IsDiversion)
				{
					thisPipe.Dsfall = true;
					GVFManhole myManhole = new GVFManhole();
					for (int J = 0; J < aNodeList.Count; J++)
					{
						myManhole = (GVFManhole)aNodeList[J];
						if (myManhole.HmiID == thisPipe.StartNodeID)
						{
							thisPipe.UpNodeIndex = J;
						}
						if (myManhole.HmiID == thisPipe.StopNodeID)
						{
							thisPipe.DownNodeIndex = J;
							thisPipe.Dsfall = false;
						}
					}
				}
			}
        }

        /// <summary>
        /// Computes, in degrees, the turn between a conduit and the conduit leaving its downstream
        /// manhole, skipping user-defined angles and conduits ending at an outfall. It reads the
        /// node indices stored by SetPipeUpDownNodeIndex, so that must run first.
        /// </summary>
        private void SetPipeBendAngle(GVFNetworkParser aParser, ArrayList aPipeList, ArrayList aNodeList, ArrayList aFallList)
        {

            GVFConduit pipe;
            GVFConduit pipeDs;
            GVFManhole manholeUp;
            GVFBoundary outfallDs;

            for (int I = 1; I <= m_NumBranch; I++)
            {
                int NumOfPipes = Convert.ToInt32(aParser.NumOfPipes[I - 1]);
                int[] IndexFromU = new int[2 * NumOfPipes];//number is composed of manhole & boundary

                IndexFromU = BranchElementIndexFromU(I, aParser);

                for (int K = 1; K < 2 * NumOfPipes; K = K + 2)
                {
                    int TempND = IndexFromU[K]; //conduit index

                    pipe = (GVFConduit)aPipeList[TempND];

                    // Every conduit without a user-defined angle is reset to 0 first, so conduits
                    // ending at an outfall end up with 0.
                    if (!pipe.IsUserDefinedBendAngle)// This goes for the particular case where the user want to ovewrite the bend angle
                    {
                        pipe.BendAngle = 0.0;
                        if (!pipe.Dsfall)
                        {

                            int UpNode = pipe.UpNodeIndex;
                            int DownNode = pipe.DownNodeIndex;

                            double XUp;
                            double YUp;
                            double XMid;
                            double YMid;
                            double XDs;
                            double YDs;

                            manholeUp = (GVFManhole)aNodeList[UpNode];
                            XUp = manholeUp.X;
                            YUp = manholeUp.Y;

                            manholeUp = (GVFManhole)aNodeList[DownNode];
                            XMid = manholeUp.X;
                            YMid = manholeUp.Y;
                            int HmiIDMid = manholeUp.HmiID;

                            int Index1 = 0;
                            // Finds the conduit that starts at this conduit's downstream manhole;
                            // if several do, the last one in the list is used.
                            for (int ID = 0; ID < m_NumConduit; ID++)
                            {
                                pipeDs = (GVFConduit)aPipeList[ID];
                                if (DownNode == pipeDs.UpNodeIndex)
                                {
                                    Index1 = ID;
                                }
                            }

                            pipeDs = (GVFConduit)aPipeList[Index1];
                            int IndexDsManHole = pipeDs.DownNodeIndex; //downstream node or outfall index

                            //read the downstream point from either the outfalls or the manholes
                            if (pipeDs.Dsfall)
                            {
                                // When the downstream conduit ends at an outfall, its far end
                                // comes from the outfall list, because its DownNodeIndex is an
                                // outfall index there.
                                outfallDs = (GVFBoundary)aFallList[IndexDsManHole];
                                XDs = outfallDs.X;
                                YDs = outfallDs.Y;
                            }
                            else
                            {
                                manholeUp = (GVFManhole)aNodeList[IndexDsManHole];
                                XDs = manholeUp.X;
                                YDs = manholeUp.Y;
                            }


                            // A zero or NaN BendDownstreamMostX means the conduit has no bend, so
                            // the upstream manhole stays the start point.
                            if (!double.IsNaN(pipe.BendDownstreamMostX) && pipe.BendDownstreamMostX != 0.0)
                            {
                                // The pipe has a bend defined, so the upstream point of the first vector
                                // is replaced by the downstream-most bend point (BendDownstreamMostX and Y) of the pipe.
                                if (System.Math.Abs(XUp - pipe.BendDownstreamMostX) > 0.01)
                                {
                                    XUp = pipe.BendDownstreamMostX;
                                }
                                if (System.Math.Abs(YUp - pipe.BendDownstreamMostY) > 0.01)
                                {
                                    YUp = pipe.BendDownstreamMostY;
                                }
                            }


                            // The second vector ends at the downstream conduit's bend point rather
                            // than its far node when that point differs from the junction manhole
                            // by more than 0.01 in a coordinate.
                            if (!double.IsNaN(pipeDs.BendX))
                            {
                                if (System.Math.Abs(XMid - pipeDs.BendX) > 0.01)
                                {
                                    XDs = pipeDs.BendX;
                                }
                                if (System.Math.Abs(YMid - pipeDs.BendY) > 0.01)
                                {
                                    YDs = pipeDs.BendY;
                                }
                            }

                            double vectorOneX;
                            double vectorOneY;
                            double vectorTwoX;
                            double vectorTwoY;

                            double vectorOneLength; //are the upstream influencing pipe
                            double vectorTwoLength; //are the downstream influencing pipe

                            double productVectorOneTwo;
                            double bendAngle;
                            double bendAngleInDegree;


                            vectorOneX = XMid - XUp;
                            vectorOneY = YMid - YUp;
                            vectorTwoX = XDs - XMid;
                            vectorTwoY = YDs - YMid;

                            vectorOneLength = System.Math.Sqrt(vectorOneX * vectorOneX + vectorOneY * vectorOneY);
                            vectorTwoLength = System.Math.Sqrt(vectorTwoX * vectorTwoX + vectorTwoY * vectorTwoY);

                            productVectorOneTwo = vectorOneX * vectorTwoX + vectorOneY * vectorTwoY;

                            // The angle comes from the dot product of the two vectors: 0 for a
                            // straight run, 180 for a full reversal. E.g. vectors (10, 0) and (0,
                            // 5) have a dot product of 0, giving π/2, which is 90 degrees.
                            bendAngle = System.Math.Acos(productVectorOneTwo / vectorOneLength / vectorTwoLength);

                            if (Double.IsNaN(bendAngle))
                            {
                                bendAngle = 0;	//If it results in a NaN, this means that both stations on the map are the exact same
                            }

                            // Converts radians to degrees: 360 / 2 / π equals 180 / π.
                            bendAngleInDegree = bendAngle * 360 / 2 / System.Math.PI;
                            pipe.BendAngle = bendAngleInDegree;

                            aPipeList[TempND] = pipe;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links each diversion to the inlet positions at its upstream and downstream nodes: the
        /// inlet records the diversion index as outgoing or incoming, and the diversion records the
        /// inlet position. An inlet HmiID of -1 marks a plain manhole, which is matched through the
        /// parallel node list.
        /// </summary>
        private void SetInletDiversionIndex(ArrayList aNodeList, ArrayList aInletList, ArrayList aDiversionList)
        {
            if (m_NumDiversion == 0)
            {
                return;
            }

            GVFInlet myInlet;
            GVFManhole myManhole;
            GVFDiversion myDiversion;

            for (int I = 0; I < m_NumDiversion; I++)
            {
                myDiversion = (GVFDiversion)aDiversionList[I];
                int UpstreamID = myDiversion.UpstreamNodeID;
                int DownstreamID = myDiversion.DnstreamNodeID;

                // Inlet list and node list are walked with the same index, so both must hold at
                // least m_NumManhole entries.
                for (int J = 0; J < m_NumManhole; J++)
                {
                    myInlet = (GVFInlet)aInletList[J];
                    myManhole = (GVFManhole)aNodeList[J];

                    int invertID = myInlet.HmiID;
                    int manholeInvertID = myManhole.HmiID;

                    if (invertID == UpstreamID) //manhole
                    {
                        myInlet.DiversionOutIndex.Add(I);
                        myDiversion.UpstreamNodeIndex = J;
                    }

                    if (invertID == DownstreamID) //manhole
                    {
                        myInlet.DiversionInIndex.Add(I);
                        myDiversion.DnstreamNodeIndex = J;
                    }

                    // A plain manhole is matched by its node's HmiID; an inlet with a real HmiID
                    // is matched only by that ID.
                    if (((invertID == -1) & (manholeInvertID == UpstreamID)))
                    {
                        myInlet.DiversionOutIndex.Add(I);
                        myDiversion.UpstreamNodeIndex = J;
                    }

                    if (((invertID == -1) & (manholeInvertID == DownstreamID)))
                    {
                        myInlet.DiversionInIndex.Add(I);
                        myDiversion.DnstreamNodeIndex = J;
                    }

                    aInletList[J] = myInlet;
                }
            }
        }

        /// <summary>
        /// Records for each diversion the position of the conduit with the same HmiID, or -1 if
        /// none; StormAnalysis uses this to put the diversion flow on that conduit.
        /// </summary>
        private void SetInletPipeIndex(ArrayList aDiversionList, ArrayList aPipeList)
        {
            if (m_NumDiversion == 0)
            {
                return;
            }
            GVFDiversion myDiversion;
            GVFConduit myConduit;

            for (int I = 0; I < m_NumDiversion; I++)
            {
                myDiversion = (GVFDiversion)aDiversionList[I];
                myDiversion.PipeIndex = -1;
                for (int J = 0; J < m_NumConduit; J++)
                {
                    myConduit = (GVFConduit)aPipeList[J];
                    if (myConduit.HmiID == myDiversion.HmiID)
                    {
                        myDiversion.PipeIndex = J;
                    }
                }
            }
        }

        /// <summary>
        /// Prepares every inlet position: plain manholes get a full-capture percentage inlet,
        /// bypass targets are resolved to list positions, and inlet capacity is computed with a
        /// maximum spread.
        /// </summary>
        private void SetInlet(ArrayList aInletList, ArrayList aNodeList)
        {
            if (m_NumManhole == 0)
            {
                return;
            }
            GVFInlet myInlet;
            GVFInletCal myInletCal = new GVFInletCal(m_CalOpt);
            for (int I = 0; I < m_NumManhole; I++)
            {
                myInlet = (GVFInlet)aInletList[I];
                int invertID = myInlet.HmiID;
                int bypassTargetID = myInlet.BypassTargetID;
                myInlet.BypassTargetIndex = -1;

                // An HmiID of -1 marks a plain manhole, which takes all flow: percentage method at
                // 100 and zero inlet area.
                if (invertID == -1) //manhole
                {
                    myInlet.aInletMethod = InletMethod.Percentage;
                    myInlet.PercentCapacity = 100;
                    myInlet.InletArea = 0;
                }

                // Bypass targets are searched among inlets first and then outfalls, so an outfall
                // with the same HmiID overrides an inlet match.
                if (bypassTargetID > 0)
                {
                    for (int J = 0; J < m_NumManhole; J++)
                    {
                        GVFInlet targetInlet = (GVFInlet)aInletList[J];
                        int targetInletInletID = targetInlet.HmiID;
                        if (targetInletInletID == bypassTargetID)
                        {
                            myInlet.BypassTargetIndex = J;
                        }

                    }

                    for (int J = 0; J < m_NumOutfalls; J++)
                    {
                        GVFBoundary outfall = (GVFBoundary)m_OutfallList[J];
                        int outfallInletID = outfall.HmiID;
                        if (outfallInletID == bypassTargetID)
                        {
                            // Outfall targets are encoded from -100 down to keep them apart from
                            // inlet positions and from -1 (none): outfall 0 gives -100 and outfall
                            // 2 gives -102. SetSomeStormResults tests for values ≤ -100.
                            myInlet.BypassTargetIndex = -J - 100;	//defined as outfall
                            // The outfall remembers the bypassing inlet so SetSomeStormResults can
                            // add its bypass flow to the outfall's lost flow.
                            outfall.UpInletGutIndex.Add(I);	//Inlet index, the upstreaminlet that bypass into the outfall				
                        }
                    }
                }

                // Test runs use a fixed maximum spread of 8.0; other runs read it from the
                // designer's inlet constraints.
                double maxSpread = 8.0;
                if (!IsRunningTest)
                {
                    maxSpread = (double)Designer.ConstraintReader.GetInletConstraintValue(myInlet, InletConstraints.MaxSpread);
                }
                myInletCal.CalculateCapacity(myInlet, maxSpread);
                aInletList[I] = myInlet;
            }
        }

        /// <summary>
        /// Compute the catchment contribution
        /// </summary>
        /// <param name="aInletList">list of inlets (optional)</param>
        private void SetCatchmentData(ArrayList aInletList, ArrayList aCatchmentList, ArrayList outfallList, IIDFRainfallTimeSeries aRain)
        {
            // A null catchment list skips everything and leaves m_NumCatchment unchanged.
            if (aCatchmentList == null) return;
            m_NumCatchment = aCatchmentList.Count;

            for (int i = 0; i < m_NumCatchment; i++)
            {
                GVFCatchment catchment = (GVFCatchment)aCatchmentList[i];
                if (aInletList != null)
                {
                    for (int j = 0; j < aInletList.Count; j++)
                    {
                        GVFInlet inlet = (GVFInlet)aInletList[j];
                        // Each matching inlet adds the catchment to its CatchmentIndex and count,
                        // creating the list on first use.
                        if (inlet.HmiID == catchment.DischargingNodeID)
                        {
                            if (inlet.CatchmentIndex == null) inlet.CatchmentIndex = new ArrayList();

                            inlet.NumOfCatchment = inlet.NumOfCatchment + 1;
                            inlet.CatchmentIndex.Add(i);
                            catchment.DischargingNodeIndex = j;
                        }
                    }
                }

                if (outfallList != null)
                {
                    for (int j = 0; j < outfallList.Count; j++)
                    {
                        GVFBoundary outfall = (GVFBoundary)outfallList[j];
                        // A matching outfall overwrites DischargingNodeIndex with an outfall
                        // position, so the field holds an inlet or outfall index depending on
                        // which matched last.
                        if (outfall.HmiID == catchment.DischargingNodeID)
                        {
                            catchment.DischargingNodeIndex = j;
                        }
                    }
                }

                // Computing the total area for rational method calculations
                double minTc = m_CalOpt.MinimumTc;
                double localTc = catchment.Tc;
                // Area times rational C, e.g. area 2 and C 0.5 give 1.
                double totalArea = catchment.Area * catchment.RationalC;
                double tempTc = localTc;
                // The intensity duration is floored at MinimumTc, e.g. a Tc of 3 with a minimum of
                // 5 uses 5.
                if (tempTc < minTc)
                {
                    tempTc = minTc;
                }

                catchment.Intensity = aRain.ComputeIntensity(tempTc);

                // A negative intensity is replaced by 0, and a design warning is added for the
                // catchment.
                if (catchment.Intensity < 0)
                {
                    catchment.Intensity = 0;

                    DesignWarning myDesignWarning = new DesignWarning(catchment.HmiID, 21);
                    this.Designer.DesignWarningList.Add(myDesignWarning);
                }

                if (m_CalOpt.UseArealReductionFactor)
                {
                    object[] arealParamArray = new object[2];
                    // The areal reduction factor takes the unfloored catchment Tc divided by 60
                    // and the catchment's own area, and then scales the intensity.
                    arealParamArray[0] = localTc / 60;

                    GVFInlet tempInlet = new GVFInlet();
                    tempInlet.TotalUpDrainArea = catchment.Area;

                    catchment.LocalArealReductionFactor = System.Convert.ToDouble(GVFInletCal.ComputeArealReductionFactor(tempInlet, arealParamArray));
                    catchment.Intensity = catchment.Intensity * catchment.LocalArealReductionFactor;
                }

                // Rational flow is 1.008 × intensity × CA, e.g. intensity 4 with CA 1 gives 4.032.
                catchment.RationalFlow = 1.008 * catchment.Intensity * totalArea;

                catchment.FlowTotalIn = catchment.FlowLocalIn;
                // Total outflow is the local inflow plus the rational flow.
                catchment.FlowTotalout = catchment.FlowTotalIn + catchment.RationalFlow;
            }

        }

        /// <summary>
        /// Fills outfall, manhole and conduit result fields once the storm profile has settled.
        /// Outfall totals come from the conduits and inlets upstream of each outfall, manholes take
        /// entrance values from one incoming conduit, and conduit profiles are made strictly
        /// increasing in station.
        /// </summary>
        private void SetSomeStormResults(GVFLoading myLoading)
        {
            for (int I = 0; I < m_NumOutfalls; I++)
            {
                GVFBoundary outfall = (GVFBoundary)m_OutfallList[I];
                // Discharge and grade start from zero and the invert for each outfall, so values
                // from an earlier traversal are not carried into them.
                outfall.Discharge = 0.0;
                outfall.HydraulicGradeLine = outfall.Invert;		//need to be recut!!

                int upPipeCount = outfall.UpPipeIndex.Count;

                double flowTravelTime = 0.0;
                double maxFlowTravelTime = 0;			//outfall's	
                double tempOutfallArea = 0;

                for (int J = 0; J < upPipeCount; J++)
                {
                    int myPipeID = (int)outfall.UpPipeIndex[J];
                    int myInvertID = (int)outfall.UpNodeIndex[J];

                    GVFInlet myInlet = (GVFInlet)m_InletList[myInvertID];
                    GVFConduit myConduit = (GVFConduit)m_PipeList[myPipeID];

                    // The grade starts at the invert and is raised to each upstream pipe's stop
                    // depth if that is higher, so the outfall keeps the highest value.
                    outfall.HydraulicGradeLine = System.Math.Max(outfall.HydraulicGradeLine, outfall.Invert);
                    // The outfall grade becomes the highest stop water surface of its upstream
                    // conduits, e.g. invert 90.0 with conduits reaching 91.2 and 90.8 gives 91.2.
                    double stopRENDATIA = myConduit.StopInvertElevation + myConduit.DepthOut;
                    if (stopRENDATIA > outfall.HydraulicGradeLine)
                    {
                        outfall.HydraulicGradeLine = stopRENDATIA;
                    }

                    tempOutfallArea += myInlet.TotalUpDrainArea;

                    double tempVelocity = myConduit.AverageVelocity;
                    double tempLength = myConduit.Length;

                    // Conduit travel time is length over velocity divided by 60, added to the
                    // upstream inlet's System[3]; e.g. 300 / 5 = 60, divided by 60 gives 1, and an
                    // inlet value of 10 gives 11.
                    double pipeTravelTime = tempLength / tempVelocity;
                    pipeTravelTime = pipeTravelTime / 60;

                    flowTravelTime = myInlet.System[3] + pipeTravelTime;

                    // Only the longest time among the conduits processed so far sets the
                    // intensity, so the value for a later conduit depends on the order of
                    // UpPipeIndex.
                    if (flowTravelTime >= maxFlowTravelTime)
                    {
                        maxFlowTravelTime = flowTravelTime;
                    }

                    // The duration is floored at MinimumTc, as for catchments.
                    double tempTc = maxFlowTravelTime;

                    if (tempTc < m_CalOpt.MinimumTc)
                    {
                        tempTc = m_CalOpt.MinimumTc;
                    }

                    double outfallIntensity = m_Rain.ComputeIntensity(tempTc);

                    object[] arealParamArray = new object[2];

                    if (m_CalOpt.UseArealReductionFactor)
                    {
                        // Areal reduction uses the drainage area accumulated over the conduits
                        // seen so far.
                        arealParamArray[0] = maxFlowTravelTime / 60;
                        GVFInlet tempInlet = new GVFInlet();
                        tempInlet.TotalUpDrainArea = tempOutfallArea;

                        outfall.ArealReductionFactor = Convert.ToDouble(GVFInletCal.ComputeArealReductionFactor(tempInlet, arealParamArray));
                        outfallIntensity = outfallIntensity * outfall.ArealReductionFactor;
                    }

                    // Rational flow uses the inlet's system CA in System[0], but is not allowed
                    // below the conduit's RationalFlowDn.
                    double inletRationalDrainQ = 1.008 * outfallIntensity * myInlet.System[0];

                    if (inletRationalDrainQ < myConduit.RationalFlowDn)
                    {
                        inletRationalDrainQ = myConduit.RationalFlowDn;
                    }

                    double OutfallFlowOfSystem = myInlet.SystemAdditionalCarryoverFlow;

                    // Outfall discharge sums, per conduit, the non-rational flow, the rational
                    // flow just found and the inlet's additional carryover.
                    outfall.Discharge += myConduit.NoneRationalFlow + inletRationalDrainQ + OutfallFlowOfSystem;

                    double bypassAddCarrayOFlow = 0;

                    // A bypass to any outfall (target ≤ -100) adds the inlet's additional bypass
                    // carryover to System[1].
                    if (myInlet.BypassTargetIndex <= -100)
                    {
                        bypassAddCarrayOFlow = myInlet.BypassAdditionalCarryoverFlow;
                    }

                    // Surface-only inlets add nothing to the outfall arrays. System[0], [1], [2],
                    // [5] and all Local and Lost slots are summed, while System[3], [4] and [6]
                    // hold the values from the last conduit processed.
                    if (!myInlet.IsSurfaceOnly)
                    {
                        outfall.System[0] += myInlet.System[0];
                        outfall.System[1] += myInlet.System[1] + bypassAddCarrayOFlow;
                        outfall.System[2] += myInlet.System[2];
                        outfall.System[3] = maxFlowTravelTime;
                        outfall.System[4] = outfallIntensity;
                        outfall.System[5] += myInlet.System[5];
                        outfall.System[6] = inletRationalDrainQ;
                        outfall.Local[0] += myInlet.Local[0];
                        outfall.Local[1] += myInlet.Local[1];
                        outfall.Local[2] += myInlet.Local[2];
                        outfall.Local[3] += myInlet.Local[3];
                        outfall.Local[4] += myInlet.Local[4];
                        outfall.Local[5] += myInlet.Local[5];
                        outfall.Local[6] += myInlet.Local[6];
                        outfall.Lost[0] += myInlet.Lost[0];
                        outfall.Lost[1] += myInlet.Lost[1];
                        outfall.Lost[2] += myInlet.Lost[2];
                        outfall.Lost[3] += myInlet.Lost[3];
                        outfall.Lost[4] += myInlet.Lost[4];
                        outfall.Lost[5] += myInlet.Lost[5];
                        outfall.Lost[6] += myInlet.Lost[6];
                    }
                }

                // Inlets whose bypass ends at this outfall add their bypass to Lost, with Lost[3]
                // and Lost[4] keeping the last inlet's Tc and local intensity. A non-surface-only
                // inlet resets System[1] and recomputes System[2] as System[1] plus System[5].
                int upInletGutCount = outfall.UpInletGutIndex.Count;
                if (upInletGutCount > 0)
                {
                    for (int J = 0; J < upInletGutCount; J++)
                    {
                        int inletIndex = (int)outfall.UpInletGutIndex[J];
                        GVFInlet inlet = (GVFInlet)m_InletList[inletIndex];

                        outfall.Lost[0] += inlet.BypassCA;
                        outfall.Lost[1] += inlet.BypassAdditionalCarryoverFlow;
                        outfall.Lost[3] = inlet.InletTc;
                        outfall.Lost[4] = inlet.Local[4];
                        outfall.Lost[6] += inlet.BypassFlow;

                        if (!inlet.IsSurfaceOnly)
                        {
                            outfall.System[1] = inlet.System[1];
                            outfall.System[2] = outfall.System[1] + outfall.System[5];
                        }
                    }
                }

                for (int J = 0; J < m_NumManhole; J++)
                {
                    GVFInlet inlet = (GVFInlet)m_InletList[J];
                    GVFManhole node = (GVFManhole)m_NodeList[J];

                    // Manholes draining to this outfall whose inlets have no bypass target add
                    // their bypass arrays to Lost, summing most slots and overwriting [3] and [4].
                    if (node.OutfallID == outfall.HmiID && inlet.BypassTargetIndex == -1)
                    {
                        outfall.Lost[0] += inlet.Bypass[0];
                        outfall.Lost[1] += inlet.Bypass[1];
                        outfall.Lost[2] += inlet.Bypass[2];
                        outfall.Lost[3] = inlet.Bypass[3];
                        outfall.Lost[4] = inlet.Bypass[4];
                        outfall.Lost[5] += inlet.Bypass[5];
                        outfall.Lost[6] += inlet.Bypass[6];
                    }
                }

                // The fixed catchment flow is added to both System[1] and System[2].
                outfall.System[2] += outfall.CatchmentFixedFlow;
                outfall.System[1] += outfall.CatchmentFixedFlow;

                // With a catchment at the outfall, the totals are redone: CA adds area × C, Tc
                // becomes the larger of system and catchment Tc, and intensity and flow are
                // recomputed from them. Local then holds the catchment's own CA, intensity and
                // flow.
                if (outfall.CatchmentArea > 0)
                {
                    double outfallTotalCA = outfall.System[0] + outfall.CatchmentArea * outfall.CatchmentRationalC;
                    double outfallTotalTc = outfall.System[3];
                    if (outfall.CatchmentTc > outfallTotalTc)
                    {
                        outfallTotalTc = outfall.CatchmentTc;
                    }

                    double outfallIntensity = this.Rainfall.ComputeIntensity(outfallTotalTc);
                    double outfallTotalQ = 1.008 * outfallIntensity * outfallTotalCA;

                    outfall.System[3] = outfallTotalTc;
                    outfall.System[0] = outfallTotalCA;
                    outfall.System[4] = outfallIntensity;
                    outfall.System[6] = outfallTotalQ;

                    outfall.Local[0] = outfall.CatchmentArea * outfall.CatchmentRationalC;
                    outfall.Local[4] = this.Rainfall.ComputeIntensity(outfall.CatchmentTc);
                    outfall.Local[6] = 1.008 * outfall.Local[0] * outfall.Local[4];




                }

                m_OutfallList[I] = outfall;

            }
            for (int I = 0; I < m_NodeList.Count; I++)
            {
                GVFManhole manhole = (GVFManhole)m_NodeList[I];
                // Manholes without incoming conduits keep their values.
                if (manhole.NumPipeIn != 0)
                {
                    //locate the conduit with the lowest pressure head at its stop node
                    double pipeMinDepthOut = 99999;
                    // 99999 starts the search for the lowest stop water surface among incoming
                    // conduits; the conduit holding it supplies the manhole's values.
                    int pipeToUse = 0;

                    for (int J = 0; J < manhole.NumPipeIn; J++)
                    {
                        int pipeIndex = (int)manhole.JoinPipeIndex[J];
                        GVFConduit pipekey = (GVFConduit)m_PipeList[pipeIndex];
                        double depthHGLevation = pipekey.DepthOut + pipekey.StopInvertElevation;
                        if (depthHGLevation < pipeMinDepthOut)
                        {
                            pipeMinDepthOut = depthHGLevation;
                            pipeToUse = pipeIndex;
                        }
                    }

                    GVFConduit pipe = (GVFConduit)m_PipeList[pipeToUse];

                    double depthOut = pipe.DepthOut + pipe.StopInvertElevation;
                    double pipeHeadLoss = pipe.PipeSpecificHeadloss;

                    // Only head loss type 1 manholes are lowered, and only when the chosen
                    // conduit's stop grade is below RENDATIAIn: head loss takes the smaller value,
                    // and RENDATIAIn and DepthIn are recomputed from the computed elevation.
                    bool isGradeLineComputed = (manhole.HeadLossType == 1);

                    if (isGradeLineComputed && depthOut < manhole.RENDATIAIn)
                    {
                        if (pipeHeadLoss < manhole.HeadLossInFeet)
                        {
                            manhole.HeadLossInFeet = pipeHeadLoss;
                        }

                        manhole.RENDATIAIn = manhole.ComputedElevation + manhole.HeadLossInFeet;
                        manhole.DepthIn = manhole.RENDATIAIn - manhole.InvertElevation;
                    }

                    // The entrance velocity comes from the chosen conduit whatever the head loss
                    // type.
                    manhole.VelocityIn = pipe.VelocityOut;
                }

                m_NodeList[I] = manhole;
            }

            for (int I = 0; I < m_PipeList.Count; I++)	//This loop should follow the others
            {
                GVFConduit myPipe = (GVFConduit)m_PipeList[I];
                m_PipeList[I] = myPipe;	//retrive the pipe

                if (!myPipe.IsLateral)
                {
                    // Non-lateral profiles are forced to rise by at least 0.00001 per point,
                    // capped at the conduit length, e.g. stations 5.0 and 5.0 become 5.0 and
                    // 5.00001.
                    int NumP = myPipe.Profile.Count;
                    Point point1, point2;
                    for (int J = 1; J < NumP; J++)
                    {
                        point1 = (Point)myPipe.Profile[J - 1];
                        point2 = (Point)myPipe.Profile[J];
                        double StationUp = point1.X;
                        double StationDn = point2.X;
                        if (StationDn < StationUp + 0.00001)
                        {
                            point2.X = point1.X + 0.00001;

                            if (point2.X > myPipe.Length)
                            {
                                point2.X = myPipe.Length;
                            }
                            myPipe.Profile[J] = point2;
                        }
                    }
                    m_PipeList[I] = myPipe;

                }
            }



			// Surface-only inlets take no area from conduits, so the area of every catchment
			// discharging to them is added to TotalUpDrainArea.
			if (m_InletList != null && m_CatchmentList != null)
			{
				// Compute total upstream drainage areas for inlets that only accept discharge from catchments (no flow from conduits)
				for (int i = 0; i < m_InletList.Count; i++)
				{
					GVFInlet inlet = (GVFInlet)m_InletList[i];
					if (inlet.IsSurfaceOnly)
					{
						for (int j = 0; j < m_NumCatchment; ++j)
						{
							GVFCatchment catchment = (GVFCatchment)m_CatchmentList[j];
							if (inlet.HmiID == catchment.DischargingNodeID)
							{
								inlet.TotalUpDrainArea += catchment.Area;
							}
						}
					}
				}
			}
        }

        /// <summary>
        /// Raises SewerProfileStarted with the step count as the sender, passing on what
        /// SewerProfile_Started received.
        /// </summary>
        private void OnSewerProfileStarted(int maxProgressStepCount)
        {
            if (SewerProfileStarted != null)
            	SewerProfileStarted(maxProgressStepCount, EventArgs.Empty);
        }

        private void OnSewerProfileProgress(GVFCalculationProgressEventArgs e)
        {
            if (SewerProfileProgress != null) SewerProfileProgress(e);
        }

        private void OnSewerProfileFinished()
        {
            if (SewerProfileFinished != null)
            	SewerProfileFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// The inner event's sender carries the step count, so GVFSewerProfile must send a boxed
        /// int; any other sender type makes the cast throw.
        /// </summary>
        private void SewerProfile_Started(object maxProgressStepCount, EventArgs e)
        {
            this.OnSewerProfileStarted((int)maxProgressStepCount);
        }

        private void SewerProfile_Progress(GVFCalculationProgressEventArgs e)
        {
            this.OnSewerProfileProgress(e);
        }

        private void SewerProfile_Finished(object sender, EventArgs e)
        {
            this.OnSewerProfileFinished();
        }
    }
}
