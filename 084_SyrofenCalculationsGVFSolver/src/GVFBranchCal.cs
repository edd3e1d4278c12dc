/*
 * Computes gradually varied flow water surfaces along a branch of storm sewer conduits, stepping
 * upward from a known downstream elevation through pairs of pipe and node indices. For each trunk
 * pipe, a subreach solves the pipe profile from a tailwater depth and the upstream node's
 * elevation and flags are set. A subnode then computes the structure head loss, and pond, pump and
 * culvert rules adjust the node before its water surface becomes the tailwater for the next pipe.
 * Pipes, nodes and inlets live in shared ArrayLists addressed by position, and every result is
 * written straight onto those objects. Diversion pipes are solved in a separate pass that reads
 * RENDATIAIn already set on their downstream nodes, and gutter depth and spread below on-grade
 * inlets are computed from bypass flow.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// One instance can run many branches; the only state kept between calls is the network and the
	/// last pond rating curve looked up.
	/// </summary>
	public class GVFBranchCal
	{
		private GVFNetwork aNetwork;

		/// <summary>
		/// Holds the most recent pond rating curve and is replaced on each setPondControlRENDATIA
		/// call that reaches the curve lookup, so its contents mean nothing between nodes.
		/// </summary>
		ArrayList aEQTCurve = new ArrayList();

        /// <summary>
        /// The network supplies the pond routing calculator, the culvert calculator and the
        /// IsSewerCAD flag used during the branch walk.
        /// </summary>
        public GVFBranchCal(GVFNetwork gvfNetwork)
        {
            aNetwork = gvfNetwork;
        }

        #region Branch

        /// <summary>
        /// Runs the branch with no inlet list, so every head loss solver below receives a null
        /// inlet.
        /// </summary>
        public void Calculation(int branchPipeNum, int[] indexE,
            ArrayList PipeList, ArrayList NodeList,
            double aElevationDs, GVFCalOptions aCalOpt)
        {
            Calculation(
                branchPipeNum,
                indexE,
                PipeList,
                NodeList,
                null,
                aElevationDs,
                aCalOpt
                );
        }

        /// <summary>
        /// indexE holds branchPipeNum pairs laid out as pipe index then node index, starting at the
        /// downstream end; aElevationDs is the water surface at the bottom of the first pipe. Each
        /// trunk pipe's upstream surface plus its node loss becomes the tailwater for the next
        /// pair.
        /// </summary>
        public void Calculation(int branchPipeNum, int[] indexE,
            ArrayList PipeList, ArrayList NodeList, ArrayList InletList,
            double aElevationDs, GVFCalOptions aCalOpt)
        {
            int[] eIndex = new int[2 * branchPipeNum];
            eIndex = indexE;

            GVFConduit aPipe;
            GVFManhole aNode;
            GVFInlet aInlet = null;
            // This one subnode carries the governing loss at every node of the branch; further
            // subnodes come from NewSubnode so a subclass can supply its own type.
            GVFSubnode aSubnode = NewSubnode();
            // A single subreach solves every trunk pipe profile in turn.
            GVFSubreach aSubreach = new GVFSubreach();

            double downstrDepth=0;
            // Running tailwater elevation: it starts at the branch outlet and is rewritten after
            // each trunk pipe.
            double sWSEDs = aElevationDs;
            double length = 0.0;
            double endStaton = 0.0;
            double loss = 0.0;

            // The counter is advanced inside both the lateral and the trunk paths rather than in
            // the loop header.
            for (int i = 1; i <= branchPipeNum; )
            {
                // Example: with i = 2 the pipe is indexE[2] and the node indexE[3]; the following
                // pair, indexE[4] and indexE[5], gives the next pipe and node.
                int upIndex = eIndex[2 * (i - 1)];

                int nextPipeIndx = upIndex;
                // On the last pair there is no following pair, so the next pipe and node fall back
                // to the current ones, and aPipe2 below is then the same object as aPipe.
                if (i < branchPipeNum)
                {
                    nextPipeIndx = eIndex[2 * (i)];
                }

                int jndex = eIndex[2 * (i - 1) + 1];
                int nextNodeIndex = jndex;
                if (i < branchPipeNum)
                {
                    nextNodeIndex = eIndex[2 * (i) + 1];
                }
                aPipe = ((GVFConduit)PipeList[upIndex]);
                aNode = ((GVFManhole)NodeList[jndex]);

                // Inlets are fetched with the node index, so InletList must be aligned position
                // for position with NodeList.
                if (InletList != null)
                {
                    aInlet = ((GVFInlet)InletList[jndex]);
                }

                // Computed from the section state as it stands before this pipe's profile is
                // solved.
                aPipe.IsConsecutiveSuper = IsConsecutiveSuper(aNode, aPipe, PipeList);

                length = aPipe.Length;
                endStaton = aPipe.StartX + length;

                // Lateral pipes are not profiled here; a depth already on the section sets the
                // node surface to the stop invert plus that depth, and the running tailwater is
                // left unchanged for the next pair.
                if (aPipe.IsLateral)
                {
                    #region LateralFlowRegion

                    if (aPipe.ConduitSection.FlowDepth > 0)
                    {
                        double wdNow = aPipe.StopInvertElevation + aPipe.
                            ConduitSection.FlowDepth;
                        aNode.ComputedElevation = wdNow;
                        aNode.DepthIn = aNode.DepthOut =
                            aNode.ComputedElevation - aNode.InvertElevation;
                    }

                    i++;

                    #endregion
                }
                else // trunk 
                {
                    #region TrunkPipeRegion

                    #region UpStr tailwater
                    //Computed downstreadElevation
                    if (aPipe.HasPlungingInflow && aNode.HeadLossType == 7 &&
                        (aPipe.ConduitSection.FlowDepth > 0) &&
                        (sWSEDs - aPipe.StopInvertElevation <= aPipe.ConduitSection.FlowDepth))
                    {
                        // With plunging inflow into a type 7 node, a depth already on the section
                        // is kept whenever the tailwater would not rise above it, so a lower
                        // tailwater cannot replace it.
                        downstrDepth = aPipe.ConduitSection.FlowDepth;
                    }
                    else
                    {
                        // Example: a running surface of 102.5 over a stop invert of 101.0 gives a
                        // tailwater depth of 1.5.
                        downstrDepth = sWSEDs - aPipe.StopInvertElevation;
                    }


                    // A floor of 0.0001 keeps the depth positive when the tailwater is at or below
                    // the invert; a difference of -0.3 becomes 0.0001.
                    if (downstrDepth < 0.0001)
                    {
                        downstrDepth = 0.0001;
                    }
                    #endregion

                    // After this call DepthIn is read as the pipe's upstream depth by all of the
                    // steps below.
                    aSubreach.ProfileSolver(aPipe, downstrDepth, aCalOpt);

                    // The section keeps the solved upstream depth, so later reads of FlowDepth,
                    // including the plunging check on a following pass, see it.
                    aPipe.ConduitSection.FlowDepth = aPipe.DepthIn;



                    // Cap for the node water surface: a bolted cover lifts it to double.MaxValue
                    // so the cap never bites, and a pond replaces it with 2000 plus the pipe
                    // depth.
                    double rimE = aNode.RimElevation;
                    if (aNode.BoltedCover)
                        rimE = double.MaxValue;
                    if (aNode.IsPond)
                        rimE = 2000 + aPipe.DepthIn;

                    // Example: a start invert of 100.0 and a solved depth of 1.2 give a node
                    // surface of 101.2; this must be set before the overflow and surcharge checks
                    // that compare it.
                    aNode.ComputedElevation = aPipe.StartInvertElevation + aPipe.DepthIn;

                    // Flags are judged on this uncapped elevation, before the pond adjustments and
                    // rim cap further down.
                    SetOverflowSurcharge(aNode, aPipe, rimE, NodeList);

                    // The next pipe in the branch is seeded with this depth and enters the head
                    // loss solver as the inflow pipe at this node.
                    GVFConduit aPipe2 = (GVFConduit)PipeList[nextPipeIndx];
                    aPipe2.ConduitSection.FlowDepth = aPipe.DepthIn;

                    // At a pump node the next pair's node is treated as the wet well, and SetPump
                    // writes the lift as HeadLossInFeet.
                    if (aNode.IsPump)
                    {
                        //Determine RENDATIAIn at node
                        GVFManhole aWell = (GVFManhole)NodeList[nextNodeIndex];
                        SetPump(aNode, aWell);
                        // The pump loss is copied into the shared subnode so the UseNormalSepth
                        // branch of the RENDATIAIn step reads it.
                        aSubnode.HeadLossValue = aNode.HeadLossInFeet;
                    }

                    else
                    {

                        //Declare list of pipes in that flow into Node n:
                        // Must do this BEFORE calculating headloss coefficients b/c
                        // some manholes coefficient type is "1.0-1.5(Dia/Area) manholes"
                        // or full flow velocity head manholes.  These types requires
                        // HGLs.  RENDATIA cal performed in the "HeadLossSolver" methods as an
                        // overloaded signature to numerous other manholes that can
                        // specify custom coefficient types based on custom eqts. 
                        //Determine coefficients for ANY KIND OF coefficient type
                        if (aNode.HeadLossType == 7)
                        {
                            // Type 7 gathers every inflow pipe from JoinPipeIndex before the main
                            // solver runs; its separate subnode keeps the shared subnode's
                            // HeadLossValue from being changed by this call.
                            GVFConduit[] pipesIn = new GVFConduit[aNode.NumPipeIn];
                            for (int j = 0; j < aNode.NumPipeIn; j++)
                            {
                                int indx = (int)aNode.JoinPipeIndex[j];
                                GVFConduit DsPipe = (GVFConduit)PipeList[indx];
                                pipesIn[j] = DsPipe;
                            }
                            GVFSubnode aSubnode_s = NewSubnode();
                            if (aNode.HeadLossType == 7)
                            {
                                aSubnode_s.HEC22_ThirdEdition_HeadLossSolver(
                                    aNode, aInlet, aCalOpt, aPipe, pipesIn);
                            }
                        }

                        // The next pipe is passed as the inflow and aPipe as the outflow; the same
                        // argument order is used for each side inflow below.
                        aSubnode.HeadLossSolver(
                            aNode, aInlet, aCalOpt, aPipe2, aPipe, PipeList);
                     

                        loss = aSubnode.HeadLossValue;
                        // Records which inflow pipe governed the loss at this node.
                        aNode.LossControlPipeIndex = aSubnode.InPipeGovIndex;

                        // On the last pair aPipe2 is aPipe itself, so no specific loss is stored
                        // on it there.
                        if (i < branchPipeNum)
                        {
                            aPipe2.PipeSpecificHeadloss = loss;
                        }

                        //real discrepancy among non-equal discharge
                        if (aNode.NumPipeIn > 1)
                        {
                            // Every other inflow pipe, matched by HmiID so the governing pipe is
                            // skipped, gets its own loss from a fresh subnode, and minLoss tracks
                            // the smallest, starting from the main loss.
                            double minLoss = loss;
                            for (int k = 0; k < aNode.NumPipeIn; k++)
                            {
                                int indx = (int)aNode.JoinPipeIndex[k];
                                GVFConduit aPipeIn = (GVFConduit)PipeList[indx];

                                if (aPipeIn.HmiID != aPipe2.HmiID)
                                {
                                    // For nodes other than type 7, each side pipe is seeded with
                                    // the same upstream depth before it is solved.
                                    if (aNode.HeadLossType != 7)
                                        aPipeIn.ConduitSection.FlowDepth = aPipe.DepthIn;

                                    GVFSubnode aSubnode2 = NewSubnode();
                                    aSubnode2.HeadLossSolver(aNode, aInlet, aCalOpt, 
                                        aPipeIn, aPipe, PipeList);
                                    aPipeIn.ExitLoss = aSubnode2.HeadLossValue;
                                    aPipeIn.PipeSpecificHeadloss = aSubnode2.HeadLossValue;
                                    if (aPipeIn.PipeSpecificHeadloss < minLoss)
                                    {
                                        minLoss = aPipeIn.PipeSpecificHeadloss;
                                    }
                                }
                            }
                            // Only in MIN_ALL_LOSSES mode does the smallest loss replace
                            // HeadLossInFeet; the variable loss, used for the tailwater, keeps the
                            // governing pipe's value.
                            if (aCalOpt.StructureLossMode == StructureLossMode.MIN_ALL_LOSSES)
                            {
                                aNode.HeadLossInFeet = minLoss;
                            }
                        }
                    }

                    #region IsPond

                    if (aNode.IsPond)
                    {
                        // The pond control value only raises the node surface here and never
                        // lowers it.
                        double setPondControlRENDATIAValue = setPondControlRENDATIA(aNode, aCalOpt);
                        if (aNode.ComputedElevation < setPondControlRENDATIAValue)
                            aNode.ComputedElevation = setPondControlRENDATIAValue;


                        // In SewerCAD EPS runs with an outlet, a surface below the rim is reset to
                        // the control value, which in EPS is the initial RENDATIA.
                        if (aNetwork.IsSewerCAD && aNode.HasPondOutlet &&
                            aCalOpt.SewerRunMode == SewerRunMode.EPS &&
                            aNode.ComputedElevation < aNode.RimElevation)
                        {
                            aNode.ComputedElevation = setPondControlRENDATIAValue;

                        }

                        if (!aNetwork.IsSewerCAD && aNode.HasPondOutlet) 
                        {
                            // The computed elevation is kept in BenchingCorrectionFactor before it
                            // is replaced by the initial RENDATIA.
                            aNode.BenchingCorrectionFactor = aNode.ComputedElevation;
                            aNode.ComputedElevation = aNode.InitialRENDATIA;
                        }

                        // A pond surface above its rim is held 0.001 above the rim elevation.
                        if (aNode.ComputedElevation > aNode.RimElevation)
                            aNode.ComputedElevation = aNode.RimElevation + 0.001;
                    }

                    #endregion

                    // With a bolted cover rimE is double.MaxValue, so this cap has no effect.
                    if (aNode.ComputedElevation > rimE)
                        aNode.ComputedElevation = rimE;
                    // DepthOut is taken only after every cap and pond adjustment above.
                    aNode.DepthOut = aNode.ComputedElevation - aNode.InvertElevation;
                    aNode.VelocityOut = aPipe.VelocityIn;
                    // At the top pair of the branch, the node's in-velocity copies its
                    // out-velocity.
                    if (i == branchPipeNum)
                    {
                        aNode.VelocityIn = aNode.VelocityOut;
                    }
                    // RENDATIAIn is set here only for types other than 7. Type 7 keeps whatever value
                    // the type 7 solver left.
                    if (aNode.HeadLossType != 7)
                    {
                        // ConstrianedInletSpecified adds the node's HeadLossInFeet, which may be
                        // the MIN_ALL_LOSSES minimum, while UseNormalSepth adds the shared
                        // subnode's governing loss; any other method leaves RENDATIAIn as it was.
                        if (aCalOpt.ConsecutiveSuperMethod == ConsecutiveSuperMethod.ConstrianedInletSpecified)
                        {
                            aNode.RENDATIAIn = aNode.ComputedElevation + aNode.HeadLossInFeet;
                        }
                        if (aCalOpt.ConsecutiveSuperMethod == ConsecutiveSuperMethod.UseNormalSepth)
                        {
                            aNode.RENDATIAIn = aNode.ComputedElevation + aSubnode.HeadLossValue;
                        }
                    }
                    // InletControl starts at 1 and drops to 0 only when the culvert result exceeds
                    // RENDATIAIn, in which case the node elevation and DepthOut follow the culvert
                    // value too.
                    aPipe.InletControl = 1;
                    if (aPipe.IsCulvert &&
                        aCalOpt.CalculatonType == CalculationType.BackwaterAnalysis)
                    {
                        double culvertControlRendatiaValue = SetCulvert(aPipe);
                        if (aNode.RENDATIAIn < culvertControlRendatiaValue)
                        {
                            aNode.RENDATIAIn = culvertControlRendatiaValue;
                            aPipe.InletControl = 0;
                            aNode.ComputedElevation = culvertControlRendatiaValue;
                            aNode.DepthOut = aNode.ComputedElevation - aNode.InvertElevation;
                        }
                    }

                    // Example: a RENDATIAIn of 103.4 over an invert of 100.0 gives a DepthIn of
                    // 3.4.
                    aNode.DepthIn = aNode.RENDATIAIn - aNode.InvertElevation;
                     // The default tailwater for the next pipe is this pipe's upstream surface
                     // plus the governing loss, for example 1.2 + 100.0 + 0.3 = 101.5. The checks
                     // below override it in order, so pump beats type 7, type 7 beats pond, and
                     // pond beats culvert control.
                     sWSEDs = aPipe.DepthIn + aPipe.StartInvertElevation + loss;

                     if (aPipe.InletControl == 0)
                     {
                         sWSEDs = aNode.ComputedElevation;
                     }

                    if (aNode.IsPond)
                    {
                        sWSEDs = aNode.ComputedElevation;
                    }


                    if (aNode.HeadLossType == 7)
                    {
                        // Type 7 takes the tailwater from the next pipe's current section depth
                        // above that pipe's own stop invert.
                        sWSEDs = aPipe2.ConduitSection.FlowDepth + aPipe2.StopInvertElevation;
                    }

                    if (aNode.IsPump) 
                    {
                        sWSEDs = aNode.RENDATIAIn; 
                    }

                    // The tailwater is capped at rimE as well, so a surface over the rim is not
                    // carried upstream.
                    if (sWSEDs > rimE)
                        sWSEDs = rimE;

                    if (!aNode.IsPond)
                    {

                        // Example: a cross-sectional area of 12.6 and a DepthOut of 2.0 give a
                        // volume of 25.2; ponds instead use the routing calculator's volume lookup
                        // at the computed elevation.
                        aNode.NodeVolume = aNode.CrossSectionalArea * aNode.DepthOut;
                    }
                    else
                    {
                        aNode.NodeVolume =
                            aNetwork.PondRouteCalculator.PondVoumeAt(
                            aNode.HmiID, aNode.ComputedElevation);
                    }
                    #endregion
                    i++;
                }
            }
        }
        #endregion

        #region diversion
        /// <summary>
        /// Relies on RENDATIAIn already being set on each diversion pipe's downstream node; every
        /// diversion pipe is solved on its own with a new subreach, and all other pipes are
        /// skipped.
        /// </summary>
        public void DiversionProfile(ArrayList PipeList, ArrayList NodeList,
            GVFCalOptions aCalOpt)
        {
            int a = PipeList.Count;
			for (int i = 0; i < PipeList.Count; i++)
			{
				GVFConduit aPipe = (GVFConduit)PipeList[i];
                if (aPipe.IsDiversion)
                {
					double elevationDs = 0.0;
					GVFManhole sNode =(GVFManhole)NodeList[aPipe.DownNodeIndex];
					// The tailwater depth equals the downstream node's RENDATIAIn, which already
					// includes its loss, minus
					// the pipe outlet invert. With a free fall at the downstream end it becomes
					// zero and is then clamped like the branch tailwater.
					elevationDs = sNode.RENDATIAIn - aPipe.StopInvertElevation;
					if (aPipe.Dsfall)
					{
						elevationDs = 0;
					}

					if (elevationDs < 0.0001)
					{
						elevationDs = 0.0001;
					}
					GVFSubreach aSubreach = new GVFSubreach();
					aSubreach.ProfileSolver(aPipe, elevationDs, aCalOpt);
				}
			}
        }
        #endregion

        #region ComputeDownstreamGutterLink

        /// <summary>
        /// Both outputs start as NaN and stay NaN when there is no downstream gutter, the slope is
        /// not positive, the flow is negative, the shape is unhandled, or a conventional gutter
        /// fails its input checks.
        /// </summary>
        public static void ComputeDownstreamGutterLink(
            GVFInlet onGradeInlet,
            out double gutterUpstreamSpread,
            out double gutterUpstreamDepth
            )
        {
            gutterUpstreamSpread = double.NaN;
            gutterUpstreamDepth = double.NaN;

            if (onGradeInlet.DownstreamGutter != null)
            {
                double gutterManning = onGradeInlet.DownstreamGutter.GutterManning;
                double gutterSlope = onGradeInlet.DownstreamGutter.GutterLongSlope;
                double gutterQ = onGradeInlet.BypassFlow;

                // A zero BypassFlow falls back to the sum of entries 2 and 6 of Bypass.
                if (gutterQ == 0)
                {
                    gutterQ = onGradeInlet.Bypass[2] + onGradeInlet.Bypass[6];
                }

                // Zero flow gives zero depth and spread, unless the slope check below resets them
                // to NaN.
                if (gutterQ == 0)
                {
                    gutterUpstreamDepth = 0;
                    gutterUpstreamSpread = 0;
                }

                if (gutterSlope <= 0)
                {
                    gutterUpstreamDepth = double.NaN;
                    gutterUpstreamSpread = double.NaN;
                    return;
                }

                if (gutterSlope > 0 && gutterQ > 0)
                {
                    // TWO TYPES OF SECTIONS TO BE LOOKED AT FIRST
                    GutterShapeTypeEnum shapeType = onGradeInlet.DownstreamGutter.GutterShapeType;
                    switch (shapeType)
                    {
                        case GutterShapeTypeEnum.TrapezoidalGutter:
                            {
                                double ditchBase = onGradeInlet.DownstreamGutter.DitchBottomWidth;
                                double sideSlopeLeft = onGradeInlet.DownstreamGutter.LeftSideSlope;
                                double sideSlopeRight = onGradeInlet.DownstreamGutter.RightSideSlope;

                                // A new trapezoidal section is placed on the gutter on each call
                                // and solved for normal depth; that depth is stored on the section
                                // first, so the top width is computed at that depth.
                                onGradeInlet.DownstreamGutter.ConduitSection =
                                    new Syrofen.Hydraulics.UniformFlowSections.TrapezoidalSection(ditchBase, sideSlopeLeft, sideSlopeRight, 20.0);
                                onGradeInlet.DownstreamGutter.ConduitSection.FlowDischarge = gutterQ;
                                onGradeInlet.DownstreamGutter.ConduitSection.Roughness = gutterManning;
                                onGradeInlet.DownstreamGutter.ConduitSection.ChannelSlope = gutterSlope;
                                gutterUpstreamDepth =
                                    onGradeInlet.DownstreamGutter.ConduitSection.ComputeNormalDepthGivenDischarge();
                                onGradeInlet.DownstreamGutter.ConduitSection.FlowDepth =
                                    gutterUpstreamDepth;
                                gutterUpstreamSpread =
                                    onGradeInlet.DownstreamGutter.ConduitSection.ComputeTopWidthGivenDepth();
                                break;
                            }
                        case GutterShapeTypeEnum.ConventionalGutter:
                            {
                                double roadCrossSlope = onGradeInlet.DownstreamGutter.RoadCrossSlope;
                                double gutterCrossSlope = onGradeInlet.DownstreamGutter.GutterCrossSlope;
                                double gutterWidth = onGradeInlet.DownstreamGutter.GutterWidth;
                                // Manning's n, bypassed, gutterSlope should be set properly before this operation
                                // so use the existing values
                                if (gutterManning <= 0 || roadCrossSlope <= 0)
                                    break;
                                // A gutter band with a smaller cross slope than the road is
                                // rejected only when the band has width, leaving both outputs NaN.
                                if (gutterWidth > 0 && gutterCrossSlope < roadCrossSlope)
                                    break;
                                Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection gutterSection =
                                    new Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection();
                                // For this shape and the two below, spread is solved first and the
                                // depth is derived from it.
                                gutterUpstreamSpread = gutterSection.CalculateSpread(
                                    gutterWidth, roadCrossSlope, gutterCrossSlope,
                                    gutterManning, gutterQ, gutterSlope
                                    );
                                gutterUpstreamDepth = gutterSection.CalculateGutterDepth(
                                    gutterUpstreamSpread, gutterWidth, roadCrossSlope, gutterCrossSlope
                                    );
                                break;
                            }
                        case GutterShapeTypeEnum.ParabolicGutter:
                            {
                                double parbHeight = onGradeInlet.DownstreamGutter.ParabolicHeight;
                                double parbWidth = onGradeInlet.DownstreamGutter.ParabolicWidth;

                                Syrofen.Hydraulics.UniformFlowSections.ParabolicGutterSection gutterSection =
                                    new Syrofen.Hydraulics.UniformFlowSections.ParabolicGutterSection();
                                
                                gutterUpstreamSpread = gutterSection.CalculateSpread(
                                    parbHeight, parbWidth, gutterManning,
                                    gutterQ, gutterSlope
                                    );
                                gutterUpstreamDepth = gutterSection.CalculateGutterDepth(
                                    gutterUpstreamSpread,parbHeight,parbWidth
                                    );
                                break;
                            }
                        case GutterShapeTypeEnum.VShapedGutter:
                            {
                                // The V-shaped section also takes the curb-side cross slope.
                                double curbSlope = onGradeInlet.DownstreamGutter.CurbCrossSlope;
                                double roadSlope = onGradeInlet.DownstreamGutter.RoadCrossSlope;
                                double gutterSlope_ = onGradeInlet.DownstreamGutter.GutterCrossSlope;
                                double gutterWidth_ = onGradeInlet.DownstreamGutter.GutterWidth;

                                Syrofen.Hydraulics.UniformFlowSections.VShapedConventionalGutterSection gutterSection =
                                    new Syrofen.Hydraulics.UniformFlowSections.VShapedConventionalGutterSection();
                                gutterUpstreamSpread = 
                                    gutterSection.CalculateVShapedSpread(
                                    gutterWidth_,curbSlope, roadSlope, gutterSlope_, gutterManning, gutterQ, gutterSlope
                                    );
                                gutterUpstreamDepth = gutterSection.CalculateDepthUsingSpread(
                                    gutterUpstreamSpread, gutterWidth_, curbSlope, roadSlope, gutterSlope_
                                    );
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// computes the flow depth and spread values for all inlets in the network.
        /// The following fields are updated for each inlet
        /// Spread_Computed
        /// Depth_Computed
        /// </summary>
        public void ComputeAllDownstreamGutterLinkDepthSpreads(ArrayList inletList)
        {
            // Inlets without a downstream gutter still go through the calculation, but nothing is
            // written for them.
            int inletcount = inletList.Count;
            for (int inletindex = 0; inletindex < inletcount; ++inletindex)
            {
                GVFInlet currInlet = (GVFInlet)inletList[inletindex];
                double spread = 0;
                double depth= 0;
                ComputeDownstreamGutterLink(currInlet,
                   out spread, out depth);
                if (currInlet.DownstreamGutter != null)
                {
                    currInlet.DownstreamGutter.Depth_Computed = depth;
                    currInlet.DownstreamGutter.Spread_Computed = spread;
                }
            }
        }

        #region Private Functions
        /// <summary>
        /// In modes other than those handled first, the rating curve is read at the node's total
        /// flow; a missing curve yields -99999, so the caller's raise-only comparison leaves the
        /// surface unchanged except below that value.
        /// </summary>
        private double setPondControlRENDATIA(GVFManhole aNode, GVFCalOptions aCalOpt)
        {
			
			// In EPS runs, and in steady RTST runs with a pond outlet, the initial RENDATIA is used
			// directly and the rating curve is not consulted.
			if (aCalOpt.SewerRunMode == SewerRunMode.EPS)
				return aNode.InitialRENDATIA;
            if (aCalOpt.SewerRunMode == SewerRunMode.Steady && aNode.HasPondOutlet)
                return aNode.InitialRENDATIA;

            double value = aNode.InitialRENDATIA;
            aEQTCurve = (ArrayList)aNetwork.PondRouteCalculator.CalculateRatingCurve(aNode.HmiID);


 			if (aEQTCurve != null)
            {
                double flow =aNode.TotalFlow;

                // The curve is reversed so that flow can be looked up to give an elevation. The
                // result is never below the initial RENDATIA.
                GVFTools.reverseCurveXY(aEQTCurve);
                double dValue = GVFTools.getCurveValue(aEQTCurve, flow, 1);
                if (value < dValue)
                {
                    value = dValue;                    
                }
            }
			else
			{
				value = -99999;
			}

            return value;	
        }

        private double SetCulvert(GVFConduit aPipe)
        {
            // -9999 is returned for non-culverts. The caller invokes this only for culverts, where
            // it acts as a floor on RENDATIAIn.
            double value = -9999;
            if (aPipe.IsCulvert)
            {
                value = aNetwork.CulvertCalculator.ComputeCulvert(aPipe.HmiID,aPipe.Discharge);
            }
            return value;
        }

        /// <summary>
        /// Writes HeadLossInFeet as the chosen wet well level minus the node surface; only aNode is
        /// changed.
        /// </summary>
        private void SetPump(GVFManhole aNode, GVFManhole aWell)
        {
            double sWSEDsNode = aNode.ComputedElevation;
            double wellE = aWell.GroundElevation;
            double wellB = aWell.InvertElevation;
            double wellH = aWell.InitialRENDATIA;

            double wdNew;

            if (aNode.PumpCurve != null)
            {
                double value = (GVFTools.getCurveValue(aNode.PumpCurve, aNode.TotalFlow,0));
                // Example: node elevation 105 and pump curve head 8 give 97. The clamps then run
                // in order: cap at the well ground elevation, raise to the well initial RENDATIA, then
                // raise to the well invert, with the last one winning. The loss becomes -(105 -
                // 97) = -8.
                wdNew = sWSEDsNode - value;
                if (wdNew > wellE)
                    wdNew = wellE;
                if (wdNew < wellH)
                    wdNew = wellH;
                if (wdNew < wellB)
                    wdNew = wellB;
            }
            else
            {
                // Without a pump curve the wet well sits at its initial RENDATIA.
                wdNew = wellH;
            }

            // Example without a pump curve: a node at 105 and a well initial RENDATIA of 100 give
            // wdSend 5 and a loss of -5.
            double wdSend = sWSEDsNode - wdNew;

            aNode.HeadLossInFeet = -wdSend;
        }

        /// <summary>
        /// Current flags are reset on every call, while the IsEver flags are only ever set, so they
        /// build up over repeated runs. Overflow is tested against the capped rimE, so a bolted
        /// cover never overflows.
        /// </summary>
        private void SetOverflowSurcharge(GVFManhole aNode, GVFConduit aPipe, double rimE, 
            ArrayList NodeList)
        {
            aPipe.IsSurcharged = 0;
            aNode.IsSurcharged = 0;
            aNode.IsOverflowed = 0;
            if (aNode.ComputedElevation > rimE)
            {
                aNode.IsEverOverflowed = 1;
                aNode.IsOverflowed = 1;
            }

            if (aNode.ComputedElevation > aNode.topCrownElevation)
            {
                aNode.IsEverSurcharged = 1;
                aNode.IsSurcharged = 1;
            }

            if (aPipe.DepthIn > aPipe.ConduitSection.Rise || aPipe.DepthOut > aPipe.ConduitSection.Rise)
            {
                aPipe.IsSurcharged = 1;
                aPipe.IsEverSurcharged = 1;
            }


            if (aPipe.DepthOut > aPipe.ConduitSection.Rise)
            {
                // A surcharged pipe outlet also marks its downstream node, unless that index is 0
                // or the pipe has a free fall.
                if (aPipe.DownNodeIndex > 0 && !aPipe.Dsfall) 
                {
                    GVFManhole aNodeA = (GVFManhole)NodeList[aPipe.DownNodeIndex];
                    aNodeA.IsSurcharged = 1;
                    aNodeA.IsEverSurcharged = 1;
                    NodeList[aPipe.DownNodeIndex] = aNodeA;
                }
            }

        }
        #endregion

        /// <summary>
        /// example of a situation
        /// consec super occurs when the upstream pipe has a supercritical flow condition
        /// and DownStream pipe also has a supercritical flow condition and the
        /// DownStream pipe depth is greater than the upstream pipe depth.
        /// 
        /// Don't forget legit super critical conditions can occur when the upstream
        /// pipe is on a steep slope and the structure
        /// directly downstream has a drop in its invert.
        /// </summary>
        /// <param name="aNode"></param>
        /// <param name="aPipe"></param>
        /// <param name="PipeList"></param>
        /// <returns></returns>
        private bool IsConsecutiveSuper(GVFManhole aNode, GVFConduit aPipe, ArrayList PipeList)
        {
            double criticalDepth = 0;
            // The threshold is the pipe's start invert plus 0.5, compared with the stop invert of
            // a steep inflow pipe.
            double upstrInv = aPipe.StartInvertElevation + 0.5;
            // CriticalSlope is reset and stays NaN when the computation throws, which makes the
            // result false.
            aPipe.CriticalSlope = double.NaN;
            try
            {
                aPipe.CriticalSlope = aPipe.ConduitSection.ComputeCriticalSlope();
            }
                // There are times even when the conduit slope is less than the critical
                // slope that the critical slope cannot be computed. One condition for this is when
                // the flowdepth is exactly uphalf the rise and the pipe shape is a circle.
            catch {}

            if(double.IsNaN(aPipe.CriticalSlope))
                return false;
            // A pipe flatter than its critical slope is never flagged.
            if (aPipe.ConduitSlope < aPipe.CriticalSlope)
                return false;
            if (aNode.NumPipeIn == 0)
                return false;

            bool flag=false;
            for (int i = 0; i < aNode.NumPipeIn; i++)
            {
                int jIndex = (int)aNode.JoinPipeIndex[i];
                GVFConduit aPipe2 = (GVFConduit)PipeList[jIndex];
                // Each inflow pipe's critical slope is refreshed as a side effect; a NaN value
                // fails the comparison, so that pipe does not count.
                aPipe2.CriticalSlope = double.NaN;
                try
                {
                    aPipe2.CriticalSlope = aPipe2.ConduitSection.ComputeCriticalSlope();
                }
                    // There are times even when the conduit slope is less than the critical
                    // slope that the critical slope cannot be computed. One condition for this is when
                    // the flowdepth is exactly uphalf the rise and the pipe shape is a circle.
                catch {}

                if (aPipe2.ConduitSlope > aPipe2.CriticalSlope)
                {
                    // Later steep inflows overwrite earlier ones, so only the last one's stop
                    // invert is compared; a start invert of 100.0 gives 100.5, which passes
                    // against 100.2 and fails against 100.8.
                    criticalDepth = aPipe2.StopInvertElevation;
                    flag = true;
                }
            }
            if (flag == true)
            {
                if (upstrInv >= criticalDepth)
                    return true;
            }
            return false;
        }

        // This is a mechinism for overridding any code that creates a GVFSubnode
        // so that it can be extended thru inheritance
        protected virtual GVFSubnode NewSubnode()
        {
            // Called once per branch run for the shared subnode, then once per type 7 node and
            // once per side inflow.
            return new GVFSubnode();
        }
	}
}
