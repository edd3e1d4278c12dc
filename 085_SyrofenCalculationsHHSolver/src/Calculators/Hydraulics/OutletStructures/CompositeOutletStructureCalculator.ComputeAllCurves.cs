/*
 * Finds each outlet structure's flow for one elevation step E at the pond level Qp.Elev.
 * Structures in series are solved by guessing a structure's headwater, computing the flow and the
 * headwater that flow implies, and narrowing a bisection bracket until outflow matches summed
 * upstream inflow. A window of structures, prevS to numOutlets, moves downstream through the
 * chain. Mismatches and out-of-range results restart the window from the first pair, and cycling
 * is damped by averaging or by widening the headwater tolerance. The outer loop at Label100 reruns
 * the series when a converged result still shows a headwater mismatch. State is shared through
 * OutletX (per-structure bounds, records and flows), Qp (the scratch structure handed to every
 * solver call), TWqp.OTL (tolerances and iteration limits) and Engine.Current.Outfall, and
 * afterward the error, flow and description tables are filled before the shared exit at Label8.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        #region Private Methods

        /// <summary>
        /// Iterates every outlet structure for one elevation step E until the headwater elevations
        /// and flows of series-connected structures agree within the tolerances in TWqp.OTL, then
        /// writes per-structure flow, error flag and message into QE, Qerr and Mesg, and the
        /// composite total into row nOutlets + 1 of QC, QCerr and D. Qp.TW and Qp.Elev are restored
        /// at exit whichever path is taken.
        /// </summary>
        private void ComputeAllCurves(ref int E, ref int S, ref double Qprecedence, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref double TWupr, ref double TWguess, ref double[] QEtw, ref double[] QEtwt, ref string[,] Mesg, ref double[,] QE, ref string[,] End_Msg, ref double[,,] Txy, ref int[] tn, ref double[] XC, ref double[] YC, ref int[,] USID, ref int[,] Qerr, ref int[,] Qoff, ref double[,] HGLds, ref int CanDo, ref int FreeOut, ref double Qtolerance, ref double HWelv, ref double[,] ErrQ, ref int sCNprev, ref double TWtmp, ref double[,] ErrHW, ref double[] StrElev, ref double[] cQQtotal, ref double[,] StructEps, ref string TWStatus, ref string HWStatus, ref string WSStatus, ref CalcDataType TWtemp,
            ref int[] Extra_Msg, ref double[,] strHW, ref int[] USidOrg, ref CalcOutletType[] OutletX, ref CalcOutletType Qp, ref CalcDataType TWqp,
            ref int LockedEps, ref int LockedEpsQ)

        {
            Boolean skipTestForEpsQFlipFlop = false;
            double botHW = 0, topHW = 0, maxErrEval = 0;
            string posOut = null, nameMe = null;
            // iEps and jStruct walk the StructEps history of per-structure imbalances, while iEpsQ
            // walks the LockedEpsQ-long histories cQQtotal and strHWelevAry.
            int iStruct = 0, jStruct = 0, iEps = 0, iEpsQ = 0, sumQ = 0;
            int numTimesFlipFloping = 0;
            double maxErr = 0;
            int caughtState = 0;
            int S2 = 0, dSN = 0;
            double Qdsn = 0, QinContrib = 0;
            double TempQ = 0, nextHWelev = 0;
            double QrvsHWe_Unsigned = 0, QrevLo = 0;
            int ic = 0, jc = 0, nHchngGT = 0;
            double QinErr = 0, avgElev = 0;
            int simpleReverse = 0, entranceHgt = 0;
            double indvQ = 0;
            string outletUP = null;
            double HWlimit = 0, HWulimit = 0, saveTempElev = 0;
            Boolean breakout = false;
            double bestBLow = 0, bestBHi = 0, bestBMiddle = 0, tstVel = 0;
            // FlipsFlopCnt, lastS and prevLastS drive the flip-flop detector: they count how many
            // times in a row the same structure ends a computation, and StrElev stores that
            // structure's headwater at each of those visits.
            int FlipsFlopCnt = 0, lastS = 0, prevLastS = 0, isave = 0, maxWarnings = 0;
            // kount counts returns to the same window start, qIterCount the mass-balance retries
            // handed to CheckCaughtQ, and numTimesPaqHvac the outer restarts through Label100.
            int numTimesPaqHvac = 0, qIterCount = 0, SaveSN = 0, numOutlets = 0, prevS = 0;
            double saveHWelev = 0;
            int nWarnCnt = 0, kount = 0;
            double minHWErr = 0, saveMinHWErr = 0;
            // eps_HW is the headwater tolerance used for acceptance, HWepsCurrent the one used by
            // the relaxation and final mismatch tests, and HWepsMax the ceiling that widening by
            // HWepsIncrement works toward.
            double HWepsIncrement = 0, HWepsCurrent = 0, HWepsMax = 0, eps_HW = 0, eps_Q = 0;
            // seriesPass counts fully balanced sweeps over the chain; seriesIter counts
            // unconverged iterations on the current window and is reset to 0 whenever the window
            // moves on.
            int seriesPass = 0, seriesIter = 0;
            // Sized LockedEpsQ + 2 so that indices 1 through LockedEpsQ, used as a newest-first
            // history of the last structure's headwater, are all in range.
            double[] strHWelevAry = new double[LockedEpsQ + 2];
            int numOutStrucs = 0;
            // TWadjust, saveHWb and saveHWe hold the midpoint and the two ends of the TW-adjust
            // bisection. useTWadjust switches that fallback on, and boundsSaved makes the first
            // bracket be stored only once per call.
            double TWadjust = 0, saveHWb = 0, saveHWe = 0;
            Boolean useTWadjust = false, boundsSaved = false;
            // minPosHWErr and maxNegHWErr are the smallest positive bisection error and the
            // negative error nearest zero seen so far, and hiBoundElev and loBoundElev are the
            // headwaters that produced them.
            double minPosHWErr = 0, maxNegHWErr = 0, hiBoundElev = 0, loBoundElev = 0;
            int prevE = 0, prevEsave = 0, nNofsGT = 0, whltry = 0;
            double QiterErr = 0, QiterBase = 0;
            Boolean raisingMinHWelev = false;
            // Running bounds on flow, headwater and orifice, handed by reference to PrecedenceFlow
            // and PrecedenceFlowControl and reset only once, before the outer loop.
            double Qomin = 0, Qomax = 0, HWomin = 0, HWomax = 0, orfice = 0;
            Boolean haveStatusReverse = false;
            int nWarned = 0, noConvergeCount = 0;
            double breakoutOfOutlet = 0;
            Boolean lockLevel = false;
            double lastQcurve = 0;
            Boolean treatAsTailwater = false;
            double minIDtwElev = 0, savedElev = 0;
            int usMinusDS = 0;
            // hgtPrevAd is the step from the current headwater to the bisection midpoint; QrvsHWe
            // and reverseHWErr are computed-minus-assumed headwater errors for the culvert branch
            // and the general solver branch.
            double hgtPrevAd = 0, saveQreverseElev = 0, QrvsHWe = 0, saveReverseElev = 0, reverseHWErr = 0;

            // Fills the headwater history with a -99999 sentinel, so no real elevation matches an
            // unused slot.
            for (iEpsQ = 1; iEpsQ <= LockedEpsQ; iEpsQ++)
            {
                strHWelevAry[iEpsQ] = -99999.0;
            }
            // Qtolerance is a ref parameter, so the flow tolerance chosen here is also seen by the
            // caller and by ConvergeOnHW, which receives it by reference.
            Qtolerance = TWqp.OTL.qEpsMin;
            // A zero tolerance from input would make the equality tests unreachable, so 0.001 is
            // used instead.
            if (Qtolerance == 0) Qtolerance = 0.001;
            // eps_Q, taken from qEpsMax, is used only when a stalled sweep is accepted: the
            // largest structure imbalance must then lie within it.
            eps_Q = TWqp.OTL.qEpsMax;
            // eps_HW is the headwater acceptance tolerance. It may later be widened in steps,
            // loosened from the best error found, or changed by CheckCaughtQ, which receives it by
            // reference.
            eps_HW = TWqp.OTL.HWepsMin;
            if (eps_HW == 0) eps_HW = 0.001;
            HWepsMax = TWqp.OTL.HWepsMax;
            // HWepsCurrent starts at the minimum tolerance and is only raised afterward; each new
            // window start lifts it back to eps_HW if eps_HW has grown past it.
            HWepsCurrent = eps_HW;
            // The headwater tolerance can widen in five equal steps from HWepsMin to HWepsMax. For
            // example, 0.01 to 0.06 gives steps of 0.01.
            HWepsIncrement = (TWqp.OTL.HWepsMax - TWqp.OTL.HWepsMin) / 5;

            // OutletIteration, OutletQTol and OutletHWTol are class members set from the iteration
            // limit and the starting tolerances, after any zero flow or headwater tolerance has
            // been replaced by 0.001.
            OutletIteration = TWqp.OTL.TWepsiter;
            OutletQTol = Qtolerance;
            OutletHWTol = eps_HW;
            // Both best-error trackers start at 9.999999e6, so the first real headwater error is
            // always smaller and gets recorded.
            saveMinHWErr = 9.999999e6;
            minHWErr = 9.999999e6;
            kount = 0;
            nWarnCnt = 0;
            // saveHWelev keeps the pond level for the whole call: it is copied back into Qp.Elev
            // before each structure, serves as the upper bisection bound of a head structure, and
            // is put back at Label8.
            saveHWelev = Qp.Elev;
            // The downstream RENDATIA is kept here because Qp.TW is overwritten per structure.
            TWtmp = Qp.TW;  // save RENDATIA downstream; restored before exiting

            // A tailwater above the pond level means the whole system runs in reverse (-1).
            // Otherwise the flow is forward (0).
            if (Qp.Elev >= Qp.TW)
            {
                Qp.Qreverse = 0;
            }
            else
            {
                Qp.Qreverse = -1;
            }
            // MasterQreverse is the system-wide direction. Each structure's Qp.Qreverse and
            // OutletX[S].Qreverse are reset to it before that structure is computed, since
            // Qp.Qreverse can differ locally afterward.
            MasterQreverse = Qp.Qreverse;

            // prevS is the first structure of the active window and numOutlets its last; without
            // backwater the window spans every outlet at once.
            prevS = 1;
            numOutlets = Engine.Current.Outfall.nOutlets;
            // With backwater enabled the series window starts at the first pair, structures 1 and
            // 2.
            if (TWqp.OTL.TWbackwater == -1)
            {
                numOutlets = 2;
            }
            // SaveSN remembers the window start of the previous series iteration. SeriesConverge
            // is -1 for not converged and 0 for converged, and it starts at -1 so the series loop
            // is entered.
            SaveSN = 0;
            seriesPass = 0;
            seriesIter = 0;
            TWqp.SeriesConverge = -1;

            if (TWqp.OTL.TWbackwater == -1)
            {
                // Only with backwater is the tailwater seeded; SeedTW receives OutletX, TWqp, Qp
                // and USID by reference before any structure is computed.
                SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
            }

            qIterCount = 0;
            // Slot 0 of OutletX is reached whenever an IDTWn or USID entry is 0, so its flow is
            // zeroed for any inflow sum or lookup that lands on it.
            OutletX[0].Q = 0.0;

            // Structures counted as TwHw are excluded from the iterated set.
            numOutStrucs = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            // Determine if an outlet is flow precedence.
            Engine.Current.Outfall.NotFlowPrecedence = NotFlowPrecedence(ref OutletX, ref USID);


            // Per-structure iteration state is reset before the first pass. Closed structures are
            // handed to CloseValve with the system direction here, before the series loop starts.
            for (S = 1; S <= numOutStrucs; S++)
            {
                // A closed structure has its valve closed in the direction of the system flow.
                if (OutletX[S].On_Renamed == 0)
                {
                    if (MasterQreverse == -1)
                    {
                        CloseValve(-1, ref Qp, ref OutletX, S, ref E, ref Mesg, ref USID);
                    }
                    else
                    {
                        CloseValve(0, ref Qp, ref OutletX, S, ref E, ref Mesg, ref USID);
                    }
                }
                if (E == 1)
                {
                    // The minimum headwater record survives between elevation steps and is cleared
                    // only on the first step, while the maximum record below is cleared on every
                    // step.
                    OutletX[S].strHWelevMinRec = 0;
                }

                OutletX[S].strHWelevMaxRec = 0;
                // Reverse-flow bracketing starts with the interval between the pond and the
                // tailwater.
                OutletX[S].ReverseFlowLow = Qp.Elev;
                OutletX[S].ReverseFlowHigh = Qp.TW;
                OutletX[S].RiserEntranceHeadLoss = 0;
                OutletX[S].RiserEntranceVelocity = 0;
                OutletX[S].Mesg = "";

                // Precedence flags are cleared for each step; the imbalance check after a balanced
                // sweep exempts structures that carry either flag.
                OutletX[S].IsPrecedenceDownStream = false;
                OutletX[S].IsPrecedenceUpStream = false;
            }

            // The TW-adjust fallback is off and its bounds unset at the start of every call.
            TWadjust = 0;
            saveHWb = 0;
            saveHWe = 0;
            useTWadjust = false;
            boundsSaved = false;

            // Starting the error records at plus and minus 9.999999e6 lets the first positive and
            // first negative bisection errors replace them.
            minPosHWErr = 9.999999e6;
            maxNegHWErr = -9.999999e6;
            hiBoundElev = 0;
            loBoundElev = 0;

            // prevE and prevEsave start at 1; prevEsave is passed to CheckCaughtQ and prevE gates
            // the non-convergence handler in the series loop.
            prevE = 1;
            prevEsave = 1;
            numTimesPaqHvac = 0;

            // Qp.Qprev is cleared on the first elevation step only. Label8 stores the final flow
            // in it, and the flow fallback after the loops can reuse it on the next step.
            if (E == 1)
            {
                Qp.Qprev = 0;
            }

            IsUserDefinedTable = false;

            // nNofsGT records which side of the inflow the last flow fell on: 0 before any
            // comparison, 1 for short and 2 for at or above. whltry counts extra mass-balance
            // passes forced after a converged state.
            nNofsGT = 0;
            whltry = 0;

            // QiterErr is the relative flow error, and QiterBase the larger of outflow and inflow
            // magnitude that scales it.
            QiterErr = 0;
            QiterBase = 0;
            // raisingMinHWelev makes bisection accept a collapsed bracket in two stages: the first
            // collapse sets it and runs one more pass, and the second takes the midpoint.
            raisingMinHWelev = false;

            // The precedence bounds start at 999999 (HWomax and orfice at -999999), so the first
            // real value replaces them.
            Qomin = 999999;
            Qomax = 999999;
            HWomin = 999999;

            HWomax = -999999;
            orfice = -999999;

            haveStatusReverse = false;

        Label100:
            while (true)
            {
                // These counters reset on every entry to Label100, including restarts after
                // flip-flop damping or after a converged result was rejected.
                nWarned = 0;
                noConvergeCount = 0;
                // 999999 cannot equal a rounded elevation gap, so the first below-invert visit
                // after a restart never counts as a repeat.
                breakoutOfOutlet = 999999;

                maxWarnings = 2;
                // maxWarnings + 2 slots, so indices 1 through maxWarnings + 1 are usable.
                WarnMsg = new string[maxWarnings + 1 + 1];

                lockLevel = false;

                // lastQcurve starts far above any flow, so the reverse bracket of the general
                // solver treats the flow as not short of inflow until flow control has recorded a
                // real value.
                lastQcurve = 9.999999e6;

                // Clears the flip-flop elevation history. It needs TWepsiter + 10 slots, since
                // FlipsFlopCnt can reach TWepsiter + 1.
                for (isave = 1; isave <= TWqp.OTL.TWepsiter + 10; isave++)
                {
                    StrElev[isave] = -9.9999999e7;
                }

                // lastS and prevLastS restart at 0, so the first structure computed after a
                // restart cannot match and start a flip-flop run.
                lastS = 0;
                prevLastS = 0;
                FlipsFlopCnt = 0;

                treatAsTailwater = false;
                saveQreverseElev = 0;

                // The series loop runs until the window converges, a pass or iteration limit is
                // hit, or CanDo reports out of range (-2).
                while (TWqp.SeriesConverge == -1 && seriesPass <= TWqp.OTL.TWepsiter && seriesIter <= TWqp.OTL.TWepsiter && CanDo != -2)
                {
                    // After TWepsiter tries on one structure with no success, move to the next
                    // one.
                    if (seriesIter == TWqp.OTL.TWepsiter && S < numOutStrucs)
                    {
                        seriesIter = 0;
                        S = S + 1;
                    }

                    // CanDo is reset on each pass, so a -1 from a restart does not carry over;
                    // only -2 ends the loop through its condition. SeriesConverge starts each pass
                    // at 0, and any step that needs another pass sets it back to -1.
                    CanDo = 0;
                    TWqp.SeriesConverge = 0;

                    // Returning to the same starting structure counts as one more convergence
                    // attempt. The flow history is reset to distinct descending sentinels so no
                    // false repeat is found.
                    if (prevS == SaveSN)
                    {
                        kount = kount + 1;

                        cQQtotal[1] = -99999.0;

                        for (iEpsQ = 2; iEpsQ <= LockedEpsQ; iEpsQ++)
                        {
                            // For example, with LockedEpsQ of 4 the history becomes -99999,
                            // -100000, -100001 and -100002.
                            cQQtotal[iEpsQ] = cQQtotal[iEpsQ - 1] - 1;
                        }

                        // With a single tailwater curve, OutletStatusExit decides whether to stop
                        // now; the method then returns at once, without the exit steps at Label8.
                        if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                        {
                            return;
                        }

                        // tstVel holds the previous headwater change of the window's last
                        // structure for the oscillation test, so a new window start forgets it.
                        tstVel = 0;

                        if (HWepsCurrent < eps_HW)
                        {
                            HWepsCurrent = eps_HW;
                        }

                        // The best-state record of the window's last structure is cleared for the
                        // new start; the convergence check refills it whenever a smaller error is
                        // seen.
                        OutletX[numOutlets].HWminVal = 0;
                        OutletX[numOutlets].HWminQ = 0;
                        OutletX[numOutlets].Mesg = "";
                        OutletX[numOutlets].HWerr = 0;

                        // The best bisection bounds start from the current ones, so the fallback
                        // has a bracket even if no smaller error is found.
                        bestBLow = OutletX[numOutlets].bLow;
                        bestBHi = OutletX[numOutlets].bHi;
                        bestBMiddle = OutletX[numOutlets].bMiddle;

                        // The first bisection bounds are kept for the TW-adjust fallback, which
                        // bisects between them.
                        if (!boundsSaved)
                        {
                            loBoundElev = bestBLow;
                            hiBoundElev = bestBHi;
                            boundsSaved = true;
                        }

                        if (useTWadjust)
                        {
                            saveHWe = loBoundElev;
                            saveHWb = hiBoundElev;
                            TWadjust = (loBoundElev + hiBoundElev) / 2;
                        }
                    }

                    // Iteration budget exhausted: HWepsiter for flow-precedence systems, a fixed
                    // 2000 otherwise.
                    if (
                        (kount >= TWqp.OTL.HWepsiter || seriesPass >= TWqp.OTL.HWepsiter) && !Engine.Current.Outfall.NotFlowPrecedence ||
                        (kount >= 2000 || seriesPass >= TWqp.OTL.HWepsiter) && Engine.Current.Outfall.NotFlowPrecedence
                        )
                    {
                        if (prevE != 1)
                        {
                            noConvergeCount = noConvergeCount + 1;
                            if (noConvergeCount > TWqp.OTL.HWepsiter)
                            {
                                break;
                            }
                            useTWadjust = false;

                            // When the best error lies between the current and maximum tolerance,
                            // the tolerance is relaxed just past that error and the best bounds
                            // are retried.
                            if (Math.Abs(minHWErr) > HWepsCurrent && Math.Abs(minHWErr) <= HWepsMax)
                            {
                                // For example, a best error of -0.03 with HWepsCurrent 0.01 and
                                // HWepsMax 0.05 raises HWepsCurrent to 0.0301.
                                HWepsCurrent = Math.Abs(minHWErr) + 0.0001;
                                TWqp.SeriesConverge = -1;
                                kount = 0;
                                minHWErr = 9.999999e6;
                                OutletX[numOutlets].bLow = bestBLow;
                                OutletX[numOutlets].bHi = bestBHi;
                                OutletX[numOutlets].bMiddle = bestBMiddle;
                            }
                            else if (Math.Abs(saveMinHWErr) <= HWepsMax || Math.Abs(minHWErr) <= HWepsMax)
                            {
                                if (Math.Abs(minHWErr) < Math.Abs(saveMinHWErr))
                                {
                                    saveMinHWErr = minHWErr;
                                }

                                // reset the converge count for one more try at the iteration
                                kount = 0;
                                // Loosens the tolerance 1.5 above the best positive error, so the
                                // next attempt accepts the best state found.
                                if (saveMinHWErr > 0) eps_HW = Math.Abs(saveMinHWErr) + 1.5;
                                TWqp.SeriesConverge = -1;
                                // The best recorded state of the last structure becomes its
                                // current headwater and flow, and is written to this step's flow,
                                // message and error tables.
                                OutletX[numOutlets].strHWelev = OutletX[numOutlets].HWminVal;
                                OutletX[numOutlets].Q = OutletX[numOutlets].HWminQ;
                                Qp.Q = OutletX[numOutlets].HWminQ;
                                Qp.Qflg = OutletX[numOutlets].HWerr;
                                QE[numOutlets, E] = OutletX[numOutlets].HWminQ;
                                Mesg[numOutlets, E] = OutletX[numOutlets].Mesg;
                                Qerr[numOutlets, E] = OutletX[numOutlets].HWerr;

                                // update the structures
                                if (numOutlets < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                                {
                                    // If more structures follow, the window moves down one and the
                                    // headwater history is refilled with its sentinel for the new
                                    // pair.
                                    prevS = prevS + 1;
                                    numOutlets = prevS + 1;
                                    TWqp.SeriesConverge = -1;
                                    for (iEpsQ = 1; iEpsQ <= LockedEpsQ; iEpsQ++)
                                    {
                                        strHWelevAry[iEpsQ] = -99999.0;
                                    }
                                }
                            }
                            else
                            {
                                // No usable error within HWepsMax: pushing seriesPass to 1000 ends
                                // the loop.
                                seriesPass = 1000;
                            }
                        }
                    }
                    else
                    {
                        // breakout turns true only when the window's last structure is accepted,
                        // which enables the oscillation damping and best-state record in the
                        // convergence check.
                        breakout = false;
                        // Jumps into the per-structure loop at its bounds test, starting at the
                        // window's first structure.
                        S = prevS;
                        goto Label195;

                    Label180:
                        OutletX[S].Qprev = OutletX[S].Q;

                        // With backwater, a closed structure in the window is skipped or the
                        // window advances. An open one with no series links still goes through
                        // computation.
                        if (OutletX[S].On_Renamed == 0 || OutletX[prevS].On_Renamed == 0 || OutletX[numOutlets].On_Renamed == 0)
                        {
                            if (TWqp.OTL.TWbackwater == -1)
                            {
                                if (OutletX[S].On_Renamed == 1 && (OutletX[S].IDwsn == 0 || OutletX[S].IDTWn == 0))
                                {
                                    goto OnValveOpen;
                                }

                                // A closed window start is stepped over, and the next structure is
                                // tested again at Label180.
                                if (S == prevS && S < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                                {
                                    S = S + 1;
                                    goto Label180;
                                }

                                // Otherwise the window moves down one structure, and continue
                                // returns to the series loop test.
                                if (numOutlets < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                                {
                                    prevS = prevS + 1;
                                    numOutlets = prevS + 1;
                                    TWqp.SeriesConverge = -1;
                                    continue;
                                }

                                // At the end of the chain there is nothing left to move to, so the
                                // window is marked converged.
                                TWqp.SeriesConverge = 0;
                                continue;
                            }

                            // Without backwater a closed structure is skipped through Label200.
                            if (OutletX[S].On_Renamed == 0) goto Label200;
                        }

                    OnValveOpen:

                        ErrQ[S, E] = 0;
                        Qp.Qreverse = MasterQreverse;
                        OutletX[S].Qreverse = MasterQreverse;

                        // Recording the window start lets the next series iteration tell whether
                        // it is working on the same window again.
                        SaveSN = prevS;
                        // Tailwater and pond are restored to their saved values, since a previous
                        // structure may have replaced them in Qp.
                        Qp.TW = TWtmp;
                        Qp.Elev = saveHWelev;
                        QinContrib = 0;

                        // Summed inflow from upstream structures. Entries with a negative error
                        // flag are left out.
                        for (S2 = 1; S2 <= OutletX[S].IDwsn; S2++)
                        {
                            dSN = OutletX[USID[S, S2]].Qflg;
                            Qdsn = OutletX[USID[S, S2]].Q;
                            // For example, upstream flows of 3 and 5 with flags 0 and -1 give an
                            // inflow of 3.
                            if (dSN >= 0)
                            {
                                QinContrib = QinContrib + Qdsn;
                            }
                        }

                        // DROP, BIF and QWWET types are not computed here.
                        if (OutletX[S].fType != DataType.DROP &&
                            OutletX[S].fType != DataType.BIF &&
                            OutletX[S].fType != DataType.QWWET)
                        {
                            // GetOutlet receives Qp, TWqp, OutletX, S and E by reference. Qp's
                            // extra message is read right after it and then cleared, so the value
                            // stored belongs to structure S alone.
                            GetOutlet(ref Qp, ref TWqp, ref OutletX, S, ref E);

                            Extra_Msg[S] = Qp.ExtraMSG;
                            Qp.ExtraMSG = 0;

                            // Flow and error flag are cleared so nothing left from the previous
                            // structure is read as this one's result.
                            Qp.Qflg = 0;
                            Qp.Q = 0;

                            // TWtemp is refreshed from TWqp.Clone() for each structure and is
                            // passed to the solvers alongside TWqp.
                            TWtemp = TWqp.Clone();

                            // With no backwater the structure is rated independently against the
                            // fixed tailwater.
                            if (TWqp.OTL.TWbackwater == 0)
                            {
                                ComputeOneStructure(S, ref E, ref TWupr, ref TWguess, ref D, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref TWtemp, ref HGLds, ref OutletX, ref Qp, ref TWqp);
                            }
                            else
                            {
                                // contribute starts at 0 and becomes -1 at Label170 when the
                                // structure finishes without an error flag.
                                OutletX[S].contribute = 0;

                                if (OutletX[S].IDTWn != 0)
                                {
                                    // A structure that discharges into another sees that
                                    // structure's current headwater as its tailwater.
                                    Qp.TW = OutletX[OutletX[S].IDTWn].strHWelev;

                                    if (useTWadjust)
                                    {
                                        // While the TW-adjust fallback is on, its bisected value
                                        // replaces that tailwater.
                                        Qp.TW = TWadjust;
                                    }
                                }
                                treatAsTailwater = false;

                                // When the tailwater sits at or below the invert of the receiving
                                // structure, and that invert is at or above the true tailwater,
                                // the receiving structure acts as plain tailwater.
                                if (OutletX[S].IDTWn != 0 && Qp.TW <= OutletX[OutletX[S].IDTWn].InvertElevation && OutletX[OutletX[S].IDTWn].InvertElevation >= TWtmp)
                                {
                                    treatAsTailwater = true;
                                }

                                // In reverse flow, a tailwater below this structure's minimum
                                // headwater means no flow.
                                if (MasterQreverse == -1 && (Qp.TW <= OutletX[S].strHWelevMin || treatAsTailwater))
                                {
                                    // The headwater is set to the tailwater, the flow to zero, and
                                    // the rest of this structure's work is skipped.
                                    OutletX[S].strHWelev = Qp.TW;
                                    Qp.Q = 0.0;
                                    OutletX[S].Q = Qp.Q;
                                    Mesg[S, E] = "REVERSE: TW below an invert; no flow.";

                                    goto Label200;
                                }

                                treatAsTailwater = false;

                                if (OutletX[S].IDwsn != 0)
                                {
                                    // 999999 lets the first feeding invert found replace it.
                                    minIDtwElev = 999999.0;

                                    // Finds the lowest invert among structures discharging into
                                    // this one. A pond below it cannot reach them.
                                    for (var iIDtwn = 1; iIDtwn <= numOutStrucs; iIDtwn++)
                                    {
                                        if (OutletX[iIDtwn].IDTWn == S && OutletX[iIDtwn].InvertElevation < minIDtwElev)
                                        {
                                            minIDtwElev = OutletX[iIDtwn].InvertElevation;
                                        }
                                    }

                                    // For example, feeding inverts of 101.5 and 102.0 give 101.5,
                                    // and a pond at 101.2 marks this structure as tailwater.
                                    if (Qp.Elev <= minIDtwElev)
                                    {
                                        treatAsTailwater = true;
                                    }
                                }

                                // In forward flow the structure passes nothing when the pond is at
                                // or below its minimum headwater or its invert, or when it acts as
                                // tailwater.
                                if (MasterQreverse == 0 && (Qp.Elev <= OutletX[S].strHWelevMin || treatAsTailwater || Qp.Elev <= Qp.InvertElevation))
                                {
                                    // lowest low check
                                    if (breakoutOfOutlet == Math.Round(Qp.Elev - OutletX[S].strHWelevMin, 6))
                                    {
                                        nWarned = nWarned + 1;
                                    }

                                    if (nWarned > TWqp.OTL.TWepsiter)
                                    {
                                        Mesg[S, E] = "WS below an invert; no flow.";
                                        // break leaves the whole series loop, not just this
                                        // structure.
                                        break;
                                    }

                                    breakoutOfOutlet = Math.Round(Qp.Elev - OutletX[S].strHWelevMin, 6);

                                    // When Qp carries the upstream precedence flag, the structure
                                    // takes Qp's headwater and passes its whole inflow instead of
                                    // zero.
                                    if (Qp.IsPrecedenceUpStream)
                                    {
                                        OutletX[S].strHWelev = Qp.strHWelev;
                                        Qp.Q = QinContrib;
                                        OutletX[S].Q = Qp.Q;
                                        Mesg[S, E] = "FLOW PRECEDENCE SET TO UPSTREAM CONTROLLING STRUCTURE";
                                        goto Label200;
                                    }

                                    // Otherwise the headwater rests at the minimum and the flow is
                                    // zero.
                                    OutletX[S].strHWelev = OutletX[S].strHWelevMin;
                                    Qp.Q = 0.0;
                                    OutletX[S].Q = Qp.Q;
                                    Mesg[S, E] = "WS below an invert; no flow.";

                                    goto Label200;
                                }

                                // Head structure of the chain: it is computed directly from the
                                // pond level.
                                if (
                                        (USID[S, 1] == 0 && Engine.Current.Outfall.NotFlowPrecedence) ||
                                        ((USID[S, 1] == 0 || S == prevS) && !Engine.Current.Outfall.NotFlowPrecedence)
                                    )
                                {
                                    // A window start that has upstream links uses its own
                                    // headwater as its pond instead of the real pond.
                                    if (USID[S, 1] != 0)
                                    {
                                        Qp.Elev = OutletX[S].strHWelev;
                                    }

                                    // A level difference against the flow direction, or no head
                                    // with inflow present, means the state is inconsistent. The
                                    // minimum headwater is raised, and the series restarts from
                                    // the first pair.
                                    if ((Qp.Elev > Qp.TW && MasterQreverse == -1) ||
                                        (Qp.Elev < Qp.TW && MasterQreverse == 0) ||
                                        (Math.Round(Math.Abs(Qp.Elev - Qp.TW), 6) <= 0.000001 && Math.Round(Math.Abs(QinContrib), 6) > 0.00001))
                                    {
                                        // lowest low check
                                        if (breakoutOfOutlet == Math.Round(Qp.Elev - Qp.TW, 6))
                                        {
                                            nWarned = nWarned + 1;
                                        }

                                        if (nWarned > TWqp.OTL.TWepsiter)
                                        {
                                            break;
                                        }

                                        breakoutOfOutlet = Math.Round(Qp.Elev - Qp.TW, 6);

                                        // The minimum headwater is raised to the first upstream
                                        // structure's headwater, so later passes do not start
                                        // below it.
                                        OutletX[S].strHWelevMin = OutletX[USID[S, 1]].strHWelev;

                                        // don't converge; get all structures and start over
                                        CanDo = -1;
                                        prevS = 1;
                                        numOutlets = 2;
                                        // S past nOutlets makes Label195 fall through to Label375,
                                        // where CanDo -1 skips the bookkeeping, and the series
                                        // loop starts over with the first pair.
                                        S = Engine.Current.Outfall.nOutlets + 1;
                                        TWqp.SeriesConverge = -1;

                                        goto Label200;
                                    }

                                    // The head structure is solved directly by ComputeOneStructure
                                    // against the pond and tailwater now held in Qp.
                                    ComputeOneStructure(S, ref E, ref TWupr, ref TWguess, ref D, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref TWtemp, ref HGLds, ref OutletX, ref Qp, ref TWqp);

                                    if ((OutletX[S].IDwsn != 0) && Engine.Current.Outfall.NotFlowPrecedence)
                                    {
                                        // A series structure cannot pass more than its inflow when
                                        // flow precedence is off.
                                        Qp.Q = Math.Min(Qp.Q, QinContrib);
                                    }

                                    // The result is stored on the structure so downstream
                                    // structures can sum it as inflow.
                                    OutletX[S].Q = Qp.Q;
                                    OutletX[S].Qflg = Qp.Qflg;

                                    // A true head structure's headwater is the pond itself.
                                    if (USID[S, 1] == 0)
                                    {
                                        OutletX[S].strHWelev = saveHWelev;

                                        // In local reverse flow, when the system is forward and
                                        // the pond sits below the invert, the headwater is held at
                                        // the invert.
                                        if (Qp.Qreverse == -1 && saveHWelev < Qp.InvertElevation && MasterQreverse != -1)
                                        {
                                            OutletX[S].strHWelev = Qp.InvertElevation;
                                        }
                                    }

                                    // Output row S of step E gets the flow, trimmed message and
                                    // error flag, and the head structure is taken as converged.
                                    QE[S, E] = Qp.Q;
                                    Mesg[S, E] = Qp.Mesg.TrimX();
                                    Qerr[S, E] = Qp.Qflg;

                                    TWqp.SeriesConverge = 0;
                                }
                                else
                                {
                                    // Downstream structure: its pond level is the upstream
                                    // structure's headwater.
                                    Qp.Elev = OutletX[USID[S, 1]].strHWelev;

                                    // The same inconsistency test as for a head structure, except
                                    // that a zero head counts only when the first upstream
                                    // structure has flow.
                                    if ((Qp.Elev > Qp.TW && MasterQreverse == -1) ||
                                        (Qp.Elev < Qp.TW && MasterQreverse == 0) ||
                                        (Math.Abs(Math.Round(Qp.Elev - Qp.TW, 6)) <= 0.000001 && Math.Abs(OutletX[USID[S, 1]].Q) > 0.00001))
                                    {
                                        // set the HW elev for this series structure at the upstream structure
                                        OutletX[S].strHWelevMin = OutletX[USID[S, 1]].strHWelev;

                                        // don't converge; get all structures and start over
                                        CanDo = -1;
                                        prevS = 1;
                                        numOutlets = 2;
                                        S = Engine.Current.Outfall.nOutlets + 1;
                                        TWqp.SeriesConverge = -1;
                                        goto Label200;
                                    }

                                    // The structure is computed only if it receives inflow, runs
                                    // in reverse, or carries a precedence flag; otherwise it
                                    // passes nothing and copies its last upstream structure's
                                    // message.
                                    if (QinContrib > 0 || Qp.Qreverse == -1 || Qp.IsPrecedenceDownStream || Qp.IsPrecedenceUpStream)
                                    {
                                        savedElev = Qp.Elev;
                                        // For the computation the pond is swapped for the
                                        // structure's own headwater, and it is restored afterward.
                                        Qp.Elev = OutletX[S].strHWelev;

                                        // With no head across the structure the flow is zero, and
                                        // the no-flow message is set only when nothing flows in.
                                        if (Qp.Elev == Qp.TW)
                                        {
                                            if (QinContrib == 0) Mesg[S, E] = "Water level below an invert; no flow.";
                                            Qp.Q = 0;
                                        }
                                        else
                                        {
                                            ComputeOneStructure(S, ref E, ref TWupr, ref TWguess, ref D, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref TWtemp, ref HGLds, ref OutletX, ref Qp, ref TWqp);
                                        }
                                        Qp.Elev = savedElev;
                                    }
                                    else
                                    {
                                        Qp.Q = 0;
                                        if (OutletX[S].IDwsn != 0) Mesg[S, E] = Mesg[USID[S, OutletX[S].IDwsn], E];
                                    }

                                    // PrecedenceFlow may set haveStatusReverse, which bypasses the
                                    // relative flow-error test below.
                                    PrecedenceFlow(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref Qtolerance, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs, ref Mesg, ref haveStatusReverse, ref E);

                                    if (!haveStatusReverse)
                                    {
                                        // The base is the larger magnitude of outflow and inflow,
                                        // so the relative error stays between 0 and 1 when both
                                        // have the same sign.
                                        if (Math.Abs(Qp.Q) > Math.Abs(QinContrib))
                                        {
                                            QiterBase = Math.Abs(Qp.Q);
                                        }
                                        else
                                        {
                                            QiterBase = Math.Abs(QinContrib);
                                        }

                                        if (QiterBase != 0)
                                        {
                                            // Relative flow error, for example Q 9.8 against
                                            // inflow 10 gives 0.02. Above a base of 100 it is
                                            // forced to 10, and it is never larger than the
                                            // absolute error.
                                            QiterErr = Math.Abs(Qp.Q - QinContrib) / QiterBase;
                                        }

                                        // For example, Q 205 against inflow 200: base 205 gives
                                        // 0.024, the override makes it 10, and the clamp below
                                        // cuts it to the absolute error 5.
                                        if (QiterBase > 100)
                                        {
                                            QiterErr = 10;
                                        }

                                        // The error is never larger than the absolute difference,
                                        // so when both flows are below 1 in magnitude the absolute
                                        // difference is what gets compared.
                                        if (QiterErr > Math.Abs(Qp.Q - QinContrib))
                                        {
                                            QiterErr = Math.Abs(Qp.Q - QinContrib);
                                        }

                                        // The window is accepted here only once seriesIter exceeds
                                        // 1, even when an earlier iteration already balances.
                                        if (QiterErr < Qtolerance && seriesIter > 1)
                                        {
                                            PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);
                                        }
                                        else
                                        {
                                            // Flow Control
                                            lastQcurve = Qp.Q;

                                            // Outflow short of inflow: the headwater is too low.
                                            // Bisect upward between the current headwater and the
                                            // upper limit.
                                            if (Qp.Q < QinContrib - Qtolerance && QinContrib > 0)
                                            {
                                                // nNofsGT records which side the previous step was
                                                // on. A side change saves the crossing headwater as
                                                // a record bound.
                                                if (nNofsGT == 2)
                                                {
                                                    OutletX[S].strHWelevMinRec = OutletX[S].strHWelev;
                                                }
                                                nNofsGT = 1;

                                                // Without a recorded maximum, the upper bound is the
                                                // pond for a head structure or the headwater of the
                                                // series connection otherwise; with one, the record
                                                // itself is the upper bound.
                                                if (OutletX[S].strHWelevMaxRec == 0)
                                                {
                                                    if (OutletX[S].IDwsn == 0)
                                                    {
                                                        OutletX[S].bHi = saveHWelev;
                                                    }
                                                    else
                                                    {
                                                        OutletX[S].bHi = getSeriesConnectStrHWElev(ref Qp.Elev, ref OutletX, ref USID, S);
                                                    }
                                                }
                                                else
                                                {
                                                    OutletX[S].bHi = OutletX[S].strHWelevMaxRec;
                                                }

                                                // The current guess, whose flow was too small,
                                                // becomes the lower bound.
                                                OutletX[S].bLow = OutletX[S].strHWelev;

                                                // usMinusDS is the last upstream structure listed
                                                // for S.
                                                usMinusDS = USID[S, OutletX[S].IDwsn];

                                                // When flow precedence is off and the pond is above
                                                // tailwater, the upper bound cannot exceed the
                                                // connected upstream headwater.
                                                if (
                                                    usMinusDS != 0 &&
                                                    Engine.Current.Outfall.NotFlowPrecedence &&
                                                    saveHWelev > TWtmp &&
                                                    OutletX[S].bHi > OutletX[usMinusDS].strHWelev
                                                   )
                                                {
                                                    OutletX[S].bHi = OutletX[usMinusDS].strHWelev;
                                                }

                                                // For example, bLow 100.0 and bHi 102.0 give a
                                                // midpoint of 101.0 and a hgtPrevAd of -1.0.
                                                OutletX[S].bMiddle = (OutletX[S].bHi + OutletX[S].bLow) / 2;

                                                hgtPrevAd = OutletX[S].strHWelev - OutletX[S].bMiddle;

                                                // The first time the bracket shrinks below
                                                // tolerance, the midpoint is set and one more series
                                                // pass is made before accepting.
                                                if (Math.Abs(hgtPrevAd) < eps_HW && !raisingMinHWelev)
                                                {
                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;

                                                    TWqp.SeriesConverge = -1;
                                                    raisingMinHWelev = true;
                                                    // GetStartCount_S1 returns the new window start and
                                                    // may change seriesIter, which it receives by
                                                    // reference.
                                                    prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                    goto Label170;
                                                }

                                                if (Math.Abs(hgtPrevAd) < eps_HW)
                                                {
                                                    if (raisingMinHWelev)
                                                    {
                                                        // Reset to converging values
                                                        OutletX[S].strHWelev = OutletX[S].bMiddle;

                                                        // When both record bounds coincide with the
                                                        // headwater, the flow is split evenly between
                                                        // outflow and inflow.
                                                        if (
                                                            Math.Abs(OutletX[S].strHWelev - OutletX[S].strHWelevMaxRec) < eps_HW &&
                                                            Math.Abs(OutletX[S].strHWelev - OutletX[S].strHWelevMinRec) < eps_HW
                                                            && !Engine.Current.Outfall.NotFlowPrecedence
                                                           )
                                                        {
                                                            // For example, outflow 9.8 and inflow 10.0 give 9.9.
                                                            Qp.Q = (QinContrib + Qp.Q) / 2d;
                                                        }

                                                        OutletX[S].Q = Qp.Q;

                                                        TWqp.SeriesConverge = 0;
                                                        PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);
                                                        goto Label170;
                                                    }
                                                }

                                                // A bracket still wider than eps_HW clears the
                                                // two-stage flag, so a later collapse needs the
                                                // extra pass again.
                                                raisingMinHWelev = false;

                                                // Keeps the bisected headwater inside the recorded
                                                // min/max bounds where those are set (nonzero).
                                                if (OutletX[S].bMiddle < OutletX[S].strHWelevMinRec && OutletX[S].strHWelevMinRec != 0)
                                                {
                                                    OutletX[S].strHWelev = OutletX[S].strHWelevMinRec;
                                                }
                                                else if (OutletX[S].bMiddle > OutletX[S].strHWelevMaxRec && OutletX[S].strHWelevMaxRec != 0)
                                                {
                                                    OutletX[S].strHWelev = OutletX[S].strHWelevMaxRec;
                                                }
                                                else
                                                {
                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                }

                                                // The closest errors from each side are kept as
                                                // bounds for the TW-adjust fallback.
                                                if (hgtPrevAd < 0)
                                                {
                                                    // For example, errors of -0.4 then -0.1 leave -0.1
                                                    // as maxNegHWErr, with the headwater that produced
                                                    // it as the low bound.
                                                    if (hgtPrevAd > maxNegHWErr)
                                                    {
                                                        maxNegHWErr = hgtPrevAd;
                                                        loBoundElev = OutletX[S].strHWelev;
                                                    }
                                                }
                                                else if (hgtPrevAd < minPosHWErr)
                                                {
                                                    minPosHWErr = hgtPrevAd;
                                                    hiBoundElev = OutletX[S].strHWelev;
                                                }

                                                if (useTWadjust)
                                                {
                                                    // For example, with saveHWb 101.0 and TWadjust
                                                    // 100.0, the first step gives 100.5 and the next
                                                    // 100.75, each moving halfway toward saveHWb.
                                                    saveHWe = TWadjust;
                                                    TWadjust = (saveHWb + saveHWe) / 2;
                                                    OutletX[S].strHWelev = TWadjust;
                                                }

                                                TWqp.SeriesConverge = -1;

                                                // A collapsed bracket cannot refine further, so the
                                                // lockout check runs instead.
                                                if (Math.Abs(OutletX[S].bLow - OutletX[S].bHi) < 0.00001)
                                                {
                                                    // qIterCount is pushed past TWepsiter before
                                                    // CheckCaughtQ, which receives it by reference;
                                                    // continue then returns to the series loop test.
                                                    qIterCount = TWqp.OTL.TWepsiter + 1;
                                                    CheckCaughtQ(ref USID, USidOrg, ref OutletX, ref Qp, ref TWqp, ref caughtState, ref qIterCount, ref SaveSN, ref numOutlets, ref prevS, saveHWelev, ref nWarnCnt, HWepsIncrement, HWepsMax, ref eps_HW, ref seriesPass, ref useTWadjust, prevEsave);

                                                    continue;
                                                }

                                                // After a normal bisection step the window start is
                                                // recomputed and the next structure in the window
                                                // follows.
                                                prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                            }
                                            else
                                            {
                                                if (nNofsGT == 1)
                                                {
                                                    // Crossing from the short side records the current
                                                    // headwater as the maximum record.
                                                    OutletX[S].strHWelevMaxRec = OutletX[S].strHWelev;
                                                }
                                                nNofsGT = 2;

                                                // Overflow side of the curve

                                                if (OutletX[S].DrownZone != 2.0d)
                                                {
                                                    // An outflow short of inflow is recorded in ErrQ as
                                                    // the absolute shortfall.
                                                    if (Math.Abs(Qp.Q) < Math.Abs(QinContrib))
                                                    {
                                                        ErrQ[S, E] = Math.Abs(Qp.Q - QinContrib);
                                                    }

                                                    // The structure is now taken as converged and made
                                                    // to pass exactly its inflow; the solvers below find
                                                    // the headwater that carries it.
                                                    TWqp.SeriesConverge = 0;

                                                    TWqp.OTL.CulvertQ = 0;
                                                    TWqp.OTL.Q = QinContrib;
                                                    CanDo = 0;

                                                    // The pond level saved here is put back after the
                                                    // solvers run.
                                                    saveTempElev = Qp.Elev;

                                                    Qp.Q = QinContrib;
                                                    OutletX[S].Q = QinContrib;

                                                    // SetUpperLowerLimits fills HWulimit and HWlimit by
                                                    // reference; HWulimit seeds an unset minimum record
                                                    // and HWlimit an unset maximum record.
                                                    SetUpperLowerLimits(ref HWulimit, ref HWlimit, S, ref OutletX, ref USID, ref OutletX[S].Qreverse, ref TWqp.OTL.TW);

                                                    if (OutletX[S].strHWelevMinRec == 0) OutletX[S].strHWelevMinRec = HWulimit;
                                                    if (OutletX[S].strHWelevMaxRec == 0) OutletX[S].strHWelevMaxRec = HWlimit;

                                                    outletUP = OutletX[S].sType.TrimX().ToUpperInvariant();

                                                    // The culvert forms are solved per barrel for the
                                                    // headwater that passes the given flow.
                                                    if (outletUP == "FRMOTCLVBX" || outletUP == "FRMOTCLVCR" || outletUP == "FRMCULVERTBOX" || outletUP == "FRMCULVERTCIR" || outletUP == "FRMCULVERTARCH" || outletUP == "FRMCULVERTELLIPSE")
                                                    {
                                                        // Inflow is split evenly across barrels. For example
                                                        // 12 over 3 barrels gives 4 each.
                                                        indvQ = QinContrib / OutletX[S].nBarrels;

                                                        // A barrel flow of zero is still solved in reverse
                                                        // flow.
                                                        if (Math.Abs(indvQ) > 0 || (Qp.Qreverse == -1))
                                                        {
                                                            entranceHgt = 0;
                                                            simpleReverse = Qp.Qreverse;
                                                            Qp.Q = indvQ;

                                                            // In reverse flow the culvert is computed from the
                                                            // structure headwater, and Qp.Elev is restored
                                                            // afterward.
                                                            if (simpleReverse == -1)
                                                            {
                                                                saveQreverseElev = Qp.Elev;
                                                                Qp.Elev = Qp.strHWelev;
                                                            }

                                                            // CALC_CLVT receives indvQ and HWelv by reference
                                                            // and leaves the headwater for the barrel flow in
                                                            // HWelv.
                                                            CALC_CLVT(outletUP, ref Qp, -1, ref indvQ, ref HWelv, simpleReverse, ref entranceHgt);

                                                            if (simpleReverse == -1)
                                                            {
                                                                Qp.Elev = saveQreverseElev;
                                                            }

                                                            // QrvsHWe is computed minus assumed headwater.
                                                            QrvsHWe = HWelv - OutletX[S].strHWelev;

                                                            // The computed headwater matches the assumed one, so
                                                            // this structure is locked and flow precedence
                                                            // finishes it.
                                                            if ((Math.Abs(QrvsHWe) < eps_HW && Math.Abs(indvQ - Qp.Q) < Qtolerance) || (Math.Abs(QrvsHWe) < eps_HW && Engine.Current.Outfall.NotFlowPrecedence && Qp.Elev != saveQreverseElev))
                                                            {
                                                                // lockout
                                                                TWqp.SeriesConverge = 0;
                                                                // A zero flow is replaced by the barrel flow before
                                                                // precedence control runs.
                                                                if (Qp.Q == 0) Qp.Q = indvQ;
                                                                PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);
                                                                goto Label170;
                                                            }
                                                            // A computed headwater outside the recorded bounds
                                                            // is bisected back inside them. A midpoint equal to
                                                            // the current value tightens the bound so the
                                                            // bracket still shrinks.
                                                            if (MasterQreverse != -1 && HWelv < OutletX[S].strHWelevMinRec && OutletX[S].strHWelevMinRec != 0 && OutletX[S].strHWelevMaxRec != 0)
                                                            {
                                                                OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;

                                                                // For example, records 100.0 and 101.0 give 100.5;
                                                                // if the headwater is already 100.5, the maximum
                                                                // record drops to 100.5 and the midpoint becomes
                                                                // 100.25.
                                                                if (OutletX[S].strHWelev == OutletX[S].bMiddle)
                                                                {
                                                                    OutletX[S].strHWelevMaxRec = OutletX[S].strHWelev;
                                                                    OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;
                                                                }

                                                                // Once the midpoint is within eps_HW of the
                                                                // headwater, the computed value is taken directly
                                                                // and becomes the new minimum record.
                                                                if (Math.Abs(OutletX[S].strHWelev - OutletX[S].bMiddle) < eps_HW)
                                                                {
                                                                    OutletX[S].strHWelev = HWelv;
                                                                    OutletX[S].strHWelevMinRec = HWelv;
                                                                }
                                                                else
                                                                {
                                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                                }

                                                                TWqp.SeriesConverge = -1;
                                                                Qp.strHWelev = OutletX[S].strHWelev;
                                                                prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                                goto Label170;
                                                            }
                                                            // The mirror case, for a computed headwater above
                                                            // the maximum record, raises the minimum record when
                                                            // the midpoint equals the headwater.
                                                            if (MasterQreverse != -1 && HWelv > OutletX[S].strHWelevMaxRec && OutletX[S].strHWelevMaxRec != 0 && OutletX[S].strHWelevMinRec != 0)
                                                            {
                                                                if (!lockLevel)
                                                                {
                                                                    OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;

                                                                    if (OutletX[S].strHWelev == OutletX[S].bMiddle)
                                                                    {
                                                                        OutletX[S].strHWelevMinRec = OutletX[S].strHWelev;
                                                                        OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;
                                                                    }

                                                                    if (Math.Abs(OutletX[S].strHWelev - OutletX[S].bMiddle) < eps_HW)
                                                                    {
                                                                        OutletX[S].strHWelev = HWelv;
                                                                        OutletX[S].strHWelevMaxRec = HWelv;
                                                                    }
                                                                    else
                                                                    {
                                                                        OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // With lockLevel set, the existing midpoint is
                                                                    // reused without being recomputed.
                                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                                }

                                                                TWqp.SeriesConverge = -1;
                                                                Qp.strHWelev = OutletX[S].strHWelev;
                                                                prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                                goto Label170;
                                                            }
                                                            // Otherwise the computed headwater becomes a new
                                                            // bound. Without flow precedence it is averaged with
                                                            // the previous value to damp the swing.
                                                            if (MasterQreverse != -1)
                                                            {
                                                                // Flow short of inflow makes the computed headwater
                                                                // the maximum record; otherwise it becomes the
                                                                // minimum record.
                                                                if (Math.Abs(OutletX[S].Q) < Math.Abs(QinContrib) && Qp.Q != 0)
                                                                {
                                                                    OutletX[S].strHWelevMaxRec = HWelv;
                                                                }
                                                                else
                                                                {
                                                                    OutletX[S].strHWelevMinRec = HWelv;
                                                                }

                                                                if (Engine.Current.Outfall.NotFlowPrecedence)
                                                                {
                                                                    // For example, a computed 100.4 and a current 100.2
                                                                    // give 100.3.
                                                                    OutletX[S].strHWelev = (HWelv + OutletX[S].strHWelev) / 2;
                                                                }
                                                                else
                                                                {
                                                                    OutletX[S].strHWelev = HWelv;
                                                                }

                                                                Qp.strHWelev = OutletX[S].strHWelev;

                                                                TWqp.SeriesConverge = -1;
                                                                prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                                goto Label170;
                                                            }

                                                            // Only reverse system flow reaches this point, since
                                                            // the forward case just above always ends with a
                                                            // jump to Label170.
                                                            OutletX[S].Q = Qp.Q;

                                                            Qp.Elev = saveQreverseElev;

                                                            // A flow within Qtolerance of inflow completes the
                                                            // structure through precedence control.
                                                            if ((Math.Abs(Qp.Q - QinContrib) < Qtolerance))
                                                            {
                                                                PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);
                                                                goto Label170;
                                                            }

                                                            // Reverse-flow bracketing: the bounds are limited to
                                                            // the interval between the pond and the series
                                                            // tailwater.
                                                            if (Engine.Current.Outfall.NotFlowPrecedence)
                                                            {
                                                                // With flow precedence off, the high end comes from
                                                                // the series connection, then the low end is raised
                                                                // to at least the pond and the high end cut to at
                                                                // most the tailwater.
                                                                OutletX[S].ReverseFlowHigh = getSeriesConnectStrHWElev(ref Qp.TW, ref OutletX, ref USID, S);

                                                                if (OutletX[S].ReverseFlowLow < Qp.Elev)
                                                                {
                                                                    OutletX[S].ReverseFlowLow = Qp.Elev;
                                                                }

                                                                if (OutletX[S].ReverseFlowHigh > Qp.TW)
                                                                {
                                                                    OutletX[S].ReverseFlowHigh = Qp.TW;
                                                                }
                                                            }

                                                            // For example, ReverseFlowLow 100.0 and a headwater
                                                            // of 101.0 with flow short of inflow give a new high
                                                            // of 101.0 and a midpoint of 100.5.
                                                            if (Math.Abs(Qp.Q) < Math.Abs(QinContrib))
                                                            {
                                                                OutletX[S].ReverseFlowHigh = Qp.strHWelev;
                                                                avgElev = (Qp.strHWelev + OutletX[S].ReverseFlowLow) / 2;
                                                            }
                                                            else
                                                            {
                                                                OutletX[S].ReverseFlowLow = Qp.strHWelev;
                                                                avgElev = (Qp.strHWelev + OutletX[S].ReverseFlowHigh) / 2;
                                                            }

                                                            // A bracket narrower than 0.0001 ends iteration on
                                                            // this structure, with seriesIter pushed so the
                                                            // window moves on.
                                                            if ((Math.Abs(OutletX[S].strHWelev - avgElev) < 0.0001))
                                                            {
                                                                TWqp.SeriesConverge = 0;

                                                                if (seriesIter < TWqp.OTL.TWepsiter) seriesIter = TWqp.OTL.TWepsiter - 1;

                                                                if (Qp.Q == 0) Qp.Q = QinContrib;

                                                                PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);

                                                                goto Label170;
                                                            }

                                                            OutletX[S].strHWelev = avgElev;
                                                            Qp.strHWelev = OutletX[S].strHWelev;
                                                            TWqp.SeriesConverge = -1;
                                                            prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                            goto Label170;
                                                        }
                                                        else
                                                        {
                                                            // With no barrel flow in forward flow, the headwater
                                                            // stays at the current guess, HGLds takes the
                                                            // tailwater and the flow is zero.
                                                            HWelv = OutletX[S].strHWelev;
                                                            HGLds[S, E] = Qp.TW;
                                                            OutletX[S].Q = 0;
                                                        }

                                                        // A headwater above the structure's upper limit is
                                                        // clamped, and the flow is recomputed at that limit.
                                                        if (HWelv > HWlimit)
                                                        {
                                                            entranceHgt = 0;
                                                            simpleReverse = Qp.Qreverse;

                                                            CALC_CLVT(outletUP, ref Qp, 0, ref indvQ, ref HWelv, simpleReverse, ref entranceHgt);

                                                            // In reverse system flow, the barrel flow is capped
                                                            // so the barrels together pass no more than Qp.Q.
                                                            if (Math.Abs(indvQ * OutletX[S].nBarrels) > Math.Abs(Qp.Q) && MasterQreverse == -1)
                                                            {
                                                                indvQ = Qp.Q / OutletX[S].nBarrels;
                                                            }

                                                            // The inflow is replaced by the barrel total; for
                                                            // example, 3 barrels at 4.5 give 13.5.
                                                            QinContrib = indvQ * OutletX[S].nBarrels;
                                                            OutletX[S].Q = QinContrib;
                                                            HGLds[S, E] = Qp.TW;

                                                            // The headwater is held at the limit, and the window
                                                            // start is recomputed.
                                                            OutletX[S].strHWelev = HWlimit;

                                                            prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                        }
                                                        else
                                                        {
                                                            ErrQ[S, E] = 0;
                                                        }
                                                    }
                                                    else if (Qp.Qreverse != -1 && MasterQreverse != -1)
                                                    {
                                                        // Forward flow through a non-culvert structure uses
                                                        // ConvergeOnHW, which leaves its headwater in HWelv
                                                        // by reference.
                                                        ConvergeOnHW(ref CanDo, ref FreeOut, ref Qtolerance, ref HWelv, S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref TWtemp, ref HGLds, ref ErrQ, ref OutletX, ref Qp, ref TWqp, ref HWulimit, ref HWlimit);
                                                    }
                                                    else
                                                    {
                                                        // Reverse flow through a non-culvert structure
                                                        // solves for the inflow, with the pond swapped for
                                                        // the structure's headwater during the call.
                                                        entranceHgt = 0;
                                                        simpleReverse = Qp.Qreverse;
                                                        Qp.Q = QinContrib;

                                                        if (simpleReverse == -1)
                                                        {
                                                            saveReverseElev = Qp.Elev;
                                                            Qp.Elev = Qp.strHWelev;
                                                        }

                                                        ConvergeOnHW(ref CanDo, ref FreeOut, ref Qtolerance, ref HWelv, S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref TWtemp, ref HGLds, ref ErrQ, ref OutletX, ref Qp, ref TWqp, ref HWulimit, ref HWlimit);

                                                        if (simpleReverse == -1)
                                                        {
                                                            Qp.Elev = saveReverseElev;
                                                        }

                                                        // Same reverse bracketing as the culvert branch,
                                                        // using the general headwater solver.
                                                        reverseHWErr = HWelv - OutletX[S].strHWelev;

                                                        if ((Math.Abs(reverseHWErr) < eps_HW && Math.Abs(QinContrib - Qp.Q) < Qtolerance))
                                                        {
                                                            TWqp.SeriesConverge = 0;
                                                            if (Qp.Q == 0) Qp.Q = QinContrib;

                                                            // Precedence control runs with the real pond level
                                                            // in Qp.Elev, which is swapped back afterward.
                                                            saveReverseElev = Qp.Elev;
                                                            Qp.Elev = saveHWelev;

                                                            PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);

                                                            Qp.Elev = saveReverseElev;
                                                            goto Label170;
                                                        }

                                                        OutletX[S].Q = Qp.Q;

                                                        // The bracket side is chosen from the last flow
                                                        // recorded by flow control, not from Qp.Q.
                                                        if (Math.Abs(lastQcurve) < Math.Abs(QinContrib) - Qtolerance)
                                                        {
                                                            OutletX[S].ReverseFlowHigh = Qp.strHWelev;
                                                            avgElev = (Qp.strHWelev + OutletX[S].ReverseFlowLow) / 2;
                                                        }
                                                        else
                                                        {
                                                            OutletX[S].ReverseFlowLow = Qp.strHWelev;
                                                            avgElev = (Qp.strHWelev + OutletX[S].ReverseFlowHigh) / 2;
                                                        }

                                                        // This branch uses a 0.00001 threshold, against
                                                        // 0.0001 in the culvert branch.
                                                        if ((Math.Abs(OutletX[S].strHWelev - avgElev) < 0.00001))
                                                        {
                                                            TWqp.SeriesConverge = 0;

                                                            if (seriesIter < TWqp.OTL.TWepsiter) seriesIter = TWqp.OTL.TWepsiter - 1;

                                                            if (Qp.Q == 0) Qp.Q = QinContrib;

                                                            PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);

                                                            goto Label170;
                                                        }
                                                        else
                                                        {
                                                            OutletX[S].strHWelev = avgElev;
                                                            Qp.strHWelev = OutletX[S].strHWelev;
                                                            TWqp.SeriesConverge = -1;
                                                            prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                            goto Label170;
                                                        }
                                                    }

                                                    // Is free
                                                    CheckForFreeOutfall(ref FreeOut, ref Qp.Qflg, ref CanDo, ref HWelv, ref Qp.Q, ref Qp.TW, S, ref OutletX, ref USID);
                                                }
                                                else
                                                {
                                                    HWelv = OutletX[S].strHWelev;
                                                    HGLds[S, E] = Qp.TW;
                                                    OutletX[S].Q = Qp.Q;
                                                    saveTempElev = Qp.Elev;
                                                }

                                                // The pond and flow are reset to the saved level and
                                                // the inflow, whatever the solvers left in Qp.
                                                Qp.Elev = saveTempElev;
                                                Qp.Q = QinContrib;

                                                // Any structure reporting out of range restarts the
                                                // series from the first pair.
                                                if (CanDo < 0)
                                                {
                                                    prevS = 1;
                                                    numOutlets = 2;
                                                    S = Engine.Current.Outfall.nOutlets + 1;
                                                    goto Label200;
                                                }

                                                // QinErr is computed minus assumed headwater; it
                                                // feeds the best-error record, the upstream-flow
                                                // correction and the acceptance that follows.
                                                QinErr = HWelv - OutletX[S].strHWelev;

                                                // Tracks the smallest headwater error on the last
                                                // structure of the window, and its bisection bounds,
                                                // for the fallback.
                                                if ((Math.Abs(QinErr) < Math.Abs(minHWErr) && (S == numOutlets)))
                                                {
                                                    minHWErr = QinErr;
                                                    bestBLow = OutletX[S].bLow;
                                                    bestBHi = OutletX[S].bHi;
                                                    bestBMiddle = OutletX[S].bMiddle;
                                                }
                                                if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                                                {
                                                    return;
                                                }

                                                // START: flipFlop detection and control
                                                prevLastS = lastS;
                                                lastS = S;

                                                // The same structure ending two computations in a
                                                // row suggests it is cycling on its own; each such
                                                // visit's headwater is stored in StrElev.
                                                if (lastS == prevLastS)
                                                {
                                                    nHchngGT = S;
                                                    FlipsFlopCnt = FlipsFlopCnt + 1;
                                                    StrElev[FlipsFlopCnt] = OutletX[nHchngGT].strHWelev;

                                                    // to see if a structure jumps around
                                                    if (FlipsFlopCnt > TWqp.OTL.TWepsiter)
                                                    {
                                                        // Too many consecutive visits to the same structure:
                                                        // the headwater tolerance is widened by one
                                                        // increment (up to HWepsMax) and the tailwater is
                                                        // reseeded, so a looser criterion can settle the
                                                        // cycle.
                                                        if (eps_HW < HWepsMax + 0.001)
                                                        {
                                                            // For example, HWepsMin 0.01 and HWepsMax 0.06 give
                                                            // an increment of 0.01, so eps_HW can widen from
                                                            // 0.01 up to about 0.07 before the limit below takes
                                                            // over.
                                                            eps_HW = eps_HW + HWepsIncrement;
                                                            TWqp.SeriesConverge = -1;
                                                            Qp.Elev = saveHWelev;
                                                            SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);

                                                            SaveSN = 0;
                                                            nWarnCnt = 0;

                                                            // Label100 restarts the outer loop, which resets the
                                                            // warning counters and flip-flop history but not
                                                            // kount or seriesPass.
                                                            goto Label100;
                                                        }

                                                        // Tolerance is already at its maximum; forcing kount
                                                        // and seriesPass past their limits ends the series
                                                        // loop as not converged.
                                                        kount = TWqp.OTL.HWepsiter + 1;
                                                        seriesPass = 1000;
                                                    }
                                                    else
                                                    {
                                                        for (ic = 1; ic <= FlipsFlopCnt - 1; ic++)
                                                        {
                                                            // A repeated elevation means this structure is
                                                            // cycling. It is moved halfway toward the most
                                                            // recent differing value and the whole pass restarts
                                                            // from Label100.
                                                            if (StrElev[ic] == StrElev[FlipsFlopCnt])
                                                            {
                                                                kount = kount + 1;
                                                                // Scanning back from the newest entry, the first
                                                                // stored elevation that differs from the current
                                                                // headwater is averaged with it, and setting jc to 0
                                                                // ends the scan. For example, a history 100.2,
                                                                // 100.4, 100.2 with headwater 100.2 yields 100.3.
                                                                for (jc = FlipsFlopCnt; jc >= 1; jc = jc - 1)
                                                                {
                                                                    if (StrElev[jc] != OutletX[nHchngGT].strHWelev)
                                                                    {
                                                                        OutletX[nHchngGT].strHWelev = (OutletX[nHchngGT].strHWelev + StrElev[jc]) / 2;
                                                                        OutletX[nHchngGT].bMiddle = OutletX[nHchngGT].strHWelev;
                                                                        jc = 0;
                                                                    }
                                                                }

                                                                FlipsFlopCnt = 0;
                                                                TWqp.SeriesConverge = -1;
                                                                prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                                S = numOutlets;

                                                                goto Label100;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A different structure breaks the run, so the
                                                    // flip-flop count starts over.
                                                    FlipsFlopCnt = 0;
                                                }
                                                // END

                                                // START: structures with water flowing upstream (to each other)
                                                if (Math.Abs(QinErr) > HWepsCurrent && OutletX[S].IDTWn == 0)
                                                {
                                                    if (Qp.Qreverse == 0)
                                                    {
                                                        // In forward flow a negative error means the guess
                                                        // is too high, so it becomes the upper bisection
                                                        // bound. Otherwise it becomes the lower bound, and
                                                        // the upstream structure's headwater caps the upper
                                                        // bound.
                                                        if (QinErr < 0)
                                                        {
                                                            // The maximum record follows the new upper bound.
                                                            OutletX[S].bHi = OutletX[S].strHWelev;
                                                            OutletX[S].strHWelevMaxRec = OutletX[S].strHWelev;
                                                        }
                                                        else
                                                        {
                                                            OutletX[S].bLow = OutletX[S].strHWelev;

                                                            if (OutletX[S].IDwsn > 0)
                                                            {
                                                                OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                            }
                                                        }

                                                        // A bound above the first upstream headwater is cut
                                                        // back to it, so the bracket stays below the level
                                                        // the water comes from.
                                                        if (OutletX[S].IDwsn > 0 && OutletX[S].bHi > OutletX[USID[S, 1]].strHWelev)
                                                        {
                                                            OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Reverse flow flips the sign convention of the
                                                        // error relative to the forward case above.
                                                        if (QinErr > 0)
                                                        {
                                                            OutletX[S].bHi = OutletX[S].strHWelev;
                                                        }
                                                        else
                                                        {
                                                            // A reverse error at or below zero makes the current
                                                            // guess the lower bound.
                                                            OutletX[S].bLow = OutletX[S].strHWelev;

                                                            if (OutletX[S].IDwsn > 0)
                                                            {
                                                                // An upstream headwater at or below its invert is
                                                                // replaced by the invert, so the upper bound never
                                                                // lies under the physical floor of the upstream
                                                                // structure.
                                                                if (OutletX[USID[S, 1]].strHWelev <= OutletX[USID[S, 1]].InvertElevation)
                                                                {
                                                                    OutletX[S].bHi = OutletX[USID[S, 1]].InvertElevation;
                                                                }
                                                                else
                                                                {
                                                                    OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                                }
                                                            }
                                                        }

                                                        // Top of bisection may also need revising for upstream/reverse
                                                        if (OutletX[S].IDwsn > 0 && OutletX[S].bHi < OutletX[USID[S, 1]].strHWelev)
                                                        {
                                                            OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                        }
                                                    }

                                                    // For example, bHi 101.0 and bLow 100.0 set both the
                                                    // midpoint and the headwater to 100.5.
                                                    QrvsHWe_Unsigned = OutletX[S].bHi;
                                                    QrevLo = OutletX[S].bLow;

                                                    OutletX[S].bMiddle = (QrvsHWe_Unsigned + QrevLo) / 2;
                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                    prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);
                                                    TWqp.SeriesConverge = -1;
                                                    // Pushing S past nOutlets makes Label195 fall
                                                    // through to Label375, so the rest of this pass is
                                                    // skipped and the new bisection midpoint is used on
                                                    // the next pass.
                                                    S = Engine.Current.Outfall.nOutlets + 20;

                                                    goto Label200;
                                                }
                                                // END

                                                OutletX[S].strHWelev = HWelv;
                                                prevS = GetStartCount_S1(ref OutletX, ref USID, S, ref seriesIter);

                                                // The computed headwater has been accepted; the flow
                                                // is set to the inflow with a clear error flag and
                                                // written to the output row.
                                                OutletX[S].Q = QinContrib;
                                                Qp.Q = QinContrib;
                                                Qp.Qflg = 0;
                                                QE[S, E] = Qp.Q;
                                                Mesg[S, E] = Qp.Mesg.TrimX();
                                                Qerr[S, E] = Qp.Qflg;
                                                // Accepting the window's last structure enables the
                                                // checks that need breakout in the convergence test.
                                                if (S == numOutlets) breakout = true;
                                            }

                                            // A state already marked converged is finished through
                                            // precedence control.
                                            if (TWqp.SeriesConverge == 0)
                                            {
                                                PrecedenceFlowControl(ref Qp, ref QinContrib, ref Qomin, ref Qomax, ref HWomin, ref HWomax, ref orfice, ref seriesIter, ref OutletX, ref TWqp, ref USID, S, ref prevS, ref numOutStrucs);
                                            }
                                        }

                                    }
                                // Every flow-control branch that finishes a step jumps here; a
                                // clear error flag marks the structure as contributing.
                                Label170:

                                    if (Qp.Qflg == 0)
                                    {
                                        OutletX[S].contribute = -1;
                                    }

                                }

                                // check for convergence of this outlet
                                if (TWqp.SeriesConverge == 0)
                                {
                                    // Converged only when the headwater moved less than eps_HW
                                    // since the last visit.
                                    QinErr = OutletX[S].strHWelev - OutletX[S].strHWelevPrev;

                                    if (Math.Abs(QinErr) < Math.Abs(saveMinHWErr) && breakout)
                                    {
                                        // Records the best headwater seen so far on the last
                                        // structure of the chain, so the non-convergence handler
                                        // near the top of the loop can fall back to it.
                                        saveMinHWErr = QinErr;
                                        OutletX[numOutlets].HWminVal = OutletX[S].strHWelev;
                                        OutletX[numOutlets].HWminQ = OutletX[S].Q;
                                        OutletX[numOutlets].Mesg = Qp.Mesg.TrimX();
                                        OutletX[numOutlets].HWerr = Qp.Qflg;
                                    }

                                    if (breakout)
                                    {
                                        // When the headwater change repeats its previous size
                                        // within 0.001, the value is oscillating between two
                                        // points, so averaging with the previous elevation damps
                                        // the swing.
                                        if (Math.Abs(QinErr) > eps_HW && Math.Abs(Math.Abs(QinErr) - Math.Abs(tstVel)) <= 0.001)
                                        {
                                            // For example, a change of +0.05 after one of -0.05
                                            // differs in size by 0, so the headwater is averaged
                                            // with its previous value.
                                            OutletX[S].strHWelev = (OutletX[S].strHWelev + OutletX[S].strHWelevPrev) / 2;
                                        }

                                        tstVel = QinErr;
                                    }

                                    // A headwater that still moves by more than eps_HW keeps the
                                    // series unconverged.
                                    if (Math.Abs(QinErr) > eps_HW)
                                    {
                                        TWqp.SeriesConverge = -1;
                                    }
                                    else
                                    {
                                        TWqp.SeriesConverge = 0;
                                    }

                                }
                                // The flag and the headwater are kept so the next visit can
                                // measure its movement against them.
                                OutletX[S].Qflg = Qp.Qflg;
                                OutletX[S].strHWelevPrev = OutletX[S].strHWelev;
                            }
                        }

                        // Not yet converged: count the iteration, and after TWepsiter record the
                        // headwater and move the window down.
                        if (TWqp.SeriesConverge == -1 && S < Engine.Current.Outfall.nOutlets)  // breakout of series w/ no convergence below
                        {
                            seriesIter = seriesIter + 1;

                            // When the iteration limit is reached, the headwater at that moment is
                            // recorded, using the pond for a head structure.
                            if (seriesIter == TWqp.OTL.TWepsiter)
                            {
                                if (OutletX[S].IDwsn == 0)
                                {
                                    strHW[S, E] = saveHWelev;
                                }
                                else
                                {
                                    strHW[S, E] = OutletX[S].strHWelev;
                                }
                            }

                            // The window moves down only while S is more than two below nOutlets;
                            // otherwise control goes to Label375.
                            if (seriesIter == TWqp.OTL.TWepsiter && S < Engine.Current.Outfall.nOutlets - 2)
                            {
                                // The new window starts right after S and spans two structures.
                                prevS = S + 1;
                                numOutlets = prevS + 1;
                                seriesIter = 0;
                                TWqp.SeriesConverge = -1;
                                continue;
                            }

                            goto Label375;
                        }

                        if (OutletX[S].IDTWn > 0 || OutletX[S].IDwsn > 0)
                        {
                            // Series-connected structures get a "REMARKS:" prefix on their
                            // message, added only once.
                            if (Mesg[S, E].IndexOf("REMARKS:") == -1) Mesg[S, E] = "REMARKS: " + Mesg[S, E];
                        }

                        // strHW row S for step E records the headwater: the pond for a head
                        // structure, the solved headwater otherwise.
                        if (OutletX[S].IDwsn == 0)
                        {
                            strHW[S, E] = saveHWelev;
                        }
                        else
                        {
                            strHW[S, E] = OutletX[S].strHWelev;
                        }


                        // HGLds for step E is chosen by flow direction.
                        switch (Qp.Qreverse)
                        {
                            case -1:

                                // In reverse, a structure that discharges into another takes that
                                // structure's headwater; otherwise it takes the tailwater.
                                if (OutletX[S].IDTWn > 0)
                                {
                                    HGLds[S, E] = OutletX[OutletX[S].IDTWn].strHWelev;
                                }
                                else
                                {
                                    HGLds[S, E] = TWqp.OTL.TW;
                                }

                                break;

                            case 0:

                                // Forward flow with a datum above the receiving headwater:
                                // -99998.5 marks a free outfall below the datum. Otherwise the RENDATIA
                                // is the datum or the receiving headwater.
                                if (OutletX[S].DatumElevation > OutletX[OutletX[S].IDTWn].strHWelev)
                                {
                                    // A datum above the pond with the orifice perpendicular to the
                                    // surface gives the free-outfall sentinel only when the
                                    // receiving headwater is no more than 0.0001 above the invert
                                    // and DrownZone is 0; otherwise HGLds is left as it was.
                                    if (Qp.Elev < OutletX[S].DatumElevation && OutletX[S].OrificeOrientation == OrificeOrientationType.PerpendicularToWaterSurface)
                                    {
                                        if (OutletX[OutletX[S].IDTWn].strHWelev - OutletX[S].InvertElevation <= 0.0001 && OutletX[S].DrownZone == 0)
                                        {
                                            HGLds[S, E] = -99998.5;
                                        }
                                    }
                                    else if (OutletX[S].DatumElevation >= OutletX[S].InvertElevation && (OutletX[S].OrificeOrientation == 0 || OutletX[OutletX[S].IDTWn].strHWelev - OutletX[S].InvertElevation <= 0.0001) && OutletX[S].DrownZone == 0)
                                    {
                                        HGLds[S, E] = OutletX[S].DatumElevation;
                                    }
                                    else if (OutletX[S].DatumElevation >= OutletX[S].InvertElevation && (OutletX[S].OrificeOrientation == 0 || OutletX[OutletX[S].IDTWn].strHWelev - OutletX[S].InvertElevation <= 0.0001) && OutletX[S].DrownZone != 0)
                                    {
                                        HGLds[S, E] = OutletX[OutletX[S].IDTWn].strHWelev;
                                    }
                                    else
                                    {
                                        HGLds[S, E] = OutletX[OutletX[S].IDTWn].strHWelev;
                                    }
                                }
                                else
                                {
                                    HGLds[S, E] = OutletX[OutletX[S].IDTWn].strHWelev;
                                }

                                break;
                        }

                    // Label200 advances to the next structure of the window.
                    Label200:
                        S = S + 1;

                    // Label195 is the window's bounds test; past numOutlets control falls through
                    // to Label375.
                    Label195:
                        if (S <= numOutlets)
                        {
                            goto Label180;
                        }

                    Label375:

                        if (CanDo >= 0)
                        {
                            // TempQ is the flow magnitude at the window start, and nextHWelev a
                            // threshold just above eps_HW; both gate the mass-balance check.
                            TempQ = Math.Abs(OutletX[prevS].Q);

                            nextHWelev = eps_HW + 0.0001;

                            // Keeps a short history, newest first, of the last structure's
                            // headwater for single-inflow chains while iterating.
                            if (OutletX[numOutlets].IDwsn == 1 && TWqp.SeriesConverge == -1)
                            {
                                // Each entry moves one slot older and the oldest, at LockedEpsQ,
                                // is dropped before the newest headwater goes into slot 1.
                                for (iEpsQ = LockedEpsQ; iEpsQ >= 2; iEpsQ += -1)
                                {
                                    strHWelevAry[iEpsQ] = strHWelevAry[iEpsQ - 1];
                                }
                                strHWelevAry[1] = OutletX[numOutlets].strHWelev;
                            }

                            if (OutletX[numOutlets].IDwsn > 1)
                            {
                                // Only structures fed by more than one upstream outlet get the
                                // mass-balance check on summed inflow against outflow.
                                if (TempQ > 0.001 || TempQ <= 0.001 && Math.Abs(QinErr) <= nextHWelev)
                                {
                                    // The check runs when the window converged, or when both its
                                    // ends are open.
                                    if (TWqp.SeriesConverge == 0 || OutletX[prevS].On_Renamed == 1 && OutletX[numOutlets].On_Renamed == 1)
                                    {
                                        QinContrib = 0;

                                        // This inflow sum includes every upstream structure,
                                        // flagged or not.
                                        for (S2 = 1; S2 <= OutletX[numOutlets].IDwsn; S2++)
                                        {
                                            QinContrib = QinContrib + OutletX[USID[numOutlets, S2]].Q;
                                        }

                                        if (Math.Abs(OutletX[numOutlets].Q) > Math.Abs(QinContrib))
                                        {
                                            QiterBase = Math.Abs(OutletX[numOutlets].Q);
                                        }
                                        else
                                        {
                                            QiterBase = Math.Abs(QinContrib);
                                        }

                                        // Unlike the per-structure test, this error has no
                                        // override above a base of 100.
                                        QiterErr = 0;
                                        if (QiterBase != 0)
                                        {
                                            QiterErr = Math.Abs(OutletX[numOutlets].Q - QinContrib) / QiterBase;
                                        }

                                        if (QiterErr > Math.Abs(OutletX[numOutlets].Q - QinContrib))
                                        {
                                            QiterErr = Math.Abs(OutletX[numOutlets].Q - QinContrib);
                                        }

                                        // whltry caps at two the number of extra passes forced
                                        // after a converged state when the flow balance still
                                        // misses Qtolerance.
                                        if (QiterErr > Qtolerance && whltry < 2)
                                        {
                                            if (TWqp.SeriesConverge != 0 || whltry <= 10)
                                            {
                                                // whltry grows only when the check overrides a
                                                // converged state.
                                                if (TWqp.SeriesConverge == 0) whltry = whltry + 1;

                                                qIterCount = qIterCount + 1;

                                                TWqp.SeriesConverge = -1;

                                                for (iEpsQ = LockedEpsQ; iEpsQ >= 2; iEpsQ += -1)
                                                {
                                                    // cQQtotal holds recent summed inflows, newest at
                                                    // index 1, so CheckCaughtQ can see whether flow is
                                                    // stuck repeating.
                                                    cQQtotal[iEpsQ] = cQQtotal[iEpsQ - 1];
                                                }
                                                cQQtotal[1] = QinContrib;

                                                // Checks for lockouts
                                                CheckCaughtQ(ref USID, USidOrg, ref OutletX, ref Qp, ref TWqp, ref caughtState, ref qIterCount, ref SaveSN, ref numOutlets, ref prevS, saveHWelev, ref nWarnCnt, HWepsIncrement, HWepsMax, ref eps_HW, ref seriesPass, ref useTWadjust, prevEsave);

                                                // continue returns to the series loop test with
                                                // SeriesConverge at -1.
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }

                            // After the current pair converges, the window advances one structure
                            // downstream and the series loop continues.
                            if (TWqp.SeriesConverge == 0 && numOutlets < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                            {
                                // For example, a window of structures 2 and 3 becomes 3 and 4.
                                prevS = numOutlets;
                                numOutlets = numOutlets + 1;
                                TWqp.SeriesConverge = -1;
                            }

                            if (TWqp.SeriesConverge == 0)
                            {
                                // seriesPass counts balanced sweeps; passing TWepsiter ends the
                                // series loop.
                                seriesPass = seriesPass + 1;

                                maxErr = 0;

                                // The loops below cover every iterated structure, not just the
                                // window.
                                numOutStrucs = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

                                for (iStruct = 1; iStruct <= numOutStrucs; iStruct++)
                                {
                                    if (OutletX[iStruct].IDwsn != 0)
                                    {
                                        QinContrib = 0;

                                        for (S2 = 1; S2 <= OutletX[iStruct].IDwsn; S2++)
                                        {
                                            QinContrib = QinContrib + OutletX[USID[iStruct, S2]].Q;
                                        }

                                        // StructEps column 1 is this pass's imbalance (outflow
                                        // minus summed inflow). Later columns hold earlier passes
                                        // after the shift below.
                                        StructEps[iStruct, 1] = OutletX[iStruct].Q - QinContrib;

                                        // ErrQ keeps the largest imbalance magnitude seen for the
                                        // structure during step E.
                                        if (Math.Abs(StructEps[iStruct, 1]) > ErrQ[iStruct, E])
                                        {
                                            ErrQ[iStruct, E] = Math.Abs(StructEps[iStruct, 1]);
                                        }

                                        // maxErr keeps the signed imbalance of largest magnitude;
                                        // for example, +0.02 and -0.05 leave -0.05.
                                        if (Math.Abs(StructEps[iStruct, 1]) > Math.Abs(maxErr))
                                        {
                                            maxErr = StructEps[iStruct, 1];
                                        }

                                        // Any structure that is out of balance and not under flow
                                        // precedence restarts the series from the first pair.
                                        if (Math.Abs(StructEps[iStruct, 1]) > Qtolerance && !OutletX[iStruct].IsPrecedenceDownStream && !OutletX[iStruct].IsPrecedenceUpStream)
                                        {
                                            prevS = 1;
                                            numOutlets = 2;
                                            TWqp.SeriesConverge = -1;
                                        }
                                    }
                                }

                                if (TWqp.SeriesConverge == -1)
                                {
                                    // If every structure's imbalance matches an earlier pass
                                    // within 0.0001, the iteration has stalled. Setting iEps to
                                    // 100 ends the search, and if the largest imbalance is within
                                    // eps_Q the state is accepted as converged.
                                    for (iEps = 2; iEps <= LockedEps; iEps++)
                                    {
                                        // sumQ stays 0 only if every structure's imbalance in
                                        // column iEps is within 0.0001 of column 1; setting iEps
                                        // to 100 stops the scan at the first such match.
                                        sumQ = 0;
                                        for (jStruct = 1; jStruct <= numOutStrucs; jStruct++)
                                        {
                                            if (Math.Abs(StructEps[jStruct, iEps] - StructEps[jStruct, 1]) > 0.0001)
                                            {
                                                sumQ = -1;
                                            }
                                        }
                                        if (sumQ == 0) iEps = 100;
                                    }

                                    // Only a stall whose largest imbalance is within eps_Q is
                                    // accepted; otherwise the series loop keeps iterating from the
                                    // first pair.
                                    if (sumQ == 0 && Math.Abs(maxErr) <= eps_Q)
                                    {
                                        TWqp.SeriesConverge = 0;
                                    }

                                }
                                else
                                {
                                    // Balance reached: the history is filled with 999 so a stale
                                    // match cannot count as a stall later. The first 25 structure
                                    // rows are always cleared.
                                    for (jStruct = 1; jStruct <= 25; jStruct++)
                                    {
                                        for (iEps = 1; iEps <= LockedEps; iEps++)
                                        {
                                            StructEps[jStruct, iEps] = 999;
                                        }
                                    }
                                }

                                // Shift epsQ back one more shift position in array of relative changes in Q
                                for (iEps = LockedEps; iEps >= 2; iEps += -1)
                                {
                                    // After the shift, column 2 holds this sweep's imbalance, so
                                    // the next sweep can compare its column 1 against it.
                                    for (iStruct = 1; iStruct <= numOutStrucs; iStruct++)
                                    {
                                        StructEps[iStruct, iEps] = StructEps[iStruct, iEps - 1];
                                    }
                                }
                            }
                        }
                    }
                }


                // numTimesFlipFloping turns -1 when the converged result is rejected for headwater
                // mismatch; any other value lets the outer loop end.
                numTimesFlipFloping = 0;
                if (TWqp.SeriesConverge == 0)
                {
                    numOutStrucs = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

                    for (iStruct = 1; iStruct <= numOutStrucs; iStruct++)
                    {
                        // force another iteration if not in balance
                        if (Math.Abs(ErrQ[iStruct, E]) > Qtolerance && Qp.Qreverse == 0 && noConvergeCount > TWqp.OTL.HWepsiter)
                        {
                            // Only a forward system past its HWepsiter non-convergence count is
                            // forced to rerun, starting from the first pair.
                            TWqp.SeriesConverge = -1;
                            prevS = 1;
                            numOutlets = 2;

                            if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                            {
                                return;
                            }

                            goto Label100;
                        }
                    }
                }

                if (CanDo == -2)
                {
                    // An out-of-range result is reported through Outfall.OutOfRange.
                    Engine.Current.Outfall.OutOfRange = 1;
                }

                // Row 0 of strHW holds the tailwater, so a structure whose IDTWn is 0 reads the
                // tailwater as its downstream headwater in the scan below.
                strHW[0, E] = TWqp.OTL.TW;

                // With no backwater each structure was computed independently, so the composite
                // table is built from the individual rating curves instead of from the iteration
                // results.
                if (TWqp.OTL.TWbackwater == 0)
                {
                    for (S = 1; S <= Engine.Current.Outfall.nOutlets; S++)
                    {
                        // Structures whose type contains OTTW are skipped in both passes.
                        if (OutletX[S].sType.IndexOf("OTTW") < 0)
                        {
                            GetOutlet(ref Qp, ref TWqp, ref OutletX, S, ref E);
                            // ComputeOutputTable runs for each structure before ComputeComposite,
                            // and the composite row is cleared between the two passes.
                            ComputeOutputTable(ref E, S, ref sCN, ref sCNprev, ref QE, ref QC, ref Qprecedence, ref Qerr, ref D, ref QCerr, ref Qoff, ref OutletX, ref Qp);
                        }
                    }

                    // sCN is the composite row, one past the last outlet.
                    sCN = Engine.Current.Outfall.nOutlets + 1;
                    QCerr[sCN, E] = -1;
                    QC[sCN, E] = 0;
                    D[sCN, E] = "";

                    for (S = 1; S <= Engine.Current.Outfall.nOutlets; S++)
                    {
                        if (OutletX[S].sType.IndexOf("OTTW") < 0)
                        {
                            GetOutlet(ref Qp, ref TWqp, ref OutletX, S, ref E);
                            ComputeComposite(ref E, S, ref Qprecedence, ref TWqp.mnBreaks, ref sCN, ref D, ref QC, ref QCerr, ref OutletX, ref Qp);
                        }
                    }

                    // The composite flow accumulated in Qprecedence becomes the flow, and Label8
                    // is reached without building the list of flowing structures.
                    Qp.Q = Qprecedence;

                    goto Label8;

                }

                // The iteration limits were exhausted. Every outlet is marked -2 with zero flow,
                // and the composite row reads "COULD NOT CONVERGE".
                if (!Engine.Current.Outfall.NotFlowPrecedence && kount > TWqp.OTL.HWepsiter && (seriesPass > TWqp.OTL.TWepsiter || seriesIter > TWqp.OTL.TWepsiter) ||
                    Engine.Current.Outfall.NotFlowPrecedence && kount > 2000 && (seriesPass > TWqp.OTL.TWepsiter || seriesIter > TWqp.OTL.TWepsiter))
                {
                    Qp.Qflg = -2;
                    Qp.Q = 0;

                    for (var iErr = 1; iErr <= Engine.Current.Outfall.nOutlets; iErr++)
                    {
                        OutletX[iErr].Qflg = -2;
                        OutletX[iErr].Q = 0;
                        OutletX[iErr].Mesg = "Could not converge.";
                        Mesg[iErr, E] = OutletX[iErr].Mesg.TrimX();
                        QE[iErr, E] = 0;
                        QC[iErr, E] = 0;
                        QCerr[iErr, E] = -2;
                    }

                    sCN = Engine.Current.Outfall.nOutlets + 1;
                    QCerr[sCN, E] = -2;
                    QC[sCN, E] = 0;
                    D[sCN, E] = "COULD NOT CONVERGE";

                    // The composite flow and both tailwater flow entries for step E are zeroed.
                    Qprecedence = 0;
                    QEtw[E] = 0;
                    QEtwt[E] = 0;

                    Engine.Current.Outfall.OutOfRange = 1;
                    // TWerr -1 marks the tailwater result as failed for this step.
                    TWqp.OTL.TWerr = -1;

                    goto Label8;

                }

                // The composite row starts flagged -1 and empty before the structure scan.
                sCN = Engine.Current.Outfall.nOutlets + 1;
                QCerr[sCN, E] = -1;
                QC[sCN, E] = 0;
                D[sCN, E] = "";

                Qprecedence = 0;
                // nameMe collects IDs of structures that flow with a clear flag, and posOut those
                // with no flow or an error flag; both start with a space and gain a trailing comma
                // per ID.
                nameMe = " ";
                posOut = " ";
                maxErrEval = -9.999999e6;
                // The upper bound is one past the structure count, so the index after the last
                // structure is also visited. Its row is skipped only if its type contains "OTTW".
                numOutStrucs = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw + 1;

                for (S = 1; S <= numOutStrucs; S++)
                {
                    if (OutletX[S].sType.IndexOf("OTTW") < 0)
                    {
                        if (OutletX[S].Qflg == 0 && Math.Abs(OutletX[S].Q) > 0)
                        {
                            nameMe = nameMe + OutletX[S].ID.TrimX() + ",";

                            // Only structures that do not discharge into another structure add to
                            // the total, so series flow is not counted twice.
                            if (OutletX[S].IDTWn == 0)
                            {
                                // For example, two head structures passing 4 and 6 into a third
                                // that passes 10 to the tailwater add only the third's 10.
                                Qprecedence = Qprecedence + OutletX[S].Q;
                            }
                        }
                        else
                        {
                            posOut = posOut + OutletX[S].ID.TrimX() + ",";

                            // One structure that failed to converge voids the whole total. Setting
                            // S to nOutlets + 2 and breaking ends the scan.
                            if (OutletX[S].Qflg == -2)
                            {
                                S = Engine.Current.Outfall.nOutlets + 2;
                                Qp.Qflg = -2;
                                Qprecedence = 0;
                                break;
                            }
                        }

                        // topHW is the HGLds value recorded for this structure, and botHW the
                        // strHW headwater of the structure it discharges into, or the tailwater
                        // from row 0.
                        topHW = HGLds[S, E];
                        botHW = strHW[OutletX[S].IDTWn, E];

                        // A zero downstream RENDATIA with no flow is treated as equal to the tailwater,
                        // so no false headwater error is reported.
                        if (topHW == 0 && Math.Abs(OutletX[S].Q) <= 0.0001)
                        {
                            topHW = botHW;
                        }

                        // A forward-flow structure whose tailwater lies below both invert and
                        // datum, with its RENDATIA at the datum, discharges freely. The -88888 and
                        // -99998.5 sentinels mark that state for the error checks below, except
                        // for a drowned FRMOTSTAND or FRMOTINLBX.
                        if (OutletX[S].Qreverse == 0 && Math.Abs(topHW - OutletX[S].DatumElevation) <= 0.001 && botHW - OutletX[S].InvertElevation <= -0.0001 && botHW - OutletX[S].DatumElevation <= -0.0001)
                        {
                            if (!(OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND" || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX") || !(OutletX[S].DrownZone > 0))
                            {
                                botHW = -88888.0;
                                HGLds[S, E] = -99998.5;
                            }
                        }

                        if (Math.Abs(OutletX[S].Q) > 0.000001)
                        {
                            // A drowned stand or inlet box outside reverse flow is judged on the
                            // full difference.
                            if (OutletX[S].DrownZone > 0.0d && Qp.Qreverse != -1 && (OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND" || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX"))
                            {
                                ErrHW[S, E] = Math.Abs(topHW - botHW);
                            }
                            else if (botHW <= -88887)
                            {
                                // The free-outfall sentinel carries no headwater error.
                                ErrHW[S, E] = 0;
                            }
                            else if (OutletX[S].strHWelev >= OutletX[S].orTop && botHW < OutletX[S].DatumElevation && topHW < OutletX[S].InvertElevation)
                            {
                                // A headwater at or above the orifice top, with botHW below the
                                // datum and topHW below the invert, counts as no error.
                                ErrHW[S, E] = 0;
                            }
                            else if (topHW < -88887)
                            {
                                // For example, botHW 100.3 against an invert of 100.0 gives 0.3;
                                // at or below the invert the error is 0.
                                if (botHW > OutletX[S].InvertElevation)
                                {
                                    ErrHW[S, E] = botHW - OutletX[S].InvertElevation;
                                }
                                else
                                {
                                    ErrHW[S, E] = 0;
                                }
                            }
                            else if (topHW <= OutletX[S].InvertElevation + 0.001)
                            {
                                // A topHW within 0.001 above the invert, or below it, uses the
                                // full difference.
                                ErrHW[S, E] = Math.Abs(topHW - botHW);
                            }
                            else if (topHW <= OutletX[S].DatumElevation + 0.001 && botHW <= OutletX[S].DatumElevation)
                            {
                                // Both levels at or below the datum mean no error.
                                ErrHW[S, E] = 0;
                            }
                            else
                            {
                                ErrHW[S, E] = Math.Abs(topHW - botHW);
                            }
                        }
                        else
                        {
                            // A structure with no flow carries no headwater error.
                            ErrHW[S, E] = 0;
                        }
                    }

                    // maxErrEval is the largest headwater error over all scanned rows for this
                    // step.
                    if (Math.Abs(ErrHW[S, E]) > maxErrEval)
                    {
                        maxErrEval = Math.Abs(ErrHW[S, E]);
                    }
                }

                // A converged state whose headwater mismatch still exceeds both tolerances is
                // rejected and runs again, unless kount has already passed HWepsiter.
                if ((TWqp.SeriesConverge == 0) && (maxErrEval > eps_HW) && (maxErrEval > HWepsCurrent) && (!skipTestForEpsQFlipFlop))
                {
                    TWqp.SeriesConverge = -1;
                    numTimesFlipFloping = -1;
                }

                // The outer loop ends unless a rerun was requested and kount is still within
                // HWepsiter.
                if (kount > TWqp.OTL.HWepsiter || numTimesFlipFloping != -1)
                {
                    break;
                }

                // A rerun restarts from the first pair and counts toward the restart cap.
                prevS = 1;
                numOutlets = 2;
                numTimesPaqHvac = numTimesPaqHvac + 1;

                // Caps the number of outer restarts at HWepsiter.
                if (numTimesPaqHvac >= TWqp.OTL.HWepsiter)
                {
                    break;
                }
            }


            // Fallback order for the reported flow: the composite total, then the previous
            // positive flow, then the last summed inflow.
            if (Qprecedence != 0)
            {
                Qp.Q = Qprecedence;
            }
            else if (Qp.Qprev != 0 && Qp.Qprev != -9.999999e6 && Qp.Qprev > 0)
            {
                Qp.Q = Qp.Qprev;
            }
            else if (Qp.IsPrecedenceUpStream || Qp.IsPrecedenceDownStream || seriesIter <= 2 && Mesg[sCN, E].IndexOf("below") != -1)
            {
                Qp.Q = QinContrib;
            }
            else
            {
                Qp.Q = QinContrib;
            }

            // The composite row of step E gets the chosen flow here and the error flag just below.
            QC[sCN, E] = Qp.Q;

            // A -1 flag is cleared when Emax and E2 differ by more than 0.0011 and there are more
            // than three outlets.
            if (Math.Abs(Qp.Emax - Qp.E2) > 0.0011 && Qp.Qflg == -1 && Engine.Current.Outfall.nOutlets > 3)
            {
                Qp.Qflg = 0;
            }

            QCerr[sCN, E] = Qp.Qflg;

            // A -2 flag leaves the description empty; otherwise the row lists flowing IDs and, in
            // parentheses, those with no flow.
            if (Qp.Qflg != -2)
            {
                // PadLeft to a width shorter than the string leaves it unchanged, so the trailing
                // comma stays in nameMe. posOut is only trimmed.
                nameMe = nameMe.PadLeft(nameMe.Length - 1);
                posOut = posOut.PadLeft(posOut.Length - 1).TrimX();

                if (!string.IsNullOrEmpty(posOut.TrimX()))
                {
                    D[sCN, E] = nameMe + "  (no Q: " + posOut + ")";
                }
                else
                {
                    D[sCN, E] = nameMe;
                }
            }

        // Label8 is the shared exit for the normal path, the no-backwater path and the
        // could-not-converge path.
        Label8:

            Qp.TW = TWtmp;
            Qp.Elev = saveHWelev;
            TWqp.OTL.CulvertQ = 0;
            Qp.Qprev = Qp.Q;

            // The riser and convergence warnings are each raised once per run, guarded by flags on
            // Outfall.
            if (!Engine.Current.Outfall.RiserWarning)
            {
                // Only structures 1 through nOutlets - 2 are scanned for the riser message.
                for (int KtotQcount = 1; KtotQcount <= Engine.Current.Outfall.nOutlets - 2; KtotQcount++)
                {
                    if (OutletX[KtotQcount].Mesg.IndexOf("Riser orifice equation controlling") > -1)
                    {
                        Engine.Current.Outfall.RiserWarning = true;
                        // The warning carries a clone of the current header.
                        Engine.Current.AddWarningMessage(WarningMessageKeys.OutletStructures_RiserOrificeEquationControlling, Engine.Current.CurrentHeader.Clone());
                    }
                }
            }


            // The convergence warning is raised when either series counter passed TWepsiter, and
            // only once per run.
            if (seriesPass > TWqp.OTL.TWepsiter || seriesIter > TWqp.OTL.TWepsiter)
            {
                if (!Engine.Current.Outfall.ConvergenceWarning)
                {
                    Engine.Current.Outfall.ConvergenceWarning = true;
                    Engine.Current.AddWarningMessage(WarningMessageKeys.OutletStructures_ConvergenceNotReached, Engine.Current.CurrentHeader.Clone());
                }
            }
        }

        #endregion
    }
}
