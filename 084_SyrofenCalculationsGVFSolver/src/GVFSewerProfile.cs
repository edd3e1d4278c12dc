/*
 * Computes sewer water surface profiles for a storm sewer network, either once as a steady run or
 * at each hydraulic reporting time as an extended period run. EPSBackwater sets the run time and
 * loads that step's hydrograph flows, pond levels and boundary levels through PrepareForThisTime,
 * then calls SteadyBackwater. SteadyBackwater copies flows into the pipes, sets each branch's
 * downstream water level and hands the branch to GVFBranchCal, then derives velocities, tractive
 * stress, overflow flags, outfall discharges and running maxima. Every method reads and writes the
 * pipe, node and outfall lists held by the shared GVFNetwork, so maxima and "ever" flags carry
 * over from one time step to the next.
 */
using System;
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.GVFSolver.OutputReader;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Sewer profile calculation for both of SEPS and EPS.
	/// </summary>
	public class GVFSewerProfile
	{
		/// <summary>
		/// Raised once before the time loop, with the number of reporting times passed as the
		/// sender argument rather than this object.
		/// </summary>
		public event EventHandler SewerProfileStarted;
		/// <summary>
		/// Handlers can set IsCancelled on the event args to stop the time loop after the current
		/// progress report.
		/// </summary>
		public event GVFCalculationProgressDelegate SewerProfileProgress;
		public event EventHandler SewerProfileFinished;
		
		/// <summary>
		/// Keeps only the network; each run reads its lists, parser and options from it at call
		/// time.
		/// </summary>
		public GVFSewerProfile(GVFNetwork gvfNetwork)
		{
			m_GVFNetwork = gvfNetwork;
		}

		/// <summary>
		/// SetPipeFlows must run before the branch loop, because SetSewerBoundary reads the
		/// downstream pipe's Discharge. Diversions, results, maxima and water quality follow only
		/// after every branch has been solved.
		/// </summary>
		public void SteadyBackwater()  //Formally, SEPSBackwater()
		{
			//**Initialization 
			GVFBranchCal cBranch = new GVFBranchCal(m_GVFNetwork);
			int i;

			ArrayList myPipeList = m_GVFNetwork.PipeList;
			ArrayList myNodeList = m_GVFNetwork.NodeList;
			ArrayList myFallList = m_GVFNetwork.OutfallList;
			GVFNetworkParser myParser = m_GVFNetwork.GVFNetworkParser;
			GVFCalOptions myOption = m_GVFNetwork.CalcOption;

			double Q;
			//**Initialization ends here
			SetPipeFlows(myPipeList);

			// Branch numbers start at 1, so parser arrays are indexed with i-1.
			for (i = 1; i <= myParser.NumOfBranches; i++)
			{  //i branch
				int NumOfPipes = (int)myParser.NumOfPipes[i-1];
				int[] QueryArray = new int[2*NumOfPipes];
				
				//QueryArray stores all the node indexes in this branch.
				QueryArray = GVFNetwork.BranchElementIndexFromD(i,myParser);

				// The returned value is a downstream water surface elevation, which the branch
				// calculation receives as its Q argument.
				Q = SetSewerBoundary(i, myParser, QueryArray, myPipeList, myNodeList, myFallList);
				
				//**The Steady State Calculation without lateral!

				cBranch.Calculation(NumOfPipes, QueryArray, myPipeList, myNodeList, Q, myOption);				
			}
			// Runs once after all branches so that diversion profiles see every branch result.
			cBranch.DiversionProfile(myPipeList, myNodeList, myOption);
			//**Now we are at the end of this calculation  Set Some Results
			SetSomeResults(myNodeList,myPipeList,myFallList,myOption);			
			// In a steady run this stamps maxima with whatever EPSRunTime the options currently
			// hold.
			SetMaxValues(myPipeList,myNodeList,myFallList,myOption.EPSRunTime);			
			m_GVFNetwork.WQEngine.runWQ();  
		}
		
		/// <summary>
		/// Each reporting time runs a full steady solve on that step's inputs. Results are written
		/// with code 2 after each solved step and with code 3 once after the loop.
		/// </summary>
		public void EPSBackwater()
		{
			//******************Prepare for the Run***********
			ArrayList myPipeList=  m_GVFNetwork.PipeList;
			ArrayList myNodeList = m_GVFNetwork.NodeList;
			ArrayList myFallList = m_GVFNetwork.OutfallList;
			GVFNetworkParser myParser =  m_GVFNetwork.GVFNetworkParser;
			GVFCalOptions myOption = m_GVFNetwork.CalcOption;
			GVFResultsReader ResultsWriter = m_GVFNetwork.ResultsWriter;
		
		
			GVFConduit myPipe = new GVFConduit();
			GVFManhole myNode = m_GVFNetwork.NewManhole();
		
			
			int i,NumHydrographTime;
			/************************************************************************/
			myOption.EPSRunTime  = 0;

			// The loop below relies on one entry per reporting time; an empty list skips straight
			// to the finished event and final write.
			NumHydrographTime = myOption.HydraulicReportingTimes.Count;

			OnSewerProfileStarted(NumHydrographTime);

			for (i = 0; i < NumHydrographTime; i++)
			{
				// EPSHydraulicCount is set even for skipped times, so it always holds the loop
				// index.
				myOption.EPSRunTime =  (double)myOption.HydraulicReportingTimes[i];
				myOption.EPSHydraulicCount = i;
				// Negative reporting times are skipped without a progress report, a solve or a
				// write.
				if (myOption.EPSRunTime < 0)
				{
					continue;
				} 
				else
				{
					// The percentage comes from the loop index, so the first step reports the
					// value for index 0.
					GVFCalculationProgressEventArgs oCalculationProgressEventArgs = new GVFCalculationProgressEventArgs(MathLibrary.ComputePercentage(i, NumHydrographTime), myOption.EPSRunTime);
					OnSewerProfileProgress(oCalculationProgressEventArgs);
					// Cancelling breaks out of the loop, but the finished event and the final
					// write below still run.
					if (oCalculationProgressEventArgs.IsCancelled) { break; }

					//Sets the proper options on the network for this EPS time
					PrepareForThisTime(  myNodeList, myPipeList,  myFallList, myOption);
					
					// Reuses the steady solver, which now reads the per-step flows and boundary
					// levels set just above.
					SteadyBackwater();
					
					ResultsWriter.SewerWriter(2, myOption);
				}
			}

			// Also reached after cancellation, so listeners are always told the run ended.
			OnSewerProfileFinished();

			ResultsWriter.SewerWriter(3, myOption);												
		}
		
		/// <summary>
		/// Returns the downstream water surface elevation for one branch. A negative BoundaryIndex
		/// entry refers to the outfall list and a non-negative one to a terminal manhole in the
		/// node list.
		/// </summary>
		private double SetSewerBoundary(int BranchNo, GVFNetworkParser myParser, int[] IndexFromD, ArrayList myPipeList, ArrayList myNodeList, ArrayList myFallList)
		{
			double Q = 0;  double DsElevation, OutletGroundElevation;
			// Negative values map to outfall positions as -value-1; for example -1 gives 0 and -3
			// gives 2.
			int OutFallIndex = (int)myParser.BoundaryIndex[BranchNo-1];
			if (OutFallIndex < 0)
			{
				GVFBoundary myBoundary;
				int Index, PUp, PDn;
				GVFConduit PDnPipe;
				// Is a Boundary
				Index = -OutFallIndex-1;
				// In both cases the first entry of the branch index array is used as the pipe at
				// the branch outlet.
				myBoundary = (GVFBoundary)myFallList[Index];
				
				PUp = IndexFromD[0];
				PDn = IndexFromD[1];
				PDnPipe = (GVFConduit)myPipeList[PUp];
				// This Discharge was set from SystemFlow by SetPipeFlows earlier in the same run.
				myBoundary.Discharge = PDnPipe.Discharge;  //  Changed from SystemFlow for Version 2.7
				//compute the boundary condition  //
				DsElevation = myBoundary.getDsElevation();
				if(myBoundary.aBoundaryType == BoundaryConditionTypeEnum.Culvert)
				{
					// For a culvert boundary the computed elevation is discarded and replaced by
					// the outlet pipe's crown, its stop invert plus its rise.
					DsElevation = PDnPipe.StopInvertElevation+ PDnPipe.ConduitSection.Rise;
				}
				myBoundary.HydraulicGradeLine = DsElevation;
				// Stores the boundary back in the list along with its new discharge and HGL.
				myFallList[Index] = myBoundary;
			} 
			else
			{
				GVFManhole myManhole;
				GVFConduit PDnPipe;
				myManhole = (GVFManhole)myNodeList[OutFallIndex];
				// Terminal Manhole condition
				PDnPipe = (GVFConduit)myPipeList[IndexFromD[0]];
				// Starts from the terminal manhole's computed elevation before the exit loss is
				// added.
				DsElevation = myManhole.ComputedElevation ;

				// This adds the exit velocity loss for the downstream pipe near the outfall.
				DsElevation += PDnPipe.ExitLoss;
				// If the outfall node is set to critical and there is no tailwater but there
				// is flow then override the tailwater setting on the terminal manhole.
				// This also accounts for flooded conditions.
				if (myManhole.HeadLossType == 7)
				{
					// The replacement uses whatever FlowDepth the outlet pipe's section currently
					// holds, measured above the pipe's stop invert.
					DsElevation = PDnPipe.ConduitSection.FlowDepth + PDnPipe.StopInvertElevation;
				}
				OutletGroundElevation = myManhole.RimElevation;
				// A bolted cover removes the rim cap, so the downstream elevation can rise above
				// the ground.
				if(myManhole.BoltedCover) OutletGroundElevation = Double.MaxValue;

				// Otherwise the tailwater is capped at the rim; for example a level of 105.2
				// against a rim of 104.0 becomes 104.0.
				if(DsElevation > OutletGroundElevation)
				{
					DsElevation = OutletGroundElevation;
				}
			}
			return DsElevation;
		}

		/// <summary>
		/// Derives per-pipe, per-outfall and per-manhole results from the solved profiles, and in
		/// EPS runs it also rebuilds each outfall's discharge. Lateral pipes are skipped
		/// throughout.
		/// </summary>
		private void SetSomeResults(ArrayList aNodeList, ArrayList aPipeList, ArrayList aFallList, GVFCalOptions aCalOpt)
		{
			int i,j;  AverageVelocityMethod Method;
			GVFManhole myManhole;
			GVFConduit myPipe;
			GVFBoundary myBoundary;
			for (i = 1; i <= aPipeList.Count; i++)
			{
				myPipe = (GVFConduit)aPipeList[i-1];
				if (!myPipe.IsLateral)
				{
					double MinTractive, SpecificWeight;
					Method = aCalOpt.AverageVelocityMethod;
					// The default branch covers any method not listed and divides barrel discharge
					// by the full area, with a tiny term added so that a zero area does not cause
					// a division by zero.
					switch(Method)
					{
						case AverageVelocityMethod.SimpleAverage: 
							// For example, 2.0 in and 4.0 out give 3.0.
							myPipe.AverageVelocity = 0.5 * (myPipe.VelocityIn + myPipe.VelocityOut);
							break;
						default:
							double FullFlowArea = myPipe.ConduitSection.ComputeFullArea();
							myPipe.AverageVelocity = myPipe.DischargeInBarrel / (FullFlowArea + 0.00000001);
							break;
						case AverageVelocityMethod.UniformFlow:
							double UniformVelocity;
							UniformVelocity = GVFTools.freeNormalVelocity(myPipe, 2);
							// The uniform velocity is divided among the barrels. If both ends are
							// deeper than the rise, the pipe is treated as full and the full-area
							// velocity is used instead.
							myPipe.AverageVelocity = UniformVelocity/myPipe.NumOfBarres;  
							double moRise = myPipe.ConduitSection.Rise;
							if (myPipe.DepthIn > moRise && myPipe.DepthOut > moRise)
							{
								double FlowArea = myPipe.ConduitSection.ComputeFullArea();
								myPipe.AverageVelocity = myPipe.DischargeInBarrel / (FlowArea + 0.00000001);
							}
							break;
						case AverageVelocityMethod.WeightedAverage:
							// Without a profile the velocity is 0, which in turn makes the flow
							// time below 0.
							if (myPipe.Profile == null)
								myPipe.AverageVelocity = 0;
							else
							{
								double VelocityMean = 0;
								int NumProfilePoints = myPipe.Profile.Count;
								// Length-weighted trapezoid average over profile segments. For a
								// 100 long pipe, a segment from X=0 to X=50 with end velocities 2
								// and 4 adds 0.5*(2+4)*50/100 = 1.5.
								for (j = 1; j <= NumProfilePoints-1; j++)
								{
									Point DownPoint = (Point)myPipe.Profile[j-1];
									Point UpPoint = (Point)myPipe.Profile[j];
									// Setting FlowDepth is needed before each area call, so the
									// section is left holding the last point's depth.
									myPipe.ConduitSection.FlowDepth = DownPoint.Y;
									double FlowArea = myPipe.ConduitSection.ComputeFlowAreaGivenDepth();
									double DownVelocity = myPipe.DischargeInBarrel / FlowArea;
									myPipe.ConduitSection.FlowDepth = UpPoint.Y;
									FlowArea = myPipe.ConduitSection.ComputeFlowAreaGivenDepth();
									double UpVelocity = myPipe.DischargeInBarrel / FlowArea;
									VelocityMean = VelocityMean + 0.5 * (DownVelocity + UpVelocity ) * Math.Abs(DownPoint.X - UpPoint.X) / myPipe.Length;
								}
								myPipe.AverageVelocity = VelocityMean;
							}
							break;
					}

					//Get the system flow time
					myPipe.SystemFlowTimeAtStop = myPipe.Length / (myPipe.AverageVelocity + 0.00000001);
					// Near-zero velocities would otherwise give a huge flow time, so they report
					// 0.
					if (myPipe.AverageVelocity < 0.000000001)
					{
						myPipe.SystemFlowTimeAtStop = 0;
					}
					
					//Compute the tractive stress and check it against the minimum required
					if (aCalOpt.SpecificGravity < 0.001)
						aCalOpt.SpecificGravity = 1;

					// A specific gravity below 0.001 has just been reset to 1 in the shared
					// options, so the fix persists for later steps.
					SpecificWeight = 1000.0 * aCalOpt.SpecificGravity; 
					
					myPipe.IsMinTractiveStressExceeded = true;
					myPipe.HydraulicRadius = 0;
					// The hydraulic radius uses the normal depth unless it is NaN, otherwise the
					// full rise. It stays 0 at negligible barrel flow, which makes the stress 0.
					double Depth = myPipe.ConduitSection.Rise;
					if (!Double.IsNaN(myPipe.NormalDepth)) 
						Depth = myPipe.NormalDepth;

					if (myPipe.DischargeInBarrel > 0.00001)
						myPipe.HydraulicRadius = myPipe.ConduitSection.ComputeHydraulicRadiusGivenDepth(Depth);;
					
					myPipe.TractiveStress = SpecificWeight*9.8*0.3048*myPipe.HydraulicRadius*myPipe.ConduitSection.ChannelSlope;
					myPipe.TractiveStress = myPipe.TractiveStress / 47.88026 ;
					MinTractive = aCalOpt.TractiveStress;

					// A per-pipe minimum above 1e-10 overrides the global tractive stress option.
					if (myPipe.MinRequiredTractiveStress > 1e-10)  //Switching to per segment explicit minTractive Stress
						MinTractive = myPipe.MinRequiredTractiveStress;
					// At negligible barrel flow the flag stays true, so dry pipes are not reported
					// as failing the minimum.
					if (myPipe.DischargeInBarrel > 0.00001)
						if (myPipe.TractiveStress < MinTractive)
							myPipe.IsMinTractiveStressExceeded = false;
					// The "ever" flag is only set here and never cleared, so it holds across all
					// EPS steps.
					if (!myPipe.IsMinTractiveStressExceededEver)
						if (myPipe.IsMinTractiveStressExceeded)
							myPipe.IsMinTractiveStressExceededEver = true;

					aPipeList[i-1] = myPipe;
				}
			}
			// Each outfall fed by pipes takes the highest invert plus outlet depth among its
			// upstream pipes as its HGL.
			for (i = 1; i <= aFallList.Count; i++)
			{ 
				myBoundary = (GVFBoundary)aFallList[i-1];
				int NumUpPipes = myBoundary.UpPipeIndex.Count;
				if(NumUpPipes > 0)
				{
					// The -9999 start means the first upstream pipe always replaces it.
					myBoundary.HydraulicGradeLine = -9999;//Should have the same effect as zero without the engineers questioning the action.
					int UpPipeIndex = 0; double BdDepth = 0;
					for (j = 1; j <= NumUpPipes; j++) {
						UpPipeIndex = (int)myBoundary.UpPipeIndex[j-1];
						myPipe = (GVFConduit)aPipeList[UpPipeIndex];
						BdDepth = myPipe.StopInvertElevation + myPipe.DepthOut;
						if (BdDepth >= myBoundary.HydraulicGradeLine )
						{	
							myBoundary.HydraulicGradeLine = BdDepth;//Since INV+DOut Must be the RENDATIA in a head only flow
						}
					}
				}
			}
			for (i = 1; i <= aNodeList.Count; i++)
			{
				myManhole = (GVFManhole)aNodeList[i-1];
				int ControlPipeIndex = 0;
				// The control pipe defaults to list index 0, becomes the first joined pipe when
				// there is inflow, and is then overridden by any non-negative
				// LossControlPipeIndex.
				if (myManhole.NumPipeIn > 0)
				{
					ControlPipeIndex = (int)myManhole.JoinPipeIndex[0];  //This assumed only one branch into the node for preliminary work.
				}
				if (myManhole.LossControlPipeIndex >= 0)
				{
					ControlPipeIndex = myManhole.LossControlPipeIndex; 
				}
				myPipe = (GVFConduit)aPipeList[ControlPipeIndex];
				if (!myPipe.IsLateral)
				{
					myManhole.VelocityIn = myPipe.VelocityOut;
					// Manholes without inflow pipes get NaN, which then also flows into
					// LossGovVelocityIn and SpecificEnergyIn.
					if (myManhole.NumPipeIn == 0)
						myManhole.VelocityIn = Double.NaN;
					myManhole.LossGovVelocityIn = myManhole.VelocityIn;
					// Specific energy is depth plus the velocity head v*v/(2*32.174).
					myManhole.SpecificEnergyIn = myManhole.DepthIn + myManhole.VelocityIn * myManhole.VelocityIn / (2 *32.174);
					myManhole.SpecificEnergyOut = myManhole.DepthOut + myManhole.VelocityOut * myManhole.VelocityOut / (2 *32.174);		
				
					myManhole.IsOverflowed = 0;
					double CheckHeight = myManhole.ComputedElevation;	
					if (myManhole.RENDATIAIn >= CheckHeight)
					{
						CheckHeight = myManhole.RENDATIAIn;
					}
					// Overflow compares the larger of the computed elevation and RENDATIAIn against the
					// rim, and the comparison is inclusive.
					if (CheckHeight >= myManhole.RimElevation)
					{
						myManhole.IsOverflowed = 1;
					}
					// IsEverOverflowed is only ever set to 1 here, so it records any step that
					// overflowed.
					if (myManhole.IsOverflowed == 1)
					{ 
						myManhole.IsEverOverflowed = 1;
					}

				}
			}

			// Outfall discharge is rebuilt from its load components only in EPS mode; steady runs
			// keep the value set by SetSewerBoundary.
			if (aCalOpt.SewerRunMode == SewerRunMode.EPS)
			{
				for (i = 1; i <= aFallList.Count; i++)
				{
					GVFBoundary myOutfall = (GVFBoundary)aFallList[i-1];	
					GVFSewerNode SewerNode = new GVFSewerNode();
					GVFFlowRouting myFlowRouting = new GVFFlowRouting(m_GVFNetwork);
					// Unit loads are re-peaked from the outfall's accumulated base flows and unit
					// counts, and their total is stored in Lost[5] for the sum below.
					if (aCalOpt.NumUnitLoad > 0)
					{
						SewerNode.Population = myOutfall.Lost[0];
						SewerNode.SystemPopulation = SewerNode.Population;
						SewerNode.SystemUnitBaseFlow = new double[aCalOpt.NumUnitLoad]; //Base load case is different, has multiple units
						SewerNode.SystemUnitCount = new double[aCalOpt.NumUnitLoad]; //count of units
						SewerNode.SystemUnitFlow = new double[aCalOpt.NumUnitLoad]; //flow from this unit
						SewerNode.UnitPeakingFactor = new double[aCalOpt.NumUnitLoad]; //Factor from each unit based on peaking environment
						for (j = 0; j < aCalOpt.NumUnitLoad; j++)
						{
							SewerNode.SystemUnitBaseFlow[j] = myOutfall.SystemUnitBaseFlow[j];
							SewerNode.SystemUnitCount[j] = myOutfall.SystemUnitCount[j];
							SewerNode.SystemTotalUnitFlowBase += SewerNode.SystemUnitBaseFlow[j];
						}
						for (j = 0; j < aCalOpt.NumUnitLoad; j++)
						{
							// The peaking factor is requested for each unit after all base flows
							// are summed, since SystemTotalUnitFlowBase is complete by then.
							SewerNode.UnitPeakingFactor[j] = myFlowRouting.getPeakingFactor(SewerNode, j);
							SewerNode.SystemUnitFlow[j] = SewerNode.UnitPeakingFactor[j] * SewerNode.SystemUnitBaseFlow[j];
							SewerNode.SystemTotalUnitFlow = SewerNode.SystemTotalUnitFlow + SewerNode.SystemUnitFlow[j];
						}
						myOutfall.Lost[5] = SewerNode.SystemTotalUnitFlow;
					}
					//If pumped loads are not used, the pumped flow is not added to the outfall discharge.
					if (!aCalOpt.UsePumpedLoads)
						myOutfall.System[3]=0;
					// Discharge is the sum of the System and Lost load components, with Lost[3]
					// counted once and System[3] holding the pumped flow, which is zeroed above
					// when pumped loads are not used.
					myOutfall.Discharge = myOutfall.System[0] + myOutfall.System[1] + myOutfall.System[2] + myOutfall.Lost[5] + myOutfall.System[7] + myOutfall.Lost[3] + myOutfall.System[3];
					// For an outfall that is not routed while pumped loads are used, the summed
					// discharge is replaced by the pumped flow alone and System[1] is zeroed.
					if(myOutfall.IsRouted == false && aCalOpt.UsePumpedLoads)
					{
						myOutfall.Discharge = myOutfall.System[3];
						myOutfall.System[1] = 0;
					}
				}
				//Finished computing the fall system
			}
		}

		/// <summary>
		/// Keeps running maxima with the run time at which each was reached. A strict greater-than
		/// comparison means ties keep the earlier time.
		/// </summary>
		private void SetMaxValues(ArrayList aPipeList, ArrayList aNodeList, ArrayList aFallList, double currentRunTime)
		{
			int i;
			for (i = 0; i < aPipeList.Count; i++)
			{ 
				GVFConduit myPipe = (GVFConduit)aPipeList[i];
				if(!myPipe.IsLateral)
				{ 
					if (myPipe.Discharge > myPipe.MaxFlow)
					{
						myPipe.MaxFlow = myPipe.Discharge;
						myPipe.TimeMaxFlow = currentRunTime;
					}
					if (myPipe.AverageVelocity > myPipe.MaxAverageVelocity)
					{
						myPipe.MaxAverageVelocity = myPipe.AverageVelocity;
						myPipe.TimeMaxAverageVelocity = currentRunTime;
					}
					// Average depth over rise is capped at 1; for example, depths 1.2 and 0.8 with
					// a rise of 1.0 give 1.0, which is stored as 1, while 0.6 and 0.4 with a rise
					// of 1.25 give 0.4.
					double DepthAveOverRise = (myPipe.DepthIn + myPipe.DepthOut) / 2 / myPipe.ConduitSection.Rise;
					if (DepthAveOverRise > myPipe.MaxAverageDepthOverRise)
					{
						if (DepthAveOverRise < 1)
						{
							myPipe.MaxAverageDepthOverRise = DepthAveOverRise;
						}
						else // Pinned never supposed to be greater than 1 on this maximum
						{ 
							myPipe.MaxAverageDepthOverRise = 1;
						}
					}
                    aPipeList[i] = myPipe;
				}
			}

			for (i = 0; i< aNodeList.Count; i++)
			{
				GVFManhole myNode = (GVFManhole)aNodeList[i];

                // termManholeRENDATIA = max(manholeComputedElevation, manholeRENDATIA);
                double termManholeRENDATIA = myNode.ComputedElevation;
                // The node maximum tracks the larger of the computed elevation and RENDATIAIn.
                if (myNode.RENDATIAIn > termManholeRENDATIA)
                {
                    termManholeRENDATIA = myNode.RENDATIAIn;
                }
				if(termManholeRENDATIA > myNode.MaxNodeElevation)
				{
					myNode.MaxNodeElevation = termManholeRENDATIA;
					myNode.TimeMaxNodeElevation = currentRunTime;
				}

                if (myNode.HeadLossInFeet > myNode.MaxNodeHeadLoss)
				{
					myNode.MaxNodeHeadLoss = myNode.HeadLossInFeet;
					myNode.TimeMaxNodeHeadLoss = currentRunTime;
				}
                aNodeList[i] = myNode;
			}
			for(i = 0; i< aFallList.Count; i++)
			{
				GVFBoundary myBoundary = (GVFBoundary)aFallList[i];
				// Outfall maxima compare the HGL set in SetSomeResults or SetSewerBoundary.
				if(myBoundary.HydraulicGradeLine > myBoundary.MaxRENDATIA)
				{
					myBoundary.MaxRENDATIA = myBoundary.HydraulicGradeLine;
					myBoundary.TimeMaxRENDATIA = currentRunTime;
				}
			}
		}

		/// <summary>
		/// Maps the current EPS run time to a hydrology step index, then loads pipe flows, pond
		/// levels and time-varying boundary levels for that step.
		/// </summary>
		private void PrepareForThisTime(ArrayList aNodeList, ArrayList aPipeList, ArrayList aFallList, GVFCalOptions aCalOpt)
		{
			int HydrologyTime=0;
			double runTime=0;
			int j;
			// The step is the index j where j*HydrologyTimeStep matches EPSRunTime within 1e-8.
			// For example, a step of 0.5 and a run time of 1.5 give 3; with no match the index
			// stays 0.
			for (j = 0; j < aCalOpt.NumHydrographPoints; j++)
			{
				runTime = j* aCalOpt.HydrologyTimeStep;
				if (Math.Abs(runTime - aCalOpt.EPSRunTime) < 0.00000001)
				   HydrologyTime =j;
			}
			// The index is stored so that later code can read the same hydrology step.
			aCalOpt.EPSHydrologyCount = HydrologyTime;
			for (j = 0; j< aPipeList.Count; j++)
			{
				GVFConduit myPipe = (GVFConduit)aPipeList[j];
				// Each pipe's SystemFlow becomes its EPSFlowUp plus EPSFixedFlow result at that
				// step, looked up by HmiID.
				double myFlowUp = m_GVFNetwork.HydrographResultsManager.GetFloatResult(HydrologyTime, HydrographElementResultType.Conduit, myPipe.HmiID, "EPSFlowUp");
				double myFlowFix = m_GVFNetwork.HydrographResultsManager.GetFloatResult(HydrologyTime, HydrographElementResultType.Conduit, myPipe.HmiID, "EPSFixedFlow");
				myPipe.SystemFlow = myFlowUp + myFlowFix;
				aPipeList[j] = myPipe;
			}
			for (j = 0; j < aNodeList.Count; j++)
			{
				GVFManhole myNode = (GVFManhole)aNodeList[j];
				// Pond RENDATIA is taken from the hydrograph only after the first step, so at step 0
				// the pond keeps its existing initial RENDATIA.
				if (myNode.IsPond && HydrologyTime > 0)
				{
					// PondRENDATIA must have an entry at this step index.
					myNode.InitialRENDATIA = myNode.PondRENDATIA[HydrologyTime];
				}
			}
			for (j = 0; j < aFallList.Count; j++)
			{
				GVFBoundary myFall = (GVFBoundary)aFallList[j];
				// Time-elevation boundaries take their HGL directly from the per-step series,
				// which SetSewerBoundary then reads through getDsElevation.
				if (myFall.aBoundaryType == BoundaryConditionTypeEnum.TimeElevationType || 
					myFall.aBoundaryType == BoundaryConditionTypeEnum.TimeElevationType)
				{
					// EPSRendatia must hold an entry for every hydrology step index used here.
					myFall.HydraulicGradeLine = myFall.EPSRendatia[HydrologyTime];
				}
			}
		}

		/// <summary>
		/// Copies each pipe's SystemFlow into Discharge and into the per-barrel discharge that the
		/// section uses. For example, 6.0 over 2 barrels gives 3.0 per barrel.
		/// </summary>
		private void SetPipeFlows(ArrayList aPipeList)
		{
			GVFConduit myPipe = new GVFConduit();
			GVFManhole myNode = m_GVFNetwork.NewManhole();
			for (int j = 0; j < aPipeList.Count; j++)
			{
				myPipe = (GVFConduit)aPipeList[j];
				myPipe.Discharge = myPipe.SystemFlow;
				myPipe.DischargeInBarrel = myPipe.Discharge / myPipe.NumOfBarres;
				myPipe.ConduitSection.FlowDischarge = myPipe.DischargeInBarrel;
				myPipe.SystemFlowDn = myPipe.SystemFlow;
				aPipeList[j] = myPipe;
			}
		}
		
		/// <param name="maxProgressStepCount"> Generally this will be myDomRecord.OwnedHydrographRecords.Count - 1</param>
		private void OnSewerProfileStarted(int maxProgressStepCount)
		{
			if (SewerProfileStarted != null)
			{
				// Passes the step count as the sender, so handlers must read it from that
				// argument.
				SewerProfileStarted(maxProgressStepCount, new EventArgs());
			}
		}

		private void OnSewerProfileProgress(GVFCalculationProgressEventArgs e)
		{
			if (SewerProfileProgress != null)
			{
				SewerProfileProgress(e);
			}
		}

		private void OnSewerProfileFinished()
		{
			if (SewerProfileFinished != null)
			{
				SewerProfileFinished(this, new EventArgs());
			}
		}

		/// <summary>
		/// The shared network whose lists, options, parser and writers every method works on.
		/// </summary>
		private GVFNetwork m_GVFNetwork;
	}
}
