/*
 * Solves the hydraulics of a composite outlet structure by repeated bisection. ConvergeTw brackets
 * the tailwater between the channel invert and the lower of the pond elevation and top of bank. On
 * each pass it calls CheckValve and ComputeAllCurves for the outlet flow, then asks the channel
 * rating for the tailwater that flow produces. ConvergeOnHW bisects Qp.Elev through Get_Q until an
 * outlet passes the target flow in TWqp.OTL.Q. Get_Q dispatches on the outlet's form type.
 * CheckCaughtQ and the precedence checks set TWqp.SeriesConverge to -1 and reset the S1/S2
 * counters so the series loop runs again. All state is shared through ref arrays (USID, OutletX,
 * ErrQ, ErrHW) and Engine.Current.Outfall.
 */
#region Namespaces

using System;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using OutletDirectionType = Syrofen.Domain.StormSewer.OutletDirectionType;

#endregion

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {

        /// <summary>
        /// Called when the series loop has run CaughtQ times. Past TWqp.OTL.TWepsiter it either
        /// rotates the upstream order in USID row S2 or, once a rotation has come back to the
        /// original first outlet, loosens HWTolerance by LoosenTol up to HWepsMax. Example:
        /// HWTolerance 0.01, LoosenTol 0.02 and HWepsMax 0.025 give 0.03, which is clamped to
        /// 0.025. Every exit sets TWqp.SeriesConverge to -1.
        /// </summary>
        private void CheckCaughtQ(ref int[,] USID, int[] USidOrg, ref CalcOutletType[] OutletX, ref CalcOutletType Qp, ref CalcDataType TWqp, ref int xj, ref int CaughtQ, ref int s1last,
                                  ref int S2, ref int S1, double ELtmp, ref int USIDorgPass, double LoosenTol, double HWepsMax, ref double HWTolerance, ref int Trial, ref bool UseBisectionConvergance, int bigLoopCount)
        {
            // A rotation is complete when USIDorgPass is -1 and slot 1 again holds the original
            // first upstream ID from USidOrg.
            if (CaughtQ > TWqp.OTL.TWepsiter && USID[S2, 1] == USidOrg[S2] && USIDorgPass == -1)
            {
                // The tolerance is loosened only while it is still below HWepsMax, where it is
                // clamped.
                if (HWTolerance < HWepsMax)
                {
                    // On the first big loop, nothing is loosened or reseeded here. Only
                    // SeriesConverge is set before returning.
                    if (bigLoopCount != 1)
                    {
                        // A looser tolerance turns bisection convergence off for the caller.
                        UseBisectionConvergance = false;
                        HWTolerance = HWTolerance + LoosenTol;
                        if (HWTolerance > HWepsMax)
                        {
                            HWTolerance = HWepsMax;
                        }
                        // Restores the starting elevation and reseeds the tailwaters before the
                        // retry. USIDorgPass 0 keeps this branch from firing again until a new
                        // rotation sets it back to -1.
                        Qp.Elev = ELtmp;
                        SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
                        s1last = 0;
                        USIDorgPass = 0;
                    }
                }
                else
                {
                    // The tolerance is already at its cap and cannot be loosened, so Trial is set
                    // to 1000 instead.
                    Trial = 1000;
                }
                TWqp.SeriesConverge = -1;
                return ;
            }

            // Rotates the upstream list one place, using column IDwsn+1 as scratch space. Example
            // with IDwsn 3 and row [a,b,c]: the shift gives columns 2..4 = a,b,c, then slot 1
            // takes column 4. The row becomes [c,a,b] and the last outlet is tried first.
            if (CaughtQ > TWqp.OTL.TWepsiter)
            {
                CaughtQ = 0;
                xj = OutletX[S2].IDwsn + 1;

                while (xj >= 2)
                {
                    USID[S2, xj] = USID[S2, xj - 1];//now push the other outlets back
                    xj = xj - 1;
                }

                USID[S2, 1] = USID[S2, OutletX[S2].IDwsn + 1];
                Qp.Elev = ELtmp;
                SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
                s1last = 0;
                // Marks the rotation as done, so the loosening branch applies once slot 1 returns
                // to its original outlet.
                USIDorgPass = -1;
            }

            // The series counters restart from outlet pair 1/2 on every call, whether or not a
            // rotation happened.
            S1 = 1;
            S2 = 2;
            //loop again
            TWqp.SeriesConverge = -1;
            return ;
        }

        /// <summary>
        /// Bisection on tailwater elevation. Each pass computes the outlet flow for the current
        /// guess, then gets the channel tailwater for that flow. The error TWeps is guess minus
        /// computed tailwater. The bracket shrinks toward the side where the two agree, and the
        /// guess with the smallest error seen is kept in MinEpsTW and MinEps. Results go to QEtw,
        /// QEtwt and ErrHW for event E. On failure, FlagBadTW records the bad state.
        /// </summary>
        private void ConvergeTw(ref double TWlwr, ref double TWTolerance, ref int QuitLoop, ref double MinEpsTW, ref double MinEps, ref CalcDataType TWqp, ref int xIter, ref CalcOutletType Qp,
                                ref CalcOutletType[] OutletX, ref string[,] End_Msg, ref int E, ref double TWtmp, ref double[] TWelv, ref int S, ref double Qprecedence, ref int sCN,
                                ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref double TWupr, ref double TWguess, ref double[] QEtw, ref double[] QEtwt, ref string[,] Mesg,
                                ref double[,] QE, ref int[] tn, ref double[] XC, ref double[] YC, ref int[,] USID, ref int[,] Qerr, ref int[,] Qoff, ref double[,] HGLds,
                                ref int CanDo, ref int FreeOut, ref double Qtolerance, ref double HWelv, ref double[,] ErrQ,
                                ref int sCNprev, ref double[,] ErrHW, ref double[] StrElev, ref double[] cQQtotal, ref double[,] StructEps,
                                ref string TWStatus, ref string HWStatus, ref string WSStatus, ref CalcDataType TWtemp, ref int[] Extra_Msg,
                                ref double[,] strHW, ref int[] USidOrg, ref int LockedEps, ref int LockedEpsQ,
                                ref string[,] JUNK, ref int WorfType, ref int CalcTblNum, ref double[, ,] twGroupTable, ref int ColGiven, ref int ColSolve,
                                ref double DataSolve, ref double EpsCheck, ref double TW,
                                ref string DebugMessage, ref double[, ,] Txy)

        {
            // TWeps starts at 100 so the loop runs at least once while TWTolerance is below 100.
            // MinEps starts at 10000 so the first real error replaces it.
            QuitLoop = 0;
            MinEpsTW = 0.0;
            MinEps = 10000;
            TWqp.OTL.TWeps = 100;
            xIter = 0;

            var ELupr = 0.0;
            ELupr = Qp.Elev;

            // An mTopChn of 0 is treated as "no top of bank", and the pond elevation stays the
            // upper bound.
            if ((TWqp.mTopChn < Qp.Elev) && TWqp.mTopChn != 0)
            {
                ELupr = TWqp.mTopChn;
            }

            TWupr = ELupr;
            TWlwr = TWqp.mIE; //lower TW bound = IE of channel
            // Two brackets are kept. TWlwr/TWupr/TWguess drive the general rating path.
            // UpperBisectionLimit/temporaryLowerBound/MidPointGuess drive the calc-table path for
            // irregular channels and standard inlets.
            TWguess = (TWlwr + TWupr) / 2;
            Qp.TW = TWqp.OTL.TW;


            var UpperBisectionLimit = 0.0;
            var MidPointGuess = 0.0;
            var temporaryLowerBound = 0.0;

            UpperBisectionLimit = ELupr;
            temporaryLowerBound = TWqp.mIE;
            MidPointGuess = (UpperBisectionLimit + temporaryLowerBound) / 2;
            Qp.TW = MidPointGuess;



            // Stops when the error is within tolerance, when the tolerance has been pushed above
            // TWepsMax (the out-of-range case), or when QuitLoop reaches 2 after the iteration
            // cap.
            while (Math.Abs(TWqp.OTL.TWeps) > TWTolerance && TWTolerance <= TWqp.OTL.TWepsMax && QuitLoop != 2)
            {
                xIter = xIter + 1;
                // Outlet on/off states depend on the flow direction, so they are refreshed before
                // every flow computation.
                CheckValve(Qp, OutletX);

                ComputeAllCurves(ref E, ref S, ref Qprecedence, ref sCN, ref D, ref QC, ref QCerr, ref TWupr, ref TWguess, ref QEtw, ref QEtwt, ref Mesg, ref QE,
                               ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref HGLds,
                                ref CanDo, ref FreeOut, ref Qtolerance, ref HWelv, ref ErrQ,
                                ref sCNprev, ref TWtmp, ref ErrHW, ref StrElev, ref cQQtotal, ref StructEps,
                                ref TWStatus, ref HWStatus, ref WSStatus, ref TWtemp, ref Extra_Msg,
                                ref strHW, ref USidOrg, ref OutletX, ref Qp, ref TWqp, ref LockedEps, ref LockedEpsQ);

                // A TWerr of -1 means the tailwater is already known to be outside the rating
                // data, so no rating lookup is made.
                if (TWqp.OTL.TWerr != -1)
                {
                    // With effectively no flow, the tailwater is pinned at the channel invert.
                    // TWeps and TWTolerance are both set to 0, so the loop condition fails and the
                    // loop ends on the continue.
                    if (Qp.Q <= 0.0001)
                    {
                        TWqp.OTL.TW = TWqp.mIE;
                        TWguess = TWqp.OTL.TW;
                        Qp.TW = TWqp.OTL.TW;
                        TWqp.mQchn = 0;
                        TWqp.OTL.TWeps = 0;
                        Qp.Q = 0;
                        TWTolerance = 0;
                        continue;
                    }


                    var type = TWqp.OTL.FormChan.FormType;

                    // For table-rated channels, the table gives an elevation (DataSolve) for Qp.Q,
                    // and the midpoint bracket moves toward it. Example: bounds 100 and 110 give
                    // midpoint 105. A DataSolve of 107 raises the lower bound to 105, and the new
                    // midpoint is 107.5.
                    if (type == DataType.FormIrregularChannel || type == DataType.FormStandardInlet)
                    {
                        Engine.Current.CalcTableData.InterpolateFromGroupTable(ref CalcTblNum, ref twGroupTable, 1, ref ColGiven, ref ColSolve, ref Qp.Q, ref DataSolve, ref EpsCheck);
                        TWqp.mQchn = Qp.Q;

                        if (MidPointGuess - DataSolve < 0)
                        {
                            temporaryLowerBound = MidPointGuess;
                        }
                        else
                        {
                            UpperBisectionLimit = MidPointGuess;
                        }

                        MidPointGuess = (UpperBisectionLimit + temporaryLowerBound) / 2;
                        TWqp.mElev = MidPointGuess;
                        TWqp.OTL.TW = TWqp.mElev;
                        TW = TWqp.OTL.TW;

                        // Engine.Current.DataOK of -1 means the flow fell outside the table. The
                        // resulting TWerr feeds the out-of-range test below.
                        if (Engine.Current.DataOK == -1)//elevation beyond calc table data range
                        {
                            TWqp.OTL.TWerr = -1;
                        }
                    }
                    else
                    {
                        // The outlet elevation is copied into the channel record before GetTWElev
                        // computes the tailwater for Qp.Q.
                        TWqp.OTL.Elev = Qp.Elev;
                        GetTWElev(ref TWqp, ref Qp.Q, ref Qp.TW);
                    }
                }

                // Runs when the rating is out of range and the pond, less Qp.TWeps, still stands
                // above the tailwater. The flow is zeroed and Qflg is set to -2. TWTolerance is
                // pushed above TWepsMax so the loop ends and the check after it reports "Could NOT
                // converge on TW".
                if (TWqp.OTL.TWerr == -1 && Math.Round(Qp.Elev - Qp.TWeps, 6) > Qp.TW)
                {
                    Qp.Qflg = -2;
                    Qp.Q = 0;
                    TWqp.OTL.TWeps = 0;
                    TWTolerance = 1000 + TWqp.OTL.TWepsMax;
                    Engine.Current.Outfall.OutOfRange = 1;
                }
                else
                {
                    TWqp.OTL.TWerr = 0;
                    // A positive TWeps means the guess sits above the tailwater that the computed
                    // flow supports.
                    TWqp.OTL.TWeps = TWguess - TWqp.OTL.TW;

                    if (Math.Abs(TWqp.OTL.TWeps) < MinEps)
                    {
                        MinEpsTW = TWguess;
                        MinEps = Math.Abs(TWqp.OTL.TWeps);
                    }

                    // When both the guess and the computed tailwater are at or below the pond
                    // invert, the error is forced to 0. The curves are computed once more at
                    // TWqp.mElev, and MinEps 0 records a zero error.
                    if (TWguess <= Qp.PondIE && TWqp.OTL.TW <= Qp.PondIE)
                    {
                        TWqp.OTL.TWeps = 0;
                        TWqp.OTL.TW = TWqp.mElev;

                        TWguess = TWqp.OTL.TW;
                        Qp.TW = TWqp.OTL.TW;

                        CheckValve(ref Qp, ref OutletX);

                        ComputeAllCurves(ref E, ref S, ref Qprecedence, ref sCN, ref D, ref QC, ref QCerr, ref TWupr, ref TWguess, ref QEtw, ref QEtwt, ref Mesg, ref QE,
                                ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref HGLds,
                                ref CanDo, ref FreeOut, ref Qtolerance, ref HWelv, ref ErrQ,
                                ref sCNprev, ref TWtmp, ref ErrHW, ref StrElev, ref cQQtotal, ref StructEps,
                                ref TWStatus, ref HWStatus, ref WSStatus, ref TWtemp, ref Extra_Msg,
                                ref strHW, ref USidOrg, ref OutletX, ref Qp, ref TWqp, ref LockedEps, ref LockedEpsQ);
                        MinEps = 0;
                    }
                    else if (Math.Abs(TWqp.OTL.TWeps) > TWTolerance || TWqp.OTL.TW > Qp.Elev)
                    {
                        // A positive error lowers the upper bound to the guess, and a negative one
                        // raises the lower bound. Both are clamped to ELupr.
                        if (TWqp.OTL.TWeps >= 0)
                        {
                            TWupr = TWguess;
                            if (TWupr > ELupr)
                            {
                                TWupr = ELupr;
                            }
                        }
                        else
                        {
                            TWlwr = TWguess;
                            if (TWlwr > ELupr)
                            {
                                TWlwr = ELupr;
                            }
                        }

                        // The computed tailwater becomes the next guess when it lies inside the
                        // new bracket; otherwise the midpoint is used. Example: bracket 100-110,
                        // guess 105, computed 103 gives error 2. The upper bound becomes 105, and
                        // 103 is the next guess.
                        if (TWqp.OTL.TW >= TWlwr && TWqp.OTL.TW <= TWupr)
                        {
                            TWguess = TWqp.OTL.TW;
                        }
                        else
                        {
                            TWguess = (TWlwr + TWupr) / 2;
                        }

                        TWqp.OTL.TW = TWguess;
                        // The error is reset to 100 so the new guess is always evaluated.
                        TWqp.OTL.TWeps = 100;
                        Qp.TW = TWqp.OTL.TW;
                    }


                    // OutletX[S].Q briefly holds the current flow so OutletStatusExit sees it. It
                    // is restored if the method does not return here.
                    var EAT = OutletX[S].Q;
                    OutletX[S].Q = Qp.Q;

                    if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                    {
                        //if we only have a flow over top of bank type struct, just return and forget it.  There is no TW to converge
                        return;
                    }

                    OutletX[S].Q = EAT;

                    // At the iteration cap, the first time reverts to the best guess for one more
                    // pass with QuitLoop 1. xIter is not reset, so the next pass sets QuitLoop 2
                    // and accepts MinEps as the tolerance.
                    if (xIter >= TWqp.OTL.TWepsiter)
                    {
                        if (QuitLoop == 1)
                        {
                            QuitLoop = 2;
                            TWTolerance = MinEps;
                            TWguess = MinEpsTW;
                            TWqp.OTL.TW = TWguess;
                            Qp.TW = TWqp.OTL.TW;
                        }
                        else
                        {
                            QuitLoop = 1;
                            TWqp.OTL.TWeps = 100;
                            TWguess = MinEpsTW;
                            TWqp.OTL.TW = TWguess;
                            Qp.TW = TWqp.OTL.TW;
                        }
                    }
                }
            }

            var i = 0;

            // Fails if the tolerance ended above TWepsMax, or if the cap was reached with the
            // tolerance exactly at TWepsMax.
            if (TWTolerance > TWqp.OTL.TWepsMax || (TWTolerance == TWqp.OTL.TWepsMax && xIter >= TWqp.OTL.TWepsiter))
            {
                Qp.Mesg = "Could NOT converge on TW";
                FlagBadTW(ref E, ref QEtw, ref QE, ref QC, ref QCerr, ref Qerr,
                    ref D, ref Mesg, ref TWqp, ref Qp);
                return;
            }

            if (TWqp.mTopChn != 0 && TWguess > TWqp.mTopChn)
            {
                Qp.Mesg = "TW above top of bank?";
                FlagBadTW(ref E, ref QEtw, ref QE, ref QC, ref QCerr, ref Qerr,
                    ref D, ref Mesg, ref TWqp, ref Qp);
                return ;
            }

            TWqp.OTL.TW = TWguess;

            // A MinEps of 1000 or more means no usable error was recorded, for example when the
            // zero-flow branch ends the first pass. The invert is then stored as the tailwater
            // with zero error, unless the tailwater is at or below -8000.
            if (MinEps >= 1000 && TWqp.OTL.TW > -8000)
            {
                QEtwt[E] = 0;
                QEtw[E] = TWqp.mIE;
            }
            else
            {
                QEtwt[E] = MinEps;
                QEtw[E] = TWqp.OTL.TW;
            }

            // Copies the tailwater error into ErrHW for outlets 1..nOutlets-TwHw whose IDTWn is 0.
            const int s = 1;
            i = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            for (var j = s; j <= i; j++)
            {
                if (OutletX[j].IDTWn == 0)
                {
                    ErrHW[j, E] = QEtwt[E];
                }
            }

            return ;
        }

        /// <summary>
        /// Sets On_Renamed for outlets 1..nOutlets-TwHw from Qp.Qreverse. At -1, Forward outlets
        /// are off and ReverseFlow outlets are on. Otherwise Forward outlets are on and ReverseFlow
        /// outlets are off. Any other direction is on in both cases.
        /// </summary>
        private void CheckValve(CalcOutletType Qp, CalcOutletType[] OutletX)
        {
            var CALCpointer = Engine.Current.CALCpointer;
            var Er = 0;
            var EndEr = 0;
            EndEr = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            for (Er = 1; Er <= EndEr; Er++)
            {
                var Qsign = Qp.Qreverse;

                switch (Qsign)
                {
                    case -1:
                        switch (OutletX[Er].FlowDir)
                        {
                            case OutletDirectionType.Forward:
                                OutletX[Er].On_Renamed = 0;
                                break;
                            case OutletDirectionType.ReverseFlow:
                                OutletX[Er].On_Renamed = 1;
                                break;
                            default:
                                OutletX[Er].On_Renamed = 1;
                                break;
                        }
                        break;
                    default:

                        switch (OutletX[Er].FlowDir)
                        {
                            case OutletDirectionType.Forward:
                                OutletX[Er].On_Renamed = 1;
                                break;
                            case OutletDirectionType.ReverseFlow:
                                OutletX[Er].On_Renamed = 0;
                                break;
                            default:
                                OutletX[Er].On_Renamed = 1;
                                break;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// With Qflg -2, HWelv takes the tailwater and CanDo is set to -2. Otherwise FreeOut
        /// becomes -1 if S has no upstream outlets, or if any upstream outlet's invert is below
        /// HWelv or its headwater changed since the last pass. FreeOut is not reset here, so only a
        /// caller value of 0 that survives these checks stores HWelv and qpQ on outlet S.
        /// </summary>
        private void CheckForFreeOutfall(ref int FreeOut, ref int Qflg, ref int CanDo, ref double HWelv, ref double qpQ, ref double qpTW, int S, ref CalcOutletType[] OutletX, ref int[,] USID)
        {
            var ChkTW = 0;
            var j = 0;

            if (Qflg == -2)
            {
                //head is over the top, don't do tw stuff
                HWelv = qpTW;
                CanDo = -2;
                return ;
            }


            if (OutletX[S].IDwsn >= 1)
            {
                j = 1;

                for (j = 1; j <= OutletX[S].IDwsn; j++)
                {
                    ChkTW = USID[S, j];

                    if (OutletX[ChkTW].InvertElevation < HWelv || OutletX[ChkTW].strHWelev != OutletX[ChkTW].strHWelevPrev)
                    {
                        FreeOut = -1;
                    }
                }
            }
            else
            {
                FreeOut = -1;
            }

            if (FreeOut == 0)
            {
                OutletX[S].strHWelev = HWelv;
                OutletX[S].Q = qpQ;
            }
            return ;
        }

        /// <summary>
        /// Bisection on Qp.Elev between H_Lower and H_Upper until Get_Q returns the target flow
        /// TWqp.OTL.Q within Qtolerance. The error qe_low is target minus computed. A positive
        /// value means too little flow, so the lower bound rises. The elevation with the smallest
        /// error becomes HWelv. Both bounds are passed by ref, so the caller keeps the final
        /// bracket.
        /// </summary>
        private void ConvergeOnHW(ref int CanDo, ref int FreeOut, ref double Qtolerance, ref double HWelv,
                                   int S, ref int E, ref string[,] End_Msg, ref double[, ,] Txy, ref int[] tn,
                                   ref double[] XC, ref double[] YC, ref int[,] USID, ref CalcDataType TWtemp, ref double[,] HGLds, ref double[,] ErrQ, ref CalcOutletType[] OutletX,
                                   ref CalcOutletType Qp, ref CalcDataType TWqp, ref double H_Lower, ref double H_Upper)
        {
            var Trial = 0;
            double GuessEpsQ = 0;
            double startElev = 0;

            CanDo = 0;
            FreeOut = 0;

            startElev = Qp.Elev;

            var HWtmp = TWqp.OTL.Q;
            var it_max = TWqp.OTL.TWepsiter;
            var _Qperr = Qtolerance;
            var err = TWqp.OTL.qEpsMax;
            // qe_low starts positive and above qEpsMax. The first step therefore sets H_Lower to
            // its own value and simply tries the midpoint.
            var qe_low = err + 10;
            double qe_hi = 9999999;
            var srchElev = H_Lower;

            //this signals a Dam Break situation where we assumed flow direction
            //has not yet been determined.  We will go with the USID(S,1) assumption in this case
            //and get the headwater AND the appropriate reverse TW
            if (Math.Abs(HWtmp) <= 0.0001)
            {
                // For a near-zero target no bisection runs. The headwater of the tailwater-linked
                // outlet IDTWn is used, floored at this outlet's invert.
                srchElev = OutletX[OutletX[S].IDTWn].strHWelev;

                if (srchElev < OutletX[S].InvertElevation)
                {
                    srchElev = OutletX[S].InvertElevation;
                }

                GuessEpsQ = srchElev;
                Qp.Qflg = 0;
            }
            else
            {
                Trial = 0;
                var errP = 999999.0;

                // Example: bounds 100-104 and target 10. The first try at 102 gives 14, so qe is
                // -4 and H_Upper becomes 102. The next try at 101 gives 8, so qe is 2 and H_Lower
                // becomes 101. The third try is 101.5.
                while (Math.Abs(qe_low) > _Qperr && Trial < it_max && CanDo == 0)
                {
                    if (qe_low > 0)
                    {
                        H_Lower = srchElev;
                    }
                    else
                    {
                        H_Upper = srchElev;
                    }

                    srchElev = (H_Lower + H_Upper) / 2;

                    // errP is the elevation step from the previous try. A step below 0.00001 means
                    // the bracket has collapsed.
                    errP = Math.Round(Math.Abs(Qp.Elev - srchElev), 6);
                    Qp.Elev = srchElev;
                    Get_Q(S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID,
                        ref TWtemp, ref Qp, ref OutletX, ref HGLds);
                    qe_low = HWtmp - Qp.Q;

                    // ErrQ[S,E] follows the smallest flow error found so far, together with its
                    // elevation.
                    if (Math.Abs(qe_low) < Math.Abs(qe_hi))
                    {
                        qe_hi = qe_low;
                        GuessEpsQ = srchElev;
                        ErrQ[S, E] = Math.Abs(qe_hi);
                    }

                    Trial++;

                    // Trial is forced past it_max so the loop ends even when the exit is caused by
                    // the collapsed step.
                    if (Trial >= it_max || errP < 0.00001)
                    {
                        Trial = it_max + 1;

                        if (Math.Abs(qe_hi) <= err)
                        {
                            if (Math.Abs(qe_hi) > ErrQ[S, E])
                            {
                                ErrQ[S, E] = Math.Abs(qe_hi);
                            }
                        }
                        else
                        {
                            // If the best flow error is still above qEpsMax, the message records
                            // the elevation the search started from.
                            Qp.Mesg = "Could not converge at elevation =" + startElev;
                        }
                    }
                }
            }

            if (Qp.Qflg != -2)
            {
                HWelv = GuessEpsQ;
            }
            return ;
        }

        /// <summary>
        /// Computes the flow for outlet S at Qp.Elev by dispatching on the form type. It writes the
        /// flow, message and downstream RENDATIA back to the outlet arrays. Unknown types return zero
        /// flow with Qflg -1.
        /// </summary>
        private void Get_Q(int S, ref int E, ref string[,] End_Msg, ref double[, ,] Txy, ref int[] tn, ref double[] XC, ref double[] YC, ref int[,] USID, ref CalcDataType TWtemp,
                            ref CalcOutletType Qp, ref CalcOutletType[] OutletX, ref double[,] HGLds, int ClvtInletControl = 0)
        {
            string Q1Checkstr = null;
            double kc = 0;
            double lc = 0;
            var JRK = 0;

            // The flow is cleared before dispatch, so FRMOTNULL returns 0 flow with Qflg left
            // unchanged.
            var Qc = default(double);
            Qc = 0;
            Qp.Q = Qc;

            Qp.S = S;

            var sTypeChk = "";
            sTypeChk = OutletX[Qp.S].sType.TrimX().ToUpperInvariant();


            // The optional argument is overwritten, so every culvert call starts with inlet
            // control 0.
            ClvtInletControl = 0;
            switch (sTypeChk)
            {
                case "FRMCULVERTARCH":
                    CALC_CLVT(OutletX[S].sType.TrimX().ToUpperInvariant(), ref Qp, 0, ref kc, ref lc, 0, ref ClvtInletControl);
                    break;
                case "FRMCULVERTELLIPSE":
                    CALC_CLVT(OutletX[S].sType.TrimX().ToUpperInvariant(), ref Qp, 0, ref kc, ref lc, 0, ref ClvtInletControl);
                    break;
                case "FRMOTCLVBX":
                case "FRMCULVERTBOX":
                    CALC_CLVT(OutletX[S].sType.TrimX().ToUpperInvariant(), ref Qp, 0, ref kc, ref lc, 0, ref ClvtInletControl);
                    break;
                case "FRMOTCLVCR":
                case "FRMCULVERTCIR":
                    CALC_CLVT(OutletX[S].sType.TrimX().ToUpperInvariant(), ref Qp, 0, ref kc, ref lc, 0, ref ClvtInletControl);
                    break;
                case "FRMOTINLBX":
                    ComputeStandPipe(ref Qp, ref End_Msg, ref OutletX);
                    break;
                case "FRMOTORFAR":
                    ComputeFlowForOrificeArea(ref Qp, ref JRK);
                    break;
                case "FRMOTORFVC":
                {
                    // A JRK of -1 from the orifice call adds a circular-culvert computation with
                    // the datum moved to dsIE. The smaller of the two flow magnitudes is kept,
                    // then the datum is restored. Example: orifice 5 and culvert 3.2 keep 3.2; a
                    // culvert flow of 6 keeps 5.
                    ComputeFlowForOrificeArea(ref Qp, ref JRK);
                    if (JRK == -1)
                    {
                        var KR = default(int);

                        var myStr = default(string);
                        var T2 = default(double);
                        var T3 = default(double);

                        KR = 0;
                        kc = 0;

                        lc = 0;

                        T3 = Qp.DatumElevation;
                        Qp.DatumElevation = Qp.dsIE;
                        T2 = Qp.Q;
                        if (Qp.Elev == Qp.orTop)
                        {
                            myStr = Qp.Mesg;
                        }

                        CALC_CLVT("FRMOTCLVCR", ref Qp, KR, ref kc, ref lc, 0, ref ClvtInletControl);
                        // When the pond is exactly at the orifice top, the message becomes "H ="
                        // followed by half the diameter.
                        if (Qp.Elev == Qp.orTop)
                        {
                            myStr = (Qp.Diam / 2).ToString();
                            Qp.Mesg = "H =" + myStr;
                        }
                        if (Math.Abs(Qp.Q) > Math.Abs(T2))
                        {
                            Qp.Q = T2;
                        }
                        Qp.DatumElevation = T3;
                    }
                    break;
                }
                case "FRMOTSTAND":
                    ComputeStandPipe(ref Qp, ref End_Msg, ref OutletX);
                    break;
                case "FRMOTWRVN":
                    WeirVNotched(ref Qp, ref Txy, ref tn[S]);
                    break;
                case "FRMOTWRVR":
                case "FRMOTWEIRRECT":
                    WeirVerticalRectangular(ref Qp, ref Txy, ref tn[S]);
                    break;
                case "FRMOTWRXY":
                    WeirXYFlowCalc(ref Qp, ref YC, ref XC, ref Txy, ref tn[S]);
                    break;
                case "FRMOTTBL":
                case "FRMOTVORTEXT":
                    TBLSqcalc(ref Qp, ref Txy, ref tn[S]);
                    break;
                case "FRMOTNULL":
                    break;
                default:
                    Qp.Q = 0;
                    Qp.Qflg = -1; //error type value
                    break;
            }


            // The tailwater in effect for this outlet and event is recorded with the flow and
            // message.
            HGLds[S, E] = Qp.TW;

            OutletX[S].Q = Qp.Q;
            OutletX[S].Mesg = Qp.Mesg;

            //this is the first applicable instance to save the Ke Type Loss of Weir inundation
            if (sTypeChk == "FRMOTCLVBX" || sTypeChk == "FRMOTCLVCR" || sTypeChk == "FRMCULVERTBOX" || sTypeChk == "FRMCULVERTCIR" || sTypeChk == "FRMCULVERTARCH" || sTypeChk == "FRMCULVERTELLIPSE")
            {
                Q1Checkstr = Qp.RiserEntranceHeadLoss.ToString();
                if (Qp.ConnectedRiserID > 0)
                {
                    if (OutletX[Qp.ConnectedRiserID].Mesg.IndexOf("FULLY CHARGED RISER: Kev=") > -1)
                    {
                        OutletX[Qp.ConnectedRiserID].Mesg = ("FULLY CHARGED RISER: Kev=");
                    }
                    else if (OutletX[Qp.ConnectedRiserID].Mesg.IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") > -1)
                    {
                        OutletX[Qp.ConnectedRiserID].Mesg = ("FULLY CHARGED RISER, DOWNSTREAM CONTROL: Kev=");
                    }
                }
            }

            // Under downstream precedence, a fully charged riser message carries this elevation to
            // the headwater of the tailwater-linked outlet.
            if (Qp.IsPrecedenceDownStream && Qp.Mesg.IndexOf("FULLY CHARGED RISER: Kev=") > -1)
            {
                OutletX[OutletX[S].IDTWn].strHWelev = Qp.Elev;
            }

            return ;
        }

        /// <summary>
        /// Without reverse flow, returns the lowest of QpElev and the headwaters of the nonzero
        /// upstream IDs in USID row S, columns 1..nOutlets-TwHw. Example: QpElev 105 with upstream
        /// headwaters 103.2 and 104 returns 103.2. With reverse flow, returns the headwater of
        /// IDTWn when one is set, or QpElev otherwise.
        /// </summary>
        private double getSeriesConnectStrHWElev(ref double QpElev, ref CalcOutletType[] OutletX, ref int[,] USID, int S)
        {
            double ElevReturn = 0;
            int ut = 0;
            int hw = 0;
            int utsStart = 0;
            utsStart = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            ElevReturn = QpElev;
            if (OutletX[S].Qreverse != -1)
            {
                hw = 1;

                for (hw = 1; hw <= utsStart; hw++)
                {
                    ut = USID[S, hw];
                    // if series connection and multiple upstream, this is the lowest one
                    if (ut != 0)
                    {
                        if (OutletX[ut].strHWelev < ElevReturn)
                        {
                            ElevReturn = OutletX[ut].strHWelev;
                        }
                    }
                }
            }
            else if (OutletX[S].IDTWn != 0)
            {
                ElevReturn = OutletX[OutletX[S].IDTWn].strHWelev;
            }
            return ElevReturn;
        }


        /// <summary>
        /// Looks two levels up the series chain: the last upstream outlet of S, then that outlet's
        /// own last upstream outlet. If the second exists, every upstream outlet of S has its
        /// min/max headwater records cleared and its reverse-flow range reset to its elevation and
        /// tailwater. The returned restart index is then USID[S,1]; otherwise it is 1.
        /// </summary>
        private int GetStartCount_S1(ref CalcOutletType[] OutletX, ref int[,] USID, int S, ref int Trial2)
        {
            int S1 = 0;

            S1 = 1;

            //If series connection then restart at the USID 1 value
            var USstructZero = 0;

            USstructZero = USID[S, OutletX[S].IDwsn];

            var eustZero = 0;
            var eustBase = 0;

            eustZero = USstructZero;
            //This is starting at USstructZero, so it's fine the way it is!
            eustBase = USID[eustZero, OutletX[eustZero].IDwsn];

            if (eustBase != 0)
            {
                S1 = 1;

                for (S1 = 1; S1 <= OutletX[S].IDwsn; S1++)
                {
                    USstructZero = USID[S, S1];

                    if (USstructZero != 0)
                    {
                        OutletX[USstructZero].strHWelevMinRec = 0;
                        OutletX[USstructZero].strHWelevMaxRec = 0;
                        OutletX[USstructZero].ReverseFlowLow = OutletX[USstructZero].Elev;
                        OutletX[USstructZero].ReverseFlowHigh = OutletX[USstructZero].TW;
                        // Trial2 is reset only when at least one nonzero upstream outlet is found.
                        Trial2 = 0;
                    }
                }

                S1 = USID[S, 1];
            }

            return S1;
        }

        /// <summary>
        /// The upstream check runs first and the downstream check always follows it. Both record
        /// the same totals and running maxima.
        /// </summary>
        private void PrecedenceFlowControl(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal,
                                            ref double MaxQp, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets)
        {
            if (Engine.Current.Outfall.NotFlowPrecedence)
            {
                return ;
            }

            PrecedenceFlowUpstreamControl(ref Qp, ref QTotal, ref QRecordTotal, ref QRecordQp, ref strElevRecord, ref MaxQtotal,
               ref MaxQp, ref Trial2, ref OutletX, ref TWqp, ref USID, S, ref S1, ref nOutlets);

            PrecedenceFlowDownStreamControl(ref Qp, ref QTotal, ref QRecordTotal, ref QRecordQp, ref strElevRecord, ref MaxQtotal,
              ref MaxQp, ref Trial2, ref OutletX, ref TWqp, ref USID, S, ref S1, ref nOutlets);

            return ;
        }

        /// <summary>
        /// Detects an outlet whose flow dwarfs the total after the second trial: MaxQp above three
        /// times MaxQtotal. Its headwater is pinned, its flow is replaced by QTotal, and the series
        /// loop restarts.
        /// </summary>
        private void PrecedenceFlowUpstreamControl(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal,
                                                    ref double MaxQp, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets)
        {
            if (Engine.Current.Outfall.NotFlowPrecedence)
            {
                return ;
            }

            QRecordTotal = QTotal;
            QRecordQp = Qp.Q;
            strElevRecord = Qp.strHWelev;

            if (MaxQtotal < Math.Abs(QTotal))
            {
                MaxQtotal = Math.Abs(QTotal);
            }

            if (MaxQp < Math.Abs(Qp.Q))
            {
                MaxQp = Math.Abs(Qp.Q);
            }

            var EQ = 0.0;


            if (Trial2 > 1 && !OutletX[S].IsPrecedenceUpStream && MaxQp > MaxQtotal * 3)
            {
                // Forward flow pins to the higher of tailwater and invert. The pin applies when
                // the headwater is within 0.005 of that level, or within 0.05 when MaxQp exceeds
                // 100 times MaxQtotal. Example: MaxQp 12 and MaxQtotal 3 pass 12 > 9. A headwater
                // of 100.003 against EQ 100 is then pinned.
                if (Qp.Qreverse == 0) //normal forward flow
                {
                    if (Qp.TW > Qp.InvertElevation)
                    {
                        EQ = Qp.TW;
                    }
                    else
                    {
                        EQ = Qp.InvertElevation;
                    }

                    if (Math.Abs(Qp.strHWelev - EQ) < 0.005 || (Math.Abs(Qp.strHWelev - EQ) < 0.05 && MaxQp > MaxQtotal * 100))
                    {
                        OutletX[S].IsPrecedenceUpStream = true;
                        Qp.IsPrecedenceUpStream = true;
                        Qp.strHWelev = EQ;
                        OutletX[S].strHWelev = Qp.strHWelev;
                        TWqp.SeriesConverge = -1;
                        Qp.Q = QTotal;
                        OutletX[S].Q = QTotal;
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        return ;
                    }
                }
                else if (Qp.Qreverse == -1 && Math.Abs(Qp.strHWelev - Qp.TW) < 0.005)
                {
                    OutletX[S].IsPrecedenceUpStream = true;
                    Qp.IsPrecedenceUpStream = true;
                    Qp.strHWelev = Qp.TW;
                    OutletX[S].strHWelev = Qp.TW;
                    TWqp.SeriesConverge = -1;
                    Qp.Q = QTotal;
                    OutletX[S].Q = QTotal;
                    S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                    return ;
                }
            }

            return ;
        }

        /// <summary>
        /// The mirror of the upstream check: it applies when MaxQtotal exceeds twice MaxQp after
        /// the second trial. The flag is tested false on entry, so a set flag at the end always
        /// comes from this call. That result asks for another series pass and restarts S1.
        /// </summary>
        private void PrecedenceFlowDownStreamControl(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal,
                                                     ref double MaxQp, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets)
        {
            if (Engine.Current.Outfall.NotFlowPrecedence)
            {
                return ;
            }

            QRecordTotal = QTotal;
            QRecordQp = Qp.Q;
            strElevRecord = Qp.strHWelev;

            if (MaxQtotal < Math.Abs(QTotal))
            {
                MaxQtotal = Math.Abs(QTotal);
            }

            if (MaxQp < Math.Abs(Qp.Q))
            {
                MaxQp = Math.Abs(Qp.Q);
            }

            if (Trial2 > 1 && !OutletX[S].IsPrecedenceDownStream && MaxQtotal > MaxQp * 2)
            {
                if (Qp.Qreverse == 0)
                {
                    if (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 || (Math.Abs(Qp.Elev - Qp.strHWelev) < 0.05 && MaxQtotal > MaxQp * 100))
                    {
                        Qp.strHWelev = Qp.Elev;
                        OutletX[S].strHWelev = Qp.strHWelev;
                        OutletX[S].IsPrecedenceDownStream = true;
                        Qp.IsPrecedenceDownStream = true;
                        TWqp.SeriesConverge = -1;
                        OutletX[S].Q = Qp.Q;
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        return ;
                    }
                }
                // Reverse flow tries three pins in order: the pond elevation if the headwater is
                // close to it, then the invert of the last upstream outlet if the pond is below
                // that invert, then this outlet's invert if the headwater is within 0.005 of it.
                if (Qp.Qreverse == -1)
                {
                    if (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 || (Math.Abs(Qp.Elev - Qp.strHWelev) < 0.05 && MaxQtotal > MaxQp * 100))
                    {
                        OutletX[S].IsPrecedenceDownStream = true;
                        Qp.IsPrecedenceDownStream = true;
                        Qp.strHWelev = Qp.Elev;
                    }
                    else if (Qp.Elev < OutletX[USID[S, OutletX[S].IDwsn]].InvertElevation)
                    {
                        OutletX[S].IsPrecedenceDownStream = true;
                        Qp.IsPrecedenceDownStream = true;
                        Qp.strHWelev = OutletX[USID[S, OutletX[S].IDwsn]].InvertElevation;
                    }
                    else if (Math.Abs(Qp.InvertElevation - Qp.strHWelev) < 0.005)
                    {
                        OutletX[S].IsPrecedenceDownStream = true;
                        Qp.IsPrecedenceDownStream = true;
                        Qp.strHWelev = Qp.InvertElevation;
                    }

                    if (OutletX[S].IsPrecedenceDownStream)
                    {
                        TWqp.SeriesConverge = -1;
                        OutletX[S].Q = Qp.Q;
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        return ;
                    }
                }
            }

            return ;
        }
    }
}
