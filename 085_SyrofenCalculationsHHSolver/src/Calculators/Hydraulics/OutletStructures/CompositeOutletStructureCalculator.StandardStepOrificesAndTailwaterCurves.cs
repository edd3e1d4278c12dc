/*
 * Helpers for the composite outlet calculator that advance a standard-step water-surface profile
 * between two cross sections, compute orifice and standpipe flows, and store and report tailwater
 * rating curves. The profile helpers all update one HGLtype passed by reference. The flow-weighted
 * length and the average friction slope feed SolveEnergyHeadLoss, whose head loss then feeds
 * SolveWSelevation. The K-ratio, jump and non-convergence checks read the sections that result.
 * ComputeFlowForOrificeArea picks a standpipe routine or the plain orifice equation for one
 * CalcOutletType and scales the result by its hole count. SaveTWcurves writes curve results to the
 * engine's outlet working file, and PrintOutletOutput rewinds that file and reads it back one
 * tailwater curve at a time to build the composite output table.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    /// <summary>
    /// Composite outlet structure calculator is a combination
    /// of outlet elements.
    /// </summary>
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        #region Private Methods

        /// <summary>
        /// Sets OverTop once the standard-step iteration ends: -1 marks that the water surface has
        /// reached the top of sub-channel 1, and 0 marks that it has not. When the loop limit was
        /// hit without reaching the top, the section-2 water surface is reset to its critical
        /// elevation, and the section variables and K ratio are recomputed there.
        /// </summary>
        private void TreatForNonConvergence(ref HGLtype RENDATIA, ref double WS2last)
        {
            // Variables
            double TopOfWater = 0;

            // Cleared first so a flag from an earlier call never survives when neither branch
            // below raises it.
            RENDATIA.OverTop = 0;
            if (RENDATIA.CalcLoop >= RENDATIA.MaxLoops)
            {
                // Non-convergence counts as overtopping when the last trial elevation lies within
                // the WSeps tolerance of the channel top, e.g. WS2last 105.002, TopChn 105.0 and
                // WSeps 0.005.
                if (Math.Abs(WS2last - RENDATIA.Xsec2.Chan[1].TopChn) <= RENDATIA.WSeps)
                {
                    //Run last error check. Has the HW passed over the top of the culvert?
                    RENDATIA.OverTop = -1;
                }
                else
                {
                    //Not passed over top yet
                    TopOfWater = RENDATIA.Xsec2.WScrit;

                    // TopOfWater goes in by reference, so the elevation stored in WSelev below is
                    // whatever value this call leaves in it, not necessarily WScrit.
                    SolveStandardStepVariables(ref TopOfWater, ref RENDATIA.Xsec2, ref RENDATIA.GloCritD, ref RENDATIA.CritDerror);
                    // Refreshes Kratio from the kTotal values as they stand after the section
                    // update.
                    SolveKratio(ref RENDATIA);

                    RENDATIA.Xsec2.WSelev = TopOfWater;
                }
            }
            else
            {
                // CalcLoop < RENDATIA.MaxLoops
                if (RENDATIA.Xsec2.WSelev >= RENDATIA.Xsec2.Chan[1].TopChn)
                {
                    // On a converged run the overtop flag depends only on whether the final
                    // elevation reaches the channel top, with equality counting as overtopped.
                    RENDATIA.OverTop = -1;
                }
            }		
        }
        
        /// <summary>
        /// Widens the running K-ratio range with the current Kratio. KratioMin and KratioMax must
        /// be seeded before the first call, and a value equal to either bound changes nothing. For
        /// example, with a range of 0.8 to 1.2, a Kratio of 1.3 raises KratioMax to 1.3 and leaves
        /// KratioMin alone.
        /// </summary>
        private void TrackMinMaxKratio(ref HGLtype RENDATIA)
        {
            if (RENDATIA.Kratio < RENDATIA.KratioMin)
            {
                RENDATIA.KratioMin = RENDATIA.Kratio;
            }

            if (RENDATIA.Kratio > RENDATIA.KratioMax)
            {
                RENDATIA.KratioMax = RENDATIA.Kratio;
            }		
        }

        /// <summary>
        /// Flags a hydraulic jump with -1 on both the section and the overall record when section 1
        /// is above its critical water surface and section 2 is at or below its own. The flags are
        /// only set here, never cleared, so a caller must reset them to reuse the record.
        /// </summary>
        private void CheckHydraulicJump(ref HGLtype RENDATIA)
        {
            if (RENDATIA.Xsec1.WSelev > RENDATIA.Xsec1.WScrit && RENDATIA.Xsec2.WSelev <= RENDATIA.Xsec2.WScrit)
            {
                RENDATIA.Xsec2.SecHjump = -1;
                RENDATIA.Hjump = -1;
            }
        }

        /// <summary>
        /// Kratio is the ratio of section-2 to section-1 total conveyance, e.g. kTotal 500 over 400
        /// gives 1.25. A zero or negative section-1 conveyance yields 1.0 instead of a division.
        /// </summary>
        private void SolveKratio(ref HGLtype RENDATIA)
        {
            // Note: Used for momentum code
            if (RENDATIA.Xsec1.kTotal > 0.0)
            {
                RENDATIA.Kratio = RENDATIA.Xsec2.kTotal/RENDATIA.Xsec1.kTotal;
            }
            else
            {
                RENDATIA.Kratio = 1.0;
            }		
        }

        /// <summary>
        /// Each section's friction slope is (Q/K) squared, taken as zero where conveyance is not
        /// positive, and the two are combined by the method chosen in Sfmethod. With Sf1 = 0.004
        /// and Sf2 = 0.001, method 1 gives 0.0025, method 2 gives 0.002 and method 3 gives 0.0016.
        /// Any other value squares the summed flow over the summed conveyance.
        /// </summary>
        private void SolveAverageFrictionSlope(ref HGLtype RENDATIA)
        {
            double Sf2 = 0;
            double Sf1 = 0;

            if (RENDATIA.Xsec1.kTotal > 0.0)
            {
                Sf1 = Math.Pow(RENDATIA.Xsec1.QTotal/RENDATIA.Xsec1.kTotal, 2);
            }
            else
            {
                Sf1 = 0.0;
            }

            if (RENDATIA.Xsec2.kTotal > 0.0)
            {
                Sf2 = Math.Pow(RENDATIA.Xsec2.QTotal/RENDATIA.Xsec2.kTotal, 2);
            }
            else
            {
                Sf2 = 0.0;
            }

            // Both slopes are squares and so never negative. When both are zero the average is
            // zero, and the early return leaves each section's Sf at its previous value. Past this
            // point Sf1 + Sf2 is positive, so the harmonic mean cannot divide by zero.
            if (Sf1 <= 0.0 && Sf2 <= 0.0)
            {
                RENDATIA.Sfavg = 0.0;
                return;
            }

            RENDATIA.Xsec1.Sf = Sf1;
            RENDATIA.Xsec2.Sf = Sf2;

            switch (RENDATIA.Sfmethod)
            {
                case 1:
                        RENDATIA.Sfavg = (Sf1 + Sf2)/2.0;
                        break;
                case 2:
                        RENDATIA.Sfavg = Math.Pow(Sf1*Sf2, 0.5);
                        break;
                case 3:
                        RENDATIA.Sfavg = 2.0*(Sf1*Sf2)/(Sf1+Sf2);
                        break;
                default:
                        RENDATIA.Sfavg = Math.Pow((RENDATIA.Xsec1.QTotal + RENDATIA.Xsec2.QTotal)/(RENDATIA.Xsec1.kTotal + RENDATIA.Xsec2.kTotal), 2);
                        break;
            }		
        }

        /// <summary>
        /// For each sub-channel, sets the section-2 slope to the invert rise from section 1 over
        /// the sub-channel length, and advances the section-2 station by that length. For example,
        /// ie 101.0 against 100.5 over an Lsub of 50 gives 0.01. Sub-channels are numbered from 1,
        /// and section 1 must hold at least as many as section 2. A zero or negative length yields
        /// a zero slope instead of a division.
        /// </summary>
        private void SolveChannelSegSlopeAndStation(ref HGLxSection HGLxSec2, ref HGLxSection HGLxSec1)
        {
            int Sub = 0;

            for (Sub = 1; Sub <= HGLxSec2.nSubChan; ++Sub)
            {
                if (HGLxSec2.Chan[Sub].Lsub <= 0.0)
                {
                    HGLxSec2.Chan[Sub].Schn = 0.0;
                }
                else
                {
                    HGLxSec2.Chan[Sub].Schn = (HGLxSec2.Chan[Sub].ie - HGLxSec1.Chan[Sub].ie)/HGLxSec2.Chan[Sub].Lsub;
                }

                // The station accumulates, so calling this twice for the same step advances it
                // twice.
                HGLxSec2.Chan[Sub].Station = HGLxSec2.Chan[Sub].Station + HGLxSec2.Chan[Sub].Lsub;
            }		
        }

        /// <summary>
        /// Needs Lwtd and Sfavg from SolveFlowWeightedLength and SolveAverageFrictionSlope first,
        /// and SolveWSelevation then uses the summed He. For example, Lwtd 100 and Sfavg 0.002 give
        /// a friction loss of 0.2.
        /// </summary>
        private void SolveEnergyHeadLoss(ref HGLtype RENDATIA)
        {
            // This routine solves the energy head loss between two cross-sections.
            RENDATIA.SfLoss = RENDATIA.Lwtd*RENDATIA.Sfavg;

            // The other loss scales the change in alpha-weighted velocity head from section 1 to
            // section 2, so it is negative when the velocity head falls. A coefficient of zero or
            // less turns it off.
            if (RENDATIA.oLossCoeff <= 0.0)
            {
                RENDATIA.oLoss = 0.0;
            }
            else
            {
                RENDATIA.oLoss = RENDATIA.oLossCoeff*(RENDATIA.Xsec2.ALPHA*RENDATIA.Xsec2.VHavg - RENDATIA.Xsec1.ALPHA*RENDATIA.Xsec1.VHavg);
            }

            RENDATIA.He = RENDATIA.SfLoss + RENDATIA.oLoss;		
        }

        /// <summary>
        /// Each sub-channel length is weighted by its flow averaged over the two sections. For two
        /// sub-channels with average flows 30 and 10 and lengths 100 and 140, Lwtd = (3000 + 1400)
        /// / 40 = 110. A single sub-channel, or a total average flow of zero or less, falls back to
        /// the length of sub-channel 1.
        /// </summary>
        private void SolveFlowWeightedLength(ref HGLtype RENDATIA)
        {
            // This procedure solves for the flow weighted length between two cross sections.

            double Qdiv = 0.0;
            int Sub = 0;
            double Qsum = 0.0;

            if (RENDATIA.Xsec2.nSubChan <= 1)
            {
                // only one sub-channel
                RENDATIA.Lwtd = RENDATIA.Xsec2.Chan[1].Lsub;
                return;
            }

            // Indexed from 1 like the sub-channels; the other slots are not used here.
            double[] Qavg = new double[RENDATIA.Xsec2.nSubChan + 3];

            Qsum = 0.0;

            for (Sub = 1; Sub <= RENDATIA.Xsec2.nSubChan; ++Sub)
            {
                Qavg[Sub] = (RENDATIA.Xsec1.Chan[Sub].Qsub + RENDATIA.Xsec2.Chan[Sub].Qsub)/2.0;
                Qsum = Qsum + Qavg[Sub];
            }

            if (Qsum <= 0.0)
            {
                RENDATIA.Lwtd = RENDATIA.Xsec2.Chan[1].Lsub;
                return;
            }

            Qdiv = 0.0;

            for (Sub = 1; Sub <= RENDATIA.Xsec2.nSubChan; ++Sub)
            {
                Qdiv = Qdiv + RENDATIA.Xsec2.Chan[Sub].Lsub*Qavg[Sub];
            }

            RENDATIA.Lwtd = Qdiv/Qsum;		
        }

        /// <summary>
        /// Energy balance between the sections: the section-2 elevation is the section-1 elevation
        /// plus He plus the drop in alpha-weighted velocity head, so SolveEnergyHeadLoss must run
        /// first. For example, WS1 100.0, He 0.2 and velocity heads of 0.5 and 0.3 with unit alpha
        /// give 100.4.
        /// </summary>
        private void SolveWSelevation(ref HGLtype RENDATIA)
        {
            RENDATIA.Xsec2.WSelev = RENDATIA.Xsec1.WSelev + RENDATIA.He + (RENDATIA.Xsec1.ALPHA*RENDATIA.Xsec1.VHavg - RENDATIA.Xsec2.ALPHA*RENDATIA.Xsec2.VHavg);
        }

        /// <summary>
        /// Computes the flow through one orifice outlet into Qp.Q, with Elev as the headwater and
        /// TW as the tailwater. The flow is negated for reverse flow and multiplied by Holes.
        /// Horizontal openings go to the standpipe routines under reverse flow, or under forward
        /// flow when TW plus Kb times CulvertLength exceeds the datum. Other cases use the orifice
        /// equation, with partly wet vertical openings scaled down linearly. CircularUnsubmerged
        /// becomes -1 only on one flap path.
        /// </summary>
        private void ComputeFlowForOrificeArea(ref CalcOutletType Qp, ref int CircularUnsubmerged)
        {
            // This subroutine compute orifice flow

            string SectionMessage = null;
            string SectionHorientation = null;
            string VeloHeadMessage = null;

            double Qht = 0.0;
            double OrificeHeadBelowConnection = 0.0;
            double TailwaterElevation = 0.0;
            double FlowBelowOrificeOrigin = 0.0;

            bool PerpendicularFlap = false;

            // Set the CircularUnsubmerged Flag 
            CircularUnsubmerged = 0;

            // If Orifices located below the barrel or culvert
            if (Qp.TW < Qp.InvertElevation && Qp.Elev < Qp.InvertElevation)
            {
                // Qflg is set to -1 and the method returns before the hole count is applied.
                Qp.Q = 0.0;
                Qp.Qflg = -1;
                Qp.Mesg = "HW && TW below invert";
                return;
            }

            // If Orifice with Reverse Flow
            if (Qp.HasReverseFlow && Qp.OrificeOrientation == OrificeOrientationType.ParallelToWaterSurface)
            {
                // Qp.TW is passed as the driving elevation and the routine returns a negated flow.
                // Only an exactly zero result stops here; otherwise the hole count is applied at
                // the end.
                ReverseStandPipeOrifice(ref Qp, ref Qp.TW);
                if (Qp.Q == 0.0)
                {
                    return;
                }
            }
            else
            {
                PerpendicularFlap = false;

                // Set default values for the Horizontal Orifices
                // for ease of calculations
                if (Qp.OrificeOrientation == OrificeOrientationType.ParallelToWaterSurface)
                {
                    // Horizontal openings take their top and datum at the invert, so the head
                    // tests below compare against one level.
                    Qp.orTop = Qp.InvertElevation;
                    Qp.DatumElevation = Qp.InvertElevation;
                }

                // Perpendicular Orifice
				if (Qp.HasReverseFlow && Qp.TW >= Qp.InvertElevation && Qp.TW < Qp.orTop
                    && Qp.OrificeOrientation == OrificeOrientationType.PerpendicularToWaterSurface)
                {
                    // The tailwater lies between the invert and the top of a vertical opening
                    // under reverse flow. The real tailwater is held aside and TW is raised to the
                    // opening top so full-opening flow can be computed. The headwater side,
                    // clamped up to the invert, becomes the base of the linear scaling below.
                    PerpendicularFlap = true;

                    // Reverse Flow
                    OrificeHeadBelowConnection = Qp.TW;

					Qp.TW = Qp.orTop;

                    TailwaterElevation = Qp.Elev;
                    if (TailwaterElevation < Qp.InvertElevation) 
                    {
                        TailwaterElevation = Qp.InvertElevation; 
                    }
                }

                // Perpendicular Orifice
				if (!Qp.HasReverseFlow && Qp.Elev >= Qp.InvertElevation && Qp.Elev < Qp.orTop
                    && Qp.OrificeOrientation == OrificeOrientationType.PerpendicularToWaterSurface)
                {
                    // Same partial-depth treatment for forward flow, with the headwater held aside
                    // and raised to the opening top, and the tailwater clamped up to the invert as
                    // the base.
                    PerpendicularFlap = true;

                    OrificeHeadBelowConnection = Qp.Elev;
                    Qp.Elev = Qp.orTop;

                    TailwaterElevation = Qp.TW;
                    if (TailwaterElevation < Qp.InvertElevation) 
                    {
                        TailwaterElevation = Qp.InvertElevation; 
                    }
                }

                if (Qp.HasReverseFlow)
                {
                    // Reverse head is the tailwater minus the higher of the headwater and the
                    // datum.
                    if (Qp.Elev > Qp.DatumElevation)
                    {
                        Qp.Head = Round(Qp.TW - Qp.Elev);
                    }
                    else
                    {
                        Qp.Head = Round(Qp.TW - Qp.DatumElevation);
                    }
                }
                else
                {
                    // For forward flow
                    if ((Qp.TW + Qp.Kb*Qp.CulvertLength) > Qp.DatumElevation)
                    {
                        // A horizontal opening here is treated as a charged standpipe.
                        // ForwardStandPipeOrifice sets the head and flow and the hole count is
                        // applied, and the head clamp and messages below are skipped.
                        if (Qp.OrificeOrientation == OrificeOrientationType.ParallelToWaterSurface)
                        {
                            ForwardStandPipeOrifice(ref Qp);
                            CalculateOrificeFlow(ref Qp);
                            return;
                        }

                        // A submerged vertical opening works on the headwater-to-tailwater
                        // difference; otherwise the head is measured down to the datum.
                        Qp.Head = Math.Round(Qp.Elev - Qp.TW, 6);
                    }
                    else
                    {
                        Qp.Head = Math.Round(Qp.Elev - Qp.DatumElevation, 6);					
                    } 
                }

                // Negative heads and heads under 0.00001 become zero, so the square root below
                // stays defined and gives no flow.
                if (Qp.Head < 0.0 || Math.Abs(Qp.Head) < 0.00001)
                {
                    Qp.Head = 0.0;
                }

                // Orifice equation Q = C A sqrt(2 g H) with g in feet per second squared. For
                // example, C 0.6, A 1.0 and H 4.0 give about 9.63 per opening.
                Qp.Q = Qp.OC*Qp.Area*Math.Sqrt(64.348*Qp.Head);

                // Full-opening flow is scaled by the share of the opening height that is wet above
                // the clamped base. A top of 10, a base of 6 and a held water level of 8 give half
                // of Qht. A zero opening height leaves the full flow. The held elevation is then
                // put back into TW or Elev.
                if (PerpendicularFlap)
                {
                    Qht = Qp.Q;
                    FlowBelowOrificeOrigin = OrificeHeadBelowConnection - TailwaterElevation;

                    if (Qp.orTop - TailwaterElevation != 0.0)
                    {
                        Qp.Q = 0.0 + Qht*(FlowBelowOrificeOrigin/(Qp.orTop - TailwaterElevation));
                    }

                    if (Qp.HasReverseFlow)
                    {
                        Qp.TW = OrificeHeadBelowConnection;
                    }
                    else
                    {
                        Qp.Elev = OrificeHeadBelowConnection;
                    }
                }

                // Reverse flows above 0.001 in magnitude are made negative, while smaller or
                // forward results clear Qreverse. The REVERSE prefix below is therefore added only
                // when Qreverse still holds -1 from before this call.
                if (Qp.HasReverseFlow && Math.Abs(Qp.Q) > 0.001)
                {
                    Qp.Q = -Qp.Q;
                    Qht = -Qht;
                }
                else 
                {
                    Qp.Qreverse = 0;
                }        
    
                // Debugging Message
                if (PerpendicularFlap)
                {
                    // For the FRMOTORFVC type the hole count is applied here and the method
                    // returns with CircularUnsubmerged = -1. This skips the message and the final
                    // scaling, so Holes is applied only once.
                    string sType = Qp.sType.TrimX().ToUpperInvariant();
                    if (sType == "FRMOTORFVC")
                    {
                        Qp.Q = Qp.Holes*Qp.Q;
                        CircularUnsubmerged = -1;
                        return;			    	
                    }
                    // The message lists the wet depth above the base, the head and the
                    // full-opening flow.
                    SectionHorientation = Convert.ToString(FlowBelowOrificeOrigin);
                    VeloHeadMessage = Convert.ToString(Qht);
                    SectionMessage = "Hi=" + SectionHorientation + "; Ht=" + Convert.ToString(Qp.Head) + "; Qt=" + VeloHeadMessage;
                }
                else
                {
                    // SectionMessage is still null here, which string concatenation treats as
                    // empty, so the text is "H =" followed by the head.
                    SectionMessage = SectionMessage + "H =" + Convert.ToString(Qp.Head);
                }

                if (Qp.Qreverse == -1)
                {
                    SectionMessage = "REVERSE: " + SectionMessage;
                }
                
				Qp.Mesg = SectionMessage;

            }
            // Every path that reaches here, including a nonzero reverse standpipe flow, gets the
            // per-opening flow multiplied by Holes.
            CalculateOrificeFlow(ref Qp);
        }

        /// <summary>
        /// Scales the single-opening flow by the number of openings, e.g. 3 holes at 2.5 give 7.5.
        /// Each computed flow must pass through it only once.
        /// </summary>
        private void CalculateOrificeFlow(ref CalcOutletType Qp)
        {
            Qp.Q = Qp.Holes*Qp.Q;
        }

        /// <summary>
        /// Computes reverse flow through a standpipe driven by TempE, which
        /// ComputeFlowForOrificeArea passes as Qp.TW. The head is TempE minus the headwater raised
        /// to at least the invert: TempE 104, Elev 101 and invert 102 give 2. StandPipeFullFlow
        /// then fills Q and the message parts, and Q is negated to mark the reverse direction.
        /// </summary>
        private void ReverseStandPipeOrifice(ref CalcOutletType Qp, ref double TempE)
        {
            // This subroutine computes the Reverse flow through
            // a stand pipe
            
            string ConnectMess = null;
            string VhMess = null;
            string HeadMess = null;
            string Hbarrel = null;
            double tempHead = 0.0;

            if (Qp.Elev < Qp.InvertElevation)
            {
                tempHead = Qp.InvertElevation;
            }
            else
            {
                tempHead = Qp.Elev;
            }

            Qp.Head = TempE - tempHead;

            // Check for flow direction from HW to TW
            // Q should be zero when it is flowing from TW to HW
            // but has to be calculated in this case.
			if (Qp.FlowDir == OutletDirectionType.StormSewerToTW)
            {
                // The zero flow set here goes into StandPipeFullFlow through Q, and Qp.Mesg is
                // replaced after that call in every case.
                Qp.Qreverse = 0;
                Qp.Q = 0.0;
                Qp.Mesg = "Note: HW < TW; Q set to 0.";
            }

            StandPipeFullFlow(ref Qp.Head, ref Qp.VheadC, ref Qp.Kb, ref Qp.CulvertLength, ref Qp.Area,
                              ref Qp.Q, ref Hbarrel, ref VhMess, ref HeadMess, ref Qp.Qmisc);

            ConnectMess = " REVERSE:   Head=" + HeadMess + " Hbarrel=" + Hbarrel + "  Vh=" + VhMess;
            Qp.Mesg = ConnectMess;
            // A zero result still equals zero after negation, which lets the caller stop early.
            Qp.Q = -Qp.Q;
        }

        /// <summary>
        /// Sets Head and Q for a horizontal standpipe opening under forward flow. The head runs
        /// from the headwater down to the invert when RiserUseOrificeDepthToCrest is set, and
        /// otherwise down to the tailwater. The flow uses the same orifice equation as the plain
        /// case and leaves hole scaling to the caller.
        /// </summary>
        private void ForwardStandPipeOrifice(ref CalcOutletType Qp)
        {
            // This subroutine determines if the standpipe flow
            // routine is controlled by the orifice equation.
            // The orifice equation controls the flow when the
            // hydraulic grade line is above the top of
            // the standpipe structure.

            string yMessage = null;

            if (Qp.RiserUseOrificeDepthToCrest)
            {
                Qp.Head = Math.Round(Qp.Elev - Qp.InvertElevation, 6);
            }
            else
            {
                Qp.Head = Math.Round(Qp.Elev - Qp.TW, 6);
            }

            Qp.Q = Qp.OC*Qp.Area*Math.Sqrt(64.348*Qp.Head);
            // yMessage stays empty, so both messages end at "H=" with no value.
            yMessage = string.Empty;

            if (Qp.RiserUseOrificeDepthToCrest)
            {
                Qp.Mesg = "FULLY CHARGED RISER: Orifice Equation Control to Crest; H=" + yMessage;
            }
            else
            {
                Qp.Mesg = "CHARGED RISER: Orifice Equation Control to TW;  H=" + yMessage;
            }
        }

        /// <summary>
        /// Writes the curve results to the outlet working file in a fixed binary order that any
        /// reader of the file must follow. The backwater flag comes first. Each outlet row from 0
        /// to nOutlets + 1 then writes its per-elevation values, the outlet's length, slope and
        /// capacity where an outlet exists, and its per-elevation flows, strings and error codes.
        /// The end messages and the tailwater flow pairs follow.
        /// </summary>
        private void SaveTWcurves(ref int TWbackwater, ref double[,] strHW,
                                  ref double[,] ErrHW, ref double[,] ErrQ, ref double[,] HGLds,
                                  ref double[,] QE, ref double[,] QC, ref string[,] D, ref string[,] Mesg,
                                  ref int[,] Qerr, ref int[,] QCerr, ref string[,] End_Msg, 
                                  ref double[] QEtw, ref double[] QEtwt, ref CalcOutletType[] OutletX)
        {
            // Save TW curves to disk file for use
            // in the reports. 
            IWorkingFileStream ioFile = Engine.Current.GetOutletFile();
            int y = 0;
	        int i = 0;
	        int j = 0;

	        try
	        {
                // Rows run one past nOutlets, so each 2-D array needs nOutlets + 2 rows, with
                // columns through Etotal.
                ioFile.Writer.Write(TWbackwater);
	            
                for (j = 0; j <= Engine.Current.Outfall.nOutlets + 1; j ++)
                {
                    for (i = 1; i <= Engine.Current.Outfall.Etotal; i ++)
                    {
                        ioFile.Writer.Write(strHW[j, i]);
                        ioFile.Writer.Write(ErrHW[j, i]);
                        ioFile.Writer.Write(ErrQ[j, i]);
                        ioFile.Writer.Write(HGLds[j, i]);
                    }
		
                    // The last row has no outlet entry, so OutletX needs indices 0 through
                    // nOutlets.
                    if (j <= Engine.Current.Outfall.nOutlets)
                    {
                        ioFile.Writer.Write(OutletX[j].CulvertLength);
                        ioFile.Writer.Write(OutletX[j].CSlp);
                        ioFile.Writer.Write(OutletX[j].Capacity);
                    }

                    y = 0;
			        // Visits y = 1 through Etotal; the test inside always holds within this loop.
			        while (y < Engine.Current.Outfall.Etotal) 	
			        {
				        y ++;
				        if (y <= Engine.Current.Outfall.Etotal)
                        {
                            ioFile.Writer.Write(QE[j, y]);
                            ioFile.Writer.Write(QC[j, y]);
					        // Null strings are replaced with empty ones in the caller's arrays
					        // before writing, so each string written is non-null.
					        if (D[j, y] == null) 
                            {
						        D[j, y] = string.Empty; 
					        }
                            ioFile.Writer.Write(D[j, y]);
					        if (Mesg[j, y] == null) 
                            {
						        Mesg[j, y] = string.Empty; 
					        }
					        ioFile.Writer.Write(Mesg[j, y]);
                            ioFile.Writer.Write(Qerr[j, y]);
                            ioFile.Writer.Write(QCerr[j, y]);
				        }
			        }
                }

                for (j = 0; j <= Engine.Current.Outfall.nOutlets + 1; j ++)
                {
                    // End messages use columns 0 through nEndMsg for each row.
                    for (y = 0; y <= Engine.Current.Outfall.nEndMsg; y ++)
                    {
                        if (End_Msg[j, y] == null)
                        {
                            End_Msg[j, y] = string.Empty;
                        }
                        ioFile.Writer.Write(End_Msg[j, y]);
                    }
                }
			    for (y = 1; y <= Engine.Current.Outfall.Etotal; y ++) 
                {
                    ioFile.Writer.Write(QEtw[y]);
                    ioFile.Writer.Write(QEtwt[y]);
			    }
	        }
	        catch (OutOfMemoryException)
	        {
                // Running out of memory while writing is reported as a fatal tailwater storage
                // error, and CheckForFatalErrors is called at once.
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(
                    FatalErrorMessageKeys.CalculationTWStorage, Engine.Current.CurrentHeader.Clone());
                Engine.Current.DataReader.Messages.CheckForFatalErrors();
	        }

            // Reached after the writes or after the out-of-memory handler; any other exception
            // leaves the method before this call.
            ioFile.Reopen();
        }

        /// <summary>
        /// Builds one calculation-table entry keyed to the outlet form and passes each curve to
        /// AddToCalcTable. Free outfall and EQTW tailwater store elevation against flow. A
        /// downstream channel adds a second curve of QEtw against the same flows. Arrays are read
        /// from index 1 through nRows, so elv, qTemp and QEtw need nRows + 1 entries.
        /// </summary>
        private void AddTWcurveToCalcTable(TWOutfallType TWoutfallType, int nRows, double TWelev, double[] elv,
                                           double[] qTemp, double[] QEtw, CalcOutletType HWdata, IDataHeader FormEQTWseries,
                                           int OutletCurveType)
        {
            // This routine copies the outlet and tailwater rating curve into the calcuTable.
            // Handles both tailwater curves.

            int Loop1 = 0;
            bool saveIt = false;
            bool Deleted = false;
            bool Graph = false;
            int Curve = 0;
            int First = 0;
            int Last = 0;
            CalcTableType TempjTable = CalcTableType.New();
            int nCols = 0;

            double[,] TempArr = null;

            TempjTable.Initialize();
            TempjTable.TWoutfallType = TWoutfallType;
            TempjTable.GroupType = FieldType.OTHTW_SERIES_GROUP;

            TempjTable.nRows = nRows;
            nCols = 3;
            // Arrays are 1-based and only columns 1 and 2 are filled. The loop below allocates a
            // fresh array for each curve, so one curve's data never carries into the next.
            TempArr = new double[TempjTable.nRows + 1, nCols + 1];

            // Set keys to outlet structure
            TempjTable.Type = HWdata.FormOutlet.FormType;
            TempjTable.OwnerType = HWdata.FormOutlet.FormType;
            TempjTable.OwnerLabel = HWdata.FormOutlet.Label;
            TempjTable.OwnerTag = HWdata.FormOutlet.Sublabel;
            TempjTable.ID = HWdata.FormOutlet.ID;
            TempjTable.OwnerID = HWdata.FormOutlet.OwnerID;

            switch (TWoutfallType)
            {
                case TWOutfallType.FreeOutfall:
                    // Store free outfall curve in calcTable    
                    TempjTable.nCols = 2;
                    First = 1;
                    Last = 1;
                    break;
    
                case TWOutfallType.EQTW:
                    // Store TW curve in calcTable.
                    TempjTable.nCols = 2;

                    //If there isn't a curve specified, use the hydraulic structure info
                    if (FormEQTWseries != null)
                    {
                        TempjTable.Type = FormEQTWseries.FormType;
                        TempjTable.OwnerType = FormEQTWseries.FormType;
                        TempjTable.Label = FormEQTWseries.Label;
                        TempjTable.Tag = FormEQTWseries.Sublabel;
                        TempjTable.ID = FormEQTWseries.ID;
                        TempjTable.OwnerID = FormEQTWseries.OwnerID;
                    }
					
                    TempjTable.SaveIt = true;

                    if (TWoutfallType == TWOutfallType.EQTW || TempjTable.Label.Trim() == string.Empty)
                    {
                        TempjTable.Label = TempjTable.OwnerLabel;
                        TempjTable.Type = TempjTable.OwnerType;
                        TempjTable.Tag = HWdata.FormOutlet.Sublabel;
                        TempjTable.ID = HWdata.FormOutlet.ID;
                        TempjTable.OwnerID = HWdata.FormOutlet.OwnerID;
                    }

                    First = 1;
                    Last = 1;
                    break;

                case TWOutfallType.DownstreamChannel:
                    // For simple or composite pier, add Outfall Channel to the CalcTable.
                    TempjTable.nCols = 2;
                    // Downstream channels take their type, label and tag from the outlet's EQTW
                    // form.
                    TempjTable.Type = HWdata.FormEQTW.FormType;
                    TempjTable.Label = HWdata.FormEQTW.Label;
                    TempjTable.Tag = HWdata.FormEQTW.Sublabel;
                    First = 1;
                    Last = 2;
                    break;
            }

            // Any positive OutletCurveType asks AddToCalcTable for a graph.
            if (OutletCurveType > 0)
            {
                Graph = true;
            }
            else
            {
                Graph = false;
            }
			
            for (Curve = First; Curve <= Last; Curve++)
            {
                TempjTable.RowStart = HWdata.Emin;
                TempjTable.RowStep = HWdata.Eincr;
                TempjTable.RowEnd = HWdata.Emax;
                TempjTable.RowType = FieldType.OTHTW_SERIES_GROUP;
                TempjTable.ColType[1] = FieldType.OTHTW_SERIES_GROUP;
                TempjTable.ColType[2] = FieldType.OTHTW_OUTPUT_FLOW;

                // AddToCalcTable receives these local flags, not TempjTable.SaveIt.
                Deleted = true;
                saveIt = false;
                nCols = 3;
                TempArr = new double[TempjTable.nRows + 1, nCols + 1];

                for (Loop1 = 1; Loop1 <= TempjTable.nRows; Loop1++)
                {
                    if (Curve == 1)
                    {
                        TempArr[Loop1, 1] = elv[Loop1];
                    }
                    else
                    {
                        TempArr[Loop1, 1] = QEtw[Loop1];
                    }

                    TempArr[Loop1, 2] = qTemp[Loop1];
                }

                if (Curve == 2)
                {
                    // Before the second curve the owner label is trimmed and padded to 255
                    // characters, and a null label becomes all spaces.
                    if (TempjTable.OwnerLabel == null)
                    {
                        TempjTable.OwnerLabel = new string(' ', 255);
                    }
                    TempjTable.OwnerLabel = TempjTable.OwnerLabel.Trim().PadRight(255);
                }
                TempjTable.GraphOutput = GraphOutputType.Curve;
                // The same TempjTable is passed for each curve, with only its data array replaced.
                Engine.Current.CalcTableData.AddToCalcTable(TempjTable, TWelev, TempArr, Graph, Deleted, saveIt, true);
            } // End Loop
        }

        /// <summary>
        /// Reads the stored tailwater-curve results back and builds the composite outlet output.
        /// After the connectivity and input sections, each of the nTWcurves curves is read in turn.
        /// Its largest errors are found, a reverse-flow warning is raised if needed, and its
        /// composite and per-structure tables are added. The outlet file is disposed in every case,
        /// and QC is replaced with a new array that the caller sees through the reference.
        /// </summary>
        IHHOutputElement PrintOutletOutput(ref CalcOutletType[] OutletX, ref CalcDataType TWqp, 
            ref int[,] USID, ref double[] elv, ref double[,,] Txy, ref int[] tn, ref double[,] QC)
        {
            // Print Outlet Output Summary
	        int x = 0;
	        string eString = null;
	        string id = null;
            double[] QjTemp = null;
	
	        int Alpha = 0;

            // Working arrays are sized with spare rows and columns beyond nOutlets and Etotal, and
            // each read below reuses them.
            double[,] strHW = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            double[,] ErrHW = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            double[,] ErrQ = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            double[,] HGLds = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            string[,] End_Msg = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.nEndMsg + 1 + 1];
            string[,] Mesg = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            string[,] D = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            QC = new double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            double[,] QE = new double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            double[] tempElevation = new double[Engine.Current.Outfall.Etotal + 6 + 1];
            double[] tempQ = new double[Engine.Current.Outfall.Etotal + 6 + 1];
            int[,] QCerr = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            int[,] Qerr = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];

            IWorkingFileStream IOOutFile = Engine.Current.GetOutletFile();

		    int WSOptionFlag = 0;
	        int Emen = 0;
	        int Qold = 0;

            try
            {
                // Rewinds the outlet working file so the reads start at its first stored curve.
                IOOutFile.Seek(0, SeekOrigin.Begin);
                TWqp.OTL.FormOutlet = Engine.Current.CurrentHeader.Clone();
                ICompositeOutletStructureOutput OutStructTbl = new CompositeOutletStructureOutput(
                    TWqp.OTL.FormOutlet.FormType,
                    TWqp.OTL.FormOutlet.GetKey(),
                    TWqp.OTL.FormOutlet.OwnerID,
                    TWqp.OTL.FormOutlet.ID);
                Engine.Current.AddLoadedForm(TWqp.OTL.FormOutlet);
                Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
                Engine.Current.AddReportSection(Engine.Current.PrintHead);

                PrintConnectivity(OutletX, OutStructTbl);
                PrintStructureInputData(OutletX, Txy, tn, TWqp, OutStructTbl);

	            /* loop for all possible TW curves */
                Qold = 0;

                // Qold is passed by reference and keeps its value from one curve to the next.
                for (Alpha = 1; Alpha <= TWqp.OTL.nTWcurves; ++Alpha)
                {
                    // get the outlet output data
                    Read_Output(IOOutFile, ref WSOptionFlag, OutletX, strHW, ErrHW, ErrQ, HGLds, QE, QC, Mesg, D, QCerr, Qerr, End_Msg, tempElevation, tempQ, tn, Txy);
                    // A fresh QjTemp for each curve is handed to Compute_Max_Err.
                    QjTemp = new double[Engine.Current.Outfall.Etotal + 2 + 1];

                    Compute_Max_Err(ref WSOptionFlag, ref eString, ref id, ref elv, ref USID, ref ErrQ, ref
                        ErrHW, ref OutletX, ref QjTemp, ref tempQ, ref tempElevation);

                    // put out reverse flow warning if needed
                    ReverseFlowWarningMessage(QC, ref Qold);
                    Emen = 1;
                    // The tailwater heading uses the first stored elevation of the curve.
                    OutStructTbl.AddTailwater(tempElevation[1], OutletOutputType.Composite);
                    PrintCompositeTable(Emen, eString, id, elv, QC, Qerr, tempElevation, OutletX, D, Mesg, ErrHW, ErrQ,
                                        HGLds, strHW, QjTemp, WSOptionFlag, OutStructTbl);
                    // A second composite table with Emen 0 is printed only when WSOptionFlag, as
                    // left by Read_Output for this curve, is zero.
                    if (WSOptionFlag == 0)
                    {
                        Emen = 0;
                        PrintCompositeTable(Emen, eString, id, elv, QC, Qerr, tempElevation, OutletX, D, Mesg, ErrHW, ErrQ,
                                            HGLds, strHW, QjTemp, WSOptionFlag, OutStructTbl);
                    }

                    PrintStructureTables(x, OutletX, USID, QE, QCerr, tempElevation, Mesg, D, End_Msg, elv, ErrHW, ErrQ,
                                         HGLds, strHW, QjTemp, OutStructTbl);
                }

                // Print a warning message if command combinations were specified,
                // but not valid curves were computed for the the given tailwaters
                if (Engine.Current.Outfall.OutOfRange == 1)
                {
                    // An out-of-range tailwater flag marks the data as failed and adds a fatal
                    // error against the outlet form, but the table is still returned.
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(
                        FatalErrorMessageKeys.BadTWForCommandCombination, TWqp.OTL.FormOutlet.Clone());
                }

                return OutStructTbl;
            }
            finally
            {
                // Disposes the outlet file even when building the output throws.
                IOOutFile.Dispose();
            }
        }
        #endregion
    } // End Class
} // End Namespace
