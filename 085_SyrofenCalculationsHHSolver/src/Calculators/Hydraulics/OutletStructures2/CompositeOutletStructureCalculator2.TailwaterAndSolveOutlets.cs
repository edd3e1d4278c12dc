/*
 * Prepares and solves the outlet table of a composite outlet structure, working on the 1-based
 * OutletX array. It reorders and checks the outlets, builds the tailwater elevation list (TWelv)
 * and the headwater elevation list (elv), fills default elevations and search brackets, and then
 * passes everything to ComputeTable. Shared state lives on Engine.Current.Outfall: nOutlets and
 * TwHw bound the loops, ExitRead is raised to stop a read, and ElMin, Emin, Emax, Etotal and Eincr
 * are both read and written here. Outlets point to each other by index, downstream through IDTWn
 * and upstream through the USID table (IDwsn entries per outlet), and the seeding and
 * valve-closing helpers walk those links. Many checks stop by setting ExitRead and returning, and
 * later steps such as the channel run in GetTWinfo test that flag.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Moves stand pipe and inlet box outlets ahead of earlier entries that share the same
        /// downstream ID (IDOut). OldOrD is swapped in step so that it keeps matching OutletX.
        /// </summary>
        private void SortStandPipes(Syrofen.Calculations.HHSolver.Support.OutletCalcType Outfall, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref string[] OldOrD)
        {
            int i = 0;
            int i2 = 0;
            // Only indices 1 to nOutlets - TwHw are scanned, so entries after that point are never
            // moved.
            for (i = 1; i <= Outfall.nOutlets - Outfall.TwHw; i++)
            {
                if (OutletX[i].sType.TrimX().ToUpperInvariant() != "FRMOTSTAND" && OutletX[i].sType.TrimX().ToUpperInvariant() != "FRMOTINLBX")
                {
                    continue;
                }
                // Scans backward from i to 1 and compares against OutletX[i] as it stands after
                // each swap. With several matches the entry at i changes, and later comparisons
                // use the new occupant. For example, if entries 1 and 3 share an IDOut and 3 is a
                // stand pipe, the two swap and the stand pipe ends at index 1.
                for (i2 = i; i2 >= 1; i2 += -1)
                {
                    if (OutletX[i2].IDOut.TrimX().ToUpperInvariant() == OutletX[i].IDOut.TrimX().ToUpperInvariant()
                        && i2 != i)
                    {
                        SwapOrder(ref OldOrD, ref OutletX, i, i2);
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Swaps the same two positions in both arrays so that OldOrD[k] continues to describe
        /// OutletX[k].
        /// </summary>
        private void SwapOrder(ref string[] OldOrD, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, int S, int S2)
        {
            SwapString(ref OldOrD[S], ref OldOrD[S2]);
            SwapOutlets(ref OutletX[S], ref OutletX[S2]);
            return;
        }
        /// <summary>
        /// Sorts OutletX entries 1 to nOutlets - 2 in place, using the order that
        /// CalcOutletTypeSorter defines. Index 0 and the last two indices are not touched.
        /// </summary>
        private void SortByElevation(ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX)
        {
            // The temporary array holds exactly nOutlets - 2 items. Both copies offset the source
            // or target by one so that slot 0 stays out of the sort.
            Syrofen.Calculations.HHSolver.Support.CalcOutletType[] mOutletTemp = new Syrofen.Calculations.HHSolver.Support.CalcOutletType[Engine.Current.Outfall.nOutlets - 2];
            Array.Copy(OutletX, 1, mOutletTemp, 0, (Engine.Current.Outfall.nOutlets - 2));
            Array.Sort(mOutletTemp, new CalcOutletTypeSorter());
            Array.Copy(mOutletTemp, 0, OutletX, 1, (Engine.Current.Outfall.nOutlets - 2));
            return;
        }
        /// <summary>
        /// For an irregular weir only, loads the weir form and takes its lowest point (YMin) as the
        /// outlet's InvertElevation. Other outlet types are left as they are.
        /// </summary>
        private void GetWeirIe(Syrofen.Calculations.HHSolver.Support.CalcOutletType mOutlet)
        {
            if (mOutlet.fType == Syrofen.Calculations.HHSolver.Domain.DataType.OutletIrregularWeir)
            {
                // TblCount is raised once for each irregular weir read.
                Engine.Current.Outfall.TblCount++;
                Syrofen.Calculations.HHSolver.Domain.IHHDataLoader mDataLoader = Engine.Current.DataReader.GetDataLoader(
                        mOutlet.FormCurrent);
                Syrofen.Calculations.HHSolver.Domain.IStructureWeirIrregular mFormIrregWeir = mDataLoader.ReadData() as Syrofen.Calculations.HHSolver.Domain.IStructureWeirIrregular;
                mOutlet.InvertElevation = mFormIrregWeir.YMin;
            }
            return;
        }
        /// <summary>
        /// Sets TWbackwater to -1 when any outlet's ID appears as another outlet's downstream ID
        /// (IDOut), meaning one structure feeds another. Otherwise it is 0. Outlets with the IDs
        /// "TW" or "HW" are ignored as targets.
        /// </summary>
        private void CheckForStructuresInSeries(Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref int TWbackwater)
        {
            TWbackwater = 0;
            int i = 0;
            int i2 = 0;
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                for (i2 = 1; i2 <= Engine.Current.Outfall.nOutlets; i2++)
                {
                    // The i2 != i guard keeps an outlet that names itself as its own downstream
                    // target from counting as a series link.
                    if (OutletX[i2].ID != "TW" && OutletX[i2].ID != "HW" && OutletX[i2].ID == OutletX[i].IDOut && i2 != i)
                    {
                        TWbackwater = -1;
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Fills missing elevation limits. An E1 or E2 within 0.0004 of zero counts as unset and
        /// gets a default. It uses Outfall.ElMin as it is at call time, and within this code ElMin
        /// is written by FindLowestOutletInvert.
        /// </summary>
        private void GetE1E2(Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, Syrofen.Calculations.HHSolver.Support.OutletCalcType Outfall)
        {
            for (int i = 1; i <= Outfall.nOutlets; i++)
            {
                // The tailwater type and the listed type codes are skipped. These are the same
                // exclusions that FindLowestOutletInvert applies.
                if (OutletX[i].fType == Syrofen.Calculations.HHSolver.Domain.DataType.OutletTailWaterNormal || (int)OutletX[i].fType == 103)
                {
                    continue;
                }
                if ((int)OutletX[i].fType == 161 || (int)OutletX[i].fType == 162 || (int)OutletX[i].fType == 165 || (int)OutletX[i].fType == 166)
                {
                    continue;
                }
                if (System.Math.Abs(OutletX[i].E1) <= 0.0004)
                {
                    OutletX[i].E1 = Outfall.ElMin;
                }
                if (System.Math.Abs(OutletX[i].E2) <= 0.0004)
                {
                    // The upper default sits just above the pond maximum. For example, with Emax =
                    // 105.0, E2 becomes 105.0001.
                    OutletX[i].E2 = Outfall.Emax + 0.0001;
                }
            }
            return;
        }
        /// <summary>
        /// Normalizes per-outlet fields and finds the lowest invert. It then sets Outfall.ElMin and
        /// copies the tailwater, the lowest invert and ElMin onto every outlet.
        /// </summary>
        private void FindLowestOutletInvert(Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, Syrofen.Calculations.HHSolver.Support.CalcDataType TWqp)
        {
            int i = 0;
            double LowestOutletInvert = 999999.0;
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                // A hole count below 1, including zero and negative values, is raised to 1.
                if (OutletX[i].Holes < 1.0)
                {
                    OutletX[i].Holes = 1.0;
                }
                // A datum at or below the invert is raised to the invert, except for the listed
                // type codes, which keep their own datum.
                if (OutletX[i].DatumElevation <= OutletX[i].InvertElevation)
                {
                    Syrofen.Calculations.HHSolver.Domain.DataType fType = OutletX[i].fType;
                    if ((int)fType != 98 && (int)fType != 99 && (int)fType != 171 && (int)fType != 172 && (int)fType != 228 && (int)fType != 229)
                    {
                        OutletX[i].DatumElevation = OutletX[i].InvertElevation;
                    }
                }
                // The datum step above still runs for excluded types, but they take no part in the
                // lowest-invert search.
                if (OutletX[i].fType == Syrofen.Calculations.HHSolver.Domain.DataType.OutletTailWaterNormal || (int)OutletX[i].fType == 103)
                {
                    continue;
                }
                if ((int)OutletX[i].fType == 161 || (int)OutletX[i].fType == 162 || (int)OutletX[i].fType == 165 || (int)OutletX[i].fType == 166)
                {
                    continue;
                }
                if (OutletX[i].InvertElevation < LowestOutletInvert)
                {
                    LowestOutletInvert = OutletX[i].InvertElevation;
                }
                // Both the upstream invert and the downstream invert (dsIE) are candidates, so the
                // result is the lowest of either over all outlets that take part.
                if (OutletX[i].dsIE < LowestOutletInvert)
                {
                    LowestOutletInvert = OutletX[i].dsIE;
                }
            }
            // ElMin is the smaller of the pond minimum Emin and the lowest invert. If every outlet
            // was excluded, the search value stays 999999.0, so ElMin normally becomes Emin.
            if (Engine.Current.Outfall.Emin < LowestOutletInvert)
            {
                Engine.Current.Outfall.ElMin = Engine.Current.Outfall.Emin;
            }
            else
            {
                Engine.Current.Outfall.ElMin = LowestOutletInvert;
            }
            // Runs after ElMin is final, so every outlet gets the same TW, OutletIE and PondIE
            // values.
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                OutletX[i].TW = TWqp.OTL.TW;
                OutletX[i].OutletIE = LowestOutletInvert;
                OutletX[i].PondIE = Engine.Current.Outfall.ElMin;
            }
            return;
        }
        /// <summary>
        /// Finds the single tailwater outlet, copies it into TWqp.OTL, and builds the tailwater
        /// elevation list TWelv (1-based) according to TWoutfallType. No tailwater outlet, or more
        /// than one, sets ExitRead and returns before anything is built.
        /// </summary>
        public void GetTWinfo(ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref Syrofen.Calculations.HHSolver.Support.CalcDataType TWqp, ref double[] TWelv)
        {
            int X = 0;
            int nTWcurvesX = 0;
            double curves = 0.0;
            int mCurveEnd = 0;
            int mCurveBegin = 0;
            int mFoundTW = 0;
            mFoundTW = 0;
            // Any of the three tailwater form types counts. The first match is kept, and a second
            // match stops the read immediately.
            for (mCurveBegin = 1; mCurveBegin <= Engine.Current.Outfall.nOutlets; mCurveBegin++)
            {
                if (OutletX[mCurveBegin].sType.TrimX().ToUpperInvariant() == "FRMOTTWNRM" || OutletX[mCurveBegin].sType.TrimX().ToUpperInvariant() == "FRMCULVTW" || OutletX[mCurveBegin].sType.TrimX().ToUpperInvariant() == "FRMOTWEIRTW")
                {
                    if (mFoundTW == 0)
                    {
                        mFoundTW = mCurveBegin;
                    }
                    else
                    {
                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                }
            }
            if (mFoundTW == 0)
            {
                Engine.Current.Outfall.ExitRead = true;
                return;
            }
            // TWqp.OTL receives a clone, so the changes below affect that copy and not
            // OutletX[mFoundTW].
            TWqp.OTL = OutletX[mFoundTW].Clone();
            switch (TWqp.OTL.TWoutfallType)
            {
                // Type 3 becomes a one-row constant table holding ConstantElevation. It is then
                // relabelled as type 2 with an increment of 1, so the second switch below treats
                // it as type 2.
                case 3:
                    {
                        TWqp.OTL.TailwaterIsConstant = true;
                        TWqp.OTL.nTWcurves = 1;
                        nTWcurvesX = 1;
                        TWelv = new double[nTWcurvesX + 1 + 1];
                        TWelv[1] = TWqp.OTL.ConstantElevation;
                        TWqp.OTL.OutletCurveType = OutletCurveType.Discharge;
                        TWqp.OTL.TWoutfallType = 2;
                        TWqp.OTL.TwTblIncr = 1.0;
                        break;
                    }
                // Type 0 also produces a single constant row, but it keeps its type and fills
                // TWelv[1] with the fixed value -88888.0.
                case 0:
                    {
                        TWqp.OTL.TailwaterIsConstant = true;
                        TWqp.OTL.nTWcurves = 1;
                        nTWcurvesX = 1;
                        TWelv = new double[nTWcurvesX + 1 + 1];
                        TWelv[1] = -88888.0;
                        TWqp.OTL.OutletCurveType = OutletCurveType.Discharge;
                        break;
                    }
                // Types 1, 4 and 5 take the tailwater from a channel form. For form types 5 and 72
                // no channel calculation is run, and only the row count is set.
                case 1:
                case 4:
                case 5:
                    {
                        DataType mType = TWqp.OTL.FormChan.FormType;
                        if ((int)mType == 5 || (int)mType == 72)
                        {
                            TWqp.OTL.nTWcurves = 1;
                        }
                        else
                        {
                            // The channel form is registered as loaded for the duration of the
                            // calculation. The finally block removes it even if the read or the
                            // calculation throws.
                            Engine.Current.AddLoadedForm(TWqp.OTL.FormChan);
                            try
                            {
                                Syrofen.Calculations.HHSolver.Domain.IHHDataLoader dataLoader = Engine.Current.DataReader.GetDataLoader(TWqp.OTL.FormChan);
                                {
                                    Syrofen.Calculations.HHSolver.Domain.IHHElement mFormCurrent = dataLoader.ReadData();
                                    ICalculatorFactory mFactory = CalculatorFactory.NewCalculatorFactory(Syrofen.Calculations.HHSolver.Domain.CalculationType.Channel);
                                    IHHCalculator mCalculator = mFactory.NewCalculator(TWqp.OTL.FormChan);
                                    // The channel calculator is asked for a flow-and-elevation
                                    // table without printing, and its results are written into
                                    // TWqp.
                                    TWqp.mCalcTable = HHSolverEnum.mCalcTable.FlowAndElev;
                                    TWqp.mNoPrint = true;
                                    mCalculator.Calculate(TWqp.OTL.FormChan.GetKey(), TWqp.OTL.FormChan, mFormCurrent, TWqp);
                                }
                            }
                            finally
                            {
                                Engine.Current.RemoveLoadedForm();
                            }
                            // The channel calculation can set ExitRead. In that case the remaining
                            // tailwater setup is skipped.
                            if (Engine.Current.Outfall.ExitRead)
                            {
                                return;
                            }
                            TWqp.OTL.nTWcurves = 1;
                            TWqp.OTL.TailwaterIsConstant = false;
                            TWqp.mnCurves = 1;
                            // After the channel run, the tailwater starts at the invert value mIE
                            // that the calculation left in TWqp. The table is marked as read and
                            // solved by hand, with zeroed flow table bounds.
                            TWqp.OTL.TW = TWqp.mIE;
                            TWqp.mSpot = 1;
                            TWqp.mNoPrint = true;
                            TWqp.mWasRead = true;
                            TWqp.mSolve = HHSolverEnum.mCalcSolve.ByHand;
                            TWqp.mTblMinQ = 0.0;
                            TWqp.mTblIncrQ = 0.0;
                            TWqp.mTblMaxQ = 0.0;
                            TWqp.mSpotFlow[0] = 0.0;
                        }
                        TWqp.OTL.OutletCurveType = OutletCurveType.Discharge;
                        break;
                    }
                // Type 2 builds an evenly spaced table from TwTblMin to TwTblMax. A maximum below
                // the minimum is first raised to the minimum, which leaves a single-level range.
                case 2:
                    {
                        if (TWqp.OTL.TwTblMax < TWqp.OTL.TwTblMin)
                        {
                            TWqp.OTL.TwTblMax = TWqp.OTL.TwTblMin;
                        }
                        // Row count is the whole number of increments plus 2. For example, with
                        // min 10, max 12 and increment 0.5: (2 / 0.5) = 4, plus 2 gives 6 rows.
                        curves = (int)((TWqp.OTL.TwTblMax - TWqp.OTL.TwTblMin) / TWqp.OTL.TwTblIncr) + 2;
                        // More than 3001 rows, or a zero increment, aborts the read through
                        // ExitRead instead of allocating the table.
                        if (curves > 3001.0 || TWqp.OTL.TwTblIncr == 0.0)
                        {
                            Engine.Current.Outfall.ExitRead = true;
                            return;
                        }
                        TWqp.OTL.nTWcurves = (int)curves;
                        TWelv = new double[TWqp.OTL.nTWcurves + 1 + 1];
                        for (mCurveBegin = 1; mCurveBegin <= TWqp.OTL.nTWcurves; mCurveBegin++)
                        {
                            // Rows are min + (k - 1) * increment, capped at the maximum. In the
                            // example the rows are 10, 10.5, 11, 11.5, 12, and 12.5, which is
                            // capped to 12.
                            TWelv[mCurveBegin] = TWqp.OTL.TwTblMin + ((mCurveBegin - 1) * TWqp.OTL.TwTblIncr);
                            if (TWelv[mCurveBegin] > TWqp.OTL.TwTblMax)
                            {
                                TWelv[mCurveBegin] = TWqp.OTL.TwTblMax;
                            }
                        }
                        if (TWelv[TWqp.OTL.nTWcurves] > TWqp.OTL.TwTblMax)
                        {
                            TWelv[TWqp.OTL.nTWcurves] = TWqp.OTL.TwTblMax;
                        }
                        // If capping made the last two rows equal within 0.0009, the count drops
                        // by one. In the example 6 rows become 5, ending at 12.
                        if (System.Math.Abs(TWelv[TWqp.OTL.nTWcurves] - TWelv[TWqp.OTL.nTWcurves - 1]) < 0.0009)
                        {
                            TWqp.OTL.nTWcurves = TWqp.OTL.nTWcurves - 1;
                        }
                        // Ten spot elevations, mSpotElev[1] to mSpotElev[10], are copied into a
                        // 1-based array and merged into TWelv.
                        int cnt = 10;
                        double[] twSpots = new double[cnt + 1 + 1];
                        for (X = 1; X <= cnt; X++)
                        {
                            twSpots[X] = TWqp.OTL.mSpotElev[X];
                        }
                        InsertTWspotElev(ref TWqp.OTL.nTWcurves, ref TWelv, ref twSpots, ref cnt);
                        twSpots = null;
                        TWqp.OTL.TailwaterIsConstant = true;
                        break;
                    }
            }
            // The user's convergence limits are saved on Outfall before TWqp.OTL.TWepsMax is
            // overwritten with 20 and HWepsiter is set to TWepsiter.
            Engine.Current.Outfall.TWepsMax = TWqp.OTL.TWepsMax;
            Engine.Current.Outfall.HWepsMax = TWqp.OTL.HWepsMax;
            TWqp.OTL.TWepsMax = 20.0;
            TWqp.OTL.HWepsiter = TWqp.OTL.TWepsiter;
            Syrofen.Calculations.HHSolver.Domain.IDataHeader formOutlet = null;
            // Only types 0 and 1 reach this block. Type 3 was already relabelled as 2 above.
            switch (TWqp.OTL.TWoutfallType)
            {
                case 0:
                case 1:
                    {
                        for (mCurveBegin = 1; mCurveBegin <= Engine.Current.Outfall.nOutlets; mCurveBegin++)
                        {
                            string strOutlet = OutletX[mCurveBegin].sType.TrimX().ToUpperInvariant();
                            // Every outlet that is not a tailwater or headwater form and is not
                            // set to Forward is forced to Forward and gets On_Renamed set to 1.
                            if ((strOutlet != "FRMOTTWNRM" && strOutlet != "FRMOTHWELV" && strOutlet != "FRMCULVHW" && strOutlet != "FRMCULVTW" && strOutlet != "FRMOTWEIRHW" && strOutlet != "FRMOTWEIRTW") && (OutletX[mCurveBegin].FlowDir != Syrofen.Domain.StormSewer.OutletDirectionType.Forward))
                            {
                                var OldOrientation = OutletX[mCurveBegin].FlowDir;
                                OutletX[mCurveBegin].FlowDir = Syrofen.Domain.StormSewer.OutletDirectionType.Forward;
                                OutletX[mCurveBegin].On_Renamed = 1;
                                WarnMsg = null;
                                // The warning is added only while IsWarningFirstForwardReverse is
                                // true, and that flag is cleared here, so later outlets add no
                                // further warnings. The outlet form is cloned and retyped as an
                                // outlet header to carry the message.
                                if (IsWarningFirstForwardReverse)
                                {
                                    IsWarningFirstForwardReverse = false;
                                    IsWarningFirstForwardReverse = false;
                                    formOutlet = OutletX[mCurveBegin].FormOutlet.Clone();
                                    ((Syrofen.Calculations.HHSolver.Domain.DataHeader)formOutlet).SetFormType(Syrofen.Calculations.HHSolver.Domain.DataType.OutletHeader);

                                    if (OldOrientation == Syrofen.Domain.StormSewer.OutletDirectionType.Forward)
                                    {
                                        Engine.Current.AddWarningMessage(WarningMessageKeys.DownStreamObjectEmpty, new Object[] { formOutlet });
                                    }
                                    else
                                    {
                                        Engine.Current.AddWarningMessage(WarningMessageKeys.OutletHasInvalidLandaVioion, new Object[] { formOutlet });
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Merges spot elevations into the ascending list TWelv[1..nTWcurves], growing the array
        /// and the count for each spot added. Spots within 0.001 of zero are skipped.
        /// </summary>
        private void InsertTWspotElev(ref int nTWcurves, ref double[] TWelv, ref double[] twSpots, ref int SpotDim)
        {
            int i = 0;
            int i2 = 0;
            int foundHere = 0;
            if (SpotDim > 0)
            {
                for (int j = 1; j <= SpotDim; j++)
                {
                    foundHere = 0;
                    // Finds the first row whose value exceeds the spot, shifts that row and all
                    // later rows up by one, and puts the spot in the gap. For example, TWelv 10,
                    // 11, 12 with spot 11.5 gives 10, 11, 11.5, 12 and a count of 4.
                    for (i2 = 0; i2 <= nTWcurves - 1; i2++)
                    {
                        if (twSpots[j] < TWelv[i2 + 1] && System.Math.Abs(twSpots[j]) > 0.001)
                        {
                            nTWcurves = nTWcurves + 1;
                            Array.Resize(ref TWelv, nTWcurves + 1 + 1);
                            for (i = nTWcurves; i >= i2 + 1; i--)
                            {
                                TWelv[i] = TWelv[i - 1];
                            }
                            TWelv[i2 + 1] = twSpots[j];
                            foundHere = -1;
                            // Setting i2 past the bound ends the scan, so each spot is inserted
                            // only once.
                            i2 = nTWcurves + 1;
                        }
                    }
                    // A spot greater than every row is appended at the end instead.
                    if (foundHere == 0 && twSpots[j] > TWelv[nTWcurves] && twSpots[j] > 0.001)
                    {
                        nTWcurves = nTWcurves + 1;
                        Array.Resize(ref TWelv, nTWcurves + 1 + 1);
                        TWelv[nTWcurves] = twSpots[j];
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Builds the headwater elevation list elv[1..Etotal] from the tailwater outlet's Emin,
        /// Emax and Eincr, adds its non-zero spot elevations, and sorts the list. It then updates
        /// Outfall.Emax and Outfall.Emin from the result.
        /// </summary>
        private void GetHWelevations(Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, out double[] elv)
        {
            int i = 0;
            int i3 = 0;
            int e1 = 0;
            int i4 = 0;
            i4 = 0;
            // Uses the first outlet of type OutletTailWaterNormal. If none is found, i4 stays 0
            // and slot 0 is used.
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (OutletX[i].fType == HHSolver.Domain.DataType.OutletTailWaterNormal)
                {
                    i4 = i;
                    break;
                }
            }
            // A maximum below the minimum is raised to the minimum, which gives a single-level
            // range.
            if (OutletX[i4].Emax < OutletX[i4].Emin)
            {
                OutletX[i4].Emax = OutletX[i4].Emin;
            }
            Engine.Current.Outfall.Eincr = OutletX[i4].Eincr;
            // Count is the whole number of increments plus 2. For example, Emin 100, Emax 104.5
            // and Eincr 2 give (4.5 / 2) = 2, plus 2, so 4 levels: 100, 102, 104 and 106, with 106
            // capped to 104.5.
            e1 = (int)((OutletX[i4].Emax - OutletX[i4].Emin) / OutletX[i4].Eincr) + 2;
            Engine.Current.Outfall.Etotal = e1;
            elv = new double[Engine.Current.Outfall.Etotal + 1 + 1];
            for (i3 = 1; i3 <= Engine.Current.Outfall.Etotal; i3++)
            {
                elv[i3] = OutletX[i4].Emin + (OutletX[i4].Eincr * (i3 - 1));
                if (elv[i3] > OutletX[i4].Emax)
                {
                    elv[i3] = OutletX[i4].Emax;
                }
            }
            if (elv[Engine.Current.Outfall.Etotal] > OutletX[i4].Emax)
            {
                elv[Engine.Current.Outfall.Etotal] = OutletX[i4].Emax;
            }
            // If capping left the last two levels within 0.0009 of each other, the last one is
            // dropped. For example, Emin 100, Emax 105 and Eincr 1 give 7 levels, ending 105, 105,
            // so only 6 are kept.
            if (System.Math.Abs(elv[Engine.Current.Outfall.Etotal] - elv[Engine.Current.Outfall.Etotal - 1]) < 0.0009)
            {
                Engine.Current.Outfall.Etotal = Engine.Current.Outfall.Etotal - 1;
            }
            double mEmin_Original = 9.999999E+06;
            // mSpotElev[0] holds the spot count. Each non-zero spot is appended to elv and also
            // moved down so that kept spots are stored contiguously, and the smallest kept spot is
            // tracked in mEmin_Original.
            if (OutletX[i4].mSpotElev[0] > 0.0)
            {
                e1 = 0;
                for (i = 1; i <= (int)OutletX[i4].mSpotElev[0]; i++)
                {
                    if (OutletX[i4].mSpotElev[i] != 0.0)
                    {
                        e1 = e1 + 1;
                        OutletX[i4].mSpotElev[e1] = OutletX[i4].mSpotElev[i];
                        Engine.Current.Outfall.Etotal = Engine.Current.Outfall.Etotal + 1;
                        Array.Resize(ref elv, Engine.Current.Outfall.Etotal + 1 + 1);
                        elv[Engine.Current.Outfall.Etotal] = OutletX[i4].mSpotElev[i];
                        if (elv[Engine.Current.Outfall.Etotal] < mEmin_Original)
                        {
                            mEmin_Original = elv[Engine.Current.Outfall.Etotal];
                        }
                    }
                }
                // After compaction the leftover slots are cleared and the count is reset to the
                // number of non-zero spots kept. The loop starts after e1, so the last kept spot
                // is preserved.
                if (e1 < OutletX[i4].mSpotElev[0])
                {
                    for (i = e1 + 1; i <= (int)OutletX[i4].mSpotElev[0]; i++)
                    {
                        OutletX[i4].mSpotElev[i] = 0.0;
                    }
                    OutletX[i4].mSpotElev[0] = e1;
                }
            }
            // Sorts elv[1..Etotal] in ascending order, so Emax becomes the highest of the grid and
            // spot values together.
            SortArray1(0, Engine.Current.Outfall.Etotal, elv);
            Engine.Current.Outfall.Emax = elv[Engine.Current.Outfall.Etotal];
            // Emin is lowered to the smallest spot if that spot lies below the grid minimum.
            Engine.Current.Outfall.Emin = OutletX[i4].Emin;
            if (mEmin_Original < Engine.Current.Outfall.Emin)
            {
                Engine.Current.Outfall.Emin = mEmin_Original;
            }
            return;
        }
        /// <summary>
        /// Shell sort over ArrayVal[1..nElements]. Index 0 is ignored. SortType -1 sorts in
        /// descending order, and any other value sorts in ascending order.
        /// </summary>
        private void SortArray1(int SortType, int nElements, double[] ArrayVal)
        {
            int j = 0;
            int i = 0;
            int i2 = 0;
            int New_SortType = 0;
            // The gap starts at half the count and is halved after each pass until it reaches
            // zero. For example, with 6 elements the gaps are 3 and then 1.
            i2 = nElements / 2;
            while ((i2 > 0))
            {
                for (j = i2 + 1; j <= nElements; j++)
                {
                    i = j - i2;
                    while ((i > 0))
                    {
                        // The comparison decides whether the pair i and i + i2 is out of order for
                        // the requested direction.
                        if (SortType == -1)
                        {
                            if (ArrayVal[i] < ArrayVal[i + i2])
                            {
                                New_SortType = -1;
                            }
                            else
                            {
                                New_SortType = 0;
                            }
                        }
                        else if (ArrayVal[i] > ArrayVal[i + i2])
                        {
                            New_SortType = -1;
                        }
                        else
                        {
                            New_SortType = 0;
                        }
                        if (New_SortType == -1)
                        {
                            // After a swap the element moves back one gap and is compared again.
                            // Otherwise i = 0 ends that inner walk.
                            SWAP(ref ArrayVal[i], ref ArrayVal[i + i2]);
                            i = i - i2;
                        }
                        else
                        {
                            i = 0;
                        }
                    }
                }
                i2 = i2 / 2;
            }
            return;
        }
        private void SWAP(ref double x, ref double y)
        {
            double t = x;
            x = y;
            y = t;
            return;
        }
        /// <summary>
        /// Checks each outlet's downstream ID before solving. It sets ExitRead when an ID is
        /// missing, points to the outlet itself, or leads into a chain that is too long. The
        /// outcome depends on whether any outlet has ChkTW set.
        /// </summary>
        private void CheckDSidExist(Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX)
        {
            string STsNUM = null;
            string ds_object = null;
            int SavStruct = 0;
            string STsName = null;
            int TsLength = 0;
            int i = 0;
            int i2 = 0;
            int DS_Exists = 0;
            string ExistID = null;
            int totalOutlets = 0;
            int WithChannelDefined = 0;
            // WithChannelDefined becomes -1 if any outlet has a non-empty ChkTW.
            for (i = 1, WithChannelDefined = 0; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (!string.IsNullOrEmpty(OutletX[i].ChkTW))
                {
                    WithChannelDefined = -1;
                }
            }
            int AllOutlets = 0;
            AllOutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            int AllOutletsFirst = 0;
            // Outlets whose downstream ID is "TW" need no check. Others are matched against outlet
            // IDs in 1 to nOutlets - TwHw.
            for (i2 = 1; i2 <= AllOutlets; i2++)
            {
                ExistID = OutletX[i2].IDOut;
                if (ExistID != "TW")
                {
                    DS_Exists = 0;
                    AllOutletsFirst = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                    for (i = 1; i <= AllOutletsFirst; i++)
                    {
                        // The outlet ID is upper-cased before the comparison, but ExistID is used
                        // as it is. DS_Exists becomes -2 for a self match and -1 for a match on
                        // another outlet, and the last match found wins.
                        if (OutletX[i].ID.ToUpperInvariant() == ExistID)  // DS Outlet ID exists
                        {
                            if (i == i2)
                            {
                                DS_Exists = -2;     // exists - same one
                            }
                            else
                            {
                                DS_Exists = -1;     // exists different
                            }
                        }
                    }
                    // A self reference or a missing target is accepted only when some outlet has
                    // ChkTW set. Otherwise the read stops.
                    if (DS_Exists == -2)  // same one
                    {
                        if (WithChannelDefined != 0)
                            continue;

                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                    if (DS_Exists == 0)
                    {
                        if (WithChannelDefined != 0)
                            continue;

                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                    // Without any ChkTW, the chain is followed by ID from this outlet until it
                    // reaches "TW". The path is recorded as "A->B->..." in ds_object.
                    if (WithChannelDefined == 0)
                    {
                        // The path string is limited to 72 characters. A loop in the downstream
                        // links keeps extending the string until it reaches that limit.
                        TsLength = 72;
                        ds_object = OutletX[i2].ID;
                        SavStruct = i2;
                        // STsNUM is reset for each outlet, so every outlet's chain is walked.
                        STsNUM = null;
                        while (ds_object.Length < TsLength && STsNUM != "TW")
                        {
                            STsNUM = OutletX[SavStruct].IDOut;
                            ds_object = ds_object + "->" + STsNUM;
                            totalOutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                            for (i = 1; i <= totalOutlets; i++)
                            {
                                STsName = OutletX[i].ID;
                                if (STsName == STsNUM)
                                {
                                    SavStruct = i;
                                }
                            }
                        }
                        // Reaching the length limit counts as a failed chain and stops the read.
                        if (ds_object.Length >= TsLength)
                        {
                            Engine.Current.Outfall.ExitRead = true;
                            return;
                        }
                    }
                    else
                    {
                        // When some outlet has ChkTW set, a downstream ID that names a different
                        // existing outlet stops the read.
                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Resets a work record to zero and then sets On_Renamed and done to 1 on its OTL.
        /// </summary>
        private void INITIALIZEqp(ref Syrofen.Calculations.HHSolver.Support.CalcDataType qpNew)
        {
            qpNew.InitializeFieldData(0.0);
            qpNew.OTL.On_Renamed = 1;
            qpNew.OTL.done = 1;
            return;
        }

        /// <summary>
        /// Links culverts to their risers, checks that each outlet has its Mesg set, then runs
        /// ComputeTable and CheckOutOfRange on the PipeFlows table that ComputeTable produces.
        /// </summary>
        private void SolveOutlets(ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref Syrofen.Calculations.HHSolver.Support.CalcDataType TWqp, ref int[,] USID, ref int[,] orgUSID, ref int[] USidOrg, ref double[] elv, ref double[] TWelv, ref double[,,] Txy, ref int[] tn)
        {
            int[,] PipeFlows = null;
            // The tailwater iteration count is raised to at least 20.
            if (TWqp.OTL.TWepsiter < 20)
            {
                TWqp.OTL.TWepsiter = 20;
            }
            // Boffset stays 0.0 here, so both culvert and riser get a loss coefficient of 0.
            double Boffset = 0.0;
            for (int i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                string Stemp = OutletX[i].sType.TrimX().ToUpperInvariant();
                if (Stemp == "FRMOTCLVBX"
                    || Stemp == "FRMOTCLVCR"
                    || Stemp == "FRMCULVERTCIR"
                    || Stemp == "FRMCULVERTBOX"
                    || Stemp == "FRMCULVERTARCH"
                    || Stemp == "FRMCULVERTELLIPSE")
                {
                    for (int j = 1; j <= Engine.Current.Outfall.nOutlets; j++)
                    {
                        Stemp = OutletX[j].sType.TrimX().ToUpperInvariant();
                        // A stand pipe or inlet box whose downstream index IDTWn is this culvert
                        // becomes its connected riser. With several such risers, the last one
                        // found is kept.
                        if (OutletX[j].IDTWn == i
                            && (Stemp == "FRMOTINLBX" || Stemp == "FRMOTSTAND"))
                        {
                            OutletX[i].ConnectedRiserID = j;
                            OutletX[i].ConnectedRiserArea = OutletX[j].Area;
                            OutletX[i].ConnectedRiserCrest = OutletX[j].InvertElevation;
                            OutletX[i].RiserEntraceVelocityLossCoefficient = Boffset;
                            OutletX[j].RiserEntraceVelocityLossCoefficient = Boffset;
                            Engine.Current.Outfall.HasRiser = true;
                        }
                    }
                }
                // An outlet with a null Mesg stops the solve with a NullReferenceException.
                if (OutletX[i].Mesg == null)
                {
                    throw (new System.NullReferenceException());
                }
            }
            // PipeFlows starts as null and is passed by reference, so CheckOutOfRange works on
            // whatever ComputeTable leaves in it.
            ComputeTable(ref TWqp, ref OutletX, ref USID, ref orgUSID, ref tn, ref USidOrg, ref PipeFlows, ref TWelv, ref elv, ref Txy);
            CheckOutOfRange(ref PipeFlows, OutletX);
        }
        /// <summary>
        /// Sets starting headwater values and bisection brackets (bLow, bHi, bMiddle) for each
        /// outlet before an iteration. The direction is taken from Qp.Qreverse: -1 for reverse and
        /// 0 for forward. Any other value changes nothing.
        /// </summary>
        private void SeedTW(ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref Syrofen.Calculations.HHSolver.Support.CalcDataType TWqp, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType Qp, ref int[,] USID)
        {
            int j = 0;
            double mMinWSElev = 0.0;
            int i = 0;
            int iStartStruct1 = 0;
            int totalOutlets = 0;
            int i1 = 0;
            i1 = Qp.Qreverse;
            if (i1 == -1)
            {
                // In reverse flow, slot 0 takes the pond elevation Qp.Elev as its head and low
                // bound, and the tailwater as its high bound.
                OutletX[0].strHWelev = Qp.Elev;
                OutletX[0].bLow = Qp.Elev;
                OutletX[0].bHi = TWqp.OTL.TW;
                totalOutlets = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                for (i = 1; i <= totalOutlets; i++)
                {
                    // The low bound is the lowest bLow among the outlet's upstream outlets
                    // (USID[i, 1..IDwsn]). That value is then limited to the range from Qp.Elev to
                    // TW.
                    mMinWSElev = OutletX[USID[i, 1]].bLow;
                    OutletX[i].bLow = OutletX[i].strHWelev;
                    for (j = 1; j <= OutletX[i].IDwsn; j++)
                    {
                        if (OutletX[USID[i, j]].bLow <= mMinWSElev)
                        {
                            mMinWSElev = OutletX[USID[i, j]].bLow;
                        }
                    }
                    if (mMinWSElev < Qp.Elev)
                    {
                        mMinWSElev = Qp.Elev;
                    }
                    if (mMinWSElev > TWqp.OTL.TW)
                    {
                        mMinWSElev = TWqp.OTL.TW;
                    }
                    // For example, with Qp.Elev 100, TW 105 and upstream lows of 98 and 102, the
                    // minimum 98 is raised to 100. The bracket is then 100 to 105, the middle is
                    // 102.5, and the head starts at the top (105).
                    OutletX[i].bLow = mMinWSElev;
                    OutletX[i].bHi = TWqp.OTL.TW;
                    OutletX[i].strHWelev = OutletX[i].bHi;
                    OutletX[i].bMiddle = (OutletX[i].bHi + OutletX[i].bLow) / 2.0;
                    OutletX[i].strHWelevPrev = OutletX[i].strHWelev;
                    OutletX[i].strHWelevMin = OutletX[i].bLow;
                    OutletX[i].Qflg = 0;
                    OutletX[i].Q = 0.0;
                    OutletX[i].Qreverse = Qp.Qreverse;
                }
            }
            else
            {
                switch (i1)
                {
                    default:
                        {
                            break;
                        }
                    case 0:
                        {
                            // In forward flow, slot 0 holds the tailwater so that outlets draining
                            // to index 0 see it as their downstream head.
                            OutletX[0].strHWelev = TWqp.OTL.TW;
                            iStartStruct1 = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                            // Runs from the last outlet down to 1. A downstream index is read only
                            // after it has been set when it is 0 or higher than i.
                            for (i = iStartStruct1; i >= 1; i += -1)
                            {
                                // The starting head is the higher of the invert and the downstream
                                // head, capped at the pond elevation. For example, invert 101,
                                // downstream 99 and Qp.Elev 104 give 101, a bracket from 101 to
                                // 104, and a middle of 102.5.
                                if (OutletX[i].InvertElevation >= OutletX[OutletX[i].IDTWn].strHWelev)
                                {
                                    OutletX[i].strHWelev = OutletX[i].InvertElevation;
                                }
                                else
                                {
                                    OutletX[i].strHWelev = OutletX[OutletX[i].IDTWn].strHWelev;
                                }
                                if (OutletX[i].strHWelev > Qp.Elev)
                                {
                                    OutletX[i].strHWelev = Qp.Elev;
                                }
                                OutletX[i].bLow = OutletX[i].strHWelev;
                                OutletX[i].bHi = Qp.Elev;
                                OutletX[i].bMiddle = (OutletX[i].bHi + OutletX[i].bLow) / 2.0;
                                OutletX[i].strHWelevPrev = OutletX[i].strHWelev;
                                OutletX[i].strHWelevMin = OutletX[i].strHWelev;
                                OutletX[i].Qflg = 0;
                                OutletX[i].Q = 0.0;
                                OutletX[i].Qreverse = Qp.Qreverse;
                            }
                            break;
                        }
                }
            }
            return;
        }
        /// <summary>
        /// Returns true as soon as some outlet among 1 to nOutlets - 2 has both a non-zero USID
        /// entry at column IDwsn and a non-zero downstream index.
        /// </summary>
        private bool NotFlowPrecedence(ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref int[,] USID)
        {
            bool TempNotFlowPrecedence = false;
            int x = 0;
            TempNotFlowPrecedence = false;
            for (x = 1; x <= Engine.Current.Outfall.nOutlets - 2; x++)
            {
                if (USID[x, OutletX[x].IDwsn] != 0 && OutletX[x].IDTWn != 0)
                {
                    TempNotFlowPrecedence = true;
                    // Setting x to nOutlets ends the loop after the first hit.
                    x = Engine.Current.Outfall.nOutlets;
                }
            }
            return TempNotFlowPrecedence;
        }
        /// <summary>
        /// Sets Qp.Q to zero, then zeroes the outlet S, everything downstream of it and everything
        /// upstream that drains into it. Both directions use the same walks and differ only in the
        /// message written to Mesg.
        /// </summary>
        private void CloseValve(int FlowDir, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType Qp, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, int S, ref int E, ref string[,] Mesg, ref int[,] USID)
        {
            string Msg = null;
            Qp.Q = 0.0;
            if (FlowDir == -1) // Reverse direction
            {
                Msg = "REVERSE: Flow is closed off";
                TraverseDS(S, ref E, ref OutletX, ref USID, ref Mesg, ref Msg);
                TraverseUS(S, ref E, ref OutletX, ref Mesg, ref Msg);
            }
            else
            {
                Msg = "Flow is closed off";
                TraverseDS(S, ref E, ref OutletX, ref USID, ref Mesg, ref Msg);
                TraverseUS(S, ref E, ref OutletX, ref Mesg, ref Msg);
            }
            return;
        }
        /// <summary>
        /// Walks downstream from S through IDTWn, resetting each outlet it visits with SetZeros.
        /// The walk stops at an outlet with no downstream index, at index nOutlets, or before a
        /// junction.
        /// </summary>
        private void TraverseDS(int S, ref int E, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref int[,] USID, ref string[,] Mesg, ref string Msg)
        {
            int s = S;
            int Valve = 0;
            while (s < Engine.Current.Outfall.nOutlets)
            {
                SetZeros(ref s, ref E, ref Mesg, ref Msg, ref OutletX);
                if (OutletX[s].IDTWn == 0 || OutletX[s].On_Renamed == 1)
                {
                    s = Engine.Current.Outfall.nOutlets + 1;
                }
                else
                {
                    int ds_index = OutletX[s].IDTWn;
                    s = ds_index;
                    // At a downstream outlet with upstream feeders, the walk stops if any feeder
                    // still has On_Renamed 1. This leaves a structure that another branch still
                    // feeds untouched.
                    if (OutletX[ds_index].IDwsn >= 1)
                    {
                        Valve = 0;
                        for (int i = 1; i <= OutletX[ds_index].IDwsn; i++)
                        {
                            if (OutletX[USID[ds_index, i]].On_Renamed == 1)
                            {
                                Valve = -1;
                            }
                        }
                        if (Valve == -1)
                        {
                            s = Engine.Current.Outfall.nOutlets + 1;
                        }
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Zeroes every outlet whose downstream chain passes through S. For each such outlet, it
        /// resets the whole path from that outlet down to and including S.
        /// </summary>
        private void TraverseUS(int S, ref int E, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX, ref string[,] Mesg, ref string Msg)
        {
            int j = 0;
            int end_index = 0;
            int up_index = 0;
            end_index = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            for (j = end_index; j >= 1; j += -1)
            {
                int found = 0;
                up_index = j;

                if (up_index == S)
                {
                    found = 1;
                }
                // Follows IDTWn links from j until it reaches S or an index of 0 or below. Only
                // reaching S marks the chain as found.
                while (up_index != S && up_index > 0)
                {
                    up_index = OutletX[up_index].IDTWn;
                    if (up_index == S)
                    {
                        found = 1;
                    }
                }
                // A second walk along the same chain applies SetZeros, so S is reset again when it
                // is reached.
                if (found > 0)
                {
                    up_index = j;
                    SetZeros(ref up_index, ref E, ref Mesg, ref Msg, ref OutletX);
                    while (up_index != S)
                    {
                        up_index = OutletX[up_index].IDTWn;
                        SetZeros(ref up_index, ref E, ref Mesg, ref Msg, ref OutletX);
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Resets one outlet for a closed valve: the head drops back to its minimum strHWelevMin, Q
        /// becomes 0, On_Renamed becomes 0, and Msg is stored in Mesg at row sX and column E.
        /// </summary>
        private void SetZeros(ref int sX, ref int E, ref string[,] Mesg, ref string Msg, ref Syrofen.Calculations.HHSolver.Support.CalcOutletType[] OutletX)
        {
            OutletX[sX].strHWelev = OutletX[sX].strHWelevMin;
            OutletX[sX].Q = 0.0;
            Mesg[sX, E] = Msg;
            OutletX[sX].On_Renamed = 0;
            return;
        }
    }
}
