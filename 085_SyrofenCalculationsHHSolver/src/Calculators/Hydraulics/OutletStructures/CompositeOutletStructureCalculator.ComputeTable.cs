/*
 * Builds the composite outlet structure's rating results, one pass per tailwater curve.
 * ComputeTable allocates the working arrays. When the tailwater varies and its channel form is a
 * surface-area or volume table, it reads that stage table. Then, for each curve and each headwater
 * elevation, it either evaluates the outlets at a fixed tailwater or hands off to ConvergeTw to
 * iterate the tailwater. Results collect in shared arrays indexed [outlet, elevation] from 1,
 * which SaveTWcurves and AddTWcurveToCalcTable take at the end of each curve. ComputeOneStructure
 * fills one cell of those arrays, and CheckOutOfRange turns a -2 error flag into one fatal message
 * per outlet.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        #region Private Methods

        /// <summary>
        /// Drives the table for every tailwater curve, sharing its ref arrays with the helpers it
        /// calls. Qerr is reallocated here for each curve. On an exception, the caller's USID,
        /// orgUSid, USidOrg, TWelv and tn are replaced with small fresh arrays before the exception
        /// is rethrown.
        /// </summary>
        private void ComputeTable(
            ref CalcDataType TWqp,
            ref CalcOutletType[] OutletX,
            ref int[,] USID,
            ref int[,] orgUSid,
            ref int[] tn,
            ref int[] USidOrg,
            ref int[,] Qerr,
            ref double[] TWelv,
            ref double[] elv,
            ref double[, ,] Txy)
        {
            // CALCpointer holds the group, row and column counts of the stored calc tables, and
            // CTrecord indexes it.
            CalcTableType[] CALCpointer = Engine.Current.CALCpointer;
            Int32 IE = 0;
            CalcOutletType Qp = CalcOutletType.New();
            IDataHeader OutletFormX = null;
            Int32 CTrecord = 0;
            Double[, ,] TABLE = null;
            Double Accuracy = 0.0;
            Int32 R = 0;
            Int32 C = 0;
            String IDwsnX = null;
            String[,] X = null;
            String[,] List = null;
            String[] LstV = null;
            Double[,] HT = null;
            Double[,] TEMP2 = null;
            Int32[,] Type = null;
            Int32[,] Subtype = null;
            String FormTX = null;
            String EO_MessageX = null;
            String MessageX = null;
            Double TWZ = 0.0;
            Int32 NumberOfWeirs = 0;
            Double Hds = 0.0;
            Double CW = 0.0;
            Double[] QEtw = null;
            Double[] QEtwt = null;
            String[,] SList = null;
            Double[] XC = null;
            Double[] YC = null;
            Double[,] HTM = null;
            Int32 DS = 0;
            Int32 Def = 0;
            Double SHA = 0.0;
            Double CL = 0.0;
            Double[,] HW2 = null;
            Int32 KW = 0;
            Double TWQ = 0.0;
            Double[,] HW1 = null;
            Double[] TWsteps = null;
            Double[] DB2 = null;
            Double[,] DB = null;
            CalcDataType TWtemp = CalcDataType.New();
            Int32[] DStart = null;
            Double[,] HW = null;
            Double TWTemp3 = 0.0;
            Double TWupr = 0.0;
            Int32 KT = 0;
            Double TWguess = 0.0;
            Double jTW = 0.0;
            Int32 KH = 0;
            Int32 C1 = 0;
            Int32 NumberOfRows = 0;
            Double iTW = 0.0;
            Int32 nwt = 0;
            Int32 MTbl = 0;
            Int32 MQero = 0;
            Int32 n3Dpoints = 0;
            Int32 nSegments = 0;
            Int32 initialSize = 0;
            TWtemp.Initialize();
            Qp.Initialize();
            Int32 E = 0;
            Double HLmax = 0.0;
            // These are fixed scratch sizes. Each array gets extra slots because indexing starts
            // at 1: DB, for example, is 27 by 12, so rows 1 to 25 and columns 1 to 10 fit with a
            // spare.
            initialSize = 1;
            nSegments = 6;
            n3Dpoints = 7;
            MQero = 25;
            String[,] SL = new String[nSegments + 1 + 1, nSegments + 1 + 1];
            MTbl = 10;
            nwt = 3;
            DB = new Double[MQero + 1 + 1, MTbl + 1 + 1];
            DB2 = new Double[nwt + 1 + 1];
            // Most of these one-slot placeholders are reallocated below once the outfall counts
            // are known.
            X = new String[initialSize + 1 + 1, initialSize + 1 + 1];
            List = new String[initialSize + 1 + 1, initialSize + 1 + 1];
            HT = new Double[initialSize + 1 + 1, initialSize + 1 + 1];
            HW = new Double[initialSize + 1 + 1, initialSize + 1 + 1];
            HW1 = new Double[initialSize + 1 + 1, initialSize + 1 + 1];
            HW2 = new Double[initialSize + 1 + 1, initialSize + 1 + 1];
            HTM = new Double[initialSize + 1 + 1, initialSize + 1 + 1];
            TEMP2 = new Double[initialSize + 1 + 1, initialSize + 1 + 1];
            QEtw = new Double[initialSize + 1 + 1];
            QEtwt = new Double[initialSize + 1 + 1];
            Type = new Int32[initialSize + 1 + 1, initialSize + 1 + 1];
            Subtype = new Int32[initialSize + 1 + 1, initialSize + 1 + 1];
            Double[] HLmaxByOutlet = new Double[initialSize + 1 + 1];
            DStart = new Int32[initialSize + 1 + 1];
            String[] tss8 = new String[initialSize + 1 + 1];
            LstV = new String[initialSize + 1 + 1];
            tss8 = new String[n3Dpoints + 1 + 1];
            Double[] TWidx = new Double[initialSize + 1 + 1];
            Double[] TWZELVS = new Double[initialSize + 1 + 1];
            Double[] TWQS = new Double[initialSize + 1 + 1];
            Double[] TWZS = new Double[initialSize + 1 + 1];
            // Sized from calc-table record 0 before the tailwater form is looked up; it is
            // reallocated with the matched record's sizes when a stage table is read.
            TABLE = new Double[CALCpointer[CTrecord].nGroups + 1 + 1, CALCpointer[CTrecord].nRows + 2 + 1, CALCpointer[CTrecord].nCols + 1 + 1];
            String[] LstE = new String[initialSize + 1 + 1];
            String[] LL1 = new String[nSegments + 1 + 1];
            // Outlet-by-elevation arrays have nOutlets + 2 rows so that row nOutlets + 1 can hold
            // totals, which totalFlows later reads from HT. They have Etotal + 7 columns for the
            // elevations plus spare columns.
            SList = new String[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.nEndMsg + 1 + 1];
            X = new String[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            List = new String[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            LstV = new String[Engine.Current.Outfall.MaxElevs + 1 + 1];
            HT = new Double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            TEMP2 = new Double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            Qerr = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            Type = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            Subtype = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            HLmaxByOutlet = new Double[Engine.Current.Outfall.nOutlets + 2 + 1];
            DStart = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1];
            QEtw = new Double[Engine.Current.Outfall.Etotal + 7 + 1];
            QEtwt = new Double[Engine.Current.Outfall.Etotal + 7 + 1];
            Double[] XCsave = new Double[Engine.Current.Outfall.MaxPairs + 2 + 1];
            Double[] YCsave = new Double[Engine.Current.Outfall.MaxPairs + 2 + 1];
            XC = new Double[Engine.Current.Outfall.MaxPairs + 2 + 1];
            YC = new Double[Engine.Current.Outfall.MaxPairs + 2 + 1];
            TWidx = new Double[Engine.Current.Outfall.PndElev + 2 + 1];
            TWZELVS = new Double[Engine.Current.Outfall.PndElev + 2 + 1];
            // HW, HW1, HW2 and HTM get one more row than the other outlet arrays.
            HW = new Double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            HW1 = new Double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            HW2 = new Double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            HTM = new Double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            // TWsteps holds one entry per tailwater iteration, with 21 slots to spare beyond
            // TWepsiter.
            TWsteps = new Double[TWqp.OTL.TWepsiter + 21];
            try
            {
                TWqp.mSolve = 2;
                // Qp is a working copy of outlet 1 that is reused for every outlet and elevation,
                // so fields such as Mesg carry over from one call to the next.
                Qp = OutletX[1].Clone();
                // A stage table is read only for a varying tailwater whose channel form is a
                // surface-area or volume table; otherwise mIE and mTopChn keep what TWqp already
                // held.
                if (TWqp.OTL.TailwaterIsConstant == false && TWqp.OTL.FormChan != null)
                {
                    if (Convert.ToInt32(TWqp.OTL.FormChan.FormType) == (int)DataType.SurfaceArea || Convert.ToInt32(TWqp.OTL.FormChan.FormType) == (int)DataType.Volume)
                    {
                        OutletFormX = TWqp.OTL.FormChan;
                        CTrecord = Engine.Current.CalcTableData.FindCalcTableMatch(OutletFormX);
                        // With no matching stored table, DataOK = -1 flags the data error and the
                        // method returns before computing any curve.
                        if (CTrecord == -1)
                        {
                            Engine.Current.DataOK = -1;
                            return;
                        }
                        // Reallocated with the matched record's group, row and column counts, with
                        // three spare slots in the row dimension.
                        TABLE = new Double[CALCpointer[CTrecord].nGroups + 1 + 1, CALCpointer[CTrecord].nRows + 1 + 1 + 1, CALCpointer[CTrecord].nCols + 1 + 1];
                        Engine.Current.CalcTableData.ReadCalcTable(CTrecord, TABLE);
                        Accuracy = 0.0004;
                        // R and C pick table columns by form: surface area gives C = 1 and R = 2,
                        // volume the reverse. Both are passed on to SpecialCases and ConvergeTw.
                        if (Convert.ToInt32(TWqp.OTL.FormChan.FormType) == (int)DataType.SurfaceArea)
                        {
                            R = 2;
                            C = 1;
                        }
                        else if (Convert.ToInt32(TWqp.OTL.FormChan.FormType) == (int)DataType.Volume)
                        {
                            R = 1;
                            C = 2;
                        }
                        TWqp.mTopChn = 0.0D;
                        TWqp.mIE = 0.0D;
                        // With at least one row, mIE comes from the first row and mTopChn from the
                        // last row of group 1 in column C. For example, nRows = 12 with a volume
                        // form reads TABLE[1,1,2] and TABLE[1,12,2]; with no rows both stay 0.
                        if (CALCpointer[CTrecord].nRows >= 1)
                        {
                            TWqp.mIE = TABLE[1, 1, C];
                            TWqp.mTopChn = TABLE[1, CALCpointer[CTrecord].nRows, C];
                        }
                    }
                }
                IDwsnX = "";
                Int32 nPrevOutlets = 0;
                Int32 N = 0;
                Int32 i;
                // One pass per tailwater curve. TWi records the curve being built, so the
                // constant-tailwater branch reads TWelv at that index.
                for (i = 1; i <= TWqp.OTL.nTWcurves; i++)
                {
                    Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepStarted();
                    // In network mode a single status with total -1 is shown. Otherwise, with
                    // several curves, progress is i + 1 of nTWcurves; with one curve, progress is
                    // reported per elevation instead.
                    if (Engine.Current.ComputeNetwork)
                    {
                        Engine.Current.UpdateStatus(true, 1, -1);
                    }
                    else if (TWqp.OTL.nTWcurves > 1)
                    {
                        Engine.Current.UpdateStatus(
                            true,
                            i + 1,
                            TWqp.OTL.nTWcurves);
                    }

                    // Result arrays are reallocated for every curve, so no cell from the previous
                    // curve carries into the next; the string arrays are then filled through
                    // StringExtensions.Initialize.
                    X = new String[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
                    List = new String[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
                    LstV = new String[Engine.Current.Outfall.MaxElevs + 1 + 1];
                    HT = new Double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
                    TEMP2 = new Double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
                    Qerr = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
                    Type = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
                    Subtype = new Int32[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];

                    StringExtensions.Initialize(X);
                    StringExtensions.Initialize(List);
                    StringExtensions.Initialize(LstV);
                    TWqp.OTL.TWi = i;
                    Int32 nDrownOutlets;
                    // With more than one curve, the upstream-ID map for outlets 1 to nOutlets -
                    // TwHw is restored from orgUSid so that each curve starts from the same map,
                    // and OutOfRange is cleared.
                    if (TWqp.OTL.nTWcurves > 1)
                    {
                        // OutletStatusExit returns false on both of its branches, so this call
                        // updates the status display and the loop continues.
                        if (OutletStatusExit(true, i, TWqp.OTL.nTWcurves)) return;
                        Int32 nResetOutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                        for (N = 1; N <= nResetOutlets; N++)
                        {
                            for (Int32 XU = 1; XU <= OutletX[N].IDwsn; XU++)
                            {
                                USID[N, XU] = orgUSid[N, XU];
                            }
                        }
                        Engine.Current.Outfall.OutOfRange = 0;
                    }
                    // DrownZone is cleared for the same outlet range on every curve, including
                    // when there is only one curve.
                    nDrownOutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                    for (N = 1; N <= nDrownOutlets; N++)
                    {
                        OutletX[N].DrownZone = 0;
                    }
                    // SpecialCases runs once per curve, before the elevation loop, with nearly all
                    // working state passed by reference.
                    SpecialCases(
                        ref Qp, ref OutletX, ref SList, ref E, ref TWqp, ref TWelv,
                        ref IE, ref TWZ, ref NumberOfWeirs, ref List, ref HT, ref Subtype,
                        ref Hds, ref CW, ref QEtw, ref QEtwt, ref X, ref TEMP2,
                        ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Type,
                        ref HTM, ref DS, ref Def, ref SHA, ref CL, ref HW2, ref KW, ref HW1,
                        ref TWsteps, ref DB2, ref DB, ref IDwsnX, ref FormTX, ref EO_MessageX,
                        ref TWtemp, ref DStart, ref HW, ref USidOrg, ref MTbl, ref nwt, ref SL,
                        ref C1, ref TWupr, ref KH, ref jTW, ref TWguess, ref KT,
                        ref CTrecord, ref TABLE, ref R, ref C, ref TWTemp3, ref Accuracy,
                        ref HLmax, ref MessageX, ref iTW, ref Txy
                        );
                    // A varying tailwater starts each curve at mIE, the channel invert read from
                    // the stage table or the value TWqp already held.
                    if (TWqp.OTL.TailwaterIsConstant == false)
                    {
                        TWqp.OTL.TW = TWqp.mIE;
                    }

                    // Each E from 1 to Etotal evaluates the structure at headwater elevation
                    // elv[E].
                    for (E = 1; E <= Engine.Current.Outfall.Etotal; E++)
                    {
                        if (!Engine.Current.ComputeNetwork && TWqp.OTL.nTWcurves == 1)
                        {
                            Engine.Current.UpdateStatus(true, E + 1, Engine.Current.Outfall.Etotal);
                        }
                        if (TWqp.OTL.nTWcurves == 1)
                        {
                            if (OutletStatusExit(true, E, Engine.Current.Outfall.Etotal)) return;
                        }

                        // Per-elevation resets: the tailwater search restarts at TWepsMin, and the
                        // inlet-off and reverse-flow flags are cleared.
                        iTW = TWqp.OTL.TWepsMin;
                        Qp.Elev = elv[E];
                        Qp.E = E;
                        Qp.InletOff = 0;
                        Qp.Qreverse = 0;
                        nPrevOutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                        Int32 Z;
                        // Qprev holds each outlet's flow from the previous elevation; at E = 1 the
                        // value -9999999 marks that no previous flow exists.
                        for (Z = 1; Z <= nPrevOutlets; Z++)
                        {
                            if (E == 1)
                            {
                                OutletX[Z].Qprev = -9999999;
                            }
                            else
                            {
                                OutletX[Z].Qprev = OutletX[Z].Q;
                            }
                        }

                        // With a constant tailwater, TW comes from TWelv for the current curve,
                        // and flow direction is decided once before all outlets are computed.
                        if (TWqp.OTL.TailwaterIsConstant)
                        {
                            TWqp.OTL.TW = TWelv[TWqp.OTL.TWi];
                            Qp.TW = TWqp.OTL.TW;
                            // Rounding the difference to 6 decimals treats near-equal levels as
                            // not reversed. Elev 10.0 with TW 10.0000004 gives -0.0000004, which
                            // rounds to 0, so Qreverse stays 0; TW 10.5 gives -0.5, so Qreverse =
                            // -1.
                            if (Math.Round(Qp.Elev - TWqp.OTL.TW, 6) >= 0.0)
                            {
                                Qp.Qreverse = 0;
                            }
                            else
                            {
                                Qp.Qreverse = -1;
                            }
                            // CheckValve must see the final Qreverse before ComputeAllCurves
                            // evaluates the outlets.
                            CheckValve(Qp, OutletX);
                            ComputeAllCurves(
                                ref E, ref IE, ref TWZ, ref NumberOfWeirs, ref List, ref HT, ref Subtype, ref Hds,
                                ref CW, ref QEtw, ref QEtwt, ref X, ref TEMP2, ref SList, ref Txy, ref tn, ref XC, ref YC,
                                ref USID, ref Qerr, ref Type, ref HTM, ref DS, ref Def, ref SHA, ref CL, ref HW2,
                                ref KW, ref TWQ, ref HW1, ref TWsteps, ref DB2, ref DB, ref IDwsnX, ref FormTX,
                                ref EO_MessageX, ref TWtemp, ref DStart, ref HW, ref USidOrg, ref OutletX, ref Qp, ref TWqp,
                                ref MTbl, ref nwt);

                            // For a constant tailwater, the recorded tailwater is the fixed value
                            // and QEtwt is 0.
                            QEtw[E] = TWqp.OTL.TW;
                            QEtwt[E] = 0.0;

                        }
                        else
                        {
                            // With a varying tailwater, ConvergeTw iterates the tailwater for this
                            // elevation using the stage table, R, C and Accuracy.
                            ConvergeTw(
                                ref TWupr, ref iTW, ref KH, ref jTW, ref TWguess,
                                ref TWqp, ref KT, ref Qp, ref OutletX, ref SList, ref E, ref TWQ, ref TWelv, ref IE,
                                ref TWZ, ref NumberOfWeirs, ref List, ref HT, ref Subtype, ref Hds, ref CW, ref QEtw,
                                ref QEtwt, ref X, ref TEMP2, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Type,
                                ref HTM, ref DS, ref Def, ref SHA, ref CL, ref HW2, ref KW, ref HW1, ref TWsteps,
                                ref DB2, ref DB, ref IDwsnX, ref FormTX, ref EO_MessageX, ref TWtemp, ref DStart, ref HW,
                                ref USidOrg, ref MTbl, ref nwt, ref SL, ref C1, ref CTrecord, ref TABLE, ref R, ref C,
                                ref TWTemp3, ref Accuracy, ref HLmax, ref MessageX, ref Txy
                                );
                        }
                    }

                    // After all elevations, SaveTWcurves stores this curve's results. totalFlows
                    // then copies row nOutlets + 1 of HT for elevations 1 to Etotal, leaving slot
                    // 0 and the last slot at 0.
                    SaveTWcurves(
                        ref NumberOfRows, ref HW, ref HW1, ref HW2, ref HTM, ref TEMP2, ref HT, ref List, ref X,
                        ref Qerr, ref Subtype, ref SList, ref QEtw, ref QEtwt, ref OutletX
                        );
                    Int32 nElevations;
                    nElevations = Engine.Current.Outfall.Etotal;
                    Double[] totalFlows = new Double[nElevations + 2];
                    Int32 j;
                    for (j = 1; j <= nElevations; j++)
                    {
                        totalFlows[j] = HT[Engine.Current.Outfall.nOutlets + 1, j];
                    }
                    // The curve is added to the calc table with its tailwater TWelv[i], the
                    // headwater elevations, the total flows, the tailwater recorded per elevation
                    // and the last outlet.
                    AddTWcurveToCalcTable(
                        (TWOutfallType)TWqp.OTL.TWoutfallType, nElevations, TWelv[i], elv, totalFlows, QEtw, OutletX[Engine.Current.Outfall.nOutlets],
                        TWqp.OTL.FormEQTWseries,
                        TWqp.OTL.OutletCurveType);

                    Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
                }
                // After the last curve, the false branch tells the feedback that the final step
                // has finished.
                OutletStatusExit(false, 0, 0);
            }
            catch (Exception ex)
            {
                // On any exception, the caller's ref arrays are replaced by two-slot arrays and
                // the local buffers are cleared before the exception is rethrown.
                USID = new Int32[initialSize + 1, initialSize + 1];
                orgUSid = new Int32[initialSize + 1, initialSize + 1];
                USidOrg = new Int32[initialSize + 1];
                TWelv = new Double[initialSize + 1];
                tn = new Int32[initialSize + 1];
                Array.Clear(LstE, 0, LstE.Length);
                Array.Clear(DB2, 0, DB2.Length);
                Array.Clear(TWQS, 0, TWQS.Length);
                Array.Clear(List, 0, List.Length);
                Array.Clear(LstV, 0, LstV.Length);
                Array.Clear(TWidx, 0, TWidx.Length);
                Array.Clear(HLmaxByOutlet, 0, HLmaxByOutlet.Length);
                Array.Clear(SList, 0, SList.Length);
                Array.Clear(HW1, 0, HW1.Length);
                Array.Clear(HW2, 0, HW2.Length);
                Array.Clear(DStart, 0, DStart.Length);
                Array.Clear(HTM, 0, HTM.Length);
                Array.Clear(X, 0, X.Length);
                Array.Clear(TWZS, 0, TWZS.Length);
                Array.Clear(TWZELVS, 0, TWZELVS.Length);
                Array.Clear(HT, 0, HT.Length);
                Array.Clear(Subtype, 0, Subtype.Length);
                Array.Clear(TEMP2, 0, TEMP2.Length);
                Array.Clear(Qerr, 0, Qerr.Length);
                Array.Clear(QEtw, 0, QEtw.Length);
                Array.Clear(QEtwt, 0, QEtwt.Length);
                Array.Clear(Type, 0, Type.Length);
                Array.Clear(HW, 0, HW.Length);
                Array.Clear(DB, 0, DB.Length);
                Array.Clear(tss8, 0, tss8.Length);
                Array.Clear(LL1, 0, LL1.Length);
                Array.Clear(XC, 0, XC.Length);
                Array.Clear(XCsave, 0, XCsave.Length);
                Array.Clear(YC, 0, YC.Length);
                Array.Clear(YCsave, 0, YCsave.Length);
                // A DataOK of -100 is kept; any other value becomes -1, so the caller sees a
                // failed computation.
                if (Engine.Current.DataOK != -100)
                {
                    Engine.Current.DataOK = -1;
                }
                throw ex;
            }
        }

        /// <summary>
        /// For each outlet, the first elevation whose Qerr is -2 sets OutOfRange = 1 and ends that
        /// outlet's scan, so at most one fatal message is added per outlet. Outlets without a -2
        /// flag add nothing and leave OutOfRange as it was.
        /// </summary>
        private void CheckOutOfRange(ref Int32[,] Qerr, CalcOutletType[] OutletX)
        {
            Int32 N;
            Int32 E;
            IDataHeader FormTX;
            for (N = 1; N <= Engine.Current.Outfall.nOutlets; N++)
            {
                Boolean found = false;
                for (E = 1; E <= Engine.Current.Outfall.Etotal; E++)
                {
                    if (Qerr[N, E] == -2)
                    {
                        Engine.Current.Outfall.OutOfRange = 1;
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    FormTX = OutletX[N].FormCurrent.Clone();
                    // The type code is compared after trimming and upper-casing. FRMOTWRXY gets
                    // the XY weir message key and every other type the general outlet key; both
                    // pass a clone of the outlet's current form and its ID.
                    String outletUpperCaseTrimmed = OutletX[N].sType.Trim().ToUpper();
                    if (outletUpperCaseTrimmed == "FRMOTWRXY")
                    {
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(
                            FatalErrorMessageKeys.XYWeirOutOfRange, new Object[] {FormTX, OutletX[N].ID});
                    }
                    else
                    {
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(
                            FatalErrorMessageKeys.OutletOutOfRange, new Object[] {FormTX, OutletX[N].ID});
                    }
                }
            }
        }

        // Stepping/progress dialog support
        private bool OutletStatusExit(bool showProgress, int Progress, int Total)
        {
            // With showProgress the status display is updated; without it the feedback is told the
            // step finished. Both branches return false.
            if (showProgress)
            {
                Engine.Current.UpdateStatus(false, Progress, Total);
            }
            else
            {
                Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
            }
            return false;
        }

        /// <summary>
        /// Clears only Q and Qflg; Mesg and the other fields of Qp keep their values.
        /// </summary>
        private void INITIALIZEqflg(CalcOutletType Qp)
        {
            Qp.Q = 0.0F;
            Qp.Qflg = 0;
        }

        /// <summary>
        /// Computes outlet S at elevation E and writes its flow, message and error flag into QE,
        /// Mesg and Qerr at [S, E]. Qp is shared across outlets, so the first riser check tests the
        /// Mesg left by the previous call.
        /// </summary>
        private void ComputeOneStructure(
            Int32 S,
            ref Int32 E,
            ref Double TWupr,
            ref Double TWguess,
            ref String[,] D,
            ref Double[] QEtw,
            ref Double[] QEtwt,
            ref String[,] Mesg,
            ref Double[,] QE,
            ref String[,] End_Msg,
            ref Double[, ,] Txy,
            ref Int32[] tn,
            ref Double[] XC,
            ref Double[] YC,
            ref Int32[,] USID,
            ref Int32[,] Qerr,
            ref Int32[,] Qoff,
            ref CalcDataType TWtemp,
            ref Double[,] HGLds,
            ref CalcOutletType[] OutletX,
            ref CalcOutletType Qp,
            ref CalcDataType TWqp
            )
        {
            Int32 iType = 0;
            Int32 tdsType;
            // Any tailwater switchbacks make this outlet fatal at this elevation: Q = 0 and Qflg =
            // -2 are written, and nothing is computed.
            if (TWqp.mnBreaks > 0)
            {
                Qp.Q = 0.0;
                Qp.Qflg = -2;
                Qp.Mesg = "Fatal Error: OUT OF RANGE (TW SWITCHBACKS)";
                QE[S, E] = Qp.Q;
                Mesg[S, E] = Qp.Mesg.TrimX();
                Qerr[S, E] = Qp.Qflg;
                return;
            }
            D[S, E] = OutletX[S].ID.TrimX();
            INITIALIZEqflg(Qp);
            // A first Get_Q with type 0 runs at the first elevation, and also at every elevation
            // for FRMOTSTAND and FRMOTINLBX outlets.
            if (E == 1 || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND"
                || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX")
            {
                // If Qp still carries a fully-charged-riser message, a FRMOTSTAND or FRMOTINLBX
                // outlet returns at once, leaving QE, Mesg and Qerr at [S, E] as they were. The
                // single & evaluates both sides but gives the same result as &&.
                if ((Qp.Mesg.IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") > -1
                     || Qp.Mesg.IndexOf("FULLY CHARGED RISER: Kev=") > -1)
                    &
                    (OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND"
                     || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX"))
                {
                    return;
                }
                Get_Q(
                    S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref TWtemp, ref Qp, ref OutletX,
                    ref HGLds, 0);

                // The first call's flag is discarded. Its message is checked again, so an outlet
                // of these types that is now fully charged also returns before the main
                // computation.
                Qp.Qflg = 0;
                if ((Qp.Mesg.IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") > -1
                     || Qp.Mesg.IndexOf("FULLY CHARGED RISER: Kev=") > -1)
                    &
                    (OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND"
                     || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX"))
                {
                    return;
                }
            }
            // The main computation starts from a clean Q, flag and message; RANGE then sets
            // Qp.Off, which is recorded in Qoff.
            Qp.Q = 0.0;
            Qerr[S, E] = 0;
            Qp.Qflg = 0;
            Qp.Mesg = "";
            RANGE(ref Qp);
            Qoff[S, E] = Qp.Off;
            // Applies only with a varying tailwater and a type code containing OTCLV after its
            // first character. If the channel invert is above the outlet's downstream invert and
            // the channel form is neither surface area nor volume, the outlet is flagged fatal and
            // Get_Q is skipped.
            if (TWqp.OTL.TailwaterIsConstant == false && OutletX[S].sType.TrimX().ToUpperInvariant().IndexOf("OTCLV") > 0)
            {
                if (TWqp.mIE > Qp.dsIE)
                {
                    tdsType = Convert.ToInt32(TWqp.OTL.FormChan.FormType);
                    if (tdsType != (int)DataType.SurfaceArea && tdsType != (int)DataType.Volume)
                    {
                        Qp.Mesg = "Fatal Error: Out of Range: DS inv < Channel Invert";
                        Qp.Qflg = -2;
                    }
                }
            }
            // Get_Q runs only when no fatal flag was set above, and iType is still 0 here.
            if (Qp.Qflg >= 0)
            {
                Get_Q(
                    S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref TWtemp, ref Qp, ref OutletX,
                    ref HGLds, iType);
                // Handles no flow: headwater below the outlet invert or the tailwater, or a
                // negative flow, with TWupr at or below the channel invert or below the outlet
                // invert. Only outlets with no IDTWn under a varying tailwater are changed; for
                // them the tailwater drops to the channel invert and Q to 0.
                if (Qp.Elev < Qp.OutletIE || Qp.Elev < TWqp.OTL.TW || Qp.Q < 0.0)
                {
                    if (TWupr <= TWqp.mIE || TWupr < Qp.OutletIE)
                    {
                        if (TWqp.OTL.TailwaterIsConstant == false && OutletX[S].IDTWn == 0)
                        {
                            TWqp.OTL.TW = TWqp.mIE;
                            Qp.TW = TWqp.OTL.TW;
                            TWguess = TWqp.OTL.TW;
                            Qp.Q = 0.0;
                            // A TWupr above the downstream invert and at or below the channel
                            // invert is classed by channel form. For surface area or volume,
                            // reverse flow gives a note (-1) and forward flow a fatal error (-2);
                            // any other form is fatal. Every other TWupr gets the no-flow note
                            // (-1). Example: dsIE 100, mIE 101 and TWupr 100.5 with a volume form
                            // and forward flow is fatal.
                            if (TWupr <= TWqp.mIE && TWupr > Qp.dsIE)
                            {
                                tdsType = Convert.ToInt32(TWqp.OTL.FormChan.FormType);
                                if (tdsType == (int)DataType.SurfaceArea || tdsType == (int)DataType.Volume)
                                {
                                    if (Qp.FlowDir == OutletDirectionType.ReverseFlow)
                                    {
                                        Qp.Mesg = "Note: HW below TW; Q set to 0.";
                                        Qp.Qflg = -1;
                                    }
                                    else
                                    {
                                        Qp.Mesg = "Fatal Error: Out of Range: HW < Lowest TW Elev";
                                        Qp.Qflg = -2;
                                    }
                                }
                                else
                                {
                                    Qp.Mesg = "Fatal Error: Out of Range: HW < Channel Invert";
                                    Qp.Qflg = -2;
                                }
                            }
                            else
                            {
                                Qp.Mesg = "HW below invert; no flow";
                                Qp.Qflg = -1;
                            }
                            // The reset tailwater is recorded for this elevation, overwriting the
                            // entry at E.
                            QEtw[E] = TWqp.OTL.TW;
                            QEtwt[E] = 0.0;
                        }
                    }
                }
            }
            QE[S, E] = Qp.Q;
            Mesg[S, E] = Qp.Mesg.TrimX();
            Qerr[S, E] = Qp.Qflg;
            // If the outlet downstream of this one (IDTWn) is in drown zone 2, every other outlet
            // listed upstream of it that is not itself in zone 2 gets Q = 0 and a full-riser
            // message at this elevation. Qerr for those outlets is left unchanged.
            if (OutletX[Qp.IDTWn].DrownZone == 2 && Qp.IDTWn > 0)
            {
                Int32 EE;
                Int32 u;
                for (EE = 1; EE <= OutletX[Qp.IDTWn].IDwsn; EE++)
                {
                    u = USID[Qp.IDTWn, EE];
                    if (u != S && OutletX[u].DrownZone != 2)
                    {
                        QE[u, E] = 0.0;
                        Mesg[u, E] = "Full riser flow. Q=0 this opening.";
                    }
                }
            }
        }
        #endregion
    }
}
