/*
 * Computes two-point transition flows for standpipe and inlet-box outlets, those whose type is
 * FRMOTSTAND or FRMOTINLBX. Each such outlet with a positive transition height is solved twice:
 * once with its crest at the transition elevation and once at that elevation plus the height. The
 * results go into Q1 and Q2. Each pass temporarily zeroes the transition fields. It then solves
 * tailwater through ConvergeTw, or through the constant-tailwater curves, and gets the outlet's
 * own flow from WeirToOrificeFlowCalc. Qp's elevation and tailwater are restored after every
 * qualifying outlet, so later outlets start from the same state.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.User;
using Syrofen.Support.Extensions;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        #region public functions

        /// <summary>
        /// Almost all state is passed by ref and shared with ConvergeTw and ComputeAllCurves, so
        /// values these calls change stay visible to the caller.
        /// </summary>
        private void SpecialCases(ref CalcOutletType Qp, ref CalcOutletType[] OutletX, ref string[,] End_Msg, ref int E, ref CalcDataType TWqp, ref double[] TWelv, ref int S, ref double Qprecedence, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref double TWupr, ref double TWguess, ref double[] QEtw, ref double[] QEtwt, ref string[,] Mesg, ref double[,] QE, ref int[] tn, ref double[] XC, ref double[] YC, ref int[,] USID, ref int[,] Qerr, ref int[,] Qoff, ref double[,] HGLds, ref int CanDO, ref int FreeOut, ref double Qtolerance, ref double HWelv, ref double[,] ErrQ, ref int sCNprev, ref double[,] ErrHW, ref double[] StrElev, ref double[] cQQtotal, ref double[,] StructEps, ref string TWStatus, ref string HWStatus, ref string WSStatus, ref CalcDataType TWtemp, ref int[] Extra_Msg, ref double[,] strHW, ref int[] USidOrg, ref int LockedEps, ref int LockedEpsQ, ref string[,] JUNK, ref int WorfType, ref double TWlwr, ref int QuitLoop, ref double MinEpsTW, ref double MinEps, ref int xIter, ref int CalcTblNum, ref double[,,] twGroupTable, ref int ColGiven, ref int ColSolve, ref double DataSolve, ref double EpsCheck, ref double TW, ref string DebugMessage, ref double TWTolerance, ref double[,,] Txy)
        {
            CalcTableType[] tblptr = Engine.Current.CALCpointer;
            // Qp's elevation and tailwater at entry are the values restored to each qualifying
            // outlet and to Qp once its passes finish.
            double Elevsave = Qp.Elev;
            double TWsave = Qp.TW;

            // Outlets are indexed from 1; with nOutlets 5 and TwHw 1, only indices 1 through 4 are
            // visited.
            int noutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            Int32 i = 0;
            for (i = 1; i <= noutlets; i++)
            {
                // The type is trimmed and upper-cased, so " frmotstand" still matches.
                string tuptype = OutletX[i].sType.Trim().ToUpperInvariant();
                if ((tuptype == "FRMOTSTAND") | (tuptype == "FRMOTINLBX"))
                {
                    // A structure linked by IDwsn or IDTWn loses its transition entirely, and
                    // neither pass runs for it.
                    if ((OutletX[i].IDwsn > 0 | OutletX[i].IDTWn > 0) && (OutletX[i].TransitionHeight > 0.0))
                    {
                        OutletX[i].TransitionHeight = 0.0;
                        OutletX[i].TransitionElevation = 0.0;
                        End_Msg[i, 4] = "Connected to another structure... Transition height set to 0.0";
                        End_Msg[i, 5] = "";
                    }
                    else
                    {
                        // Pass 1 fills Q1 and pass 2 fills Q2; a pass does nothing once
                        // TransitionHeight is 0.
                        int col = 0;
                        for (col = 1; col <= 2; col++)
                        {
                            if (OutletX[i].TransitionHeight > 0.0)
                            {
                                // save current transition height
                                double saveTransitionHeight = OutletX[i].TransitionHeight;
                                // With TransitionElevation 100.0 and TransitionHeight 1.5, pass 1
                                // sets Elev to 100.0 and pass 2 to 101.5.
                                double saveTransitionElevation = OutletX[i].TransitionElevation;
                                // solve elevations 
                                if (col == 1)
                                    OutletX[i].Elev = OutletX[i].TransitionElevation;
                                else
                                    OutletX[i].Elev = OutletX[i].TransitionElevation + OutletX[i].TransitionHeight;
                                Qp.Elev = OutletX[i].Elev;
                                // simulate transition height = zero
                                OutletX[i].TransitionHeight = 0.0;
                                OutletX[i].TransitionElevation = 0.0;
                                E = 0;
                                // E and the tailwater tolerance are reset on every pass, so the
                                // second pass does not inherit state from the first.
                                TWTolerance = TWqp.OTL.TWepsMin;
                                Qp.E = E;
                                // A varying tailwater is iterated by ConvergeTw, and the converged
                                // TWqp.OTL.TW becomes Qp's tailwater.
                                if (TWqp.OTL.TailwaterIsConstant == false)
                                {
                                    Qp.Qreverse = 0;
                                    End_Msg[i, 5] = "";
                                    ConvergeTw(ref TWlwr, ref TWTolerance, ref QuitLoop, ref MinEpsTW, ref MinEps, ref TWqp, ref xIter, ref Qp, ref OutletX, ref End_Msg, ref E, ref TWsave, ref TWelv, ref S, ref Qprecedence, ref sCN, ref D, ref QC, ref QCerr, ref TWupr, ref TWguess, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref HGLds, ref CanDO, ref FreeOut, ref Qtolerance, ref HWelv, ref ErrQ, ref sCNprev, ref ErrHW, ref StrElev, ref cQQtotal, ref StructEps, ref TWStatus, ref HWStatus, ref WSStatus, ref TWtemp, ref Extra_Msg, ref strHW, ref USidOrg, ref LockedEps, ref LockedEpsQ, ref JUNK, ref WorfType, ref CalcTblNum, ref twGroupTable, ref ColGiven, ref ColSolve, ref DataSolve, ref EpsCheck, ref TW, ref DebugMessage, ref Txy);
                                    Qp.TW = TWqp.OTL.TW;
                                }
                                else
                                {
                                    // For constant tailwater, the difference is rounded to 6
                                    // decimals before comparing. A crest of 100.0 against a
                                    // tailwater of 100.0000004 rounds to 0, so it counts as
                                    // forward flow rather than reverse.
                                    TWqp.OTL.TW = TWelv[TWqp.OTL.TWi];
                                    // ------------------- check for reverse flow ------------------
                                    if (System.Math.Round((Qp.Elev - TWqp.OTL.TW), 6) >= 0)
                                    {
                                        Qp.Qreverse = 0;
                                        CheckValve(Qp, OutletX);
                                        ComputeAllCurves(ref E, ref S, ref Qprecedence, ref sCN, ref D, ref QC, ref QCerr, ref TWupr, ref TWguess, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref HGLds, ref CanDO, ref FreeOut, ref Qtolerance, ref HWelv, ref ErrQ, ref sCNprev, ref TWsave, ref ErrHW, ref StrElev, ref cQQtotal, ref StructEps, ref TWStatus, ref HWStatus, ref WSStatus, ref TWtemp, ref Extra_Msg, ref strHW, ref USidOrg, ref OutletX, ref Qp, ref TWqp, ref LockedEps, ref LockedEpsQ);
                                    }
                                    else
                                    {
                                        // Crest below tailwater: the pass is marked reverse and the
                                        // flow for this pass (Q1 or Q2) is set to 0.
                                        Qp.Qreverse = -1;
                                        if (col == 1)
                                            OutletX[i].Q1 = 0;
                                        else
                                            OutletX[i].Q2 = 0;
                                    }
                                }

                                // if q solved and real then compute "official" q
                                if (Qp.Qreverse == 0)
                                {
                                    // With TWbackwater -1, the outlet's tailwater is the headwater
                                    // elevation of the structure named by IDTWn, rather than the
                                    // solved tailwater.
                                    if (TWqp.OTL.TWbackwater == -1)
                                        OutletX[i].TW = OutletX[OutletX[i].IDTWn].strHWelev;
                                    else
                                        OutletX[i].TW = TWqp.OTL.TW;

                                    // WeirToOrificeFlowCalc sets both OutletX[i].Q and WorfType,
                                    // and WorfType is checked after pass 1.
                                    WeirToOrificeFlowCalc(ref OutletX[i], ref WorfType);
                                    if (col == 1)
                                        OutletX[i].Q1 = OutletX[i].Q;
                                    else
                                        OutletX[i].Q2 = OutletX[i].Q;
                                }

                                // restore transition height
                                OutletX[i].TransitionHeight = saveTransitionHeight;
                                // Restoring the transition here keeps the col 2 elevation formula
                                // and the messages below working from the user's values.
                                OutletX[i].TransitionElevation = saveTransitionElevation;
                            }

                            // The message uses Q1 as it stands after pass 1, which is 0 if that
                            // pass found reverse flow.
                            if (col == 1 && OutletX[i].TransitionHeight > 0.0)
                            {
                                string tt1 = OutletX[i].TransitionElevation.ToString();
                                string tt2 = OutletX[i].Q1.ToString();
                                End_Msg[i, 4] = "Transition: E1=" + tt1 + ", Q1=" + tt2;
                            }

                            // When WorfType is 2 after pass 1, TransitionHeight is set to 0. Pass
                            // 2 is then skipped, and the E2 text and the two-point result are
                            // dropped for this outlet.
                            if (col == 1 && WorfType == 2 && OutletX[i].TransitionHeight > 0.0)
                            {  // transition, wair flow at lower pt. set weir adjust for flow to false.
                                OutletX[i].WeirControlsAtFirstTransition = false;
                                End_Msg[i, 4] = "No transition used, 1st trans.pt. not weir flow.";
                                OutletX[i].TransitionHeight = 0.0;
                            }
                        }
                    }

                    // restore elevation
                    OutletX[i].Elev = Elevsave;
                    // Elev and TW are reset for every qualifying outlet, including linked ones
                    // that ran no pass.
                    OutletX[i].TW = TWsave;

                    // The E2 text is appended only when the transition survived both passes, and
                    // it reports the stored TransitionElevation with Q2.
                    if (OutletX[i].TransitionHeight > 0.0)
                    {
                        string tt3 = OutletX[i].TransitionElevation.ToString();
                        string tt4 = OutletX[i].Q2.ToString();
                        End_Msg[i, 4] = End_Msg[i, 4] + ";  E2=" + tt3 + ", Q2=" + tt4;
                    }

                    // Resetting Qp and TWqp.OTL.TW keeps the next outlet's solve from starting at
                    // this outlet's last pass elevation.
                    Qp.Elev = Elevsave;
                    Qp.TW = TWsave;
                    TWqp.OTL.TW = TWsave;
                }
            }
        }

        #endregion
    }
}
