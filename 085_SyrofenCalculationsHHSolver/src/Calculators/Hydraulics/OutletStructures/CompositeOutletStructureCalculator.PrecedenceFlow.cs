/*
 * Supports the composite outlet solver, which adds up flow through several outlet structures,
 * stepping through elevation steps indexed by E. PrecedenceFlow runs once per iteration. It
 * compares the flows and headwater it receives with the values it recorded on the previous call.
 * Once they stop changing and one side's peak flow dominates, it pins the headwater and marks the
 * structure as downstream- or upstream-controlled. ComputeOutputTable picks an EQUAL, ADD or
 * FINDCONTROL rule from ChkTW and writes the controlling flow, error flag and description into the
 * QC, QCerr and D tables indexed [structure, E]; all three rules locate related structures through
 * FindCN. Tailwater elevations come from a channel section calculator that is built on first use
 * and then reused.
 */
using System;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        /// <summary>
        /// Requests another solver pass through NextLoopForcalculation, and recomputes S1 whenever
        /// it pins a headwater. When neither precedence flag ends up set, NextLoopForcalculation
        /// stays false.
        /// </summary>
        private void PrecedenceFlow(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal, ref double MaxQp, ref double Qtolerance, ref int Trial2, ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, int S, ref int S1, ref int nOutlets, ref string[,] Mesg, ref bool NextLoopForcalculation, ref int E)
        {
            // Returning here also skips the record updates below, so the recorded values stay as
            // they were before this call.
            if (Engine.Current.Outfall.NotFlowPrecedence) { return; }
            double QTotalAbs = 0;
            double QpQAbs = 0;
            QTotalAbs = Math.Abs(QTotal);
            if (QTotalAbs < 1) { QTotalAbs = 1; }
            QpQAbs = Math.Abs(Qp.Q);
            if (QpQAbs < 1) { QpQAbs = 1; }
            double deltaQTotal = 0;
            double deltaQp = 0;
            double deltaStructureWSElev = 0;
            double deltaFlow;
            // Each difference is measured against the values stored on the previous call, so the
            // first call compares against whatever the caller seeded the records with.
            deltaQTotal = Math.Abs(QRecordTotal - QTotal);
            deltaQp = Math.Abs(QRecordQp - Qp.Q);
            deltaStructureWSElev = Math.Abs(strElevRecord - Qp.strHWelev);
            deltaFlow = Math.Abs(QTotal - Qp.Q);
            // The records are overwritten only after the differences are taken; reversing these
            // steps would make every delta zero.
            QRecordTotal = QTotal;
            QRecordQp = Qp.Q;
            strElevRecord = Qp.strHWelev;
            NextLoopForcalculation = false;
            int i = 0;
            // MaxQtotal and MaxQp are running peaks of absolute flow across calls and never
            // decrease, so the dominance ratios used below compare peaks, not current flows.
            if (MaxQtotal < Math.Abs(QTotal)) { MaxQtotal = Math.Abs(QTotal); }
            if (MaxQp < Math.Abs(Qp.Q)) { MaxQp = Math.Abs(Qp.Q); }
            double strik = 0;
            // Downstream precedence needs four things: the structure flow has stopped changing or
            // equals the total within Qtolerance, the headwater has moved less than 0.005, at
            // least the second trial is running, and the structure is not yet flagged. The total
            // peak must also exceed twice the structure peak; for example, MaxQtotal 50 against
            // MaxQp 20 passes because 50 > 40.
            if ((deltaQp < Qtolerance || deltaFlow < Qtolerance) &&
                (deltaStructureWSElev < 0.005 && Trial2 > 1 &&
                 (OutletX[S].IsPrecedenceDownStream == false && MaxQtotal > MaxQp * 2)))
            {
                if ((Qp.Qreverse == 0))
                {
                    // In forward flow, the headwater is pinned to the pond elevation Elev when the
                    // two differ by under 0.005. The allowance widens to 0.1 when the total peak
                    // exceeds 100 times this structure's peak.
                    if ((Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 ||
                        (Math.Abs(Qp.Elev - Qp.strHWelev) < 0.1 && MaxQtotal > MaxQp * 100)))
                    {
                        {
                            Qp.strHWelev = Qp.Elev;
                            OutletX[S].strHWelev = Qp.strHWelev;
                            OutletX[S].IsPrecedenceDownStream = true;
                            Qp.IsPrecedenceDownStream = true;
                            // Setting SeriesConverge to -1 marks a freshly pinned structure. The
                            // branches at the end set 0 on later calls once the flag is already
                            // set.
                            TWqp.SeriesConverge = -1;
                            OutletX[S].Q = Qp.Q;
                            S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                            NextLoopForcalculation = true;
                            return;
                        }
                    }
                }

                // Reverse flow case. There are three ways to pin headwater: match the pond within
                // 0.005 (or 0.05 when the ratio exceeds 100), a pond below the invert of the last
                // upstream structure in series, or headwater already at this structure's invert. These are
                // checked in this order, and the first match sets the elevation.
                if ((Qp.Qreverse == -1))
                {
                    if ((Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 ||
                        (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.05 && MaxQtotal > MaxQp * 100)))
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

                    // The outer test required this flag to be false on entry, so it is true here
                    // only when one of the three reverse-flow branches above has just set it.
                    if (OutletX[S].IsPrecedenceDownStream)
                    {
                        TWqp.SeriesConverge = -1;
                        OutletX[S].Q = Qp.Q;
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        NextLoopForcalculation = true;
                        return;
                    }
                }
            }
            else if ((deltaQTotal < Qtolerance || deltaFlow < Qtolerance) &&
                (deltaStructureWSElev < 0.005 && Trial2 > 1 && (OutletX[S].IsPrecedenceUpStream == false && MaxQp > MaxQtotal * 3)))
            {
                // Reached through the upstream test. It mirrors the downstream one but uses the
                // change in total flow, checks the upstream flag, and needs the structure peak to
                // exceed three times the total peak; for example, MaxQp 40 against MaxQtotal 10
                // passes because 40 > 30.
                if ((Qp.Qreverse == 0))
                {
                    // The target elevation strik is the tailwater when that lies above the invert.
                    // A TW of -88888 selects the higher of KeepedElevation and the invert, and
                    // anything else falls back to the invert.
                    if (Qp.TW > Qp.InvertElevation)
                    {
                        strik = Qp.TW;
                    }
                    else if (Qp.TW == -88888)
                    {
                        strik = Math.Max(Qp.KeepedElevation, Qp.InvertElevation);
                    }
                    else
                    {
                        strik = Qp.InvertElevation;
                    }

                    // The first test rounds both sides to 3 decimals and then rounds the
                    // difference to 6 decimals. With the < 0.005 bound, this holds for any
                    // difference under 0.005. The second test allows up to 0.05 at 2-decimal
                    // rounding when this structure's peak flow exceeds 100 times the combined
                    // peak.
                    if (Math.Abs(Math.Round(Math.Round(Qp.strHWelev, 3) - Math.Round(strik, 3), 6)) < 0.005 ||
                        (Math.Abs(Math.Round(Qp.strHWelev, 2) - Math.Round(strik, 2)) < 0.05 && MaxQp > MaxQtotal * 100))
                    {
                        OutletX[S].IsPrecedenceUpStream = true;
                        Qp.IsPrecedenceUpStream = true;
                        Qp.strHWelev = strik;
                        OutletX[S].strHWelev = Qp.strHWelev;
                        TWqp.SeriesConverge = -1;
                        // An upstream-controlled structure carries the whole combined flow, so
                        // both the working copy and the array entry take QTotal.
                        Qp.Q = QTotal;
                        OutletX[S].Q = QTotal;
                        S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                        NextLoopForcalculation = true;
                        return;
                    }
                }
                else if (Qp.Qreverse == -1 && Math.Abs(Qp.strHWelev - Qp.TW) < 0.005)
                {
                    // In reverse flow, the upstream pin happens only when the headwater already
                    // lies within 0.005 of the tailwater.
                    OutletX[S].IsPrecedenceUpStream = true;
                    Qp.IsPrecedenceUpStream = true;
                    Qp.strHWelev = Qp.TW;
                    OutletX[S].strHWelev = Qp.TW;
                    TWqp.SeriesConverge = -1;
                    Qp.Q = QTotal;
                    OutletX[S].Q = QTotal;
                    S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                    NextLoopForcalculation = true;
                    return;
                }
            }

            // Reached when nothing was newly pinned on this call. A structure flagged on an
            // earlier call keeps requesting passes, with SeriesConverge set to 0.
            if (OutletX[S].IsPrecedenceDownStream)
            {
                for (i = 1; i <= nOutlets; i++)
                {
                    if ((OutletX[i].IDTWn == S))
                    {
                        // Messages that contain "below" are kept, so an existing below-invert
                        // warning is not overwritten by the precedence note. Only the structures
                        // whose tailwater index IDTWn equals S are relabelled.
                        if ((Mesg[i, E].IndexOf("below") == -1))
                        {
                            Mesg[i, E] = "FLOW PRECEDENCE SET TO DOWNSTREAM CONTROLLING STRUCTURE";
                        }
                    }
                }

                TWqp.SeriesConverge = 0;
                NextLoopForcalculation = true;
                return;
            }
            else if (OutletX[S].IsPrecedenceUpStream)
            {
                // Unlike the downstream branch, only this structure's own message is relabelled.
                if ((Mesg[S, E].IndexOf("below") == -1))
                {
                    Mesg[S, E] = "FLOW PRECEDENCE SET TO UPSTREAM CONTROLLING STRUCTURE";
                }

                // The flow is forced to the total on every call while the upstream flag stays set,
                // not only on the call that set it.
                Qp.Q = QTotal;
                OutletX[S].Q = QTotal;
                TWqp.SeriesConverge = 0;
                NextLoopForcalculation = true;
                return;
            }
        }

        /// <summary>
        /// Turns the structure off (Qflg and Off both -1) when the pond elevation falls outside the
        /// band from E1 to E2, unless that band edge coincides with the structure's own limit.
        /// </summary>
        private void RANGE(ref CalcOutletType Qp)
        {
            double EdiffMin = 0;
            double EdiffMax = 0;
            double Elow = Qp.E1;
            double Ehigh = Qp.E2;
            Qp.Qflg = 0;
            // The two margins shift by 0.0001. For example, with E1 = 100 and Elev = 99.99,
            // EdiffMin = 99.99 - 99.9999 = -0.0099, which is under 0.0001, so the lower edge is
            // the one tested.
            EdiffMin = Math.Round(Qp.Elev - (Elow - 0.0001), 6);
            EdiffMax = Math.Round(Ehigh - 0.0001 - Qp.Elev, 6);

            // If both margins are small, only the lower-edge rule applies, because the upper test
            // is reached through else.
            if (EdiffMin < 0.0001 || EdiffMax < 0.0001)
            {
                if (EdiffMin < 0.0001)
                {
                    // Sitting below E1 is accepted when E1 is the invert itself (within 0.001).
                    // Above E2 is accepted when E2 equals Emax within 0.0011.
                    if (Math.Abs(Qp.InvertElevation - Elow) > 0.001)
                    {
                        Qp.Qflg = -1;
                    }
                }
                else if (Math.Abs(Qp.Emax - Ehigh) > 0.0011)
                {
                    Qp.Qflg = -1;
                }
            }
            else
            {
                Qp.Qflg = 0;
            }

            // Off mirrors Qflg, so later code can read either one.
            if ((Qp.Qflg == -1))
            {
                Qp.Off = -1;
            }
            else
            {
                Qp.Off = 0;
            }
        }

        /// <summary>
        /// Builds the headwater bracket that the caller searches between.
        /// </summary>
        private void SetUpperLowerLimits(
             ref double H_Lower, ref double H_Upper,
             int S,
             ref CalcOutletType[] OutletX,
             ref int[,] USID, ref int Qreverse,
             ref double TWelev)
        {
            H_Lower = OutletX[S].strHWelevMin;
            if (Qreverse == 0)
            {
                // In forward flow, the upper bound is the headwater of the first upstream
                // structure listed for S in USID. In reverse flow, it is the tailwater elevation
                // when there is no tailwater structure (IDTWn 0), or otherwise that structure's
                // headwater.
                H_Upper = OutletX[USID[S, 1]].strHWelev;
            }
            else if (OutletX[S].IDTWn == 0)
            {
                H_Upper = TWelev;
            }
            else
            {
                H_Upper = OutletX[OutletX[S].IDTWn].strHWelev;
            }

            // The bracket is never inverted; at worst it collapses to zero width at H_Lower.
            if (H_Upper <= H_Lower)
            {
                H_Upper = H_Lower;
            }
        }

        /// <summary>
        /// Fills one cell of the output tables for structure S at elevation step E.
        /// </summary>
        private void ComputeOutputTable(ref int E, int S, ref int sCN, ref int sCNprev, ref double[,] QE, ref double[,] QC, ref double Qprecedence, ref int[,] Qerr, ref string[,] D, ref int[,] QCerr, ref int[,] Qoff, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            string chktw = null;

            // For a structure whose type contains OTNULL (after trimming and upper-casing), its
            // own flow QE is first replaced by the combined flow of the structure found by
            // matching IDOut to its ID. The selected rule then works with that value.
            if ((OutletX[S].sType.TrimX().ToUpperInvariant().IndexOf("OTNULL") > -1))
            {
                PrecedenceQ_NULLST(ref E, S, ref sCN, ref sCNprev, ref QE, ref QC, ref OutletX);
            }

            // The error cell is cleared before dispatch, and Qflg is seeded from the structure's
            // own error so the EQUAL rule can pass it straight through.
            QCerr[S, E] = 0;
            Qp.Qflg = Qerr[S, E];

            chktw = OutletX[S].ChkTW.TrimX();
            // "+" adds this structure's flow to the combined flow of its tailwater structure. "?"
            // takes whichever of the two controls. Any other value uses this structure's own flow
            // alone.
            switch (chktw)
            {
                case "+":
                    PrecedenceQ_ADD(ref E, S, ref Qprecedence, ref sCN, ref sCNprev, ref D, ref Qerr, ref QCerr, ref QE, ref QC, ref OutletX, ref Qp);
                    break;
                case "?":
                    PrecedenceQ_FINDCONTROL(ref E, S, ref Qprecedence, ref sCN, ref sCNprev, ref D, ref Qerr, ref QE, ref QC, ref QCerr, ref Qoff, ref OutletX, ref Qp);
                    break;
                default:
                    PrecedenceQ_EQUAL(ref E, S, ref Qprecedence, ref QE, ref Qerr, ref D, ref OutletX, ref Qp);
                    break;
            }

            // Qprecedence arrives by reference, so a branch that never assigns it leaves the
            // caller's incoming value in QC.
            QC[S, E] = Qprecedence;
            QCerr[S, E] = Qp.Qflg;
        }

        /// <summary>
        /// Chooses between this structure's own flow and the combined flow of its tailwater
        /// structure, which is located by matching IDTW against IDOut.
        /// </summary>
        private void PrecedenceQ_FINDCONTROL(ref int E, int S, ref double Qprecedence, ref int sCN, ref int sCNprev, ref string[,] D, ref int[,] Qerr, ref double[,] QE, ref double[,] QC, ref int[,] QCerr, ref int[,] Qoff, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            int PrecedenceNum = 0;
            PrecedenceNum = 3;
            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
            // Either flow below -9.0e-4 counts as reverse flow. It zeroes the result, sets error
            // -2, and gives both rows the same message.
            if ((QC[sCN, E] < -9.0e-4 || QE[S, E] < -9E-04))
            {
                Qprecedence = 0;
                Qp.Qflg = -2;
                QCerr[sCN, E] = -2;
                D[sCN, E] = "ERROR: Reverse Flow Not Allowed";
                D[S, E] = D[sCN, E];
            }
            else if ((Qerr[S, E] == -2 || QCerr[sCN, E] == -2))
            {
                Qprecedence = 0;
                Qp.Qflg = -2;
                QCerr[sCN, E] = -2;
                SetOutRange(ref sCN, ref E, ref D);
            }
            else if ((Qoff[sCN, E] == 0 && QC[sCN, E] <= QE[S, E]) || (Qoff[sCN, E] == 0 && Qoff[S, E] == -1))
            {
                // Reached when the tailwater structure is on (Qoff 0) and either its combined flow
                // does not exceed this structure's flow or this structure is off. For example, QC
                // 12 against QE 15 with both on gives 12, along with the tailwater description.
                Qprecedence = QC[sCN, E];
                Qp.Qflg = Qerr[sCN, E];
                D[S, E] = D[sCN, E];
            }
            else
            {
                // The second FindCN call only borrows the description of the structure whose IDOut
                // names this one, falling back to this structure's ID. After that call sCNprev
                // holds the tailwater index, which is then restored into sCN.
                Qprecedence = QE[S, E];
                Qp.Qflg = Qerr[S, E];
                PrecedenceNum = 1;
                FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                D[S, E] = D[sCN, E];
                if (string.IsNullOrEmpty(D[S, E].TrimX()))
                {
                    D[S, E] = OutletX[S].ID.TrimX();
                }

                sCN = sCNprev;
            }
        }

        /// <summary>
        /// Searches 1..nOutlets for a structure whose trimmed, upper-cased IDOut equals the target.
        /// Because the loop never breaks, the last match wins, and 0 is returned when nothing
        /// matches.
        /// </summary>
        private void FindCN(int S, ref int sCN, ref int sCNprev, ref int PrecedenceNum, ref CalcOutletType[] OutletX)
        {
            string TargetStr = null;
            int k = 0;
            // The caller's sCN is saved first so that it can be restored after a temporary lookup.
            sCNprev = sCN;
            sCN = 0;
            // PrecedenceNum 1 targets this structure's ID and 3 targets its IDTW. Any other value
            // leaves TargetStr null.
            for (k = 1; k <= Engine.Current.Outfall.nOutlets; k++)
            {
                switch (PrecedenceNum)
                {
                    case 1:
                        TargetStr = OutletX[S].ID.TrimX().ToUpperInvariant();
                        break;
                    case 3:
                        TargetStr = OutletX[S].IDTW.TrimX().ToUpperInvariant();
                        break;
                }

                if ((TargetStr == OutletX[k].IDOut.TrimX().ToUpperInvariant()))
                {
                    sCN = k;
                }
            }
        }

        /// <summary>
        /// Combines this structure's flow with its tailwater structure's flow, driven first by the
        /// tailwater's combined error and then by this structure's own error.
        /// </summary>
        private void PrecedenceQ_ADD(ref int E, int S, ref double Qprecedence, ref int sCN, ref int sCNprev, ref string[,] D, ref int[,] Qerr, ref int[,] QCerr, ref double[,] QE, ref double[,] QC, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            string Dtmp = null;
            int PrecedenceNum = 0;
            PrecedenceNum = 3;
            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
            // An error of 0 means the tailwater result is usable, -2 means out of range, and -1
            // means the tailwater is off, in which case this structure's own error alone decides
            // the result.
            switch (QCerr[sCN, E])
            {
                case 0:
                    Qp.Qflg = 0;
                    break;
                case -2:
                    Qp.Qflg = -2;
                    SetOutRange(ref S, ref E, ref D);
                    break;
                case -1:
                    switch (Qerr[S, E])
                    {
                        case 0:
                            Qp.Qflg = 0;
                            Qprecedence = QE[S, E];
                            PrecedenceNum = 1;
                            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                            D[S, E] = D[sCN, E];
                            if (string.IsNullOrEmpty(D[S, E]))
                            {
                                D[S, E] = OutletX[S].ID.TrimX();
                            }

                            sCN = sCNprev;
                            break;
                        case -1:
                            Qp.Qflg = -1;
                            Qprecedence = 0;
                            break;
                        case -2:
                            Qp.Qflg = -2;
                            SetOutRange(ref S, ref E, ref D);
                            break;
                    }

                    break;
            }

            // Reached whenever Qflg is still 0, including after the tailwater-off branch. In that
            // case Qerr is 0, so the sum case below runs and replaces the Qprecedence just set.
            if ((Qp.Qflg == 0))
            {
                switch (Qerr[S, E])
                {
                    case -1:
                        Qp.Qflg = 0;
                        Qprecedence = QC[sCN, E];
                        PrecedenceNum = 3;
                        FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                        D[S, E] = D[sCN, E];
                        break;
                    case -2:
                        Qp.Qflg = -2;
                        break;
                    case 0:
                        // For example, QE 8 plus a tailwater QC of 5 gives 13. The description
                        // becomes "tailwater + own" only while the structure is switched on
                        // (On_Renamed 1).
                        Qprecedence = QE[S, E] + QC[sCN, E];
                        Qp.Qflg = 0;
                        PrecedenceNum = 1;
                        FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                        Dtmp = D[sCN, E];
                        if (string.IsNullOrEmpty(Dtmp))
                        {
                            Dtmp = OutletX[S].ID.TrimX();
                        }

                        sCN = sCNprev;
                        if ((OutletX[S].On_Renamed == 1))
                        {
                            D[S, E] = D[sCN, E] + " + " + Dtmp;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Lets a null structure pass through the combined flow of the structure whose IDOut equals
        /// its ID, by overwriting its own flow cell.
        /// </summary>
        private void PrecedenceQ_NULLST(ref int E, int S, ref int sCN, ref int sCNprev, ref double[,] QE, ref double[,] QC, ref CalcOutletType[] OutletX)
        {
            int PrecedenceNum = 0;
            PrecedenceNum = 1;
            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
            QE[S, E] = QC[sCN, E];
        }

        /// <summary>
        /// Uses the structure's own flow, error and ID without looking at any other structure.
        /// </summary>
        private void PrecedenceQ_EQUAL(ref int E, int S, ref double Qprecedence, ref double[,] QE, ref int[,] Qerr, ref string[,] D, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            Qprecedence = QE[S, E];
            Qp.Qflg = Qerr[S, E];
            D[S, E] = OutletX[S].ID.TrimX();
        }

        /// <summary>
        /// Solves the tailwater channel only when mnBreaks is zero or negative; otherwise TW comes
        /// back unchanged. Temp1 carries the flow into the channel solve, and the solved elevation
        /// mElev is returned as TW.
        /// </summary>
        private void GetTWElev(ref CalcDataType TWqp, ref double Q, ref double TW)
        {
            if ((TWqp.mnBreaks <= 0))
            {
                TWqp.Temp1 = Q;
                TWqp.mQchn = 0;
                InitializeChannelCalculator(TWqp);
                ChannelCalculator.Solve(TWqp);
                TWqp.OTL.TW = TWqp.mElev;
                TW = TWqp.OTL.TW;
            }
        }

        /// <summary>
        /// Switches structures on (On_Renamed 1) or off (0) according to the flow direction each
        /// one allows. The last TwHw structures are skipped.
        /// </summary>
        private void CheckValve(ref CalcOutletType Qp, ref CalcOutletType[] OutletX)
        {
            int i = 0;
            int Max = 0;
            Max = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            for (i = 1; i <= Max; i++)
            {
                // In reverse flow, forward-only structures are turned off. In any other flow
                // state, reverse-only structures are turned off. Structures with any other
                // direction setting stay on in both cases.
                switch (Qp.Qreverse)
                {
                    case -1:
                        switch (OutletX[i].FlowDir)
                        {
                            case OutletDirectionType.Forward:
                                OutletX[i].On_Renamed = 0;
                                break;
                            case OutletDirectionType.ReverseFlow:
                                OutletX[i].On_Renamed = 1;
                                break;
                            default:
                                OutletX[i].On_Renamed = 1;
                                break;
                        }
                        break;
                    default:
                        switch (OutletX[i].FlowDir)
                        {
                            case OutletDirectionType.Forward:
                                OutletX[i].On_Renamed = 1;
                                break;
                            case OutletDirectionType.ReverseFlow:
                                OutletX[i].On_Renamed = 0;
                                break;
                            default:
                                OutletX[i].On_Renamed = 1;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Marks the whole elevation step E as a fatal tailwater failure and sets the outfall's
        /// OutOfRange to 1.
        /// </summary>
        private void FlagBadTW(ref int E, ref double[] QEtw, ref double[,] QE, ref double[,] QC, ref int[,] QCerr, ref int[,] Qerr, ref string[,] D, ref string[,] Mesg, ref CalcDataType TWqp, ref CalcOutletType Qp)
        {
            int i = 0;
            Engine.Current.Outfall.OutOfRange = 1;
            Qp.Qflg = -2;
            Qp.Q = 0;
            QEtw[E] = -9999.0;
            TWqp.OTL.TW = -9999.0;
            // Fills rows 1..nOutlets+1 with zero flow and a -2 flag. QC receives Qflg rather than
            // a flow, so it reads -2.
            for (i = 1; i <= Engine.Current.Outfall.nOutlets + 1; i++)
            {
                QE[i, E] = Qp.Q;
                QC[i, E] = Qp.Qflg;
                Mesg[i, E] = Qp.Mesg.TrimX();
                Qerr[i, E] = Qp.Qflg;
                D[i, E] = Qp.Mesg.TrimX();
                QCerr[i, E] = Qp.Qflg;
            }
        }

        /// <summary>
        /// Builds the channel calculator only once and keeps it in m_channelCalculator. If anything
        /// throws before the assignment, the field stays null and the next call tries again.
        /// </summary>
        private void InitializeChannelCalculator(CalcDataType TWqp)
        {
            if ((m_channelCalculator == null))
            {
                Engine.Current.AddLoadedForm(TWqp.OTL.FormChan);
                // The form is registered as loaded only while its data is read, and the finally
                // block unregisters it even if reading or building fails.
                try
                {
                    TWqp.mCalcTable = 1;
                    TWqp.mNoPrint = true;
                    TWqp.mSolve = 2;
                    var dataLoader = Engine.Current.DataReader.GetDataLoader(TWqp.OTL.FormChan);
                    IHHElement hhChannel = ((IDataInput)dataLoader).ReadData();
                    var factory = CalculatorFactory.NewCalculatorFactory(CalculationType.Channel) as IChannelCalculatorFactory;
                    m_channelCalculator = factory.NewSectionCalculator(TWqp.OTL.FormChan.GetKey(), hhChannel as IChannel);
                    m_channelCalculator.Load(TWqp);
                }
                finally
                {
                    Engine.Current.RemoveLoadedForm();
                }
            }
        }

        private IChannelSectionCalculator ChannelCalculator
        {
            get { return m_channelCalculator; }
        }

        /// <summary>
        /// Runs as a pass-state machine on PassType. Pass -1 decides whether inlet control holds or
        /// a bisection on Qg over [Q_Lower, Q_Upper] is needed (pass 2). Pass 0 jumps straight to
        /// an extreme Qg. Pass 2 accepts or rejects the bisection result. Each handled pass ends at
        /// 10, and any other value leaves everything unchanged.
        /// </summary>
        private void CheckForReLoop(ref CalcOutletType Qp, ref int Con_Count, ref int CritControl, ref double Eps,
                                    ref double Err_Cvg, ref double HWcontrolElev, ref double HWelevOutControl,
                                    ref double InletControlQ, ref double Lfull, ref int mChanType, ref int PassType,
                                    ref double PrevElev, ref string PrevMsg, ref double PrevQg, ref double Q_Lower,
                                    ref double Q_Upper, ref int Esolve, ref double HWelevInletControl)
        {
            double Err_Cvg_Orif = 0;
            int h_offset = 0;
            double xyz = 0;
            double HWtest = 0;
            int testtp = 0;

            // Passes -1 and 0 snapshot the inlet-control flow, message and elevation so that later
            // steps can restore them.
            if ((PassType == -1 || PassType == 0))
            {
                InletControlQ = Qp.Qg;
                PrevQg = Qp.Qg;
                PrevMsg = Qp.Mesg;
                PrevElev = HWcontrolElev;
            }

            switch (PassType)
            {
                case -1:
                    // A cInlet of -99 skips inlet control. The outlet-control elevation is then
                    // placed 1.0e+7 above PrevElev, so the test below always fails and bisection
                    // starts with capacity as the upper flow.
                    if ((Qp.cInlet == -99))
                    {
                        InletControlQ = Qp.Capacity;
                        HWelevInletControl = -1000000.0;
                        HWcontrolElev = HWelevInletControl;
                        PrevElev = HWcontrolElev;
                        PrevQg = 1.0e+8;
                        Eps = 0;
                        HWelevOutControl = PrevElev + 1.0e+7;
                    }
                    else
                    {
                        PrevQg = Qp.Qg;
                        PrevMsg = Qp.Mesg;
                        PrevElev = HWcontrolElev;
                        Qp.Qflg = 0;
                        testtp = 0;
                        CulvertOutletControl(mChanType, ref testtp, ref Qp, ref HWelevOutControl, ref CritControl, ref Lfull, ref HWtest, ref xyz, ref h_offset);
                        // When Esolve is -1 the tolerance is zero, so any outlet-control headwater
                        // above the inlet-control one forces bisection.
                        if ((Esolve == -1))
                        {
                            Err_Cvg_Orif = 0;
                        }
                        else
                        {
                            Err_Cvg_Orif = Err_Cvg;
                        }
                    }
                    // For example, with PrevElev 100, Err_Cvg 0.03 and an outlet-control headwater
                    // of 100.005, the bound is 100.01. Inlet control then stands, and the saved Qg
                    // and message are restored.
                    if ((HWelevOutControl <= PrevElev + Err_Cvg_Orif / 3))
                    {
                        Qp.Qg = PrevQg;
                        Qp.Mesg = PrevMsg;
                        PassType = 10;
                    }
                    else
                    {
                        // Bisection starts from zero flow, with the inlet-control flow as the
                        // upper bound and the convergence counter reset.
                        PassType = 2;
                        Q_Upper = InletControlQ;
                        Q_Lower = 0;
                        Qp.Qg = 0;
                        Eps = 100;
                        Con_Count = 0;
                        Qp.QgOk = 1;
                    }
                    break;
                case 0:
                    Qp.Qg = InletControlQ + 9.999999e+6;
                    PrevQg = InletControlQ + 9.999999e+6;
                    PassType = 10;
                    break;
                case 2:
                    // The new Qg is rejected in favour of the saved one when it exceeds the saved
                    // value in forward flow, or, when Esolve is -1, when the outlet headwater plus
                    // HWclvtEps stays below the inlet-control headwater.
                    if (((Qp.Qg > PrevQg) && Qp.Qreverse == 0) || (Esolve == -1 && HWelevOutControl + Qp.HWclvtEps < HWelevInletControl))
                    {
                        Qp.Qg = PrevQg;
                        Qp.Mesg = PrevMsg;
                    }
                    else
                    {
                        PrevQg = Qp.Qg;
                    }
                    PassType = 10;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gives full flow from the head and a total loss coefficient Ktotal = K + Kb·Lclvt. The
        /// same 64.348 factor appears in the flow and velocity-head lines, so Ktotal·Vh always
        /// equals Head.
        /// </summary>
        private void StandPipeFullFlow(ref double Head, ref double K, ref double Kb, ref double Lclvt, ref double Area, ref double Q, ref string Kt, ref string Vht, ref string HL, ref double Qmisc)
        {
            double HL1 = 0;
            double Vh = 0;
            double Ktotal = 0;
            double Term = 0;
            Ktotal = K + Kb * Lclvt;
            Term = Math.Pow(1 / Ktotal, 0.5);
            // For example, with K 0.5, Kb 0.01 and Lclvt 50, Ktotal is 1. A Head of 4 and an Area
            // of 2 then give Q = 2·sqrt(257.392) ≈ 32.09 and Vh = 4.
            Q = Term * Area * Math.Sqrt(64.348 * Head);
            Vh = Math.Pow((Q / Area), 2) / 64.348;
            HL1 = Ktotal * Vh;
            Kt = Ktotal.ToString();
            Vht = Vh.ToString();
            HL = Head.ToString();
        }

        /// <summary>
        /// Clears DrownZone on this structure and on its tailwater structure before deciding. When
        /// both headwater and tailwater lie below the invert, it returns with Qflg -1.
        /// </summary>
        private void ComputeStandPipe(ref CalcOutletType Qp, ref string[,] End_Msg, ref CalcOutletType[] OutletX)
        {
            int mChanType = 0;
            string tmp1 = null;
            OutletX[Qp.S].DrownZone = 0;
            OutletX[Qp.IDTWn].DrownZone = 0;
            if (Qp.Elev < Qp.InvertElevation && Qp.TW < Qp.InvertElevation)
            {
                Qp.Qflg = -1;
                tmp1 = Qp.InvertElevation.ToString();
                Qp.Mesg = "HW && TW < Inv.El." + "=" + tmp1;
                return;
            }
            WeirToOrificeFlowCalc(ref Qp, ref mChanType);
        }

        private void TBLSqcalc(ref CalcOutletType Qp, ref double[,,] Txy, ref int Tbl)
        {
            double Qx1 = 0;
            double Qx2 = 0;
            double Ey1 = 0;
            double Ey2 = 0;
            string nr = null;
            double Ediff = 0;
            int i = 0;
            double Ebase = 0;
            IsUserDefinedTable = true;

            // Row 0, column 1 of table Tbl holds the row count. Rows 1..Elast hold the elevation
            // in column 1 and the flow in column 2.
            Qp.Elast = Convert.ToInt32(Txy[Tbl, 0, 1]);

            // Two extra slots let the look-ahead reads at i+1 and i+2 past the last row return
            // zero instead of failing.
            double[] Elev = new double[Qp.Elast + 3];
            double[] Flo = new double[Qp.Elast + 3];

            {
                int forEndVar2 = Qp.Elast;
                for (i = 1; i <= forEndVar2; i++)
                {
                    Elev[i] = Txy[Tbl, i, 1];
                    Flo[i] = Txy[Tbl, i, 2];
                }
            }

            Ebase = Qp.Elev;
            {
                int forEndVar3 = Qp.Elast;
                for (i = 1; i <= forEndVar3; i++)
                {
                    Ediff = Math.Abs(Ebase - Elev[i]);
                    // An elevation more than 0.001 outside the table is fatal. The helper pushes i
                    // past the end, so the continue also ends the loop.
                    if (Ebase < Elev[1] - 0.001)
                    {
                        E_Under(ref Qp, Elev, ref nr, ref i);
                        continue;
                    }

                    if (Ebase > Elev[Qp.Elast] + 0.001)
                    {
                        E_Over(ref Qp, Elev, ref nr, ref i);
                        continue;
                    }

                    // An exact match within 0.001 returns the tabulated flow, unless the next row
                    // repeats the same elevation; in that case it falls through to the duplicate
                    // error.
                    if (Ediff <= 0.001)
                    {
                        Ey1 = Elev[i];
                        Ey2 = Elev[i + 1];
                        if ((Ey2 != Ey1))
                        {
                            Qp.Q = Flo[i];
                            i = Qp.Elast + 2;
                            i = Qp.Elast + 2;
                            break;
                        }
                    }
                    else if (Elev[i] > Ebase)
                    {
                        // Rows below Ebase are skipped, so this is the first row above it and i is
                        // at least 2. For example, (100, 2) and (101, 6) with Ebase 100.25 give 2
                        // + 0.25·4 = 3.
                        Ey1 = Elev[i - 1];
                        Ey2 = Elev[i];
                        Qx1 = Flo[i - 1];
                        Qx2 = Flo[i];
                        if ((Ey2 != Ey1 && Ey2 != Elev[i + 2]))
                        {
                            Qp.Q = Qx1 + (Ebase - Ey1) / (Ey2 - Ey1) * (Qx2 - Qx1);
                            Qp.Mesg = "Interpolated from input table";
                            i = Qp.Elast + 2;
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }

                    // Reached only when a guard above finds repeated elevations. The flow is
                    // zeroed and the message names the repeated value.
                    Qp.Qflg = -2;
                    Qp.Q = 0;
                    nr = Ey1.ToString();
                    Qp.Mesg = "Fatal Error: OUT OF RANGE: Same E input twice -" + nr;
                    i = Qp.Elast + 2;
                }
            }
        }

        /// <summary>
        /// Flags a table overrun as fatal and sets the caller's loop index to Elast + 2, so its
        /// loop stops after the continue.
        /// </summary>
        private void E_Over(ref CalcOutletType Qp, double[] Elev, ref string nr, ref int Z)
        {
            Qp.Qflg = -2;
            Qp.Q = 0;
            nr = Elev[Qp.Elast].ToString();
            Qp.Mesg = "Fatal Error: OUT OF RANGE: E > Last table E=" + nr;
            Z = Qp.Elast + 2;
        }

        /// <summary>
        /// Does the same for an elevation below the first table row, quoting that row's elevation
        /// in the message.
        /// </summary>
        private void E_Under(ref CalcOutletType Qp, double[] Elev, ref string nr, ref int Z)
        {
            Qp.Qflg = -2;
            Qp.Q = 0;
            nr = Elev[1].ToString();
            Qp.Mesg = "Fatal Error: OUT OF RANGE: E < 1st table E=" + nr;
            Z = Qp.Elast + 2;
        }

    }
}
