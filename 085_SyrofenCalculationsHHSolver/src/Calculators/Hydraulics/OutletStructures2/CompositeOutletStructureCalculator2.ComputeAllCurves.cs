/*
 * Finds, for one elevation step E, a matching set of flows and headwater elevations across outlet
 * structures where one structure's headwater can be another's tailwater, then writes per-structure
 * results and the composite discharge into the shared output arrays. An outer pass loop wraps an
 * inner convergence loop that sweeps a window of structures from seriesStart to seriesEnd. Each
 * structure's flow comes from ComputeOneStructure, and its headwater moves inside a bracket
 * (bLow..bHi, or the reverse-flow bracket) until that flow equals the summed flow of its upstream
 * structures. TWqp.SeriesConverge is the shared flag: -1 asks for another sweep and 0 marks the
 * window settled, after which the window slides downstream and a network-wide mass balance decides
 * whether everything restarts. When the sweeps stop, downstream-head errors may force another
 * outer pass; otherwise the composite flow and a list of flowing and non-flowing IDs go into
 * column sCN = nOutlets + 1.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.User;
using Syrofen.Utilities;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Utilities.Services;

using System.Linq;
using Syrofen.Support.Extensions;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Solves the structure network for elevation step E. Almost every argument is ref, so the
        /// caller's arrays and objects receive the results: QE, Mesg and Qerr per structure, strHW
        /// and HGLds for heads, ErrQ and ErrHW for mismatches, and QC, QCerr and D for the
        /// composite column. Qp.Elev and Qp.TW give the step's water surface and tailwater. They
        /// are rewritten for each structure and restored at the normal end of the method, but not
        /// on the early returns taken through OutletStatusExit.
        /// </summary>
        private void ComputeAllCurves(ref int E, ref int S, ref double Qprecedence, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref double TWupr, ref double TWguess,
            ref double[] QEtw, ref double[] QEtwt, ref string[,] Mesg, ref double[,] QE, ref string[,] End_Msg, ref double[,,] Txy, ref int[] tn, ref double[] XC,
            ref double[] YC, ref int[,] USID, ref int[,] Qerr, ref int[,] Qoff, ref double[,] HGLds, ref int CanDo, ref int FreeOut, ref double Qtolerance, ref double HWelv,
            ref double[,] ErrQ, ref int sCNprev, ref double TWtmp, ref double[,] ErrHW, ref double[] StrElev, ref double[] cQQtotal, ref double[,] StructEps, ref string TWStatus,
            ref string HWStatus, ref string WSStatus, ref CalcDataType TWtemp, ref int[] Extra_Msg, ref double[,] strHW, ref int[] USidOrg, ref CalcOutletType[] OutletX,
            ref CalcOutletType Qp, ref CalcDataType TWqp, ref int LockedEps, ref int LockedEpsQ)
        {
            // hwDownstream and rendatiaDownstream hold the downstream structure's headwater and
            // this structure's downstream hydraulic grade during the final head-error pass.
            double hwDownstream = 0;
            double rendatiaDownstream = 0;
            double maxErrHW = 0;
            // Both ID lists start as a single space in the summary, so trimming the trailing comma
            // later never cuts an empty string.
            string noFlowIds = null;
            string flowingIds = null;
            // Set to -1 when any structure's current imbalance differs from a stored earlier sweep
            // by more than 0.0001. Otherwise it stays 0 and marks a repeating pattern.
            int epsDiffers = 0;
            double maxStructEps = 0;
            // Receives the state from CheckCaughtQ; this method never reads it directly.
            int caughtQFlag = 0;
            double hwDiff = 0;
            // Midpoint target for the reverse-flow bisection between ReverseFlowLow and
            // ReverseFlowHigh.
            double reverseTarget = 0;
            // Inputs and outputs for CALC_CLVT: the flow direction handed in and the error code
            // handed back.
            int culvertReverse = 0, culvertErr = 0;
            double barrelQ = 0;
            string structureType = null;
            // upperLimit and lowerLimit come from SetUpperLowerLimits and cap headwater guesses.
            // savedDrownElev keeps the water surface across the headwater-matching branch.
            double upperLimit = 0, lowerLimit = 0, savedDrownElev = 0;
            // Sum of the flows of the structures listed in USID for the current structure,
            // skipping those whose Qflg is negative.
            double upstreamQ = 0;
            // Becomes -1 only when the window's last structure finishes a forward match. The
            // converged-change bookkeeping runs only in that case.
            int lastInSeries = 0;
            double previousHWDiff = 0;
            // Detects one structure being visited repeatedly in a row. repeatCount indexes
            // StrElev, where its successive headwaters are kept.
            int repeatCount = 0, previousStructure = 0, currentStructure = 0;
            int outerPassCount = 0, caughtQCount = 0;
            // The structure window swept by the inner loop. lastSeriesStart tells a repeated sweep
            // of the same window apart from a new one.
            int seriesStart = 0, seriesEnd = 0, lastSeriesStart = 0;
            // recessionCount rises each time a sweep starts at the same seriesStart again, and it
            // drives the iteration caps. seriesResetCount is maintained through CheckCaughtQ.
            int seriesResetCount = 0, recessionCount = 0;
            // Smallest headwater change seen for the window's last structure. It starts huge so
            // the first converged change always replaces it.
            double minHWChange = 0;
            // seriesIterations counts network-wide convergence checks; innerIterations counts
            // unsettled structure visits. Both are compared with TWepsiter.
            int seriesIterations = 0, innerIterations = 0;

            // The flow tolerance falls back to 0.001 when the setting is zero, because every
            // acceptance test uses a strict "<" and a zero tolerance could never be met.
            Qtolerance = TWqp.OTL.qEpsMin;
            if (Qtolerance == 0)
                Qtolerance = 0.001;

            // Largest network imbalance that may still be accepted once the same imbalance pattern
            // repeats across sweeps.
            var IterEpsQMax1 = TWqp.OTL.qEpsMax;

            // Headwater tolerance, also defaulting to 0.001 when zero. It can grow during the
            // solve when a structure keeps cycling.
            var IterEpsHWMin = TWqp.OTL.HWepsMin;
            if (IterEpsHWMin == 0)
                IterEpsHWMin = 0.001;

            // IterEpsHWMaxSTORE starts at the minimum headwater tolerance, not at HWepsMax. It is
            // raised to IterEpsHWMin whenever a new window starts, and it is the threshold for
            // large headwater jumps and for repeating the outer pass.
            var IterEpsHWMax = TWqp.OTL.HWepsMax; var IterEpsHWMaxSTORE = IterEpsHWMin;
            // Step used to loosen IterEpsHWMin when a structure cycles: one fifth of the
            // configured range. For HWepsMin 0.001 and HWepsMax 0.051 the step is 0.01. It is
            // taken from the raw settings, so a zero HWepsMin counts as 0 here even though 0.001
            // was substituted above.
            var IterEpsHWScale = (TWqp.OTL.HWepsMax - TWqp.OTL.HWepsMin) / 5;

            // The iteration limit and both tolerances are stored on the calculator instance as
            // they stand at the start of the solve.
            OutletIteration = TWqp.OTL.TWepsiter;
            OutletQTol = Qtolerance; OutletHWTol = IterEpsHWMin;

            minHWChange = 9.999999E6;
            // The step's surface and tailwater are saved because each structure visit overwrites
            // Qp.Elev and Qp.TW. They are put back before every visit and at the end.
            var originalElev = Qp.Elev;
            TWtmp = Qp.TW;
            // Forward flow (0) when the surface is at or above the tailwater, reverse (-1)
            // otherwise. For example, Elev 10.2 and TW 10.5 give -1.
            if (Qp.Elev >= Qp.TW)
                Qp.Qreverse = 0;
            else
                Qp.Qreverse = -1;
            // MasterQreverse fixes the direction for the whole step. Each structure's own Qreverse
            // is reset to it on every visit, so a direction change inside one structure's
            // calculation does not carry over to the next.
            MasterQreverse = Qp.Qreverse;
            seriesStart = 1;
            // Without backwater coupling the window covers all structures. In backwater mode it
            // starts as the pair 1..2 and slides downstream as pairs settle.
            seriesEnd = Engine.Current.Outfall.nOutlets;
            if (TWqp.OTL.TWbackwater == -1)
                seriesEnd = 2;
            // -1 forces at least one pass of the inner convergence loop.
            TWqp.SeriesConverge = -1;
            // Backwater mode seeds starting headwater and tailwater guesses before the first
            // sweep.
            if (TWqp.OTL.TWbackwater == -1)
                SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
            // Index 0 is reached whenever an ID of 0 is used as an index, as with an IDTWn of 0.
            // Its flow is therefore cleared before any sums read it.
            OutletX[0].Q = 0;
            int LastOutlet = 0;
            // Structures above nOutlets - TwHw are left out of the per-structure sweeps and
            // mass-balance checks.
            LastOutlet = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            // Evaluated once per step. It switches several rules below: iteration caps, capping
            // flow at inflow, and averaging headwater guesses.
            Engine.Current.Outfall.NotFlowPrecedence = NotFlowPrecedence(ref OutletX, ref USID);

            // Resets per-structure state before solving. A structure that is switched off
            // (On_Renamed 0) goes through CloseValve with the step's direction code, -1 for
            // reverse and 0 for forward.
            for (S = 1; S <= (LastOutlet); S++)
            {
                if (OutletX[S].On_Renamed == 0)
                {
                    if (MasterQreverse == -1)
                        CloseValve(-1, ref Qp, ref OutletX, S, ref E, ref Mesg, ref USID);
                    else
                        CloseValve(0, ref Qp, ref OutletX, S, ref E, ref Mesg, ref USID);
                }

                // The lower headwater record is cleared only on the first step, so it carries over
                // between steps. The upper record just below is cleared on every step.
                if (E == 1)
                    OutletX[S].strHWelevMinRec = 0;
                OutletX[S].strHWelevMaxRec = 0;

                // The reverse-flow bracket starts between the step surface and the step tailwater.
                // The reverse branches narrow it later.
                OutletX[S].ReverseFlowLow = Qp.Elev;
                OutletX[S].ReverseFlowHigh = Qp.TW;
                OutletX[S].RiserEntranceHeadLoss = 0;
                OutletX[S].RiserEntranceVelocity = 0;
                OutletX[S].Mesg = "";
                OutletX[S].IsPrecedenceDownStream = false;
                OutletX[S].IsPrecedenceUpStream = false;
            }

            // Outer bisection state. It is used only after CheckCaughtQ switches useBisection on;
            // the midpoint then replaces the tailwater taken from the downstream structure.
            double bisectMid = 0, bisectHigh = 0, bisectLow = 0;
            bool useBisection = false, boundsSet = false;
            // Offsets of the closest midpoints found below and above the current headwater. Their
            // elevations become lowerBound and upperBound for the outer bisection.
            double minPositiveOffset = 9.999999E6, maxNegativeOffset = -9.999999E6;
            double upperBound = 0, lowerBound = 0;
            // Mode value always passed to CheckCaughtQ from this method.
            const int caughtQMode = 1;
            // The carried-over flow is reset only on the first step. Otherwise Qp.Qprev holds the
            // previous step's composite flow and can serve as a fallback result.
            if (E == 1)
                Qp.Qprev = 0;
            IsUserDefinedTable = false;
            int recessionDirection = 0, totalQCheckCount = 0;
            double relativeQError = 0, qScale = 0;
            bool nearMiddleOnce = false;
            // Extremes tracked by PrecedenceFlow and PrecedenceFlowControl. They start at ±999999
            // so the first real values replace them.
            double precedenceMinQ = 999999, precedenceMinHW = 999999, precedenceMinTW = 999999;
            double precedenceMaxQ = -999999, precedenceMaxHW = -999999;
            bool precedenceHandled = false;

            // Set by the branches that write their own final output, so the generic summary after
            // the loop does not overwrite them.
            bool skipSummary = false;
            // Outer pass loop. A pass ends with a break when no repeat is needed, when limits are
            // hit, or after an output branch. restartAll starts a new pass with fresh per-pass
            // state.
            while (true)
            {
                bool restartAll = false;
                int sameDiffCount = 0;
                // The last rounded elevation difference starts at a value no real difference
                // equals. sameDiffCount counts how often the same difference comes back.
                double lastElevDiff = 999999;
                WarnMsg = new string[4];
                double lastStructureQ = 9.999999E6;
                // Clears the headwater history used for cycle detection. Indices 1..TWepsiter+10
                // are written, so StrElev must be at least that long.
                for (int n = 1; n <= TWqp.OTL.TWepsiter + 10; n++)
                    StrElev[n] = -9.9999999E7;
                currentStructure = 0;
                previousStructure = 0;
                repeatCount = 0;
                double culvertSavedElev = 0;

                // Sweeps until the flag settles, either counter passes TWepsiter, or CanDo reports
                // -2. The skip a few lines below relies on SeriesConverge having been set to 0
                // first, so that skip ends this loop rather than spinning.
                while (TWqp.SeriesConverge == -1 && seriesIterations <= TWqp.OTL.TWepsiter && innerIterations <= TWqp.OTL.TWepsiter && CanDo != -2)
                {
                    bool nextSeries = false;
                    bool exitSeries = false;
                    // When inner iterations reach the limit and structures remain, the counter
                    // resets and S, left over from the last sweep, moves on by one.
                    if (innerIterations == TWqp.OTL.TWepsiter && S < LastOutlet)
                    {
                        innerIterations = 0;
                        S = S + 1;
                    }
                    // CanDo is cleared each sweep. Later code sets -1 when heads contradict the
                    // flow direction, which sends the solve back to window 1..2.
                    CanDo = 0;
                    TWqp.SeriesConverge = 0;
                    // Same window as the previous sweep: counted as a recession. cQQtotal is
                    // refilled with distinct descending values (-99999, -100000, ...) up to
                    // LockedEpsQ, so the array must reach that index.
                    if (seriesStart == lastSeriesStart)
                    {
                        recessionCount++;
                        cQQtotal[1] = -99999;
                        for (int n = 2; n <= LockedEpsQ; n++)
                            cQQtotal[n] = cQQtotal[n - 1] - 1;
                        // With a single tailwater curve, OutletStatusExit returning true ends the
                        // method at once. No summary is written and the surface and tailwater are
                        // not restored.
                        if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                            return;
                    }
                    else
                    {
                        if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                            return;
                        // A new window: clears the previous oscillation difference, keeps the
                        // large-jump threshold at least as large as the current headwater
                        // tolerance, and clears the best-change record of the window's last
                        // structure.
                        previousHWDiff = 0;
                        if (IterEpsHWMaxSTORE < IterEpsHWMin)
                            IterEpsHWMaxSTORE = IterEpsHWMin;
                        OutletX[seriesEnd].HWminVal = 0;
                        OutletX[seriesEnd].HWminQ = 0;
                        OutletX[seriesEnd].Mesg = "";
                        OutletX[seriesEnd].HWerr = 0;
                        var seriesLow = OutletX[seriesEnd].bLow;
                        var seriesHigh = OutletX[seriesEnd].bHi;
                        // The outer bisection bounds are taken from the window end's bracket only
                        // once per call; later windows keep the first values.
                        if (!boundsSet)
                        {
                            lowerBound = seriesLow;
                            upperBound = seriesHigh;
                            boundsSet = true;
                        }
                        // In bisection mode each new window restarts from the middle of the stored
                        // bounds. Bounds 10 and 12 give a midpoint of 11.
                        if (useBisection)
                        {
                            bisectLow = lowerBound;
                            bisectHigh = upperBound;
                            bisectMid = (lowerBound + upperBound) / 2;
                        }
                    }

                    // && binds tighter than ||, so this reads as two cases. Without flow
                    // precedence the cap is HWepsiter recessions or sweeps; with it, 2000
                    // recessions or HWepsiter sweeps. SeriesConverge is already 0 here, so the
                    // continue ends the inner loop.
                    if ((recessionCount >= TWqp.OTL.HWepsiter || seriesIterations >= TWqp.OTL.HWepsiter) && !Engine.Current.Outfall.NotFlowPrecedence
                        || (recessionCount >= 2000 || seriesIterations >= TWqp.OTL.HWepsiter) && Engine.Current.Outfall.NotFlowPrecedence)
                        continue;

                    lastInSeries = 0;
                    bool rerunNext = false;
                    // The loop can run past seriesEnd while rerunNext is set. Code that sets S
                    // above nOutlets ends it early.
                    for (S = seriesStart; S <= seriesEnd || rerunNext; S++)
                    {
                        rerunNext = false;
                        // The flow from the previous visit is kept in Qprev before this visit
                        // recalculates it.
                        OutletX[S].Qprev = OutletX[S].Q;
                        // Applies when this structure, the window's first or the window's last is
                        // switched off. Outside backwater mode a closed structure is simply
                        // skipped; an open one continues.
                        if (OutletX[S].On_Renamed == 0 || OutletX[seriesStart].On_Renamed == 0 || OutletX[seriesEnd].On_Renamed == 0)
                        {
                            if (TWqp.OTL.TWbackwater == -1)
                            {
                                // Taken unless this structure is open and lacks an upstream or a
                                // downstream link. A closed first structure hands over to the next
                                // index; otherwise the window slides down one pair, or the solve
                                // is marked settled when the window is already at the end.
                                if (!(OutletX[S].On_Renamed == 1 && (OutletX[S].IDwsn == 0 || OutletX[S].IDTWn == 0)))
                                {
                                    if (S == seriesStart && S < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                                    {
                                        rerunNext = true;
                                        continue;
                                    }
                                    if (seriesEnd < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                                    {
                                        seriesStart++;
                                        seriesEnd = seriesStart + 1;
                                        TWqp.SeriesConverge = -1;
                                    }
                                    else
                                        TWqp.SeriesConverge = 0;
                                    nextSeries = true;
                                    break;
                                }
                            }
                            else if (OutletX[S].On_Renamed == 0)
                                continue;
                        }

                        // Per-visit reset: the flow error, the flow direction and the step's
                        // surface and tailwater, so nothing left by the previous structure leaks
                        // into this one.
                        ErrQ[S, E] = 0;
                        Qp.Qreverse = MasterQreverse;
                        OutletX[S].Qreverse = MasterQreverse;
                        lastSeriesStart = seriesStart;
                        Qp.TW = TWtmp;
                        Qp.Elev = originalElev;
                        upstreamQ = 0;
                        // Inflow sums only upstream structures whose Qflg is non-negative.
                        // Upstream flows 3 and 2 with flags 0 and -1 give 3.
                        for (int n = 1; n <= OutletX[S].IDwsn; n++)
                        {
                            if (OutletX[USID[S, n]].Qflg >= 0)
                                upstreamQ += OutletX[USID[S, n]].Q;
                        }

                        // Tailwater-type structures take no part in the flow calculation.
                        if (OutletX[S].fType != Syrofen.Calculations.HHSolver.Domain.DataType.OutletTailwater
                            && OutletX[S].fType != Syrofen.Calculations.HHSolver.Domain.DataType.OutletTailwaterRatingCurve
                            && OutletX[S].fType != Syrofen.Calculations.HHSolver.Domain.DataType.OutletTailwaterTimeSeries)
                        {
                            // Loads structure S into Qp. Its extra-message code is copied out and
                            // cleared, and the flow and flag are zeroed before calculation.
                            GetOutlet(ref Qp, ref TWqp, ref OutletX, S, ref E);
                            Extra_Msg[S] = Qp.ExtraMSG;
                            Qp.ExtraMSG = 0;
                            Qp.Qflg = 0;
                            Qp.Q = 0;

                            // A fresh clone for this visit's ComputeOneStructure call.
                            TWtemp = TWqp.Clone();
                            // Without backwater coupling each structure is computed once against
                            // the step's own tailwater, with no headwater matching.
                            if (TWqp.OTL.TWbackwater == 0)
                            {
                                ComputeOneStructure(S, ref E, ref TWupr, ref TWguess, ref D, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy,
                                    ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref TWtemp, ref HGLds, ref OutletX, ref Qp, ref TWqp);
                            }
                            else
                            {
                                OutletX[S].contribute = 0;  // contribute=0 all the time except when Qflg=-1,so contribute=-1;else contribute=0 
                                // With a downstream structure, the tailwater is that structure's
                                // current headwater guess, or the outer bisection midpoint while
                                // bisecting.
                                if (OutletX[S].IDTWn != 0)
                                {
                                    Qp.TW = OutletX[OutletX[S].IDTWn].strHWelev;
                                    if (useBisection)
                                        Qp.TW = bisectMid;
                                }

                                // True when the tailwater is at or below the downstream
                                // structure's invert and that invert is at or above the step
                                // tailwater.
                                var lowdown = false;
                                if (OutletX[S].IDTWn != 0 && Qp.TW <= OutletX[OutletX[S].IDTWn].InvertElevation && OutletX[OutletX[S].IDTWn].InvertElevation >= TWtmp)
                                    lowdown = true;

                                // In a reverse step, a tailwater at or below this structure's
                                // lowest headwater, or the case just flagged, means no flow.
                                // Headwater is set to the tailwater and the structure is done for
                                // this sweep.
                                if (MasterQreverse == -1)
                                {
                                    if (Qp.TW <= OutletX[S].strHWelevMin || lowdown)
                                    {
                                        OutletX[S].strHWelev = Qp.TW;
                                        Qp.Q = 0;
                                        OutletX[S].Q = Qp.Q;
                                        Mesg[S, E] = "REVERSE: TW below an invert; no flow.";
                                        continue;
                                    }
                                }

                                // For a structure with upstream links, finds the lowest invert
                                // among structures that name it as IDTWn. For inverts 101.2 and
                                // 100.8 and a surface of 100.5 the flag is set. If no structure
                                // names it, the minimum stays 999999 and any ordinary surface sets
                                // the flag.
                                var negStruct = false;
                                if (OutletX[S].IDwsn != 0)
                                {
                                    var findminDownInvert = 999999d;
                                    for (int i2 = 1; i2 <= LastOutlet; i2++)
                                    {
                                        if (OutletX[i2].IDTWn == S && OutletX[i2].InvertElevation < findminDownInvert)
                                            findminDownInvert = OutletX[i2].InvertElevation;
                                    }

                                    if (Qp.Elev <= findminDownInvert)
                                        negStruct = true;
                                }

                                // In a forward step, a surface at or below the lowest headwater,
                                // below an upstream invert or below this structure's invert means
                                // no flow, unless upstream precedence passes the inflow through.
                                if (MasterQreverse == 0)
                                {
                                    if (Qp.Elev <= OutletX[S].strHWelevMin || negStruct || Qp.Elev <= Qp.InvertElevation)
                                    {
                                        // The rounded difference repeating more than TWepsiter
                                        // times abandons the sweep (exitSeries) rather than
                                        // looping on the same state.
                                        if (lastElevDiff == Math.Round(Qp.Elev - OutletX[S].strHWelevMin, 6))
                                            sameDiffCount++;

                                        if (sameDiffCount > TWqp.OTL.TWepsiter)
                                        {
                                            Mesg[S, E] = "WS below an invert; no flow.";
                                            exitSeries = true;
                                            break;
                                        }

                                        lastElevDiff = Math.Round(Qp.Elev - OutletX[S].strHWelevMin, 6);
                                        // Upstream precedence: the structure carries its full
                                        // inflow at the head held in Qp.
                                        if (Qp.IsPrecedenceUpStream)
                                        {
                                            OutletX[S].strHWelev = Qp.strHWelev;
                                            Qp.Q = upstreamQ;
                                            OutletX[S].Q = Qp.Q;
                                            Mesg[S, E] = "FLOW PRECEDENCE SET TO UPSTREAM CONTROLLING STRUCTURE";
                                        }
                                        else
                                        {
                                            OutletX[S].strHWelev = OutletX[S].strHWelevMin;
                                            Qp.Q = 0;
                                            OutletX[S].Q = Qp.Q;
                                            Mesg[S, E] = "WS below an invert; no flow.";
                                        }
                                        continue;
                                    }
                                }

                                // Head-of-chain structures are always computed directly. Without
                                // flow precedence, the window's first structure is computed
                                // directly as well.
                                if ((USID[S, 1] == 0 && Engine.Current.Outfall.NotFlowPrecedence) || ((USID[S, 1] == 0 || S == seriesStart) && !Engine.Current.Outfall.NotFlowPrecedence))
                                {
                                    // A first-in-window structure with upstream links uses its own
                                    // current headwater guess as the water surface.
                                    if (USID[S, 1] != 0)
                                        Qp.Elev = OutletX[S].strHWelev;

                                    // Heads that contradict the flow direction (surface above
                                    // tailwater in reverse, below it going forward, or equal with
                                    // inflow) send the solve back to 1..2. S is pushed past
                                    // nOutlets to end the sweep, and the upstream head becomes
                                    // this structure's new minimum.
                                    if (Qp.Elev > Qp.TW && MasterQreverse == -1 || (Qp.Elev < Qp.TW && MasterQreverse == 0 || Math.Round(Math.Abs(Qp.Elev - Qp.TW), 6) <= 1e-06 && Math.Round(Math.Abs(upstreamQ), 6) > 1e-05))
                                    {
                                        if (lastElevDiff == Math.Round(Qp.Elev - Qp.TW, 6))
                                            sameDiffCount++;

                                        if (sameDiffCount > TWqp.OTL.TWepsiter)
                                        {
                                            exitSeries = true;
                                            break;
                                        }

                                        lastElevDiff = Math.Round(Qp.Elev - Qp.TW, 6);
                                        OutletX[S].strHWelevMin = OutletX[USID[S, 1]].strHWelev;
                                        CanDo = -1;  // +++ if outlet elevation is below TW and back flow +++ indicates levels are wrong 
                                        seriesStart = 1;
                                        seriesEnd = 2;
                                        S = Engine.Current.Outfall.nOutlets + 1;
                                        TWqp.SeriesConverge = -1;
                                        continue;
                                    }

                                    // With flow precedence active, a linked structure can never
                                    // pass more than it receives.
                                    ComputeOneStructure(S, ref E, ref TWupr, ref TWguess, ref D, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy,
                                        ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref TWtemp, ref HGLds, ref OutletX, ref Qp, ref TWqp);
                                    if (OutletX[S].IDwsn != 0 && Engine.Current.Outfall.NotFlowPrecedence)
                                        Qp.Q = Math.Min(Qp.Q, upstreamQ);
                                    OutletX[S].Q = Qp.Q;
                                    OutletX[S].Qflg = Qp.Qflg;
                                    // Head-of-chain structures take the step surface as headwater.
                                    // If the calculation turned the structure to reverse in a
                                    // forward step while the surface is below its invert, the
                                    // headwater is raised to the invert.
                                    if (USID[S, 1] == 0)
                                    {
                                        OutletX[S].strHWelev = originalElev;
                                        if (Qp.Qreverse == -1 && originalElev < Qp.InvertElevation && MasterQreverse != -1)
                                            OutletX[S].strHWelev = Qp.InvertElevation;
                                    }
                                    // The direct result is recorded and this structure counts as
                                    // settled.
                                    QE[S, E] = Qp.Q;
                                    Mesg[S, E] = StringExtensions.TrimX(Qp.Mesg);
                                    Qerr[S, E] = Qp.Qflg;
                                    TWqp.SeriesConverge = 0;
                                }
                                else
                                {
                                    // Downstream structures take the first upstream structure's
                                    // headwater as their water surface. The same direction check
                                    // follows, with the equality case judged on that upstream
                                    // structure's flow.
                                    Qp.Elev = OutletX[USID[S, 1]].strHWelev;
                                    if (Qp.Elev > Qp.TW && MasterQreverse == -1 || (Qp.Elev < Qp.TW && MasterQreverse == 0 || Math.Abs(Math.Round(Qp.Elev - Qp.TW, 6)) <= 1e-06 && Math.Abs(OutletX[USID[S, 1]].Q) > 1e-05))
                                    {
                                        OutletX[S].strHWelevMin = OutletX[USID[S, 1]].strHWelev;
                                        CanDo = -1;
                                        seriesStart = 1;
                                        seriesEnd = 2;
                                        S = Engine.Current.Outfall.nOutlets + 1;
                                        TWqp.SeriesConverge = -1;
                                        continue;
                                    }

                                    // Flow is calculated only with inflow, in reverse, or under
                                    // precedence. The calculation uses this structure's own
                                    // headwater guess as the surface, which is restored
                                    // afterwards. Equal headwater and tailwater give zero flow
                                    // directly.
                                    if (upstreamQ > 0 || Qp.Qreverse == -1 || Qp.IsPrecedenceDownStream || Qp.IsPrecedenceUpStream)
                                    {
                                        var savedElev = Qp.Elev;
                                        Qp.Elev = OutletX[S].strHWelev;
                                        if (Qp.Elev == Qp.TW)
                                        {
                                            if (upstreamQ == 0)
                                                Mesg[S, E] = "Water level below an invert; no flow.";
                                            Qp.Q = 0;
                                        }
                                        else
                                        {
                                            ComputeOneStructure(S, ref E, ref TWupr, ref TWguess, ref D, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy,
                                                ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref TWtemp, ref HGLds, ref OutletX, ref Qp, ref TWqp);
                                        }
                                        Qp.Elev = savedElev;
                                    }
                                    else
                                    {
                                        // No inflow and nothing forcing a calculation: zero flow,
                                        // and the message of the last upstream structure is
                                        // copied.
                                        Qp.Q = 0;
                                        if (OutletX[S].IDwsn != 0)
                                            Mesg[S, E] = Mesg[USID[S, OutletX[S].IDwsn], E];
                                    }

                                    // PrecedenceFlow may settle this structure itself;
                                    // precedenceHandled then skips the matching below.
                                    PrecedenceFlow(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW, ref Qtolerance,
                                        ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet, ref Mesg, ref precedenceHandled, ref E);
                                    if (!precedenceHandled)
                                    {
                                        bool skipToNextStructure = false;
                                        // The single-pass do/while exists so that break can jump
                                        // past the rest of the matching. The flags set inside
                                        // decide afterwards whether the sweep restarts, moves on,
                                        // or goes to the next structure.
                                        do
                                        {
                                            // Relative flow error: the difference over the larger
                                            // magnitude, capped at the absolute difference. Q 4.9
                                            // against inflow 5 gives min(0.02, 0.1) = 0.02. Above
                                            // a scale of 100 it becomes 10 and then the absolute
                                            // difference, so 150 against 149 gives 1. When both
                                            // are zero the error stays at its previous value
                                            // unless the cap brings it to 0.
                                            if (Math.Abs(Qp.Q) > Math.Abs(upstreamQ))
                                                qScale = Math.Abs(Qp.Q);
                                            else
                                                qScale = Math.Abs(upstreamQ);
                                            if (qScale != 0)
                                                relativeQError = Math.Abs(Qp.Q - upstreamQ) / qScale;
                                            if (qScale > 100)
                                                relativeQError = 10;
                                            if (relativeQError > Math.Abs(Qp.Q - upstreamQ))
                                                relativeQError = Math.Abs(Qp.Q - upstreamQ);

                                            // A match is accepted only after more than one inner
                                            // iteration, so the first guess is never taken on its
                                            // own.
                                            if (relativeQError < Qtolerance && innerIterations > 1)
                                            {
                                                PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                    ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                break;
                                            }

                                            // The computed flow is kept before Q is overwritten
                                            // with inflow; the reverse branch compares against it
                                            // later.
                                            lastStructureQ = Qp.Q;
                                            // The structure passes less than it receives. The
                                            // bracket becomes (current head, upper bound), with
                                            // the upper bound taken from the upper record, the
                                            // step surface for a chain head, or
                                            // getSeriesConnectStrHWElev.
                                            if (Qp.Q < upstreamQ - Qtolerance && upstreamQ > 0)
                                            {
                                                // structure passes less than it receives: raise its headwater
                                                if (recessionDirection == 2)
                                                    OutletX[S].strHWelevMinRec = OutletX[S].strHWelev;
                                                // Direction 1 marks a rising headwater. Coming from
                                                // a falling step (2), the lines just above stored
                                                // the current head as the lower record, so the
                                                // bracket cannot fall back below it.
                                                recessionDirection = 1;
                                                if (OutletX[S].strHWelevMaxRec == 0)
                                                {
                                                    if (OutletX[S].IDwsn == 0)
                                                        OutletX[S].bHi = originalElev;
                                                    else
                                                        OutletX[S].bHi = getSeriesConnectStrHWElev(ref Qp.Elev, ref OutletX, ref USID, S);
                                                }
                                                else
                                                    OutletX[S].bHi = OutletX[S].strHWelevMaxRec;
                                                OutletX[S].bLow = OutletX[S].strHWelev;
                                                var lastUpstreamId = USID[S, OutletX[S].IDwsn];
                                                // Under flow precedence in a forward step, the upper
                                                // bound cannot exceed the last upstream structure's
                                                // headwater.
                                                if (lastUpstreamId != 0 && Engine.Current.Outfall.NotFlowPrecedence && originalElev > TWtmp && OutletX[S].bHi > OutletX[lastUpstreamId].strHWelev)
                                                    OutletX[S].bHi = OutletX[lastUpstreamId].strHWelev;
                                                // For bLow 100, bHi 101 and a head of 100 the
                                                // midpoint is 100.5 and the offset is -0.5.
                                                OutletX[S].bMiddle = (OutletX[S].bHi + OutletX[S].bLow) / 2;
                                                var middleOffset = OutletX[S].strHWelev - OutletX[S].bMiddle;

                                                // The first time the head is already within
                                                // tolerance of the midpoint, the midpoint is
                                                // accepted and the sweep restarts from the start
                                                // index GetStartCount_S1 gives.
                                                if (Math.Abs(middleOffset) < IterEpsHWMin && !nearMiddleOnce)
                                                {
                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                    TWqp.SeriesConverge = -1;
                                                    nearMiddleOnce = true;
                                                    seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                    break;
                                                }

                                                // The second near-midpoint visit settles the
                                                // structure. If the head is also pinched between
                                                // both records and precedence is off, the flow
                                                // becomes the average of computed flow and inflow.
                                                if (Math.Abs(middleOffset) < IterEpsHWMin)
                                                {
                                                    if (nearMiddleOnce)
                                                    {
                                                        OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                        if (Math.Abs(OutletX[S].strHWelev - OutletX[S].strHWelevMaxRec) < IterEpsHWMin && Math.Abs(OutletX[S].strHWelev - OutletX[S].strHWelevMinRec) < IterEpsHWMin && !Engine.Current.Outfall.NotFlowPrecedence)
                                                            Qp.Q = (upstreamQ + Qp.Q) / 2;
                                                        OutletX[S].Q = Qp.Q;
                                                        TWqp.SeriesConverge = 0;
                                                        PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                            ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                        break;
                                                    }
                                                }

                                                // Moves the head to the midpoint, clamped to any
                                                // non-zero lower or upper record.
                                                nearMiddleOnce = false;
                                                if (OutletX[S].bMiddle < OutletX[S].strHWelevMinRec && OutletX[S].strHWelevMinRec != 0)
                                                    OutletX[S].strHWelev = OutletX[S].strHWelevMinRec;
                                                else if (OutletX[S].bMiddle > OutletX[S].strHWelevMaxRec && OutletX[S].strHWelevMaxRec != 0)
                                                    OutletX[S].strHWelev = OutletX[S].strHWelevMaxRec;
                                                else
                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;

                                                // Keeps the closest midpoint offset on each side,
                                                // with the resulting heads as lowerBound and
                                                // upperBound for later outer bisection.
                                                if (middleOffset < 0)
                                                {
                                                    if (middleOffset > maxNegativeOffset)
                                                    {
                                                        maxNegativeOffset = middleOffset;
                                                        lowerBound = OutletX[S].strHWelev;
                                                    }
                                                }
                                                else if (middleOffset < minPositiveOffset)
                                                {
                                                    minPositiveOffset = middleOffset;
                                                    upperBound = OutletX[S].strHWelev;
                                                }

                                                // While bisecting, the low end moves up to the old
                                                // midpoint and the head takes the new midpoint.
                                                if (useBisection)
                                                {
                                                    bisectLow = bisectMid;
                                                    bisectMid = (bisectHigh + bisectLow) / 2;
                                                    OutletX[S].strHWelev = bisectMid;
                                                }

                                                TWqp.SeriesConverge = -1;
                                                // A collapsed bracket (under 1e-5 wide) cannot
                                                // narrow further. caughtQCount is forced past
                                                // TWepsiter before CheckCaughtQ, and the sweep moves
                                                // on to the next window.
                                                if (Math.Abs(OutletX[S].bLow - OutletX[S].bHi) < 1e-05)
                                                {
                                                    caughtQCount = TWqp.OTL.TWepsiter + 1;
                                                    CheckCaughtQ(ref USID, USidOrg, ref OutletX, ref Qp, ref TWqp, ref caughtQFlag, ref caughtQCount, ref lastSeriesStart, ref seriesEnd, ref seriesStart,
                                                        originalElev, ref seriesResetCount, IterEpsHWScale, IterEpsHWMax, ref IterEpsHWMin, ref seriesIterations, ref useBisection, caughtQMode);
                                                    nextSeries = true;
                                                    break;
                                                }
                                                // GetStartCount_S1 chooses where the next sweep
                                                // begins after this head change.
                                                seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                            }
                                            else
                                            {
                                                // The structure passes at least its inflow, or has
                                                // none. Direction 2 marks a falling head; coming
                                                // from a rising step, the current head is stored as
                                                // the upper record.
                                                if (recessionDirection == 1)
                                                    OutletX[S].strHWelevMaxRec = OutletX[S].strHWelev;
                                                recessionDirection = 2;
                                                // Unless DrownZone is 2, the flow is fixed at the
                                                // inflow and the headwater that carries it is solved
                                                // for. For DrownZone 2 the computed flow and current
                                                // head are kept.
                                                if (OutletX[S].DrownZone != 2)
                                                {
                                                    if (Math.Abs(Qp.Q) < Math.Abs(upstreamQ))
                                                        ErrQ[S, E] = Math.Abs(Qp.Q - upstreamQ);
                                                    TWqp.SeriesConverge = 0;
                                                    TWqp.OTL.CulvertQ = 0;
                                                    TWqp.OTL.Q = upstreamQ;
                                                    CanDo = 0;
                                                    savedDrownElev = Qp.Elev;
                                                    Qp.Q = upstreamQ;
                                                    OutletX[S].Q = upstreamQ;
                                                    // The limits seed any unset headwater records,
                                                    // giving a bracket before the first bisection.
                                                    SetUpperLowerLimits(ref lowerLimit, ref upperLimit, S, ref OutletX, ref USID, ref OutletX[S].Qreverse, ref TWqp.OTL.TW);
                                                    if (OutletX[S].strHWelevMinRec == 0)
                                                        OutletX[S].strHWelevMinRec = lowerLimit;
                                                    if (OutletX[S].strHWelevMaxRec == 0)
                                                        OutletX[S].strHWelevMaxRec = upperLimit;

                                                    // The listed type codes are calculated per barrel
                                                    // with CALC_CLVT. Every other type goes through
                                                    // ConvergeOnHW.
                                                    structureType = StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant();
                                                    if (structureType == "FRMOTCLVBX" || structureType == "FRMOTCLVCR" || structureType == "FRMCULVERTBOX" || structureType == "FRMCULVERTCIR" || structureType == "FRMCULVERTARCH" || structureType == "FRMCULVERTELLIPSE")
                                                    {
                                                        // The inflow is split evenly between barrels: 9 over
                                                        // 3 barrels gives 3. nBarrels must be non-zero for
                                                        // this to be a real number.
                                                        barrelQ = upstreamQ / OutletX[S].nBarrels;
                                                        if (Math.Abs(barrelQ) > 0 || Qp.Qreverse == -1)
                                                        {
                                                            culvertErr = 0;
                                                            // In reverse, the surface is temporarily taken from
                                                            // Qp.strHWelev for CALC_CLVT and put back
                                                            // afterwards.
                                                            culvertReverse = Qp.Qreverse;
                                                            Qp.Q = barrelQ;
                                                            if (culvertReverse == -1)
                                                            {
                                                                culvertSavedElev = Qp.Elev;
                                                                Qp.Elev = Qp.strHWelev;
                                                            }
                                                            // Called with -1 as the third argument. HWelv then
                                                            // holds the headwater CALC_CLVT returns for barrelQ,
                                                            // which is compared with the current guess below.
                                                            CALC_CLVT(structureType, ref Qp, -1, ref barrelQ, ref HWelv, culvertReverse, ref culvertErr);
                                                            if (culvertReverse == -1)
                                                                Qp.Elev = culvertSavedElev;

                                                            var culvertHWDiff = HWelv - OutletX[S].strHWelev;
                                                            // Accepted when the returned head is within
                                                            // tolerance of the guess and the flows agree, or
                                                            // under precedence when the head alone agrees and
                                                            // the surface moved.
                                                            if (Math.Abs(culvertHWDiff) < IterEpsHWMin && Math.Abs(barrelQ - Qp.Q) < Qtolerance || Math.Abs(culvertHWDiff) < IterEpsHWMin && Engine.Current.Outfall.NotFlowPrecedence && Qp.Elev != culvertSavedElev)
                                                            {
                                                                TWqp.SeriesConverge = 0;
                                                                if (Qp.Q == 0)
                                                                    Qp.Q = barrelQ;
                                                                PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                                    ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                                break;
                                                            }

                                                            // A returned head below the lower record, in a
                                                            // forward step, bisects between both records. If the
                                                            // head already sits at their midpoint, the upper
                                                            // record shrinks to it first. Once within tolerance,
                                                            // the returned head becomes both head and lower
                                                            // record.
                                                            if (MasterQreverse != -1 && HWelv < OutletX[S].strHWelevMinRec && OutletX[S].strHWelevMinRec != 0 && OutletX[S].strHWelevMaxRec != 0)
                                                            {
                                                                OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;
                                                                if (OutletX[S].strHWelev == OutletX[S].bMiddle)
                                                                {
                                                                    OutletX[S].strHWelevMaxRec = OutletX[S].strHWelev;
                                                                    OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;
                                                                }
                                                                if (Math.Abs(OutletX[S].strHWelev - OutletX[S].bMiddle) < IterEpsHWMin)
                                                                {
                                                                    OutletX[S].strHWelev = HWelv;
                                                                    OutletX[S].strHWelevMinRec = HWelv;
                                                                }
                                                                else
                                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                                TWqp.SeriesConverge = -1;
                                                                Qp.strHWelev = OutletX[S].strHWelev;
                                                                seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                                break;
                                                            }

                                                            // The same rule for a returned head above the upper
                                                            // record, shrinking the lower record instead.
                                                            if (MasterQreverse != -1 && HWelv > OutletX[S].strHWelevMaxRec && OutletX[S].strHWelevMaxRec != 0 && OutletX[S].strHWelevMinRec != 0)
                                                            {
                                                                OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;
                                                                if (OutletX[S].strHWelev == OutletX[S].bMiddle)
                                                                {
                                                                    OutletX[S].strHWelevMinRec = OutletX[S].strHWelev;
                                                                    OutletX[S].bMiddle = (OutletX[S].strHWelevMinRec + OutletX[S].strHWelevMaxRec) / 2;
                                                                }
                                                                if (Math.Abs(OutletX[S].strHWelev - OutletX[S].bMiddle) < IterEpsHWMin)
                                                                {
                                                                    OutletX[S].strHWelev = HWelv;
                                                                    OutletX[S].strHWelevMaxRec = HWelv;
                                                                }
                                                                else
                                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                                TWqp.SeriesConverge = -1;
                                                                Qp.strHWelev = OutletX[S].strHWelev;
                                                                seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                                break;
                                                            }

                                                            // Otherwise, in a forward step, the returned head
                                                            // updates the upper record when flow falls short and
                                                            // the lower record otherwise. Under precedence it is
                                                            // averaged with the guess: HWelv 101 and guess 100
                                                            // give 100.5.
                                                            if (MasterQreverse != -1)
                                                            {
                                                                if (Math.Abs(OutletX[S].Q) < Math.Abs(upstreamQ) && Qp.Q != 0)
                                                                    OutletX[S].strHWelevMaxRec = HWelv;
                                                                else
                                                                    OutletX[S].strHWelevMinRec = HWelv;
                                                                if (Engine.Current.Outfall.NotFlowPrecedence)
                                                                    OutletX[S].strHWelev = (HWelv + OutletX[S].strHWelev) / 2;
                                                                else
                                                                    OutletX[S].strHWelev = HWelv;
                                                                Qp.strHWelev = OutletX[S].strHWelev;
                                                                TWqp.SeriesConverge = -1;
                                                                seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                                break;
                                                            }

                                                            // reverse flow through the culvert
                                                            OutletX[S].Q = Qp.Q;
                                                            // Reverse culvert flow: the surface is restored
                                                            // before the flow is compared.
                                                            Qp.Elev = culvertSavedElev;
                                                            if (Math.Abs(Qp.Q - upstreamQ) < Qtolerance)
                                                            {
                                                                PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                                    ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                                break;
                                                            }
                                                            // Under precedence the reverse bracket is narrowed
                                                            // by the connected series head and limited to the
                                                            // surface and tailwater.
                                                            if (Engine.Current.Outfall.NotFlowPrecedence)
                                                            {
                                                                OutletX[S].ReverseFlowHigh = getSeriesConnectStrHWElev(ref Qp.TW, ref OutletX, ref USID, S);
                                                                if (OutletX[S].ReverseFlowLow < Qp.Elev)
                                                                    OutletX[S].ReverseFlowLow = Qp.Elev;
                                                                if (OutletX[S].ReverseFlowHigh > Qp.TW)
                                                                    OutletX[S].ReverseFlowHigh = Qp.TW;
                                                            }
                                                            // Short flow moves the high end to the current head;
                                                            // otherwise the low end moves. With low 100, head
                                                            // 101 and short flow, the target is 100.5.
                                                            if (Math.Abs(Qp.Q) < Math.Abs(upstreamQ))
                                                            {
                                                                OutletX[S].ReverseFlowHigh = Qp.strHWelev;
                                                                reverseTarget = (Qp.strHWelev + OutletX[S].ReverseFlowLow) / 2;
                                                            }
                                                            else
                                                            {
                                                                OutletX[S].ReverseFlowLow = Qp.strHWelev;
                                                                reverseTarget = (Qp.strHWelev + OutletX[S].ReverseFlowHigh) / 2;
                                                            }
                                                            // A target within 1e-4 settles the structure.
                                                            // innerIterations is pushed to TWepsiter - 1, so at
                                                            // most one more unsettled visit is allowed.
                                                            if (Math.Abs(OutletX[S].strHWelev - reverseTarget) < 0.0001)
                                                            {
                                                                TWqp.SeriesConverge = 0;
                                                                if (innerIterations < TWqp.OTL.TWepsiter)
                                                                    innerIterations = TWqp.OTL.TWepsiter - 1;
                                                                if (Qp.Q == 0)
                                                                    Qp.Q = upstreamQ;
                                                                PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                                    ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                                break;
                                                            }
                                                            OutletX[S].strHWelev = reverseTarget;
                                                            Qp.strHWelev = OutletX[S].strHWelev;
                                                            TWqp.SeriesConverge = -1;
                                                            seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                            break;
                                                        }

                                                        // No barrel flow in a forward step: the head stays
                                                        // and the flow is zero, unless the head exceeds
                                                        // upperLimit. In that case CALC_CLVT (third argument
                                                        // 0) gives the barrel flow and the head is clamped
                                                        // to upperLimit.
                                                        HWelv = OutletX[S].strHWelev;
                                                        HGLds[S, E] = Qp.TW;
                                                        OutletX[S].Q = 0;

                                                        if (HWelv > upperLimit)
                                                        {
                                                            culvertErr = 0;
                                                            culvertReverse = Qp.Qreverse;
                                                            CALC_CLVT(structureType, ref Qp, 0, ref barrelQ, ref HWelv, culvertReverse, ref culvertErr);
                                                            // In reverse, the per-barrel flow is limited so the
                                                            // total stays within the flow already held in Qp.
                                                            if (Math.Abs(barrelQ * OutletX[S].nBarrels) > Math.Abs(Qp.Q) && MasterQreverse == -1)
                                                                barrelQ = Qp.Q / OutletX[S].nBarrels;
                                                            upstreamQ = barrelQ * OutletX[S].nBarrels;
                                                            OutletX[S].Q = upstreamQ;
                                                            HGLds[S, E] = Qp.TW;
                                                            OutletX[S].strHWelev = upperLimit;
                                                            seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                        }
                                                        else
                                                            ErrQ[S, E] = 0;
                                                    }
                                                    else if (Qp.Qreverse != -1 && MasterQreverse != -1)
                                                    {
                                                        // Forward, non-culvert structures: ConvergeOnHW
                                                        // searches between lowerLimit and upperLimit and
                                                        // returns the headwater in HWelv.
                                                        ConvergeOnHW(ref CanDo, ref FreeOut, ref Qtolerance, ref HWelv, S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID,
                                                            ref TWtemp, ref HGLds, ref ErrQ, ref OutletX, ref Qp, ref TWqp, ref lowerLimit, ref upperLimit);
                                                    }
                                                    else
                                                    {
                                                        // Reverse or mixed direction, non-culvert:
                                                        // ConvergeOnHW runs with the surface swapped to
                                                        // Qp.strHWelev. The head is then bisected within the
                                                        // reverse bracket, like the culvert reverse path but
                                                        // with a 1e-5 settle tolerance.
                                                        double convergeSavedElev = 0;
                                                        culvertReverse = Qp.Qreverse;
                                                        Qp.Q = upstreamQ;
                                                        if (culvertReverse == -1)
                                                        {
                                                            convergeSavedElev = Qp.Elev;
                                                            Qp.Elev = Qp.strHWelev;
                                                        }
                                                        ConvergeOnHW(ref CanDo, ref FreeOut, ref Qtolerance, ref HWelv, S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID,
                                                            ref TWtemp, ref HGLds, ref ErrQ, ref OutletX, ref Qp, ref TWqp, ref lowerLimit, ref upperLimit);
                                                        if (culvertReverse == -1)
                                                            Qp.Elev = convergeSavedElev;

                                                        var convergeHWDiff = HWelv - OutletX[S].strHWelev;
                                                        if (Math.Abs(convergeHWDiff) < IterEpsHWMin && Math.Abs(upstreamQ - Qp.Q) < Qtolerance)
                                                        {
                                                            TWqp.SeriesConverge = 0;
                                                            if (Qp.Q == 0)
                                                                Qp.Q = upstreamQ;
                                                            // PrecedenceFlowControl sees the step's original
                                                            // surface; the working surface is put back after it.
                                                            convergeSavedElev = Qp.Elev;
                                                            Qp.Elev = originalElev;
                                                            PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                                ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                            Qp.Elev = convergeSavedElev;
                                                            break;
                                                        }

                                                        OutletX[S].Q = Qp.Q;
                                                        // Uses the flow computed before Q was replaced by
                                                        // inflow, so the bracket side reflects the
                                                        // structure's own capacity.
                                                        if (Math.Abs(lastStructureQ) < Math.Abs(upstreamQ) - Qtolerance)
                                                        {
                                                            OutletX[S].ReverseFlowHigh = Qp.strHWelev;
                                                            reverseTarget = (Qp.strHWelev + OutletX[S].ReverseFlowLow) / 2;
                                                        }
                                                        else
                                                        {
                                                            OutletX[S].ReverseFlowLow = Qp.strHWelev;
                                                            reverseTarget = (Qp.strHWelev + OutletX[S].ReverseFlowHigh) / 2;
                                                        }
                                                        if (Math.Abs(OutletX[S].strHWelev - reverseTarget) < 1e-05)
                                                        {
                                                            TWqp.SeriesConverge = 0;
                                                            if (innerIterations < TWqp.OTL.TWepsiter)
                                                                innerIterations = TWqp.OTL.TWepsiter - 1;
                                                            if (Qp.Q == 0)
                                                                Qp.Q = upstreamQ;
                                                            PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                                ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                                            break;
                                                        }
                                                        OutletX[S].strHWelev = reverseTarget;
                                                        Qp.strHWelev = OutletX[S].strHWelev;
                                                        TWqp.SeriesConverge = -1;
                                                        seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                        break;
                                                    }
                                                    // CheckForFreeOutfall can still change the flag,
                                                    // CanDo, head and flow.
                                                    CheckForFreeOutfall(ref FreeOut, ref Qp.Qflg, ref CanDo, ref HWelv, ref Qp.Q, ref Qp.TW, S, ref OutletX, ref USID);
                                                }
                                                else
                                                {
                                                    // DrownZone 2: the current head and computed flow
                                                    // are accepted as they are.
                                                    HWelv = OutletX[S].strHWelev;
                                                    HGLds[S, E] = Qp.TW;
                                                    OutletX[S].Q = Qp.Q;
                                                }

                                                // The surface is restored and the flow is set to
                                                // inflow, so the later records hold the matched
                                                // value.
                                                Qp.Elev = savedDrownElev;
                                                Qp.Q = upstreamQ;
                                                // A negative CanDo restarts the solve at window 1..2
                                                // and ends this sweep.
                                                if (CanDo < 0)
                                                {
                                                    seriesStart = 1;
                                                    seriesEnd = 2;
                                                    S = Engine.Current.Outfall.nOutlets + 1;
                                                    skipToNextStructure = true;
                                                    break;
                                                }

                                                // Difference between the solved head and the guess.
                                                // It drives the large-jump bracket update and the
                                                // converged-change check.
                                                hwDiff = HWelv - OutletX[S].strHWelev;
                                                // The early exit is checked again after each
                                                // structure, with the same effect as at the start of
                                                // a sweep.
                                                if (TWqp.OTL.nTWcurves == 1 && OutletStatusExit(true, E, Engine.Current.Outfall.Etotal))
                                                    return;

                                                // detect the same structure cycling through repeated headwater values
                                                previousStructure = currentStructure;
                                                // Consecutive visits to the same structure store its
                                                // heads in StrElev. More than TWepsiter repeats
                                                // loosen the head tolerance by one step, reseed and
                                                // restart the pass. Once the tolerance can no longer
                                                // grow, the counters are pushed past their caps so
                                                // the solve stops.
                                                currentStructure = S;
                                                if (currentStructure == previousStructure)
                                                {
                                                    var repeatIndex = S;
                                                    repeatCount++;
                                                    StrElev[repeatCount] = OutletX[repeatIndex].strHWelev;
                                                    if (repeatCount > TWqp.OTL.TWepsiter)
                                                    {
                                                        if (IterEpsHWMin < IterEpsHWMax + 0.001)
                                                        {
                                                            IterEpsHWMin += IterEpsHWScale;
                                                            TWqp.SeriesConverge = -1;
                                                            Qp.Elev = originalElev;
                                                            SeedTW(ref OutletX, ref TWqp, ref Qp, ref USID);
                                                            lastSeriesStart = 0;
                                                            seriesResetCount = 0;
                                                            restartAll = true;
                                                            break;
                                                        }
                                                        recessionCount = TWqp.OTL.HWepsiter + 1;
                                                        seriesIterations = 1000;
                                                    }
                                                    else
                                                    {
                                                        // A head that equals an earlier stored one means the
                                                        // structure is cycling. It is averaged with the most
                                                        // recent different stored head, and the pass
                                                        // restarts from there.
                                                        for (int earlier = 1; earlier <= repeatCount - 1; earlier++)
                                                        {
                                                            if (StrElev[earlier] == StrElev[repeatCount])
                                                            {
                                                                recessionCount++;
                                                                for (int back = repeatCount; back >= 1; back--)
                                                                {
                                                                    if (StrElev[back] != OutletX[repeatIndex].strHWelev)
                                                                    {
                                                                        OutletX[repeatIndex].strHWelev = (OutletX[repeatIndex].strHWelev + StrElev[back]) / 2;
                                                                        OutletX[repeatIndex].bMiddle = OutletX[repeatIndex].strHWelev;
                                                                        break;
                                                                    }
                                                                }
                                                                repeatCount = 0;
                                                                TWqp.SeriesConverge = -1;
                                                                seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                                S = seriesEnd;
                                                                restartAll = true;
                                                                break;
                                                            }
                                                        }
                                                        if (restartAll)
                                                            break;
                                                    }
                                                }
                                                else
                                                    repeatCount = 0;

                                                // A jump larger than the threshold, for a structure
                                                // with no downstream structure, updates its bracket.
                                                // Going forward, a solved head below the guess
                                                // lowers bHi to the guess; otherwise bLow rises. For
                                                // bLow 100, guess 100.6 and HWelv 100.2 the result
                                                // is bHi 100.6 and a new head of 100.3.
                                                if (Math.Abs(hwDiff) > IterEpsHWMaxSTORE && OutletX[S].IDTWn == 0)
                                                {
                                                    if (Qp.Qreverse == 0)
                                                    {
                                                        if (hwDiff < 0)
                                                        {
                                                            OutletX[S].bHi = OutletX[S].strHWelev;
                                                            OutletX[S].strHWelevMaxRec = OutletX[S].strHWelev;
                                                        }
                                                        else
                                                        {
                                                            OutletX[S].bLow = OutletX[S].strHWelev;
                                                            if (OutletX[S].IDwsn > 0)
                                                                OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                        }
                                                        // Going forward, bHi may not exceed the first
                                                        // upstream structure's head. In reverse it may not
                                                        // fall below it, or below that structure's invert
                                                        // when it is dry.
                                                        if (OutletX[S].IDwsn > 0 && OutletX[S].bHi > OutletX[USID[S, 1]].strHWelev)
                                                            OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                    }
                                                    else
                                                    {
                                                        if (hwDiff > 0)
                                                            OutletX[S].bHi = OutletX[S].strHWelev;
                                                        else
                                                        {
                                                            OutletX[S].bLow = OutletX[S].strHWelev;
                                                            if (OutletX[S].IDwsn > 0)
                                                            {
                                                                if (OutletX[USID[S, 1]].strHWelev <= OutletX[USID[S, 1]].InvertElevation)
                                                                    OutletX[S].bHi = OutletX[USID[S, 1]].InvertElevation;
                                                                else
                                                                    OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                            }
                                                        }
                                                        if (OutletX[S].IDwsn > 0 && OutletX[S].bHi < OutletX[USID[S, 1]].strHWelev)
                                                            OutletX[S].bHi = OutletX[USID[S, 1]].strHWelev;
                                                    }
                                                    OutletX[S].bMiddle = (OutletX[S].bHi + OutletX[S].bLow) / 2;
                                                    OutletX[S].strHWelev = OutletX[S].bMiddle;
                                                    seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                    TWqp.SeriesConverge = -1;
                                                    // S is pushed past nOutlets to end this sweep; the
                                                    // next one starts from GetStartCount_S1.
                                                    S = Engine.Current.Outfall.nOutlets + 20;
                                                    skipToNextStructure = true;
                                                    break;
                                                }

                                                // Normal acceptance: the solved head replaces the
                                                // guess, the flow equals inflow and the results are
                                                // recorded.
                                                OutletX[S].strHWelev = HWelv;
                                                seriesStart = GetStartCount_S1(ref OutletX, ref USID, S, ref innerIterations);
                                                OutletX[S].Q = upstreamQ;
                                                Qp.Q = upstreamQ;
                                                Qp.Qflg = 0;
                                                QE[S, E] = Qp.Q;
                                                Mesg[S, E] = StringExtensions.TrimX(Qp.Mesg);
                                                Qerr[S, E] = Qp.Qflg;
                                                if (S == seriesEnd)
                                                    lastInSeries = -1;
                                            }

                                            // A settled structure always passes through
                                            // PrecedenceFlowControl before the sweep continues.
                                            if (TWqp.SeriesConverge == 0)
                                            {
                                                PrecedenceFlowControl(ref Qp, ref upstreamQ, ref precedenceMinQ, ref precedenceMinHW, ref precedenceMinTW, ref precedenceMaxQ, ref precedenceMaxHW,
                                                    ref innerIterations, ref OutletX, ref TWqp, ref USID, S, ref seriesStart, ref LastOutlet);
                                            }
                                        } while (false);

                                        if (restartAll || nextSeries)
                                            break;
                                        if (skipToNextStructure)
                                            continue;
                                    }

                                    if (Qp.Qflg == 0)
                                        OutletX[S].contribute = -1;
                                }

                                // Convergence also needs the head to stop moving between visits.
                                // For the window's last structure the smallest change and its
                                // state are recorded on the window end.
                                if (TWqp.SeriesConverge == 0)
                                {
                                    hwDiff = OutletX[S].strHWelev - OutletX[S].strHWelevPrev;
                                    if (Math.Abs(hwDiff) < Math.Abs(minHWChange) && lastInSeries == -1)
                                    {
                                        minHWChange = hwDiff;
                                        OutletX[seriesEnd].HWminVal = OutletX[S].strHWelev;
                                        OutletX[seriesEnd].HWminQ = OutletX[S].Q;
                                        OutletX[seriesEnd].Mesg = StringExtensions.TrimX(Qp.Mesg);
                                        OutletX[seriesEnd].HWerr = Qp.Qflg;
                                    }
                                    if (lastInSeries == -1)
                                    {
                                        // Damps a two-value oscillation: a change whose size
                                        // matches the previous one within 0.001 is averaged with
                                        // the previous head. For changes of +0.05 and then -0.05,
                                        // the head lands halfway.
                                        if (Math.Abs(hwDiff) > IterEpsHWMin && Math.Abs(Math.Abs(hwDiff) - Math.Abs(previousHWDiff)) <= 0.001)
                                            OutletX[S].strHWelev = (OutletX[S].strHWelev + OutletX[S].strHWelevPrev) / 2;
                                        previousHWDiff = hwDiff;
                                    }
                                    if (Math.Abs(hwDiff) > IterEpsHWMin)
                                        TWqp.SeriesConverge = -1;
                                    else
                                        TWqp.SeriesConverge = 0;
                                }
                                OutletX[S].Qflg = Qp.Qflg;
                                OutletX[S].strHWelevPrev = OutletX[S].strHWelev;
                            }
                        }

                        // An unsettled structure counts one inner iteration. At the limit its head
                        // is stored, and unless it is near the end (within two of nOutlets) the
                        // window slides past it with the counter reset. Otherwise the sweep
                        // restarts.
                        if (TWqp.SeriesConverge == -1 && S < Engine.Current.Outfall.nOutlets)
                        {
                            innerIterations++;
                            if (innerIterations == TWqp.OTL.TWepsiter)
                            {
                                if (OutletX[S].IDwsn == 0)
                                    strHW[S, E] = originalElev;
                                else
                                    strHW[S, E] = OutletX[S].strHWelev;
                            }
                            if (innerIterations != TWqp.OTL.TWepsiter || S >= Engine.Current.Outfall.nOutlets - 2)
                                break;
                            seriesStart = S + 1;
                            seriesEnd = seriesStart + 1;
                            innerIterations = 0;
                            TWqp.SeriesConverge = -1;
                            nextSeries = true;
                            break;
                        }

                        // Linked structures get a single "REMARKS: " prefix on their message,
                        // however often they are visited.
                        if (OutletX[S].IDTWn > 0 || OutletX[S].IDwsn > 0)
                        {
                            if (Mesg[S, E].IndexOf("REMARKS:") == -1)
                                Mesg[S, E] = "REMARKS: " + Mesg[S, E];
                        }
                        // Head-of-chain structures report the step surface as headwater; linked
                        // ones report their solved head.
                        if (OutletX[S].IDwsn == 0)
                            strHW[S, E] = originalElev;
                        else
                            strHW[S, E] = OutletX[S].strHWelev;

                        // Downstream hydraulic grade: in reverse it is the downstream structure's
                        // head, or the outfall tailwater when there is none.
                        if (Qp.Qreverse == -1)
                        {
                            if (OutletX[S].IDTWn > 0)
                                HGLds[S, E] = OutletX[OutletX[S].IDTWn].strHWelev;
                            else
                                HGLds[S, E] = TWqp.OTL.TW;
                        }
                        else if (Qp.Qreverse == 0)
                        {
                            // Going forward, the downstream head comes from the IDTWn slot, which
                            // is index 0 when there is none. A datum above that head can set the
                            // -99998.5 marker, which the head-error pass picks up through its
                            // -88887 threshold.
                            var downstreamHW = OutletX[OutletX[S].IDTWn].strHWelev;
                            if (OutletX[S].DatumElevation > downstreamHW)
                            {
                                if (OutletX[S].OrificeOrientation == OrificeOrientationType.PerpendicularToWaterSurface && Qp.Elev < OutletX[S].DatumElevation)
                                {
                                    if (downstreamHW - OutletX[S].InvertElevation <= 0.0001 && OutletX[S].DrownZone == 0)
                                        HGLds[S, E] = -99998.5;
                                }
                                else if (OutletX[S].DatumElevation >= OutletX[S].InvertElevation && ((int)OutletX[S].OrificeOrientation == 0 || downstreamHW - OutletX[S].InvertElevation <= 0.0001))
                                {
                                    if (OutletX[S].DrownZone == 0)
                                        HGLds[S, E] = OutletX[S].DatumElevation;
                                    else
                                        HGLds[S, E] = downstreamHW;
                                }
                                else
                                    HGLds[S, E] = downstreamHW;
                            }
                            else
                                HGLds[S, E] = downstreamHW;
                        }
                    }

                    // restartAll and exitSeries both leave the inner loop; nextSeries goes
                    // straight to the next sweep.
                    if (restartAll || exitSeries)
                        break;
                    if (nextSeries)
                        continue;

                    // Mass-balance check for a window whose last structure has more than one
                    // upstream link. It is skipped when the upstream flow is tiny and the last
                    // head change is outside tolerance.
                    if (CanDo >= 0)
                    {
                        var upstreamQAbs = Math.Abs(OutletX[seriesStart].Q);
                        var hwCheckTol = IterEpsHWMin + 0.0001;
                        if (OutletX[seriesEnd].IDwsn > 1)
                        {
                            if (upstreamQAbs > 0.001 || upstreamQAbs <= 0.001 && Math.Abs(hwDiff) <= hwCheckTol)
                            {
                                if (TWqp.SeriesConverge == 0 || OutletX[seriesStart].On_Renamed == 1 && OutletX[seriesEnd].On_Renamed == 1)
                                {
                                    upstreamQ = 0;
                                    for (int n = 1; n <= OutletX[seriesEnd].IDwsn; n++)
                                        upstreamQ += OutletX[USID[seriesEnd, n]].Q;
                                    if (Math.Abs(OutletX[seriesEnd].Q) > Math.Abs(upstreamQ))
                                        qScale = Math.Abs(OutletX[seriesEnd].Q);
                                    else
                                        qScale = Math.Abs(upstreamQ);
                                    relativeQError = 0;
                                    if (qScale != 0)
                                        relativeQError = Math.Abs(OutletX[seriesEnd].Q - upstreamQ) / qScale;
                                    if (relativeQError > Math.Abs(OutletX[seriesEnd].Q - upstreamQ))
                                        relativeQError = Math.Abs(OutletX[seriesEnd].Q - upstreamQ);
                                    // At most two failed balance checks are counted per call. Each
                                    // failure pushes the inflow into the cQQtotal history, lets
                                    // CheckCaughtQ adjust the window and tolerances, and repeats
                                    // the sweep.
                                    if (relativeQError > Qtolerance && totalQCheckCount < 2)
                                    {
                                        if (TWqp.SeriesConverge != 0 || totalQCheckCount <= 10)
                                        {
                                            if (TWqp.SeriesConverge == 0)
                                                totalQCheckCount++;
                                            caughtQCount++;
                                            TWqp.SeriesConverge = -1;
                                            for (int n = LockedEpsQ; n >= 2; n--)
                                                cQQtotal[n] = cQQtotal[n - 1];
                                            cQQtotal[1] = upstreamQ;
                                            CheckCaughtQ(ref USID, USidOrg, ref OutletX, ref Qp, ref TWqp, ref caughtQFlag, ref caughtQCount, ref lastSeriesStart, ref seriesEnd, ref seriesStart,
                                                originalElev, ref seriesResetCount, IterEpsHWScale, IterEpsHWMax, ref IterEpsHWMin, ref seriesIterations, ref useBisection, caughtQMode);
                                            continue;
                                        }
                                    }
                                }
                            }
                        }

                        // A settled window that is not yet at the end slides down by one
                        // structure.
                        if (TWqp.SeriesConverge == 0 && seriesEnd < Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw)
                        {
                            seriesStart = seriesEnd;
                            seriesEnd++;
                            TWqp.SeriesConverge = -1;
                        }

                        // The whole chain is settled. Every linked structure's imbalance (Q minus
                        // inflow) goes into column 1 of StructEps and raises ErrQ if larger. Any
                        // imbalance over tolerance without precedence restarts at 1..2.
                        if (TWqp.SeriesConverge == 0)
                        {
                            seriesIterations++;
                            maxStructEps = 0;
                            LastOutlet = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                            for (int y = 1; y <= LastOutlet; y++)
                            {
                                if (OutletX[y].IDwsn != 0)
                                {
                                    upstreamQ = 0;
                                    for (int n = 1; n <= OutletX[y].IDwsn; n++)
                                        upstreamQ += OutletX[USID[y, n]].Q;
                                    StructEps[y, 1] = OutletX[y].Q - upstreamQ;
                                    if (Math.Abs(StructEps[y, 1]) > ErrQ[y, E])
                                        ErrQ[y, E] = Math.Abs(StructEps[y, 1]);
                                    if (Math.Abs(StructEps[y, 1]) > Math.Abs(maxStructEps))
                                        maxStructEps = StructEps[y, 1];
                                    if (Math.Abs(StructEps[y, 1]) > Qtolerance && !OutletX[y].IsPrecedenceDownStream && !OutletX[y].IsPrecedenceUpStream)
                                    {
                                        seriesStart = 1;
                                        seriesEnd = 2;
                                        TWqp.SeriesConverge = -1;
                                    }
                                }
                            }

                            // Before restarting, the current imbalances are compared with each
                            // stored sweep. A match within 0.0001 for every structure stops the
                            // search (x = 100). If the largest imbalance is also within
                            // IterEpsQMax1, the solve is accepted as stuck but close enough.
                            if (TWqp.SeriesConverge == -1)
                            {
                                for (int x = 2; x <= LockedEps; x++)
                                {
                                    epsDiffers = 0;
                                    LastOutlet = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                                    for (int t = 1; t <= LastOutlet; t++)
                                    {
                                        if (Math.Abs(StructEps[t, x] - StructEps[t, 1]) > 0.0001)
                                            epsDiffers = -1;
                                    }
                                    if (epsDiffers == 0)
                                        x = 100;
                                }
                                if (epsDiffers == 0 && Math.Abs(maxStructEps) <= IterEpsQMax1)
                                    TWqp.SeriesConverge = 0;
                            }
                            else
                            {
                                // A clean sweep clears the stored imbalance history to 999.
                                // StructEps therefore needs rows up to 25 and columns up to
                                // LockedEps.
                                for (int t = 1; t <= 25; t++)
                                {
                                    for (int x = 1; x <= LockedEps; x++)
                                        StructEps[t, x] = 999;
                                }
                            }

                            // Shifts the history one column right, so column 1 is free for the
                            // next sweep.
                            for (int x = LockedEps; x >= 2; x--)
                            {
                                LastOutlet = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                                for (int y = 1; y <= LastOutlet; y++)
                                    StructEps[y, x] = StructEps[y, x - 1];
                            }
                        }
                    }
                }

                // A restart requested inside a sweep starts a fresh outer pass.
                if (restartAll)
                    continue;

                var repeatPass = false;
                if (CanDo == -2)
                    Engine.Current.Outfall.OutOfRange = 1;
                // Slot 0 of strHW holds the outfall tailwater, so IDTWn 0 lookups in the
                // head-error pass read it.
                strHW[0, E] = TWqp.OTL.TW;

                // Without backwater coupling, each non-tailwater structure goes to the output
                // table and then into ComputeComposite, which fills column sCN. The composite flow
                // comes from Qprecedence and the generic summary is skipped.
                if (TWqp.OTL.TWbackwater == 0)
                {
                    for (S = 1; S <= Engine.Current.Outfall.nOutlets; S++)
                    {
                        if (OutletX[S].sType.IndexOf("OTTW") < 0)
                        {
                            GetOutlet(ref Qp, ref TWqp, ref OutletX, S, ref E);
                            ComputeOutputTable(ref E, S, ref sCN, ref sCNprev, ref QE, ref QC, ref Qprecedence, ref Qerr, ref D, ref QCerr, ref Qoff, ref OutletX, ref Qp);
                        }
                    }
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
                    Qp.Q = Qprecedence;
                    skipSummary = true;
                    break;
                }

                // Reaching the iteration caps marks the step as failed: every structure gets flag
                // -2, zero flow and the non-convergence message, and the composite column records
                // zero. OutOfRange and TWerr are set.
                if (!Engine.Current.Outfall.NotFlowPrecedence && recessionCount > TWqp.OTL.HWepsiter && (seriesIterations > TWqp.OTL.TWepsiter || innerIterations > TWqp.OTL.TWepsiter)
                    || Engine.Current.Outfall.NotFlowPrecedence && recessionCount > 2000 && (seriesIterations > TWqp.OTL.TWepsiter || innerIterations > TWqp.OTL.TWepsiter))
                {
                    Qp.Qflg = -2;
                    Qp.Q = 0;
                    for (int n = 1; n <= Engine.Current.Outfall.nOutlets; n++)
                    {
                        OutletX[n].Qflg = -2;
                        OutletX[n].Q = 0;
                        OutletX[n].Mesg = "Could not converge.";
                        Mesg[n, E] = StringExtensions.TrimX(OutletX[n].Mesg);
                        QE[n, E] = 0;
                        QC[n, E] = 0;
                        QCerr[n, E] = -2;
                    }
                    sCN = Engine.Current.Outfall.nOutlets + 1;
                    QCerr[sCN, E] = -2;
                    QC[sCN, E] = 0;
                    D[sCN, E] = "COULD NOT CONVERGE";
                    Qprecedence = 0;
                    QEtw[E] = 0;
                    QEtwt[E] = 0;
                    Engine.Current.Outfall.OutOfRange = 1;
                    TWqp.OTL.TWerr = -1;
                    skipSummary = true;
                    break;
                }

                // Composite column defaults for a normal finish: flag -1 unless a later result
                // overwrites it.
                sCN = Engine.Current.Outfall.nOutlets + 1;
                QCerr[sCN, E] = -1; // default for if no converge found 
                QC[sCN, E] = 0;
                D[sCN, E] = "";
                Qprecedence = 0;
                flowingIds = " ";
                noFlowIds = " ";
                maxErrHW = -9.999999E6;
                // This pass reaches one structure further than the sweeps do.
                LastOutlet = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw + 1;
                for (S = 1; S <= LastOutlet; S++)
                {
                    if (OutletX[S].sType.IndexOf("OTTW") < 0)
                    {
                        // A structure counts as flowing with flag 0 and non-zero flow; only those
                        // without a downstream structure add to the composite. A (into B) 5, B (no
                        // IDTWn) 5 and C (no IDTWn) 2 give 7.
                        if (OutletX[S].Qflg == 0 && Math.Abs(OutletX[S].Q) > 0)
                        {
                            flowingIds = flowingIds + StringExtensions.TrimX(OutletX[S].ID) + ",";
                            if (OutletX[S].IDTWn == 0)
                                Qprecedence = Qprecedence + OutletX[S].Q;
                        }
                        else
                        {
                            noFlowIds = noFlowIds + StringExtensions.TrimX(OutletX[S].ID) + ",";
                            // A structure flagged -2 stops the summary and zeroes the composite. S
                            // is pushed past nOutlets so the loop cannot resume.
                            if (OutletX[S].Qflg == -2)
                            {
                                S = Engine.Current.Outfall.nOutlets + 2;
                                Qp.Qflg = -2;
                                Qprecedence = 0;
                                break;
                            }
                        }

                        // Head error: how far this structure's downstream hydraulic grade is from
                        // the downstream structure's solved headwater.
                        var outletType = StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant();
                        rendatiaDownstream = HGLds[S, E];
                        hwDownstream = strHW[OutletX[S].IDTWn, E];
                        // A zero grade with no flow takes the downstream head, so no error arises.
                        if (rendatiaDownstream == 0 && Math.Abs(OutletX[S].Q) <= 0.0001)
                            rendatiaDownstream = hwDownstream;
                        // Going forward, a grade at the datum with the downstream head below both
                        // invert and datum is treated as a free outfall (-88888 head marker). The
                        // two listed types are excluded when they have a drown zone.
                        if (OutletX[S].Qreverse == 0 && Math.Abs(rendatiaDownstream - OutletX[S].DatumElevation) <= 0.001 && hwDownstream - OutletX[S].InvertElevation <= -0.0001 && hwDownstream - OutletX[S].DatumElevation <= -0.0001)
                        {
                            if (outletType != "FRMOTSTAND" && outletType != "FRMOTINLBX" || !(OutletX[S].DrownZone > 0))
                            {
                                hwDownstream = -88888;
                                HGLds[S, E] = -99998.5;
                            }
                        }

                        // Cases that yield zero error: markers, a head above the orifice top with
                        // low downstream levels, and grade and head both at or below the datum.
                        // Others use the absolute difference, or the head above invert when the
                        // grade carries a marker.
                        if (Math.Abs(OutletX[S].Q) > 1e-06)
                        {
                            if (OutletX[S].DrownZone > 0 && Qp.Qreverse != -1 && (outletType == "FRMOTSTAND" || outletType == "FRMOTINLBX"))
                                ErrHW[S, E] = Math.Abs(rendatiaDownstream - hwDownstream);
                            else if (hwDownstream <= -88887)
                                ErrHW[S, E] = 0;
                            else if (OutletX[S].strHWelev >= OutletX[S].orTop && hwDownstream < OutletX[S].DatumElevation && rendatiaDownstream < OutletX[S].InvertElevation)
                                ErrHW[S, E] = 0;
                            else if (rendatiaDownstream < -88887)
                            {
                                if (hwDownstream > OutletX[S].InvertElevation)
                                    ErrHW[S, E] = hwDownstream - OutletX[S].InvertElevation;
                                else
                                    ErrHW[S, E] = 0;
                            }
                            else if (rendatiaDownstream <= OutletX[S].InvertElevation + 0.001)
                                ErrHW[S, E] = Math.Abs(rendatiaDownstream - hwDownstream);
                            else if (rendatiaDownstream <= OutletX[S].DatumElevation + 0.001 && hwDownstream <= OutletX[S].DatumElevation)
                                ErrHW[S, E] = 0;
                            else
                                ErrHW[S, E] = Math.Abs(rendatiaDownstream - hwDownstream);
                        }
                        else
                            ErrHW[S, E] = 0;
                    }

                    if (Math.Abs(ErrHW[S, E]) > maxErrHW)
                        maxErrHW = Math.Abs(ErrHW[S, E]);
                }

                // A settled solve with a head error above both tolerances repeats the outer pass
                // from window 1..2.
                if (TWqp.SeriesConverge == 0 && maxErrHW > IterEpsHWMin && maxErrHW > IterEpsHWMaxSTORE)
                {
                    TWqp.SeriesConverge = -1;
                    repeatPass = true;
                }
                // The pass loop ends without repeating once recessions pass HWepsiter, and in any
                // case after HWepsiter passes.
                if (recessionCount > TWqp.OTL.HWepsiter || !repeatPass)
                    break;
                seriesStart = 1;
                seriesEnd = 2;
                outerPassCount++;
                if (outerPassCount >= TWqp.OTL.HWepsiter)
                    break;
            }

            if (!skipSummary)
            {
                // Composite flow: the summed flow of terminal structures, else a positive flow
                // carried from the previous step, else the last inflow.
                if (Qprecedence != 0)
                    Qp.Q = Qprecedence;
                else if (Qp.Qprev != 0 && Qp.Qprev != -9.999999E6 && Qp.Qprev > 0)
                    Qp.Q = Qp.Qprev;
                else if (Qp.IsPrecedenceUpStream || Qp.IsPrecedenceDownStream || innerIterations <= 2 && Mesg[sCN, E].IndexOf("below") != -1)
                    Qp.Q = upstreamQ;
                else
                    Qp.Q = upstreamQ;
                QC[sCN, E] = Qp.Q;
                // A -1 flag becomes 0 when Emax and E2 differ by more than 0.0011 and there are
                // more than three outlets.
                if (Math.Abs(Qp.Emax - Qp.E2) > 0.0011 && Qp.Qflg == -1 && Engine.Current.Outfall.nOutlets > 3)
                    Qp.Qflg = 0;
                QCerr[sCN, E] = Qp.Qflg;
                if (Qp.Qflg != -2)
                {
                    // Drops the trailing comma: " A,B," becomes " A,B". With no flowing ID the
                    // single space becomes an empty string.
                    flowingIds = flowingIds.Substring(0, flowingIds.Length - 1);
                    noFlowIds = StringExtensions.TrimX(noFlowIds.Substring(0, noFlowIds.Length - 1));
                    if (!string.IsNullOrEmpty(StringExtensions.TrimX(noFlowIds)))
                        D[sCN, E] = flowingIds + "  (no Q: " + noFlowIds + ")";
                    else
                        D[sCN, E] = flowingIds;
                }
            }

            // Restores the step's surface and tailwater and keeps the composite flow as the next
            // step's fallback.
            Qp.TW = TWtmp;
            Qp.Elev = originalElev;
            TWqp.OTL.CulvertQ = 0;
            Qp.Qprev = Qp.Q;
            // The riser warning is raised at most once per outfall, when a structure's message
            // (1..nOutlets-2) names the riser orifice equation.
            if (!Engine.Current.Outfall.RiserWarning)
            {
                for (int n = 1; n <= Engine.Current.Outfall.nOutlets - 2; n++)
                {
                    if (OutletX[n].Mesg.IndexOf("Riser orifice equation controlling") > -1)
                    {
                        Engine.Current.Outfall.RiserWarning = true;
                        Engine.Current.AddWarningMessage(WarningMessageKeys.RiserOrificeControlling, new object[] { ((ICloneable<IDataHeader>)Engine.Current.CurrentHeader).Clone() });
                    }
                }
            }
            // Passing either iteration limit adds the non-convergence warning, also at most once
            // per outfall.
            if (seriesIterations > TWqp.OTL.TWepsiter || innerIterations > TWqp.OTL.TWepsiter)
            {
                if (!Engine.Current.Outfall.ConvergenceWarning)
                {
                    Engine.Current.Outfall.ConvergenceWarning = true;
                    Engine.Current.AddWarningMessage(WarningMessageKeys.OutletNotConverged, new object[] { ((ICloneable<IDataHeader>)Engine.Current.CurrentHeader).Clone() });
                }
            }
        }
    }
}
