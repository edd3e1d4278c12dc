/*
 * Solves a culvert for the discharge at which its controlling headwater elevation equals the given
 * headwater Qp.Elev. It does this by bisecting the flow guess Qp.Qg. Each guess gets an
 * inlet-control headwater from HW/D equations, which use a critical-depth term in the unsubmerged
 * range, and outlet-control stages get a headwater from CulvertOutletControl. The routines below
 * compute critical depth, critical flow and wetted geometry for circular, box, arch and ellipse
 * barrels, plus Manning conveyance and the loading of culvert data and IDs into calculation
 * records. The CalcOutletType record is passed by reference and carries guesses, bounds, flags and
 * messages between calls. Arch and ellipse helpers share one cached section object, m_Section, and
 * messages and data status go through Engine.Current.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    using System;
    using System.Windows.Forms;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Hydraulics.FrictionMethods;
    using Syrofen.Hydraulics.UniformFlowComponents;
    using Syrofen.Hydraulics.UniformFlowSections;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Hydraulics.Section;
    using Syrofen.Support.Support;

    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Finds the flow by bisection, stores it in Qp.Q and leaves the governing headwater
        /// elevation in HWcontrolElev. Unless Qp.Qreverse is -1, it also sets ClvtInletControl to
        /// -1 for inlet control or 0 for outlet control. InletOnly nonzero, or cInlet other than 0
        /// or -99, limits the work to inlet control. Esolve -1 with MasterQreverse not -1 evaluates
        /// the single flow Qflow instead of searching.
        /// </summary>
        public void CULVERTCONTROL(string IDsx, ref
                               CalcOutletType Qp, int InletOnly, int Esolve,
                               ref  double Qflow, ref  double HWcontrolElev,
                               ref  int ClvtInletControl, ref  int WarnMsgcInlet)
        {
            string tempstring = null;
            int tempX = 0;
            //=================================================
            // Calculate elevation where outlet is in control
            //    If InletOnly != 0 Then
            // Outlet control equation is not used. Only inlet
            // control equation used (only calc inlet control
            // elev).
            //=================================================
            double LastMinQ = 0d, TempQ = 0d;
            double FreeSubQmax = 0d, FreeSubQmin = 0d;
            string FreeSubRMesg = null;
            string MsgBaseMax = null, MsgQMax = null;
            double QMax = 0d;
            double TestKeepedElv = 0d;
            double TopElv = 0d;
            int Com_HWD_Ainlet_Qflag = 0, Com_HWD_Ainlet_NoConverge = 0;
            double Crit_HW = 0d;
            // Message context: a copy of the outlet form header retyped as OUTLET, or a copy of
            // the engine's current header when Qp has no outlet form.
            Syrofen.Calculations.HHSolver.Domain.IDataHeader FormHeader;
            if (Qp.FormOutlet != null)
            {
                FormHeader = ((Syrofen.Calculations.HHSolver.Domain.IDataHeader)Qp.FormOutlet).Clone();
                ((Syrofen.Calculations.HHSolver.Domain.HHElementBase)((Syrofen.Calculations.HHSolver.Domain.DataHeader)FormHeader)).SetFormType(Syrofen.Calculations.HHSolver.Domain.DataType.OUTLET);
            }
            else
            {
                FormHeader = ((Syrofen.Calculations.HHSolver.Domain.IDataHeader)Engine.Current.CurrentHeader).Clone();
            }

            // Starts at zero; each pass overwrites it with the inlet-control or outlet-control
            // elevation before the error is taken.
            HWcontrolElev = 0;

            int CrossSectionCode = 0;
            // Maps the form identifier to the section code handed to CulvertOutletControl: box 3,
            // circular 1, arch 7, ellipse 8. CalcCritDepthCulvert uses the same codes for critical
            // depth.
            switch (IDsx)
            {
                case "FRMOTCLVBX":
                case "FRMCULVERTBOX":
                    CrossSectionCode = 3;
                    break;

                case "FRMOTCLVCR":
                case "FRMCULVERTCIR":
                    CrossSectionCode = 1;
                    break;

                case "FRMCULVERTARCH":
                    CrossSectionCode = 7;
                    break;

                case "FRMCULVERTELLIPSE":
                    CrossSectionCode = 8;
                    break;

                default:
                    {
                            // For an unrecognised identifier, Qp is marked failed with zero flow
                            // and a message, CrossSectionCode stays 0, and the method carries on.
                            Qp.Mesg = "Unknown Culvert Type";
                            Qp.Qflg = -2;
                            Qp.Qg = 0;
                            Qp.Q = 0;
                            Qp.NoConverge = 1;
                            break;
                    }
            }//switch


            double model_V = 0; double model_t = 0; double model_s = 0;
            int model_tQreverse = 0;
            // Local copy of the headwater tolerance, so fixed-flow mode can widen it while
            // Qp.HWclvtEps is still used in the final control test.
            double HWclvtEps = Qp.HWclvtEps;

            // Pass cap for the inner bisection; past it, the closest guesses found on each side
            // decide the flow.
            int NumOfIterations = 40;
            int LoopCount = 0;
            // Bisection bracket runs from 0 to the larger of 100000 and 100 times the full area;
            // for example, Afull 2000 gives 200000, so the first guess is 100000. Err_Cvg starts
            // positive and above tolerance, so the loop is entered and the first pass raises QminT
            // to the current Qg of 0.
            double Err_Cvg = HWclvtEps + 1; double QminT = 0; double QmaxT = 100000; double Qmax = 100 * Qp.Afull;
            if (Qmax > QmaxT)
            {
                QmaxT = Qmax;
            }
            Qp.Qg = 0;

            if (Esolve == -1 && this.MasterQreverse != -1)
            {
                // Both bounds equal Qflow, so every midpoint is Qflow; the huge tolerance,
                // together with Err_Cvg forced to 0 inside the loop, makes this a single
                // evaluation.
                QminT = Qflow; QmaxT = Qflow; Qp.Qg = Qflow; HWclvtEps = 99999; Err_Cvg = HWclvtEps + 1;    // used for inverse calc from 3D Solve
            }

            // main loop for FindConvergent flow to TW
            LoopCount = 0;
            // QgOk 1 marks the guess usable; a 0, set on too large a guess, makes the next pass
            // lower QmaxT to that guess.
            Qp.QgOk = 1;
            Qp.NoConverge = 0;
            int loopStage;
            // loopStage 0 means inlet control only; -1 means inlet control while outlet control is
            // still allowed; 2 runs outlet control; 10 ends the outer loop. Only the reverse-flow
            // branch below sets 2 here, and 10 is never set in this method.
            if (InletOnly != 0 || (Qp.cInlet != 0 && Qp.cInlet != -99))
            {
                loopStage = 0;
            }
            else
            {
                loopStage = -1;
            }

            // Keeps Qp.Elev from the start of the pass, so the riser loss taken off it can be put
            // back at the end of the pass.
            double Qp_ElevCheck = 0;
            while (loopStage != 10)
            {
                // Resets the outlet-control result to a very low sentinel at the start of each
                // outer pass, except in fixed-flow mode.
                if (Esolve != -1)
                {
                    //set max TW from connected # xsec to -99999 
                    TestKeepedElv = -99999;
                }
                // Closest misses below zero (minErrR) and above zero (minErrROC) and the flows
                // that gave them; used only when the pass cap is exceeded.
                double minErrROC = 999999, minErrR = 999999;
                double minErrROC_Qg = 0, minErrR_Qg = 0;

                // Runs while the error is strictly above tolerance, so setting Err_Cvg exactly to
                // the tolerance, as the failure branch does, also ends it.
                while (Math.Abs(Err_Cvg) > HWclvtEps)
                {
                    if (Qp.QgOk == 0)
                    {
                        QmaxT = Qp.Qg;
                    }
                    else
                    {
                        // Positive error means the given headwater is above the control headwater,
                        // so more flow fits and the lower bound rises; negative error lowers the
                        // upper bound. Example: bracket 0 to 200000, guess 100000, error -3 gives
                        // QmaxT 100000 and next guess 50000.
                        if (Err_Cvg > 0)
                        {
                            QminT = Qp.Qg;
                        }
                        else
                        {
                            QmaxT = Qp.Qg;
                        }
                    }

                    Qp.Qg = (QminT + QmaxT) / 2;
                    Qp_ElevCheck = Qp.Elev;

                    //this is used for ds Structures connected to other structures
                    // calculates tailwater head loss only with riser and tailwater
                    if (Qp.ConnectedRiserID != 0 && Qp.RiserEntraceVelocityLossCoefficient > 0 && Qp.ConnectedRiserArea > 0 && Qp.Qreverse == 0)
                    {
                        // Riser entrance loss is h = K·V²/64.348, that is 2g with g 32.174 ft/s²,
                        // where V is the flow over the riser area. Example: Qg 20, area 4, K 0.5
                        // gives V 5 and h = 12.5/64.348 ≈ 0.194.
                        Qp.RiserEntranceVelocity = Qp.Qg / Qp.ConnectedRiserArea;
                        Qp.RiserEntranceHeadLoss = Qp.RiserEntraceVelocityLossCoefficient * System.Math.Pow(Qp.RiserEntranceVelocity, 2) / 64.348;

                        // The loss counts only when headwater plus loss exceeds both the riser
                        // crest and KeepedElevation; otherwise it is stored as zero.
                        if (Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.ConnectedRiserCrest && Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.KeepedElevation)
                        {
                            if (Qp.InvertElevation > Qp.TW)
                            {
                                TopElv = Qp.InvertElevation;
                            }
                            else
                            {
                                TopElv = Qp.TW;
                            }
                            // Available head is Qp.Elev minus the higher of invert and tailwater,
                            // rounded to six places. A loss larger than that makes the guess too
                            // big: error -100 and QgOk 0 skip the rest of the pass, and the next
                            // pass caps QmaxT at this guess.
                            TopElv = Math.Round(Qp.Elev - TopElv, 6);
                            if (Qp.RiserEntranceHeadLoss > TopElv)
                            {
                                Err_Cvg = -100;
                                Qp.QgOk = 0;
                                continue;
                            }
                            // Lowers the working headwater by the loss for this pass only.
                            Qp.Elev = Math.Round(Qp.Elev - Qp.RiserEntranceHeadLoss, 6);
                        }
                        else
                        {
                            Qp.RiserEntranceHeadLoss = 0;
                        }
                    }

                    Qp.QgOk = 1;
                    int Ck_Slp = 0;

                    if (loopStage == 0 || loopStage == -1)
                    {
                        if (Qp.Qreverse == 0)
                        {
                            // Inlet control returns a headwater-to-rise ratio in Qp.HWD, which is
                            // turned into an elevation above invert. Its flag and no-converge
                            // state are saved here so they can be put back on Qp when inlet
                            // control is reported after the loop.
                            COMP_HWDinlet(ref IDsx, ref Qp, ref HWclvtEps, ref Esolve);
                            Crit_HW = Qp.InvertElevation + Qp.HWD * Qp.D;
                            Com_HWD_Ainlet_Qflag = Qp.Qflg;
                            Com_HWD_Ainlet_NoConverge = Qp.NoConverge;

                            // for Esolve = -1, this if-else condition makes Err_Cv=99999 and gets you out of the inner loop,
                            // Otherwise, you'd get stuck in the inner loop forever since all the mins would get set to 0,
                            // which means they won't ever improve in the rest of the iterations for the same flow guess.
                            if (Qp.NoConverge == 0)
                            {
                                HWcontrolElev = Crit_HW;
                            }
                            else
                            {
                                // An elevation 30000 above Qp.Elev makes the error strongly
                                // negative, so a failed inlet calculation pulls the flow down.
                                HWcontrolElev = Qp.Elev + 30000;
                            }
                        }
                        else
                        {
                            // Reverse flow is fatal in the inlet-only stage; in stage -1 it
                            // switches straight to the outlet-control stage.
                            if (loopStage == 0)
                            {
                                Qp.Mesg = "Fatal Error: REVERSE FLOW FOR INLET ONLY CALCS";
                                Qp.Qflg = -2;
                                Qp.Qg = 0;
                                Qp.Q = 0;
                                Qp.NoConverge = 1;
                                Err_Cvg = 0;
                                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.Culvert_ReverseFlow_InletControl, FormHeader.Clone());
                                return;
                            }

                            loopStage = 2;
                        } // Qp.Qreverse = 0
                    } // loopStage = 0 or -1

                    // Condition: InletOnly != 0 => outlet control not computed
                    if (InletOnly == 0 && (Qp.cInlet == 0 || Qp.cInlet == -99))  // Culvert condition
                    {
                        //loopStage is changed to =2 here if passing through previous iteration so outlet control skipped after first pass and cvg-increase cells are easier to solve
                        if (loopStage == 2)
                        {
                            Qp.Qflg = 0;
                            // Outlet control returns its headwater elevation through
                            // TestKeepedElv; if Engine.Current.DataOK is -1 afterwards, the method
                            // stops with a failed result.
                            CulvertOutletControl(CrossSectionCode, ref Ck_Slp, ref Qp, ref TestKeepedElv,
                                ref tempX, ref model_V, ref model_t, ref model_s, ref model_tQreverse);
                                if (Engine.Current.DataOK == -1)
                            {
                                Qp.Mesg = "DID NOT CONVERGE ON OUTLET CONTROL";
                                Qp.Qflg = -2;
                                Qp.Qg = 0;
                                Qp.Q = 0;
                                Qp.NoConverge = 1;
                                Err_Cvg = 0;
                                return;
                            }

                            HWcontrolElev = TestKeepedElv;
                        }
                    }

                    if (Esolve == -1 && MasterQreverse != -1)
                    {
                        Err_Cvg = 0;// used for inverse calculations on 3D Solver face solve. Do not want loop to stay all values are zero
                        minErrROC = 0;
                        minErrR = 0;
                    }
                    else
                    {
                        // The error is given headwater minus control headwater, rounded to six
                        // decimals.
                        Err_Cvg = Math.Round(Qp.Elev - HWcontrolElev, 6);
                    }

                    // Only strictly negative or strictly positive errors are recorded, so a zero
                    // error updates neither side.
                    if (Err_Cvg < 0 && System.Math.Abs(Err_Cvg) < minErrR)
                    {
                        // capture closest Min Error results
                        minErrR = System.Math.Abs(Err_Cvg);
                        minErrR_Qg = Qp.Qg;
                    }
                    if (Err_Cvg > 0 && Err_Cvg < minErrROC)
                    {
                        // capture closest Max Error results
                        minErrROC = Err_Cvg;
                        minErrROC_Qg = Qp.Qg;
                    }
                    //==========================
                    // Storm Sewers Internal stop
                    //=========================
                    LoopCount++;
                    // Once more than 40 passes have run and both sides were seen, the flow becomes
                    // the midpoint of the two closest guesses and the error is forced to zero.
                    // Example: closest negative miss at 52.0 and positive miss at 51.6 give 51.8.
                    if (LoopCount > NumOfIterations)
                    {
                        if (minErrR > 0 && minErrROC > 0 && minErrR < 999999 && minErrROC < 999999)
                        {
                            Qp.Qg = (minErrROC_Qg + minErrR_Qg) / 2;
                            HWcontrolElev = Qp.Elev;
                            Err_Cvg = 0;
                            // If those two guesses are more than 0.1 apart and
                            // IsRelaxedConvergence is true, the flag is cleared and a
                            // relaxed-convergence warning reports the larger absolute headwater
                            // miss and the flow spread. A WarnMsgcInlet of -99 suppresses only the
                            // warning; Qp.Mesg is still set.
                            if (System.Math.Abs(minErrR_Qg - minErrROC_Qg) > .1 && this.IsRelaxedConvergence == true )
                            {
                                this.IsRelaxedConvergence = false;
                                if (Math.Abs(minErrROC) > Math.Abs(minErrR))
                                {
                                    QMax = Math.Abs(minErrROC);
                                }
                                else
                                {
                                    QMax = Math.Abs(minErrR);
                                }

                                MsgQMax = "HW +/-" + Math.Abs(QMax).ToString();
                                MsgBaseMax = "Q +/-" + (Math.Abs(minErrR_Qg - minErrROC_Qg)).ToString();

                                if (Qp.TW < -1000)
                                {
                                    tempstring = "free outfall";
                                }
                                else
                                {
                                    tempstring = Qp.TW.ToString();
                                }

                                if (WarnMsgcInlet != -99)
                                {
                                    Engine.Current.AddWarningMessage(WarningMessageKeys.Culvert_RelaxedConvergenceWarning, FormHeader.Clone(),
                                        Qp.Elev,
                                        Qp.TW,
                                        Qp.Qg,
                                        QMax,
                                        minErrR_Qg - minErrROC_Qg);
                                }
                                Qp.Mesg = "RELAXED CONVERGENCE: " + MsgQMax + MsgBaseMax;

                                // Stores this flow and message in FreeSubQmax and FreeSubRMesg
                                // when Qg is at or below both FreeSub values; both are passed on
                                // to CheckForReLoop.
                                if (Qp.Qg <= FreeSubQmax && Qp.Qg <= FreeSubQmin)
                                {
                                    FreeSubQmax = Qp.Qg;
                                    FreeSubRMesg = Qp.Mesg;
                                }
                            }
                        }
                        else
                        {
                            // If the search never got a guess on both sides, the flow fails at
                            // zero and the error is set to the tolerance so the loop exits.
                            Qp.Qflg = -2;
                            Qp.Qg = 0;
                            Err_Cvg = HWclvtEps;
                            Qp.Mesg = "Did not converge. Check #X-Sec, TW tol, and/or trans ratios.";
                            Qp.NoConverge = 1;
                        }
                        // END OF ERROR TRAP
                    }

                    //for riser entrance head losses to TW and other structures
                    if (Qp.ConnectedRiserID != 0 && Qp.RiserEntraceVelocityLossCoefficient > 0 && Qp.ConnectedRiserArea > 0 && Qp.Qreverse == 0)
                    {
                        // Restores the headwater lowered by the riser loss, so the next guess
                        // starts from the original elevation.
                        Qp.Elev = Qp_ElevCheck;
                    }

                } // while (Math.Abs(Err_Cvg) > HWclvtEps)  In Loop

                // Receives the bracket, pass count, error, tolerance, control elevations and
                // loopStage by reference. The outer loop ends only when loopStage comes back as
                // 10.
                CheckForReLoop(ref Qp, ref LoopCount, ref tempX, ref Err_Cvg,
                    ref HWclvtEps, ref HWcontrolElev, ref TestKeepedElv, ref FreeSubQmin,
                    ref model_V, ref CrossSectionCode, ref loopStage, ref
                    LastMinQ, ref FreeSubRMesg, ref FreeSubQmax, ref QminT, ref QmaxT, ref Esolve, ref Crit_HW);
            } // LoopStage != 10

            // The control decision is skipped when Qreverse is -1. In fixed-flow mode, inlet
            // control governs when its headwater is more than the tolerance above the outlet one;
            // for example, outlet 101.2, tolerance 0.01 and inlet 101.5 gives inlet control with
            // the saved inlet flags restored.
            if (Qp.Qreverse != -1)
            {
                if (Esolve == -1)
                {
                    if (TestKeepedElv + Qp.HWclvtEps < Crit_HW)
                    {
                        InletControlMesg(ref IDsx, ref Qp, ref Crit_HW, Crit_HW - Qp.InvertElevation);
                        Qp.Qflg = Com_HWD_Ainlet_Qflag;
                        Qp.NoConverge = Com_HWD_Ainlet_NoConverge;
                        ClvtInletControl = -1;
                    }
                    else
                    {
                        HWcontrolElev = TestKeepedElv;
                        ClvtInletControl = 0;
                    }
                }
                else if (Qp.Qg >= FreeSubQmin)
                {
                    // In search mode, a flow at or above FreeSubQmin is clamped to it and reported
                    // as inlet control at Qp.Elev with head Qp.HW.
                    Qp.Qg = FreeSubQmin;
                    TempQ = Qp.Elev;
                    InletControlMesg(ref IDsx, ref Qp, ref TempQ, Qp.HW);
                    Qp.Qflg = Com_HWD_Ainlet_Qflag;
                    Qp.NoConverge = Com_HWD_Ainlet_NoConverge;
                    ClvtInletControl = -1;
                }
                else
                {
                    ClvtInletControl = 0;
                }
            }

            // On every path that reaches here, the final guess becomes the reported flow.
            Qp.Q = Qp.Qg;
        }


        /// <summary>
        /// Computes the inlet-control ratio Qp.HWD for the guess Qp.Qg by comparing it with the
        /// transition flows Qt1 and Qt2; Err_Cvg receives the headwater tolerance. It also sets
        /// Qp.Mesg for the submerged and transition ranges and may adjust Qp.Qg in the transition
        /// range.
        /// </summary>
        private void COMP_HWDinlet(ref string IDsx, ref CalcOutletType Qp,
                             ref double Err_Cvg, ref int Esolve)
        {
            double HW_D = 0;

            // If headwater is below tailwater or the inlet is already off, it posts a fatal
            // message, zeroes Q and sets InletOff to -1, which keeps later calls in this branch.
            // HWD is still computed below.
            if (Qp.Elev < Qp.TW || Qp.InletOff == -1)
            {
                Qp.Mesg = "Fatal Error: INLET CONTROL...  Out of Range: Q=" + Qp.Q + " HWelv=" + Qp.Elev + "< TW=" + Qp.TW;
                Qp.Qflg = -2;
                Qp.Q = 0;
                Qp.InletOff = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.Culvert_OutsideOperatingRange, Engine.Current.CurrentHeader, Qp.Q, Qp.Elev, Qp.TW);
            }

            // Unsubmerged range: form 2 uses HWD = K·(Q/(A·√D))^M. Form 1 and any other form value
            // go through Form1_HWD, which also adds the critical specific head.
            if (Qp.Qg <= Qp.Qt1)
            {
                switch (Qp.ClvtForm)
                {
                    case 1://weak
                        Form1_HWD(IDsx, ref Qp);
                        break;

                    case 2:// weak psc
                        Qp.HWD = Qp.ClvtK * System.Math.Pow(Qp.Qg / (Qp.Afull * System.Math.Pow(Qp.D, 0.5)), Qp.ClvtM);
                        break;

                    default:
                        // Other inlet control forms is default.
                        Form1_HWD(IDsx, ref Qp);
                        break;

                }
            }
            else
            {
                if (Qp.Qg >= Qp.Qt2)
                {
                    // Submerged range: HWD = c·(Q/(A·√D))² + Y + cf·CSlp. Example: Q 100, A 12.57,
                    // D 4, c 0.03, Y 0.7, cf·CSlp -0.01 gives 0.03·15.82 + 0.7 - 0.01 ≈ 1.165.
                    Qp.HWD = Qp.ClvtC * System.Math.Pow(Qp.Qg / (Qp.Afull * System.Math.Pow(Qp.D, 0.5)), 2) + Qp.ClvtY + Qp.cf * Qp.CSlp;
                    Qp.Mesg = "Submerged Flow:  HW =";
                }
                else
                {
                    // A negative Qt1 means no transition limits exist, so the guess fails with
                    // zero flow and HWD comes from the stored Qp.HW.
                    if (Qp.Qt1 < 0)
                    {
                        // ~too small without transition limits
                        Qp.Qflg = -2;
                        Qp.Qg = 0; // NO CONVERGENCE for inlet control from this code
                        Qp.Mesg = "Fatal Error:OUT OF RANGE (Transition);   HW=";
                        Qp.HWD = Qp.HW / Qp.D;
                    }
                    else
                    {
                        // Headwater is interpolated linearly between Et1 at Qt1 and Et2 at Qt2,
                        // then divided by D. Example: Qt1 10, Qt2 20, Et1 3, Et2 5, Qg 15 gives 3
                        // + 0.5·2 = 4 and HWD = 4/D.
                        HW_D = Qp.Et1 + (Qp.Qg - Qp.Qt1) / (Qp.Qt2 - Qp.Qt1) * (Qp.Et2 - Qp.Et1);
                        Qp.HWD = HW_D / Qp.D;

                        // When Esolve is 0 and the interpolated elevation is within tolerance of
                        // Qp.Elev, the headwater snaps to Qp.Elev minus invert and the flow is
                        // solved back from the same line. Example: a head of 4.0 with the numbers
                        // above gives Qg = 10 + (1/2)·10 = 15, which lands the guess on the given
                        // headwater.
                        if (System.Math.Abs(Qp.InvertElevation + HW_D - Qp.Elev) <= Err_Cvg && Esolve == 0)
                        {
                            //est is not close to cg so adjust it
                            HW_D = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6);
                            Qp.Qg = Qp.Qt1 + (HW_D - Qp.Et1) / (Qp.Et2 - Qp.Et1) * (Qp.Qt2 - Qp.Qt1);
                            Qp.HWD = HW_D / Qp.D;

                        }

                        Qp.Mesg = "Transition flow: HW =";
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on positive guesses; a zero or negative guess leaves HWD as it was. A guess
        /// above Qp.CritQ is marked unusable with QgOk 0 and HWD unchanged, which drives the
        /// bisection down.
        /// </summary>
        private void Form1_HWD(string IDsx, ref CalcOutletType Qp)
        {
            if (Qp.Qg > 0)
            {
                Qp.QgOk = 1;

                if (Qp.Qg > Qp.CritQ)
                {
                    Qp.QgOk = 0;
                    return;
                }
                CalcCritDepthCulvert(IDsx, ref Qp.CritArea, ref Qp.CritVel, ref Qp.CritD, ref Qp.Qg, ref Qp.D, ref Qp.W, ref Qp.NoConverge, Qp.FullArea, Qp.BottomDistance, Qp.BottomRadius, Qp.CornerRadius, Qp.TopRadius);
                if (Qp.NoConverge != 1)
                {
                    // Critical specific head Hc = dc + Vc²/2g. HWD adds Hc/D to the K·(Q/(A·√D))^M
                    // term and the slope term. If critical depth did not converge, HWD is left
                    // unchanged.
                    Qp.Hc = Qp.CritD + System.Math.Pow(Qp.CritVel, 2) / 64.348;
                    Qp.HWD = Qp.Hc / Qp.D + Qp.ClvtK * System.Math.Pow(Qp.Qg / (Qp.Afull * System.Math.Pow(Qp.D, 0.5)), Qp.ClvtM) + Qp.cf * Qp.CSlp;
                }
            }
        }



        /// <summary>
        /// Maps the form identifier to a channel code, with any unknown identifier treated as
        /// circular. It clears NoConverge first, so only the failure of this call is reported.
        /// </summary>
        private void CalcCritDepthCulvert(string IDsx,
                                     ref double CritArea,
                                     ref double CritVel,
                                     ref double CritD,
                                     ref double Qg,
                                     ref double Diam
                                     , ref double W,
                                     ref int NoConverge,
                                     double fullA, double botDist, double botRad, double cornRad, double topRad)
        {
            int ChanType;      // used in call sub below

            switch (IDsx)
            {
                case "FRMOTCLVBX":
                case "FRMCULVERTBOX":
                    ChanType = 3;
                    break;

                case "FRMOTCLVCR":
                case "FRMCULVERTCIR":
                    ChanType = 1;
                    break;

                case "FRMCULVERTARCH":
                    ChanType = 7;
                    break;

                case "FRMCULVERTELLIPSE":
                    ChanType = 8;
                    break;

                default:
                        // shouldn't happen
                        ChanType = 1;
                        break;
            }//switch

            NoConverge = 0;
            CalcCritDepth(ChanType, ref CritArea, ref CritVel, ref CritD, ref Qg,
                ref Diam, ref W, ref NoConverge, fullA, botDist, botRad, cornRad, topRad);
        }//sub

        /// <summary>
        /// Returns critical depth, area and velocity for Qg: arch and ellipse through section
        /// objects, box in closed form, circular by bisection. Zero flow returns zeros, and codes
        /// other than 1, 3, 7 and 8 leave the outputs unchanged.
        /// </summary>
        private void CalcCritDepth(int mChanType, ref double CritArea,
                               ref double CritVel, ref double CritD, ref double Qg,
                               ref double Diam, ref double W,
                               ref int NoConverge,
                               double fullA, double botDist, double botRad, double cornRad, double topRad)
        {
            //============================
            // This procedure calculates the critical flow if
            // critical flow is within the channel geometry. Not necessarily >0<DiamRight.
            // Critical arrays are calculated.
            //============================
            double Err_Cv, Depth;
            int Count;
            double G0, G, Trap;
            double Err_Cnv, HWTol;
            int CountOTL;
            double Ans1, Ans2;
            double QlimitNo, Qmin;
            double QhiD, Qmax;
            double ErrCritCvg;
            //=======================
            //To Find critical arrays
            //=========================
            if (Qg == 0)
            {
                CritD = 0d; CritArea = 0d; CritVel = 0d;
                return;
            }

            bool UseAreaTable = false;
            switch (mChanType)
            {
                case 7: // arch
                    // A NaN bottom distance selects the table-based arch built from rise and span.
                    // Otherwise a pipe arch is built with span and rise multiplied by 12 plus the
                    // plate radii. Either is built only when m_Section is null, and the cached
                    // object is reused afterwards.
                    if (Double.IsNaN(botDist))
                        UseAreaTable = true;
                    if(m_Section == null)
                    {
                        if (UseAreaTable)
                        {
                            m_Section = new GenericArchTableBasedSection(Diam, W);
                        }
                        else
                        {
                            m_Section = new PipeArchSection(W * 12, Diam * 12, fullA, botDist, botRad, cornRad, topRad);
                        }
                    }
                    // Fixed roughness and slope are set before the critical-depth call; velocity
                    // is the flow divided by the critical flow area.
                    m_Section.FrictionMethod = Mannings.Instance;
                    m_Section.Roughness = 0.025;
                    m_Section.ChannelSlope = 0.02;
                    m_Section.FlowDischarge = Qg;
                    m_Section.FlowDepth = m_Section.ComputeCriticalDepth();
                    CritD = m_Section.FlowDepth;
                    CritArea = m_Section.ComputeFlowAreaGivenDepth();
                    CritVel = Qg / CritArea;
                    return;
                case 8: // ellipse
                    if(m_Section == null)
                    {
                        // Built only when m_Section is null; once set, m_Section is reused by
                        // every arch and ellipse helper here, and any later dimensions are not
                        // applied to it.
                        m_Section = new EllipseSection(W, Diam);
                    }
                    m_Section.FrictionMethod = Mannings.Instance;
                    m_Section.Roughness = 0.025;
                    m_Section.ChannelSlope = 0.02;
                    m_Section.FlowDischarge = Qg;
                    m_Section.FlowDepth = m_Section.ComputeCriticalDepth();
                    CritD = m_Section.FlowDepth;
                    CritArea = m_Section.ComputeFlowAreaGivenDepth();
                    CritVel = Qg / CritArea;
                    return;
                case 3:
                    // Box barrel: dc = (Q²/(g·W²))^(1/3). Example: Q 100, W 5 gives 10000/804.35 ≈
                    // 12.43, so dc ≈ 2.32, area ≈ 11.6 and velocity ≈ 8.6.
                    CritD = System.Math.Pow(System.Math.Pow(Qg, 2) / (32.174 * System.Math.Pow(W, 2)), 0.3333333333333333);

                    CritArea = CritD * W;
                    CritVel = Qg / CritArea;
                    return;

                case 1:
                    G0 = 0;
                    // Bisects depth between 0 and 0.9995·D. A positive error, meaning Qg above the
                    // critical flow at that depth, means the depth is too low and raises G0.
                    // Err_Cnv starts at 1, so the first pass tries 0.49975·D.
                    G = 0.9995 * Diam;
                    Depth = 0;
                    Count = OutletIteration;
                    Err_Cv = OutletQTol;
                    HWTol = OutletHWTol;
                    Err_Cnv = 1;
                    CountOTL = 0;
                    QhiD = 999999;
                    Qmax = 999999;

                    QlimitNo = 0;
                    Qmin = 0;
                    
                    ErrCritCvg = 1;
                    // Stops when |Qg − critical flow| is within OutletQTol, or when the error
                    // changes by 0.0001 or less between passes.
                    while (System.Math.Abs(Err_Cnv) > Err_Cv && ErrCritCvg > .0001)
                    {
                        if (Err_Cnv > 0)
                        {
                            G0 = Depth;
                        }
                        else
                        {
                            G = Depth;
                        }
                        Depth = (G0 + G) / 2;
                        Trap = 0;
                        CalcCritFlowCir(ref Depth, ref CritArea, ref CritVel, ref Trap, ref CritD, ref Diam);
                        ErrCritCvg = Err_Cnv; // this is the last  iteration err cvg
                        Err_Cnv = Qg - Trap;
                        ErrCritCvg = System.Math.Abs(ErrCritCvg - Err_Cnv);
                        if (Err_Cnv < 0 && System.Math.Abs(Err_Cnv) < QhiD)
                        {
                            // capture closest Min Error results
                            QhiD = System.Math.Abs(Err_Cnv);
                            QlimitNo = Depth;
                        }
                        if (Err_Cnv > 0 && Err_Cnv < Qmax)
                        {
                            // capture closest Max Error results
                            Qmax = Err_Cnv;
                            Qmin = Depth;
                        }
                        CountOTL++;
                        // After OutletIteration passes, if the closest depths on both sides are
                        // within OutletHWTol of the diameter and DataOK is not -1, the barrel is
                        // taken as full: CritD is the diameter and area and velocity stay from the
                        // last pass. Otherwise the calculation is marked as not converged.
                        if (CountOTL > Count)
                        {
                            // if not converged then see if critical depth iterations converged
                            Ans1 = System.Math.Abs(Diam - QlimitNo);
                            Ans2 = System.Math.Abs(Diam - Qmin);
                            if (Ans1 < HWTol && Ans2 < HWTol && Engine.Current.DataOK != -1)
                            {
                                CritD = Diam;
                                return;
                            }
                            else
                            {
                                NOT_CONVERGE(ref NoConverge, ref Err_Cnv, Err_Cv);
                                return;
                            }
                        }
                    }// while

                    return;

            }
        }//CALC_CRIT_DEPTH


        /// <summary>
        /// Sets the failure flag and overwrites Ep2 with the third argument; CalcCritDepth passes
        /// its flow tolerance there.
        /// </summary>
        private void NOT_CONVERGE(ref int NoConverge, ref double Ep2, double Err_Cnv)
        {
            NoConverge = 1;
            Ep2 = Err_Cnv;
        }

        /// <summary>
        /// Flow from conveyance, Q = K·√S; neither reference argument is modified.
        /// </summary>
        private double CalcFlowFromK(ref double K, ref double Slope)
        {

            return K * System.Math.Pow(Slope, 0.5);
        }

        /// <summary>
        /// Manning conveyance in US customary units, K = 1.486·A·R^(2/3)/n. Example: A 10, R 1, n
        /// 0.013 gives ≈ 1143. An n of zero or below returns 0 instead of dividing.
        /// </summary>
        private double CalcConveyance(double N, double FlowArea, double R)
        {
            double Result = 0;

            if (N > 0)
            {
                Result = 1.485919 * FlowArea * System.Math.Pow(R, 0.6666666666666666) / N;
            }
            else
            {
                Result = 0;
            }
            return Result;
        }

        //Calc hydraulic characteristics
        private void CHANgetGeometryTRAPZ(double Depth, double Rss, double Lss,
                                 double BaseW, ref double Area, ref double TopW, ref double Wp, ref double HydD)
        {
            // Rss and Lss are horizontal run per unit depth on each side. Example: depth 2, base
            // 4, both slopes 2 give offsets 4, top width 12, area 16, wetted perimeter 4 + 2·√20 ≈
            // 12.94 and hydraulic depth ≈ 1.33.
            double AngR = 0, AngL = 0, Ld = 0, Rd = 0;
            Rd = Rss * Depth;
            Ld = Lss * Depth;
            TopW = Rd + BaseW + Ld;

            // AngR is built from the left offset and AngL from the right; only their sum is used,
            // so the pairing does not change Wp.
            AngR = System.Math.Sqrt(System.Math.Pow(Depth, 2) + System.Math.Pow(Ld, 2));
            AngL = System.Math.Sqrt(System.Math.Pow(Depth, 2) + System.Math.Pow(Rd, 2));
            Wp = AngR + AngL + BaseW;
            Area = Depth * BaseW + 0.5 * Rd * Depth + 0.5 * Ld * Depth;
            HydD = Area / TopW;
        }

        /// <summary>
        /// Circular segment geometry. L is the distance from the centre to the water surface and θ
        /// = atan(√(r²−L²)/L) is the half-angle. Example: D 2, depth 0.5 gives L 0.5, θ ≈ 1.047,
        /// area ≈ 1.047 − 0.433 = 0.614, wetted perimeter ≈ 2.094, top width ≈ 1.732.
        /// </summary>
        private void CHANgetGeometryCIR(double Depth, double Diam, ref double Area,
                                 ref double TopW, ref double Wp, ref double HydD,
                                 ref double AreaFull, ref double Radius)
        {

            double Cen, Lss, TestD;
            double chgA;

            Radius = Diam / 2;
            AreaFull = System.Math.PI * System.Math.Pow(Diam, 2) / 4;
            // Depth rounded to four places at or above the diameter counts as full; top width is
            // 0, so a hydraulic depth of 1e8 stands in for an unbounded value.
            if (System.Math.Round(Depth, 4, MidpointRounding.AwayFromZero) >= Diam)
            {
                Area = AreaFull;
                Wp = System.Math.PI * Diam; TopW = 0;
                HydD = 1.00000001e+08;
                return;
            }
            Cen = Depth - Radius;
            if ((Cen > Radius))
            {
                Cen = Radius;
            }
            Lss = 0;
            chgA = 0;
            Lss = System.Math.Abs(Cen);
            TestD = .0001;

            // Within 0.0001 of the centre, the section is taken as exactly half full.
            if (System.Math.Abs(Cen) <= TestD)
            {
                // Use Equal 1/2 full when very close
                Area = System.Math.PI * System.Math.Pow(Diam, 2) / 8;
                Wp = System.Math.PI * Diam / 2;
            }
            else if (Cen < TestD)
            {
                if (Depth > 0)
                {
                    Area = System.Math.Pow(Radius, 2) * System.Math.Atan(System.Math.Pow(System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2), 0.5) / Lss)
                    - Lss * System.Math.Pow((System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2)), 0.5);

                    Wp = Radius * 2 * System.Math.Atan(System.Math.Pow(System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2), 0.5) / Lss);
                }
                else
                {
                    Area = 0;
                    Wp = 0;
                    TopW = 0;
                    HydD = 0;
                    return;
                }
            }
            else
            {
                // Above the centre, area is the full circle minus the dry segment above the
                // surface, and wetted perimeter is 2r(π − θ).
                chgA = System.Math.Pow(Radius, 2) * System.Math.Atan(System.Math.Pow(System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2), 0.5) / Lss)
                    - Lss * System.Math.Pow((System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2)), 0.5);
                Area = AreaFull - chgA;
                Wp = Radius * 2 * (System.Math.PI - System.Math.Atan(System.Math.Pow(System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2), 0.5) / Lss));
            }
            // Top width is the chord at the water surface.
            TopW = 2 * System.Math.Sqrt(System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2));

            HydD = Area / TopW;
        }//C hydraulic characteristic


        /// <summary>
        /// Sets the depth on the shared m_Section and reads its top width, area and wetted
        /// perimeter. It builds the section from these arguments only when none is cached, and
        /// hydraulic depth divides area by span rather than by top width.
        /// </summary>
        private void CHANgetGeometryArch(double depth, double rise, double span, double aFull, double botDist, double botRad, double cornRad, double topRad, ref double Area, ref double TopW, ref double Wp, ref double HydD)
        {
            bool UseAreaTable = false;
            if (Double.IsNaN(botDist))
                UseAreaTable = true;

            if(m_Section == null)
            {
                if (UseAreaTable)
                {
                    m_Section = new GenericArchTableBasedSection(rise, span);
                }
                else
                {
                    m_Section = new PipeArchSection(span * 12, rise * 12, aFull, botDist, botRad, cornRad, topRad);
                }
            }

            m_Section.FlowDepth = depth;
            TopW = m_Section.ComputeTopWidthGivenDepth();
            Area = m_Section.ComputeFlowAreaGivenDepth();
            Wp = m_Section.ComputeWettedPerimeterGivenDepth();

            HydD = Area / span;

        }//C Hydraul arch

        /// <summary>
        /// Same use of the shared m_Section as the arch helper: built from span and rise only when
        /// none is cached, with hydraulic depth taken as area over span.
        /// </summary>
        private void CHANgetGeometryEllipse(double depth, double rise, double span, ref double Area, ref double TopW, ref double Wp, ref double HydD)
        {
            if(m_Section == null)
            {
                m_Section = new EllipseSection(span, rise);
            }
            m_Section.FlowDepth = depth;
            TopW = m_Section.ComputeTopWidthGivenDepth();
            Area = m_Section.ComputeFlowAreaGivenDepth();
            Wp = m_Section.ComputeWettedPerimeterGivenDepth();

            HydD = Area / span;

        }//C Hydraul ellipse

        /// <summary>
        /// Critical flow for a trial depth from Froude 1: Vc = √(g·A/T) with T = 2√(r²−L²).
        /// Example: D 2, depth 1 gives A ≈ 1.571, T 2, Vc ≈ 5.03, Q ≈ 7.9. At depth equal to D, T
        /// is zero; the bisection in CalcCritDepth caps depth at 0.9995·D.
        /// </summary>
        private void CalcCritFlowCir(ref double Depth, ref double CritArea,
                               ref double CritVel, ref double CritQ,
                               ref double CritD, ref double Diam)
        {
            double TopW, WPw, HydDw, AreaFull, Radius;
            double K, Kx, Lss;
            TopW = 0; WPw = 0; HydDw = 0; AreaFull = 0; Radius = 0;
            CHANgetGeometryCIR(Depth, Diam, ref CritArea, ref TopW, ref WPw, ref HydDw, ref AreaFull, ref Radius);
            Kx = Depth - Radius;
            Lss = System.Math.Abs(Kx);
            K = System.Math.Pow(System.Math.Pow(Radius, 2) - System.Math.Pow(Lss, 2), 0.5) * 2;
            CritVel = System.Math.Pow(CritArea * 32.174 / K, 0.5);
            CritQ = CritArea * CritVel;
            CritD = Depth;
        }

        /// <summary>
        /// Sets depth, roughness and slope on m_Section, then casts it to EllipseSection to get
        /// critical depth, area and velocity; CritQ is their product.
        /// </summary>
        private void CalcCritFlowEllipse(double depth, double span, double rise,
            double Manning, double Slope, ref double CritArea, ref double CritVel,
            ref double CritQ, ref double CritD)
        {
            if(m_Section == null)
            {
                m_Section = new EllipseSection(span, rise);
            }

            m_Section.FlowDepth = depth;
            m_Section.FrictionMethod = Mannings.Instance;
            m_Section.Roughness = Manning;
            m_Section.ChannelSlope = Slope;
            ((EllipseSection)m_Section).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);
               
            CritQ = CritVel * CritArea;

        }//calc critical for ellipse

        /// <summary>
        /// Starts CritD at the given depth; with no cached section it returns with area, velocity
        /// and flow unchanged. Otherwise the runtime type of m_Section selects the table-based or
        /// pipe-arch critical calculation.
        /// </summary>
        private void CalcCritFlowArch(double depth, double span, double rise, double Manning, double Slope, ref double CritArea,
                                    ref double CritVel, ref double CritQ, ref double CritD)
        {
            CritD = depth;

            // prevent null reference when attempting to proceed on garbage input
            if (m_Section == null)
                return;

            m_Section.FrictionMethod = Mannings.Instance;
            m_Section.Roughness = Manning;
            m_Section.ChannelSlope = Slope;
            m_Section.FlowDepth = depth;

            if (m_Section is GenericArchTableBasedSection)
                ((GenericArchTableBasedSection)m_Section).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);
            else
                ((PipeArchSection)m_Section).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);

            CritQ = CritVel * CritArea;
        }//calc crit culvert flow

        /// <summary>
        /// Copies outlet and downstream IDs in invariant upper case when a structure is given, then
        /// sets On_Renamed from the flow direction even when it is not. Downstream or
        /// UpstreamReverseInverse gives 1, Upstream gives 0, and other directions leave it as it
        /// was.
        /// </summary>
        private void AssignStructureID(Syrofen.Calculations.HHSolver.Domain.IOutletStructure outletStructure,
                                       ref CalcDataType oData)
        {

            if (outletStructure != null)
            {
                oData.OTL.ID = outletStructure.OutletID.ToUpperInvariant();
                oData.OTL.IDOut = outletStructure.DownstreamOutletID.ToUpperInvariant();
            }

            switch (oData.OTL.FlowDir)
            {
                case OutletDirectionType.Downstream:
                case OutletDirectionType.UpstreamReverseInverse:
                    oData.OTL.On_Renamed = 1;
                    break;
                case OutletDirectionType.Upstream:
                    oData.OTL.On_Renamed = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hands off to the loader for the culvert shape, casting with "as", which yields null when
        /// the object lacks that interface. PipeArch and unlisted types load nothing.
        /// </summary>
        private void LoadCulvertData(Syrofen.Calculations.HHSolver.Domain.IStructureCulvert structureCulvert, ref CalcDataType oData)
        {
            switch (structureCulvert.CulvertType)
            {

                case Syrofen.Domain.StormSewer.CulvertType.Circular:
                    LoadCircularCulvert((structureCulvert as Syrofen.Calculations.HHSolver.Domain.IStructureCulvertCircular), ref oData);
                    break;

                case Syrofen.Domain.StormSewer.CulvertType.Box:
                    LoadBoxCulvert((structureCulvert as Syrofen.Calculations.HHSolver.Domain.IStructureCulvertBox), ref oData);
                    break;

                case Syrofen.Domain.StormSewer.CulvertType.Arch:
                    LoadArchCulvert((structureCulvert as Syrofen.Calculations.HHSolver.Domain.IStructureCulvertArch), ref oData);
                    break;

                case Syrofen.Domain.StormSewer.CulvertType.Ellipse:
                    LoadEllipseCulvert((structureCulvert as Syrofen.Calculations.HHSolver.Domain.IStructureCulvertEllipse), ref oData);
                    break;
                case Syrofen.Domain.StormSewer.CulvertType.PipeArch:
                    break;
                default:
                    break;
            }
        }

    }//class
}//namespace
