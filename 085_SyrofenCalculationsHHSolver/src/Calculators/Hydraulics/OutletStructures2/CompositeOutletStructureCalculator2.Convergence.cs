/*
 * Iteratively solves tailwater and headwater for a structure made of several outlets, some of them
 * linked in series through the USID table, where row S lists the outlets tied to outlet S in
 * columns 1 to IDwsn. ConvergeTw narrows the tailwater between the channel invert and the pond or
 * channel top; on each pass it recomputes every outlet flow with ComputeAllCurves and turns the
 * total flow back into a tailwater. ConvergeOnHW bisects one outlet's headwater, calling Get_Q
 * until that outlet's flow matches a target. Get_Q picks a culvert, riser, orifice, weir or table
 * routine from the outlet type string. CheckCaughtQ and the precedence methods steer the series
 * loop through the shared OutletX array, USID rows, S1 and TWqp.SeriesConverge, restarting it
 * through GetStartCount_S1.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Runs when the series loop may be stuck, with CaughtQ counting stuck passes against
        /// TWepsiter. It first rotates USID row S2 to try another ordering and reseeds the
        /// tailwater. Once the row is back at its original lead entry after a rotation, it loosens
        /// HWTolerance instead. Except on the early return, it restarts the series pair at S1 = 1,
        /// S2 = 2 and sets SeriesConverge to -1 so the series is converged again.
        /// </summary>
        private void CheckCaughtQ(
            ref int[,] USID,
            int[] USidOrg,
            ref CalcOutletType[] OutletX,
            ref CalcOutletType Qp,
            ref CalcDataType TWqp,
            ref int xj,
            ref int CaughtQ,
            ref int s1last,
            ref int S2,
            ref int S1,
            double ELtmp,
            ref int USIDorgPass,
            double LoosenTol,
            double HWepsMax,
            ref double HWTolerance,
            ref int Trial,
            ref bool UseBisectionConvergance,
            int bigLoopCount)
        {
            //Supercritical flow might cause a convergence problem for the TW Q curve

            if ((CaughtQ > TWqp.OTL.TWepsiter) && (USID[S2, 1] == USidOrg[S2]) && (USIDorgPass == -1))
            {
                // Reached only when the limit is passed, row S2 again starts with its original
                // entry, and the last stuck pass rotated it (USIDorgPass -1). A tolerance already
                // clamped to HWepsMax still passes this test because of the 0.001 slack. Only a
                // value at least 0.001 above HWepsMax falls to the Trial branch.
                if (HWTolerance < HWepsMax + 0.001)
                {
                    // With bigLoopCount 1, the tolerance, elevation and seed are left alone, and
                    // only SeriesConverge is set below.
                    if (bigLoopCount != 1)
                    {
                        UseBisectionConvergance = false;
                        // Example: HWTolerance 0.01, LoosenTol 0.02 and HWepsMax 0.025 give 0.03,
                        // which is clamped to 0.025. Bisection is switched off for the following
                        // passes.
                        HWTolerance = HWTolerance + LoosenTol;
                        if (HWTolerance > HWepsMax)
                        {
                            HWTolerance = HWepsMax;
                        }

                        // Restores the pond elevation handed in as ELtmp before the tailwater is
                        // reseeded from the current OutletX and USID state.
                        Qp.Elev = ELtmp;
                        SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
                        s1last = 0;
                        // USIDorgPass 0 makes the first test fail the next time, so the next stuck
                        // pass rotates the row again rather than loosening twice in a row.
                        USIDorgPass = 0;
                    }
                }
                else
                {
                    // The tolerance is already past HWepsMax plus the slack, so Trial is set to
                    // 1000 instead of loosening further.
                    Trial = 1000;
                }

                // This early return leaves S1 and S2 unchanged, unlike the fall-through path at
                // the end.
                TWqp.SeriesConverge = -1;
                return;
            }

            if (CaughtQ > TWqp.OTL.TWepsiter)
            {
                // The counter restarts so the new ordering gets a full TWepsiter passes before it
                // is judged stuck.
                CaughtQ = 0;

                // Shifts entries 1..IDwsn of row S2 one place to the right, into 2..IDwsn+1,
                // walking downward so no entry is overwritten before it is copied. Row S2
                // therefore needs at least IDwsn+2 columns.
                xj = OutletX[S2].IDwsn + 1;
                while (xj >= 2)
                {
                    USID[S2, xj] = USID[S2, xj - 1];
                    xj = xj - 1;
                }

                // The old last entry, now in slot IDwsn+1, is copied to the front to complete the
                // rotation. Example: a,b,c with IDwsn 3 becomes c,a,b, and c is also left in slot
                // 4.
                USID[S2, 1] = USID[S2, OutletX[S2].IDwsn + 1];
                Qp.Elev = ELtmp;

                SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
                s1last = 0;

                // Marks that a rotation happened, so the first test can fire once rotating brings
                // the original lead entry back to slot 1.
                USIDorgPass = -1;

            }

            // Also reached when CaughtQ is still within the limit. The series pair always restarts
            // from the first two positions here.
            S1 = 1;
            S2 = 2;
            TWqp.SeriesConverge = -1;
        }

        /// <summary>
        /// Finds the tailwater for the current pond elevation Qp.Elev. Each pass sets Qp.TW to a
        /// guess, recomputes all outlet flows, converts the resulting flow into a tailwater, and
        /// narrows a bracket using the difference. The loop ends on tolerance, on zero flow, on an
        /// out-of-range tailwater, or after TWepsiter passes plus one retry at the best guess seen.
        /// The final tailwater and its error are stored in QEtw[E] and QEtwt[E].
        /// </summary>
        private void ConvergeTw(
            ref double TWlwr,
            ref double TWTolerance,
            ref int QuitLoop,
            ref double MinEpsTW,
            ref double MinEps,
            ref CalcDataType TWqp,
            ref int xIter,
            ref CalcOutletType Qp,
            ref CalcOutletType[] OutletX,
            ref string[,] End_Msg,
            ref int E,
            ref double TWtmp,
            ref double[] TWelv,
            ref int S,
            ref double Qprecedence,
            ref int sCN,
            ref string[,] D,
            ref double[,] QC,
            ref int[,] QCerr,
            ref double TWupr,
            ref double TWguess,
            ref double[] QEtw,
            ref double[] QEtwt,
            ref string[,] Mesg,
            ref double[,] QE,
            ref int[] tn,
            ref double[] XC,
            ref double[] YC,
            ref int[,] USID,
            ref int[,] Qerr,
            ref int[,] Qoff,
            ref double[,] HGLds,
            ref int CanDo,
            ref int FreeOut,
            ref double Qtolerance,
            ref double HWelv,
            ref double[,] ErrQ,
            ref int sCNprev,
            ref double[,] ErrHW,
            ref double[] StrElev,
            ref double[] cQQtotal,
            ref double[,] StructEps,
            ref string TWStatus,
            ref string HWStatus,
            ref string WSStatus,
            ref CalcDataType TWtemp,
            ref int[] Extra_Msg,
            ref double[,] strHW,
            ref int[] USidOrg,
            ref int LockedEps,
            ref int LockedEpsQ,
            ref string[,] JUNK,
            ref int WorfType,
            ref int CalcTblNum,
            ref double[, ,] twGroupTable,
            ref int ColGiven,
            ref int ColSolve,
            ref double DataSolve,
            ref double EpsCheck,
            ref double TW,
            ref string DebugMessage,
            ref double[, ,] Txy
        )
        {
            // TWeps 100 forces the first pass. MinEps 10000 lets the first computed error become
            // the best one.
            QuitLoop = 0;
            MinEpsTW = 0;
            MinEps = 10000;
            TWqp.OTL.TWeps = 100;

            xIter = 0;

            double HWtopChannel = 0;

            // The upper bound is the pond elevation, or the channel top when that is lower.
            // Example: pond 105 and top 104 give 104. A top of 0 counts as no top.
            HWtopChannel = Qp.Elev;
            if ((TWqp.mTopChn < Qp.Elev) && (TWqp.mTopChn != 0))
            {
                HWtopChannel = TWqp.mTopChn;
            }

            // TWlwr, TWupr and TWguess form the bracket that is refined after every pass for all
            // tailwater forms.
            TWupr = HWtopChannel;
            TWlwr = TWqp.mIE;
            TWguess = (TWlwr + TWupr) / 2;
            // This value is overwritten a few lines below by the midpoint Twtest, which equals the
            // initial TWguess.
            Qp.TW = TWqp.OTL.TW;

            double UpperLimit = 0;
            double LowerLimit = 0;
            double Twtest = 0;

            // A second bracket, UpperLimit/LowerLimit with midpoint Twtest, is halved once per
            // pass and used only for channel-type tailwater.
            UpperLimit = HWtopChannel;
            LowerLimit = TWqp.mIE;
            Twtest = (UpperLimit + LowerLimit) / 2;
            Qp.TW = Twtest;

            // Setting TWTolerance above TWepsMax, or QuitLoop to 2, is how the body forces an exit
            // regardless of the error.
            while ((Math.Abs(TWqp.OTL.TWeps) > TWTolerance) && TWTolerance <= TWqp.OTL.TWepsMax && QuitLoop != 2)

            {
                xIter = xIter + 1;

                // Outlet on/off flags follow the current flow direction before the flows are
                // recomputed.
                CheckValve(Qp, OutletX);

                ComputeAllCurves(
                    ref E,
                    ref S,
                    ref Qprecedence,
                    ref sCN,
                    ref D,
                    ref QC,
                    ref QCerr,
                    ref TWupr,
                    ref TWguess,
                    ref QEtw,
                    ref QEtwt,
                    ref Mesg,
                    ref QE,
                    ref End_Msg,
                    ref Txy,
                    ref tn,
                    ref XC,
                    ref YC,
                    ref USID,
                    ref Qerr,
                    ref Qoff,
                    ref HGLds,
                    ref CanDo,
                    ref FreeOut,
                    ref Qtolerance,
                    ref HWelv,
                    ref ErrQ,
                    ref sCNprev,
                    ref TWtmp,
                    ref ErrHW,
                    ref StrElev,
                    ref cQQtotal,
                    ref StructEps,
                    ref TWStatus,
                    ref HWStatus,
                    ref WSStatus,
                    ref TWtemp,
                    ref Extra_Msg,
                    ref strHW,
                    ref USidOrg,
                    ref OutletX,
                    ref Qp,
                    ref TWqp,
                    ref LockedEps,
                    ref LockedEpsQ
                    );

                if (TWqp.OTL.TWerr != -1)
                {
                    // Zero flow pins the tailwater to the channel invert. With TWeps and
                    // TWTolerance at 0 the loop test fails, so continue ends the loop. If this
                    // happens on the first pass, MinEps stays 10000 and the result falls back to
                    // mIE with error 0.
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

                    // The cast requires FormChan to implement IHHElement. The form type decides
                    // whether the tailwater comes from the group table or from GetTWElev.
                    DataType dataType = ((IHHElement)TWqp.OTL.FormChan).FormType;

                    if (dataType == DataType.Channel || dataType == DataType.FreeChannelStructure)
                    {
                        // Interpolates the group table at flow Qp.Q. DataSolve receives the
                        // ColSolve value for the ColGiven input and is compared with Twtest as a
                        // tailwater elevation.
                        Engine.Current.CalcTableData.InterpolateFromGroupTable(
                            ref CalcTblNum,
                            ref twGroupTable,
                            1,
                            ref ColGiven,
                            ref ColSolve,
                            ref Qp.Q,
                            ref DataSolve,
                            ref EpsCheck);

                        TWqp.mQchn = Qp.Q;

                        // Example: limits 100 and 104 give Twtest 102. If DataSolve is 102.6, the
                        // lower limit becomes 102 and the next Twtest is 103. The bracket halves
                        // on every pass whatever the size of the difference.
                        if (Twtest - DataSolve < 0)
                        {
                            LowerLimit = Twtest;
                        }
                        else
                        {
                            UpperLimit = Twtest;
                        }

                        Twtest = (UpperLimit + LowerLimit) / 2;
                        TWqp.mElev = Twtest;

                        TWqp.OTL.TW = TWqp.mElev;
                        TW = TWqp.OTL.TW;

                        // DataOK -1 after the interpolation is treated as a tailwater error, which
                        // sends this pass to the out-of-range test below.
                        if (Engine.Current.DataOK == -1)
                        {
                            TWqp.OTL.TWerr = -1;
                        }
                    }
                    else
                    {
                        // Other forms get the pond elevation in OTL.Elev. GetTWElev then works
                        // from the flow and writes the tailwater into Qp.TW.
                        TWqp.OTL.Elev = Qp.Elev;
                        GetTWElev(ref TWqp, ref Qp.Q, ref Qp.TW);
                    }
                }

                // When the tailwater errored and the pond, less TWeps and rounded to six decimals,
                // is still above Qp.TW, the flow is zeroed and the outfall is marked out of range.
                // Raising TWTolerance above TWepsMax ends the loop, and the post-loop test then
                // reports no convergence.
                if (TWqp.OTL.TWerr == -1 && Math.Round(Qp.Elev - Qp.TWeps, 6) > Qp.TW)
                {
                    Qp.Qflg = -2;
                    Qp.Q = 0;
                    TWqp.OTL.TWeps = 0;
                    TWTolerance = 1000 + TWqp.OTL.TWepsMax;
                    Engine.Current.Outfall.OutOfRange = 1;

                    continue;
                }

                TWqp.OTL.TWerr = 0;
                // A positive error means the guess is above the computed tailwater.
                TWqp.OTL.TWeps = TWguess - TWqp.OTL.TW;

                // Keeps the guess with the smallest error, which is reused when the iteration
                // limit is reached.
                if (Math.Abs(TWqp.OTL.TWeps) < MinEps)
                {
                    MinEpsTW = TWguess;
                    MinEps = Math.Abs(TWqp.OTL.TWeps);
                }

                // When both the guess and the computed tailwater are at or below the pond invert,
                // mElev is accepted and the curves are recomputed once so the flows match it.
                // MinEps 0 marks the result as exact.
                if (TWguess <= Qp.PondIE && TWqp.OTL.TW <= Qp.PondIE)
                {
                    TWqp.OTL.TWeps = 0;
                    TWqp.OTL.TW = TWqp.mElev;
                    TWguess = TWqp.OTL.TW;
                    Qp.TW = TWqp.OTL.TW;
                    CheckValve(ref Qp, ref OutletX);

                    ComputeAllCurves(
                        ref E,
                        ref S,
                        ref Qprecedence,
                        ref sCN,
                        ref D,
                        ref QC,
                        ref QCerr,
                        ref TWupr,
                        ref TWguess,
                        ref QEtw,
                        ref QEtwt,
                        ref Mesg,
                        ref QE,
                        ref End_Msg,
                        ref Txy,
                        ref tn,
                        ref XC,
                        ref YC,
                        ref USID,
                        ref Qerr,
                        ref Qoff,
                        ref HGLds,
                        ref CanDo,
                        ref FreeOut,
                        ref Qtolerance,
                        ref HWelv,
                        ref ErrQ,
                        ref sCNprev,
                        ref TWtmp,
                        ref ErrHW,
                        ref StrElev,
                        ref cQQtotal,
                        ref StructEps,
                        ref TWStatus,
                        ref HWStatus,
                        ref WSStatus,
                        ref TWtemp,
                        ref Extra_Msg,
                        ref strHW,
                        ref USidOrg,
                        ref OutletX,
                        ref Qp,
                        ref TWqp,
                        ref LockedEps,
                        ref LockedEpsQ
                        );

                    MinEps = 0;
                }
                else if (Math.Abs(TWqp.OTL.TWeps) > TWTolerance || TWqp.OTL.TW > Qp.Elev)
                {
                    // Also reached when the error is within tolerance but the computed tailwater
                    // is above the pond. A guess above the computed value lowers the upper bound;
                    // otherwise the lower bound rises. Both are capped at HWtopChannel.
                    if (TWqp.OTL.TWeps >= 0)
                    {
                        TWupr = TWguess;
                        if (TWupr > HWtopChannel)
                        {
                            TWupr = HWtopChannel;
                        }
                    }
                    else
                    {
                        TWlwr = TWguess;
                        if (TWlwr > HWtopChannel)
                        {
                            TWlwr = HWtopChannel;
                        }
                    }

                    // A computed tailwater inside the bracket becomes the next guess directly;
                    // otherwise the midpoint is used. Example: bracket 100–103 with computed 101.4
                    // gives 101.4, while computed 99 gives 101.5.
                    if (TWqp.OTL.TW >= TWlwr && TWqp.OTL.TW <= TWupr)
                    {
                        TWguess = TWqp.OTL.TW;
                    }
                    else
                    {
                        TWguess = (TWlwr + TWupr) / 2;
                    }

                    TWqp.OTL.TW = TWguess;
                    // TWeps 100 keeps the loop condition true whatever the error of this pass was.
                    TWqp.OTL.TWeps = 100;
                    Qp.TW = TWqp.OTL.TW;
                }

                // OutletX[S].Q holds Qp.Q only while OutletStatusExit runs and is restored
                // afterwards. With a single TW curve, a true result returns at once and skips the
                // result storage below.
                double qpQsav = OutletX[S].Q;
                OutletX[S].Q = Qp.Q;
                if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                {
                    return;
                }

                OutletX[S].Q = qpQsav;

                // At the limit, the first visit sets QuitLoop 1 and restarts from the best guess
                // with TWeps 100. Because xIter keeps growing, the next pass lands here again,
                // sets QuitLoop 2 and adopts MinEps as the tolerance, which ends the loop at the
                // best guess.
                if (xIter >= TWqp.OTL.TWepsiter)
                {
                    //don't exit yet, reverse convergence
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


            int TailWaterIndex = 0;

            // Fails when the tolerance ended above TWepsMax, either through the out-of-range path
            // or because the adopted MinEps is larger. It also fails when the tolerance equals
            // TWepsMax and the iteration limit was reached.
            if (TWTolerance > TWqp.OTL.TWepsMax || (TWTolerance == TWqp.OTL.TWepsMax && xIter >= TWqp.OTL.TWepsiter))
            {
                Qp.Mesg = "Could NOT converge on TW";

                FlagBadTW(ref E, ref QEtw, ref QE, ref QC, ref QCerr, ref Qerr, ref D, ref Mesg, ref TWqp, ref Qp);
                return;
            }

            // The top-of-bank check is skipped when mTopChn is 0.
            if (TWguess > TWqp.mTopChn && TWqp.mTopChn != 0)
            {
                Qp.Mesg = "TW above top of bank?";

                FlagBadTW(ref E, ref QEtw, ref QE, ref QC, ref QCerr, ref Qerr, ref D, ref Mesg, ref TWqp, ref Qp);
                return;
            }

            TWqp.OTL.TW = TWguess;

            // MinEps of 1000 or more means no pass produced a usable error, as on the zero-flow
            // exit, so the stored tailwater falls back to the channel invert with error 0.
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

            // Only the first nOutlets - TwHw outlets are scanned. Those with IDTWn 0 take the
            // tailwater error as their headwater error for event E.
            TailWaterIndex = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            for (int i = 1; i <= TailWaterIndex; i++)
            {
                if (OutletX[i].IDTWn == 0)
                {
                    ErrHW[i, E] = QEtwt[E];
                }
            }
        }


        /// <summary>
        /// Sets On_Renamed for outlets 1 to nOutlets - TwHw from Qp.Qreverse. With Qreverse -1,
        /// outlets marked Forward are switched off. Otherwise, outlets marked Reverse are switched
        /// off. Outlets with any other direction stay on in both cases.
        /// </summary>
        private void CheckValve(CalcOutletType Qp, CalcOutletType[] OutletX)
        {
            int S1 = 0;
            int X = 0;
            X = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            for (S1 = 1; S1 <= X; S1++)
            {
                if (Qp.Qreverse == -1)
                {
                    switch (OutletX[S1].FlowDir)
                    {
                        case OutletDirectionType.Forward:
                            OutletX[S1].On_Renamed = 0;
                            break;
                        case OutletDirectionType.Reverse:
                            OutletX[S1].On_Renamed = 1;
                            break;
                        default:
                            OutletX[S1].On_Renamed = 1;
                            break;
                    }
                }
                else
                {
                    switch (OutletX[S1].FlowDir)
                    {
                        case OutletDirectionType.Forward:
                            OutletX[S1].On_Renamed = 1;
                            break;
                        case OutletDirectionType.Reverse:
                            OutletX[S1].On_Renamed = 0;
                            break;
                        default:
                            OutletX[S1].On_Renamed = 1;
                            break;
                    }
                }
            }
        }

        //---------------------------------------------------------------------------------------
        // ' Check if we have a free outfall condition ( S2 ends at S1)
        // ' No outlets flow into the connection that is flowing out.
        //---------------------------------------------------------------------------------------

        private void CheckForFreeOutfall(
            ref int FreeOut,
            ref int Qflg,
            ref int CanDo,
            ref double HWelv,
            ref double qpQ,
            ref double qpTW,
            int S,
            ref CalcOutletType[] OutletX,
            ref int[,] USID)
        {
            // FreeOut is only ever set to -1 here and never reset, so the caller must pass 0 for a
            // free outfall to be recorded. ConvergeOnHW resets it to 0.
            int S1 = 0;
            int X = 0;

            // Qflg -2, the out-of-range flag set in ConvergeTw, takes the headwater as the
            // tailwater, sets CanDo -2 and leaves outlet S untouched.
            if (Qflg == -2)
            {
                HWelv = qpTW;
                CanDo = -2;
                return;
            }
            else
            {
                // Any listed outlet whose invert is below HWelv, or whose headwater changed since
                // the previous pass, rules out a free outfall. Example: HWelv 102 with listed
                // inverts 101.5 and 103 sets -1 because of the first. A row with no listed outlets
                // also sets -1.
                if (OutletX[S].IDwsn >= 1)
                {
                    X = 1;
                    for (X = 1; X <= OutletX[S].IDwsn; X++)
                    {
                        S1 = USID[S, X];
                        if (OutletX[S1].InvertElevation < HWelv || OutletX[S1].strHWelev != OutletX[S1].strHWelevPrev)
                        {
                            FreeOut = -1;
                        }
                    }
                }
                else
                {
                    FreeOut = -1;
                }
            }

            // The headwater and flow are stored on outlet S only when every listed outlet sits at
            // or above HWelv with an unchanged headwater.
            if (FreeOut == 0)
            {
                OutletX[S].strHWelev = HWelv;
                OutletX[S].Q = qpQ;
            }
        }

        //---------------------------------------------------------------
        //' S  is the connection being calculated...
        //' S1 is an upstream connection flowing into S (with HW of S = FrmHW( S1 ) )
        //---------------------------------------------------------------

        private void ConvergeOnHW(
            ref int CanDo,
            ref int FreeOut,
            ref double Qtolerance,
            ref double HWelv,
            int S,
            ref int E,
            ref string[,] End_Msg,
            ref double[, ,] Txy,
            ref int[] tn,
            ref double[] XC,
            ref double[] YC,
            ref int[,] USID,
            ref CalcDataType TWtemp,
            ref double[,] HGLds,
            ref double[,] ErrQ,
            ref CalcOutletType[] OutletX,
            ref CalcOutletType Qp,
            ref CalcDataType TWqp,
            ref double H_Lower,
            ref double H_Upper)
        {
            // Bisects HWelv inside H_Lower..H_Upper until Get_Q on outlet S returns the target
            // flow TWqp.OTL.Q. Both bounds are passed by ref, so the caller sees the narrowed
            // bracket. The elevation with the smallest flow error is returned in HWelv.
            double errElev = 0.0;
            int k = 0;
            double tmp3 = 0.0;
            double ErrQtmp = 0;
            double errorQHW = 0;
            double bailDiff = 0;
            int MaxIt = 0;
            double QHW = 0;
            double elevK = 0;
            // The loop requires CanDo 0 to run.
            CanDo = 0;
            FreeOut = 0;

            elevK = Qp.Elev;
            QHW = TWqp.OTL.Q;
            MaxIt = TWqp.OTL.TWepsiter;
            // The loop stops once the flow error is within Qtolerance. The looser qEpsMax only
            // decides whether a warning is written.
            bailDiff = Qtolerance;
            ErrQtmp = TWqp.OTL.qEpsMax;
            // The starting error, qEpsMax + 10, is positive, so the first pass takes the
            // lower-bound branch. That branch leaves H_Lower unchanged because HWelv equals it,
            // and the first trial is the midpoint.
            errorQHW = ErrQtmp + 10;
            tmp3 = 9999999;
            HWelv = H_Lower;
            double tmpKSmall = 0; // value used to bail out of routine

            // With zero target flow, the headwater is copied from outlet IDTWn and raised to the
            // invert of S if it is lower. Example: 99.5 against an invert of 100 gives 100.
            if (Math.Abs(QHW) <= 0.0001)
            {
                HWelv = OutletX[OutletX[S].IDTWn].strHWelev;
                if (HWelv < OutletX[S].InvertElevation)
                {
                    HWelv = OutletX[S].InvertElevation;
                }

                Qp.Qflg = 0;
            }
            else
            {
                k = 0;
                tmpKSmall = 999999;

                while (Math.Abs(errorQHW) > bailDiff && k < MaxIt && CanDo == 0)
                {
                    // A positive error means the computed flow is below the target, so the lower
                    // bound rises. This relies on flow increasing with headwater. Example: bounds
                    // 100 and 104 give trial 102; if flow is short, the next trial is 103.
                    if (errorQHW > 0)
                    {
                        H_Lower = HWelv;
                    }
                    else
                    {
                        H_Upper = HWelv;
                    }

                    HWelv = (H_Lower + H_Upper) / 2; // this is the (k) iteration value
                    // The step between the previous Qp.Elev and the new midpoint. On the first
                    // pass the comparison is with the original pond elevation. A step under
                    // 0.00001 means the bracket has collapsed.
                    tmpKSmall = Math.Round(Math.Abs(Qp.Elev - HWelv), 6);
                    Qp.Elev = HWelv;
                    // Get_Q overwrites Qp.Q. Qp.Elev is left at the last trial, not at the best
                    // elevation.
                    Get_Q(S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref TWtemp, ref Qp, ref OutletX, ref HGLds, 0);
                    errorQHW = QHW - Qp.Q;

                    // Keeps the smallest error so far, its elevation, and its size in ErrQ for
                    // this outlet and event.
                    if (Math.Abs(errorQHW) < Math.Abs(tmp3))
                    {
                        tmp3 = errorQHW;
                        errElev = HWelv;
                        ErrQ[S, E] = Math.Abs(tmp3);
                    }

                    k = k + 1;
                    // On the iteration limit or a collapsed bracket, k is pushed past MaxIt to
                    // leave the loop. A message naming the starting pond elevation is written when
                    // even the best error exceeds qEpsMax.
                    if ((k >= MaxIt) || (tmpKSmall < 0.00001))
                    {
                        k = MaxIt + 1;
                        if (Math.Abs(tmp3) <= ErrQtmp)
                        {
                            if (Math.Abs(tmp3) > ErrQ[S, E])
                            {
                                ErrQ[S, E] = Math.Abs(tmp3);
                            }
                        }
                        else
                        {
                            Qp.Mesg = "Could not converge at elevation =" + elevK;
                        }
                    }
                }
            }

            // An out-of-range flag or zero flow keeps HWelv as set above. Otherwise the best
            // elevation is returned, which can differ from the final Qp.Elev.
            if (Qp.Qflg != -2 && Math.Abs(QHW) > 0.0001)
            {
                HWelv = errElev; //HW elev found in iteration K.
            }
        }

        //----------------------------------------------------------------------
        //"DOES ALL THE  WORK TO CALCULATE THE FLOW.
        //" This is the Meat and Potatoes that does all the calcs.
        //--------------------------------------------------------------

        private void Get_Q(
            int S,
            ref int E,
            ref string[,] End_Msg,
            ref double[, ,] Txy,
            ref int[] tn,
            ref double[] XC,
            ref double[] YC,
            ref int[,] USID,
            ref CalcDataType TWtemp,
            ref CalcOutletType Qp,
            ref CalcOutletType[] OutletX,
            ref double[,] HGLds,
            int ClvtInletControl
            )
        {
            // Computes the flow through outlet S at Qp.Elev and Qp.TW by dispatching on the
            // outlet's type string. The result goes to Qp.Q and is copied to OutletX[S]. D stays 0
            // and is passed unchanged to CALC_CLVT.
            int D = 0;

            double riserDepthInitial = 0;
            double riserDepthRoutine = 0;
            double Q0 = 0;
            double Qsav = 0;
            double datumElevationSave = 0;

            string qpMesgTmp1 = null;

            // Initialize

            Q0 = 0;
            // Zeroing first means a type that never sets Q, such as FRMOTNULL, reports no flow.
            Qp.Q = Q0;
            Qp.S = S;

            string type = null;
            // Trimming and upper-casing make the type match case-insensitive.
            type = OutletX[Qp.S].sType.TrimX().ToUpperInvariant();
            // ClvtInletControl is passed by value, so this reset and any value CALC_CLVT writes
            // are lost when the method returns.
            ClvtInletControl = 0;

            switch (type)
            {
                case "FRMCULVERTARCH":
                case "FRMCULVERTELLIPSE":
                case "FRMOTCLVBX":
                case "FRMCULVERTBOX":
                case "FRMOTCLVCR":
                case "FRMCULVERTCIR":

                    CALC_CLVT(OutletX[S].sType.TrimX().ToUpperInvariant(), ref Qp, D, ref riserDepthRoutine, ref riserDepthInitial, 0, ref ClvtInletControl);
                    break;
                case "FRMOTSTAND":
                case "FRMOTINLBX":
                    RiserCalculator riserCalculator = new RiserCalculator();
                    // Each calculator returns the updated outlet record, which is assigned back to
                    // Qp.
                    Qp = riserCalculator.ComputeOutlet(ref Qp);
                    break;
                case "FRMOTORFAR":
                    OrificeCalculator orificeCalculator = null;
                    // The orifice orientation picks between the parallel and perpendicular
                    // calculators.
                    if (Qp.OrificeOrientation == OrificeOrentationType.Parallel)
                    {
                        orificeCalculator = new ParallelOrificeCalculator();
                    }
                    else
                    {
                        orificeCalculator = new PerpendicularOrificeCalculator();
                    }

                    Qp = orificeCalculator.ComputeOutlet(ref Qp);
                    break;
                case "FRMOTORFVC":
                    PerpendicularOrificeCalculator orificeCalculator2 = new PerpendicularOrificeCalculator();
                    Qp = orificeCalculator2.ComputeOutlet(ref Qp);
                    // A submerged result is kept as it is. An unsubmerged one is recomputed as a
                    // circular culvert with the datum at dsIE, and the smaller magnitude wins.
                    // Example: orifice 2.0 and culvert 2.5 keep 2.0.
                    if (!orificeCalculator2.IsUnsubmerged)
                    {
                        break;
                    }

                    datumElevationSave = Qp.DatumElevation;
                    Qp.DatumElevation = Qp.dsIE;
                    Qsav = Qp.Q;

                    CALC_CLVT("FRMOTCLVCR", ref Qp, D, ref riserDepthRoutine, ref riserDepthInitial, 0, ref ClvtInletControl);

                    // When the pond is exactly at the orifice top, the message reports half the
                    // diameter.
                    if (Qp.Elev == Qp.orTop)
                    {
                        qpMesgTmp1 = (Qp.Diam / 2).ToString();
                        Qp.Mesg = "H =" + qpMesgTmp1;
                    }

                    if (Math.Abs(Qp.Q) > Math.Abs(Qsav))
                    {
                        Qp.Q = Qsav;
                    }

                    // The datum is restored so the culvert check does not leak into later calls.
                    Qp.DatumElevation = datumElevationSave;
                    break;
                case "FRMOTWRVN":
                    VNotchWeirCalculator vNotchWeirCalculator = new VNotchWeirCalculator();
                    Qp = vNotchWeirCalculator.ComputeOutlet(ref Qp);
                    break;
                case "FRMOTWRVR":
                case "FRMOTWEIRRECT":
                    RectangularWeirCalculator w = new RectangularWeirCalculator();
                    Qp = w.ComputeOutlet(ref Qp);
                    break;
                case "FRMOTWRXY":
                    // XY weir and table types read their curve from Txy using the point count
                    // tn[S].
                    WeirXYFlowCalc(ref Qp, ref YC, ref XC, ref Txy, ref tn[S]);
                    break;
                case "FRMOTTBL":
                case "FRMOTVORTEXT":
                    TBLSqcalc(ref Qp, ref Txy, ref tn[S]);
                    break;
                case "FRMOTNULL":
                    break;
                // Set all flows to zero.
                default:
                    // Unknown types get Qflg -1, the no-data status, unlike FRMOTNULL, which
                    // leaves the flag alone.
                    Qp.Q = 0;
                    Qp.Qflg = -1; //set to no data status
                    break;
            }

            // Records the tailwater used as the downstream HGL of outlet S for event E.
            HGLds[S, E] = Qp.TW;

            OutletX[S].Q = Qp.Q;
            OutletX[S].Mesg = Qp.Mesg;

            // Riser Entrance headloss is for RENDATIA, not EGL
            if (type == "FRMOTCLVBX"
                || type == "FRMOTCLVCR"
                || type == "FRMCULVERTBOX"
                || type == "FRMCULVERTCIR"
                || type == "FRMCULVERTARCH"
                || type == "FRMCULVERTELLIPSE")
            {
                // For a culvert with a connected riser, the riser message is cut back to its
                // prefix, dropping anything after "Kev=". The first test does not match the comma
                // variant, which the second test handles.
                if (Qp.ConnectedRiserID > 0)
                {
                    if (OutletX[Qp.ConnectedRiserID].Mesg.IndexOf("FULLY CHARGED RISER: Kev=") > -1)
                    {
                        OutletX[Qp.ConnectedRiserID].Mesg = "FULLY CHARGED RISER: Kev=";
                    }
                    else if (OutletX[Qp.ConnectedRiserID].Mesg.IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") > -1)
                    {
                        OutletX[Qp.ConnectedRiserID].Mesg = "FULLY CHARGED RISER, DOWNSTREAM CONTROL: Kev=";
                    }
                }
            }

            // Under downstream precedence, a fully charged riser message sets the headwater of the
            // downstream outlet IDTWn to this pond elevation.
            if (Qp.IsPrecedenceDownStream)
            {
                if (Qp.Mesg.IndexOf("FULLY CHARGED RISER: Kev=") > -1)
                {
                    OutletX[OutletX[S].IDTWn].strHWelev = Qp.Elev;
                }
            }
        }

        #region Series Outlet Calculations

        /// <summary>
        /// Returns the default headwater for a series connection. In forward flow it is the lowest
        /// strHWelev among the nonzero entries of USID row S, capped at QpElev. In reverse flow it
        /// is the headwater of IDTWn, or QpElev when IDTWn is 0. Columns 1 to nOutlets - TwHw are
        /// scanned, not just IDwsn. Example: QpElev 105 with listed headwaters 103 and 104.5 gives
        /// 103.
        /// </summary>
        private double getSeriesConnectStrHWElev(ref double QpElev, ref CalcOutletType[] OutletX, ref int[,] USID, int S)
        {
            double strHWElevation = 0;
            int USstrctNo = 0;
            double cSideInvert = 0;
            int d = 0;
            int X = 0;
            X = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            //  -The default Tailwater for an interconnected outlet is the top of the step or wall that it is connected to.
            //  -On reverse flow, a default tailwater elevation computed as the lowest of the upstream connected outlets.
            //  -If the ToDefaultWhenInconnectType is true, then a default tailwater is used on interconnected connections.
            //    This is appropriate if all of the connections to the downstream outlet should be set to reverse flow.
            //  -If the ToDefaultWhenInconnectType is false, then the computed tailwater is just an estimate, and it will
            //    converge on reverse flow if all of the upstream ends are reverse flow.

            strHWElevation = QpElev;
            if (OutletX[S].Qreverse != -1)
            {
                d = 1;
                for (d = 1; d <= X; d++)
                {
                    USstrctNo = USID[S, d];

                    if (USstrctNo != 0)
                    {
                        if (OutletX[USstrctNo].strHWelev < strHWElevation)
                        {
                            strHWElevation = OutletX[USstrctNo].strHWelev;
                        }
                    }
                }
            }
            else if (OutletX[S].IDTWn != 0)
            {
                strHWElevation = OutletX[OutletX[S].IDTWn].strHWelev;
            }

            return strHWElevation;
        }

        /// <summary>
        /// Chooses where the series loop restarts. If the last entry A of row S has a nonzero last
        /// entry of its own, each nonzero entry of row S gets its min/max records cleared and its
        /// reverse-flow bracket reset to its Elev and TW. Trial2 is then set to 0 and USID[S, 1] is
        /// returned. Otherwise the result is 1.
        /// </summary>
        private int GetStartCount_S1(ref CalcOutletType[] OutletX, ref int[,] USID, int S, ref int Trial2)
        {
            int c = 0;
            c = 1;
            int A = 0;
            A = USID[S, OutletX[S].IDwsn];

            int B = 0;
            B = USID[A, OutletX[A].IDwsn];
            if (B != 0)
            {
                for (c = 1; c <= OutletX[S].IDwsn; c++)
                {
                    B = USID[S, c];

                    if (B != 0)
                    {
                        OutletX[B].strHWelevMinRec = 0;
                        OutletX[B].strHWelevMaxRec = 0;
                        OutletX[B].ReverseFlowLow = OutletX[B].Elev;
                        OutletX[B].ReverseFlowHigh = OutletX[B].TW;
                        Trial2 = 0;
                    }
                }

                c = USID[S, 1];
            }

            return c;
        }


        /// <summary>
        /// Does nothing when NotFlowPrecedence is set. Otherwise it always runs the upstream test
        /// and then the downstream test. Both share the record and peak variables, so the
        /// downstream test can also fire in the same call after the upstream one has changed S1.
        /// </summary>
        private void PrecedenceFlowControl(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal, ref double MaxQp, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets)
        {

            if (Engine.Current.Outfall.NotFlowPrecedence)
            {
                return;
            }

            PrecedenceFlowUpstreamControl(ref Qp, ref QTotal, ref QRecordTotal, ref QRecordQp, ref strElevRecord, ref MaxQtotal, ref MaxQp, ref Trial2, ref OutletX, ref TWqp, ref USID, S, ref S1, ref nOutlets);
            PrecedenceFlowDownStreamControl(ref Qp, ref QTotal, ref QRecordTotal, ref QRecordQp, ref strElevRecord, ref MaxQtotal, ref MaxQp, ref Trial2, ref OutletX, ref TWqp, ref USID, S, ref S1, ref nOutlets);

        }

        /// <summary>
        /// Switches connection S to upstream precedence when its own flow dwarfs the net total
        /// through it. The headwater is snapped to the controlling level, the flow is forced to the
        /// total, and the series loop restarts.
        /// </summary>
        private void PrecedenceFlowUpstreamControl(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal, ref double MaxQp, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets)
        {
            double HWtmp3 = 0;

            if (Engine.Current.Outfall.NotFlowPrecedence)
            {
                return;
            }

            // The current total, outlet flow and headwater are recorded on every call, whether or
            // not precedence is taken.
            QRecordTotal = QTotal;
            QRecordQp = Qp.Q;
            strElevRecord = Qp.strHWelev;

            // Running peaks are kept in absolute value and persist through the caller across
            // trials.
            if (MaxQtotal < Math.Abs(QTotal))
            {
                MaxQtotal = Math.Abs(QTotal);
            }

            if (MaxQp < Math.Abs(Qp.Q))
            {
                MaxQp = Math.Abs(Qp.Q);
            }

            // Requires at least two trials, no upstream precedence yet, and an outlet peak above
            // three times the total peak. Example: MaxQp 9 against MaxQtotal 2 passes because 9 >
            // 6.
            if (Trial2 > 1 && OutletX[S].IsPrecedenceUpStream == false && MaxQp > MaxQtotal * 3)
            {
                // connection object is flowing both ways.
                // Set this object to precedence up stream.
                // At this connecton, there is one or more downstream objects that is flowing in
                // the forward direction.
                if (Qp.Qreverse == 0)
                {
                    // The control level is the higher of the tailwater and the invert.
                    if (Qp.TW > Qp.InvertElevation)
                    {
                        HWtmp3 = Qp.TW;
                    }
                    else
                    {
                        HWtmp3 = Qp.InvertElevation;
                    }

                    // Snaps when the headwater is within 0.005 of the control level, or within
                    // 0.05 when the peak ratio exceeds 100. Example: TW 101.2, invert 100.8 and
                    // headwater 101.203 differ by 0.003, so the headwater snaps to 101.2.
                    if (Math.Abs(Qp.strHWelev - HWtmp3) < 0.005 || (Math.Abs(Qp.strHWelev - HWtmp3) < 0.05 && MaxQp > MaxQtotal * 100))
                    {
                        OutletX[S].IsPrecedenceUpStream = true;
                        Qp.IsPrecedenceUpStream = true;
                        Qp.strHWelev = HWtmp3;
                        OutletX[S].strHWelev = Qp.strHWelev;
                        TWqp.SeriesConverge = -1;

                        // Set the Flows
                        Qp.Q = QTotal;
                        // Outlet S carries the net total from here on.
                        OutletX[S].Q = QTotal;

                        // Restarts the series loop from the position chosen for row S.
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        return;
                    }
                }
                else if (Qp.Qreverse == -1 && Math.Abs(Qp.strHWelev - Qp.TW) < 0.005)
                {
                    // In reverse flow, only the tight 0.005 test against the tailwater applies.
                    OutletX[S].IsPrecedenceUpStream = true;
                    Qp.IsPrecedenceUpStream = true;
                    Qp.strHWelev = Qp.TW;
                    OutletX[S].strHWelev = Qp.TW;
                    TWqp.SeriesConverge = -1;

                    // Set the Flows
                    Qp.Q = QTotal;
                    OutletX[S].Q = QTotal;

                    S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                    return;
                }
            }
        }

        /// <summary>
        /// Switches connection S to downstream precedence when the net total dwarfs its own flow.
        /// The headwater is snapped to the pond or a nearby invert, and the series loop restarts.
        /// </summary>
        private void PrecedenceFlowDownStreamControl(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal, ref double MaxQp, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets)
        {

            if (Engine.Current.Outfall.NotFlowPrecedence)
            {
                return;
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

            // Requires at least two trials, no downstream precedence yet, and a total peak above
            // twice the outlet peak. Example: MaxQtotal 5 against MaxQp 2 passes because 5 > 4.
            if (Trial2 > 1 && OutletX[S].IsPrecedenceDownStream == false && MaxQtotal > (MaxQp * 2))
            {
                // If the outlet is flowing forward
                // Set this object to precedence Down stream.
                // At this connection, there is one or more upstream objects that is flowing in
                // the Reverse direction.
                if (Qp.Qreverse == 0)
                {
                    // The difference is rounded to six decimals before the 0.005 test. Example:
                    // pond 102.000 and headwater 101.997 snap the headwater to 102.
                    if (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 || (Math.Abs(Qp.Elev - Qp.strHWelev) < 0.05 && MaxQtotal > MaxQp * 100))
                    {
                        Qp.strHWelev = Qp.Elev;
                        OutletX[S].strHWelev = Qp.strHWelev;
                        OutletX[S].IsPrecedenceDownStream = true;
                        Qp.IsPrecedenceDownStream = true;

                        // If we want a tailwaterchange then use the following to trigger a re-convergence of HW and TW
                        TWqp.SeriesConverge = -1;

                        // Set the Flows
                        OutletX[S].Q = Qp.Q;
                        // Restarts the series loop from the position chosen for row S.
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        return;
                    }
                }
                else if (Qp.Qreverse == -1)
                {
                    // On reverse flow, downstream precedence is also taken when the pond is below
                    // the invert of the last upstream outlet in series (USID), or when the structure
                    // headwater sits at this outlet's invert. The headwater is snapped to that level.
                    if (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 || (Math.Abs(Qp.Elev - Qp.strHWelev) < 0.05 && MaxQtotal > MaxQp * 100))
                    {
                        OutletX[S].IsPrecedenceDownStream = true;
                        Qp.IsPrecedenceDownStream = true;
                        // Only Qp.strHWelev is snapped in this branch. OutletX[S].strHWelev is
                        // left as it was, unlike the forward branch.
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

                    // The flag was false on entry, so this is true only when one of the three
                    // tests above just set it.
                    if (OutletX[S].IsPrecedenceDownStream)
                    {
                        TWqp.SeriesConverge = -1;
                        OutletX[S].Q = Qp.Q;
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        return;
                    }
                }
            }
        }

        #endregion
    }
}
