/*
 * Computes design flows for a storm sewer network. Each branch is walked pipe by pipe from
 * upstream to downstream, and contributing area (CA), travel time and flows are pushed into the
 * next node's inlet. ComputeSystemCA accumulates drainage area, and HydraulicLoading accumulates
 * additional and known flows and stores them on each pipe as NoneRationalFlow. RationalLoading
 * reads what those two leave behind and turns CA and rainfall intensity into rational flow,
 * applying pond, diversion and partial-area rules and setting pipe travel times. All methods share
 * the inlet, node and pipe lists cached from the network, where inlet i and node i describe the
 * same location.
 */
using System;
using System.Collections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Results are not returned; every loading method writes into the inlet, node, pipe and
	/// diversion objects of the network given to the constructor.
	/// </summary>
	public class GVFLoading
	{
		private const double discharge_constant = 1.008;

		// Class referencess
		GVFNetwork m_GVFNetwork;
		/// <summary>
		/// Backing field for inletCalculator; RationalLoading replaces it with a fresh calculator
		/// from NewGVFInletCal on each call.
		/// </summary>
		GVFInletCal m_inletCalculator;

		/// <summary>
		/// Inlet and node lists are indexed in parallel, while pipe and diversion entries are
		/// reached through indices held by the parser, pipes and inlets.
		/// </summary>
		ArrayList aPipeList;
		ArrayList aNodeList;
		ArrayList aInletList;
		ArrayList aDiversionList;
		GVFNetworkParser aParser;
		/// <summary>
		/// Rating curve most recently read by SetPondFixFlow, as a list of Point entries.
		/// </summary>
		ArrayList aEQTCurve = new ArrayList();
		GVFCalOptions m_CalOpt;

		// Constructor

		public GVFLoading(GVFNetwork gvfNetwork)
		{
			// Only references are kept, so the network's options, lists and parser must be filled
			// before any loading method runs.
			m_GVFNetwork = gvfNetwork;
			m_CalOpt = m_GVFNetwork.CalcOption;
			aPipeList = m_GVFNetwork.PipeList;
			aNodeList = m_GVFNetwork.NodeList;
			aInletList = m_GVFNetwork.InletList;
			aDiversionList = m_GVFNetwork.DiversionList;
			aParser = m_GVFNetwork.GVFNetworkParser;
		}

		/// <summary>
		/// Each pass resets per-pass state, then walks every branch, computing each upstream inlet,
		/// writing the pipe's flow and travel time and pushing time, CA and carried flows into the
		/// downstream inlet. TotalUpDrainArea and pipe NoneRationalFlow are read as ComputeSystemCA
		/// and HydraulicLoading left them.
		/// </summary>
		public void RationalLoading(IIDFRainfallTimeSeries aRain)
		{
			// With no inlets nothing is reset or computed, so earlier results remain.
			if (aInletList.Count == 0)
				return;

			if (m_CalOpt.InputPara == 11)
				aRain.StormEventGroupType = StormEventGroupTypeEnum.MajorMinor;

			// Built through the virtual factory and kept in inletCalculator, which the design step
			// also receives.
			inletCalculator = NewGVFInletCal(m_CalOpt);
			GVFConduit pipe = new GVFConduit();
			GVFManhole node = m_GVFNetwork.NewManhole();

			// iterations mainly to determine the list of contributing carried over flows
			int numOfIters = 1;
			// One pass settles a plain tree because each downstream inlet is visited after its
			// feeders. Bypass targets, diversion targets and surface-only inlets can receive
			// values after they were visited, so these cases get five passes and read the previous
			// pass's contributions.
			if (m_CalOpt.gutterComplex == 1)
				numOfIters = 5;

			// divided flow is not resolved in one pass
			if (aDiversionList.Count > 0)
				numOfIters = 5;
			
			if (hasSurfaceElement())
				numOfIters = 5;

			for (int inum = 0; inum < numOfIters; inum++)
			{
				// Order matters: times restart so the latest-arrival test below starts fresh,
				// GutterUpdate rotates last pass's bypass CA before any new bypass is pushed, and
				// ResetSystemCA clears the accumulators while keeping TotalUpDrainArea.
				ResetInletSystemFlowTime();
				GutterUpdate();
				ResetSystemCA(false);

				int numBranch = aParser.NumOfBranches;
				// Branches run from the highest number down; an inlet's accumulated values are
				// complete only if every branch draining into it is numbered above the branch it
				// sits on.
				for (int iBranch = numBranch; iBranch >= 1; iBranch--)
				{
					int numPipesInBranch = (int)aParser.NumOfPipes[iBranch - 1];			 
					int[] elementIndex = new int[2 * numPipesInBranch];
					elementIndex = GVFNetwork.BranchElementIndexFromU(iBranch, aParser);

					double cachedPipeFlowTime = 0.0;

					for (int pipeId = 1; pipeId <= numPipesInBranch; pipeId++)
					{
						// elementIndex holds (upstream node, pipe) pairs: pipeId 1 reads entries 0
						// and 1, pipeId 2 reads 2 and 3, so pipe pipeId + 1 starts at pipe
						// pipeId's downstream node.
						int upstreamNodeIndex = elementIndex[2 * pipeId - 2];
						int pipeIndex = elementIndex[2 * pipeId - 2 + 1];

						node = (GVFManhole)aNodeList[upstreamNodeIndex];
						GVFInlet inlet = (GVFInlet)aInletList[upstreamNodeIndex];
						pipe = (GVFConduit)aPipeList[pipeIndex];

						// Pond nodes with an outlet get their PondFixedFlow first;
						// CumulateNextCarryoverCA then pushes the BypassCA and BypassFlow left by
						// FlowCalculator to the bypass target.
						SetPondFlowRENDATIA(node, inlet);
						inletCalculator.FlowCalculator(inlet, node, aRain);						
						CumulateNextCarryoverCA(inlet, inum);
						SetPartialAreaRationalFlow(inlet, node, pipe, aRain);
						AccumulateIncomingLateralFlows(inlet, aRain);

						// A pond with an outlet replaces everything reaching it with its fixed
						// outflow and records the cancelled flows as adjustments, which then
						// travel downstream.
						if (inlet.isPond && node.HasPondOutlet)
						{							
							UpdatePondSystemFlow(inlet);
						}					

						SetDiversionFlow(inlet, aRain);

						SetInletResults(inlet, node);

						if (m_CalOpt.RunMode == RunMode.Design)
							m_GVFNetwork.Designer.DesignInlet(inletCalculator, inlet);

						double startNodeArrivalTime = inlet.SystemFlowTime;
						bool IsStartNodeCarrierPipe = IsNotCarrierPipe(inlet, node);

                        double systemRationalFlow = inlet.SystemRationalFlow;
                        double systemFlowTime = inlet.SystemFlowTime;
												
                        // With this option the inlet's time is moved to the pipe's end using
                        // full-flow velocity, and intensity, rational flow and total flow are
                        // recomputed at that time; the pipe-time additions below are then skipped
                        // so the pipe is not counted twice.
                        if (m_CalOpt.IsFirstUsingPipeFullFlowVelForTravelTime)
                        {
							// use full flow velocity for travel time                            
                            startNodeArrivalTime += pipeFullFlowTime(pipe);
                            inlet.SystemFlowTime = startNodeArrivalTime;
                            inlet.SystemIntensity = aRain.ComputeIntensity(inlet.SystemFlowTime);
                            inlet.SystemRationalFlow = discharge_constant * inlet.SystemCA * inlet.SystemIntensity;
                                                        double systemFlowByOther = inlet.SystemAdditionalFlow +
                                                            inlet.SystemKnownFlow + inlet.SystemDivFixedFlow;
                            // Total flow is rational plus additional, known, diversion fixed and
                            // additional carryover flows, minus both pond adjustments, plus pond
                            // fixed outflow; SetPartialAreaRationalFlow builds the same sum.
                            inlet.SystemFlow = inlet.SystemRationalFlow + systemFlowByOther +
                                inlet.SystemAdditionalCarryoverFlow - inlet.AdditionalFlowAdjust -
                                inlet.KnownFlowAdjust + inlet.PondFixedFlow;
                        }                        

						pipe.SystemFlow = inlet.SystemFlow;
						pipe.SystemFlowTime = startNodeArrivalTime;
						pipe.SystemIntensity = aRain.ComputeIntensity(startNodeArrivalTime);
						pipe.RationalFlow = discharge_constant * inlet.SystemCA * pipe.SystemIntensity;

						double newPartialAreaFlow = 0.0;

						// A zero arrival time, as when times are not floored at MinimumTc, gives
						// the pipe the inlet's own time, intensity and rational flow instead of an
						// intensity at time zero.
						if (startNodeArrivalTime <= 0)
						{
							// first pipe
							pipe.SystemFlowTime = inlet.SystemFlowTime;
							pipe.SystemIntensity = inlet.SystemIntensity;
							pipe.RationalFlow = inlet.SystemRationalFlow;
						}
						else if (startNodeArrivalTime > inlet.SystemFlowTime)
						{
							if (m_CalOpt.IsCachingCarrierPipeTravelTime && !IsStartNodeCarrierPipe)
								pipe.SystemFlow = inlet.SystemFlow;
							else
							{
								double systemFlowByOther = inlet.SystemAdditionalFlow +
									inlet.SystemKnownFlow + inlet.SystemDivFixedFlow;
								pipe.SystemFlow = pipe.RationalFlow +
									systemFlowByOther + inlet.SystemAdditionalCarryoverFlow -
									inlet.AdditionalFlowAdjust - inlet.KnownFlowAdjust +
									inlet.PondFixedFlow;
							}
						}

						SetPartialAreaRationalFlow(inlet, node, pipe, aRain);
						pipe.Discharge = pipe.SystemFlow;

						pipe.SystemCA = inlet.SystemCA;
						// TotalUpDrainArea survives ResetSystemCA(false), so this copies what
						// ComputeSystemCA accumulated.
						pipe.TotalUpDrainArea = inlet.TotalUpDrainArea;
						pipe.InletTime = inlet.InletTc;
						pipe.InletDesignQ = inlet.LocalRationalFlow;
						// Bypass is the uncaptured share of local rational flow: CaptureEfficiency
						// 80 and LocalRationalFlow 0.5 give (1 - 0.8) × 0.5 = 0.1.
						pipe.InletBypssQ = (1 - inlet.CaptureEfficiency * 0.01) * inlet.LocalRationalFlow;
						// Seeded only while the pipe has no Profile; once a profile exists the
						// stored value is kept.
						if (pipe.Profile == null)
							pipe.RationalFlowTry = pipe.RationalFlow;

						node.TotalRationaFlow = inlet.SystemRationalFlow;
						node.LocalInflow = inlet.InletKnownFlow + inlet.InletAdditionalFlow + inlet.LocalRationalFlow + inlet.FixedCarryoverFlow;
						node.TotalFlow = inlet.SystemFlow;

						if (inlet.StructureLength > 0 && inlet.StructureWidth > 0)
							node.EquivalentDiameter = 2 * Math.Sqrt(inlet.StructureLength * inlet.StructureWidth / Math.PI);

						// arrival at end node 
						double endNodeArrivalTime = inlet.SystemFlowTime;
						// Without caching each pipe adds its own time. With caching, pipe times
						// pile up in cachedPipeFlowTime and are added only at a node with its own
						// inlet area or several incoming pipes, so a run of carrier pipes adds its
						// whole time there.
						if (!m_CalOpt.IsCachingCarrierPipeTravelTime)
						{
							if (!m_CalOpt.IsFirstUsingPipeFullFlowVelForTravelTime)
								endNodeArrivalTime += pipeFlowTime(pipe);
						}
						else
						{
							double currPipeTime = pipeFlowTime(pipe);
							if (!m_CalOpt.IsFirstUsingPipeFullFlowVelForTravelTime)
								cachedPipeFlowTime += currPipeTime;

							if (IsNotCarrierPipe(inlet, node))
							{
								endNodeArrivalTime += cachedPipeFlowTime;
								cachedPipeFlowTime = 0.0;
							}
						}

						pipe.SystemFlowTimeAtStop = endNodeArrivalTime;

						// flow at downstream
						double inteisityForDownstreamConsistency = pipe.SystemFlowTimeAtStop;
						// Downstream intensity uses the pipe-end time floored at MinimumTc: with
						// MinimumTc 10 and an end time of 7, intensity is taken at 10.
						if (inteisityForDownstreamConsistency < m_CalOpt.MinimumTc)
							inteisityForDownstreamConsistency = m_CalOpt.MinimumTc;

						double newIntensity = aRain.ComputeIntensity(inteisityForDownstreamConsistency);
						pipe.RationalFlowDn = discharge_constant * pipe.SystemCA * newIntensity;
						// NoneRationalFlow is the additional plus known flow that HydraulicLoading
						// stored on the pipe.
						pipe.SystemFlowDn = pipe.RationalFlowDn + pipe.NoneRationalFlow;

						// No rational flow reduction
						if (m_CalOpt.IsNoRationalFlowReduction && !node.IsPond &&
							!pipe.HasStartControl && !pipe.HasStopControl)         
						{
							// Under the no-reduction option a pipe leaving a node with incoming
							// pipes never reports less downstream rational flow than the inlet's
							// PartialAreaFlow; ponds and controlled pipes are excluded.
							if (node.NumPipeIn > 0)
							{
								if (pipe.RationalFlowDn < inlet.PartialAreaFlow)
								{
									newPartialAreaFlow = Math.Max(inlet.PartialAreaFlow, pipe.RationalFlowDn);
									pipe.SystemFlow = newPartialAreaFlow + pipe.NoneRationalFlow;
									pipe.RationalFlow = newPartialAreaFlow;
									pipe.RationalFlowDn = newPartialAreaFlow;
									pipe.SystemFlowDn = pipe.RationalFlowDn + pipe.NoneRationalFlow;
									pipe.Discharge = pipe.SystemFlow;
								}
							}
						}

						if (pipe.DownNodeIndex >= 0)
						{
							// A Dsfall pipe ends this branch's walk: nothing reaches its
							// downstream node and the branch's later pipes are skipped in this
							// pass.
							if (pipe.Dsfall)
								break;

							GVFInlet downInlet = (GVFInlet)aInletList[pipe.DownNodeIndex];
							GVFManhole downNode = (GVFManhole)aNodeList[pipe.DownNodeIndex];

							double downNodeArrrivalTime = downInlet.SystemFlowTime;
							// The downstream inlet keeps the latest arrival among its incoming
							// pipes: arrivals of 12 and 15 leave 15 in either visiting order.
							if (endNodeArrivalTime > downNodeArrrivalTime) 
							{
								downInlet.SystemFlowTime = pipe.SystemFlowTimeAtStop;
								// Time still cached from carrier pipes is released when the
								// downstream node has its own area or joins several pipes.
								if (IsNotCarrierPipe(downInlet, downNode))
								{
									// Caching should be used with confluence pipes only
									downInlet.SystemFlowTime += cachedPipeFlowTime;
									cachedPipeFlowTime = 0.0;
								}

								if (m_CalOpt.IsSystemTimeAtLeastTc)
								{
									downInlet.SystemFlowTime = Math.Max(downInlet.SystemFlowTime, m_CalOpt.MinimumTc);
								}
							}

							// No rational flow reduction
							if (m_CalOpt.IsNoRationalFlowReduction) // only allow flow to increase (not decrease)
							{
								// do not reduce rational flow 
								// do not apply flow reduction method (for now) IDM_Documentation.doc
								if (!node.IsPond && !pipe.HasStartControl & !pipe.HasStopControl)
									inlet.PartialAreaFlow = Math.Max(pipe.RationalFlowDn, inlet.PartialAreaFlow);

								// Partial-area flow only grows downstream: the inlet is raised to
								// the pipe's downstream rational flow, then the downstream inlet
								// to at least the inlet's value.
								downInlet.PartialAreaFlow = Math.Max(downInlet.PartialAreaFlow, inlet.PartialAreaFlow);
							}

							// ResetSystemCA zeroed these at the start of the pass, so each ends up
							// as the sum over all pipes entering the downstream inlet.
							downInlet.CarriedCA = downInlet.CarriedCA + pipe.SystemCA;
							downInlet.SystemAdditionalCarryoverFlow = downInlet.SystemAdditionalCarryoverFlow + inlet.SystemAdditionalCarryoverFlow;
							downInlet.SystemDivFixedFlow = downInlet.SystemDivFixedFlow + inlet.SystemDivFixedFlow;
							downInlet.SystemDivKnownFlow = downInlet.SystemDivKnownFlow + inlet.SystemDivKnownFlow;
							downInlet.PondFixedFlow = downInlet.PondFixedFlow + inlet.PondFixedFlow;
							downInlet.AdditionalFlowAdjust = downInlet.AdditionalFlowAdjust + inlet.AdditionalFlowAdjust;
							downInlet.KnownFlowAdjust = downInlet.KnownFlowAdjust + inlet.KnownFlowAdjust;
						}
					}
				}

				if (aInletList != null)
				{
					// After the branch walk, surface-only inlets are computed again with this
					// pass's carryover, and their bypass is pushed on for the next pass.
					for (int i = 0; i < aInletList.Count; i++)
					{
						GVFInlet inlet = (GVFInlet)aInletList[i];
						GVFManhole surfaceNode = (GVFManhole)aNodeList[i];

						if (inlet.IsSurfaceOnly)
						{
							inletCalculator.FlowCalculator(inlet, surfaceNode, aRain);

							SetInletResults(inlet, surfaceNode);

							CumulateNextCarryoverCA(inlet, inum);

							if (m_CalOpt.RunMode == RunMode.Design)
								m_GVFNetwork.Designer.DesignInlet(inletCalculator, inlet);
						}
					}
				}// end of a flow calcuation	
			}
		}

		/// <summary>
		/// Logic: carried over flow and known flow from upstream pipe, if node capacity is greater than
		/// upstream flow, then routing known flow and upstream carryover flow through and confluence newly estimated
		/// carried over flow, otherwise confluence upstreamCarryover and known flow with newly estimated carried over flow
		/// then updating flow at upstream pipe.
		/// </summary>
		public void HydraulicLoading()
		{
			GVFConduit pipe = new GVFConduit();
			GVFManhole node = m_GVFNetwork.NewManhole();
			GVFDiversion GVFDiversion = new GVFDiversion();
			int numBranches = aParser.NumOfBranches;
			// Clearing first keeps repeated calls from adding the same flows twice.
			ResetHydraulicSysFlow();

			double carryoverUpstream = 0.0;
			double knownFlowUpstream = 0.0;			

			// Each inlet adds its own additional and known flow to what upstream pipes delivered,
			// the pipe takes the sum as NoneRationalFlow, and the totals move to the next node or,
			// after the last pipe, to the boundary node.
			for (int iBranch = numBranches; iBranch >= 1; iBranch--)
			{
				int numPipesInBranch = (int)aParser.NumOfPipes[iBranch - 1];
				int[] elementIndex = new int[2 * numPipesInBranch];
				elementIndex = GVFNetwork.BranchElementIndexFromU(iBranch, aParser);

				for (int pipeId = 1; pipeId <= numPipesInBranch; pipeId++)
				{
					int upstreamNodeIndex = elementIndex[2 * pipeId - 2];
					int pipeIndex = elementIndex[2 * pipeId - 2 + 1];


					node = (GVFManhole)aNodeList[upstreamNodeIndex];
					GVFInlet inlet = (GVFInlet)aInletList[upstreamNodeIndex];
					pipe = (GVFConduit)aPipeList[pipeIndex];

					// do not support of local carried over flow and divert out flow
					// for now, defer to developing further configurable features
										
					inlet.Local[1] = inlet.InletAdditionalFlow;
					inlet.Local[5] = inlet.InletKnownFlow;
                    inlet.SystemAdditionalFlow += inlet.Local[1];
                    inlet.SystemKnownFlow += inlet.Local[5];
					// A node with its own known flow above 0.0001 replaces rather than adds to
					// upstream known flow: upstream 2.0 plus local 0.5 gives 2.5, cut back to 0.5.
					if (inlet.Local[5] > 0.0001 & 
						(inlet.SystemKnownFlow > inlet.Local[5]))
					{
						inlet.SystemKnownFlow = inlet.Local[5];
					}

					node.LocalInflow = inlet.InletKnownFlow + inlet.InletAdditionalFlow;
					node.TotalNoneRationaFlow = inlet.SystemAdditionalFlow + inlet.SystemKnownFlow;
					pipe.NoneRationalFlow = node.TotalNoneRationaFlow;
					// Values handed downstream; after the loop they hold the last pipe's totals
					// for the boundary node.
					carryoverUpstream = inlet.SystemAdditionalFlow;
					knownFlowUpstream = inlet.SystemKnownFlow;					
					inlet.Local[2] = inlet.Local[1] + inlet.Local[5];
					inlet.System[2] = inlet.SystemAdditionalFlow + inlet.SystemKnownFlow;
					aNodeList[upstreamNodeIndex] = node;
					aInletList[upstreamNodeIndex] = inlet;
					aPipeList[pipeIndex] = pipe;

					if (pipeId < numPipesInBranch)
					{
						int downNodeIndex = elementIndex[2 * (pipeId + 1) - 2];
						inlet = (GVFInlet)aInletList[downNodeIndex];
						inlet.SystemAdditionalFlow = inlet.SystemAdditionalFlow + carryoverUpstream;
						inlet.SystemKnownFlow = inlet.SystemKnownFlow + knownFlowUpstream;
						aInletList[downNodeIndex] = inlet;
					}
				}

				// A negative boundary index means the branch's totals go to no node.
				int boundaryIndex = (int)aParser.BoundaryIndex[iBranch - 1];
				if (boundaryIndex >= 0)
				{
					GVFInlet inlet = (GVFInlet)aInletList[boundaryIndex];
					inlet.SystemAdditionalFlow = inlet.SystemAdditionalFlow + carryoverUpstream;
					inlet.SystemKnownFlow = inlet.SystemKnownFlow + knownFlowUpstream;
					aInletList[boundaryIndex] = inlet;
				}
			}
		}

		/// <summary>
		/// Logic: carried over CA from upstream pipe, Tc at node takes bigger, plus T travel time,
		/// else storing carried overCA and CA into Iinlet CarryoverCA and accumulating CA at node
		/// then updating CA at downstream pipe.
		/// </summary>
		public void ComputeSystemCA()
		{
			// ResetSystemCA(true) restarts each SystemCA at the inlet's own CA and clears drainage
			// areas; the walk then adds each inlet's SystemCA and area into the next node. Inlet A
			// (CA 0.3, area 1.0) draining to B (CA 0.2, area 0.5) leaves B with SystemCA 0.5 and
			// TotalUpDrainArea 1.5.
			if (aInletList.Count == 0)
				return;

			GVFDiversion GVFDiversion = new GVFDiversion();

			int numBranches = aParser.NumOfBranches;
			ResetSystemCA(true);
			for (int iBranch = numBranches; iBranch >= 1; iBranch--)
			{
				double CAUpstream = 0.0;
				double draUpstream = 0.0;

				int numPipesInBranch = (int) aParser.NumOfPipes[iBranch - 1];
				int[] elementIndex = new int[2 * numPipesInBranch];
				elementIndex = GVFNetwork.BranchElementIndexFromU(iBranch, aParser);

				for (int pipeId = 1; pipeId <= numPipesInBranch; pipeId++)
				{
					int upstreamNodeIndex = elementIndex[2 * pipeId - 2];
					GVFInlet inlet = (GVFInlet)aInletList[upstreamNodeIndex];

					double tem = inlet.SystemCA;
					inlet.Local[0] = inlet.TotalInletCA;
					inlet.System[0] = inlet.SystemCA;					
					aInletList[upstreamNodeIndex] = inlet;

					double upArea = inlet.InletArea;
					double down_CA_Up = inlet.SystemCA;
					// An inlet's drainage area is its own area plus what upstream pipes already
					// added to it.
					double down_ARA_Up = inlet.TotalUpDrainArea + upArea;

					inlet.TotalUpDrainArea = down_ARA_Up;
					CAUpstream = down_CA_Up;
					draUpstream = down_ARA_Up;

					if (pipeId < numPipesInBranch)
					{
						int downNodeIndex = elementIndex[2 * (pipeId + 1) - 2];
						inlet = (GVFInlet)aInletList[downNodeIndex];
						inlet.SystemCA = inlet.SystemCA + down_CA_Up;
						inlet.TotalUpDrainArea = inlet.TotalUpDrainArea + draUpstream;
						aInletList[downNodeIndex] = inlet;
					}
				}

				int boundaryIndex = (int) aParser.BoundaryIndex[iBranch - 1];
				if (boundaryIndex >= 0)
				{
					GVFInlet inlet = (GVFInlet)aInletList[boundaryIndex];
					inlet.SystemCA = inlet.SystemCA + CAUpstream;
					inlet.TotalUpDrainArea = inlet.TotalUpDrainArea + draUpstream;
					aInletList[boundaryIndex] = inlet;
				}
			}
		}

		/// <summary>
		/// Logic: calculating time base on flow depth
		/// Full Flow Routing Method
		/// </summary>
		private double pipeFullFlowTime(GVFConduit aPipe)
		{
			double full_Area = aPipe.ConduitSection.ComputeFullArea();
			double full_Discharge = aPipe.ConduitSection.ComputeFullDischarge();
			// The tiny term keeps a zero full area from dividing by zero; FullVelocity is stored
			// for the full-flow-capacity method in pipeFlowTime.
			aPipe.FullVelocity = full_Discharge / (full_Area + 0.00000001);
			// Length over velocity divided by 60; with velocity per second this gives minutes,
			// e.g. 120 / 2 / 60 = 1.
			double fullPipeFlowTime = aPipe.Length / aPipe.FullVelocity / 60.0;
			return fullPipeFlowTime;
		}


		/// <summary>
		/// Logic: calculating time base on flow depth and different velocity determination methods.
		/// </summary>
		private double pipeFlowTime(GVFConduit aPipe)
		{
			// Lateral pipes add no travel time.
			if (aPipe.IsLateral)
				return 0;
			       
			double pipeFlowTime = 0;
			// Velocity is worked per barrel, so flow is split evenly across NumOfBarres.
			double discharge = aPipe.SystemFlow / aPipe.NumOfBarres;
			aPipe.ConduitSection.FlowDischarge = discharge;

			// Without flow there is no velocity, so travel time is zero.
			if (discharge < 1e-8)
				return pipeFlowTime;

			aPipe.AverageVelocity = 1.0;

			// Called for its side effect of setting FullVelocity.
			pipeFullFlowTime(aPipe);

			AverageVelocityMethod avero = m_CalOpt.AverageVelocityMethod;
			switch (avero)
			{
				case AverageVelocityMethod.UniformFlow : // TYPE_UNIFORM
					double maxPipeFlow = aPipe.ConduitSection.ComputeMaxDischarge();
					double fullPipeFlow = aPipe.ConduitSection.ComputeFullDischarge();

					double flowArea = 1;
					// Full area is used where uniform flow has no normal depth (slope zero or
					// negative), at or above the section's maximum discharge, or when the
					// normal-depth solve throws.
					if (aPipe.ConduitSection.ChannelSlope <= 0.0)
					{
						flowArea = aPipe.ConduitSection.ComputeFullArea();
					}
					else if (discharge >= maxPipeFlow)
					{
						flowArea = aPipe.ConduitSection.ComputeFullArea();
					}
					else
					{
						try
						{
							aPipe.ConduitSection.FlowDepth = aPipe.ConduitSection.ComputeNormalDepthGivenDischarge();
							flowArea = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
						}
						catch
						{
							flowArea = aPipe.ConduitSection.ComputeFullArea();
						}
					}

					// With MaxNetworkTraversals below 30, a pipe surcharged at both ends, or at or
					// above full capacity with a surcharged outlet, also uses full area.
					if (m_CalOpt.MaxNetworkTraversals < 30)
					{
						if (aPipe.DepthIn >= aPipe.ConduitSection.Rise && aPipe.DepthOut >= aPipe.ConduitSection.Rise)
						{
							flowArea = aPipe.ConduitSection.ComputeFullArea();
						}

						if (discharge >= fullPipeFlow && aPipe.DepthOut >= aPipe.ConduitSection.Rise)
						{
							flowArea = aPipe.ConduitSection.ComputeFullArea();
						}
					}

					aPipe.AverageVelocity = discharge / flowArea;
					break;

				case AverageVelocityMethod.FullFlowCapacity :
					aPipe.AverageVelocity = aPipe.FullVelocity;
					break;

				case AverageVelocityMethod.SimpleAverage :
					// Both averaging methods need a Profile; without one velocity and travel time
					// are zero.
					if (aPipe.Profile == null)
					{
						aPipe.AverageVelocity = 0.0f;
						pipeFlowTime = 0.0f;
						return pipeFlowTime;
					}
					aPipe.AverageVelocity = 0.5 * (aPipe.VelocityIn + aPipe.VelocityOut);
					break;

				case AverageVelocityMethod.WeightedAverage :
					if (aPipe.Profile == null)
					{
						aPipe.AverageVelocity = 0.0f;
						pipeFlowTime = 0.0f;
						return pipeFlowTime;
					}

					// Length-weighted trapezoidal mean: profile x 0, 50, 100 on a 100-long pipe
					// with velocities 2, 3, 4 gives 0.5(2+3)(0.5) + 0.5(3+4)(0.5) = 3.0. The
					// section's FlowDepth is left at the last point's depth.
					double sumV = 0.0f;
					int numPoints = aPipe.Profile.Count;
					for (int ir = 1; ir <= numPoints - 1; ir++)
					{
						Point pt1 = (Point) aPipe.Profile[ir - 1];
						Point pt2 = (Point) aPipe.Profile[ir];
						aPipe.ConduitSection.FlowDepth = pt1.Y;
						double area1 = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();

						double v1 = discharge / (area1);

						aPipe.ConduitSection.FlowDepth = pt2.Y;
						double area2 = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
						double v2 = discharge / (area2);
						sumV = sumV + 0.5 * (v1 + v2) * Math.Abs(pt1.X - pt2.X) / aPipe.Length;
					}
					aPipe.AverageVelocity = sumV;
					break;
				// Any other method divides discharge by the full area.
				default : // TYPE_FULL_FLOW
					double zf = aPipe.ConduitSection.ComputeFullArea();
					aPipe.AverageVelocity = discharge / (zf + 0.00000001);
					break;
			} // end of switch
			pipeFlowTime = aPipe.Length / aPipe.AverageVelocity / 60.0;
			return pipeFlowTime;
		}


		/// <summary>
		/// Resetting system flow time to at least global Tc
		/// </summary>
		private void ResetInletSystemFlowTime()
		{
			// Every inlet starts each pass at zero, or at MinimumTc when that option is on, so the
			// previous pass's arrivals do not carry over.
			for (int i = 0; i < aInletList.Count; i++)
			{
				GVFInlet inlet = (GVFInlet)aInletList[i];
				inlet.SystemFlowTime = 0.0;
				if (m_CalOpt.IsSystemTimeAtLeastTc)
				{
					inlet.SystemFlowTime = Math.Max(inlet.SystemFlowTime, m_CalOpt.MinimumTc);
				}
				aInletList[i] = inlet;
			}
		}


		/// <summary>
		/// Resetting hydraulic system flow to zero
		/// </summary>
		public void ResetHydraulicSysFlow()
		{
			// Zeroes the hydraulic totals and diverted-in flows that HydraulicLoading rebuilds.
			int num = aInletList.Count;
			for (int i = 0; i < num; i++)
			{
				GVFInlet inlet = (GVFInlet)aInletList[i];
				inlet.System[1] = 0.0;
				inlet.System[5] = 0.0;
				inlet.SystemAdditionalFlow = 0.0;
				inlet.SystemKnownFlow = 0.0;
				inlet.TotalDivertedFlowIn = 0;
				inlet.GlobalDivertedFlowIn = 0.0;
				inlet.LocalDivertedFlowIn = 0.0;
				aInletList[i] = inlet;
			}
		}

		/// <summary>
		/// Resetting system CA to each inlet CA or zero
		/// </summary>
		/// <param name="fullRefresh">This value should be true only when this property is
		/// being called for the first time</param>
		public void ResetSystemCA(bool fullRefresh)
		{
			int num = aInletList.Count;
			for (int i = 0; i < num; i++)
			{
				GVFInlet inlet = (GVFInlet)aInletList[i];
								
				// CA under 1e-8 is rebuilt as area times runoff coefficient, e.g. 2.0 × 0.6 = 1.2;
				// a CA already set is kept.
				if (inlet.TotalInletCA < 1e-8)
					inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
				inlet.SystemCA = inlet.TotalInletCA;
								
				// Clears every accumulator RationalLoading adds into, so a pass never builds on
				// the previous pass's sums.
				inlet.CarriedCA = 0.0;
				inlet.LocalDivCA = 0.0;

				inlet.LocalDivFixedFlow = 0.0;
				inlet.LocalDivKnownFlow = 0.0;
				inlet.SystemDivFixedFlow = 0.0;
				inlet.SystemDivKnownFlow = 0.0;

				inlet.CarryoverAdditionalCarryoverFlow = 0.0;
				inlet.SystemAdditionalCarryoverFlow = 0.0;
				inlet.PondFixedFlow = 0.0;
				inlet.AdditionalFlowAdjust = 0.0;
				inlet.KnownFlowAdjust = 0.0;
				aInletList[i] = inlet;
				
				// Clearing only on request lets RationalLoading keep the areas ComputeSystemCA
				// accumulated.
				if (fullRefresh)
					inlet.TotalUpDrainArea = 0.0;
			}

			// Runs after the first loop so a bypass target's seeded
			// CarryoverAdditionalCarryoverFlow is not wiped when the target is reset; several
			// sources feeding one target add up.
			for (int i = 0; i < num; i++)
			{
				GVFInlet inlet = (GVFInlet)aInletList[i];
				if (inlet.BypassTargetIndex >= 0)
				{
					GVFInlet bypassInlet = (GVFInlet)aInletList[inlet.BypassTargetIndex];
					bypassInlet.CarryoverAdditionalCarryoverFlow += inlet.BypassAdditionalCarryoverFlow;
				}
			}
		}

		/// <summary>
		/// Accumulate incoming lateral flows
		/// </summary>
		private void AccumulateIncomingLateralFlows(GVFInlet thisInlet, IIDFRainfallTimeSeries aRain)
		{
			GVFConduit aLateral = new GVFConduit();

			if (thisInlet.LateralLinksIncomingIDs != null)
			{
				int num = thisInlet.LateralLinksIncomingIDs.Count;
			}
		}

		/// <summary>
		/// Adjust divides flow
		/// </summary>
		private void SetDiversionFlow(GVFInlet aInlet, IIDFRainfallTimeSeries aRain)
		{
			// Incoming diversions are added first, outgoing ones split off after. Diversion
			// objects carry values from the diverting inlet to the receiving one, so a receiver
			// visited before its source reads the source's previous pass.
			GVFDiversion aDiv = new GVFDiversion();
			double divKnownFlow = 0;
			double divFlow = 0;
			// Flow before any diversion in this call; outgoing shares are measured against it.
			double orgSysFlow = aInlet.SystemFlow;

			int divInNum = aInlet.DiversionInIndex.Count;
			int divOutNum = aInlet.DiversionOutIndex.Count;
			if (divInNum == 0 & divOutNum == 0)
				return;

			if (divInNum > 0)
			{
				for (int i = 0; i < divInNum; i++)
				{
					int loc = (int)aInlet.DiversionInIndex[i];
					aDiv = (GVFDiversion)aDiversionList[loc];
					divKnownFlow += aDiv.Flow;

					// original system flow minus carryover third methodology flow
					double orgSysFlow1 = aInlet.SystemFlow - aInlet.SystemRationalFlow;
					
					// original system rational flow
					double orgSysRatFlow = aInlet.SystemRationalFlow;
					
					// original flow
					double orgSysFlowTime = aInlet.SystemFlowTime;
					
					// original ca
					double orgSysCA = aInlet.SystemCA;
					
					// Non-rational part of the inlet's flow plus the diversion's hydraulic flow;
					// the rational part is rebuilt below from the enlarged CA.
					double additionalFlows = orgSysFlow1 + aDiv.HydraulicFlow;

					aInlet.SystemCA = aInlet.SystemCA + aDiv.DiversionCA;
					aInlet.SystemDivFixedFlow = aInlet.SystemDivFixedFlow + aDiv.HydraulicFlow;
					aInlet.SystemDivKnownFlow = aInlet.SystemDivKnownFlow + aDiv.FixedKnownFlow;
					
					double divFlowTime = aDiv.DiversionFlowTime;
					// The inlet adopts a later diversion time, floored at MinimumTc when that
					// option is on, and intensity is recomputed at it.
					if (aInlet.SystemFlowTime < divFlowTime)
					{
						// IsSystemTimeAtLeastTc option
						if (m_CalOpt.IsSystemTimeAtLeastTc)
						{
							divFlowTime = Math.Max(divFlowTime, m_CalOpt.MinimumTc);
						}
						aInlet.SystemFlowTime = divFlowTime;
						aInlet.SystemIntensity = aRain.ComputeIntensity(divFlowTime);
					}

					aInlet.SystemRationalFlow = discharge_constant * aInlet.SystemIntensity * aInlet.SystemCA;
					if (aInlet.SystemRationalFlow < aInlet.PartialAreaFlow)
					{
						aInlet.SystemRationalFlow = aInlet.PartialAreaFlow;
					}
					aInlet.SystemFlow = aInlet.SystemRationalFlow + additionalFlows;  // confluence
				}
			}

			double totalDivFlow = 0.0;

			if (divOutNum > 0)
			{
				for (int i = 0; i < divOutNum; i++)
				{
					int loc = (int)aInlet.DiversionOutIndex[i];
					aDiv = (GVFDiversion)aDiversionList[loc];

					// DivertedFlow works from the current system flow, which already lacks earlier
					// outgoing diversions of this loop.
					divFlow = aDiv.DivertedFlow(aInlet.SystemFlow);
					
					aDiv.Flow = divFlow;
                    // The tiny term guards a zero denominator; CA and partial-area flow are split
                    // by the same share.
                    aDiv.DiversionRat = aDiv.Flow / (orgSysFlow + 0.0000001);
					aDiv.DiversionCA = aDiv.DiversionRat * aInlet.SystemCA;
					aDiv.DiversionFlowTime = aInlet.SystemFlowTime;
					aDiv.DiversionIntensityUp = aInlet.SystemIntensity;
					aDiv.PartialAreaFlow = aInlet.PartialAreaFlow * aDiv.DiversionRat;
					aInlet.PartialAreaFlow = aInlet.PartialAreaFlow - aDiv.PartialAreaFlow; // continuing to next diversion, revise available partial area
					
					// A diversion carrying no CA passes no time or intensity, so it cannot
					// lengthen the receiver's time.
					if (aDiv.DiversionCA < 1e-10)
					{
						aDiv.DiversionFlowTime = 0.0;
						aDiv.DiversionIntensityUp = 0.0;
					}

					totalDivFlow += divFlow; 
					aInlet.DivertedFlowOut = totalDivFlow;

					double divRationalFlow = discharge_constant * aDiv.DiversionCA * aDiv.DiversionIntensityUp;
					if (divRationalFlow < aDiv.PartialAreaFlow)
					{
						divRationalFlow = aDiv.PartialAreaFlow;
					}
					// Diverted flow splits into a rational part, floored at its partial-area flow,
					// and a hydraulic remainder.
					double divHydraulicFlow = divFlow - divRationalFlow;

					aInlet.SystemFlow = aInlet.SystemFlow - divFlow;
					aInlet.SystemRationalFlow = aInlet.SystemRationalFlow - divRationalFlow;
					aInlet.LocalDivCA = aDiv.DiversionCA;
					aInlet.SystemCA = aInlet.SystemCA - aInlet.LocalDivCA;
					aInlet.LocalDivFixedFlow = -1 * divHydraulicFlow;
					aDiv.HydraulicFlow = divHydraulicFlow;

					// The remainder is split by the inlet's known and additional shares: remainder
					// 0.5 with additional 1 and known 3 gives ratio 0.125, so 0.375 known and
					// 0.125 additional.
					double divOutDenum = aInlet.SystemAdditionalFlow + aInlet.SystemKnownFlow;
					double divRatio = divHydraulicFlow / (divOutDenum + 0.00000001);

					aDiv.FixedKnownFlow = divRatio * aInlet.SystemKnownFlow;
					aDiv.FixedAdditionalFlow = divRatio * aInlet.SystemAdditionalFlow;
					
					aInlet.LocalDivKnownFlow = -1 * aDiv.FixedKnownFlow;
					aInlet.SystemDivFixedFlow = aInlet.SystemDivFixedFlow + aInlet.LocalDivFixedFlow;
					aInlet.SystemDivKnownFlow = aInlet.SystemDivKnownFlow + aInlet.LocalDivKnownFlow;

					// Written back so the receiving inlet reads these values.
					aDiversionList[loc] = aDiv;
				} 
			} 
		}

		/// <summary>
		/// Compute upper bound of rational flow
		/// </summary>
		private double ComputePartialAreaFlow(GVFInlet aInlet, GVFManhole aNode)
		{
			// Returns the largest single contribution: captured local flow, the largest downstream
			// rational flow of incoming pipes, the largest partial-area flow of incoming
			// diversions, intercepted flow or external flow. Pipes at 1.2 and 0.8, captured 0.5
			// and intercepted 0.9 give 1.2.
			double partialAreaFlow = 0;
			GVFConduit aPipe = new GVFConduit();
			GVFDiversion aDiv = new GVFDiversion();

			// Captured share of local flow, e.g. 0.5 × 90 / 100 = 0.45; at full capture a larger
			// InletMaxRationaFlow takes its place.
			double carryoverFlow = aInlet.LocalRationalFlow * aInlet.CaptureEfficiency / 100.0f;
			if (aInlet.CaptureEfficiency > 99.9999 && aInlet.InletMaxRationaFlow >
				aInlet.LocalRationalFlow)
			{
				carryoverFlow = aInlet.InletMaxRationaFlow;
			}

			double intakingFlow = 0;
			if (aNode.NumPipeIn > 0)
			{
				for (int i = 0; i < aNode.NumPipeIn; i++)
				{
					int j = (int)aNode.JoinPipeIndex[i];
					aPipe = (GVFConduit)aPipeList[j];
					if (aPipe.RationalFlowDn > intakingFlow)
					{
						intakingFlow = aPipe.RationalFlowDn;
					}
				}
			}

			int divInNum = aInlet.DiversionInIndex.Count;
			if (divInNum > 0)
			{
				for (int i = 0; i < divInNum; i++)
				{
					int j = (int)aInlet.DiversionInIndex[i];
					aDiv = (GVFDiversion)aDiversionList[j];
					if (aDiv.PartialAreaFlow > intakingFlow)
					{
						intakingFlow = aDiv.PartialAreaFlow;
					}
				}

			}

			if (carryoverFlow > intakingFlow)
			{
				intakingFlow = carryoverFlow;
			}

			if (aInlet.InterceptedFlow > intakingFlow)
			{
				intakingFlow = aInlet.InterceptedFlow;					
			}

			if (aInlet.ExternalFlow > intakingFlow)
			{
				intakingFlow = aInlet.ExternalFlow;					
			}

			partialAreaFlow = intakingFlow;

			return partialAreaFlow;
		}

		/// <summary>
		/// Set rational flow to the partial area flow
		/// </summary>
		private void SetPartialAreaRationalFlow(GVFInlet aInlet, GVFManhole aNode, GVFConduit downstreamPipe, IIDFRainfallTimeSeries aRain)
		{
			// Nothing changes unless the no-reduction option is on.
			double upperBound = 0;

			if (m_CalOpt.IsNoRationalFlowReduction)
			{
				upperBound = ComputePartialAreaFlow(aInlet, aNode);

				double prevPartialAreaFlow = aInlet.PartialAreaFlow;
				// A source node has no incoming pipe and more than one catchment; it starts at the
				// upper bound while its partial-area flow is still zero.
				bool IsSourceNode = (aNode.NumPipeIn == 0 && aInlet.CatchmentIndex != null && aInlet.CatchmentIndex.Count > 1);
				
				if (IsSourceNode && aInlet.PartialAreaFlow == 0.0 && aNode.NumPipeIn == 0)
				{
					// Special case:
					// Surface only element following a Catch Basin
					aInlet.PartialAreaFlow = upperBound;
				}
				
				// Once set, hasPartialAreaFlow stays set, so every later call replaces system
				// rational flow with PartialAreaFlow and rebuilds system flow.
				if ((prevPartialAreaFlow > 0.0 | IsSourceNode) && prevPartialAreaFlow < upperBound)
				{
					aInlet.hasPartialAreaFlow = true;
					aInlet.PartialAreaFlow = upperBound;
					aInlet.SystemRationalFlow = aInlet.PartialAreaFlow;
				}

				if (aInlet.hasPartialAreaFlow)
				{
					aInlet.SystemRationalFlow = aInlet.PartialAreaFlow;
					double systemFlowByOther = aInlet.SystemAdditionalFlow +
						aInlet.SystemKnownFlow + aInlet.SystemDivFixedFlow;
					aInlet.SystemFlow = aInlet.SystemRationalFlow + systemFlowByOther +
						aInlet.SystemAdditionalCarryoverFlow - aInlet.AdditionalFlowAdjust -
						aInlet.KnownFlowAdjust + aInlet.PondFixedFlow;
				}
			} // end of if IsNoRationalFlowReduction 
		}

		/// <summary>
		/// Compute fixed flow of pond at given elevation
		/// </summary>
		private void SetPondFixFlow(GVFInlet aInlet, GVFManhole aNode, out double controlStructureElevation)
		{
			// Without a curve the fixed flow is zero and the elevation stays NaN.
			double aPondFixedFlow = 0.0;
			aEQTCurve = (ArrayList)m_GVFNetwork.PondRouteCalculator.CalculateRatingCurve(aNode.HmiID);
			controlStructureElevation = double.NaN;
			if (aEQTCurve != null)
			{
				// The elevation is the X of the first point with positive Y; it stays NaN with
				// fewer than two points or no such point.
				if (aEQTCurve.Count > 1)
				{
					for (int i = 0; i < aEQTCurve.Count; i++)
					{
						Point point = (Point)aEQTCurve[i];
						if (point.Y > 0)
						{
							controlStructureElevation = point.X;
							break;
						}
					}
				}
				double iniRENDATIA = aNode.InitialRENDATIA;
				// The pond's fixed outflow is read from the rating curve at the node's starting
				// RENDATIA.
				aPondFixedFlow = GVFTools.getCurveValue(aEQTCurve, iniRENDATIA, 1);
			}
			aInlet.PondFixedFlow = aPondFixedFlow;
		}

		/// <summary>
		/// Copies inlet state into report arrays. As filled here, slot 0 is CA, 1 additional flow,
		/// 2 a non-rational total, 3 time, 4 intensity, 5 known flow and 6 rational flow; some rows
		/// use local values instead of system ones.
		/// </summary>
		private void SetInletResults(GVFInlet aInlet, GVFManhole aNode)
		{
			double carryoverHdw = 1;
			if (aInlet.FixedCarryoverFlow < 0)
				carryoverHdw = 0;
			// A negative fixed carryover is ignored and the rest scaled by efficiency: (0.4 + 0.1)
			// × 75 × 0.01 = 0.375.
			double regulatedCarryoverFlow = (aInlet.FixedCarryoverFlow * carryoverHdw + 
				aInlet.CarryoverAdditionalCarryoverFlow) * aInlet.CaptureEfficiency * 0.01;

			aInlet.System[0] = aInlet.SystemCA;
			aInlet.System[3] = aInlet.SystemFlowTime;
			aInlet.System[4] = aInlet.SystemIntensity;
			aInlet.System[6] = aInlet.SystemRationalFlow;

			double systemFlowFixedFromDiv = aInlet.SystemDivFixedFlow - aInlet.SystemDivKnownFlow;
			aInlet.System[1] = aInlet.SystemAdditionalFlow + systemFlowFixedFromDiv + aInlet.SystemAdditionalCarryoverFlow + aInlet.PondFixedFlow - aInlet.AdditionalFlowAdjust;
			// For a pond with an outlet only its fixed outflow is reported as non-rational flow,
			// and known flow as zero.
			if (aInlet.isPond && aNode.HasPondOutlet)
			{
				aInlet.System[1] = aInlet.PondFixedFlow;
			}
			
			aInlet.System[5] = aInlet.SystemKnownFlow + aInlet.SystemDivKnownFlow - aInlet.KnownFlowAdjust;
			if (aInlet.isPond && aNode.HasPondOutlet)
			{
				aInlet.System[5] = 0;
			}

			aInlet.System[2] = aInlet.System[1] + aInlet.System[5];

			aInlet.Local[0] = aInlet.TotalInletCA;
			aInlet.Local[3] = aInlet.InletTc;
			if (aInlet.Local[3] < m_CalOpt.MinimumTc)
			{
				aInlet.Local[3] = m_CalOpt.MinimumTc;
			}
			aInlet.Local[4] = aInlet.LocalIntensity;
			aInlet.Local[6] = aInlet.LocalRationalFlow;

			aInlet.Carryover[0] = aInlet.CarryoverCA2;
			// Carryover time and intensity are set only when carryover CA is present, otherwise
			// older values remain; the time is capped at the inlet's Tc.
			if (aInlet.CarryoverCA2 > 0.000001)
			{
				aInlet.Carryover[3] = aInlet.SystemFlowTime;
				aInlet.Carryover[4] = aInlet.LocalIntensity;
			}
			if (aInlet.Carryover[3] > aInlet.InletTc)
			{
				aInlet.Carryover[3] = aInlet.InletTc;
			}
			aInlet.Carryover[6] = aInlet.CarryoverFlow;

			aInlet.Carryover[1] = aInlet.CarryoverAdditionalCarryoverFlow;
			aInlet.Carryover[2] = aInlet.Carryover[1];

			aInlet.Bypass[0] = aInlet.BypassCA;
			if (aInlet.BypassCA > 0.0001)
			{
				aInlet.Bypass[3] = aInlet.InletTc;
				aInlet.Bypass[4] = aInlet.LocalIntensity;
			}
			if (aInlet.Bypass[3] < m_CalOpt.MinimumTc)
			{
				aInlet.Bypass[3] = m_CalOpt.MinimumTc;
			}

			aInlet.Bypass[6] = aInlet.BypassFlow;

			aInlet.Bypass[1] = aInlet.BypassAdditionalCarryoverFlow;
			aInlet.Bypass[2] = aInlet.Bypass[1];

			// Intercepted CA is the captured share of inlet and carryover CA; slot 6 subtracts the
			// captured carryover, leaving the rational part.
			aInlet.Intercepted[0] = (aInlet.CarryoverCA2 + aInlet.TotalInletCA) * aInlet.CaptureEfficiency * 0.01;
			aInlet.Intercepted[1] = regulatedCarryoverFlow;
			aInlet.Intercepted[2] = regulatedCarryoverFlow;
			aInlet.Intercepted[3] = aInlet.InletTc;
			if (aInlet.Intercepted[3] < m_CalOpt.MinimumTc)
			{
				aInlet.Intercepted[3] = m_CalOpt.MinimumTc;
			}
			aInlet.Intercepted[4] = aInlet.LocalIntensity;
			aInlet.Intercepted[5] = 0;
			aInlet.Intercepted[6] = aInlet.InterceptedFlow - aInlet.Intercepted[2];			

			aInlet.Total[0] = 0 * aInlet.ExternalCA + aInlet.TotalInletCA;
			aInlet.Total[1] = aInlet.InletAdditionalFlow;
			aInlet.Total[2] = aInlet.InletKnownFlow + aInlet.InletAdditionalFlow;
			aInlet.Total[3] = aInlet.InletTc;
			aInlet.Total[4] = aInlet.LocalIntensity;
			aInlet.Total[5] = aInlet.InletKnownFlow;
			aInlet.Total[6] = aInlet.LocalRationalFlow;

			aInlet.Upstream[0] = aInlet.SystemCA;
			aInlet.Upstream[1] = aInlet.SystemAdditionalFlow;
			aInlet.Upstream[2] = aInlet.InletKnownFlow + aInlet.InletAdditionalFlow;
			aInlet.Upstream[3] = aInlet.SystemFlowTime;
			aInlet.Upstream[4] = aInlet.SystemIntensity;
			aInlet.Upstream[5] = aInlet.SystemKnownFlow;
			aInlet.Upstream[6] = aInlet.SystemRationalFlow;
		}

		private void SetPondFlowRENDATIA(GVFManhole aNode, GVFInlet aInlet)
		{
			// isPond is set here and never cleared; the -9999 start is always replaced by
			// SetPondFixFlow.
			if (aNode.IsPond && aNode.HasPondOutlet)
			{
				aInlet.isPond = true;
				double controlStructureElevation = -9999;
				SetPondFixFlow(aInlet, aNode, out controlStructureElevation);
				aNode.ComputedPondOutletStructureElevation = controlStructureElevation;
			}
		}

		private void UpdatePondSystemFlow(GVFInlet aInlet)
		{
			// Rational flow, CA and additional carryover go to zero, and the non-rational totals
			// become adjustments that later total-flow sums subtract.
			aInlet.SystemRationalFlow = 0;
			aInlet.SystemCA = 0;
			aInlet.SystemAdditionalCarryoverFlow = 0;

			double totalSystemAdditionalFlow = aInlet.SystemAdditionalFlow + aInlet.SystemDivFixedFlow - aInlet.SystemDivKnownFlow;
			double totalSystemKnownFlow = aInlet.SystemKnownFlow + aInlet.SystemDivKnownFlow;
			aInlet.AdditionalFlowAdjust = totalSystemAdditionalFlow;
			aInlet.KnownFlowAdjust = totalSystemKnownFlow;
			aInlet.SystemFlow = aInlet.PondFixedFlow;
		}

		/// <summary>
		/// True when any inlet is surface only, which makes RationalLoading run five passes.
		/// </summary>
		private bool hasSurfaceElement()
		{
			bool hasSE = false;
			for (int i = 0; i < aInletList.Count; i++)
			{
				GVFInlet inlet = (GVFInlet)aInletList[i];
				if (inlet.IsSurfaceOnly)
				{
					hasSE = true;
				}
			}
			return hasSE;
		}

		public void GutterUpdate()
		{
			GVFInlet inlet;
			int count = aInletList.Count;
			for (int i = 0; i < count; i++)
			{
				inlet = (GVFInlet) aInletList[i];
				// Last pass's CarryoverCA and CarryoverMethodFlow become the copies read this
				// pass, and the live fields start empty for CumulateNextCarryoverCA to refill.
				inlet.CarryoverCA2 = inlet.CarryoverCA;
				inlet.CarryoverMethodFlow2 = inlet.CarryoverMethodFlow;
				inlet.BypassFlow = 0.0;
				inlet.BypassCA = 0.0;
				inlet.CarryoverFlow = 0.0;
				inlet.CarryoverMethodFlow = 0;
				inlet.CarryoverCA = 0.0;

				aInletList[i] = inlet;
			}
		}		

		/// <summary>
		/// Logic: reset the aInlet's system carryover CA consisting of 1) himself carry over system CA of immediate upstream; 2)
		/// and add CA from bypassing; 3) distribute to traverse the whole network.
		/// </summary>
		public void CumulateNextCarryoverCA(GVFInlet thisInlet, int iter)
		{
			double bypassCA = thisInlet.BypassCA;
			double bypassFlow = thisInlet.BypassFlow;
			// this should be the total bypass
			double bypassAdjustedFlow = thisInlet.BypassAdditionalCarryoverFlow + thisInlet.BypassFlow;
			// Target -1 keeps the total bypass on the inlet as UnhandedBypass, -100 or below drops
			// it, and any other index receives the bypass CA and flow.
			int bypassCarrierIndex = thisInlet.BypassTargetIndex;
			if (bypassCarrierIndex == -1)
			{
				// store bypasAdjustedFlow, maybe in the inlet.
				thisInlet.UnhandedBypass = bypassAdjustedFlow;
			}
			else if (bypassCarrierIndex <= -100)
			{
				return;
			}
			else 
			{
				GVFInlet downInlet = (GVFInlet)aInletList[bypassCarrierIndex];
				downInlet.CarryoverCA = downInlet.CarryoverCA + bypassCA;
				downInlet.CarryoverMethodFlow = downInlet.CarryoverMethodFlow + bypassFlow;

				// added to constrain flow iteration.
				if (iter == 0)
				{
					// GutterUpdate rotated nothing before the first pass, so the copies are filled
					// at once and a target visited later in that pass already sees the bypass.
					downInlet.CarryoverCA2 = downInlet.CarryoverCA;
                    downInlet.CarryoverMethodFlow2 = downInlet.CarryoverMethodFlow;
				}

				aInletList[bypassCarrierIndex] = downInlet;
			}
		}

		/// <summary>
		/// Called once per RationalLoading; overriding it substitutes another calculator.
		/// </summary>
		protected virtual GVFInletCal NewGVFInletCal(GVFCalOptions calcOptions)
		{
			return new GVFInletCal(calcOptions);
		}

		protected bool IsNotCarrierPipe(GVFInlet startNodeInlet, GVFManhole startNode)
		{
			// True when the inlet drains its own area or the node joins two or more pipes; cached
			// carrier-pipe time is added only at such nodes.
			bool ret = startNodeInlet.InletArea > 0 || startNode.NumPipeIn > 1;

			return ret;
		}

		#region Accessors
		public GVFNetwork Network
		{
			get
			{
				return m_GVFNetwork;
			}

			// Replacing the network does not refresh the options, lists or parser cached by the
			// constructor.
			set
			{
				m_GVFNetwork = value;
			}
		}

		public GVFInletCal inletCalculator
		{
			get
			{
				return m_inletCalculator;
			}

			set
			{
				m_inletCalculator = value;
			}
		}
		#endregion
	}
}
